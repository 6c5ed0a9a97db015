// Stand-in for Mono.Android's Android.Graphics (colours, paint, a Canvas that records what is drawn,
// typefaces loaded from the app's assets), Android.Graphics.Drawables and Android.Animation (animators
// that run to their end at once, with no frames in between).
using System;
using System.Collections.Generic;
using Android.Content.Res;

namespace Android.Graphics
{
    public struct Color
    {
        public Color(int r, int g, int b) : this(r, g, b, 255) { }

        public Color(int r, int g, int b, int a)
        {
            R = (byte)r;
            G = (byte)g;
            B = (byte)b;
            A = (byte)a;
        }

        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }
        public byte A { get; set; }

        public int ToArgb() => (A << 24) | (R << 16) | (G << 8) | B;

        public override string ToString() => "#" + ToArgb().ToString("X8");
    }

    [Flags]
    public enum PaintFlags { AntiAlias = 1, UnderlineText = 8, StrikeThruText = 16 }

    public enum TypefaceStyle { Normal = 0, Bold = 1, Italic = 2, BoldItalic = 3 }

    public class Paint : Java.Lang.Object
    {
        public Color Color { get; set; }
        public bool AntiAlias { get; set; }
        public Style PaintStyle { get; private set; } = Style.Fill;

        public void SetStyle(Style style) => PaintStyle = style;

        public sealed class Style : Java.Lang.Object
        {
            public static readonly Style Fill = new Style("FILL");

            private readonly string name;

            private Style(string name) => this.name = name;

            public override string ToString() => name;
        }
    }

    /// <summary>Records each drawing call as text, e.g. "circle 15,15 r10 #FF00FF00".</summary>
    public class Canvas : Java.Lang.Object
    {
        public List<string> Drawn { get; } = new List<string>();

        public void DrawCircle(float cx, float cy, float radius, Paint paint)
        {
            Drawn.Add(string.Format(System.Globalization.CultureInfo.InvariantCulture, "circle {0},{1} r{2} {3}", cx, cy, radius, paint.Color));
        }
    }

    public class Typeface : Java.Lang.Object
    {
        private Typeface(string name) => Name = name;

        public string Name { get; private set; }

        /// <summary>A font file from the app's assets; throws when the asset is missing.</summary>
        public static Typeface CreateFromAsset(AssetManager mgr, string path)
        {
            mgr.Open(path).Dispose();
            return new Typeface(path);
        }
    }
}

namespace Android.Graphics.Drawables
{
    /// <summary>A drawable resource: only its id and bounds, with a default icon size.</summary>
    public class Drawable : Java.Lang.Object
    {
        public Drawable(int resourceId) => ResourceId = resourceId;

        public int ResourceId { get; private set; }
        public int IntrinsicWidth { get; set; } = 48;
        public int IntrinsicHeight { get; set; } = 48;
        public int[] Bounds { get; private set; } = new int[4];

        public void SetBounds(int left, int top, int right, int bottom)
        {
            Bounds = new[] { left, top, right, bottom };
        }
    }
}

namespace Android.Animation
{
    /// <summary>
    /// An animation with no frames: Start() finishes it at once. AnimationEnd handlers added after the
    /// end still run, since on a device the end comes on a later frame than the code that started it.
    /// </summary>
    public abstract class Animator : Java.Lang.Object
    {
        private EventHandler animationEnd;

        public bool HasEnded { get; private set; }

        public event EventHandler AnimationEnd
        {
            add
            {
                animationEnd += value;
                if (HasEnded)
                    value(this, EventArgs.Empty);
            }
            remove { animationEnd -= value; }
        }

        public virtual void Start()
        {
            HasEnded = true;
            var handler = animationEnd;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }

    public class ValueAnimator : Animator
    {
        private int[] values;

        public event EventHandler<AnimatorUpdateEventArgs> Update;

        public object AnimatedValue { get; private set; }

        public static ValueAnimator OfInt(params int[] values)
        {
            return new ValueAnimator { values = values, AnimatedValue = values[0] };
        }

        /// <summary>Goes straight to the last value (one Update), then ends.</summary>
        public override void Start()
        {
            AnimatedValue = values[values.Length - 1];
            var handler = Update;
            if (handler != null)
                handler(this, new AnimatorUpdateEventArgs(this));
            base.Start();
        }

        public class AnimatorUpdateEventArgs : EventArgs
        {
            public AnimatorUpdateEventArgs(ValueAnimator animation) => Animation = animation;

            public ValueAnimator Animation { get; private set; }
        }
    }
}

// Stand-in for Mono.Android's Android.Views: a real view tree with ids (View, ViewGroup), the events a
// host raises (PerformClick, DispatchTouchEvent, RequestFocus), measuring without a screen, the layout
// inflater (layout files are read by a hook the MvvmCross stand-in sets), menus read from
// Resources/menu, and Android.Views.Animations.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    public enum MeasureSpecMode { Unspecified = 0, Exactly = 0x40000000, AtMost = int.MinValue }

    public interface IViewParent
    {
        void RequestLayout();
    }

    public class View : Java.Lang.Object
    {
        /// <summary>Width of a view whose layout does not fix one: a phone screen's width in px.</summary>
        public const int DefaultWidth = 480;

        /// <summary>Height of a leaf view whose layout does not fix one: one line, in px.</summary>
        public const int LineHeight = 48;

        public View(Context context) => Context = context;

        /// <summary>Reads the standard attributes a layout gives every view: id, visibility and enabled.</summary>
        public View(Context context, IAttributeSet attrs) : this(context)
        {
            if (attrs == null)
                return;
            var id = Resources.ResolveReference(Attribute(attrs, "id"));
            if (id != 0)
                Id = id;
            var visibility = Attribute(attrs, "visibility");
            if (visibility != null)
                Visibility = (ViewStates)Enum.Parse(typeof(ViewStates), visibility, true);
            Enabled = Attribute(attrs, "enabled") != "false";
        }

        public View(Context context, IAttributeSet attrs, int defStyle) : this(context, attrs) { }

        protected View(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public event EventHandler Click;
        public event EventHandler<TouchEventArgs> Touch;
        public event EventHandler<FocusChangeEventArgs> FocusChange;

        public Context Context { get; private set; }
        public int Id { get; set; } = -1;
        public ViewStates Visibility { get; set; }
        public bool Enabled { get; set; } = true;
        public bool IsFocused { get; private set; }
        public IViewParent Parent { get; internal set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public int PaddingRight { get; set; }
        public int MeasuredHeight { get; private set; }

        /// <summary>What OnDraw last drew, after Invalidate.</summary>
        public Canvas Drawing { get; private set; }

        public Resources Resources => (Context ?? Android.App.Application.Context).Resources;

        /// <summary>There is no layout pass: the size is the one the layout parameters fix, else the natural one.</summary>
        public int Width => LayoutParameters != null && LayoutParameters.Width >= 0 ? LayoutParameters.Width : DefaultWidth;
        public int Height => Visibility == ViewStates.Gone ? 0 : LayoutParameters != null && LayoutParameters.Height >= 0 ? LayoutParameters.Height : ContentHeight();

        protected virtual int ContentHeight() => LineHeight;

        public void Measure(int widthMeasureSpec, int heightMeasureSpec)
        {
            MeasuredHeight = MeasureSpec.GetMode(heightMeasureSpec) == MeasureSpecMode.Unspecified ? ContentHeight() : MeasureSpec.GetSize(heightMeasureSpec);
        }

        /// <summary>Draws the view again at once, onto a fresh recording Canvas.</summary>
        public void Invalidate()
        {
            var canvas = new Canvas();
            OnDraw(canvas);
            Drawing = canvas;
        }

        protected virtual void OnDraw(Canvas canvas) { }

        /// <summary>Runs the Click handlers, as a tap does; false when there are none.</summary>
        public virtual bool PerformClick()
        {
            var click = Click;
            if (click == null)
                return false;
            click(this, EventArgs.Empty);
            return true;
        }

        /// <summary>A touch: Touch handlers first; if none handles it, an Up on an enabled view focuses and clicks it.</summary>
        public bool DispatchTouchEvent(MotionEvent e)
        {
            var touch = Touch;
            if (touch != null)
            {
                var args = new TouchEventArgs(true, e);
                touch(this, args);
                if (args.Handled)
                    return true;
            }
            if (!Enabled || e.Action != MotionEventActions.Up)
                return Enabled;
            if (this is Android.Widget.EditText)
                RequestFocus();
            PerformClick();
            return true;
        }

        /// <summary>Moves the focus of the view tree to this view.</summary>
        public bool RequestFocus()
        {
            if (Visibility != ViewStates.Visible || !Enabled)
                return false;
            View root = this;
            while (root.Parent is View)
                root = (View)root.Parent;
            var old = root.FindFocus();
            if (old == this)
                return true;
            if (old != null)
                old.SetFocused(false);
            SetFocused(true);
            return true;
        }

        private void SetFocused(bool focused)
        {
            IsFocused = focused;
            var handler = FocusChange;
            if (handler != null)
                handler(this, new FocusChangeEventArgs(focused));
        }

        public virtual View FindFocus() => IsFocused ? this : null;
        public virtual View FindViewById(int id) => id == Id ? this : null;
        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        /// <summary>An attribute of the android namespace from a layout element, or null.</summary>
        protected static string Attribute(IAttributeSet attrs, string name) => attrs == null ? null : attrs.GetAttributeValue(Resources.AndroidNs.NamespaceName, name);

        public override string ToString() => GetType().Name + (Id != -1 ? "#" + Id : "");

        public static class MeasureSpec
        {
            public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => (size & 0x3fffffff) | (int)mode;
            public static MeasureSpecMode GetMode(int measureSpec) => (MeasureSpecMode)(measureSpec & unchecked((int)0xc0000000));
            public static int GetSize(int measureSpec) => measureSpec & 0x3fffffff;
        }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e)
            {
                Handled = handled;
                Event = e;
            }

            public bool Handled { get; set; }
            public MotionEvent Event { get; private set; }
        }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus) => HasFocus = hasFocus;

            public bool HasFocus { get; private set; }
        }
    }

    public class ViewGroup : View, IViewParent
    {
        // Replaced, never changed in place, so a reader on another thread always sees a whole list.
        private View[] children = new View[0];

        public ViewGroup(Context context) : base(context) { }

        public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public ViewGroup(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

        protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public int ChildCount => children.Length;

        public View GetChildAt(int index)
        {
            var list = children;
            return index >= 0 && index < list.Length ? list[index] : null;
        }

        public void AddView(View child) => AddView(child, -1, child.LayoutParameters);
        public void AddView(View child, int index) => AddView(child, index, child.LayoutParameters);
        public void AddView(View child, LayoutParams layoutParams) => AddView(child, -1, layoutParams);

        /// <summary>A child without layout parameters gets the container's default ones.</summary>
        public virtual void AddView(View child, int index, LayoutParams layoutParams)
        {
            if (child.Parent != null)
                throw new InvalidOperationException("The specified child already has a parent.");
            child.LayoutParameters = layoutParams ?? GenerateDefaultLayoutParams();
            child.Parent = this;
            var list = children.ToList();
            list.Insert(index < 0 || index > list.Count ? list.Count : index, child);
            children = list.ToArray();
        }

        public virtual void RemoveView(View view)
        {
            if (!children.Contains(view))
                return;
            children = children.Where(c => c != view).ToArray();
            view.Parent = null;
        }

        public virtual void RemoveAllViews()
        {
            foreach (var child in children)
                child.Parent = null;
            children = new View[0];
        }

        /// <summary>Nothing to do: there is no layout pass.</summary>
        public void RequestLayout() { }

        public override View FindViewById(int id) => base.FindViewById(id) ?? children.Select(c => c.FindViewById(id)).FirstOrDefault(v => v != null);
        public override View FindFocus() => base.FindFocus() ?? children.Select(c => c.FindFocus()).FirstOrDefault(v => v != null);
        protected override int ContentHeight() => children.Sum(c => c.Height);
        protected virtual LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);

        /// <summary>The layout parameters a layout element asks of this container (layout_width/height and margins).</summary>
        public virtual LayoutParams GenerateLayoutParams(IAttributeSet attrs)
        {
            var result = GenerateDefaultLayoutParams();
            result.Width = LayoutParams.Size(Attribute(attrs, "layout_width"), result.Width);
            result.Height = LayoutParams.Size(Attribute(attrs, "layout_height"), result.Height);
            var margins = result as MarginLayoutParams;
            if (margins != null)
            {
                var all = LayoutParams.Size(Attribute(attrs, "layout_margin"), 0);
                margins.SetMargins(LayoutParams.Size(Attribute(attrs, "layout_marginLeft"), all), LayoutParams.Size(Attribute(attrs, "layout_marginTop"), all),
                    LayoutParams.Size(Attribute(attrs, "layout_marginRight"), all), LayoutParams.Size(Attribute(attrs, "layout_marginBottom"), all));
            }
            return result;
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }
            public int Height { get; set; }

            /// <summary>A layout size: match_parent/fill_parent, wrap_content, or a number of dp/px/sp.</summary>
            internal static int Size(string value, int fallback)
            {
                if (string.IsNullOrEmpty(value))
                    return fallback;
                if (value == "match_parent" || value == "fill_parent")
                    return MatchParent;
                if (value == "wrap_content")
                    return WrapContent;
                float number;
                return float.TryParse(new string(value.TakeWhile(c => char.IsDigit(c) || c == '.' || c == '-').ToArray()),
                    System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out number) ? (int)number : fallback;
            }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }

            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }

            public void SetMargins(int left, int top, int right, int bottom)
            {
                LeftMargin = left;
                TopMargin = top;
                RightMargin = right;
                BottomMargin = bottom;
            }
        }
    }

    public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3 }

    [Flags]
    public enum MetaState { None = 0 }

    public sealed class MotionEvent : Java.Lang.Object
    {
        private float x;

        public MotionEventActions Action { get; private set; }

        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, MetaState metaState)
            => new MotionEvent { Action = action, x = x };

        public float GetX() => x;
    }

    /// <summary>
    /// Turns layout resources into views. Reading layout files is the MvvmCross stand-in's part: it sets
    /// InflateHook; this class resolves view classes by name for it (CreateView/OnCreateView).
    /// </summary>
    public class LayoutInflater : Java.Lang.Object
    {
        public LayoutInflater(Context context) => Context = context;

        /// <summary>
        /// Inflate(resource, root, attachToRoot) as Android defines it: builds the views of layout
        /// <c>resource</c>; when attachToRoot and root is given, adds them to root and returns root,
        /// otherwise returns the layout's top view (root only supplying its layout parameters).
        /// </summary>
        public static Func<LayoutInflater, int, ViewGroup, bool, View> InflateHook { get; set; }

        public Context Context { get; private set; }

        public static LayoutInflater From(Context context) => new LayoutInflater(context);
        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var hook = InflateHook;
            if (hook == null)
                throw new InvalidOperationException("No layout reader: LayoutInflater.InflateHook is not set.");
            return hook(this, resource, root, attachToRoot);
        }

        /// <summary>A layout tag without a dot is a framework view: Android.Widget, then Android.Views.</summary>
        public View OnCreateView(string name, IAttributeSet attrs)
        {
            if (name.Contains("."))
                return CreateView(name, null, attrs);
            return FindType("Android.Widget." + name) != null ? CreateView(name, "Android.Widget.", attrs) : CreateView(name, "Android.Views.", attrs);
        }

        /// <summary>Constructs the view class <paramref name="prefix"/>+<paramref name="name"/> (any loaded assembly) through its (Context, IAttributeSet) constructor.</summary>
        public View CreateView(string name, string prefix, IAttributeSet attrs)
        {
            var type = FindType(prefix + name);
            if (type == null)
                throw new InflateException("Class not found: " + prefix + name);
            try
            {
                return (View)Activator.CreateInstance(type, Context, attrs);
            }
            catch (System.Reflection.TargetInvocationException e)
            {
                throw new InflateException("Error inflating class " + type.FullName + ": " + e.InnerException.Message, e.InnerException);
            }
        }

        private static Type FindType(string fullName) => AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(fullName, false)).FirstOrDefault(t => t != null);
    }

    public class InflateException : Exception
    {
        public InflateException(string message, Exception inner = null) : base(message, inner) { }
    }

    public interface IMenu
    {
        IMenuItem Add(int groupId, int itemId, int order, string title);
        IMenuItem FindItem(int id);
        IMenuItem GetItem(int index);
        void RemoveItem(int id);
        int Size();
    }

    public interface IMenuItem
    {
        int ItemId { get; }
        Java.Lang.ICharSequence TitleFormatted { get; }
        IMenuItem SetTitle(string title);
    }

    /// <summary>An options menu: a list of items, as the host shows it.</summary>
    public class SimpleMenu : IMenu
    {
        private readonly List<IMenuItem> items = new List<IMenuItem>();

        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            var item = new SimpleMenuItem(itemId, title);
            items.Add(item);
            return item;
        }

        public IMenuItem FindItem(int id) => items.FirstOrDefault(i => i.ItemId == id);
        public IMenuItem GetItem(int index) => items[index];
        public void RemoveItem(int id) => items.RemoveAll(i => i.ItemId == id);
        public int Size() => items.Count;
    }

    public class SimpleMenuItem : IMenuItem
    {
        public SimpleMenuItem(int itemId, string title)
        {
            ItemId = itemId;
            SetTitle(title);
        }

        public int ItemId { get; private set; }
        public Java.Lang.ICharSequence TitleFormatted { get; private set; }

        public IMenuItem SetTitle(string title)
        {
            TitleFormatted = new Java.Lang.String(title);
            return this;
        }

        public override string ToString() => TitleFormatted.ToString();
    }

    /// <summary>Reads a menu resource (Resources/menu/*.xml): each &lt;item&gt; with its android:id and android:title.</summary>
    public class MenuInflater : Java.Lang.Object
    {
        private readonly Context context;

        public MenuInflater(Context context) => this.context = context;

        public void Inflate(int menuRes, IMenu menu)
        {
            var resources = context.Resources;
            var order = 0;
            foreach (var item in XDocument.Load(resources.GetResourceFile(menuRes)).Descendants("item"))
                menu.Add(0, resources.ResolveReference((string)item.Attribute(Resources.AndroidNs + "id")), order++,
                    resources.ResolveText((string)item.Attribute(Resources.AndroidNs + "title")) ?? string.Empty);
        }
    }
}

namespace Android.Views.Animations
{
    public class Transformation : Java.Lang.Object { }

    public abstract class Animation : Java.Lang.Object
    {
        public long Duration { get; set; }

        protected virtual void ApplyTransformation(float interpolatedTime, Transformation t) { }
    }

    public class ScaleAnimation : Animation
    {
        public ScaleAnimation(float fromX, float toX, float fromY, float toY) { }
    }
}

/*
 * A View that fills a circle with FillColor. Setting the colour invalidates the view, so OnDraw
 * runs again with the new colour; until it is set, the field holds the default Color value.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;

namespace Taxi.Mobile.Droid.Controls
{
    public class ColoredCircle : View
    {
        private Color _fillColor;

        protected ColoredCircle(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public ColoredCircle(Context context)
            : base(context)
        {
        }

        public ColoredCircle(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public ColoredCircle(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
        }

        public Color FillColor
        {
            get { return _fillColor; }
            set
            {
                _fillColor = value;
                Invalidate();
            }
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            var paint = new Paint
            {
                Color = FillColor,
                AntiAlias = true
            };
            paint.SetStyle(Paint.Style.Fill);
            // Sizes are in dp scaled by screen density: centre 15,15 and radius 10. At density 2
            // the circle is drawn centred at 30,30 pixels with a radius of 20 pixels.
            float density = Resources.DisplayMetrics.Density;
            canvas.DrawCircle(15 * density, 15 * density, 10 * density, paint);
        }
    }
}

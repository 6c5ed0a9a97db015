/*
 * TextView that draws its text in a font loaded from the app assets. Both constructors keep the
 * attribute set and run Initialize. If loading the font throws, the exception is swallowed,
 * ObtainTypeface returns null and the default typeface stays.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Widget;

namespace Taxi.Mobile.Droid.Controls
{
    public class RoadNumber : TextView
    {
        private IAttributeSet _attributeSet;
        private const string FontRoadnumberName = "fonts/roadNumber.ttf";

        public RoadNumber(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            _attributeSet = attrs;
            Initialize();
        }

        public RoadNumber(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            _attributeSet = attrs;
            Initialize();
        }

        private void Initialize()
        {
            Typeface tf = ObtainTypeface(0);
            
            if(tf != null)
                SetTypeface(tf, TypefaceStyle.Normal);
        }

        private Typeface ObtainTypeface(int typefaceValue)
        {
            try
            {
                // A new Typeface is created from the assets folder for every instance of the view.
                return Typeface.CreateFromAsset(Context.Assets, FontRoadnumberName);
            }
            catch (Exception)
            {
            }
            return null;
        }
    }
}

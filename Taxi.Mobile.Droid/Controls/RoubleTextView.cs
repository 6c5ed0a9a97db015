/*
 * TextView that loads a font from the app assets and, if it loads, replaces the view's text with
 * the single-character constant, so the glyph shown is whatever that font draws for it. If loading
 * throws, the exception is swallowed, and the view keeps its default typeface and the text from
 * layout.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Widget;

namespace Taxi.Mobile.Droid.Controls
{
    public class RoubleTextView : TextView
    {
        private const string RoubleSignText = "i";
        private const string FontRoubleName = "fonts/rouble.ttf";
        private IAttributeSet _attributeSet;

        public RoubleTextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            _attributeSet = attrs;
            Initialize();
        }

        public RoubleTextView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            _attributeSet = attrs;
            Initialize();
        }

        private void Initialize()
        {
            Typeface tf = ObtainTypeface(0);
            
            if (tf != null)
            {
                SetTypeface(tf, TypefaceStyle.Normal);
                // Any text set in layout is overwritten, so once the font is available the view
                // shows only the constant.
                SetText(RoubleSignText, BufferType.Normal);
            }
        }

        private Typeface ObtainTypeface(int typefaceValue)
        {
            try
            {
                return Typeface.CreateFromAsset(Context.Assets, FontRoubleName);
            }
            catch (Exception)
            {
            }
            return null;
        }
    }
}

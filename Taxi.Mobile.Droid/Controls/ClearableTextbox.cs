/*
 * An EditText that shows a clear icon in its right compound-drawable slot while it has focus and
 * holds text, and empties its text when that icon is tapped. Every constructor runs Init, which
 * picks the icon, hides it and subscribes the touch, focus and text handlers. Those handlers and
 * SetClearIconVisible all share the cached _crossDrawable.
 */
using System;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Taxi.Mobile.Droid.Controls
{
    public class ClearableTextbox : EditText
    {
        private Drawable _crossDrawable;

        protected ClearableTextbox(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
            Init();
        }

        public ClearableTextbox(Context context)
            : base(context)
        {
            Init();
        }

        public ClearableTextbox(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Init();
        }

        public ClearableTextbox(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            Init();
        }

        private void Init()
        {
            // Index 2 of GetCompoundDrawables is the right slot, so a drawable set there in layout
            // is reused; otherwise a framework resource given by numeric id is used. Bounds are
            // set here because SetCompoundDrawables draws with the bounds already on the drawable.
            _crossDrawable = (GetCompoundDrawables()[2] ?? Resources.GetDrawable(17301610));
            _crossDrawable.SetBounds(0, 0, _crossDrawable.IntrinsicWidth, _crossDrawable.IntrinsicHeight);
            
            SetClearIconVisible(false);
            
            Touch += OnTouch;
            FocusChange += OnFocusChange;
            TextChanged += OnTextChanged;
        }

        private void OnTextChanged(object sender, TextChangedEventArgs textChangedEventArgs)
        {
            if (IsFocused)
            {
                SetClearIconVisible(!string.IsNullOrEmpty(Text));
            }
        }

        private void OnFocusChange(object sender, FocusChangeEventArgs focusChangeEventArgs)
        {
            SetClearIconVisible(focusChangeEventArgs.HasFocus && !string.IsNullOrEmpty(Text));
        }

        private void OnTouch(object sender, TouchEventArgs touchEventArgs)
        {
            var e = touchEventArgs.Event;

            // The icon counts only while it is shown, since SetClearIconVisible takes it out of
            // the right slot when hidden.
            if (GetCompoundDrawables()[2] != null)
            {
                // The hit area is an icon-wide strip at the right edge inside the padding. For
                // example, with Width 300, PaddingRight 10 and an icon 40 wide, any x above 250 is
                // a tap on the icon.
                var tappedCross = e.GetX() > Width - PaddingRight - _crossDrawable.IntrinsicWidth;

                if (tappedCross)
                {
                    if (e.Action == MotionEventActions.Up)
                    {
                        Text = string.Empty;
                    }
                    // Down and Move events on the icon are consumed too, so the touch does not
                    // reach the text field, but only Up clears the text.
                    touchEventArgs.Handled = true;
                    return;
                }
            }

            touchEventArgs.Handled = false;
        }

        private void SetClearIconVisible(bool visible)
        {
            var rightDrawable = visible ? _crossDrawable : null;
            SetCompoundDrawables(GetCompoundDrawables()[0], GetCompoundDrawables()[1], rightDrawable, GetCompoundDrawables()[3]);
        }
    }
}

/*
 * Two scale animations that also change a view's bottom margin on each frame, so the surrounding
 * LinearLayout reflows while the view shrinks or grows. Both read the view's
 * LinearLayout.LayoutParams and height once, in the constructor, so the view must already be laid
 * out inside a LinearLayout. The hide variant can also set the view to Gone when it finishes.
 */
using Android.Views;
using Android.Views.Animations;
using Android.Widget;

namespace Taxi.Mobile.Droid.Controls
{
    public sealed class ScaleToHideAnimation : ScaleAnimation 
    {
        private readonly View _view;
        private readonly LinearLayout.LayoutParams _layoutParams;
        private readonly int _marginBottomFromY;
        private readonly int _marginBottomToY;
        private readonly bool _vanishAfter;

        public ScaleToHideAnimation(float fromX, float toX, float fromY, float toY, int duration, View view, bool vanishAfter)
                : base(fromX, toX, fromY, toY)
        {
            Duration = duration;
            _view = view;
            _vanishAfter = vanishAfter;

            _layoutParams = (LinearLayout.LayoutParams)view.LayoutParameters;
            int viewHeight = _view.Height;

            // Example: height 100, fromY 1, toY 0 and bottom margin 0 give a start margin of 100 +
            // 0 - 100 = 0 and an end margin of (int)(0 - (0 + 0)) - 100 = -100.
            _marginBottomFromY = (int)(viewHeight * fromY) + _layoutParams.BottomMargin
                    - viewHeight;
            _marginBottomToY = (int)(0.0f - (viewHeight * toY + _layoutParams.BottomMargin)) - viewHeight;
        }

        protected override void ApplyTransformation(float interpolatedTime, Transformation t)
        {
            base.ApplyTransformation(interpolatedTime, t);
            // Margins are written only before the end, so halfway through the example above the
            // margin is 0 + (int)(-100 * 0.5) = -50. At time 1 the last margin written stays, and
            // the view is hidden if vanishAfter was set.
            if (interpolatedTime < 1.0f)
            {
                int marginBottom = _marginBottomFromY
                        + (int)((_marginBottomToY - _marginBottomFromY) * interpolatedTime);
                _layoutParams.SetMargins(_layoutParams.LeftMargin,
                        _layoutParams.TopMargin, _layoutParams.RightMargin, marginBottom);
                // Requesting layout on the parent makes the new margin take effect on this frame.
                _view.Parent.RequestLayout();
            }
            else
            {
                if (_vanishAfter)
                    _view.Visibility = ViewStates.Gone;
            }
        }
    }

    public sealed class ScaleToShowAnimation : ScaleAnimation 
    {
        private readonly View _view;
        private readonly LinearLayout.LayoutParams _layoutParams;
        private readonly int _marginBottomFromY;
        private readonly int _marginBottomToY;

        public ScaleToShowAnimation(float fromX, float toX, float fromY, float toY, int duration, View view)
                : base(fromX, toX, fromY, toY)
        {
            Duration = duration;
            _view = view;
            _layoutParams = (LinearLayout.LayoutParams)view.LayoutParameters;
            
            // The view is set to Gone when the animation is built. Height is read afterwards and
            // still reflects the last layout pass.
            _view.Visibility = ViewStates.Gone;
            int viewHeight = _view.Height;

            _marginBottomFromY = 0;
            _marginBottomToY = viewHeight;
        }

        protected override void ApplyTransformation(float interpolatedTime, Transformation t)
        {
            base.ApplyTransformation(interpolatedTime, t);
            if (interpolatedTime < 1.0f)
            {

                // The margin runs from minus the height toward 0: with height 100, time 0 gives
                // -100, time 0.5 gives -50, and near the end the value approaches 0.
                int marginBottom = (int)((_marginBottomToY - _marginBottomFromY) * interpolatedTime)
                        - _marginBottomToY;
                _layoutParams.SetMargins(_layoutParams.LeftMargin,
                        _layoutParams.TopMargin, _layoutParams.RightMargin, marginBottom);
                _view.Parent.RequestLayout();
            }
        }
    }
}

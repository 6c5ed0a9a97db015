/*
 * Screen for the alarm agreement, nested under OrdersView for up navigation, which underlines its
 * detail text view once the layout is in place.
 */
using Android.App;
using Android.Graphics;
using Android.Widget;
using Taxi.Mobile.Core.ViewModels;

namespace Taxi.Mobile.Droid.Views
{
    [Activity(Icon = DrawableIconLogo, ParentActivity = typeof(OrdersView), NoHistory = true)]
    public class AlarmAgreementView : TaxiView<AlarmAgreementViewModel>
    {
        protected override void OnViewModelSet()
        {
            // The layout id must be set before base.OnViewModelSet, because TaxiView inflates
            // CurrentLayoutId into its content area there.
            CurrentLayoutId = Resource.Layout.AlarmAgreement;
            base.OnViewModelSet();
            var linkTextView = FindViewById<TextView>(Resource.Id.alarmagreement_detail);
            // Assigning the flags replaces any existing paint flags with underline alone.
            linkTextView.PaintFlags = PaintFlags.UnderlineText;
        }
    }
}

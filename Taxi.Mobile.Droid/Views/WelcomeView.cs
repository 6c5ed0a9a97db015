/*
 * Shows the welcome screen, which NoHistory removes from the back stack once the user leaves. It
 * underlines the skip link by adding the underline paint flag and logs a "Welcome" event.
 */
using Android.App;
using Android.Graphics;
using Privenex.Droid.Common.Helpers;
using Taxi.Mobile.Core.ViewModels;

namespace Taxi.Mobile.Droid.Views
{
    [Activity(Icon = "@drawable/icon_logo", NoHistory = true)]
    public class WelcomeView : TaxiView<WelcomeViewModel>
    {
        protected override void OnViewModelSet()
        {
            CurrentLayoutId = Resource.Layout.view_welcome;

            base.OnViewModelSet();

            var txtSkip = FindViewById<Android.Widget.TextView>(Resource.Id.Welcome_TxtSkip);
            txtSkip.PaintFlags |= PaintFlags.UnderlineText;

            FlurryHelper.LogEvent("Welcome");
        }
    }
}

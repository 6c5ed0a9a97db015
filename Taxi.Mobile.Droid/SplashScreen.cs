/*
 * Launcher activity in portrait mode that shows the splash layout; NoHistory removes it from the
 * back stack once it leaves.
 */
using Android.App;
using Android.Content.PM;
using Cirrious.MvvmCross.Droid.Views;

namespace Taxi.Mobile.Droid
{
    [Activity(Theme = "@style/Theme.Splash", MainLauncher = true, NoHistory = true, ScreenOrientation = ScreenOrientation.Portrait)]
    public class SplashScreen: MvxSplashScreenActivity
    {
        public SplashScreen()
            : base(Resource.Layout.splash)
        {
        }
    }
}

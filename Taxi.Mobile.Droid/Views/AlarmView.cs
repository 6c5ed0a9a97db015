/*
 * Alarm screen, nested under OrdersView for up navigation, whose only job is choosing the Alarm
 * layout for TaxiView to inflate.
 */
using Android.App;
using Android.Views;
using Taxi.Mobile.Core.ViewModels;

namespace Taxi.Mobile.Droid.Views
{
    [Activity(Icon = DrawableIconLogo, ParentActivity =typeof(OrdersView), NoHistory = true)]
    public class AlarmView : TaxiView<AlarmViewModel>
    {
        protected override void OnViewModelSet()
        {
            CurrentLayoutId = Resource.Layout.Alarm;
            base.OnViewModelSet();
        }
    }
}

/*
 * Shows the order-creation screen, setting its layout and OK action-bar menu before the base setup
 * runs, with up navigation back to LocationView.
 */
using Android.App;
using Taxi.Mobile.Core.ViewModels;

namespace Taxi.Mobile.Droid.Views
{
    [Activity(Icon = "@drawable/icon_logo", ParentActivity = typeof(LocationView))]
    public class CreateOrderView : TaxiView<CreateOrderViewModel>
    {
        protected override void OnViewModelSet()
        {
            CurrentLayoutId = Resource.Layout.view_create_order;
            CurrentMenuId = Resource.Menu.actionbar_ok;

            base.OnViewModelSet();
        }
    }
}

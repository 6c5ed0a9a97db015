/*
 * Shows the order options screen with its layout, the OK action-bar menu and up navigation back to
 * CreateOrderView.
 */
using Android.App;
using Taxi.Mobile.Core.ViewModels;

namespace Taxi.Mobile.Droid.Views
{
	[Activity(Icon = "@drawable/icon_logo", ParentActivity = typeof(CreateOrderView))]
	public class OrderOptionsView : TaxiView<OrderOptionsViewModel>
	{
		protected override void OnViewModelSet()
		{
	        CurrentLayoutId = Resource.Layout.view_order_options;
	        CurrentMenuId = Resource.Menu.actionbar_ok;

			base.OnViewModelSet();
		}
	}
}

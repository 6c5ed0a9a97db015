/*
 * Shows the orders list screen, setting its layout and orders action-bar menu before the base
 * setup.
 */
using Android.App;
using Taxi.Mobile.Core.ViewModels;

namespace Taxi.Mobile.Droid.Views
{
	[Activity(Icon = "@drawable/icon_logo")]
	public class OrdersView : TaxiView<OrdersViewModel>
	{
		protected override void OnViewModelSet()
		{
	        CurrentLayoutId = Resource.Layout.view_orders;
	        CurrentMenuId = Resource.Menu.actionbar_orders;

			base.OnViewModelSet();
		}
	}
}

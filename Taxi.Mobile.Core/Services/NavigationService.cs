/*
 * Picks the view model to open next from the stored user and order state.
 */
using System;
using Cirrious.MvvmCross.ViewModels;
using Taxi.Mobile.Abstractions;
using Taxi.Mobile.Core.ViewModels;

namespace Taxi.Mobile.Core.Services
{
	internal class NavigationService : INavigationService
	{
		private IOrderService OrderService { get; set; }
		private IUserService UserService { get; set; }

		public NavigationService(IOrderService orderService, IUserService userService)
		{
			OrderService = orderService;
			UserService = userService;

		}

		public Type GetNextStep()
		{
			var user = UserService.GetCurrentUser();

			// No user, or an unauthenticated one, leads to login. Otherwise zero non-final orders
			// opens location picking, and any active order opens the orders list.
			return user == null || !user.IsAuthenicated ? typeof(LoginViewModel)
					   : OrderService.GetCountOfActiveOrders() == 0 ? typeof(LocationViewModel) : typeof(OrdersViewModel);
		}
	}
}

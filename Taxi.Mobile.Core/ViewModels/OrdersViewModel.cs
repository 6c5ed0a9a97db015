/*
 * Lists all orders from IOrderService and opens the details screen for a chosen one. The list is
 * stored as the base Model, and Orders is a bindable view of that same collection.
 */
namespace Taxi.Mobile.Core.ViewModels
{
    using System.Collections.ObjectModel;
    using System.Windows.Input;

    using Privenex.Common.Entities;
    using Privenex.Mvx.Common;
    using Privenex.Mvx.Common.ViewModels;

    using Cirrious.MvvmCross.Plugins.Messenger;
    using Cirrious.MvvmCross.ViewModels;

    using Taxi.Mobile.Abstractions;
    using Taxi.Mobile.Abstractions.Models;
    using Taxi.Mobile.Core.Services.Authentication;

    public class OrdersViewModel : TaxiViewModel<ObservableCollection<Order>>
    {
        #region Fields        

        private MvxCommand<Order> _showOrderCommand;

        #endregion Fields

        #region Ctor & Destructor

        public OrdersViewModel(IMvxMessenger messenger, IOrderService orderService, IAuthenticationService authenticationService)
            : base(messenger, authenticationService)
        {
            this.OrderService = orderService;
        }

        #endregion Ctor & Destructor

        #region Properties

        private IOrderService OrderService { get; set; }

        #endregion Properties

        protected override void Init(ObservableCollection<Order> model)
        {
            // The navigation parameter is ignored and the list is always loaded from the service.
            // Model is set directly, so no Orders change notification is raised here.
            this.Model = this.OrderService.GetAllOrders();
        }

        public ICommand ShowOrderCommand
        {
            get { return _showOrderCommand ?? (_showOrderCommand = new MvxCommand<Order>(ShowOrder)); }
        }

        public ObservableCollection<Order> Orders
        {
            get { return Model; }
            set
            {
                Model = value;
                RaisePropertyChanged(() => Orders);
            }
        }

        private void ShowOrder(Order order)
        {
            // Only the order's id travels, and OrderDetailsViewModel fetches the order itself from
            // it. A null order throws here.
            ShowViewModel<OrderDetailsViewModel>(order.OrderId);
        }
    }
}

/*
 * Shows one taxi order. The order is loaded by id from IOrderService, and its addresses, driver,
 * car color and status are exposed as bindable properties that all read through CurrentOrder.
 * Assigning CurrentOrder recomputes CarColor and re-raises every derived notification, and so does
 * any PropertyChanged the order raises while the screen is active. Cancel results arrive
 * separately as OrderCancellationInfo messages. InitCustomType must set CurrentOrder before
 * OnActivated attaches to it.
 */
namespace Taxi.Mobile.Core.ViewModels
{
    using System;
    using System.Windows.Input;

    using Privenex.Common.Entities;
    using Privenex.Mvx.Common.Messages;

    using Cirrious.CrossCore.UI;
    using Cirrious.MvvmCross.Plugins.Messenger;
    using Cirrious.MvvmCross.ViewModels;

    using Taxi.Mobile.Abstractions;
    using Taxi.Mobile.Abstractions.Models;
    using Taxi.Mobile.Abstractions.Models.Messages;
    using Taxi.Mobile.Core.Converters;
    using Taxi.Mobile.Core.Services.Authentication;

    public class OrderDetailsViewModel : TaxiViewModel<Order>
    {
        #region Fields

        /// <summary>
        /// Held for the view model's lifetime because MvvmCross messenger subscriptions are weak by
        /// default, so the cancellation handler would stop firing once an unheld token is
        /// collected.
        /// </summary>
        private readonly MvxSubscriptionToken _cancelationSubscriptionToken;        
        private Order _currentOrder;
        private MvxCommand _cancelOrderCommand;
        private MvxCommand _callDriverCommand;
        private MvxColor _carColor;

        #endregion Fields

        #region Ctor & Destructor

        public OrderDetailsViewModel(IMvxMessenger messenger, IOrderService orderService, IAuthenticationService authenticationService)
            : base(messenger, authenticationService)
        {
            this.OrderService = orderService;
            _cancelationSubscriptionToken = Messenger.Subscribe<OrderCancellationInfo>(this.HandleOrderCanceled);
        }

        #endregion Ctor & Destructor

        #region Properties

        private IOrderService OrderService { get; set; }

        #endregion Properties

        protected override void InitCustomType(string data)
        {
            // Guid.Parse throws FormatException for text that is not a GUID, so the navigation
            // parameter must be an order id, such as the one OrdersViewModel.ShowOrder passes.
            var orderId = Guid.Parse(data);
            CurrentOrder = OrderService.GetOrder(orderId);
        }

        /// <summary>
        /// This reads through CurrentOrder without a null check and throws if no order is loaded,
        /// as do From, To, StatusId and the Show/Can flags.
        /// </summary>
        public Driver Driver
        {
            get { return CurrentOrder.Driver; }
        }

        public Order CurrentOrder
        {
            get
            {
                return _currentOrder;
            }
            set
            {
                _currentOrder = value;
                // CarColor is refreshed before the bulk notifications. When the order or its
                // driver is null, ConvertColor leaves the previous color in place.
                ConvertColor();
                RaisePropertiesChanged();
            }
        }

        public Address From
        {
            get { return this.CurrentOrder.From; }
        }

        public Address To
        {
            get { return this.CurrentOrder.To; }
        }

        /// <summary>
        /// True when a driver exists with a non-empty name or phone. A driver with only car details
        /// gives false here but true for ShowCar.
        /// </summary>
        public bool ShowDriver
        {
            get { return this.CurrentOrder.Driver != null && (!string.IsNullOrEmpty(this.CurrentOrder.Driver.Name) || !string.IsNullOrEmpty(this.CurrentOrder.Driver.Phone)); }
        }

        public bool ShowCar
        {
            get { return this.CurrentOrder.Driver != null && (!string.IsNullOrEmpty(this.CurrentOrder.Driver.CarModel) || !string.IsNullOrEmpty(this.CurrentOrder.Driver.CarColor)); }
        }

        public bool CanCallDriver
        {
            get { return this.CurrentOrder.Driver != null && (!string.IsNullOrEmpty(this.CurrentOrder.Driver.Name) || !string.IsNullOrEmpty(this.CurrentOrder.Driver.Phone)); }
        }

        public ICommand CancelOrderCommand
        {
            get { return _cancelOrderCommand ?? (_cancelOrderCommand = new MvxCommand(this.CancelOrder)); }
        }

        private void CancelOrder()
        {
            // Only sends the request. Success or failure is reported later through the
            // OrderCancellationInfo subscription, in HandleOrderCanceled.
            this.OrderService.Cancel(this.CurrentOrder);
        }

        public ICommand CallDriverCommand
        {
            get { return _callDriverCommand ?? (_callDriverCommand = new MvxCommand(CallDriver)); }
        }        

        private void CallDriver()
        {

        }


        /// <summary>
        /// Reacts to every published cancellation result, since nothing compares it to
        /// CurrentOrder. A failed result shows its message as an error and a successful one as
        /// info.
        /// </summary>
        private void HandleOrderCanceled(OrderCancellationInfo info)
        {
            if (!info.IsSuccessful)
            {
                this.ShowMessage(info.Message, MessageType.Error);
                return;
            }

            this.ShowMessage(info.Message, MessageType.Info);
        }


        public MvxColor CarColor
        {
            get
            {
                return this._carColor;
            }
            set
            {
                this._carColor = value;
                this.RaisePropertyChanged(() => this.CarColor);
            }
        }

        public override void OnActivated()
        {
            base.OnActivated();

            // CurrentOrder must already be loaded here, or this dereference throws. OnDeactivated
            // removes the same handler.
            CurrentOrder.PropertyChanged += this.HandleOrderChanged;
        }

        public override void OnDeactivated()
        {
            base.OnDeactivated();

            CurrentOrder.PropertyChanged -= this.HandleOrderChanged;
        }

        private void HandleOrderChanged(object sender, EventArgs e)
        {
            ConvertColor();
            this.RaisePropertiesChanged();
        }

        public bool CanCancel
        {
            get
            {
                    // Cancellable only with no status or the status "0". For example, "0" gives
                    // true and "3" gives false.
                    return string.IsNullOrEmpty(this.CurrentOrder.StatusId) || this.CurrentOrder.StatusId == "0";
            }
        }

        /// <summary>
        /// Lists every property derived from CurrentOrder. A new derived property needs its own
        /// line here, or its binding goes stale.
        /// </summary>
        private void RaisePropertiesChanged()
        {
            this.RaisePropertyChanged(() => this.CurrentOrder);
            this.RaisePropertyChanged(() => this.From);
            this.RaisePropertyChanged(() => this.To);
            this.RaisePropertyChanged(() => this.ShowDriver);
            this.RaisePropertyChanged(() => this.ShowCar);
            this.RaisePropertyChanged(() => this.CanCallDriver);
            this.RaisePropertyChanged(() => this.Driver);
            this.RaisePropertyChanged(() => this.CanCancel);            
            this.RaisePropertyChanged(() => this.StatusId);
        }

        public string StatusId
        {
            get { return this.CurrentOrder.StatusId; }
        }

        private void ConvertColor()
        {
            if (CurrentOrder != null && CurrentOrder.Driver != null)
            {
                CarColor = NameToColor.Convert(CurrentOrder.Driver.CarColor);
            }
        }
    }
}

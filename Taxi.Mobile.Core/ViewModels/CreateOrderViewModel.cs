/*
 * Runs the order summary screen for the shared current order held by OrderService. CalculateOrder
 * asks that service to price the order, and the reply comes back as an OrderCalculationInfo
 * message that fills the fare list and picks a selected fare. CreateOrder sends the order, and a
 * CreateOrderInfo reply either shows an error or confirms and opens the orders list. Editing the
 * time, addresses or options is handed to other screens that get the same model. Each activation
 * moves a too-early start time forward and reprices when both addresses have details, and
 * deactivation stops listening for replies.
 */
using Privenex.Common.Entities;
using Privenex.Common.Utilities.Extensions;
using Privenex.Mvx.Common.Messages;
using Cirrious.MvvmCross.Plugins.Messenger;
using Cirrious.MvvmCross.ViewModels;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Taxi.Mobile.Abstractions;
using Taxi.Mobile.Abstractions.Models;
using Taxi.Mobile.Abstractions.Models.Messages;
using Taxi.Mobile.Core.Services.Authentication;

namespace Taxi.Mobile.Core.ViewModels
{
    public class CreateOrderViewModel : TaxiViewModel<Order>
    {
        /// <summary>
        /// Text keys for progress messages, resolved through TextSource when the progress message
        /// is shown.
        /// </summary>
        private const string MessageSearchingTariffs = "Message.SearchingTariffs";
        private const string MessageCreatingOrder = "Message.CreatingOrder";

        /// <summary>
        /// Source of the shared current order and the target of the pricing and send requests; both
        /// replies arrive through the messenger, not as return values.
        /// </summary>
        private IOrderService OrderService { get; set; }
        private ObservableCollection<Fare> _fares = new ObservableCollection<Fare>();

        private bool _searchingFares;
        private bool _faresNotFound;
        private bool _haveFares;
        private bool _canCreateOrder;

        /// <summary>
        /// Kept so OnDeactivated can unsubscribe; OnActivated treats a null value here as the sign
        /// that both subscriptions must be made again.
        /// </summary>
        private MvxSubscriptionToken _fareFoundToken;
        private MvxSubscriptionToken _orderCreationToken;

        private MvxCommand _createOrderCommand;
        private MvxCommand _changeOrderOptionsCommand;
        private MvxCommand _changeFromAddressCommand;
        private MvxCommand _changeToAddressCommand;
        private MvxCommand _changeDateTimeCommand;
        private MvxCommand _reCalculateCommand;

        public CreateOrderViewModel(IMvxMessenger messenger, IOrderService orderService, IAuthenticationService authenticationService)
            : base(messenger, authenticationService)
        {

            OrderService = orderService;

            // SubscribeOnMainThread runs HandleFareFound on the UI thread, where the bound Fares
            // collection is changed; creation replies use plain Subscribe and run on whatever
            // thread publishes them.
            _fareFoundToken = Messenger.SubscribeOnMainThread<OrderCalculationInfo>(HandleFareFound);
            _orderCreationToken = Messenger.Subscribe<CreateOrderInfo>(HandleOrderCreation);
        }

        protected override Order NewInstance
        {
            // Returns the service's current order instead of a new one, so every screen in the
            // flow edits the same object.
            get { return OrderService.Current; }
        }

        protected override void Init(Order model)
        {
            // The model argument is ignored and the shared current order is used instead.
            Model = OrderService.Current;
        }

        public bool IsUrgent
        {
            get { return Model.IsUrgent; }
        }

        public Privenex.Common.Entities.Address FromAddress
        {
            get { return Model.From; }
        }

        public Privenex.Common.Entities.Address ToAddress
        {
            get { return Model.To; }
        }

        public System.DateTime? StartDateTime
        {
            get { return Model.StartDateTime; }
        }

        public string Comment
        {
            get { return Model.Comment; }
            set
            {
                Model.Comment = value;
                RaisePropertyChanged(() => Comment);
            }
        }

        public bool SearchingFares
        {
            get { return _searchingFares; }
            set
            {
                _searchingFares = value;
                RaisePropertyChanged(() => SearchingFares);
            }
        }

        public bool FaresNotFound
        {
            get { return _faresNotFound; }
            set
            {
                _faresNotFound = value;
                RaisePropertyChanged(() => FaresNotFound);
            }
        }

        public bool HaveFares
        {
            get { return _haveFares; }
            set
            {
                _haveFares = value;
                RaisePropertyChanged(() => HaveFares);
            }
        }

        public bool CanCreateOrder
        {
            get { return _canCreateOrder; }
            set
            {
                _canCreateOrder = value;
                RaisePropertyChanged(() => CanCreateOrder);
            }
        }

        public decimal TotalPrice
        {
            get { return Model.TotalPrice; }
            set
            {
                Model.TotalPrice = value;
                RaisePropertyChanged(() => TotalPrice);
            }
        }

        public ObservableCollection<Fare> Fares
        {
            get { return _fares; }
            set
            {
                _fares = value;
                RaisePropertyChanged(() => Fares);
            }
        }

        /// <summary>
        /// Getting and setting go through Model.Fare, so the choice lives on the shared order and
        /// not in this view model.
        /// </summary>
        public Fare SelectedFare
        {
            get { return Model.Fare; }
            set
            {
                Model.Fare = value;
                // Creating an order is enabled only while a fare is chosen, so setting null
                // disables it.
                CanCreateOrder = Model.Fare != null;
                // The total depends on the fare, so it is recomputed here, and TotalPrice is
                // raised too because it reads Model.TotalPrice.
                Model.CalculateTotal();
                RaisePropertyChanged(() => SelectedFare);
                RaisePropertyChanged(() => TotalPrice);
            }
        }

        public ICommand CreateOrderCommand
        {
            get
            {
                // Each command is created on first access and cached, so bindings keep receiving
                // the same instance.
                return _createOrderCommand ?? (_createOrderCommand = new MvxCommand(CreateOrder));
            }
        }

        public ICommand ChangeOrderOptionsCommand
        {
            get
            {
                return _changeOrderOptionsCommand
                       ?? (_changeOrderOptionsCommand = new MvxCommand(ChangeOrderOptions));
            }
        }

        public ICommand ChangeAddressFromCommand
        {
            get
            {
                return _changeFromAddressCommand
                       ?? (_changeFromAddressCommand = new MvxCommand(ChangeAddressFrom));
            }
        }

        public ICommand ChangeAddressToCommand
        {
            get
            {
                return _changeToAddressCommand
                       ?? (_changeToAddressCommand = new MvxCommand(ChangeAddressTo));
            }
        }

        public ICommand ChangeDateTimeCommand
        {
            get
            {
                return _changeDateTimeCommand
                       ?? (_changeDateTimeCommand = new MvxCommand(ChangeDateTime));
            }
        }

        public ICommand ReCalculateCommand
        {
            get
            {
                return _reCalculateCommand
                       ?? (_reCalculateCommand = new MvxCommand(CalculateOrder));
            }
        }

        private void ChangeDateTime()
        {
            ShowViewModel<OrderDateTimeViewModel>(Model);
        }

        /// <summary>
        /// Handles a pricing reply. On failure the message is shown, but the list and flags below
        /// are still updated so the screen leaves its searching state.
        /// </summary>
        private void HandleFareFound(OrderCalculationInfo message)
        {
            // Hides the progress message that CalculateOrder showed.
            HideProgressMessage();
            if (message.IsSuccessful == false)
            {
                ShowMessage(message.Message);
            }

            // Keeps the user's fare across repricing by matching names: with "Comfort" selected
            // and a new list that holds a fare named "Comfort", that new instance is chosen; with
            // no fare selected yet, the reply's DefaultClass text is matched instead.
            string selectedFareName = SelectedFare == null ? message.DefaultClass.ToString() : SelectedFare.Name;

            Fare newSelectedFare = null;

            // Clear and Add refill the same collection instance, so views bound to Fares stay
            // attached.
            Fares.Clear();
            foreach (Fare fare in message.Fares)
            {
                Fares.Add(fare);
                if (fare.Name == selectedFareName)
                {
                    newSelectedFare = fare;
                }
            }

            // A failed reply or an empty fare array both count as no fares.
            FaresNotFound = !message.IsSuccessful || message.Fares.Length == 0;
            HaveFares = !FaresNotFound;
            SearchingFares = false;

            // A fare matching the kept name wins. Otherwise the first fare of the new list is
            // selected, and with no fares the old selection stays.
            if (HaveFares && !string.IsNullOrEmpty(selectedFareName) && newSelectedFare != null)
            {
                SelectedFare = newSelectedFare;
                return;
            }

            if (HaveFares)
            {
                SelectedFare = Fares.First();
            }
        }

        /// <summary>
        /// Handles the reply to CreateOrder. Any failure shows the server message and stops;
        /// success shows an information notification whose callback opens the orders list.
        /// </summary>
        private void HandleOrderCreation(CreateOrderInfo message)
        {
            HideProgressMessage();
            if (message.IsSuccessful == false)
            {
                ShowMessage(message.Message);
                return;
            }

            ShowMessage(TextSource.GetText("Message.OrderCreated"), MessageType.Information | MessageType.Notification, () =>
            {
                ShowViewModel<OrdersViewModel>();
            });

        }

        private void CreateOrder()
        {
            ShowProgressMessage(TextSource.GetText(MessageCreatingOrder));
            // The result arrives later through HandleOrderCreation, which hides this progress
            // message.
            OrderService.Send(Model);
        }

        private void ChangeOrderOptions()
        {
            ShowViewModel<OrderOptionsViewModel>(Model);
        }

        private void ChangeAddressFrom()
        {
            // EditAddressIndex tells the location screens which end of the trip is edited: 0 for
            // the start point, 1 for the destination.
            Model.EditAddressIndex = 0;
            ShowViewModel<LocationViewModel>(Model);
        }

        private void ChangeAddressTo()
        {
            Model.EditAddressIndex = 1;
            ShowViewModel<LocationViewModel>(Model);
        }

        /// <summary>
        /// The flags are reset before the request, so the view shows only the searching state until
        /// HandleFareFound sets them again.
        /// </summary>
        private void CalculateOrder()
        {
            ShowProgressMessage(TextSource.GetText(MessageSearchingTariffs));
            SearchingFares = true;
            HaveFares = false;
            FaresNotFound = false;
            OrderService.CalculateOrder(Model);
        }

        public override void OnActivated()
        {
            base.OnActivated();

            // The token is null only after OnDeactivated, so the first activation relies on the
            // constructor's subscriptions and a handler is never registered twice.
            if (_fareFoundToken == null)
            {
                _fareFoundToken = Messenger.SubscribeOnMainThread<OrderCalculationInfo>(HandleFareFound);
                _orderCreationToken = Messenger.Subscribe<CreateOrderInfo>(HandleOrderCreation);
            }

            // Keeps the start at least 20 minutes away: at 12:00 a start of 12:10 becomes 12:20,
            // while 12:30 is kept. A null start compares as false and stays null.
            if (DateTime.Now.AddMinutes(20) > Model.StartDateTime)
            {
                Model.StartDateTime = DateTime.Now.AddMinutes(20);
            }

            // Reprices only when both ends exist and describe something, so an address with a
            // blank details string does not trigger a request.
            if (Model.From != null && Model.To != null &&
                !string.IsNullOrWhiteSpace(Model.From.ToDetailsString()) && !string.IsNullOrWhiteSpace(Model.To.ToDetailsString()))
            {
                CalculateOrder();
            }
        }

        public override void OnDeactivated()
        {
            base.OnDeactivated();

            // Stops listening once the screen is left, so a summary kept in the back stack does not
            // take the fares or the confirmation meant for a later order.
            Messenger.Unsubscribe<OrderCalculationInfo>(_fareFoundToken);
            Messenger.Unsubscribe<CreateOrderInfo>(_orderCreationToken);
            // Nulling the fare token is what makes the next OnActivated subscribe both handlers
            // again.
            _fareFoundToken = null;
        }
    }
}

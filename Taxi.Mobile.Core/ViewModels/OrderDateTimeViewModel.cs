/*
 * Lets the user set when the shared current order starts and whether it is urgent. Init gives a
 * missing start time a default, and the OrderDateTime setter replaces any time under 19 minutes
 * ahead with one 20 minutes ahead and shows a warning. Save returns to the order summary with the
 * same model.
 */
using Cirrious.MvvmCross.Plugins.Messenger;
using Cirrious.MvvmCross.ViewModels;
using System;
using System.Windows.Input;
using Taxi.Mobile.Abstractions;
using Taxi.Mobile.Abstractions.Models;
using Taxi.Mobile.Core.Services.Authentication;

namespace Taxi.Mobile.Core.ViewModels
{
    public class OrderDateTimeViewModel : TaxiViewModel<Order>
    {
        private const string InvalidDate = "InvalidDateMessage";
        private const string InvalidDateTitle = "InvalidDateTitle";

        private IOrderService OrderService { get; set; }

        private MvxCommand _checkIsUrgentCommand;
        private MvxCommand _unCheckIsUrgentCommand;
        private MvxCommand _saveDateTimeCommand;

        public OrderDateTimeViewModel(IMvxMessenger messenger, IOrderService orderService, IAuthenticationService authenticationService)
            : base(messenger, authenticationService)
        {
            OrderService = orderService;
        }

        protected override void Init(Order model)
        {
            Model = OrderService.Current;
            // A missing start time becomes five minutes from now, so the OrderDateTime getter can
            // read .Value safely; later checks push it further out.
            if (!Model.StartDateTime.HasValue)
            {
                Model.StartDateTime = DateTime.Now.AddMinutes(5);
            }
            base.Init(Model);
        }

        public bool IsUrgent
        {
            get { return Model.IsUrgent; }
            set
            {
                Model.IsUrgent = value;
                RaisePropertyChanged(() => IsUrgent);
            }
        }

        public DateTime OrderDateTime
        {
            get { return Model.StartDateTime.Value; }
            set
            {
                HideMessage();
                // At 12:00, choosing 12:15 falls before 12:19, so the warning shows and the start
                // becomes 12:20; choosing 12:19:30 is kept as chosen.
                if (DateTime.Now.AddMinutes(19) > value)
                {
                    ShowMessage(TextSource.GetText(InvalidDate));
                    Model.StartDateTime = DateTime.Now.AddMinutes(20);
                    // The property is raised even on rejection, so the picker jumps to the
                    // corrected time.
                    RaisePropertyChanged(() => OrderDateTime);
                    return;
                }
                Model.StartDateTime = value;
                RaisePropertyChanged(() => OrderDateTime);
            }
        }

        public ICommand CheckIsUrgentCommand
        {
            get
            {
                return _checkIsUrgentCommand ?? (_checkIsUrgentCommand = new MvxCommand(CheckIsUrgent));
            }
        }

        public ICommand UnCheckIsUrgentCommand
        {
            get
            {
                return _unCheckIsUrgentCommand ?? (_unCheckIsUrgentCommand = new MvxCommand(UnCheckIsUrgent));
            }
        }

        private void CheckIsUrgent()
        {
            // Goes through the property, so the change is stored on the order and announced.
            IsUrgent = true;
        }

        private void UnCheckIsUrgent()
        {
            IsUrgent = false;
        }

        public ICommand SaveDateTimeCommand
        {
            get
            {
                return _saveDateTimeCommand ?? (_saveDateTimeCommand = new MvxCommand(SaveDateTime));
            }
        }

        private void SaveDateTime()
        {
            // The summary's OnActivated checks the 20-minute minimum again before repricing.
            ShowViewModel<CreateOrderViewModel>(Model);
        }
    }
}

/*
 * Lets the user pick extras for the order being created. Init copies the options of
 * OrderService.Current into OptionViewModel items, and toggles change only those copies. Save
 * writes the selections back onto the order by Key, then moves to CreateOrderViewModel with that
 * order. Leaving without Save leaves the order's options as they were.
 */
namespace Taxi.Mobile.Core.ViewModels
{
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Input;

    using Privenex.Common.Entities;
    using Privenex.Common.Extensions;

    using Cirrious.CrossCore;
    using Cirrious.MvvmCross.Plugins.Messenger;
    using Cirrious.MvvmCross.ViewModels;

    using Taxi.Mobile.Abstractions;
    using Taxi.Mobile.Abstractions.Models;
    using Taxi.Mobile.Core.Services.Authentication;

    public class OrderOptionsViewModel : TaxiViewModel<Order>
    {
        #region Fields

        private MvxCommand _saveCommand;
        private MvxCommand<OptionViewModel> _toggleSelectionCommand;        

        #endregion Fields

        #region Ctor & Destructor

        public OrderOptionsViewModel(IMvxMessenger messenger, IOrderService orderService, IAuthenticationService authenticationService)
            : base(messenger, authenticationService)
        {
            this.OrderService = orderService;
        }
        #endregion Ctor & Destructor

        #region Properties

        public ObservableCollection<OptionViewModel> Options { get; set; }

        private IOrderService OrderService { get; set; }

        #endregion Properties

        protected override void Init(Order order)
        {
            // The order argument is not used, so the screen always edits the service's current
            // order.
            this.Model = OrderService.Current;

            // Cost is cast explicitly to int, so any fractional part is truncated toward zero; for
            // example, 12.9 becomes 12.
            Options = new ObservableCollection<OptionViewModel>(Model.Options.Select(x => new OptionViewModel
            {
                Cost = (int)x.Cost,
                Key = x.Key,
                Name = x.Name,
                IsSelected = x.IsSelected
            })
           );

            this.RaisePropertyChanged(() => this.Options);
        }

        private void Save()
        {            
            // Clearing every selection first makes options unticked on screen end up unselected.
            // Each ticked copy is then matched by Key, and First throws InvalidOperationException
            // if that key is missing from the model.
            Model.Options.ForEach(option => option.IsSelected = false);

            foreach (var option in Options.Where(o => o.IsSelected))
            {
                Model.Options.First(op => op.Key == option.Key).IsSelected = true;
            }
        
            ShowViewModel<CreateOrderViewModel>(this.Model);
        }

        public ICommand SaveCommand
        {
            get { return _saveCommand ?? (_saveCommand = new MvxCommand(this.Save)); }
        }        
        
        public ICommand ToggleSelectionCommand
        {
            get { return _toggleSelectionCommand ?? (_toggleSelectionCommand = new MvxCommand<OptionViewModel>(ToggleSelection)); }
        }         

        private void ToggleSelection(OptionViewModel option)
        {            
            option.IsSelected = !option.IsSelected;
        }                                        
    }
}

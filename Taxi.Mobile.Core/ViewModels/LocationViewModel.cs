/*
 * Edits the start and destination of the shared current order. Addresses arrive in three ways: by
 * binding to From and To, from the SelectAddress screen, or by voice. A voice request is raised
 * through an interaction request tagged 0 or 1. The recognised text is tidied, checked with the
 * address autocomplete service and written to the matching side. CanSave is recomputed on Init and
 * after every address assignment, and Save returns to the order summary with the same model.
 */
using Privenex.Common.Autocomplete;
using Privenex.Common.Entities;
using Privenex.Mvx.Common.ViewModels;
using Cirrious.MvvmCross.Plugins.Messenger;
using Cirrious.MvvmCross.ViewModels;
using System.Text.RegularExpressions;
using System.Windows.Input;
using Taxi.Mobile.Abstractions;
using Taxi.Mobile.Abstractions.Models;
using Taxi.Mobile.Core.Services.Authentication;

namespace Taxi.Mobile.Core.ViewModels
{
    public class LocationViewModel : TaxiViewModel<Order>
    {
        /// <summary>
        /// Text key whose resolved text is passed as the first argument of ValidateAddress.
        /// </summary>
        private const string StPeter = "StPeter";
        private const string StPeterPrefix = "StPeterPrefix";
        private bool _canSave;
        private MvxCommand _selectAddressFromCommand;
        private MvxCommand _selectAddressToCommand;
        private MvxCommand _startVoiceRecognitionToCommand;
        private MvxCommand _startVoiceRecognitionFromCommand;
        private MvxCommand _saveCommand;
        /// <summary>
        /// Created lazily by VoiceRecognitionRequest; the view handles the raised request, and the
        /// result comes back to HandleVoiceRecognition.
        /// </summary>
        private InteractionRequest<VoiceRecognitionResult> _voiceRecognitionRequest;

        private IOrderService OrderService { get; set; }
        private IAddressAutocomplete AddressAutocomplete { get; set; }

        public LocationViewModel(IMvxMessenger messenger, IAddressAutocomplete addressAutocomplete, IOrderService orderService, IAuthenticationService authenticationService)
            : base(messenger, authenticationService)
        {
            AddressAutocomplete = addressAutocomplete;
            OrderService = orderService;
        }

        protected override Order NewInstance
        {
            get { return OrderService.Current; }
        }

        protected override void Init(Order model)
        {
            // The base call receives the passed model, but the shared current order then replaces
            // it as Model.
            base.Init(model);
            Model = OrderService.Current;
            // Sets the initial save state, because an order reopened here may already have both
            // addresses.
            UpdateCanSave();
        }

        public bool CanSave
        {
            get { return _canSave; }
            set { SetValueAndRaise(value, ref _canSave, () => CanSave); }
        }

        public ICommand SelectAddressFromCommand
        {
            get { return _selectAddressFromCommand ?? (_selectAddressFromCommand = new MvxCommand(SelectAddressFrom)); }
        }

        public ICommand SelectAddressToCommand
        {
            get { return _selectAddressToCommand ?? (_selectAddressToCommand = new MvxCommand(SelectAddressTo)); }
        }

        public ICommand StartVoiceRecognitionToCommand
        {
            get { return _startVoiceRecognitionToCommand ?? (_startVoiceRecognitionToCommand = new MvxCommand(StartVoiceRecognitionTo)); }
        }

        public ICommand StartVoiceRecognitionFromCommand
        {
            get { return _startVoiceRecognitionFromCommand ?? (_startVoiceRecognitionFromCommand = new MvxCommand(StartVoiceRecognitionFrom)); }
        }

        public ICommand SaveCommand
        {
            get { return _saveCommand ?? (_saveCommand = new MvxCommand(Save)); }
        }

        public Address From
        {
            get { return Model.From; }
            set
            {
                // A new value is stored and announced when either side is null, or when latitude,
                // longitude or name differ. Otherwise the address is treated as the same and
                // nothing is raised, though UpdateCanSave still runs.
                if (value == null || Model.From == null)
                {
                    HideMessage();
                    Model.From = value;
                    RaisePropertyChanged(() => From);
                }
                else if (value.Latitude != Model.From.Latitude || value.Longitude != Model.From.Longitude || value.Name != Model.From.Name)
                {
                    HideMessage();
                    Model.From = value;
                    RaisePropertyChanged(() => From);
                }
                UpdateCanSave();
            }
        }

        public Address To
        {
            get { return Model.To; }
            set
            {
                if (value == null || Model.To == null)
                {
                    HideMessage();
                    Model.To = value;
                    RaisePropertyChanged(() => To);
                }
                else if (value.Latitude != Model.To.Latitude || value.Longitude != Model.To.Longitude || value.Name != Model.To.Name)
                {
                    HideMessage();
                    Model.To = value;
                    RaisePropertyChanged(() => To);
                }
                UpdateCanSave();
            }
        }

        /// <summary>
        /// Saving needs both addresses with nonzero latitudes, so an address with a name but
        /// latitude 0 still blocks saving.
        /// </summary>
        private void UpdateCanSave()
        {
            CanSave = Model.To != null && Model.From != null && Model.From.Latitude != 0 && Model.To.Latitude != 0;
        }

        public IInteractionRequest VoiceRecognitionRequest
        {
            // Exposed as the non-generic interface for the view; the start methods cast it back to
            // raise a typed request.
            get { return _voiceRecognitionRequest ?? (_voiceRecognitionRequest = new InteractionRequest<VoiceRecognitionResult>()); }
        }

        private void SelectAddressFrom()
        {
            Model.EditAddressIndex = 0;
            ShowViewModel<SelectAddressViewModel>(Model);
        }

        private void SelectAddressTo()
        {
            Model.EditAddressIndex = 1;
            ShowViewModel<SelectAddressViewModel>(Model);
        }

        /// <summary>
        /// Raises a request tagged 0; HandleVoiceRecognition writes results with AddressIndex 0 to
        /// From.
        /// </summary>
        private void StartVoiceRecognitionFrom()
        {
            (VoiceRecognitionRequest as InteractionRequest<VoiceRecognitionResult>)
                .Raise(new VoiceRecognitionResult(0), HandleVoiceRecognition);
        }

        private void StartVoiceRecognitionTo()
        {
            (VoiceRecognitionRequest as InteractionRequest<VoiceRecognitionResult>)
                .Raise(new VoiceRecognitionResult(1), HandleVoiceRecognition);
        }

        private void HandleVoiceRecognition(VoiceRecognitionResult result)
        {

            // The spoken text: for example "Main 5 b" becomes "Main 5b" below, so a house letter
            // joins its number before validation.
            string address = result.Value;

            // remove spaces after numbers in address
            address = Regex.Replace(address, @"(\d+) (\w)", @"$1$2");

            // Validation runs asynchronously and delivers the matching addresses to the callback.
            AddressAutocomplete.ValidateAddress(TextSource.GetText(StPeter), address, x =>
            {
                // With no match, the raw text is kept as a street-type address, so later steps
                // always have one entry to check.
                if (x == null || x.Length == 0)
                {
                    x = new[]
                                        {
                                            new Address
                                                {
                                                    Name = address,
                                                    Type = AddressType.Street
                                                }
                                        };
                }

                // A house number makes the first match a full address rather than a street.
                if (!string.IsNullOrWhiteSpace(x[0].HouseNumber))
                {
                    x[0].Type = AddressType.Address;
                }

                // Rejects a match whose details do not contain the spoken text, ignoring case, and
                // shows an invalid-address message instead of assigning it.
                if (x[0].ToDetailsString().ToLowerInvariant().IndexOf(address.ToLowerInvariant()) == -1)
                {
                    ShowMessage(TextSource.GetText("Message.InvalidAddress"));
                    return;
                }

                HideMessage();

                // Only indexes 0 and 1 assign an address; any other value leaves both ends
                // unchanged.
                switch (result.AddressIndex)
                {
                    case 0:
                        From = x[0];
                        // A street without a house number is incomplete, so the matching
                        // SelectAddress screen opens to finish it.
                        if (From.Type == AddressType.Street && string.IsNullOrEmpty(From.HouseNumber))
                        {
                            SelectAddressFrom();
                        }
                        break;
                    case 1:
                        To = x[0];
                        if (To.Type == AddressType.Street && string.IsNullOrEmpty(To.HouseNumber))
                        {
                            SelectAddressTo();
                        }
                        break;
                }   
            });
          
        }

        /// <summary>
        /// Model already holds the edits, and the order summary reprices it when it activates.
        /// </summary>
        private void Save()
        {
            ShowViewModel<CreateOrderViewModel>(Model);
        }
    }
}

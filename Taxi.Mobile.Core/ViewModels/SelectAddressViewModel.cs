/*
 * Edits one address of the current order: the user types text, which triggers autocomplete
 * suggestions, then picks one, which is validated through the autocomplete service, then saves,
 * which validates again and writes back. The address slot is chosen by the order's
 * EditAddressIndex (0 for From, 1 for To, otherwise that index into Addresses), and Init and
 * FinishEditing use the same mapping. IsObjectFound, set by picking or recognition and cleared by
 * searching, gates both CanSaveAddress and CanEditHouseNumber. Interaction requests let the view
 * move focus to the house field or show a list of candidate addresses. Speech recognition results
 * go through the same validation path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Input;
using Privenex.Common.Abstractions;
using Privenex.Common.Autocomplete;
using Privenex.Common.Entities;
using Privenex.Common.Extensions;
using Privenex.Mvx.Common.ViewModels;
using Cirrious.MvvmCross.Plugins.Messenger;
using Cirrious.MvvmCross.ViewModels;
using Taxi.Mobile.Abstractions;
using Taxi.Mobile.Abstractions.Models;
using Taxi.Mobile.Core.Services.Authentication;

namespace Taxi.Mobile.Core.ViewModels
{
    public class SelectAddressViewModel : TaxiViewModel<Order>, ISpeechRecognition
    {
        /// <summary>
        /// Entrance choice for the picker; a null name falls back to entrance "1".
        /// </summary>
        public class Entrance
        {
            private const string DefaultEntrance = "1";

            public Entrance(string name)
            {
                Name = name ?? DefaultEntrance;
            }

            public string Name { get; private set; } 
        }

        /// <summary>
        /// Fixed, shared list of entrances "1" through "20"; Init falls back to the first entry
        /// when the address's entrance is not in it.
        /// </summary>
        private static readonly Entrance[] entrances = new[]
        { 
            new Entrance("1"), new Entrance("2"),
            new Entrance("3"), new Entrance("4"),
            new Entrance("5"), new Entrance("6"),
            new Entrance("7"), new Entrance("8"),
            new Entrance("9"), new Entrance("10"),
            new Entrance("11"), new Entrance("12"),
            new Entrance("13"), new Entrance("14"),
            new Entrance("15"), new Entrance("16"),
            new Entrance("17"), new Entrance("18"),
            new Entrance("19"), new Entrance("20")
        }; 


        /// <summary>
        /// Keys passed to TextSource.GetText rather than literal text; the StPeter text also serves
        /// as the default city for validation.
        /// </summary>
        private const string MessageValidatingAddress = "Message.ValidatingAddress";
        private const string StPeter = "StPeter";
        private const string Russia = "Russia";
        private const string StPeterPrefix = "StPeterPrefix";
        private const string MessageValidationFailed = "Message.ValidationFailed";
        private const string Comma = ", ";
        private readonly IAddressAutocomplete _autocomplete;
        private readonly IOrderService _orderService;
        private MvxCommand<Address> _selectAddressCommand;
        private InteractionRequest<NoResults> _moveToHouseRequest;
        private Entrance _selectedEntrance;
        private Address _selectedAddress;
        private bool _shouldShowResults;
        private List<Address> _suggestions;
        private bool _isSearching;
        private bool _isObjectFound;
        private string _partialText;
        private MvxCommand _voiceRecordCommand;
        private InteractionRequest<SelectAddressRequestedEventArgs<Address>> _selectAddressRequest;
        private MvxCommand _saveCommand;
        private MvxCommand _cancelCommand;

        public SelectAddressViewModel(IMvxMessenger messenger, IAddressAutocomplete addressAutocomplete,
            IOrderService orderService, IAuthenticationService authenticationService)
            : base(messenger, authenticationService)
        {
            _autocomplete = addressAutocomplete;
            _orderService = orderService;
        }

        protected override void Init(Order order)
        {
            // The order comes from the order service's current order, not from the navigation
            // parameter. SelectedAddress then refers to the order's own address object, so
            // HouseNumber edits and the coordinate reset in PartialText change it directly before
            // any save.
            Model = _orderService.Current;

            switch (Model.EditAddressIndex)
            {
                case 0:
                    SelectedAddress = Model.From;
                    break;
                case 1:
                    SelectedAddress = Model.To;
                    break;
                default:
                    SelectedAddress = Model.Addresses[Model.EditAddressIndex];
                    break;
            }

            // Written to the field, not the property, so opening the screen does not start an
            // autocomplete search.
            _partialText = SelectedAddress.Name;
            IsObjectFound = SelectedAddress.IsValid();

            // Equals is called with the address's entrance, so a null or unknown entrance selects
            // entrance "1".
            SelectedEntrance = 
                entrances.FirstOrDefault(e => e.Name.Equals(SelectedAddress.Entrance)) 
                ?? entrances.First();
            
        }


        public ICommand SelectAddressCommand
        {
            get
            {
                return _selectAddressCommand ??
                       (_selectAddressCommand = new MvxCommand<Address>(SelectAddress));
            }
        }

        /// <summary>
        /// Runs when a suggestion is picked. It hides the list, shows the picked name without
        /// triggering a search, clears the house number and validates the name in the address's
        /// city, or in the default city when it has none.
        /// </summary>
        private void SelectAddress(Address address)
        {
            IsObjectFound = true;
            ShouldShowResults = false;

            _partialText = address.Name;
            HouseNumber = string.Empty;
            RaisePropertyChanged(() => PartialText);

            ShowProgressMessage(TextSource.GetText(MessageValidatingAddress));

            _autocomplete.ValidateAddress(
                string.IsNullOrEmpty(address.City)
                    ? TextSource.GetText(StPeter)
                    : address.City, address.Name, HandleSelectedAddressValidation);
        }

        /// <summary>
        /// Parses the displayed text before matching it against the results. For example, "Main St,
        /// 12, " followed by the city text gives city = the city text, then the text after the
        /// first comma gives houseNumber "12" and name "Main St". A result whose name matches
        /// case-insensitively wins; otherwise a new street address is built from the parsed parts.
        /// </summary>
        private void HandleSelectedAddressValidation(Address[] results)
        {
            HideProgressMessage();

            // The country text is used as a regular expression pattern and removed wherever it
            // matches.
            string name = Regex.Replace(_partialText, TextSource.GetText(Russia), string.Empty); //Trim russian name
            string city = string.Empty;
            string houseNumber = string.Empty;

            if (name.EndsWith(TextSource.GetText(StPeter), StringComparison.OrdinalIgnoreCase))
            {
                city = TextSource.GetText(StPeter);
                name = name.Replace(Comma + TextSource.GetText(StPeter), string.Empty);
            }

            if (name.IndexOf(',') > -1)
            {
                houseNumber = name.Substring(name.IndexOf(',') + 1).Trim();
                name = name.Substring(0, name.IndexOf(','));
            }

            Address found = results.FirstOrDefault(x => x.Name.Equals(name, StringComparison.OrdinalIgnoreCase));

            // When a result is found, the parsed house number is dropped; only the result's own
            // house number, if it has one, is used below.
            SelectedAddress = found ?? new Address
                {
                    Name = name,
                    HouseNumber = houseNumber,
                    City = city,
                    Type = AddressType.Address
                };

            if (found != null && found.Type == AddressType.Address && !string.IsNullOrEmpty(found.HouseNumber))
            {
                HouseNumber = found.HouseNumber;
            }

            _partialText = SelectedAddress.Name;
            RaisePropertyChanged(() => PartialText);

            RaisePropertyChanged(() => CanSaveAddress);
            RaisePropertyChanged(() => CanEditHouseNumber);

            // For street addresses, asks the view to move on to the house number input.
            if (CanEditHouseNumber) {
                MoveToHouse();
            }
        }

        private void MoveToHouse()
        {
            // Casts the lazily created request from the property so the instance the view
            // subscribed to is the one raised; the callback ignores the result.
            _moveToHouseRequest = MoveToHouseRequest as InteractionRequest<NoResults>;
            _moveToHouseRequest.Raise(new NoResults(), result => { });
        }

        public IInteractionRequest MoveToHouseRequest
        {
            get
            {
                return _moveToHouseRequest ?? (_moveToHouseRequest = new InteractionRequest<NoResults>());
            }
        }

        public Entrance SelectedEntrance
        {
            get { return _selectedEntrance; }
            set
            {
                _selectedEntrance = value; 
                RaisePropertyChanged(() => SelectedEntrance);
            } 
        }

        public Entrance[] Entrances
        {
            get
            {
                return entrances;
            }
        }

        public Address SelectedAddress
        {
            get { return _selectedAddress; }
            set
            {
                _selectedAddress = value;
                RaisePropertyChanged(() => SelectedAddress);
            }
        }

        public bool ShouldShowResults
        {
            get { return _shouldShowResults; }
            set
            {
                _shouldShowResults = value;
                RaisePropertyChanged(() => ShouldShowResults);
            }
        }

        public List<Address> Suggestions
        {
            get { return _suggestions; }
            set
            {
                _suggestions = value;
                RaisePropertyChanged(() => Suggestions);
            }
        }

        public bool IsSearching
        {
            get { return _isSearching; }
            set
            {
                _isSearching = value;
                // Starting a search clears the found flag, which disables saving and house number
                // editing until a suggestion or recognition result is accepted.
                if (value)
                    IsObjectFound = false;

                RaisePropertyChanged(() => IsSearching);
            }
        }

        public bool IsObjectFound
        {
            get { return _isObjectFound; }
            set
            {
                _isObjectFound = value;
                RaisePropertyChanged(() => IsObjectFound);
                // Both derived flags depend on IsObjectFound, so the view is told to re-read them.
                RaisePropertyChanged(() => CanSaveAddress);
                RaisePropertyChanged(() => CanEditHouseNumber);
            }
        }

        public string HouseNumber
        {
            // Stored on SelectedAddress itself, so SelectedAddress must be non-null whenever this
            // is read or set.
            get { return SelectedAddress.HouseNumber; }
            set
            {
                SelectedAddress.HouseNumber = value;
                RaisePropertyChanged(() => HouseNumber);
                // Changing the house number can change whether SelectedAddress.IsValid passes, so
                // save availability is refreshed.
                RaisePropertyChanged(() => CanSaveAddress);
            }
        }

        public bool CanSaveAddress
        {
            get { return IsObjectFound && SelectedAddress.IsValid(); }
        }

        public bool CanEditHouseNumber
        {
            // Only street addresses have house numbers; a locality cannot take one.
            get { return IsObjectFound && SelectedAddress.Type == AddressType.Address; }
        }

        public string PartialText
        {
            get { return _partialText; }
            set
            {
                // value is dereferenced, so the binding must not pass null. Text that differs only
                // in case is treated as unchanged and starts no search.
                if (value.Equals(_partialText, StringComparison.CurrentCultureIgnoreCase))
                    return;

                _partialText = value;

                if (_partialText.Length == 0) {
                    HouseNumber = string.Empty;
                }
                // Fewer than three characters is stored but not searched.
                if (value.Length < 3)
                    return;

                IsSearching = true;
                // Zeroing the coordinates marks the address as unresolved; SaveAddress skips
                // validation only for a locality with Latitude above zero.
                SelectedAddress.Latitude = 0.0d;
                SelectedAddress.Longitude = 0.0d;
                // Requests at most 10 suggestions, limited to the current address's city.
                _autocomplete.Search(_partialText, 10, HandleAutocomplete, SelectedAddress == null ? null : SelectedAddress.City);
            }
        }

        private void HandleAutocomplete(Address[] addresses)
        {
            // Copies the results into a new list, so the view binds to a fresh collection. Ending
            // the search does not restore IsObjectFound; the user still has to pick.
            Suggestions = new List<Address>(addresses);
            ShouldShowResults = true;
            IsSearching = false;
        }

        public ICommand VoiceRecordCommand
        {
            get
            {
                return _voiceRecordCommand ?? (_voiceRecordCommand = new MvxCommand(VoiceRecord));
            }
        }

        private void VoiceRecord()
        {
        }

        /// <summary>
        /// Lazily created once; the view subscribes to it and shows the candidate list raised by
        /// StartSelectingAddress.
        /// </summary>
        public IInteractionRequest SelectAddressRequest
        {
            get
            {
                return _selectAddressRequest ??
                       (_selectAddressRequest =
                           new InteractionRequest<SelectAddressRequestedEventArgs<Address>>());
            }
        }

        public ICommand SaveCommand
        {
            get
            {
                return _saveCommand ?? (_saveCommand = new MvxCommand(SaveAddress));
            }
        }

        private void SaveAddress()
        {
            HideMessage();

            // A locality that already has coordinates is considered resolved and is saved without
            // another validation call.
            if (SelectedAddress.Type == AddressType.Locality && SelectedAddress.Latitude > 0)
            {
                FinishEditing(SelectedAddress);
                return;
            }

            ShowProgressMessage(TextSource.GetText(MessageValidatingAddress));

            // Builds "City, " plus the detail string, for example city "A" gives "A, " followed by
            // ToDetailsString(); with no city only the details are sent.
            string addressString = string.IsNullOrEmpty(SelectedAddress.City)
                                       ? string.Empty
                                       : SelectedAddress.City + Comma;
            addressString += SelectedAddress.ToDetailsString();

            _autocomplete.ValidateAddress(TextSource.GetText(StPeter), addressString, HandleAddressValidation);
        }


        public ICommand CancelCommand
        {
            get { return _cancelCommand ?? (_cancelCommand = new MvxCommand(Cancel)); }
        }

        private void Cancel()
        {
            // Leaves without writing back to the order slot, though edits already made on the
            // shared address object stay on it.
            ShowViewModel<LocationViewModel>(Model);
        }

        /// <summary>
        /// Handles a speech recognition result by validating it. If nothing comes back, it uses a
        /// street address named after the raw recognized text. Only the first result is used, and a
        /// house number forces it to be treated as a street address.
        /// </summary>
        public void RecognitionDone(string result)
        {
            ShowProgressMessage(TextSource.GetText(MessageValidatingAddress));
            _autocomplete.ValidateAddress(TextSource.GetText(StPeter), result, x =>
                {
                    if (x == null || x.Length == 0)
                    {
                        x = new[] { new Address { Name = result, Type = AddressType.Address } };
                    }
                    
                    if (!string.IsNullOrWhiteSpace(x[0].HouseNumber)) {                        
                        x[0].Type = AddressType.Address;
                    }
                    SelectedAddress = x[0];
                    // Updates the displayed text through the field so the recognized address does
                    // not start a new search.
                    _partialText = SelectedAddress.Name;
                    RaisePropertyChanged(() => PartialText);
                    IsObjectFound = true;
                    if (x[0].Type == AddressType.Address) {
                        // Goes through the property so house number and save availability
                        // notifications are raised.
                        HouseNumber = x[0].HouseNumber;
                    }
                    HideProgressMessage();
                });
        }

        /// <summary>
        /// Looks for a result matching SelectedAddress's city (any city if it has none), its name
        /// case-insensitively, and its house number (any if it has none). For example, with City
        /// "A", Name "Main", HouseNumber "5", results {A, Main, 7} and {A, Main, 5} match the
        /// second. With {A, Main, 7} and {B, Main, 5} nothing matches, so the user chooses from {A,
        /// Main, 7}.
        /// </summary>
        private void HandleAddressValidation(Address[] result)
        {
            Address address =
                result.FirstOrDefault(
                    x =>
                    (x.City == SelectedAddress.City || string.IsNullOrEmpty(SelectedAddress.City)) &&
                    (string.Equals(x.Name, SelectedAddress.Name, StringComparison.OrdinalIgnoreCase) &&
                     (string.IsNullOrEmpty(SelectedAddress.HouseNumber) ||
                      SelectedAddress.HouseNumber == x.HouseNumber)));

            // A single locality result is accepted even when its name differs.
            if (address != null || (result.Length == 1 && result[0].Type == AddressType.Locality))
            {
                HideProgressMessage();
                FinishEditing(address ?? result[0]);
                return;
            }

            Address[] foundInCity =
                result.Where(x => x.City == SelectedAddress.City || string.IsNullOrEmpty(SelectedAddress.City)).ToArray();

            HideProgressMessage();
            if (foundInCity.Length > 0)
            {
                StartSelectingAddress(foundInCity);
            }
            else
            {
                ShowMessage(TextSource.GetText(MessageValidationFailed));
            }
        }

        /// <summary>
        /// Copies only coordinates, city and name from the validated address; the house number and
        /// type already on SelectedAddress are kept. The entrance is then set, and the address is
        /// written back into the order slot chosen by the same index mapping as Init.
        /// </summary>
        private void FinishEditing(Address address)
        {
            SelectedAddress.Latitude = address.Latitude;
            SelectedAddress.Longitude = address.Longitude;
            SelectedAddress.City = address.City;
            SelectedAddress.Name = address.Name;
            SelectedAddress.Entrance = SelectedEntrance.Name;

            switch (Model.EditAddressIndex)
            {
                case 0:
                    Model.From = SelectedAddress;
                    break;
                case 1:
                    Model.To = SelectedAddress;
                    break;
                default:
                    Model.Addresses[Model.EditAddressIndex] = SelectedAddress;
                    break;
            }

            ShowViewModel<LocationViewModel>(Model);
        }

        private void StartSelectingAddress(Address[] addresses)
        {
            var request = SelectAddressRequest as InteractionRequest<SelectAddressRequestedEventArgs<Address>>;
            // The address the user picks is passed through FinishEditing like a direct match.
            request.Raise(new SelectAddressRequestedEventArgs<Address>(addresses), 
                x => FinishEditing(x.SelectedAddress));
        }

        private void AddressSelected(Address point)
        {
            SelectedAddress = point;
            SaveAddress();
        }

        public override void OnActivated()
        {
            base.OnActivated();

            Address editingAddress = null;
            // Only From and To are rechecked here; other indexes leave editingAddress null.
            switch (Model.EditAddressIndex)
            {
                case 0:
                    editingAddress = Model.From;
                    break;
                case 1:
                    editingAddress = Model.To;
                    break;
            }

            if (editingAddress != null)
            {
                if (editingAddress.Type == AddressType.Address)
                {
                    if (string.IsNullOrEmpty(editingAddress.HouseNumber))
                    {
                        // Clearing the field first defeats the equality check in the PartialText
                        // setter, so assigning the name starts a new search when it has at least
                        // three characters.
                        _partialText = string.Empty; 
                        PartialText = editingAddress.Name ?? string.Empty;
                    }
                }
            }
        }
    }
}

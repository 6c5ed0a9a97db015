/*
 * Order model used for binding and storage. Scalar fields are SQLite columns, while options,
 * addresses, driver and fare are marked Ignore and related by OrderId. The constructor wires
 * change handlers so that changes to the options list, to the driver, and to the first or last
 * address surface as property-changed events on the order. From and To are views onto the two ends
 * of Addresses and create default addresses on demand. TotalPrice is recomputed from the fare and
 * the selected options when Fare is set or CalculateTotal is called.
 */
using System;
using System.Collections.Generic;
using Privenex.Common;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Privenex.Common.Entities;
using Privenex.Common.Extensions;
using Privenex.DataRepository;
using SQLite.Net.Attributes;
using Task = System.Threading.Tasks.Task;

namespace Taxi.Mobile.Abstractions.Models
{
    public class Order : ModelBase
    {
        public Order()
        {
            // Only these constructor-created collections carry the change handlers; a collection
            // assigned later through the setters has none.
            Options = new ObservableCollection<Option>();
            Addresses = new ObservableCollection<Address>();
            IsUrgent = false;
            // The default start time is twenty minutes after creation, in local time.
            StartDateTime = DateTime.Now.AddMinutes(20);

            Options.CollectionChanged += OptionsChanged;
            Addresses.CollectionChanged += AddressesChanged;
        }

        /// <summary>
        /// OrderId is not assigned in the constructor, so a new order keeps Guid.Empty until it is
        /// set.
        /// </summary>
        [PrimaryKey]
        public Guid OrderId { get; set; }
        public DateTime? StartDateTime { get; set; }
        public Guid OwnerId { get; set; }
        public string Comment { get; set; }
        public bool Cashless { get; set; }
        public bool IsUrgent { get; set; }
        public string StatusId { get; set; }
        public string StatusDescription { get; set; }
        public string ServiceId { get; set; }

        [ForeignKey("OrderId")]
        [Ignore]
        public ObservableCollection<Option> Options { get; set; }

        [ForeignKey("OrderId")]
        [Ignore]
        public ObservableCollection<Address> Addresses { get; set; }

        private Driver _driver;
        [Ignore]
        [ForeignKey("OrderId")]
        public Driver Driver
        {
            get { return _driver; }
            set
            {
                // The order unsubscribes from the old driver before switching, so that driver no
                // longer raises Driver changes here.
                if(_driver!=null && _driver!=value)
                    _driver.PropertyChanged -= DriverChanged;

                // Assigning the same driver again skips subscribing, so no duplicate handler is
                // added.
                if (_driver != value && value!=null)
                    value.PropertyChanged += DriverChanged;

                _driver = value;
                RaisePropertyChanged(()=>Driver);
            }
        }

        private Fare _fare;

        [Ignore]
        [ForeignKey("OrderId")]
        public Fare Fare
        {
            get { return _fare; }
            // The setter recalculates TotalPrice before raising Fare, so listeners already see the
            // new total; a null fare gives a total of 0.
            set { _fare = value; CalculateTotal(); RaisePropertyChanged(()=>Fare); }
        }

        [Ignore]
        public Address From
        {
            get
            {
                // The getter changes Addresses: on an empty list it adds a default address and
                // returns it.
                if (Addresses.Count == 0)
                    Addresses.Add(TaxiAddress.Create());
                return Addresses[0];
            }
            // When addresses exist, the first one is removed and the new one inserted at index 0,
            // which rewires the From handler. With a single address, the new one is also the last,
            // so it gets the To handler as well.
            set { if (Addresses.Count > 0) { Addresses.RemoveAt(0); Addresses.Insert(0, value); } else Addresses.Add(value);RaisePropertyChanged(()=>From);}
        }

        [Ignore]
        public Address To
        {
            get
            {
                // Reading To with fewer than two addresses appends defaults until there are two,
                // for example one address becomes From plus a new To.
                while (Addresses.Count < 2)
                    Addresses.Add(TaxiAddress.Create());
                // To is always the last entry, so with three addresses it is the one at index 2.
                return Addresses.Last();
            }
            // With two or more addresses the last one is replaced; otherwise the value is
            // appended. On an empty list it therefore lands at index 0 and also becomes From.
            set{ if (Addresses.Count >= 2) Addresses.RemoveAt(Addresses.Count - 1); Addresses.Add(value);RaisePropertyChanged(()=>To);}
        }


        [Ignore]
        public Address SelectedAddress { get; set; }

        [Ignore]
        public int EditAddressIndex { get; set; }

        /// <summary>
        /// IsFinalStatus is a plain string match against these ids, so a null or unlisted StatusId
        /// is not final.
        /// </summary>
        readonly string[] finalStatuses = new[] { "5", "4", "8" };

        public bool IsFinalStatus { get { return finalStatuses.Contains(StatusId); } }

        private decimal _totalPrice;

        public decimal TotalPrice
        {
            get { return _totalPrice; }
            set { _totalPrice = value; RaisePropertyChanged(()=>TotalPrice); }
        }

        /// <summary>
        /// Changes to the option list or to a selection do not trigger this, so call it after such
        /// edits to refresh TotalPrice.
        /// </summary>
        public void CalculateTotal()
        {
            // For example, a fare price of 300 with selected options costing 50 and 20 gives 370;
            // unselected options are ignored, and without a fare the total is 0.
            TotalPrice = Fare != null?Fare.Price + Options.Where(o => o.IsSelected).Sum(o => o.Cost) : 0;
        }

        [SQLite.Net.Attributes.Ignore]
        public bool IsUpdating { get; set; }

        /// <summary>
        /// Only reports that the Options list changed; it does not recompute TotalPrice.
        /// </summary>
        void OptionsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RaisePropertyChanged(() => Options);
        }

        void DriverChanged(object sender, EventArgs e)
        {
            RaisePropertyChanged(()=>Driver);
        }

        /// <summary>
        /// Keeps handler subscriptions in step with the list. Removed addresses lose both handlers,
        /// the first address reports From changes, and only the last address reports To changes.
        /// </summary>
        void AddressesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only the Remove and Add actions are handled; Replace, Move and Reset leave the
            // subscriptions unchanged.
            if(e.Action == NotifyCollectionChangedAction.Remove)
                foreach (Address oldItem in e.OldItems)
                {
                    oldItem.PropertyChanged-=RaiseFromChanged;
                    oldItem.PropertyChanged-=RaiseToChanged;
                }

            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                // Only an address added at index 0 gets the From handler.
                if (e.NewStartingIndex == 0)
                    Addresses[0].PropertyChanged += RaiseFromChanged;

                // An address added at the end becomes To: the handler is detached from every
                // address, which is harmless for one never attached, and then attached only to the
                // new last address. For example, adding a third address moves To notifications
                // from index 1 to index 2.
                if (e.NewStartingIndex == Addresses.Count-1)
                {
                    Addresses.ForEach(x => x.PropertyChanged -= RaiseToChanged);
                    Addresses[e.NewStartingIndex].PropertyChanged += RaiseToChanged;
                }
            }
        }

        void RaiseFromChanged(object sender, EventArgs e)
        {
            RaisePropertyChanged(() => From);
            // Also raises a generic "Address" notification, so listeners can follow any change to
            // the route ends.
            RaisePropertyChanged("Address");
        }

        void RaiseToChanged(object sender, EventArgs e)
        {
            RaisePropertyChanged(() => To);
            RaisePropertyChanged("Address");
        }

        /// <summary>
        /// Runs the callback inside PreventPropertyChanged, then raises a single "Address"
        /// notification afterwards.
        /// </summary>
        public void ChangeAddress(Action<Order> callback)
        {
            PreventPropertyChanged(()=>callback(this));
            RaisePropertyChanged("Address");
        }
    }
}

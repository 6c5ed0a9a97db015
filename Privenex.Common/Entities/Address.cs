using System;
using Privenex.Common.Abstractions;
using SQLite.Net.Attributes;

namespace Privenex.Common.Entities
{
    /// <summary>
    /// A stored address of an order (OrderId is written by the order's link); each new address gets
    /// its own key, so two addresses never share a row.
    /// </summary>
    [Table("tbl_Addresses")]
    public class Address : ModelBase, IGeoPoint
    {
        private string _name;
        private string _houseNumber;
        private string _city;
        private string _entrance;
        private double _latitude;
        private double _longitude;
        private AddressType _type;

        public Address()
        {
            Id = Guid.NewGuid();
        }

        [PrimaryKey]
        public Guid Id { get; set; }

        public Guid OrderId { get; set; }

        /// <summary>
        /// Street or locality name.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { SetValueAndRaiseEvent(ref _name, value, () => Name); }
        }

        public string HouseNumber
        {
            get { return _houseNumber; }
            set { SetValueAndRaiseEvent(ref _houseNumber, value, () => HouseNumber); }
        }

        public string City
        {
            get { return _city; }
            set { SetValueAndRaiseEvent(ref _city, value, () => City); }
        }

        public string Entrance
        {
            get { return _entrance; }
            set { SetValueAndRaiseEvent(ref _entrance, value, () => Entrance); }
        }

        public double Latitude
        {
            get { return _latitude; }
            set { SetValueAndRaiseEvent(ref _latitude, value, () => Latitude); }
        }

        public double Longitude
        {
            get { return _longitude; }
            set { SetValueAndRaiseEvent(ref _longitude, value, () => Longitude); }
        }

        public AddressType Type
        {
            get { return _type; }
            set { SetValueAndRaiseEvent(ref _type, value, () => Type); }
        }

        /// <summary>
        /// A name is needed, and a house number too when the address is a house address.
        /// </summary>
        public bool IsValid()
        {
            return !string.IsNullOrWhiteSpace(Name) &&
                   (Type != AddressType.Address || !string.IsNullOrWhiteSpace(HouseNumber));
        }

        /// <summary>
        /// One line without the city, e.g. "Невский проспект 28, подъезд 2": the house follows the
        /// name after a space, as spoken addresses are compared with it; empty without a name.
        /// </summary>
        public string ToDetailsString()
        {
            if (string.IsNullOrWhiteSpace(Name))
            {
                return string.Empty;
            }

            var result = Name;
            if (!string.IsNullOrWhiteSpace(HouseNumber))
            {
                result += " " + HouseNumber;
            }

            if (!string.IsNullOrWhiteSpace(Entrance))
            {
                result += ", подъезд " + Entrance;
            }

            return result;
        }
    }
}

/*
 * Driver record that is stored in SQLite and bound to the UI. Every property except OrderId sets
 * its backing field through SetValueAndRaiseEvent from ModelBase, so value changes are reported as
 * property-changed notifications. Order subscribes to these notifications on the driver it holds
 * and re-raises each one as a change of its own Driver property.
 */
using System;
using Privenex.Common;
using SQLite.Net.Attributes;

namespace Taxi.Mobile.Abstractions.Models
{
    [Table("tbl_Drivers")]
    public class Driver : ModelBase
    {
        private string _name;
        private string _serviceId;
        private double _latitude;
        private double _longitude;
        private string _phone;
        private string _number;
        private string _carModel;
        private string _carColor;

        /// <summary>
        /// OrderId is the primary key, so at most one driver row can be stored for each order.
        /// </summary>
        [PrimaryKey]
        public Guid OrderId { get; set; }

        public string Name
        {
            get { return _name; }
            // The lambda names the property for the notification, so renaming the property keeps
            // the notification name in step.
            set { SetValueAndRaiseEvent(ref _name, value, ()=>Name); }
        }

        public string ServiceId
        {
            get { return _serviceId; }
            set 
            { 
                SetValueAndRaiseEvent(ref _serviceId, value, ()=>ServiceId);
            }
        }

        /// <summary>
        /// Latitude and Longitude are plain doubles with no range check on either setter.
        /// </summary>
        public double Latitude
        {
            get { return _latitude; }
            set { SetValueAndRaiseEvent(ref _latitude, value, ()=>Latitude); }
        }

        public double Longitude
        {
            get { return _longitude; }
            set { SetValueAndRaiseEvent(ref _longitude, value, ()=>Longitude); }
        }

        public string Phone
        {
            get { return _phone; }
            set { SetValueAndRaiseEvent(ref _phone, value, ()=>Phone); }
        }

        public string Number
        {
            get { return _number; }
            set { SetValueAndRaiseEvent(ref _number, value, ()=>Number); }
        }

        public string CarModel
        {
            get { return _carModel; }
            set { SetValueAndRaiseEvent(ref _carModel, value, ()=>CarModel); }
        }

        public string CarColor
        {
            get { return _carColor; }
            set { SetValueAndRaiseEvent(ref _carColor, value, ()=>CarColor); }
        }
    }
}

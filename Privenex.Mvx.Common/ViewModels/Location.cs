/*
 * Observable latitude/longitude pair. Every set raises a property change, even when the value is
 * unchanged. Two locations are equal only when both coordinates match exactly, and ToString prints
 * each coordinate to five decimals.
 */
using System;
using Cirrious.MvvmCross.ViewModels;

namespace Privenex.Mvx.Common.ViewModels
{
    public class Location : MvxNotifyPropertyChanged
    {
        private double _lat;
        private double _lng;

        public double Lat
        {
            get { return _lat; }
            set
            {
                _lat = value;
                RaisePropertyChanged(() => Lat);
            }
        }

        public double Lng
        {
            get { return _lng; }

            set
            {
                _lng = value;
                RaisePropertyChanged(() => Lng);
            }
        }


        public override bool Equals(object obj)
        {
            var item = obj as Location;
            if (item == null) return false;
            // Compares the doubles exactly, so 1.0 and 1.0000001 count as different locations.
            return ((item.Lat == this.Lat) && (item.Lng == this.Lng));
        }

        public override int GetHashCode()
        {
            // Equal locations always give equal sums, which keeps hashing consistent with Equals.
            // Swapped pairs such as (1, 2) and (2, 1) share a hash but are not equal.
            return Lat.GetHashCode() + Lng.GetHashCode();
        }

        public override string ToString()
        {
            // Latitude 52.5 and longitude 13.4 print as "52.50000 13.40000", with the current
            // culture's decimal separator.
            return String.Format("{0:0.00000} {1:0.00000}", this.Lat, this.Lng);
        }
    }
}

/*
 * Two-way MvvmCross value converter between the view-model Location and the Google Maps LatLng,
 * mapping Lat to Latitude and Lng to Longitude field by field.
 */
using System;
using System.Globalization;
using Android.Gms.Maps.Model;
using Privenex.Mvx.Common.ViewModels;
using Cirrious.CrossCore.Converters;

namespace Privenex.Droid.Common.Converters
{
    public class LocationToLatLngValueConverter : MvxValueConverter<Location, LatLng>
    {
        protected override LatLng Convert(Location value, Type targetType, object parameter, CultureInfo culture)
        {
            return new LatLng(value.Lat, value.Lng);
        }

        /// <summary>
        /// Builds a new Location from the map point; only the two coordinates are set.
        /// </summary>
        protected override Location ConvertBack(LatLng value, Type targetType, object parameter, CultureInfo culture)
        {

            return new Location()
                {
                    Lat = value.Latitude,
                    Lng = value.Longitude
                };
        }
    }
}

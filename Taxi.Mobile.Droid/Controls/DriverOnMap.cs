/*
 * Shows one driver as a marker on the map. Assigning Driver replaces the previous marker through
 * the base CreateMarker, with car model and colour as snippet and driver number as title.
 * Assigning null skips that call, so the old marker stays on the map.
 */
using Android.App;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Taxi.Mobile.Abstractions.Models;

namespace Taxi.Mobile.Droid.Controls
{
    public class DriverOnMap : ObjectOnMap
    {
        private Driver _driver;
        private readonly int _markerResourceId;

        public DriverOnMap(GoogleMap map, Activity activity, int markerResourceId)
            : base(map, activity)
        {
            _markerResourceId = markerResourceId;
        }

        protected Marker Marker { get; set; }

        public Driver Driver
        {
            get { return _driver; }
            set
            {
                _driver = value;
                CreateMarker();
            }
        }

        private void CreateMarker()
        {
            if (Driver == null) return;

            // Snippet is car model and colour, title is the driver number.
            Marker = CreateMarker(Driver.Latitude, Driver.Longitude, Driver.CarModel + " " + Driver.CarColor, Driver.Number, _markerResourceId, Marker);
        }
    }
}

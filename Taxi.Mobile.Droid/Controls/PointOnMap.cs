/*
 * Shows one geographic point as a titled marker. Assigning Point replaces the previous marker
 * through the base CreateMarker, and the info window opens when a title is set. A null Point
 * leaves the current marker as it is.
 */
using Android.App;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Privenex.Common.Abstractions;

namespace Taxi.Mobile.Droid.Controls
{
    public class PointOnMap : ObjectOnMap
    {
        private IGeoPoint _point;
        private readonly int _markerResourceId;
        private string _title;

        public PointOnMap(GoogleMap map, Activity activity, int markerResourceId, string title)
            : base(map, activity)
        {
            _markerResourceId = markerResourceId;
            _title = title;
        }

        protected Marker Marker { get; set; }

        public IGeoPoint Point
        {
            get { return _point; }
            set
            {
                _point = value;
                CreateMarker();
            }
        }

        private void CreateMarker()
        {
            if (Point == null) 
                return;

            // The marker work is posted to the UI thread, so Point can be assigned from any
            // thread. Point is read again inside the callback, so the value current when the
            // callback runs is the one drawn.
            Activity.RunOnUiThread(() =>
                                   {
                                       Marker = CreateMarker(Point.Latitude, Point.Longitude,
                                                                       string.Empty, _title, _markerResourceId, Marker);
                                       // The info window opens only when a marker was drawn (none at
                                       // zero coordinates) and there is a title to show.
                                       if (Marker != null && !string.IsNullOrEmpty(_title))
                                           Marker.ShowInfoWindow();
                                   });
        }
    }
}

/*
 * Extension methods on GoogleMap for adding an icon marker and animating the camera to a point;
 * both do nothing when the map is null, and CreateMarker then returns null.
 */
using Android.Gms.Maps;
using Android.Gms.Maps.Model;

namespace Privenex.Droid.Common.Helpers
{
    public static class GoogleMapHelper
    {
        public static Marker CreateMarker(this GoogleMap map, int resourceId, double lat, double lon, string snippet, string title)
        {
            if (map == null)
            {
                return null;
            }
            // The marker icon is loaded from the given drawable resource id.
            var icon = BitmapDescriptorFactory.FromResource(resourceId);

            var markerOptions = new MarkerOptions()
                                .SetPosition(new LatLng(lat, lon))
                                .InvokeIcon(icon)
                                .SetSnippet(snippet)
                                .SetTitle(title);

            return map.AddMarker(markerOptions);
        }


        public static void MoveCamera(this GoogleMap map, double lat, double lon, int zoom = 17, int tilt = 90 )
        {
            if (map == null)
            {
                return;
            }
            // Starts an animation to the point at a fixed zoom of 15, then a second animation to
            // the full position using the zoom and tilt arguments and a fixed bearing of 90
            // degrees.
            map.AnimateCamera(CameraUpdateFactory.NewLatLngZoom(new LatLng(lat, lon), 15));

            var camerapostion = new CameraPosition.Builder()
                                                  .Target(new LatLng(lat, lon))
                                                  .Zoom(zoom)
                                                  .Bearing(90)
                                                  .Tilt(tilt)
                                                  .Build();



            map.AnimateCamera(CameraUpdateFactory.NewCameraPosition(camerapostion));

        }
    }
}

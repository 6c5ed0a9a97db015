/*
 * Info window adapter for the Google map that inflates the custom info-window layout twice, one
 * view for the whole window and one for the contents. Both views are reused for every marker, and
 * Render only copies the marker title into the title text view.
 */
using Android.App;
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Widget;
using Java.Lang;
using Debug = System.Diagnostics.Debug;
using Object = Java.Lang.Object;

namespace Taxi.Mobile.Droid.Controls
{
    public class PointTypeAdapter : Object, GoogleMap.IInfoWindowAdapter
    {
        private readonly Android.Views.View _window;
        private readonly Android.Views.View _contents;
        private readonly RouteOnMap _route;

        public PointTypeAdapter(Activity parent, RouteOnMap route)
        {
            _window = parent.LayoutInflater.Inflate(Resource.Layout.customGoogleMapInfoWindow, null);
            _contents = parent.LayoutInflater.Inflate(Resource.Layout.customGoogleMapInfoWindow, null);
            _route = route;
        }

        public Android.Views.View GetInfoContents(Marker marker)
        {
            Render(marker, _contents);
            return _contents;
        }

        /// <summary>
        /// The map asks for this view first. Because a view is always returned, the map draws it as
        /// the whole window and does not need GetInfoContents.
        /// </summary>
        public Android.Views.View GetInfoWindow(Marker marker)
        {
            Render(marker, _window);
            return _window;
        }

        private void Render(Marker marker, Android.Views.View view)
        {
            var titleDescription = view.FindViewById<TextView>(Resource.Id.googleMapInfoWinodw_title);
            // If the layout has no view with that id, the inflated view is returned unchanged.
            if (titleDescription != null)
            {
                titleDescription.SetText(marker.Title, TextView.BufferType.Normal);
            }
        }
    }
}

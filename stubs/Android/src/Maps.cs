// Stand-in for Google Play Services Maps (Android.Gms.Maps and Android.Gms.Maps.Model): a map that keeps
// its markers, camera and open info window for a host to read, and public Raise* methods through which
// the host plays the user's taps, long presses and the camera settling. SupportMapFragment has its map
// from the start, shown in a MapView.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Gms.Maps.Model;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.Gms.Maps
{
    public sealed class GoogleMap : Java.Lang.Object
    {
        public const int MapTypeNormal = 1;

        private readonly List<Marker> markers = new List<Marker>();
        private IOnCameraChangeListener cameraChangeListener;
        private int nextMarker;

        internal GoogleMap(GoogleMapOptions options)
        {
            Options = options;
            CameraPosition = new CameraPosition(new LatLng(0, 0), 2, 0, 0);
        }

        public event EventHandler<MapClickEventArgs> MapClick;
        public event EventHandler<MapLongClickEventArgs> MapLongClick;
        public event EventHandler<MarkerClickEventArgs> MarkerClick;
        public event EventHandler<InfoWindowClickEventArgs> InfoWindowClick;

        public GoogleMapOptions Options { get; private set; }
        public bool MyLocationEnabled { get; set; }
        public CameraPosition CameraPosition { get; private set; }
        public IInfoWindowAdapter InfoWindowAdapter { get; private set; }

        /// <summary>The marker whose info window is open, and the view the info window adapter gave for it.</summary>
        public Marker InfoWindowMarker { get; private set; }
        public View InfoWindow { get; private set; }

        /// <summary>The markers on the map, oldest first.</summary>
        public IReadOnlyList<Marker> Markers
        {
            get { lock (markers) return markers.ToArray(); }
        }

        public Marker AddMarker(MarkerOptions options)
        {
            lock (markers)
            {
                var marker = new Marker(this, "m" + nextMarker++, options);
                markers.Add(marker);
                return marker;
            }
        }

        /// <summary>
        /// Moving the camera does not call the camera change listener; the host calls
        /// RaiseCameraChange instead. On a device the listener hears of every camera move.
        /// </summary>
        public void MoveCamera(CameraUpdate update) => CameraPosition = update.Apply(CameraPosition);

        /// <summary>Moves the camera at once (no animation frames).</summary>
        public void AnimateCamera(CameraUpdate update) => MoveCamera(update);

        public void SetOnCameraChangeListener(IOnCameraChangeListener listener) => cameraChangeListener = listener;

        public void SetInfoWindowAdapter(IInfoWindowAdapter adapter) => InfoWindowAdapter = adapter;

        #region What the host raises

        public void RaiseMapClick(LatLng point)
        {
            var handler = MapClick;
            if (handler != null)
                handler(this, new MapClickEventArgs(point));
        }

        public void RaiseMapLongClick(LatLng point)
        {
            var handler = MapLongClick;
            if (handler != null)
                handler(this, new MapLongClickEventArgs(point));
        }

        /// <summary>A tap on a marker: unless a handler sets Handled, the map opens its info window. Returns Handled.</summary>
        public bool RaiseMarkerClick(Marker marker)
        {
            var args = new MarkerClickEventArgs(false, marker);
            var handler = MarkerClick;
            if (handler != null)
                handler(this, args);
            // Only the info window opens; on a device an unhandled marker tap also moves the
            // camera to centre the marker.
            if (!args.Handled)
                marker.ShowInfoWindow();
            return args.Handled;
        }

        public void RaiseInfoWindowClick(Marker marker)
        {
            var handler = InfoWindowClick;
            if (handler != null)
                handler(this, new InfoWindowClickEventArgs(marker));
        }

        /// <summary>The camera has settled: the camera change listener is told the position.</summary>
        public void RaiseCameraChange()
        {
            var listener = cameraChangeListener;
            if (listener != null)
                listener.OnCameraChange(CameraPosition);
        }

        #endregion

        internal void Remove(Marker marker)
        {
            lock (markers)
                markers.Remove(marker);
            if (InfoWindowMarker == marker)
                ShowInfoWindow(null);
        }

        /// <summary>Opens the marker's info window (null: closes it), rendered by the adapter (GetInfoWindow, else GetInfoContents).</summary>
        internal void ShowInfoWindow(Marker marker)
        {
            InfoWindowMarker = marker;
            // With no adapter, or when both adapter calls give null, InfoWindow stays null. A
            // device shows its default window with the title and snippet in that case.
            InfoWindow = InfoWindowAdapter == null || marker == null ? null : InfoWindowAdapter.GetInfoWindow(marker) ?? InfoWindowAdapter.GetInfoContents(marker);
        }

        public interface IOnCameraChangeListener
        {
            void OnCameraChange(CameraPosition position);
        }

        public interface IInfoWindowAdapter
        {
            View GetInfoContents(Marker marker);
            View GetInfoWindow(Marker marker);
        }

        public class MapClickEventArgs : EventArgs
        {
            public MapClickEventArgs(LatLng p0) => P0 = p0;

            public LatLng P0 { get; private set; }
        }

        public class MapLongClickEventArgs : MapClickEventArgs
        {
            public MapLongClickEventArgs(LatLng p0) : base(p0) { }
        }

        public class MarkerClickEventArgs : EventArgs
        {
            public MarkerClickEventArgs(bool handled, Marker p0)
            {
                Handled = handled;
                P0 = p0;
            }

            public bool Handled { get; set; }
            public Marker P0 { get; private set; }
        }

        public class InfoWindowClickEventArgs : EventArgs
        {
            public InfoWindowClickEventArgs(Marker p0) => P0 = p0;

            public Marker P0 { get; private set; }
        }
    }

    public sealed class GoogleMapOptions : Java.Lang.Object
    {
        public int MapType { get; private set; } = GoogleMap.MapTypeNormal;
        public bool ZoomControlsEnabled { get; private set; } = true;
        public bool TiltGesturesEnabled { get; private set; } = true;
        public bool RotateGesturesEnabled { get; private set; } = true;
        public bool CompassEnabled { get; private set; } = true;

        public GoogleMapOptions InvokeMapType(int mapType) { MapType = mapType; return this; }
        public GoogleMapOptions InvokeZoomControlsEnabled(bool enabled) { ZoomControlsEnabled = enabled; return this; }
        public GoogleMapOptions InvokeTiltGesturesEnabled(bool enabled) { TiltGesturesEnabled = enabled; return this; }
        public GoogleMapOptions InvokeRotateGesturesEnabled(bool enabled) { RotateGesturesEnabled = enabled; return this; }
        public GoogleMapOptions InvokeCompassEnabled(bool enabled) { CompassEnabled = enabled; return this; }
    }

    /// <summary>The view that shows a map in the view tree.</summary>
    public class MapView : FrameLayout
    {
        public MapView(Context context, GoogleMap map) : base(context) => Map = map;

        public GoogleMap Map { get; private set; }
    }

    public class SupportMapFragment : Android.Support.V4.App.Fragment
    {
        private SupportMapFragment(GoogleMapOptions options) => Map = new GoogleMap(options);

        public GoogleMap Map { get; private set; }

        public static SupportMapFragment NewInstance(GoogleMapOptions options) => new SupportMapFragment(options);

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => new MapView(inflater.Context, Map);
    }

    public sealed class CameraUpdate : Java.Lang.Object
    {
        private readonly Func<CameraPosition, CameraPosition> apply;

        internal CameraUpdate(Func<CameraPosition, CameraPosition> apply) => this.apply = apply;

        internal CameraPosition Apply(CameraPosition current) => apply(current);
    }

    public static class CameraUpdateFactory
    {
        public static CameraUpdate NewLatLngZoom(LatLng latLng, float zoom) => new CameraUpdate(c => new CameraPosition(latLng, zoom, c.Tilt, c.Bearing));

        public static CameraUpdate NewCameraPosition(CameraPosition cameraPosition) => new CameraUpdate(c => cameraPosition);

        /// <summary>Centres the bounds, at the largest zoom (of a 256-px world tile) that keeps them inside a 480-px view less the padding.</summary>
        public static CameraUpdate NewLatLngBounds(LatLngBounds bounds, int padding)
        {
            // Unlike the library, latitude and longitude spans are compared in plain degrees with
            // the larger deciding, with no Mercator projection and no real view size. For a
            // 1-degree span and padding 40: (480 - 80) * 360 / (256 * 1) = 562.5, and log2 of that
            // gives a zoom of about 9.14.
            var span = Math.Max(Math.Max(bounds.Northeast.Latitude - bounds.Southwest.Latitude, bounds.Northeast.Longitude - bounds.Southwest.Longitude), 1e-6);
            var zoom = (float)Math.Min(21, Math.Log((480 - 2 * padding) * 360 / (256 * span), 2));
            return new CameraUpdate(c => new CameraPosition(bounds.Center, zoom, c.Tilt, c.Bearing));
        }
    }
}

namespace Android.Gms.Maps.Model
{
    public sealed class LatLng : Java.Lang.Object
    {
        /// <summary>
        /// Values are stored as given, while the Maps library's LatLng clamps latitude to -90..90
        /// and wraps longitude into -180..180.
        /// </summary>
        public LatLng(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; private set; }
        public double Longitude { get; private set; }

        public override string ToString()
        {
            // Gives (lat,lng) without the "lat/lng: " prefix that the library's toString puts
            // first.
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0},{1})", Latitude, Longitude);
        }
    }

    public sealed class LatLngBounds : Java.Lang.Object
    {
        public LatLngBounds(LatLng southwest, LatLng northeast)
        {
            Southwest = southwest;
            Northeast = northeast;
        }

        public LatLng Southwest { get; private set; }
        public LatLng Northeast { get; private set; }

        public LatLng Center
        {
            get { return new LatLng((Southwest.Latitude + Northeast.Latitude) / 2, (Southwest.Longitude + Northeast.Longitude) / 2); }
        }

        public sealed class Builder : Java.Lang.Object
        {
            private readonly List<LatLng> points = new List<LatLng>();

            public Builder Include(LatLng point)
            {
                points.Add(point);
                return this;
            }

            public LatLngBounds Build()
            {
                if (points.Count == 0)
                    throw new InvalidOperationException("no included points");
                // Takes the plain minimum and maximum of each coordinate, so points on both sides
                // of the 180th meridian give a box spanning the other way round the globe. The
                // library's builder picks the narrower longitude range.
                return new LatLngBounds(new LatLng(points.Min(p => p.Latitude), points.Min(p => p.Longitude)),
                    new LatLng(points.Max(p => p.Latitude), points.Max(p => p.Longitude)));
            }
        }
    }

    public sealed class CameraPosition : Java.Lang.Object
    {
        public CameraPosition(LatLng target, float zoom, float tilt, float bearing)
        {
            Target = target;
            Zoom = zoom;
            Tilt = tilt;
            Bearing = bearing;
        }

        public LatLng Target { get; private set; }
        public float Zoom { get; private set; }
        public float Tilt { get; private set; }
        public float Bearing { get; private set; }

        public override string ToString() => "target " + Target + " zoom " + Zoom;

        public sealed class Builder : Java.Lang.Object
        {
            private LatLng target;
            private float zoom;
            private float tilt;
            private float bearing;

            public Builder Target(LatLng location) { target = location; return this; }
            public Builder Zoom(float zoom) { this.zoom = zoom; return this; }
            public Builder Tilt(float tilt) { this.tilt = tilt; return this; }
            public Builder Bearing(float bearing) { this.bearing = bearing; return this; }

            public CameraPosition Build() => new CameraPosition(target, zoom, tilt, bearing);
        }
    }

    public sealed class BitmapDescriptor : Java.Lang.Object
    {
        internal BitmapDescriptor(int resourceId) => ResourceId = resourceId;

        public int ResourceId { get; private set; }
    }

    public static class BitmapDescriptorFactory
    {
        public static BitmapDescriptor FromResource(int resourceId) => new BitmapDescriptor(resourceId);
    }

    public sealed class MarkerOptions : Java.Lang.Object
    {
        public LatLng Position { get; private set; }
        public BitmapDescriptor Icon { get; private set; }
        public string Snippet { get; private set; }
        public string Title { get; private set; }

        public MarkerOptions SetPosition(LatLng position) { Position = position; return this; }
        public MarkerOptions InvokeIcon(BitmapDescriptor icon) { Icon = icon; return this; }
        public MarkerOptions SetSnippet(string snippet) { Snippet = snippet; return this; }
        public MarkerOptions SetTitle(string title) { Title = title; return this; }
    }

    public sealed class Marker : Java.Lang.Object
    {
        private readonly GoogleMap map;

        internal Marker(GoogleMap map, string id, MarkerOptions options)
        {
            this.map = map;
            Id = id;
            Position = options.Position;
            Icon = options.Icon;
            Title = options.Title;
            Snippet = options.Snippet;
        }

        public string Id { get; private set; }
        public LatLng Position { get; set; }
        public BitmapDescriptor Icon { get; private set; }
        public string Title { get; set; }
        public string Snippet { get; set; }

        public bool IsInfoWindowShown => map.InfoWindowMarker == this;

        public void Remove() => map.Remove(this);

        public void ShowInfoWindow() => map.ShowInfoWindow(this);

        public override string ToString() => Title + " " + Position;
    }
}

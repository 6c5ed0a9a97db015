/*
 * Lets the user build a route on a Google map from a start address and an end address, each shown
 * as its own marker. A long press looks up houses at the pressed point through IGeoService on a
 * background task. One hit is shown directly, and several are offered through
 * SelectAddressRequest. The shown point is then offered through RouteSelectionRequest, whose
 * callback stores it as StartAddress or EndAddress. Setting either address redraws its marker on
 * the UI thread and raises PropertyChanged and the matching event.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Privenex.Common.Abstractions;
using Privenex.Common.Extensions;
using Privenex.Mvx.Common.ViewModels;
using Cirrious.CrossCore;
using Taxi.Mobile.Abstractions.Models;
using Taxi.Mobile.Core.ViewModels;
using IGeoPoint = Privenex.Common.Abstractions.IGeoPoint;
using ToponymKind = Privenex.Common.Entities.ToponymKind;

namespace Taxi.Mobile.Droid.Controls
{
    public class RouteOnMap : ObjectOnMap
    {
        private readonly int _markerFromResourceId;
        private readonly int _markerToResourceId;
        private readonly IGeoService _geoService;
        
        private Marker _markerFrom;
        private Marker _markerTo;

        public event EventHandler EndAddressChanged;
        public event EventHandler StartAddressChanged;

        /// <summary>
        /// Builds a new list on every read, holding only the markers currently placed, start before
        /// end; the temporary looked-up marker is not included.
        /// </summary>
        public List<Marker> AllMarkers
        {
            get
            {
                var result = new List<Marker>();
                if (_markerFrom != null) result.Add(_markerFrom);
                if (_markerTo != null) result.Add(_markerTo);
                return result;
            }
        }
        
        /// <summary>
        /// CurrentPoint and CurrentPointMarker carry the looked-up point from ShowAddress to
        /// HandleRouteSelection, which clears both once the point is stored as an address.
        /// </summary>
        private Privenex.Common.Entities.GeoPoint CurrentPoint { get; set; }
        private Marker CurrentPointMarker { get; set; }

        private Action ShowProgress { get; set; }
        private Action HideProgress { get; set; }

        public RouteOnMap(GoogleMap map, Activity activity, int markerFromResourceId, int markerToResourceId, Action showProgress, Action hideProgress)
            : base(map, activity)
        {
            _markerFromResourceId = markerFromResourceId;
            _markerToResourceId = markerToResourceId;
            // Resolved from the MvvmCross container during construction, so IGeoService must
            // already be registered by then.
            _geoService = Mvx.Resolve<IGeoService>();
            Map.MapClick += OnMapClick;
            Map.MarkerClick += OnMarkerClick;
            Map.InfoWindowClick += OnInfoWindowClick;
            Map.MapLongClick += OnLongClick;
            // Replaces any info window adapter already set on this map, so every marker on it gets
            // PointTypeAdapter's title-only window.
            Map.SetInfoWindowAdapter(new PointTypeAdapter(activity, this));
            ShowProgress = showProgress;
            HideProgress = hideProgress;
        }

        private Privenex.Common.Entities.Address _startAddress;
        public Privenex.Common.Entities.Address StartAddress
        {
            get
            {
                return _startAddress;
            }
            set
            {
                _startAddress = value;
                // If the setter runs off the UI thread, the marker is swapped later and the
                // notifications below can fire before it changes; listeners should read
                // StartAddress, not the marker.
                Activity.RunOnUiThread(() => _markerFrom = AddressChanged(_startAddress, _markerFrom, _markerFromResourceId));
                OnStartAddressChanged();
            }
        }

        private Privenex.Common.Entities.Address _endAddress;
        public Privenex.Common.Entities.Address EndAddress
        {
            get 
            {
                return _endAddress;
            }
            set
            {
                _endAddress = value;
                Activity.RunOnUiThread(() => _markerTo = AddressChanged(_endAddress, _markerTo, _markerToResourceId));
                OnEndAddressChanged();
            }
        }

        private InteractionRequest<SelectAddressRequestedEventArgs<Privenex.Common.Entities.GeoPoint>> _selectAddressRequest;
        public IInteractionRequest SelectAddressRequest
        {
            // Created on first read and exposed as IInteractionRequest so a view can subscribe;
            // StartSelectingAddress casts it back to the concrete type to raise it.
            get { return _selectAddressRequest ?? (_selectAddressRequest = new InteractionRequest<SelectAddressRequestedEventArgs<Privenex.Common.Entities.GeoPoint>>()); }
        }

        private void OnLongClick(object sender, GoogleMap.MapLongClickEventArgs e)
        {
            // ShowProgress runs on the thread that delivers the long click, but HideProgress runs
            // inside the background task, so the supplied action must cope with being called off
            // the UI thread.
            ShowProgress();
            Task.Factory.StartNew(() =>
                                  {
                                      var result = _geoService.SearchByGeo(e.P0.Latitude, e.P0.Longitude, ToponymKind.House);
                                      HideProgress();
                                      // One result is shown at once, and several go to the view as
                                      // a choice. For example, three houses at a corner produce a
                                      // selection request, and the picked house continues to
                                      // ShowAddress. With no results, only the progress is hidden.
                                      if (result.Length == 1)
                                      {
                                          ShowAddress(result[0]);
                                      }
                                      else if (result.Length > 1)
                                      {
                                          StartSelectingAddress(result);
                                      }
                                  });
        }

        private void OnMapClick(object sender, GoogleMap.MapClickEventArgs e)
        {
        }

        private void OnMarkerClick(object sender, GoogleMap.MarkerClickEventArgs e)
        {
        }

        private void OnInfoWindowClick(object sender, GoogleMap.InfoWindowClickEventArgs e)
        {
        }

        private bool _isLoading;
        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;
                // Notifies on every assignment, even when the value is unchanged.
                RaisePropertyChanged(() => IsLoading);
            }
        }

        /// <summary>
        /// Returns the marker to keep for an address slot. A null address removes the old marker
        /// and yields null; otherwise the base CreateMarker replaces it and the info window shows
        /// the address details. A zero coordinate makes CreateMarker return null, which also clears
        /// the slot.
        /// </summary>
        private Marker AddressChanged(Privenex.Common.Entities.Address address, Marker marker, int markerIconResource)
        {
            if (address == null)
            {
                if (marker != null)
                {
                    marker.Remove();
                    return null;
                }
            }
            else
            {
                var m = CreateMarker(address.Latitude, address.Longitude, string.Empty, address.ToDetailsString(), markerIconResource, marker);
                if (m != null)
                {
                    m.ShowInfoWindow();
                }
                return m;
            }

            return null;
        }

        /// <summary>
        /// The cast recovers the concrete request built by the getter; when the view completes it,
        /// the callback passes the chosen point to AddressSelected.
        /// </summary>
        private void StartSelectingAddress(Privenex.Common.Entities.GeoPoint[] addresses)
        {
            (SelectAddressRequest as InteractionRequest<SelectAddressRequestedEventArgs<Privenex.Common.Entities.GeoPoint>>).Raise(
                new SelectAddressRequestedEventArgs<Privenex.Common.Entities.GeoPoint>(addresses),
                x => AddressSelected(x.SelectedAddress));
        }

        private void AddressSelected(Privenex.Common.Entities.GeoPoint point)
        {
            ShowAddress(point);
        }

        private void ShowAddress(Privenex.Common.Entities.GeoPoint address)
        {
            // CurrentPoint is set before the UI-thread work, so HandleRouteSelection can read it
            // later. The temporary marker uses a fixed place icon, with the point's full name as
            // title.
            CurrentPoint = address;
            Activity.RunOnUiThread(() =>
                                   {
                                       var marker = CreateMarker(address.Latitude, address.Longitude, String.Empty,
                                                          address.FullName, Resource.Drawable.ic_action_place,
                                                          CurrentPointMarker);
                                       // CreateMarker returns null for a point at zero coordinates.
                                       if (marker != null)
                                           marker.ShowInfoWindow();
                                       // Route selection is raised only after the temporary marker
                                       // is placed, with the point's name as title, so the view
                                       // can ask whether the point is the start or the end.
                                       CurrentPointMarker = marker;
                                       (RouteSelectionRequest as InteractionRequest<RouteSelectionResult>).Raise(
                                           new RouteSelectionResult{ Title = address.FullName }, 
                                       HandleRouteSelection);
                                   });
        }

        private InteractionRequest<RouteSelectionResult> _routeSelectionRequest;
        public IInteractionRequest RouteSelectionRequest
        {
            get { return _routeSelectionRequest ?? (_routeSelectionRequest = new InteractionRequest<RouteSelectionResult>()); }
        }

        private void HandleRouteSelection(RouteSelectionResult result)
        {
            // With no pending point there is nothing to assign, so the result is ignored.
            if (CurrentPoint == null) return;

            Activity.RunOnUiThread(() =>
                                   {
                                       if (CurrentPointMarker != null)
                                       {
                                           // The temporary marker is removed before the address
                                           // setter adds the permanent one, so the point is not
                                           // drawn twice.
                                           CurrentPointMarker.Remove();
                                           CurrentPointMarker = null;
                                       }
                                       // IsStartPoint true stores the point as the start, and any
                                       // other result stores it as the end. Going through the
                                       // property setters redraws the marker and raises the
                                       // events.
                                       if (result.IsStartPoint)
                                       {
                                           StartAddress = CurrentPoint.ToAddress();
                                       }
                                       else
                                       {
                                           EndAddress = CurrentPoint.ToAddress();
                                       }

                                       // Clearing the pending point makes any later result for it
                                       // a no-op.
                                       CurrentPoint = null;
                                   });
        }

        private void OnStartAddressChanged()
        {
            // PropertyChanged is raised for bindings first, then the plain event for code
            // subscribed directly.
            RaisePropertyChanged(() => StartAddress);
            if (StartAddressChanged != null)
                StartAddressChanged(this, EventArgs.Empty);
        }

        private void OnEndAddressChanged()
        {
            RaisePropertyChanged(() => EndAddress);
            if (EndAddressChanged != null)
                EndAddressChanged(this, EventArgs.Empty);
        }
    }
}

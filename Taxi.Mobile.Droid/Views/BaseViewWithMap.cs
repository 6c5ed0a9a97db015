/*
 * Base activity for screens that show a Google map inside a support map fragment. OnCreate reuses
 * the fragment tagged "map" or adds a new one into the container given by MapFragmentId. On the
 * first OnResume, the map is taken from the fragment, marker and info-window clicks are routed to
 * overridable hooks, and subclass bindings are applied. After that, every resume turns the
 * my-location layer on and calls SetupMapObjects, and every pause turns the layer off.
 */
using System.Collections.Generic;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.OS;
using Android.Support.V4.App;
using Privenex.Mvx.Common.ViewModels;
using Cirrious.MvvmCross.Binding.BindingContext;

namespace Taxi.Mobile.Droid.Views
{
    using Privenex.Droid.Common.Helpers;

    public abstract class BaseViewWithMap<TViewModel>: TaxiView<TViewModel> where TViewModel: ViewModel
    {
        protected GoogleMap Map { get; set; }
        protected SupportMapFragment MapFragment { get; set; }
        /// <summary>
        /// Layout id of the container that receives a newly created map fragment.
        /// </summary>
        protected abstract int MapFragmentId { get; }

#region LifeCycle

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);            
            InitMap();            
        }

        protected override void OnResume()
        {
            base.OnResume();
            SetupMapIfNeeded();
            if (Map != null)
            {
                Map.MyLocationEnabled = true;
                // SetupMapObjects runs on every resume, so subclasses that add markers there run
                // again each time the screen returns.
                SetupMapObjects();
            }
        }

        protected override void OnPause()
        {
            base.OnPause();
            if (Map != null) 
            {
                Map.MyLocationEnabled = false;
            }
        }

#endregion

#region Private

        private void SetupMapIfNeeded()
        {
            // The null check ensures the click handlers are subscribed and bindings applied only
            // once per activity instance.
            if (Map == null)
            {
                Map = MapFragment.Map;
                Map.MarkerClick += MarkerClick;
                Map.InfoWindowClick += InfoWindowClick;
                Bind();
            }
        }

        private void InfoWindowClick(object sender, GoogleMap.InfoWindowClickEventArgs e)
        {
            OnInfoWindowClick(e.P0);
        }
        
        private void MarkerClick(object sender, GoogleMap.MarkerClickEventArgs e)
        {
            // Returning false from OnMarkerClick leaves the map's default marker behaviour in
            // place; returning true suppresses it.
            e.Handled = OnMarkerClick(e.P0);
        }

        protected virtual void OnInfoWindowClick(Marker marker)
        {            
        }

        protected virtual bool OnMarkerClick(Marker marker)
        {
            return false;
        }

        private void InitMap()
        {
            // After the activity is recreated, the fragment manager restores the tagged fragment,
            // so looking it up first avoids adding a second map.
            MapFragment = SupportFragmentManager.FindFragmentByTag("map") as SupportMapFragment;

            if (MapFragment == null)
            {
                var mapOptions = new GoogleMapOptions()
                    .InvokeMapType(GoogleMap.MapTypeNormal)
                    .InvokeZoomControlsEnabled(true)
                    .InvokeTiltGesturesEnabled(false)
                    .InvokeRotateGesturesEnabled(false)
                    .InvokeCompassEnabled(true);

                var fragmentTransaction = SupportFragmentManager.BeginTransaction();
                MapFragment = SupportMapFragment.NewInstance(mapOptions);
                fragmentTransaction.Add(MapFragmentId, MapFragment, "map");
                fragmentTransaction.Commit();
            }
        }

        /// <summary>
        /// Builds bounds that include every marker's position and animates the camera to fit them,
        /// with 100 pixels of padding; an empty list makes Build throw, because no points were
        /// included.
        /// </summary>
        protected void ZoomToAllMarkers(List<Marker> markers)
        {        
            var builder = new LatLngBounds.Builder();
            
            foreach (var m in markers)
            {
                builder.Include(m.Position);
            }

            var bounds = builder.Build();
            var padding = 100;
            var cu = CameraUpdateFactory.NewLatLngBounds(bounds, padding);
            Map.AnimateCamera(cu);
        }

        protected virtual void SetupMapObjects()
        {
        }

        private void Bind()
        {
            // The set is typed to this base class so that subclasses can add bindings in OnBinding
            // before Apply runs.
            var set = this.CreateBindingSet<BaseViewWithMap<TViewModel>, TViewModel>();
            OnBinding(set);
            set.Apply();
        }

        protected virtual void OnBinding(Cirrious.MvvmCross.Binding.BindingContext.MvxFluentBindingDescriptionSet<BaseViewWithMap<TViewModel>, TViewModel> set)
        {
        }

        protected void RemoveMarker(Marker marker)
        {
            marker.Remove();
        }

#endregion
    }
}

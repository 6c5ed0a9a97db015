/*
 * Base class for objects drawn as markers on a Google map; it holds the map and the hosting
 * activity for subclasses. CreateMarker removes a subclass's previous marker, places the new one
 * and moves the camera to it. The PropertyChanged members let subclasses notify bindings either by
 * caller member name or by a property expression.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Android.App;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Privenex.Droid.Common.Helpers;
using Cirrious.CrossCore.Core;
using Taxi.Mobile.Droid.Annotations;
using Debug = System.Diagnostics.Debug;

namespace Taxi.Mobile.Droid.Controls
{
    public abstract class ObjectOnMap : INotifyPropertyChanged
    {
        protected GoogleMap Map { get; set; }
        protected Activity Activity { get; set; }

        protected ObjectOnMap(GoogleMap map, Activity activity)
        {
            Map = map;
            Activity = activity;
        }

        protected virtual Marker CreateMarker(double lat, double lon, string snippet, string title, int resourceId, Marker oldMarker )
        {
            Marker marker = null;

            if (oldMarker != null)
            {
                oldMarker.Remove();
            }
            // A point with latitude or longitude exactly zero is treated as unset. The old marker
            // is still removed and null is returned, so callers must handle a null marker.
            if (lat != 0.0 && lon != 0.0)
            {
                marker = GoogleMapHelper.CreateMarker(Map, resourceId, lat, lon, snippet, title);
                GoogleMapHelper.MoveCamera(Map, lat, lon, 17, 90);
            }

            return marker;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            var handler = PropertyChanged;
            // Copying to a local keeps a handler that unsubscribes between the check and the call
            // from causing a null invocation.
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            OnPropertyChanged(this.GetPropertyNameFromExpression(property));
        }

    }
}

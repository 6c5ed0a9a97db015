/*
 * Shows one order on a map. The driver marker follows the view model as it changes, while the
 * start and end pins are placed once from the order's From and To addresses.
 */
using System.Linq.Expressions;
using Android.App;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Taxi.Mobile.Core.ViewModels;
using Taxi.Mobile.Droid.Controls;

namespace Taxi.Mobile.Droid.Views
{
    [Activity(Icon = "@drawable/icon_logo", ParentActivity = typeof(OrdersView))]
    public class OrderDetailsView : BaseViewWithMap<OrderDetailsViewModel>
    {
        DriverOnMap _driver;
        PointOnMap _start;
        PointOnMap _end;

        protected override void OnViewModelSet()
        {
            CurrentLayoutId = Resource.Layout.view_order_details;
            // Set to 0 rather than to a menu resource, so this screen supplies no menu id.
            CurrentMenuId = 0;

            base.OnViewModelSet();
        }

        protected override int MapFragmentId
        {
            get
            {
                return Resource.Id.OrderDetailsView_Map;
            }
        }

        /// <summary>
        /// Runs base.OnBinding before creating the markers on Map. Each binding targets a property
        /// of a marker object kept in a field.
        /// </summary>
        protected override void OnBinding(Cirrious.MvvmCross.Binding.BindingContext.MvxFluentBindingDescriptionSet<BaseViewWithMap<OrderDetailsViewModel>, OrderDetailsViewModel> set)
        {
            base.OnBinding(set);

            _driver = new DriverOnMap(Map, this, Resource.Drawable.map_pin_green);
            set.Bind(_driver).For(x => x.Driver).To(x => x.Driver);

            // Pin titles are read from the addresses now, which matches the OneTime bindings
            // below. Later changes to From or To move neither a pin nor its title.
            _start = new PointOnMap(Map, this, Resource.Drawable.map_pin_red, ViewModel.From.ToDetailsString());
            _end = new PointOnMap(Map, this, Resource.Drawable.map_pin_blue, ViewModel.To.ToDetailsString());
            set.Bind(_start).For(x => x.Point).To(x => x.From).OneTime();
            set.Bind(_end).For(x => x.Point).To(x => x.To).OneTime();
        }
    }
}

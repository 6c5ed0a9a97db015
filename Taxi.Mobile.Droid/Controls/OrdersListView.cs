/*
 * MvxListView that always uses OrdersAdapter, so its orders get section headers; it offers only
 * the layout-inflation constructor.
 */
using Android.Content;
using Android.Util;
using Cirrious.MvvmCross.Binding.Droid.Views;

namespace Taxi.Mobile.Droid.Controls
{
    public class OrdersListView : MvxListView
    {
        public OrdersListView(Context context, IAttributeSet attrs)
            :base(context, attrs, new OrdersAdapter(context))
        {
        }
    }
}

/*
 * List adapter for orders that puts a section header before the first order and wherever
 * IsFinalStatus differs from the previous order. GetItemViewType makes that choice, and GetView
 * maps the type to a row template, either a plain item or one with a header, overriding the
 * template id passed in.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Binding.Droid.Views;
using Taxi.Mobile.Abstractions.Models;

namespace Taxi.Mobile.Droid.Controls
{
    public class OrdersAdapter : MvxAdapter
    {
        private const int TypeItemWithHeader = 0;
        private const int TypeItem = 1;

        public OrdersAdapter(Context context)
            : base(context)
        {
        }

        public OrdersAdapter(Context context, IMvxAndroidBindingContext bindingContext)
            : base(context, bindingContext)
        {
        }

        /// <summary>
        /// Two view types let the list recycle header rows and plain rows separately; every value
        /// GetItemViewType returns must lie in 0 to ViewTypeCount minus 1.
        /// </summary>
        public override int ViewTypeCount
        {
            get
            {
                return 2;
            }
        }

        public override int GetItemViewType(int position)
        {
            if (position == 0)
                return TypeItemWithHeader;

            var order = (Order)GetRawItem(position);
            var prevOrder = (Order)GetRawItem(position - 1);

            // With statuses false, false, true the types are header, item, header; an ungrouped
            // list gets a header at every change.
            if (order.IsFinalStatus != prevOrder.IsFinalStatus)
                return TypeItemWithHeader;

            return TypeItem;
        }

        protected override View GetView(int position, View convertView, ViewGroup parent, int templateId)
        {
            var itemObject = GetRawItem(position);
            var type = GetItemViewType(position);

            switch (type)
            {
                case TypeItem:
                    templateId = Resource.Layout.pageUserOrdersListItem;
                    break;

                case TypeItemWithHeader:
                    templateId = Resource.Layout.pageUserOrdersListHeaderItem;
                    break;
            }

            return GetBindableView(convertView, itemObject, templateId);
        }
    }
}

// Stands in for MvvmCross 3 Cirrious.MvvmCross.Binding.Droid.Views list support: MvxAdapter (an item
// template inflated per item with the item as its DataContext), IMvxAdapter and MvxListView
// (ItemsSource, ItemClick command, SelectedItem). Written from the app's layouts, OrdersAdapter and
// OrdersListView, not from MvvmCross's source.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.Binding.BindingContext;
using Cirrious.MvvmCross.Binding.Droid.Binders;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;

namespace Cirrious.MvvmCross.Binding.Droid.Views
{
    /// <summary>
    /// Shows an ItemsSource as one item-template row per item, and calls NotifyDataSetChanged again
    /// whenever the source raises CollectionChanged. A tap on a row selects that position and runs
    /// the ItemClick command with the raw item.
    /// </summary>
    public interface IMvxAdapter : IListAdapter, ISpinnerAdapter
    {
        IEnumerable ItemsSource { get; set; }

        int ItemTemplateId { get; set; }

        object GetRawItem(int position);

        int GetPosition(object item);
    }

    /// <summary>Shows ItemsSource (and follows its collection changes) one item template view per item.</summary>
    public class MvxAdapter : BaseAdapter, IMvxAdapter
    {
        private readonly Context _context;
        private readonly IMvxAndroidBindingContext _bindingContext;
        private IEnumerable _itemsSource;

        public MvxAdapter(Context context)
            : this(context, new MvxAndroidBindingContext(context, null))
        {
        }

        public MvxAdapter(Context context, IMvxAndroidBindingContext bindingContext)
        {
            _context = context;
            _bindingContext = bindingContext;
        }

        public int ItemTemplateId { get; set; }

        public IEnumerable ItemsSource
        {
            get { return _itemsSource; }
            set
            {
                var old = _itemsSource as INotifyCollectionChanged;
                if (old != null)
                    old.CollectionChanged -= OnCollectionChanged;
                _itemsSource = value;
                var changing = value as INotifyCollectionChanged;
                if (changing != null)
                    changing.CollectionChanged += OnCollectionChanged;
                NotifyDataSetChanged();
            }
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            IMvxMainThreadDispatcher dispatcher;
            if (Mvx.TryResolve(out dispatcher))
                dispatcher.RequestMainThreadAction(NotifyDataSetChanged);
            else
                NotifyDataSetChanged();
        }

        public override int Count
        {
            get { return _itemsSource == null ? 0 : _itemsSource.Cast<object>().Count(); }
        }

        public object GetRawItem(int position)
        {
            return _itemsSource.Cast<object>().ElementAt(position);
        }

        public int GetPosition(object item)
        {
            return _itemsSource == null ? -1 : _itemsSource.Cast<object>().ToList().IndexOf(item);
        }

        /// <summary>Items are plain objects here, not Java ones: GetRawItem gives them.</summary>
        public override Java.Lang.Object GetItem(int position)
        {
            // This stub returns null for every position, whereas MvvmCross's MvxAdapter wraps the
            // raw item in a Java container object.
            return null;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            return GetView(position, convertView, parent, ItemTemplateId);
        }

        protected virtual View GetView(int position, View convertView, ViewGroup parent, int templateId)
        {
            return GetBindableView(convertView, GetRawItem(position), templateId);
        }

        /// <summary>Reuses convertView when it shows the same template, else inflates the template anew.</summary>
        protected virtual View GetBindableView(View convertView, object dataContext, int templateId)
        {
            var itemView = convertView as MvxListItemView;
            if (itemView == null || itemView.TemplateId != templateId)
                return new MvxListItemView(_context, _bindingContext.LayoutInflater, dataContext, templateId);
            itemView.DataContext = dataContext;
            return itemView;
        }
    }

    /// <summary>One list row: the item template bound to the item.</summary>
    public class MvxListItemView : FrameLayout, IMvxBindingContextOwner, IMvxDataConsumer
    {
        public MvxListItemView(Context context, LayoutInflater layoutInflater, object dataContext, int templateId)
            : base(context)
        {
            TemplateId = templateId;
            BindingContext = new MvxAndroidBindingContext(context, null, dataContext);
            MvxLayoutReader.Inflate(layoutInflater, templateId, this, true, BindingContext);
        }

        public int TemplateId { get; private set; }

        public IMvxBindingContext BindingContext { get; set; }

        public object DataContext
        {
            get { return BindingContext.DataContext; }
            set { BindingContext.DataContext = value; }
        }
    }

    /// <summary>
    /// A list over an IMvxAdapter whose template is local:MvxItemTemplate. A tap on an item selects
    /// it (SelectedItem) and runs the ItemClick command with the item.
    /// </summary>
    public class MvxListView : ListView
    {
        private object _selectedItem;

        public MvxListView(Context context, IAttributeSet attrs)
            : this(context, attrs, new MvxAdapter(context))
        {
        }

        public MvxListView(Context context, IAttributeSet attrs, IMvxAdapter adapter)
            : base(context, attrs)
        {
            adapter.ItemTemplateId = Resources.ResolveReference(attrs == null ? null : attrs.GetAttributeValue(MvxLayoutReader.ResAutoNamespace, "MvxItemTemplate"));
            Adapter = adapter;
            base.ItemClick += (sender, e) =>
            {
                var item = Adapter.GetRawItem(e.Position);
                SetSelection(e.Position);
                var command = ItemClick;
                if (command != null && command.CanExecute(item))
                    command.Execute(item);
            };
            ItemSelected += (sender, e) =>
            {
                var item = Adapter.GetRawItem(e.Position);
                if (Equals(item, _selectedItem))
                    return;
                _selectedItem = item;
                SelectedItemChanged.Raise(this);
            };
        }

        public event EventHandler SelectedItemChanged;

        public new IMvxAdapter Adapter
        {
            get { return (IMvxAdapter)base.Adapter; }
            set { base.Adapter = value; }
        }

        public IEnumerable ItemsSource
        {
            get { return Adapter.ItemsSource; }
            set { Adapter.ItemsSource = value; }
        }

        public new ICommand ItemClick { get; set; }

        public new object SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                SetSelection(Adapter.GetPosition(value));
            }
        }

        /// <summary>The old rows' bindings are cleared before the rows are built again.</summary>
        protected override void Refresh()
        {
            for (var i = 0; i < ChildCount; i++)
            {
                var row = GetChildAt(i) as IMvxBindingContextOwner;
                if (row != null)
                    row.BindingContext.ClearAllBindings();
            }
            base.Refresh();
        }
    }
}

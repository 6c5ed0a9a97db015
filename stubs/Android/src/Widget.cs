// Stand-in for Mono.Android's Android.Widget (text, buttons, images, layouts, adapter views and adapters),
// Android.Text (watchers, input types, change events) and Android.Database.DataSetObserver. Views read
// their standard attributes (text, hint, checked, src, orientation) from the IAttributeSet they are built
// with; text changes run watchers and events as Android does; adapter views show one child per item.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Database;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class TextView : View
    {
        private readonly List<ITextWatcher> watchers = new List<ITextWatcher>();
        private readonly Drawable[] compoundDrawables = new Drawable[4];
        private string text = string.Empty;

        public TextView(Context context) : base(context) { }

        /// <summary>Reads android:text and android:hint ("@string/..." looked up).</summary>
        public TextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Text = Resources.ResolveText(Attribute(attrs, "text"));
            Hint = Resources.ResolveText(Attribute(attrs, "hint"));
        }

        public TextView(Context context, IAttributeSet attrs, int defStyle) : this(context, attrs) { }

        protected TextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;

        public enum BufferType { Normal, Spannable, Editable }

        public string Text
        {
            get { return text; }
            set { SetText(value, BufferType.Normal); }
        }

        public string Hint { get; set; }
        public InputTypes InputType { get; set; }
        public PaintFlags PaintFlags { get; set; }
        public Typeface Typeface { get; private set; }
        public int SelectionStart { get; protected set; }

        /// <summary>
        /// A new text puts the caret at 0 and runs, in Android's order, the watchers' BeforeTextChanged,
        /// OnTextChanged (with TextChanged) and AfterTextChanged (with AfterTextChanged); the same text again changes nothing.
        /// </summary>
        public void SetText(string value, BufferType type)
        {
            value = value ?? string.Empty;
            var old = text;
            // Setting the same text again returns here without running any watcher or event;
            // Android's TextView has no such check and notifies watchers on every SetText call.
            if (value == old)
                return;
            foreach (var watcher in watchers.ToArray())
                watcher.BeforeTextChanged(new Java.Lang.String(old), 0, old.Length, value.Length);
            text = value;
            SelectionStart = 0;
            foreach (var watcher in watchers.ToArray())
                watcher.OnTextChanged(new Java.Lang.String(value), 0, old.Length, value.Length);
            var changed = TextChanged;
            if (changed != null)
                changed(this, new TextChangedEventArgs(value, 0, old.Length, value.Length));
            var editable = new SpannableStringBuilder(value);
            foreach (var watcher in watchers.ToArray())
                watcher.AfterTextChanged(editable);
            var after = AfterTextChanged;
            if (after != null)
                after(this, new AfterTextChangedEventArgs(editable));
        }

        /// <summary>Adds text at the end, as typing does, and leaves the caret after it.</summary>
        public void Append(string value)
        {
            // Append replaces the whole text, so watchers and TextChanged see start 0, before the
            // old length and after the new length; Android's append instead reports start at the
            // old length, before 0 and count equal to the appended length.
            Text = text + value;
            SelectionStart = text.Length;
        }

        public void AddTextChangedListener(ITextWatcher watcher) => watchers.Add(watcher);
        public void SetRawInputType(InputTypes type) => InputType = type;
        /// <summary>
        /// The style argument is ignored and only the typeface is kept, whereas Android applies the
        /// requested bold or italic style, faking it when the typeface lacks it.
        /// </summary>
        public void SetTypeface(Typeface tf, TypefaceStyle style) => Typeface = tf;

        /// <summary>Left, top, right and bottom drawables.</summary>
        public Drawable[] GetCompoundDrawables() => (Drawable[])compoundDrawables.Clone();

        public void SetCompoundDrawables(Drawable left, Drawable top, Drawable right, Drawable bottom)
        {
            compoundDrawables[0] = left;
            compoundDrawables[1] = top;
            compoundDrawables[2] = right;
            compoundDrawables[3] = bottom;
        }

        public override string ToString() => base.ToString() + " \"" + text + "\"";
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }

        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public EditText(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

        protected EditText(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>
        /// An index outside 0..Text.Length is clamped here, while Android's EditText.setSelection
        /// throws IndexOutOfBoundsException for it. For example, index 10 on a 4-character text
        /// leaves the caret at 4.
        /// </summary>
        public void SetSelection(int index) => SelectionStart = Math.Max(0, Math.Min(index, Text.Length));
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }

        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public abstract class CompoundButton : Button
    {
        private bool isChecked;

        protected CompoundButton(Context context) : base(context) { }

        protected CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs) => Checked = Attribute(attrs, "checked") == "true";

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public bool Checked
        {
            get { return isChecked; }
            set
            {
                if (isChecked == value)
                    return;
                isChecked = value;
                var handler = CheckedChange;
                if (handler != null)
                    handler(this, new CheckedChangeEventArgs(value));
            }
        }

        public void Toggle() => Checked = !Checked;

        /// <summary>A tap toggles the button, then runs the Click handlers.</summary>
        public override bool PerformClick()
        {
            Toggle();
            base.PerformClick();
            // This always reports the click as handled, while Android's
            // CompoundButton.performClick returns whatever the base click returned, which is false
            // when no click listener is set.
            return true;
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked) => IsChecked = isChecked;

            public bool IsChecked { get; private set; }
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context) { }

        public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }

        /// <summary>Reads android:src.</summary>
        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) => ImageResource = Resources.ResolveReference(Attribute(attrs, "src"));

        protected ImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>The drawable resource shown, 0 for none.</summary>
        public int ImageResource { get; private set; }

        public void SetImageResource(int resId) => ImageResource = resId;
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context) { }

        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public enum Orientation { Horizontal = 0, Vertical = 1 }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }

        /// <summary>Reads android:orientation.</summary>
        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) => Orientation = Attribute(attrs, "orientation") == "vertical" ? Orientation.Vertical : Orientation.Horizontal;

        public Orientation Orientation { get; set; }

        protected override int ContentHeight() => Orientation == Orientation.Vertical ? base.ContentHeight()
            : Enumerable.Range(0, ChildCount).Select(i => GetChildAt(i).Height).DefaultIfEmpty(0).Max();

        /// <summary>
        /// The default is always wrap_content for both width and height, whereas Android's
        /// LinearLayout gives a vertical layout match_parent width and wrap_content height.
        /// </summary>
        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
        }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }

        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
        }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }

        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent);

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
        }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context) { }

        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    /// <summary>A date chooser: MinDate and MaxDate are milliseconds since 1970-01-01 UTC, read in the local time zone, and bound DateTime.</summary>
    public class DatePicker : FrameLayout
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1);
        private DateTime dateTime = DateTime.Today;

        public DatePicker(Context context) : base(context) { }

        public long MinDate { get; set; } = (long)(new DateTime(1900, 1, 1) - Epoch).TotalMilliseconds;
        public long MaxDate { get; set; } = (long)(new DateTime(2100, 12, 31) - Epoch).TotalMilliseconds;

        public DateTime DateTime
        {
            get
            {
                var min = DateTimeOffset.FromUnixTimeMilliseconds(MinDate).LocalDateTime;
                var max = DateTimeOffset.FromUnixTimeMilliseconds(MaxDate).LocalDateTime;
                return dateTime < min ? min : dateTime > max ? max : dateTime;
            }
            set { dateTime = value; }
        }
    }

    /// <summary>A view over an adapter: it shows one child per item (rebuilt when the data changes) and raises item events.</summary>
    public abstract class AdapterView : ViewGroup
    {
        public const int InvalidPosition = -1;

        private IAdapter adapter;
        private readonly Observer observer;

        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) => observer = new Observer(this);

        public event EventHandler<ItemClickEventArgs> ItemClick;
        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        public int SelectedItemPosition { get; private set; } = InvalidPosition;

        public int Count => adapter == null ? 0 : adapter.Count;
        public Java.Lang.Object SelectedItem => SelectedItemPosition >= 0 && SelectedItemPosition < Count ? adapter.GetItem(SelectedItemPosition) : null;
        public virtual View SelectedView => SelectedItemPosition >= 0 ? GetChildAt(SelectedItemPosition) : null;

        protected IAdapter RawAdapter
        {
            get { return adapter; }
            set
            {
                if (adapter != null)
                    adapter.UnregisterDataSetObserver(observer);
                adapter = value;
                if (adapter != null)
                    adapter.RegisterDataSetObserver(observer);
                Refresh();
            }
        }

        /// <summary>The user taps the item at <paramref name="position"/>.</summary>
        public bool PerformItemClick(View view, int position, long id)
        {
            var handler = ItemClick;
            if (handler == null)
                return false;
            handler(this, new ItemClickEventArgs(this, view, position, id));
            return true;
        }

        /// <summary>Selects an item and raises ItemSelected.</summary>
        public virtual void SetSelection(int position)
        {
            SelectedItemPosition = position;
            Refresh();
            var handler = ItemSelected;
            // ItemSelected fires on every call, even for the position already selected. Android's
            // AdapterView reports a selection only when the selected position or id changes, and
            // may post the callback to run later instead of running it at once.
            if (handler != null && position >= 0 && position < Count)
                handler(this, new ItemSelectedEventArgs(this, SelectedView, position, adapter.GetItemId(position)));
        }

        protected virtual void Refresh()
        {
            RemoveAllViews();
            for (var i = 0; i < Count; i++)
                AddView(adapter.GetView(i, null, this));
        }

        private sealed class Observer : DataSetObserver
        {
            private readonly AdapterView owner;

            public Observer(AdapterView owner) => this.owner = owner;

            public override void OnChanged() => owner.Refresh();
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; private set; }
            public View View { get; private set; }
            public int Position { get; private set; }
            public long Id { get; private set; }
        }

        public class ItemSelectedEventArgs : ItemClickEventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id) : base(parent, view, position, id) { }
        }
    }

    public abstract class AdapterView<T> : AdapterView where T : class, IAdapter
    {
        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public virtual T Adapter
        {
            get { return (T)RawAdapter; }
            set { RawAdapter = value; }
        }
    }

    public abstract class AbsListView : AdapterView<IListAdapter>
    {
        protected AbsListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class ListView : AbsListView
    {
        public ListView(Context context) : base(context, null) { }

        public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    /// <summary>A drop-down: shows the selected item only; the first item is selected when data arrives.</summary>
    public class Spinner : AdapterView<ISpinnerAdapter>
    {
        public Spinner(Context context) : base(context, null) { }

        public Spinner(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public override View SelectedView => GetChildAt(0);

        protected override void Refresh()
        {
            RemoveAllViews();
            if (SelectedItemPosition >= Count)
                SetSelection(Count - 1);
            else if (SelectedItemPosition < 0 && Count > 0)
                SetSelection(0);
            else if (SelectedItemPosition >= 0)
                AddView(Adapter.GetView(SelectedItemPosition, null, this));
        }
    }

    public interface IAdapter
    {
        int Count { get; }
        int ViewTypeCount { get; }
        Java.Lang.Object GetItem(int position);
        long GetItemId(int position);
        int GetItemViewType(int position);
        View GetView(int position, View convertView, ViewGroup parent);
        void RegisterDataSetObserver(DataSetObserver observer);
        void UnregisterDataSetObserver(DataSetObserver observer);
    }

    public interface IListAdapter : IAdapter { }

    public interface ISpinnerAdapter : IAdapter
    {
        View GetDropDownView(int position, View convertView, ViewGroup parent);
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        private readonly List<DataSetObserver> observers = new List<DataSetObserver>();

        protected BaseAdapter() { }

        protected BaseAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public abstract int Count { get; }
        public virtual int ViewTypeCount => 1;
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public virtual int GetItemViewType(int position) => 0;
        public abstract View GetView(int position, View convertView, ViewGroup parent);
        public virtual View GetDropDownView(int position, View convertView, ViewGroup parent) => GetView(position, convertView, parent);
        /// <summary>
        /// Duplicate observers are added twice here, and unregistering an unknown observer is
        /// silently ignored. Android's DataSetObservable throws for a null or already-registered
        /// observer and for unregistering one that was never added.
        /// </summary>
        public virtual void RegisterDataSetObserver(DataSetObserver observer) => observers.Add(observer);
        public virtual void UnregisterDataSetObserver(DataSetObserver observer) => observers.Remove(observer);

        /// <summary>Tells the views showing this adapter to rebuild their items.</summary>
        public virtual void NotifyDataSetChanged()
        {
            foreach (var observer in observers.ToArray())
                observer.OnChanged();
        }
    }

    /// <summary>Only a base for bound Java adapters here: it holds no items of its own.</summary>
    public class ArrayAdapter : BaseAdapter
    {
        protected ArrayAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public override int Count => 0;
        public override Java.Lang.Object GetItem(int position) => null;
        public override long GetItemId(int position) => position;
        public override View GetView(int position, View convertView, ViewGroup parent) => null;
    }
}

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        Null = 0,
        ClassText = 1,
        ClassNumber = 2,
        ClassPhone = 3,
        ClassDatetime = 4,
        NumberVariationPassword = 0x10,
        TextVariationPassword = 0x80,
        TextFlagNoSuggestions = 0x80000
    }

    public interface IEditable : Java.Lang.ICharSequence { }

    public interface ITextWatcher
    {
        void AfterTextChanged(IEditable s);
        void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after);
        void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count);
    }

    /// <summary>The text handed to AfterTextChanged: a snapshot here.</summary>
    public class SpannableStringBuilder : Java.Lang.Object, IEditable
    {
        private readonly string text;

        public SpannableStringBuilder(string text) => this.text = text ?? string.Empty;

        public int Length() => text.Length;
        public char CharAt(int index) => text[index];
        public override string ToString() => text;
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(IEnumerable<char> text, int start, int before, int after)
        {
            Text = text;
            Start = start;
            BeforeCount = before;
            AfterCount = after;
        }

        public IEnumerable<char> Text { get; private set; }
        public int Start { get; private set; }
        public int BeforeCount { get; private set; }
        public int AfterCount { get; private set; }
    }

    public class AfterTextChangedEventArgs : EventArgs
    {
        public AfterTextChangedEventArgs(IEditable editable) => Editable = editable;

        public IEditable Editable { get; private set; }
    }
}

namespace Android.Database
{
    public abstract class DataSetObserver : Java.Lang.Object
    {
        public virtual void OnChanged() { }
    }
}

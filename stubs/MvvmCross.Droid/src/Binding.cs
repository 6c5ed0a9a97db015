// Stands in for MvvmCross 3 Cirrious.MvvmCross.Binding.Droid: the Android binding context,
// BindingInflate (layout XML read from the app's Resources, views built by tag name, local:MvxBind
// and local:MvxLang applied through the portable binding engine) and the target bindings of the
// Android widgets. Written from the app's layouts and calls, not from MvvmCross's source.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using System.Xml.Linq;
using Android.Content;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using Cirrious.CrossCore.Converters;
using Cirrious.MvvmCross.Binding;
using Cirrious.MvvmCross.Binding.BindingContext;
using Cirrious.MvvmCross.Binding.Droid.Binders;
using Cirrious.MvvmCross.Binding.Droid.Views;
using Cirrious.MvvmCross.Localization;

namespace Cirrious.MvvmCross.Binding.Droid.Views
{
    /// <summary>Something that hands out Android's layout inflater (an activity does).</summary>
    public interface IMvxLayoutInflater
    {
        LayoutInflater LayoutInflater { get; }
    }
}

namespace Cirrious.MvvmCross.Binding.Droid.BindingContext
{
    public interface IMvxAndroidBindingContext : IMvxBindingContext
    {
        Context DroidContext { get; }

        /// <summary>The inflater layouts are read with (the holder's, else one for DroidContext).</summary>
        LayoutInflater LayoutInflater { get; }
    }

    public class MvxAndroidBindingContext : MvxBindingContext, IMvxAndroidBindingContext
    {
        private readonly IMvxLayoutInflater _layoutInflaterHolder;

        public MvxAndroidBindingContext(Context droidContext, IMvxLayoutInflater layoutInflaterHolder, object source = null)
            : base(source)
        {
            DroidContext = droidContext;
            _layoutInflaterHolder = layoutInflaterHolder;
        }

        public Context DroidContext { get; private set; }

        public LayoutInflater LayoutInflater
        {
            get { return _layoutInflaterHolder != null ? _layoutInflaterHolder.LayoutInflater : LayoutInflater.From(DroidContext); }
        }
    }

    public static class MvxBindingContextOwnerExtensions
    {
        /// <summary>
        /// Inflates the layout with its bindings registered in the owner's binding context (so they
        /// follow its DataContext); with a viewGroup the layout is added to it and viewGroup is
        /// returned, as LayoutInflater.Inflate(resource, root) does.
        /// </summary>
        public static View BindingInflate(this IMvxBindingContextOwner owner, int resourceId, ViewGroup viewGroup)
        {
            var context = (IMvxAndroidBindingContext)owner.BindingContext;
            return MvxLayoutReader.Inflate(context.LayoutInflater, resourceId, viewGroup, viewGroup != null, context);
        }
    }
}

namespace Cirrious.MvvmCross.Binding.Droid.Binders
{
    /// <summary>
    /// Reads layout files (Resources/layout/&lt;name&gt;.xml, the name found through the app's
    /// Resource class) into views: a bare tag is a framework view, "Prefix.Name" uses the setup's
    /// namespace abbreviations, any other dotted tag is a full class name.
    /// </summary>
    internal static class MvxLayoutReader
    {
        public const string ResAutoNamespace = "http://schemas.android.com/apk/res-auto";

        private static IDictionary<string, string> _abbreviations = new Dictionary<string, string> { { "Mvx", "Cirrious.MvvmCross.Binding.Droid.Views" } };

        /// <summary>Makes plain LayoutInflater.Inflate read layouts (without bindings); abbreviations replace the known ones when given.</summary>
        public static void Install(IDictionary<string, string> abbreviations)
        {
            if (abbreviations != null)
                _abbreviations = abbreviations;
            LayoutInflater.InflateHook = (inflater, resource, root, attachToRoot) => Inflate(inflater, resource, root, attachToRoot, null);
        }

        /// <summary>Builds the layout's views; bindings, when given, receive each view's local:MvxBind and local:MvxLang.</summary>
        public static View Inflate(LayoutInflater inflater, int resource, ViewGroup root, bool attachToRoot, IMvxBindingContext bindings)
        {
            var element = XDocument.Load(inflater.Context.Resources.GetResourceFile(resource)).Root;
            var view = Create(inflater, element, root, bindings);
            if (root == null || !attachToRoot)
                return view;
            root.AddView(view);
            return root;
        }

        private static View Create(LayoutInflater inflater, XElement element, ViewGroup parent, IMvxBindingContext bindings)
        {
            var attrs = new MvxXmlAttributeSet(element);
            var name = element.Name.LocalName;
            var dot = name.IndexOf('.');
            string prefix;
            var view = dot < 0 ? inflater.OnCreateView(name, attrs)
                : _abbreviations.TryGetValue(name.Substring(0, dot), out prefix) ? inflater.CreateView(name.Substring(dot + 1), prefix + ".", attrs)
                : inflater.CreateView(name, null, attrs);
            if (parent != null)
                view.LayoutParameters = parent.GenerateLayoutParams(attrs);
            if (bindings != null)
                Bind(view, attrs, bindings);
            foreach (var child in element.Elements())
                ((ViewGroup)view).AddView(Create(inflater, child, (ViewGroup)view, bindings));
            return view;
        }

        /// <summary>MvxLang "Text Key" shows the data context's TextSource text for Key.</summary>
        private static void Bind(View view, IAttributeSet attrs, IMvxBindingContext bindings)
        {
            var bind = attrs.GetAttributeValue(ResAutoNamespace, "MvxBind");
            if (bind != null)
                foreach (var description in MvxBindingDescriptionParser.Parse(bind))
                    bindings.RegisterBinding(new MvxFullBinding(view, description));
            var lang = attrs.GetAttributeValue(ResAutoNamespace, "MvxLang");
            if (lang != null)
                foreach (var description in MvxBindingDescriptionParser.Parse(lang))
                {
                    description.ConverterParameter = description.SourcePath;
                    description.SourcePath = "TextSource";
                    description.Converter = new MvxLanguageConverter();
                    bindings.RegisterBinding(new MvxFullBinding(view, description));
                }
        }
    }

    /// <summary>The attributes of one layout element (namespace declarations left out).</summary>
    internal class MvxXmlAttributeSet : Java.Lang.Object, IAttributeSet
    {
        private readonly XAttribute[] _attributes;

        public MvxXmlAttributeSet(XElement element)
        {
            _attributes = element.Attributes().Where(a => !a.IsNamespaceDeclaration).ToArray();
        }

        public int AttributeCount
        {
            get { return _attributes.Length; }
        }

        public string GetAttributeName(int index)
        {
            return _attributes[index].Name.LocalName;
        }

        public string GetAttributeValue(int index)
        {
            return _attributes[index].Value;
        }

        public string GetAttributeValue(string namespaceUri, string name)
        {
            var attribute = _attributes.FirstOrDefault(a => a.Name == XName.Get(name, namespaceUri ?? string.Empty));
            return attribute == null ? null : attribute.Value;
        }
    }

    /// <summary>The text of the key (the parameter) from a language binder.</summary>
    internal class MvxLanguageConverter : MvxValueConverter<IMvxLanguageBinder, string>
    {
        protected override string Convert(IMvxLanguageBinder value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null ? (string)parameter : value.GetText((string)parameter);
        }
    }

    /// <summary>
    /// The widgets' own binding targets: Text (two-way on edit boxes), Checked (two-way), Click (a
    /// command; its CanExecute sets Enabled), Visible/Hidden (Visibility Visible or Gone) and a
    /// list's SelectedItem (two-way). Anything else is left to the plain property binding.
    /// </summary>
    internal class MvxAndroidTargetBindingFactory : IMvxTargetBindingFactory
    {
        public MvxTargetBinding CreateBinding(object target, string targetName)
        {
            var view = target as View;
            var text = target as TextView;
            var check = target as CompoundButton;
            var list = target as MvxListView;
            if (targetName == "Text" && text != null)
                return new MvxViewTargetBinding(text, typeof(string), text is EditText ? MvxBindingMode.TwoWay : MvxBindingMode.OneWay,
                    value => text.Text = System.Convert.ToString(value, CultureInfo.CurrentCulture),
                    report =>
                    {
                        EventHandler<TextChangedEventArgs> handler = (sender, e) => report(text.Text);
                        text.TextChanged += handler;
                        return () => text.TextChanged -= handler;
                    });
            if (targetName == "Checked" && check != null)
                return new MvxViewTargetBinding(check, typeof(bool), MvxBindingMode.TwoWay,
                    value => check.Checked = value is bool && (bool)value,
                    report =>
                    {
                        EventHandler<CompoundButton.CheckedChangeEventArgs> handler = (sender, e) => report(check.Checked);
                        check.CheckedChange += handler;
                        return () => check.CheckedChange -= handler;
                    });
            if ((targetName == "Visible" || targetName == "Hidden") && view != null)
                return new MvxViewTargetBinding(view, typeof(bool), MvxBindingMode.OneWay,
                    value => view.Visibility = (value is bool && (bool)value) == (targetName == "Visible") ? ViewStates.Visible : ViewStates.Gone);
            if (targetName == "SelectedItem" && list != null)
                return new MvxViewTargetBinding(list, typeof(object), MvxBindingMode.TwoWay,
                    value => list.SelectedItem = value,
                    report =>
                    {
                        EventHandler handler = (sender, e) => report(list.SelectedItem);
                        list.SelectedItemChanged += handler;
                        return () => list.SelectedItemChanged -= handler;
                    });
            if (targetName == "Click" && view != null)
                return ClickBinding(view);
            return null;
        }

        private static MvxTargetBinding ClickBinding(View view)
        {
            ICommand command = null;
            EventHandler canExecuteChanged = (sender, e) => view.Enabled = command.CanExecute(null);
            EventHandler click = (sender, e) =>
            {
                if (command != null && command.CanExecute(null))
                    command.Execute(null);
            };
            view.Click += click;
            return new MvxViewTargetBinding(view, typeof(ICommand), MvxBindingMode.OneWay,
                value =>
                {
                    if (command != null)
                        command.CanExecuteChanged -= canExecuteChanged;
                    command = value as ICommand;
                    if (command == null)
                        return;
                    command.CanExecuteChanged += canExecuteChanged;
                    view.Enabled = command.CanExecute(null);
                },
                report => () =>
                {
                    view.Click -= click;
                    if (command != null)
                        command.CanExecuteChanged -= canExecuteChanged;
                });
        }
    }

    /// <summary>A target set by a delegate; hook, when given, starts reporting the target's own changes and returns how to stop.</summary>
    internal class MvxViewTargetBinding : MvxTargetBinding
    {
        private readonly Type _targetType;
        private readonly MvxBindingMode _defaultMode;
        private readonly Action<object> _setValue;
        private readonly Action _unhook;

        public MvxViewTargetBinding(object target, Type targetType, MvxBindingMode defaultMode, Action<object> setValue, Func<Action<object>, Action> hook = null)
            : base(target)
        {
            _targetType = targetType;
            _defaultMode = defaultMode;
            _setValue = setValue;
            _unhook = hook == null ? null : hook(FireValueChanged);
        }

        public override Type TargetType
        {
            get { return _targetType; }
        }

        public override MvxBindingMode DefaultMode
        {
            get { return _defaultMode; }
        }

        public override void SetValue(object value)
        {
            _setValue(value);
        }

        public override void Dispose()
        {
            if (_unhook != null)
                _unhook();
        }
    }
}

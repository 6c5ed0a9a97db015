// Stands in for MvvmCross 3 data binding (portable: Cirrious.MvvmCross.Binding, .BindingContext,
// the value converter registry and the "Swiss" binding text). Written from this app's calls, not
// from MvvmCross's source.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Converters;
using Cirrious.CrossCore.Core;
using Cirrious.CrossCore.Platform;
using Cirrious.MvvmCross.Converters;

namespace Cirrious.MvvmCross.Binding
{
    /// <summary>Default leaves the choice to the target binding.</summary>
    public enum MvxBindingMode
    {
        /// <summary>
        /// MvvmCross's binding modes also include OneWayToSource. This stub lacks it, so binding
        /// text with Mode=OneWayToSource makes Enum.Parse throw.
        /// </summary>
        Default,
        OneWay,
        TwoWay,
        OneTime
    }

    /// <summary>Target property name, dotted source path on the data context, mode and converter.</summary>
    public class MvxBindingDescription
    {
        public string TargetName { get; set; }
        public string SourcePath { get; set; }
        public MvxBindingMode Mode { get; set; }
        public IMvxValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }
    }

    /// <summary>
    /// One target property as the engine sees it: SetValue writes it, FireValueChanged reports a
    /// change made on the target (the user's) so two-way bindings write it back to the source.
    /// </summary>
    public abstract class MvxTargetBinding : IDisposable
    {
        protected MvxTargetBinding(object target)
        {
            Target = target;
        }

        public object Target { get; private set; }

        public virtual Type TargetType
        {
            // Every target binding reports object here unless a subclass overrides it, whereas
            // MvvmCross's MvxTargetBinding leaves TargetType abstract. A converter's Convert
            // therefore receives typeof(object) for such targets.
            get { return typeof(object); }
        }

        public virtual MvxBindingMode DefaultMode
        {
            get { return MvxBindingMode.OneWay; }
        }

        public abstract void SetValue(object value);

        public event EventHandler<MvxValueEventArgs<object>> ValueChanged;

        protected void FireValueChanged(object newValue)
        {
            ValueChanged.Raise(this, newValue);
        }

        public virtual void Dispose()
        {
        }
    }

    /// <summary>
    /// The platform registers one to bind its widgets' own members (Text on an edit box, Click to
    /// a command); it returns null for anything it leaves to the plain property binding.
    /// </summary>
    public interface IMvxTargetBindingFactory
    {
        MvxTargetBinding CreateBinding(object target, string targetName);
    }

    /// <summary>
    /// A public property of the target; it is two-way by default when the target has a
    /// "&lt;Property&gt;Changed" event, which reports the target's changes.
    /// </summary>
    public class MvxPropertyTargetBinding : MvxTargetBinding
    {
        private readonly PropertyInfo _property;
        private readonly EventInfo _changedEvent;
        private readonly Delegate _handler;

        public MvxPropertyTargetBinding(object target, string propertyName) : base(target)
        {
            _property = MvxBindingValue.FindProperty(target.GetType(), propertyName);
            if (_property == null)
                throw new ArgumentException(target.GetType().Name + " has no property " + propertyName);
            _changedEvent = target.GetType().GetEvent(propertyName + "Changed");
            if (_changedEvent == null)
                return;
            var method = typeof(MvxPropertyTargetBinding).GetMethod("OnTargetChanged", BindingFlags.NonPublic | BindingFlags.Instance);
            _handler = Delegate.CreateDelegate(_changedEvent.EventHandlerType, this, method);
            _changedEvent.AddEventHandler(target, _handler);
        }

        public override Type TargetType
        {
            get { return _property.PropertyType; }
        }

        public override MvxBindingMode DefaultMode
        {
            get { return _changedEvent != null ? MvxBindingMode.TwoWay : MvxBindingMode.OneWay; }
        }

        public override void SetValue(object value)
        {
            _property.SetValue(Target, MvxBindingValue.ConvertTo(value, _property.PropertyType));
        }

        private void OnTargetChanged(object sender, EventArgs e)
        {
            FireValueChanged(_property.GetValue(Target));
        }

        public override void Dispose()
        {
            if (_changedEvent != null)
                _changedEvent.RemoveEventHandler(Target, _handler);
        }
    }

    internal static class MvxBindingValue
    {
        /// <summary>The most derived public property of that name, so a "new" one wins over the one it hides.</summary>
        public static PropertyInfo FindProperty(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                var property = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (property != null)
                    return property;
            }
            return null;
        }

        /// <summary>Fits a value to a property type: text both ways, numbers, enums, nullables.</summary>
        public static object ConvertTo(object value, Type type)
        {
            if (value == null)
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type.IsInstanceOfType(value))
                return value;
            if (type == typeof(string))
                return Convert.ToString(value, CultureInfo.CurrentCulture);
            var underlying = Nullable.GetUnderlyingType(type) ?? type;
            if (value is string)
                return TypeDescriptor.GetConverter(underlying).ConvertFromString(null, CultureInfo.CurrentCulture, (string)value);
            return Convert.ChangeType(value, underlying, CultureInfo.CurrentCulture);
        }
    }

    /// <summary>
    /// Follows a dotted path from a root object, listening to PropertyChanged on every object
    /// along it; an empty path means the root itself.
    /// </summary>
    internal class MvxSourcePath : IDisposable
    {
        private readonly object _root;
        private readonly string[] _names;
        private readonly bool _listen;
        private readonly List<Action> _unhooks = new List<Action>();
        private object _last;

        public MvxSourcePath(object root, string path, bool listen)
        {
            _root = root;
            _names = string.IsNullOrEmpty(path) || path == "." ? new string[0] : path.Split('.');
            _listen = listen;
        }

        public event EventHandler Changed;

        private PropertyInfo LastProperty
        {
            get { return _last == null ? null : MvxBindingValue.FindProperty(_last.GetType(), _names[_names.Length - 1]); }
        }

        public Type ValueType
        {
            get { return LastProperty != null ? LastProperty.PropertyType : typeof(object); }
        }

        /// <summary>Walks the path afresh (inside the binding's try: a getter on the way may throw), then reads it.</summary>
        public object GetValue()
        {
            Dispose();
            Walk(_listen);
            if (_names.Length == 0)
                return _root;
            return LastProperty == null ? null : LastProperty.GetValue(_last);
        }

        public void SetValue(object value)
        {
            var property = LastProperty;
            if (property != null && property.CanWrite)
                property.SetValue(_last, MvxBindingValue.ConvertTo(value, property.PropertyType));
        }

        /// <summary>Finds the object holding the last property, hooking each object on the way.</summary>
        private void Walk(bool listen)
        {
            var current = _root;
            _last = null;
            for (var i = 0; i < _names.Length && current != null; i++)
            {
                var notifying = current as INotifyPropertyChanged;
                if (listen && notifying != null)
                {
                    var name = _names[i];
                    PropertyChangedEventHandler handler = (sender, e) =>
                    {
                        if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == name)
                            Refresh();
                    };
                    notifying.PropertyChanged += handler;
                    _unhooks.Add(() => notifying.PropertyChanged -= handler);
                }
                if (i == _names.Length - 1)
                    _last = current;
                else
                {
                    var property = MvxBindingValue.FindProperty(current.GetType(), _names[i]);
                    current = property == null ? null : property.GetValue(current);
                }
            }
        }

        private void Refresh()
        {
            Changed.Raise(this);
        }

        public void Dispose()
        {
            foreach (var unhook in _unhooks)
                unhook();
            _unhooks.Clear();
        }
    }

    /// <summary>
    /// Binds one target property to a source path on the data context. Source changes reach the
    /// target through the main-thread dispatcher; TwoWay writes target changes back; OneTime sets
    /// the target once per data context. Conversion failures are traced, not thrown.
    /// </summary>
    public class MvxFullBinding : IDisposable
    {
        private readonly MvxBindingDescription _description;
        private readonly MvxTargetBinding _target;
        private readonly MvxBindingMode _mode;
        private MvxSourcePath _source;
        private bool _updatingTarget;

        public MvxFullBinding(object target, MvxBindingDescription description)
        {
            _description = description;
            IMvxTargetBindingFactory factory;
            _target = (Mvx.TryResolve(out factory) ? factory.CreateBinding(target, description.TargetName) : null)
                      ?? new MvxPropertyTargetBinding(target, description.TargetName);
            _mode = description.Mode == MvxBindingMode.Default ? _target.DefaultMode : description.Mode;
            if (_mode == MvxBindingMode.TwoWay)
                _target.ValueChanged += (sender, e) => UpdateSource(e.Value);
        }

        public object DataContext
        {
            set
            {
                if (_source != null)
                    _source.Dispose();
                _source = new MvxSourcePath(value, _description.SourcePath, _mode != MvxBindingMode.OneTime);
                _source.Changed += (sender, e) => MvxMainThread.Run(UpdateTarget);
                UpdateTarget();
            }
        }

        private void UpdateTarget()
        {
            try
            {
                _updatingTarget = true;
                var value = _source.GetValue();
                if (_description.Converter != null)
                    value = _description.Converter.Convert(value, _target.TargetType, _description.ConverterParameter, CultureInfo.CurrentUICulture);
                _target.SetValue(value);
            }
            catch (Exception e)
            {
                MvxTrace.Error("Binding {0} to {1} failed: {2}", _description.TargetName, _description.SourcePath, e.Message);
            }
            finally
            {
                _updatingTarget = false;
            }
        }

        private void UpdateSource(object value)
        {
            if (_updatingTarget || _source == null)
                return;
            try
            {
                if (_description.Converter != null)
                    value = _description.Converter.ConvertBack(value, _source.ValueType, _description.ConverterParameter, CultureInfo.CurrentUICulture);
                _source.SetValue(value);
            }
            catch (Exception e)
            {
                MvxTrace.Error("Binding {1} from {0} failed: {2}", _description.TargetName, _description.SourcePath, e.Message);
            }
        }

        public void Dispose()
        {
            if (_source != null)
                _source.Dispose();
            _target.Dispose();
        }
    }

    /// <summary>
    /// Reads binding text such as "Text Phone; Click CheckCodeCommand; Text Fare,
    /// Converter=FareName, ConverterParameter='x'; Enabled CanCheckCode, Mode=TwoWay". Converter
    /// names are looked up in the registered MvxValueConverterRegistry; a parameter of true or
    /// false becomes a bool, a quoted one its text.
    /// </summary>
    public static class MvxBindingDescriptionParser
    {
        public static IList<MvxBindingDescription> Parse(string text)
        {
            var result = new List<MvxBindingDescription>();
            foreach (var binding in Split(text, ';').Where(b => b.Length > 0))
            {
                var space = binding.IndexOfAny(new[] { ' ', '\t' });
                var description = new MvxBindingDescription { TargetName = space < 0 ? binding : binding.Substring(0, space) };
                var parts = space < 0 ? new List<string>() : Split(binding.Substring(space + 1), ',');
                foreach (var part in parts)
                {
                    var equals = part.IndexOf('=');
                    var key = equals < 0 ? null : part.Substring(0, equals).Trim();
                    var value = equals < 0 ? part : Unquote(part.Substring(equals + 1).Trim());
                    // Only Converter, ConverterParameter and Mode are read, and any other key
                    // throws FormatException. MvvmCross's Swiss syntax also accepts keys such as
                    // FallbackValue and CommandParameter, and text using them fails here.
                    if (key == null)
                        description.SourcePath = value;
                    else if (key == "Converter")
                        description.Converter = Mvx.Resolve<MvxValueConverterRegistry>().Find(value);
                    else if (key == "ConverterParameter")
                        description.ConverterParameter = value == "true" || value == "false" ? (object)(value == "true") : value;
                    else if (key == "Mode")
                        description.Mode = (MvxBindingMode)Enum.Parse(typeof(MvxBindingMode), value);
                    else
                        throw new FormatException("Unknown binding setting " + key + " in " + text);
                }
                result.Add(description);
            }
            return result;
        }

        private static string Unquote(string value)
        {
            return value.Length >= 2 && (value[0] == '\'' || value[0] == '"') && value[value.Length - 1] == value[0]
                ? value.Substring(1, value.Length - 2) : value;
        }

        /// <summary>Splits at the separator outside quotes and trims each piece.</summary>
        private static List<string> Split(string text, char separator)
        {
            var pieces = new List<string>();
            var start = 0;
            char quote = '\0';
            for (var i = 0; i <= text.Length; i++)
            {
                if (i == text.Length || text[i] == separator && quote == '\0')
                {
                    pieces.Add(text.Substring(start, i - start).Trim());
                    start = i + 1;
                }
                else if (text[i] == '\'' || text[i] == '"')
                    quote = quote == '\0' ? text[i] : quote == text[i] ? '\0' : quote;
            }
            return pieces;
        }
    }
}

namespace Cirrious.MvvmCross.Converters
{
    /// <summary>
    /// Converters by name: each non-abstract IMvxValueConverter class of an added assembly, named
    /// without its "ValueConverter" or "Converter" ending. A later assembly replaces a same name.
    /// </summary>
    public class MvxValueConverterRegistry
    {
        private readonly Dictionary<string, IMvxValueConverter> _converters = new Dictionary<string, IMvxValueConverter>();

        public void AddConverters(Assembly assembly)
        {
            foreach (var type in assembly.GetTypes().Where(t => typeof(IMvxValueConverter).IsAssignableFrom(t)
                         && !t.IsAbstract && !t.IsGenericTypeDefinition && t.GetConstructor(Type.EmptyTypes) != null))
                _converters[StripEnding(StripEnding(type.Name, "ValueConverter"), "Converter")] = (IMvxValueConverter)Activator.CreateInstance(type);
        }

        private static string StripEnding(string name, string ending)
        {
            return name.EndsWith(ending) ? name.Substring(0, name.Length - ending.Length) : name;
        }

        public IMvxValueConverter Find(string name)
        {
            IMvxValueConverter converter;
            if (!_converters.TryGetValue(name, out converter))
                throw new KeyNotFoundException("No value converter named " + name);
            return converter;
        }
    }
}

namespace Cirrious.MvvmCross.Binding.BindingContext
{
    public interface IMvxBindingContext : IMvxDataConsumer
    {
        void RegisterBinding(MvxFullBinding binding);
        void ClearAllBindings();
    }

    /// <summary>Keeps a view's bindings and points them all at its data context.</summary>
    public class MvxBindingContext : IMvxBindingContext
    {
        private readonly List<MvxFullBinding> _bindings = new List<MvxFullBinding>();
        private object _dataContext;

        public MvxBindingContext(object dataContext = null)
        {
            _dataContext = dataContext;
        }

        /// <summary>
        /// Setting the context only repoints the registered bindings. Unlike MvvmCross's
        /// MvxBindingContext, this stub has no DataContextChanged event to raise.
        /// </summary>
        public object DataContext
        {
            get { return _dataContext; }
            set
            {
                _dataContext = value;
                foreach (var binding in _bindings)
                    binding.DataContext = value;
            }
        }

        public void RegisterBinding(MvxFullBinding binding)
        {
            _bindings.Add(binding);
            binding.DataContext = _dataContext;
        }

        public void ClearAllBindings()
        {
            foreach (var binding in _bindings)
                binding.Dispose();
            _bindings.Clear();
        }
    }

    public interface IMvxBindingContextOwner
    {
        IMvxBindingContext BindingContext { get; set; }
    }

    public static class MvxBindingContextOwnerExtensions
    {
        public static MvxFluentBindingDescriptionSet<TTarget, TSource> CreateBindingSet<TTarget, TSource>(this TTarget target)
            where TTarget : class, IMvxBindingContextOwner
        {
            return new MvxFluentBindingDescriptionSet<TTarget, TSource>(target);
        }
    }

    /// <summary>Collects bindings of child targets to the owner's data context; Apply registers them.</summary>
    public class MvxFluentBindingDescriptionSet<TOwningTarget, TSource> where TOwningTarget : class, IMvxBindingContextOwner
    {
        private readonly TOwningTarget _owner;
        private readonly List<KeyValuePair<object, MvxBindingDescription>> _descriptions = new List<KeyValuePair<object, MvxBindingDescription>>();

        public MvxFluentBindingDescriptionSet(TOwningTarget owner)
        {
            _owner = owner;
        }

        public MvxFluentBindingDescription<TChildTarget, TSource> Bind<TChildTarget>(TChildTarget childTarget) where TChildTarget : class
        {
            var description = new MvxBindingDescription();
            _descriptions.Add(new KeyValuePair<object, MvxBindingDescription>(childTarget, description));
            return new MvxFluentBindingDescription<TChildTarget, TSource>(description);
        }

        public void Apply()
        {
            foreach (var pair in _descriptions)
                _owner.BindingContext.RegisterBinding(new MvxFullBinding(pair.Key, pair.Value));
            _descriptions.Clear();
        }
    }

    /// <summary>
    /// This stub offers only For, To, TwoWay and OneTime. MvvmCross's fluent description also has
    /// WithConversion and OneWay, so a converter can be given only through binding text here.
    /// </summary>
    public class MvxFluentBindingDescription<TTarget, TSource> where TTarget : class
    {
        private readonly MvxBindingDescription _description;

        public MvxFluentBindingDescription(MvxBindingDescription description)
        {
            _description = description;
        }

        public MvxFluentBindingDescription<TTarget, TSource> For(Expression<Func<TTarget, object>> targetProperty)
        {
            _description.TargetName = MvxPropertyNameExtensionMethods.MemberPath(targetProperty.Body);
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> To(Expression<Func<TSource, object>> sourceProperty)
        {
            _description.SourcePath = MvxPropertyNameExtensionMethods.MemberPath(sourceProperty.Body);
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> TwoWay()
        {
            _description.Mode = MvxBindingMode.TwoWay;
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> OneTime()
        {
            _description.Mode = MvxBindingMode.OneTime;
            return this;
        }
    }
}

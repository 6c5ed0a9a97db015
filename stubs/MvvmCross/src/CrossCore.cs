// Stands in for MvvmCross 3 Cirrious.CrossCore (portable): the Mvx IoC container and trace, event
// helpers, weak event subscription, value converters, MvxColor and plugin bootstrap actions.
// Written from this app's calls, not from MvvmCross's source.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Cirrious.CrossCore.Core;
using Cirrious.CrossCore.Platform;

namespace Cirrious.CrossCore
{
    /// <summary>
    /// The service container: singletons registered by instance or built on first Resolve, and
    /// construction of any class with its constructor parameters resolved from the container.
    /// </summary>
    public static class Mvx
    {
        private static readonly object Sync = new object();
        private static readonly Dictionary<Type, Func<object>> Registrations = new Dictionary<Type, Func<object>>();

        public static void RegisterSingleton<TInterface>(TInterface instance) where TInterface : class
        {
            lock (Sync) Registrations[typeof(TInterface)] = () => instance;
        }

        /// <summary>Each registration builds its own instance on its first Resolve.</summary>
        public static void LazyConstructAndRegisterSingleton<TInterface, TType>() where TType : class, TInterface
        {
            object made = null;
            lock (Sync) Registrations[typeof(TInterface)] = () => made ?? (made = IocConstruct(typeof(TType)));
        }

        public static T Resolve<T>() where T : class
        {
            return (T)Resolve(typeof(T));
        }

        public static object Resolve(Type type)
        {
            object result;
            if (!TryResolve(type, out result))
                throw new InvalidOperationException("Nothing is registered for " + type.FullName);
            return result;
        }

        public static bool CanResolve<T>() where T : class
        {
            lock (Sync) return Registrations.ContainsKey(typeof(T));
        }

        public static bool TryResolve<T>(out T resolved) where T : class
        {
            object result;
            var found = TryResolve(typeof(T), out result);
            resolved = (T)result;
            return found;
        }

        private static bool TryResolve(Type type, out object resolved)
        {
            // The lock is re-entrant, so a lazy singleton can resolve its own parameters.
            lock (Sync)
            {
                Func<object> factory;
                resolved = Registrations.TryGetValue(type, out factory) ? factory() : null;
                return factory != null;
            }
        }

        /// <summary>
        /// Builds the type through its public constructor with the most parameters, each resolved
        /// from the container.
        /// </summary>
        public static object IocConstruct(Type type)
        {
            var constructor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
            var arguments = constructor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray();
            try
            {
                return constructor.Invoke(arguments);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        public static T IocConstruct<T>() where T : class
        {
            return (T)IocConstruct(typeof(T));
        }

        /// <summary>Forgets every registration, so a test can start a fresh app.</summary>
        public static void ClearAll()
        {
            lock (Sync) Registrations.Clear();
        }

        public static void Trace(MvxTraceLevel level, string format, params object[] args)
        {
            IMvxTrace trace;
            if (TryResolve(out trace))
                trace.Trace(level, args == null || args.Length == 0 ? format : string.Format(format, args));
        }
    }
}

namespace Cirrious.CrossCore.Platform
{
    public enum MvxTraceLevel
    {
        Diagnostic,
        Warning,
        Error
    }

    /// <summary>Trace output; the platform registers one, and without one tracing does nothing.</summary>
    public interface IMvxTrace
    {
        void Trace(MvxTraceLevel level, string message);
    }

    public static class MvxTrace
    {
        public static void Trace(string format, params object[] args)
        {
            Mvx.Trace(MvxTraceLevel.Diagnostic, format, args);
        }

        public static void Warning(string format, params object[] args)
        {
            Mvx.Trace(MvxTraceLevel.Warning, format, args);
        }

        public static void Error(string format, params object[] args)
        {
            Mvx.Trace(MvxTraceLevel.Error, format, args);
        }
    }
}

namespace Cirrious.CrossCore.Core
{
    public class MvxValueEventArgs<T> : EventArgs
    {
        public MvxValueEventArgs(T value)
        {
            Value = value;
        }

        public T Value { get; private set; }
    }

    public static class MvxDelegateExtensionMethods
    {
        public static void Raise(this EventHandler eventHandler, object sender)
        {
            if (eventHandler != null)
                eventHandler(sender, EventArgs.Empty);
        }

        public static void Raise<T>(this EventHandler<MvxValueEventArgs<T>> eventHandler, object sender, T value)
        {
            if (eventHandler != null)
                eventHandler(sender, new MvxValueEventArgs<T>(value));
        }
    }

    public static class MvxPropertyNameExtensionMethods
    {
        public static string GetPropertyNameFromExpression<T>(this object target, Expression<Func<T>> expression)
        {
            return MemberPath(expression.Body).Split('.').Last();
        }

        /// <summary>"x => x.A.B" gives "A.B"; a boxing conversion around the body is skipped.</summary>
        internal static string MemberPath(Expression body)
        {
            var names = new List<string>();
            var unary = body as UnaryExpression;
            var member = (unary != null ? unary.Operand : body) as MemberExpression;
            for (; member != null; member = member.Expression as MemberExpression)
                names.Insert(0, member.Member.Name);
            if (names.Count == 0)
                throw new ArgumentException("Not a property expression: " + body);
            return string.Join(".", names);
        }
    }

    public interface IMvxDataConsumer
    {
        object DataContext { get; set; }
    }

    public interface IMvxDisposeSource
    {
        event EventHandler DisposeCalled;
    }

    /// <summary>
    /// Runs actions on the UI thread; the platform registers it. Work meant for the UI thread runs
    /// inline when none is registered.
    /// </summary>
    public interface IMvxMainThreadDispatcher
    {
        bool RequestMainThreadAction(Action action);
    }

    internal static class MvxMainThread
    {
        public static void Run(Action action)
        {
            IMvxMainThreadDispatcher dispatcher;
            if (Mvx.TryResolve(out dispatcher))
                dispatcher.RequestMainThreadAction(action);
            else
                action();
        }
    }
}

namespace Cirrious.CrossCore.WeakSubscription
{
    using Cirrious.CrossCore.Core;

    /// <summary>
    /// Holds the handler's target weakly: once the subscriber is collected, the next event
    /// unhooks the subscription. Dispose unhooks it at once.
    /// </summary>
    public class MvxValueEventSubscription<T> : IDisposable
    {
        private readonly WeakReference _source;
        private readonly EventInfo _eventInfo;
        private readonly WeakReference _target;
        private readonly MethodInfo _method;
        private readonly EventHandler<MvxValueEventArgs<T>> _staticHandler;
        private readonly EventHandler<MvxValueEventArgs<T>> _ownHandler;

        public MvxValueEventSubscription(object source, EventInfo eventInfo, EventHandler<MvxValueEventArgs<T>> eventHandler)
        {
            _source = new WeakReference(source);
            _eventInfo = eventInfo;
            if (eventHandler.Target == null)
                _staticHandler = eventHandler;
            else
                _target = new WeakReference(eventHandler.Target);
            _method = eventHandler.Method;
            _ownHandler = OnSourceEvent;
            eventInfo.AddEventHandler(source, _ownHandler);
        }

        private void OnSourceEvent(object sender, MvxValueEventArgs<T> e)
        {
            var handler = _staticHandler;
            if (handler == null)
            {
                var target = _target.Target;
                if (target == null)
                {
                    Dispose();
                    return;
                }
                handler = (EventHandler<MvxValueEventArgs<T>>)Delegate.CreateDelegate(typeof(EventHandler<MvxValueEventArgs<T>>), target, _method);
            }
            handler(sender, e);
        }

        public void Dispose()
        {
            var source = _source.Target;
            if (source != null)
                _eventInfo.RemoveEventHandler(source, _ownHandler);
        }
    }

    public static class MvxWeakSubscriptionExtensionMethods
    {
        public static MvxValueEventSubscription<T> WeakSubscribe<T>(this EventInfo eventInfo, object source, EventHandler<MvxValueEventArgs<T>> eventHandler)
        {
            return new MvxValueEventSubscription<T>(source, eventInfo, eventHandler);
        }
    }
}

namespace Cirrious.CrossCore.Converters
{
    public interface IMvxValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    /// <summary>A direction a converter does not override throws NotSupportedException.</summary>
    public abstract class MvxValueConverter : IMvxValueConverter
    {
        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException(GetType().Name + " does not convert");
        }

        public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException(GetType().Name + " does not convert back");
        }

        protected static T As<T>(object value)
        {
            return value == null ? default(T) : (T)value;
        }
    }

    public abstract class MvxValueConverter<TFrom> : MvxValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Convert(As<TFrom>(value), targetType, parameter, culture);
        }

        protected virtual object Convert(TFrom value, Type targetType, object parameter, CultureInfo culture)
        {
            return base.Convert(value, targetType, parameter, culture);
        }
    }

    public abstract class MvxValueConverter<TFrom, TTo> : MvxValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Convert(As<TFrom>(value), targetType, parameter, culture);
        }

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConvertBack(As<TTo>(value), targetType, parameter, culture);
        }

        protected virtual TTo Convert(TFrom value, Type targetType, object parameter, CultureInfo culture)
        {
            return (TTo)base.Convert(value, targetType, parameter, culture);
        }

        protected virtual TFrom ConvertBack(TTo value, Type targetType, object parameter, CultureInfo culture)
        {
            return (TFrom)base.ConvertBack(value, targetType, parameter, culture);
        }
    }
}

namespace Cirrious.CrossCore.UI
{
    /// <summary>
    /// Has only the per-channel constructor and the R, G, B and A properties, unlike MvvmCross's
    /// MvxColor, which can also be built from, and read back as, one packed ARGB int.
    /// </summary>
    public class MvxColor
    {
        public MvxColor(int red, int green, int blue, int alpha = 255)
        {
            R = red;
            G = green;
            B = blue;
            A = alpha;
        }

        public int R { get; private set; }
        public int G { get; private set; }
        public int B { get; private set; }
        public int A { get; private set; }
    }
}

namespace Cirrious.CrossCore.Plugins
{
    /// <summary>A plugin's portable half: loading registers the services it offers to every platform.</summary>
    public abstract class MvxPluginLoader
    {
        public virtual void EnsureLoaded()
        {
        }
    }

    /// <summary>The platform setup finds these in the app's assemblies and runs each once at start.</summary>
    public interface IMvxBootstrapAction
    {
        void Run();
    }

    public class MvxPluginBootstrapAction<TPlugin> : IMvxBootstrapAction where TPlugin : MvxPluginLoader, new()
    {
        /// <summary>
        /// Runs only the portable loader's EnsureLoaded. MvvmCross instead asks its plugin manager
        /// to load the plugin, which also loads the plugin's platform half, so this call loads
        /// nothing platform-specific.
        /// </summary>
        public virtual void Run()
        {
            new TPlugin().EnsureLoaded();
        }
    }
}

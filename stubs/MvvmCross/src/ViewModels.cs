// Stands in for MvvmCross 3 Cirrious.MvvmCross.ViewModels and .Views (portable): property change,
// view models, commands, the application and its start, and navigation through a view dispatcher
// the platform registers. Written from this app's calls, not from MvvmCross's source.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Input;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.Views;

namespace Cirrious.MvvmCross.ViewModels
{
    public interface IMvxViewModel
    {
    }

    public abstract class MvxNotifyPropertyChanged : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            RaisePropertyChanged(this.GetPropertyNameFromExpression(property));
        }

        public void RaisePropertyChanged(string whichProperty)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(whichProperty));
        }
    }

    /// <summary>What to show: the view model type and its Init values as text.</summary>
    public class MvxViewModelRequest
    {
        public MvxViewModelRequest(Type viewModelType, IDictionary<string, string> parameterValues)
        {
            ViewModelType = viewModelType;
            ParameterValues = parameterValues ?? new Dictionary<string, string>();
        }

        public Type ViewModelType { get; private set; }
        public IDictionary<string, string> ParameterValues { get; private set; }
    }

    public abstract class MvxNavigatingObject : MvxNotifyPropertyChanged
    {
        protected bool ShowViewModel<TViewModel>() where TViewModel : IMvxViewModel
        {
            return ShowViewModel(typeof(TViewModel));
        }

        /// <summary>
        /// Each public property of parameterValues travels as its text and reaches the Init
        /// parameter of the same name.
        /// </summary>
        protected bool ShowViewModel(Type viewModelType, object parameterValues = null)
        {
            var values = parameterValues == null
                ? new Dictionary<string, string>()
                : parameterValues.GetType().GetProperties().ToDictionary(p => p.Name, p => Convert.ToString(p.GetValue(parameterValues)));
            return Mvx.Resolve<IMvxViewDispatcher>().ShowViewModel(new MvxViewModelRequest(viewModelType, values));
        }
    }

    public abstract class MvxViewModel : MvxNavigatingObject, IMvxViewModel
    {
    }

    public interface IMvxViewModelLoader
    {
        IMvxViewModel LoadViewModel(MvxViewModelRequest request);
    }

    /// <summary>
    /// Builds the view model by constructor injection, then calls the public Init with the most
    /// parameters whose names all appear among the request's values (Init() when there are none),
    /// each value converted from text to the parameter's type.
    /// </summary>
    public class MvxViewModelLoader : IMvxViewModelLoader
    {
        public IMvxViewModel LoadViewModel(MvxViewModelRequest request)
        {
            var viewModel = (IMvxViewModel)Mvx.IocConstruct(request.ViewModelType);
            var values = request.ParameterValues;
            var init = viewModel.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .Where(m => m.Name == "Init" && m.GetParameters().All(p => values.ContainsKey(p.Name)))
                .OrderByDescending(m => m.GetParameters().Length)
                .FirstOrDefault();
            if (init == null)
                return viewModel;
            var arguments = init.GetParameters().Select(p => values[p.Name] == null ? null
                : TypeDescriptor.GetConverter(p.ParameterType).ConvertFromInvariantString(values[p.Name])).ToArray();
            try
            {
                init.Invoke(viewModel, arguments);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            return viewModel;
        }
    }

    public class MvxCommand : ICommand
    {
        private readonly Action _execute;

        public MvxCommand(Action execute)
        {
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            _execute();
        }
    }

    public class MvxCommand<T> : ICommand
    {
        private readonly Action<T> _execute;

        public MvxCommand(Action<T> execute)
        {
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            _execute(parameter == null ? default(T) : (T)parameter);
        }
    }

    public interface IMvxApplication
    {
        void Initialize();
    }

    /// <summary>Shows the first screen; RegisterAppStart makes it resolvable as IMvxAppStart.</summary>
    public interface IMvxAppStart
    {
        void Start(object hint = null);
    }

    public abstract class MvxApplication : IMvxApplication
    {
        public virtual void Initialize()
        {
        }

        protected void RegisterAppStart(IMvxAppStart appStart)
        {
            Mvx.RegisterSingleton(appStart);
        }
    }
}

namespace Cirrious.MvvmCross.Views
{
    using Cirrious.MvvmCross.ViewModels;

    public interface IMvxView
    {
        IMvxViewModel ViewModel { get; set; }
    }

    /// <summary>The platform's presenter: shows the screen for a request, on the UI thread.</summary>
    public interface IMvxViewDispatcher : IMvxMainThreadDispatcher
    {
        bool ShowViewModel(MvxViewModelRequest request);
    }
}

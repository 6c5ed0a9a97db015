// Stands in for MvvmCross 3 Cirrious.MvvmCross.Droid.Views: the activity adapter behind
// AddEventListeners (view model loading, top activity, bindings cleared on destroy), the splash
// screen that boots the app, and the presenter that shows a view model by starting its activity.
// Written from 002's and 008's calls, not from MvvmCross's source.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Droid.Platform;
using Cirrious.CrossCore.Droid.Views;
using Cirrious.MvvmCross.Binding.BindingContext;
using Cirrious.MvvmCross.Binding.Droid.Binders;
using Cirrious.MvvmCross.Binding.Droid.Views;
using Cirrious.MvvmCross.Droid.Platform;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.MvvmCross.Views;
using Newtonsoft.Json;

namespace Cirrious.MvvmCross.Droid.Views
{
    public interface IMvxAndroidView : IMvxView, IMvxLayoutInflater, IMvxStartActivityForResult, IMvxBindingContextOwner
    {
    }

    public static class MvxActivityViewExtensions
    {
        /// <summary>
        /// Created: the activity goes on top and, unless it already has one, gets the view model of
        /// the request its Intent carries (else of the class named as the activity plus "Model").
        /// Resumed: on top again. Destroyed: its bindings are cleared.
        /// </summary>
        public static void AddEventListeners(this IMvxEventSourceActivity eventSource)
        {
            var activity = (Activity)eventSource;
            eventSource.CreateCalled += (sender, e) =>
            {
                SetTop(activity);
                var view = eventSource as IMvxView;
                if (view == null || view.ViewModel != null)
                    return;
                var request = MvxAndroidViewPresenter.ReadRequest(activity.Intent)
                    ?? new MvxViewModelRequest(MvxAppAssemblies.FindType(MvxAppAssemblies.Of(activity.GetType().Assembly), activity.GetType().Name + "Model", typeof(IMvxViewModel)), null);
                view.ViewModel = Mvx.Resolve<IMvxViewModelLoader>().LoadViewModel(request);
            };
            eventSource.ResumeCalled += (sender, e) => SetTop(activity);
            eventSource.DestroyCalled += (sender, e) =>
            {
                var owner = eventSource as IMvxBindingContextOwner;
                if (owner != null && owner.BindingContext != null)
                    owner.BindingContext.ClearAllBindings();
                var top = Top();
                if (top != null && top.Activity == activity)
                    top.Activity = null;
            };
        }

        internal static void SetTop(Activity activity)
        {
            var top = Top();
            if (top != null)
                top.Activity = activity;
        }

        private static MvxAndroidCurrentTopActivity Top()
        {
            IMvxAndroidCurrentTopActivity top;
            return Mvx.TryResolve(out top) ? top as MvxAndroidCurrentTopActivity : null;
        }
    }

    /// <summary>
    /// The launcher's first screen: shows its layout (no bindings), boots the app's Setup with the
    /// application context, then starts the app (IMvxAppStart).
    /// </summary>
    public abstract class MvxSplashScreenActivity : Activity
    {
        private readonly int _resourceId;

        protected MvxSplashScreenActivity(int resourceId)
        {
            _resourceId = resourceId;
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            MvxLayoutReader.Install(null);
            SetContentView(_resourceId);
            MvxAndroidSetup.EnsureInitialized(ApplicationContext, GetType().Assembly);
            MvxActivityViewExtensions.SetTop(this);
            Mvx.Resolve<IMvxAppStart>().Start();
        }
    }

    /// <summary>
    /// Shows a view model by starting the activity named as the view model less "Model", with the
    /// request in the Intent; runs on the UI thread (Application.SynchronizationContext).
    /// </summary>
    public class MvxAndroidViewPresenter : IMvxViewDispatcher
    {
        public const string RequestExtra = "MvxViewModelRequest";

        private readonly IList<Assembly> _assemblies;

        public MvxAndroidViewPresenter(IList<Assembly> assemblies)
        {
            _assemblies = assemblies;
        }

        public bool ShowViewModel(MvxViewModelRequest request)
        {
            var name = request.ViewModelType.Name;
            var viewType = MvxAppAssemblies.FindType(_assemblies, name.EndsWith("Model") ? name.Substring(0, name.Length - 5) : name, typeof(Activity));
            var intent = new Intent(Application.Context, viewType);
            intent.PutExtra(RequestExtra, JsonConvert.SerializeObject(new RequestData { ViewModelType = request.ViewModelType.AssemblyQualifiedName, ParameterValues = request.ParameterValues }));
            return RequestMainThreadAction(() =>
            {
                var top = Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity;
                if (top != null)
                    top.StartActivity(intent);
                else
                    Application.Context.StartActivity(intent.AddFlags(ActivityFlags.NewTask));
            });
        }

        public bool RequestMainThreadAction(Action action)
        {
            var ui = Application.SynchronizationContext;
            if (SynchronizationContext.Current == ui)
                action();
            else
                ui.Post(_ => action(), null);
            return true;
        }

        /// <summary>The request an Intent carries, or null.</summary>
        public static MvxViewModelRequest ReadRequest(Intent intent)
        {
            var text = intent == null ? null : intent.GetStringExtra(RequestExtra);
            if (text == null)
                return null;
            var data = JsonConvert.DeserializeObject<RequestData>(text);
            return new MvxViewModelRequest(Type.GetType(data.ViewModelType, true), data.ParameterValues);
        }

        private class RequestData
        {
            public string ViewModelType { get; set; }
            public IDictionary<string, string> ParameterValues { get; set; }
        }
    }
}

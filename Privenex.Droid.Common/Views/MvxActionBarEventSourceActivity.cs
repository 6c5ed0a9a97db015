/*
 * Android support-library ActionBarActivity that exposes its lifecycle as events through
 * IMvxEventSourceActivity, so listeners such as MvvmCross can follow each lifecycle step by
 * subscribing. Each override raises its event around the call to the base method: create, resume,
 * start, restart and new-intent events fire after the base work, while pause, stop, destroy, state
 * saving, activity start and activity result events fire before it.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Cirrious.CrossCore.Core;
using Cirrious.CrossCore.Droid.Views;
using Android.Support.V7.App;

namespace Privenex.Droid.Common.Views
{
    public class MvxActionBarEventSourceActivity
        : ActionBarActivity
          , IMvxEventSourceActivity
    {
        public event EventHandler DisposeCalled;
        public event EventHandler<MvxValueEventArgs<Bundle>> CreateWillBeCalled;
        public event EventHandler<MvxValueEventArgs<Bundle>> CreateCalled;
        public event EventHandler DestroyCalled;
        public event EventHandler<MvxValueEventArgs<Intent>> NewIntentCalled;
        public event EventHandler ResumeCalled;
        public event EventHandler PauseCalled;
        public event EventHandler StartCalled;
        public event EventHandler RestartCalled;
        public event EventHandler StopCalled;
        public event EventHandler<MvxValueEventArgs<Bundle>> SaveInstanceStateCalled;
        public event EventHandler<MvxValueEventArgs<MvxStartActivityForResultParameters>> StartActivityForResultCalled;
        public event EventHandler<MvxValueEventArgs<MvxActivityResultParameters>> ActivityResultCalled;

        /// <summary>
        /// CreateWillBeCalled fires before base.OnCreate and CreateCalled after it, both carrying
        /// the same saved-state bundle, which is null on a first launch.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            CreateWillBeCalled.Raise(this, bundle);
            base.OnCreate(bundle);
            CreateCalled.Raise(this, bundle);
        }

        /// <summary>
        /// Raised before base.OnDestroy, so subscribers run while the activity has not yet been
        /// torn down.
        /// </summary>
        protected override void OnDestroy()
        {
            DestroyCalled.Raise(this);
            base.OnDestroy();
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            NewIntentCalled.Raise(this, intent);
        }

        protected override void OnResume()
        {
            base.OnResume();
            ResumeCalled.Raise(this);
        }

        protected override void OnPause()
        {
            PauseCalled.Raise(this);
            base.OnPause();
        }

        protected override void OnStart()
        {
            base.OnStart();
            StartCalled.Raise(this);
        }

        protected override void OnRestart()
        {
            base.OnRestart();
            RestartCalled.Raise(this);
        }

        protected override void OnStop()
        {
            StopCalled.Raise(this);
            base.OnStop();
        }

        /// <summary>
        /// The request is reported before the activity is started, and its result later arrives
        /// through ActivityResultCalled with the same request code.
        /// </summary>
        public override void StartActivityForResult(Intent intent, int requestCode)
        {
            StartActivityForResultCalled.Raise(this, new MvxStartActivityForResultParameters(intent, requestCode));
            base.StartActivityForResult(intent, requestCode);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            ActivityResultCalled.Raise(this, new MvxActivityResultParameters(requestCode, resultCode, data));
            base.OnActivityResult(requestCode, resultCode, data);
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            SaveInstanceStateCalled.Raise(this, outState);
            base.OnSaveInstanceState(outState);
        }

        /// <summary>
        /// DisposeCalled is raised only for explicit disposal, not on the finalizer path where
        /// disposing is false.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeCalled.Raise(this);
            }
            base.Dispose(disposing);
        }
    }
}

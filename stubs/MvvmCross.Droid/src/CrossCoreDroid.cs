// Stands in for MvvmCross 3 Cirrious.CrossCore.Droid: the lifecycle events an activity raises for
// listeners (IMvxEventSourceActivity and its parameter types) and the current top activity.
// Written from 002's and 008's calls, not from MvvmCross's source.
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Cirrious.CrossCore.Core;

namespace Cirrious.CrossCore.Droid.Views
{
    /// <summary>An activity that reports each lifecycle step, so adapters can follow it without subclassing.</summary>
    public interface IMvxEventSourceActivity : IMvxDisposeSource
    {
        event EventHandler<MvxValueEventArgs<Bundle>> CreateWillBeCalled;
        event EventHandler<MvxValueEventArgs<Bundle>> CreateCalled;
        event EventHandler DestroyCalled;
        event EventHandler<MvxValueEventArgs<Intent>> NewIntentCalled;
        event EventHandler ResumeCalled;
        event EventHandler PauseCalled;
        event EventHandler StartCalled;
        event EventHandler RestartCalled;
        event EventHandler StopCalled;
        event EventHandler<MvxValueEventArgs<Bundle>> SaveInstanceStateCalled;
        event EventHandler<MvxValueEventArgs<MvxStartActivityForResultParameters>> StartActivityForResultCalled;
        event EventHandler<MvxValueEventArgs<MvxActivityResultParameters>> ActivityResultCalled;
    }

    public interface IMvxStartActivityForResult
    {
        void MvxInternalStartActivityForResult(Intent intent, int requestCode);
    }

    public class MvxStartActivityForResultParameters
    {
        public MvxStartActivityForResultParameters(Intent intent, int requestCode)
        {
            Intent = intent;
            RequestCode = requestCode;
        }

        public Intent Intent { get; private set; }
        public int RequestCode { get; private set; }
    }

    public class MvxActivityResultParameters
    {
        public MvxActivityResultParameters(int requestCode, Result resultCode, Intent data)
        {
            RequestCode = requestCode;
            ResultCode = resultCode;
            Data = data;
        }

        public int RequestCode { get; private set; }
        public Result ResultCode { get; private set; }
        public Intent Data { get; private set; }
    }
}

namespace Cirrious.CrossCore.Droid.Platform
{
    /// <summary>The activity on top of the screen, or null before the first one is created.</summary>
    public interface IMvxAndroidCurrentTopActivity
    {
        Activity Activity { get; }
    }

    /// <summary>Kept up to date by the activities' event listeners (created or resumed: on top; destroyed: gone).</summary>
    public class MvxAndroidCurrentTopActivity : IMvxAndroidCurrentTopActivity
    {
        public Activity Activity { get; set; }
    }
}

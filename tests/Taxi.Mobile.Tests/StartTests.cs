using System;
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.Content;
using Android.Widget;
using Cirrious.CrossCore;
using Taxi.Mobile.Core.ViewModels;
using Taxi.Mobile.Droid;
using Taxi.Mobile.Droid.Views;
using Xunit;

namespace Taxi.Mobile.Tests
{
    /// <summary>
    /// The app started as the launcher starts it: SplashScreen boots Setup and the App, and
    /// AppStart opens the first screen, on the Android stand-in with its files in a fresh folder
    /// (the dispatch URL points at a loopback port where nothing answers).
    /// </summary>
    [Collection("App")]
    public class StartTests : IDisposable
    {
        private readonly string _folder = Directory.CreateTempSubdirectory().FullName;
        private readonly Launcher _launcher = new Launcher();

        public StartTests()
        {
            Mvx.ClearAll();
            Environment.SetEnvironmentVariable("TAXI_DATA_DIR", _folder);
            Environment.SetEnvironmentVariable("TAXI_DISPATCH_URL", "http://127.0.0.1:1/");
            Activity.Host = _launcher;
        }

        public void Dispose()
        {
            Activity.Host = null;
            Mvx.ClearAll();
            Environment.SetEnvironmentVariable("TAXI_DATA_DIR", null);
            Environment.SetEnvironmentVariable("TAXI_DISPATCH_URL", null);
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void StartWithoutSignedInUserShowsLoginBoundToItsViewModel()
        {
            _launcher.StartActivity(Application.Context, new Intent(Application.Context, typeof(SplashScreen)), -1);

            var login = Assert.IsType<LoginView>(_launcher.Top);
            var viewModel = Assert.IsType<LoginViewModel>(login.ViewModel);
            var phone = login.FindViewById<EditText>(Resource.Id.LoginView_Phone);
            foreach (var digit in "89110000000")
                phone.Append(digit.ToString());

            Assert.Equal("89110000000", viewModel.Phone);
            Assert.Equal("8 (911) 000-0000", phone.Text);
        }

        /// <summary>The system's part, as far as a start needs it: each started activity is created, started and resumed in turn.</summary>
        private sealed class Launcher : IActivityHost
        {
            private readonly Queue<Intent> _intents = new Queue<Intent>();
            private bool _starting;

            public Activity Top { get; private set; }

            public void StartActivity(Context source, Intent intent, int requestCode)
            {
                _intents.Enqueue(intent);
                if (_starting)
                    return;
                _starting = true;
                while (_intents.Count > 0)
                {
                    var next = _intents.Dequeue();
                    var activity = (Activity)Activator.CreateInstance(next.ComponentType);
                    activity.Intent = next;
                    Top = activity;
                    activity.PerformCreate(null);
                    activity.PerformStart();
                    activity.PerformResume();
                }
                _starting = false;
            }

            public void Finish(Activity activity)
            {
            }
        }
    }
}

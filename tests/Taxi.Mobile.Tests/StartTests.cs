using System;
using System.IO;
using AndroidHost;
using Cirrious.CrossCore;
using Taxi.Mobile.Core.ViewModels;
using Taxi.Mobile.Droid;
using Taxi.Mobile.Droid.Views;
using Xunit;

namespace Taxi.Mobile.Tests
{
    /// <summary>
    /// The app started as the launcher starts it: SplashScreen boots Setup and the App, and
    /// AppStart opens the first screen, on the phone host with its files in a fresh folder
    /// (the dispatch URL points at a loopback port where nothing answers).
    /// </summary>
    [Collection("App")]
    public class StartTests : IDisposable
    {
        private readonly string _folder = Directory.CreateTempSubdirectory().FullName;
        private readonly Phone _phone;

        public StartTests()
        {
            Mvx.ClearAll();
            Environment.SetEnvironmentVariable("TAXI_DATA_DIR", _folder);
            Environment.SetEnvironmentVariable("TAXI_DISPATCH_URL", "http://127.0.0.1:1/");
            _phone = new Phone(typeof(SplashScreen).Assembly);
        }

        public void Dispose()
        {
            _phone.Dispose();
            Mvx.ClearAll();
            Environment.SetEnvironmentVariable("TAXI_DATA_DIR", null);
            Environment.SetEnvironmentVariable("TAXI_DISPATCH_URL", null);
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void StartWithoutSignedInUserShowsLoginBoundToItsViewModel()
        {
            _phone.Launch();

            var login = Assert.IsType<LoginView>(Assert.Single(_phone.Activities));
            var viewModel = Assert.IsType<LoginViewModel>(login.ViewModel);
            _phone.Type("LoginView_Phone", "89110000000");

            Assert.Equal("89110000000", viewModel.Phone);
            Assert.Contains("LoginView_Phone = \"8 (911) 000-0000\"", _phone.Screen());
        }
    }
}

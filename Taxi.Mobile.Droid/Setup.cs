/*
 * Builds the MvvmCross application for Android: it picks the text language from the device locale
 * and runs component registration. It then copies the package version code into the environment
 * provider when that provider is the concrete EnvironmentProvider. It also adds a short namespace
 * abbreviation for layouts and supplies a debug trace.
 */
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Privenex.Common.Abstractions;
using Cirrious.CrossCore.Platform;
using Cirrious.MvvmCross.Droid.Platform;
using Taxi.Mobile.Core.Application;
using Taxi.Mobile.Droid.Implementation;

namespace Taxi.Mobile.Droid
{
    public class Setup: MvxAndroidSetup
    {        
        private const string TaxiMobileControlsNameSpace = "Taxi.Mobile.Droid.Controls";
        
        public Setup(Context applicationContext) : base(applicationContext)
        {
        }

        protected override Cirrious.MvvmCross.ViewModels.IMvxApplication CreateApp()
        {
            // The text language must be set on the app before it is returned; only codes listed in
            // SupportedLanguages pass through.
            var app = new App();

            var language = ApplicationContext.Resources.Configuration.Locale.Language;

            // A device locale of "ru" yields "ru"; "en" or any other code yields string.Empty.
            app.InitializeText(SupportedLanguages.Contains(language) ? language: string.Empty);

            // Registration runs before the IEnvironmentProvider resolve below.
            ComponentRegistrationModule.Register();

            var versionCode = ApplicationContext.PackageManager.GetPackageInfo(ApplicationContext.PackageName, 0).VersionCode;
            // The version code is assigned only when the resolved provider is the concrete
            // EnvironmentProvider type; any other implementation leaves it unset.
            if (Cirrious.CrossCore.Mvx.Resolve<IEnvironmentProvider>() is EnvironmentProvider)
            {
                ((EnvironmentProvider)Cirrious.CrossCore.Mvx.Resolve<IEnvironmentProvider>()).VersionCode = versionCode;
            }
            return app;
        }

        protected override IMvxTrace CreateDebugTrace()
        {
            return new DebugTrace();
        }

        protected override IDictionary<string, string> ViewNamespaceAbbreviations
        {
            get {
                var views = base.ViewNamespaceAbbreviations;
                // The "cc" prefix lets layout files name types from the controls namespace by the
                // short abbreviation instead of the full namespace.
                views["cc"] = TaxiMobileControlsNameSpace;
                return views; 
            }
        }

        private static readonly string[] SupportedLanguages = new[] { "ru" };
    }
}

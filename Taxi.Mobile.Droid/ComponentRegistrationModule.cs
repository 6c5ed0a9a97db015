/*
 * Registers three Android-side implementations as lazily constructed singletons in the MvvmCross
 * container: the transport service, the environment provider and the SQLite platform. With the
 * lazy form, each instance is built on its first resolve rather than during Register.
 */
using Cirrious.CrossCore;
using Cirrious.CrossCore.Platform;
using SQLite.Net.Interop;
using Taxi.Mobile.Abstractions;
using Taxi.Mobile.Velvero;
using Taxi.Mobile.Droid.Implementation;

namespace Taxi.Mobile.Droid
{
    public static class ComponentRegistrationModule
    {
        public static void Register()
        {
            Mvx.LazyConstructAndRegisterSingleton<ITransportService, VelveroTransportService>();
            Mvx.LazyConstructAndRegisterSingleton<Privenex.Common.Abstractions.IEnvironmentProvider, EnvironmentProvider>();
            Mvx.LazyConstructAndRegisterSingleton<ISQLitePlatform, SQLite.Net.Platform.XamarinAndroid.SQLitePlatformAndroid>();
        }
    }
}

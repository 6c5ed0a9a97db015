/*
 * Holds what the app's tests share: Register clears the MvvmCross container, then loads the
 * messenger plugin and registers a recording view dispatcher, a temp-folder environment and the
 * Android SQLite platform. ForgetDatabaseCheck clears Database's static IsInitialized flag through
 * reflection, Load runs the view model loader, and WaitFor polls for work done on other threads.
 * RecordingDispatcher runs main-thread actions at once on the caller's thread and records
 * navigation requests instead of showing views. TempFolder maps file calls onto a fresh temp
 * folder and always reports a connection, and SilentTransport accepts every call without ever
 * invoking its callback.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Plugins;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.MvvmCross.Views;
using Privenex.Common.Abstractions;
using Privenex.Common.Web;
using SQLite.Net.Interop;
using SQLite.Net.Platform.XamarinAndroid;
using Taxi.Mobile.Abstractions;
using Taxi.Mobile.Abstractions.Models;
using Taxi.Mobile.Abstractions.Models.Messages;
using Taxi.Mobile.Core.Repository;
using Xunit;

namespace Taxi.Mobile.Tests
{
    /// <summary>
    /// What the app's tests share: the phone's setup registrations and their test doubles.
    /// </summary>
    internal static class TestApp
    {
        /// <summary>What the phone's setup registers before App.Initialize, bar the transport.</summary>
        public static void Register(RecordingDispatcher dispatcher, TempFolder environment)
        {
            // The container is process-wide, so it is cleared first to keep registrations from an
            // earlier test from lingering.
            Mvx.ClearAll();
            new MvxPluginBootstrapAction<Cirrious.MvvmCross.Plugins.Messenger.PluginLoader>().Run();
            Mvx.RegisterSingleton<IMvxViewDispatcher>(dispatcher);
            Mvx.RegisterSingleton<IEnvironmentProvider>(environment);
            Mvx.RegisterSingleton<ISQLitePlatform>(new SQLitePlatformAndroid());
        }

        /// <summary>Makes the next Database check its file again, as after an app start (the flag is static).</summary>
        public static void ForgetDatabaseCheck()
        {
            // GetProperty returns null if the name or binding flags stop matching, and SetValue
            // then fails with a NullReferenceException.
            typeof (Database).GetProperty("IsInitialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        }

        public static T Load<T>(MvxViewModelRequest request)
        {
            // Fails the test unless the loader returns a T, and otherwise hands that instance back
            // typed.
            return Assert.IsType<T>(new MvxViewModelLoader().LoadViewModel(request));
        }

        public static void WaitFor(Func<bool> condition, int seconds = 10)
        {
            // The condition is tested before the deadline, so one that already holds returns at
            // once; otherwise it is polled every 50 ms, about 200 times for the default 10
            // seconds, before Assert fails the test.
            var end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Thread.Sleep(50);
            }
        }

        public class RecordingDispatcher : IMvxViewDispatcher
        {
            public readonly List<MvxViewModelRequest> Requests = new List<MvxViewModelRequest>();

            public bool RequestMainThreadAction(Action action)
            {
                // Runs synchronously on the calling thread, so work the app posts to the main
                // thread is done before the call returns.
                action();
                return true;
            }

            public bool ShowViewModel(MvxViewModelRequest request)
            {
                // The lock guards the list against calls from more than one thread.
                lock (Requests)
                    Requests.Add(request);
                return true;
            }
        }

        /// <summary>The device's files: a fresh temp folder stands in for the database folder.</summary>
        public class TempFolder : IEnvironmentProvider, IDisposable
        {
            /// <summary>
            /// Each instance creates its own folder when it is built, and Dispose deletes it with
            /// its contents.
            /// </summary>
            public readonly string Folder = Directory.CreateTempSubdirectory().FullName;

            public bool IsFileExists(string path) { return File.Exists(path); }
            public void DeleteFile(string path) { File.Delete(path); }
            public string CombinePath(string path1, string path2) { return Path.Combine(path1, path2); }
            public string GetDatabaseFolder() { return Folder; }
            public bool CheckInternetConnection() { return true; }
            public void Dispose() { Directory.Delete(Folder, true); }
        }

        /// <summary>A dispatch server that never answers.</summary>
        public class SilentTransport : ITransportService
        {
            /// <summary>
            /// No method invokes its callback, so code waiting on a server reply never gets one.
            /// </summary>
            public void BeginRegistration(User user, Action<AutenticationCodeInfo> callback) { }
            public void CompleteRegistration(User user, string code, Action<AuthenticationVerificationInfo> callback) { }
            public void Authentication(User user, string password, Action<AuthenticationVerificationInfo> callback) { }
            public void GetAvailableOptions(Action<ServiceOptionsInfo> callback) { }
            public void CalculateOrder(Order order, Action<OrderCalculationInfo> callback) { }
            public void GetActiveOrders(Action<ActiveOrdersInfo> callback) { }
            public void SendOrder(Order order, Action<CreateOrderInfo> callback) { }
            public void UpdateOrderStatus(Order order, bool fullInfo, Action<OrderStatusInfo> callback) { }
            public void CancelOrder(Order order, Action<OrderCancellationInfo> callback) { }
            public void GetData<TResponse>(string url, Action<DownloadHelper.Result<TResponse>> callback) where TResponse : class { }
            public void GetOrderInfo(string serviceId, Action<OrderDetailsInfo> callback) { }
        }
    }
}

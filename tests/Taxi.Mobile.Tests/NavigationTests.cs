using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Plugins;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.MvvmCross.Views;
using Newtonsoft.Json;
using Privenex.Common.Abstractions;
using Privenex.Common.Web;
using SQLite.Net.Interop;
using SQLite.Net.Platform.XamarinAndroid;
using Taxi.Mobile.Abstractions;
using Taxi.Mobile.Abstractions.Models;
using Taxi.Mobile.Abstractions.Models.Messages;
using Taxi.Mobile.Core.Application;
using Taxi.Mobile.Core.Repository;
using Taxi.Mobile.Core.ViewModels;
using Xunit;

namespace Taxi.Mobile.Tests
{
    /// <summary>
    /// The app's start and its ShowViewModel calls (nothing, a Guid, a class) as requests, each
    /// loaded the way the platform loads them: constructed by IoC, then Init with the values sent.
    /// </summary>
    [Collection("App")]
    public class NavigationTests : IDisposable
    {
        private readonly string _folder = Directory.CreateTempSubdirectory().FullName;
        private readonly RecordingDispatcher _dispatcher = new RecordingDispatcher();
        private readonly Database _database;

        public NavigationTests()
        {
            // What the phone's setup registers before App.Initialize; the server never answers.
            Mvx.ClearAll();
            new MvxPluginBootstrapAction<Cirrious.MvvmCross.Plugins.Messenger.PluginLoader>().Run();
            Mvx.RegisterSingleton<IMvxViewDispatcher>(_dispatcher);
            Mvx.RegisterSingleton<IEnvironmentProvider>(new FolderEnvironment(_folder));
            Mvx.RegisterSingleton<ISQLitePlatform>(new SQLitePlatformAndroid());
            Mvx.RegisterSingleton<ITransportService>(new SilentTransport());
            _database = new Database(Mvx.Resolve<IEnvironmentProvider>(), Mvx.Resolve<ISQLitePlatform>());
        }

        public void Dispose()
        {
            Mvx.ClearAll();
            Directory.Delete(_folder, true);
        }

        private MvxViewModelRequest StartApp()
        {
            new App().Initialize();
            Mvx.Resolve<IMvxAppStart>().Start();
            return _dispatcher.Requests.Last();
        }

        private static T Load<T>(MvxViewModelRequest request)
        {
            return Assert.IsType<T>(new MvxViewModelLoader().LoadViewModel(request));
        }

        private User SignIn()
        {
            var user = new User { Id = Guid.NewGuid(), Phone = "9110000000", IsAuthenicated = true };
            _database.InsertOrReplace(user);
            return user;
        }

        [Fact]
        public void StartWithActiveOrderOpensOrdersAndAnOrderOpensByItsGuid()
        {
            var order = new Order { OrderId = Guid.NewGuid(), OwnerId = SignIn().Id, StatusId = "1" };
            _database.InsertOrReplace(order);

            var start = StartApp();
            Assert.Equal(typeof(OrdersViewModel), start.ViewModelType);
            var orders = Load<OrdersViewModel>(start);
            Assert.Equal(order.OrderId, Assert.Single(orders.Orders).OrderId);

            orders.ShowOrderCommand.Execute(orders.Orders[0]);
            var request = _dispatcher.Requests.Last();
            Assert.Equal(typeof(OrderDetailsViewModel), request.ViewModelType);
            Assert.Equal("false", request.ParameterValues["isClass"]);
            Assert.Equal(order.OrderId, Load<OrderDetailsViewModel>(request).CurrentOrder.OrderId);
        }

        [Fact]
        public void StartWithoutActiveOrderOpensLocationWhichSendsTheOrderAsJson()
        {
            SignIn();

            var start = StartApp();
            Assert.Equal(typeof(LocationViewModel), start.ViewModelType);
            var location = Load<LocationViewModel>(start);

            location.SelectAddressToCommand.Execute(null);
            var request = _dispatcher.Requests.Last();
            Assert.Equal(typeof(SelectAddressViewModel), request.ViewModelType);
            Assert.Equal("true", request.ParameterValues["isClass"]);
            Assert.Equal(1, JsonConvert.DeserializeObject<Order>(request.ParameterValues["data"]).EditAddressIndex);
            Assert.Same(location.To, Load<SelectAddressViewModel>(request).SelectedAddress);
        }

        private class RecordingDispatcher : IMvxViewDispatcher
        {
            public readonly List<MvxViewModelRequest> Requests = new List<MvxViewModelRequest>();

            public bool RequestMainThreadAction(Action action)
            {
                action();
                return true;
            }

            public bool ShowViewModel(MvxViewModelRequest request)
            {
                Requests.Add(request);
                return true;
            }
        }

        private class FolderEnvironment : IEnvironmentProvider
        {
            private readonly string _folder;

            public FolderEnvironment(string folder)
            {
                _folder = folder;
            }

            public bool IsFileExists(string path) { return File.Exists(path); }
            public void DeleteFile(string path) { File.Delete(path); }
            public string CompinePath(string path1, string path2) { return Path.Combine(path1, path2); }
            public string GetDatabaseFolder() { return _folder; }
            public bool CheckInternetConnection() { return true; }
        }

        private class SilentTransport : ITransportService
        {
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

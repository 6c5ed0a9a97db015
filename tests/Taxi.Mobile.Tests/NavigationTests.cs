/*
 * Checks where the app starts and what each navigation sends. The app starts on OrdersViewModel
 * with an active stored order and on LocationViewModel without one. Each navigation is captured as
 * an MvxViewModelRequest, and its parameters are checked: isClass, a Guid, or the order serialised
 * to JSON under "data". Rows are written straight into the app's database in the shared temp
 * folder before the app starts.
 */
using System;
using System.Linq;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using Newtonsoft.Json;
using SQLite.Net.Interop;
using Taxi.Mobile.Abstractions;
using Taxi.Mobile.Abstractions.Models;
using Taxi.Mobile.Core.Application;
using Taxi.Mobile.Core.Repository;
using Taxi.Mobile.Core.ViewModels;
using Xunit;
using static Taxi.Mobile.Tests.TestApp;

namespace Taxi.Mobile.Tests
{
    /// <summary>
    /// The app's start and its ShowViewModel calls (nothing, a Guid, a class) as requests, each
    /// loaded the way the platform loads them: constructed by IoC, then Init with the values sent.
    /// </summary>
    [Collection("App")]
    public class NavigationTests : IDisposable
    {
        private readonly TempFolder _environment = new TempFolder();
        private readonly RecordingDispatcher _dispatcher = new RecordingDispatcher();
        private readonly Database _database;

        public NavigationTests()
        {
            // What the phone's setup registers before App.Initialize; the server never answers.
            TestApp.Register(_dispatcher, _environment);
            Mvx.RegisterSingleton<ITransportService>(new SilentTransport());
            // Register must run first, because the database is opened with the ISQLitePlatform it
            // registers. It uses the same folder the app reads at start.
            _database = new Database(_environment, Mvx.Resolve<ISQLitePlatform>());
        }

        public void Dispose()
        {
            Mvx.ClearAll();
            _environment.Dispose();
        }

        /// <summary>
        /// The app start chooses the first view model from what is stored. The last recorded
        /// request is that choice.
        /// </summary>
        private MvxViewModelRequest StartApp()
        {
            new App().Initialize();
            Mvx.Resolve<IMvxAppStart>().Start();
            return _dispatcher.Requests.Last();
        }

        private User SignIn()
        {
            // A stored user flagged IsAuthenicated is what lets the start skip login.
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
            // Opening an order passes its Guid, not a class, and the loaded details view model
            // looks the order up from it.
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
            // Index 1 selects To for editing, where GeocodingTests uses 0 for From.
            Assert.Equal(1, JsonConvert.DeserializeObject<Order>(request.ParameterValues["data"]).EditAddressIndex);
            // Assert.Same shows the loaded view model edits location's own To instance, not a copy
            // rebuilt from the JSON.
            Assert.Same(location.To, Load<SelectAddressViewModel>(request).SelectedAddress);
        }
    }
}

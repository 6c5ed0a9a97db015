using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Localization;
using Cirrious.MvvmCross.Plugins.Messenger;
using Cirrious.MvvmCross.ViewModels;
using Privenex.Mvx.Common.Messages;
using TaxiDispatch;
using Taxi.Mobile.Abstractions;
using Taxi.Mobile.Abstractions.Models;
using Taxi.Mobile.Abstractions.Models.Messages;
using Taxi.Mobile.Core.Application;
using Taxi.Mobile.Core.Services.Authentication;
using Taxi.Mobile.Core.ViewModels;
using Taxi.Mobile.Velvero;
using Xunit;
using static Taxi.Mobile.Tests.TestApp;

namespace Taxi.Mobile.Tests
{
    /// <summary>
    /// The app's services and view models, joined as the app joins them, against the dispatch
    /// server stand-in started here on a free loopback port (TAXI_DISPATCH_URL points at it).
    /// </summary>
    [Collection("App")]
    public class DispatchTests : IDisposable
    {
        /// <summary>
        /// Holds the files the app writes during one test; it is disposed last in Dispose, after
        /// the server is stopped.
        /// </summary>
        private readonly TempFolder _environment = new TempFolder();
        /// <summary>
        /// Collects everything the dispatch server writes out; CodeSentTo and the log regexes in
        /// the tests read it back.
        /// </summary>
        private readonly LogWriter _log = new LogWriter();
        /// <summary>
        /// Records each navigation request the view models make, so tests can wait for a screen or
        /// load the view model of the last request.
        /// </summary>
        private readonly RecordingDispatcher _dispatcher = new RecordingDispatcher();
        /// <summary>
        /// Stays null until StartApp runs, so Dispose checks it before stopping; a failure while
        /// the server is being built leaves it unset.
        /// </summary>
        private DispatchServer _server;

        public void Dispose()
        {
            // Clears the static container first, so the next test's StartApp registers its own
            // services instead of reusing this test's singletons.
            Mvx.ClearAll();
            if (_server != null)
                _server.Stop();
            // Removes the address so that a later test cannot reach this test's stopped server
            // through it.
            Environment.SetEnvironmentVariable("TAXI_DISPATCH_URL", null);
            _environment.Dispose();
        }

        /// <summary>
        /// The server with a car coming after driverDelay seconds and each later stage a minute on,
        /// then what the phone's setup registers and App.Initialize (which asks for the services).
        /// </summary>
        private void StartApp(double driverDelay = 60)
        {
            // Port 0 lets the system choose a free port, and Url reports the address actually
            // bound. With the default delay of 60 s no car arrives within most tests; the order
            // summary test passes 0.5 s so a driver is assigned while it polls.
            _server = new DispatchServer(0, _log, TimeSpan.FromSeconds(driverDelay), TimeSpan.FromMinutes(1));
            _server.Start();
            // Set before the app registers and asks for its services, so anything that reads the
            // variable while it is being built finds this server.
            Environment.SetEnvironmentVariable("TAXI_DISPATCH_URL", _server.Url);

            TestApp.Register(_dispatcher, _environment);
            Mvx.RegisterSingleton<IMvxTextProvider>(new KeyTexts());
            Mvx.LazyConstructAndRegisterSingleton<ITransportService, VelveroTransportService>();
            new App().Initialize();
        }

        /// <summary>
        /// Runs the action and returns the first T published after it.
        /// </summary>
        private static T Published<T>(Action action) where T : MvxMessage
        {
            var received = new TaskCompletionSource<T>();
            // Subscribing before the action runs means a message published synchronously inside
            // the action is still caught. TrySetResult keeps only the first message and ignores
            // later ones instead of throwing.
            var token = Mvx.Resolve<IMvxMessenger>().Subscribe<T>(x => received.TrySetResult(x));
            action();
            // Waits at most ten seconds, and the assertion message names the missing message type.
            Assert.True(received.Task.Wait(TimeSpan.FromSeconds(10)), typeof(T).Name + " not published");
            // The messenger keeps a subscription only while its token is referenced, so the token
            // is held until the wait is over.
            GC.KeepAlive(token);
            return received.Task.Result;
        }

        /// <summary>
        /// The last code the server wrote out as an SMS to the phone.
        /// </summary>
        private string CodeSentTo(string phone)
        {
            // Regex.Escape is needed because the leading "+" of a phone is a regex quantifier.
            // Last() picks the newest code, so after a second request the fresh code wins. For
            // example, a log line "SMS to +79001112233: code 4821" yields "4821".
            return Regex.Matches(_log.ToString(), "SMS to " + Regex.Escape(phone) + @": code (\d+)").Last().Groups[1].Value;
        }

        private User SignIn(string phone)
        {
            var authentication = Mvx.Resolve<IAuthenticationService>();
            // Requests a code over the messenger flow, then signs in with the code the server
            // logged for the same phone.
            Assert.True(Published<AutenticationCodeInfo>(() => authentication.GetCodeAsync(phone, "Анна")).IsSuccessful);
            authentication.SetActiveUser(new User { Phone = phone, Name = "Анна", Code = CodeSentTo(phone) });
            return Mvx.Resolve<IUserService>().GetCurrentUser();
        }

        private static Order NewOrder()
        {
            var order = Mvx.Resolve<IOrderService>().Current;
            // Fills in the service's current order. The same object is returned, so a caller can
            // still change it or send it.
            order.ChangeAddress(x =>
                {
                    x.From.Name = "Невский проспект";
                    x.From.HouseNumber = "28";
                    x.From.Latitude = 59.9357;
                    x.From.Longitude = 30.3259;
                    x.To.Name = "Московский проспект";
                    x.To.HouseNumber = "220";
                    x.To.Latitude = 59.8490;
                    x.To.Longitude = 30.3210;
                });
            return order;
        }

        [Fact]
        public void RegistrationSendsCodeToNewAndKnownPhoneAndSignsInWithIt()
        {
            StartApp();
            // A null parameter set becomes an empty dictionary in the request's constructor.
            var registration = Load<RegistrationViewModel>(new MvxViewModelRequest(typeof(RegistrationViewModel), null));
            registration.Name = "Анна";
            registration.Phone = "+7 (900) 111-22-33";

            // The first request for this phone is answered as a new registration.
            var fresh = Published<AutenticationCodeInfo>(() => registration.GetCodeCommand.Execute(null));
            Assert.True(fresh.IsSuccessful);
            Assert.Equal("Код подтверждения отправлен в SMS", fresh.Message);

            // A known phone is told so, and the transport asks for a new code instead.
            var known = Published<AutenticationCodeInfo>(() => registration.GetCodeCommand.Execute(null));
            Assert.True(known.IsSuccessful);
            Assert.Equal("Новый код отправлен в SMS", known.Message);

            // The phone was typed with spaces, brackets and dashes, but the code is looked up
            // under the digits-only form, the form the stored user is also asserted to have.
            registration.Code = CodeSentTo("+79001112233");
            Assert.True(Published<AuthenticationVerificationInfo>(() => registration.CheckCodeCommand.Execute(null)).IsSuccessful);
            // A successful check moves the app on to the location screen; the navigation happens
            // asynchronously, so the test waits for the recorded request.
            WaitFor(() => _dispatcher.Requests.Any(x => x.ViewModelType == typeof(LocationViewModel)));
            var user = Mvx.Resolve<IUserService>().GetCurrentUser();
            Assert.Equal("+79001112233", user.Phone);
            Assert.Equal("Анна", user.Name);
            Assert.True(user.IsAuthenicated);

            // Checked again as typed, the phone finds its stored user, so signing out signs it out.
            Assert.True(Published<AuthenticationVerificationInfo>(() => registration.CheckCodeCommand.Execute(null)).IsSuccessful);
            Mvx.Resolve<IAuthenticationService>().Logout();
            Assert.False(Mvx.Resolve<IUserService>().GetCurrentUser().IsAuthenicated);

            // The screen left, the phone is registered again with a new code: only the new screen
            // signs in and moves on, and the next request carries the new code.
            registration.OnDeactivated();
            var again = Load<RegistrationViewModel>(new MvxViewModelRequest(typeof(RegistrationViewModel), null));
            again.Name = "Анна";
            again.Phone = "+7 (900) 111-22-33";
            Assert.True(Published<AutenticationCodeInfo>(() => again.GetCodeCommand.Execute(null)).IsSuccessful);
            again.Code = CodeSentTo("+79001112233");
            // The request count is taken before the check, so exactly one new navigation
            // afterwards shows the deactivated first screen did not also move on.
            var shown = _dispatcher.Requests.Count;
            Assert.True(Published<AuthenticationVerificationInfo>(() => again.CheckCodeCommand.Execute(null)).IsSuccessful);
            Assert.Single(_dispatcher.Requests.Skip(shown));
            // The order calculation goes through the server after the new sign-in, so its success
            // shows the new code was accepted.
            Assert.True(Published<OrderCalculationInfo>(() => Mvx.Resolve<IOrderService>().CalculateOrder(NewOrder())).IsSuccessful);
        }

        [Fact]
        public void LoginRejectsWrongCodeAndAcceptsTheCodeSent()
        {
            StartApp();
            Assert.True(Published<AutenticationCodeInfo>(() => Mvx.Resolve<IAuthenticationService>().GetCodeAsync("+79002223344", "Олег")).IsSuccessful);
            var login = Load<LoginViewModel>(new MvxViewModelRequest(typeof(LoginViewModel), null));
            login.Phone = "+79002223344";

            // Appending a digit makes the code wrong while keeping it numeric.
            login.Code = CodeSentTo("+79002223344") + "0";
            var unauthorized = false;
            // A plain flag records the unauthorized message, because Published only waits for the
            // verification result; the token is kept alive at the end of the test.
            var token = Mvx.Resolve<IMvxMessenger>().Subscribe<UnauthorizedAccessMessage>(x => unauthorized = true);
            var wrong = Published<AuthenticationVerificationInfo>(() => login.CheckCodeCommand.Execute(null));
            Assert.False(wrong.IsSuccessful);
            Assert.Contains("Неправильный пароль", wrong.Message);
            Assert.True(unauthorized);
            // A rejected code leaves no current user at all, rather than an unauthenticated one.
            Assert.Null(Mvx.Resolve<IUserService>().GetCurrentUser());

            login.Code = CodeSentTo("+79002223344");
            Assert.True(Published<AuthenticationVerificationInfo>(() => login.CheckCodeCommand.Execute(null)).IsSuccessful);
            WaitFor(() => _dispatcher.Requests.Any(x => x.ViewModelType == typeof(LocationViewModel)));
            Assert.True(Mvx.Resolve<IUserService>().GetCurrentUser().IsAuthenicated);
            GC.KeepAlive(token);
        }

        [Fact]
        public void ServicesFromServerAreStoredAndOfferedAsOrderOptions()
        {
            StartApp();
            var repository = Mvx.Resolve<IRepository>();
            // The provider and its specs arrive from the server only after startup, so the test
            // waits until the repository holds them.
            WaitFor(() => repository.GetProvider() != null);

            var specs = repository.GetProvider().Specs;
            // The keys are sorted first, so the comparison does not depend on the order the server
            // sent them in.
            Assert.Equal(new[] { "animal", "baggage", "child_seat", "conditioner", "nonsmoking" }, specs.Select(x => x.Key).OrderBy(x => x));
            Assert.Equal(150m, specs.Single(x => x.Key == "child_seat").CostValue);
            var options = Mvx.Resolve<IOrderService>().Create().Options;
            Assert.Equal("Детское кресло", options.Single(x => x.Key == "child_seat").Name);
        }

        [Fact]
        public void OrderSummaryGetsFaresAndSendsOrderWhichTheListRefreshesWithItsCar()
        {
            // A half-second driver delay lets the car be assigned during the order list's polling.
            StartApp(driverDelay: 0.5);
            SignIn("+79003334455");
            Assert.Equal(typeof(LocationViewModel), Mvx.Resolve<INavigationService>().GetNextStep());
            NewOrder();
            var summary = Load<CreateOrderViewModel>(new MvxViewModelRequest(typeof(CreateOrderViewModel), null));

            // OnActivated is passed as the action, so the calculation it starts is the one whose
            // message is awaited.
            Published<OrderCalculationInfo>(summary.OnActivated);
            WaitFor(() => summary.HaveFares);
            Assert.Equal(new[] { "1", "2", "3" }, summary.Fares.Select(x => x.Name));
            // The fares must come back in strictly rising price order: fare 1 below fare 2, and
            // fare 2 below fare 3.
            Assert.True(summary.Fares[0].Price < summary.Fares[1].Price && summary.Fares[1].Price < summary.Fares[2].Price);
            // Nothing chosen yet, so the server's default class is selected.
            Assert.Equal("1", summary.SelectedFare.Name);
            summary.SelectedFare = summary.Fares[1];

            var created = Published<CreateOrderInfo>(() => summary.CreateOrderCommand.Execute(null));
            Assert.True(created.IsSuccessful);
            // "class 2" in the server's log line confirms the fare chosen by hand was the one
            // sent, not the default.
            Assert.Matches(@"order \d+ from \+79003334455: Невский проспект 28 -> Московский проспект 220 at .*, class 2", _log.ToString());

            var orders = Load<OrdersViewModel>(new MvxViewModelRequest(typeof(OrdersViewModel), null));
            // Assert.Single both checks there is one order and returns it for the checks that
            // follow.
            var order = Assert.Single(orders.Orders);
            Assert.Equal(created.Order.ServiceId, order.ServiceId);
            // The list asks the server again every 10 s while an order is active.
            WaitFor(() => order.StatusId == "1" && order.Driver != null, 15);
            Assert.Equal("а123вс", order.Driver.Number);
            Assert.Equal("Renault Logan", order.Driver.CarModel);
            Assert.Equal("белый", order.Driver.CarColor);
            Assert.InRange(order.Driver.Latitude, 59.93, 59.96);

            // The summary left behind keeps its order's fare and total through a shorter second
            // order's fares and confirmation.
            summary.OnDeactivated();
            // The total is taken before the second order, so any later overwrite of the first
            // order's price would show as a mismatch.
            var total = order.TotalPrice;
            var second = Load<CreateOrderViewModel>(new MvxViewModelRequest(typeof(CreateOrderViewModel), null));
            // Moving the destination latitude from 59.8490 to 59.9424 puts it about 0.007° from
            // the pickup instead of about 0.087°, making the second trip the shorter one.
            NewOrder().ChangeAddress(x => x.To.Latitude = 59.9424);
            Published<OrderCalculationInfo>(second.OnActivated);
            Assert.True(Published<CreateOrderInfo>(() => second.CreateOrderCommand.Execute(null)).IsSuccessful);
            Assert.Equal(total, order.TotalPrice);
            // The check is repeated against storage, so both the object on screen and the stored
            // row must keep the first total.
            Assert.Equal(total, Mvx.Resolve<IRepository>().GetOrders(order.OwnerId).Single(x => x.ServiceId == order.ServiceId).TotalPrice);
        }

        [Fact]
        public void WaitingOrderIsCancelledOnceAndThenReadsCancelled()
        {
            StartApp();
            SignIn("+79004445566");
            Assert.Equal(typeof(LocationViewModel), Mvx.Resolve<INavigationService>().GetNextStep());
            var order = NewOrder();
            Assert.True(Published<CreateOrderInfo>(() => Mvx.Resolve<IOrderService>().Send(order)).IsSuccessful);
            var orders = Load<OrdersViewModel>(new MvxViewModelRequest(typeof(OrdersViewModel), null));
            // Choosing the order records a navigation request; the details view model is then
            // built from that last request.
            orders.ShowOrderCommand.Execute(orders.Orders.Single());
            var details = Load<OrderDetailsViewModel>(_dispatcher.Requests.Last());
            Assert.True(details.CanCancel);

            var cancelled = Published<OrderCancellationInfo>(() => details.CancelOrderCommand.Execute(null));
            Assert.True(cancelled.IsSuccessful);
            Assert.Equal("Заказ отменен", cancelled.Message);
            // A second cancel of the same order must fail with the server's refusal message.
            var again = Published<OrderCancellationInfo>(() => details.CancelOrderCommand.Execute(null));
            Assert.False(again.IsSuccessful);
            Assert.Equal("Заказ уже нельзя отменить", again.Message);

            var status = new TaskCompletionSource<OrderStatusInfo>();
            // The status is read straight from the transport, without the list, to see what the
            // server now reports for the order.
            Mvx.Resolve<ITransportService>().UpdateOrderStatus(order, false, x => status.SetResult(x));
            Assert.True(status.Task.Wait(TimeSpan.FromSeconds(10)));
            Assert.Equal("5", Assert.Single(status.Task.Result.Orders).StatusId);
        }

        [Fact]
        public void ActiveOrderTheServerDoesNotKnowIsDroppedFromStorage()
        {
            StartApp();
            var user = SignIn("+79005556677");
            var repository = Mvx.Resolve<IRepository>();
            // The service id 99999 was never sent to the server, so the server has no such order.
            repository.InsertOrReplace(new Order { OrderId = Guid.NewGuid(), OwnerId = user.Id, ServiceId = "99999", StatusId = "0" });

            var orders = Load<OrdersViewModel>(new MvxViewModelRequest(typeof(OrdersViewModel), null));

            // The stored order is listed at once, before the server's answer arrives.
            Assert.Equal("99999", Assert.Single(orders.Orders).ServiceId);
            // The removal happens after the server's answer, so the test waits for storage to
            // empty.
            WaitFor(() => repository.GetOrders(user.Id).Length == 0);
        }

        [Fact]
        public void OrdersTheServerAnswersWithAreListedAndPolledByOneLoop()
        {
            StartApp();
            SignIn("+79006667788");
            // Both orders are sent through the transport directly, each awaited before the next,
            // so the server holds two orders for the phone.
            for (var i = 0; i < 2; i++)
            {
                var sent = new TaskCompletionSource<CreateOrderInfo>();
                Mvx.Resolve<ITransportService>().SendOrder(NewOrder(), x => sent.SetResult(x));
                Assert.True(sent.Task.Wait(TimeSpan.FromSeconds(10)) && sent.Task.Result.IsSuccessful);
            }

            var orders = Load<OrdersViewModel>(new MvxViewModelRequest(typeof(OrdersViewModel), null));
            WaitFor(() => orders.Orders.Count == 2);

            // One request on loading, then one every 10 s however many orders the answer added.
            Func<int> requests = () => Regex.Matches(_log.ToString(), @"active_order \+79006667788").Count;
            WaitFor(() => requests() > 1, 15);
            // After the first poll, an extra second gives any second, per-order poll time to land
            // before the count is checked.
            System.Threading.Thread.Sleep(1000);
            // Two requests means one on loading plus one poll; a loop per order would have made
            // three or more.
            Assert.Equal(2, requests());
        }

        /// <summary>
        /// Texts read back as their keys.
        /// </summary>
        private class KeyTexts : IMvxTextProvider
        {
            /// <summary>
            /// Each text reads back as its key name, so no resource lookup is needed.
            /// </summary>
            public string GetText(string namespaceKey, string typeKey, string name) { return name; }
        }

        /// <summary>
        /// The server's output, readable while its drivers write to it.
        /// </summary>
        private class LogWriter : TextWriter
        {
            private readonly StringBuilder _text = new StringBuilder();

            public override Encoding Encoding { get { return Encoding.UTF8; } }

            /// <summary>
            /// TextWriter's other Write overloads end up in this per-character Write, so the lock
            /// covers every write from the server's threads.
            /// </summary>
            public override void Write(char value)
            {
                lock (_text)
                    _text.Append(value);
            }

            public override string ToString()
            {
                // Taken under the same lock, so a reader gets a consistent snapshot while writers
                // are active.
                lock (_text)
                    return _text.ToString();
            }
        }
    }
}

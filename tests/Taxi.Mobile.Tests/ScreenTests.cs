using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using AndroidHost;
using Cirrious.CrossCore;
using Geocoder;
using TaxiDispatch;
using Taxi.Mobile.Abstractions;
using Taxi.Mobile.Core.Application;
using Taxi.Mobile.Droid;
using Taxi.Mobile.Droid.Views;
using Xunit;

namespace Taxi.Mobile.Tests
{
    /// <summary>
    /// The dispatch server (a car takes an order after 4 s, then a stage each second) and the geocoder,
    /// started once for the screen tests on free loopback ports; the server's log holds the SMS codes.
    /// </summary>
    public class ScreenServers : IDisposable
    {
        private readonly StringWriter _log = new StringWriter();
        private readonly TextWriter _syncLog;
        private readonly GeocoderServer _geocoder;

        public ScreenServers()
        {
            _syncLog = TextWriter.Synchronized(_log);
            Dispatch = new DispatchServer(0, _syncLog, TimeSpan.FromSeconds(4), TimeSpan.FromSeconds(1));
            Dispatch.Start();
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            GeocoderUrl = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/1.x/";
            _geocoder = new GeocoderServer(((IPEndPoint)listener.LocalEndpoint).Port);
            listener.Stop();
            _geocoder.Start();
        }

        public DispatchServer Dispatch { get; private set; }
        public string GeocoderUrl { get; private set; }

        public string Log
        {
            get { lock (_syncLog) return _log.ToString(); }
        }

        /// <summary>The codes the server has sent to the phone so far.</summary>
        public MatchCollection Codes(string phone)
        {
            return Regex.Matches(Log, "SMS to " + phone + ": code (\\d+)");
        }

        /// <summary>The code the server sent to the phone as its number-th, once it has.</summary>
        public string Code(string phone, int number = 1)
        {
            TestApp.WaitFor(() => Codes(phone).Count >= number);
            return Codes(phone)[number - 1].Groups[1].Value;
        }

        public void Dispose()
        {
            Dispatch.Stop();
            _geocoder.Stop();
        }
    }

    /// <summary>
    /// Each screen-level job done as a user does it, on the phone host (stubs/AndroidHost) against the
    /// stand-in servers, with the phone's files in a fresh folder.
    /// </summary>
    [Collection("App")]
    public class ScreenTests : IClassFixture<ScreenServers>, IDisposable
    {
        private static int _phones;
        private readonly ScreenServers _servers;
        private string _folder;
        private Phone _phone;

        public ScreenTests(ScreenServers servers)
        {
            _servers = servers;
            Environment.SetEnvironmentVariable("TAXI_DISPATCH_URL", servers.Dispatch.Url);
            Environment.SetEnvironmentVariable("TAXI_GEOCODER_URL", servers.GeocoderUrl);
            NewPhone();
        }

        public void Dispose()
        {
            Stop();
            Mvx.ClearAll();
            foreach (var name in new[] { "TAXI_DISPATCH_URL", "TAXI_GEOCODER_URL", "TAXI_DATA_DIR" })
                Environment.SetEnvironmentVariable(name, null);
            Delete(_folder);
        }

        /// <summary>A server answer still on its way (the services list) may write the database meanwhile.</summary>
        private static void Delete(string folder)
        {
            for (var i = 0; ; i++)
                try
                {
                    Directory.Delete(folder, true);
                    return;
                }
                catch (IOException) when (i < 10)
                {
                    Thread.Sleep(100);
                }
        }

        /// <summary>Another phone, with no files yet, and the app launched on it.</summary>
        private void NewPhone()
        {
            Stop();
            if (_folder != null)
                Delete(_folder);
            _folder = Directory.CreateTempSubdirectory().FullName;
            Environment.SetEnvironmentVariable("TAXI_DATA_DIR", _folder);
            Start();
        }

        /// <summary>Switches the phone on (again) and launches the app; the draft order is static, so it goes too.</summary>
        private void Start()
        {
            Stop();
            Mvx.ClearAll();
            typeof(App).Assembly.GetType("Taxi.Mobile.Core.Services.OrderService").GetField("_order", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            _phone = new Phone(typeof(SplashScreen).Assembly);
            _phone.Launch();
            // The services list is stored from a worker thread; a draft order made before it has no options.
            Assert.True(_phone.WaitFor(() => Mvx.Resolve<IRepository>().GetProvider() != null), "no services stored");
        }

        /// <summary>Switches the phone off once the work on its way has run, so none of it lands on the next phone.</summary>
        private void Stop()
        {
            if (_phone == null)
                return;
            _phone.Settle();
            _phone.Dispose();
            _phone = null;
        }

        private void See(string text, double seconds = 10)
        {
            Assert.True(_phone.WaitFor(() => _phone.Screen().Contains(text), seconds), "no " + text + " on\n" + _phone.Screen());
        }

        /// <summary>Taps the button once it is enabled.</summary>
        private void Press(string text)
        {
            Assert.True(_phone.WaitFor(() => _phone.Screen().Contains("<" + text + ">") && !_phone.Screen().Contains("<" + text + "> (disabled)")), text + " stays disabled");
            _phone.Tap(text);
        }

        private void Tap(string nameOrText, string then)
        {
            _phone.Tap(nameOrText);
            See(then);
        }

        /// <summary>Registers a new phone number from the login screen and returns it, on Location.</summary>
        private string Register(string phone = null)
        {
            phone = phone ?? "8911" + (++_phones).ToString("0000000");
            Tap("Регистрация", "WelcomeView");
            _phone.Tap("Я принимаю правила сервиса");
            Tap("Продолжить", "RegistrationView");
            _phone.Type("EditText", "Иван");
            _phone.Type("LoginView_Phone", phone);
            var number = _servers.Codes(phone).Count + 1;
            _phone.Tap("Получить код");
            _phone.Type("LoginView_Password", _servers.Code(phone, number));
            Tap("Подтвердить", "LocationView");
            return phone;
        }

        /// <summary>From by a long press on the map, To by voice, then on to the order summary with its fares.</summary>
        private void Route()
        {
            _phone.LongPressMap(59.93565, 30.32575);
            See("item 0: Россия, Санкт-Петербург, Невский проспект, 28");
            _phone.ChooseItem(0);
            See("item 0: Отсюда");
            _phone.ChooseItem(0);
            See("TextView2 \"Невский проспект 28\"");
            _phone.Tap("Button2");
            Assert.Contains("[recogniser listening", _phone.Screen());
            _phone.Speak("Литейный проспект 24");
            See("TextView4 \"Литейный проспект 24");
            Press("Далее");
            See("Бизнес");
        }

        private void SendOrder()
        {
            Register();
            Route();
            Press("Заказать");
            See("Заказ принят");
            _phone.PressOk();
            See("OrdersView");
        }

        [Fact]
        public void StartWithSignedInUserOpensLocationAndTheSplashScreenIsNotKept()
        {
            Register();

            Start();

            See("== LocationView: Маршрут");
            Assert.IsType<LocationView>(Assert.Single(_phone.Activities));
            _phone.Back();
            Assert.Empty(_phone.Activities);
        }

        [Fact]
        public void WelcomeShowsTheRulesInTheBrowserAndGoesOnOnceTheyAreAccepted()
        {
            Tap("Регистрация", "WelcomeView");
            Assert.Contains("Button <Продолжить> (disabled)", _phone.Screen());

            _phone.Tap("Правила сервиса");
            Assert.Equal("http://prinoza.ru/#!/rules", Assert.Single(_phone.WebPages));
            _phone.Tap("Я принимаю правила сервиса");
            Tap("Продолжить", "RegistrationView");

            // Welcome and Registration keep no history: back returns to Login.
            _phone.Back();
            Assert.IsType<LoginView>(Assert.Single(_phone.Activities));
        }

        [Fact]
        public void RegistrationVerifiesTheCodeAndAKnownPhoneGetsANewOne()
        {
            var phone = Register();
            Assert.Contains("register " + phone, _servers.Log);

            _phone.ChooseMenu("Выход");
            Register(phone);
            Assert.Contains("recover " + phone, _servers.Log);
        }

        [Fact]
        public void LoginChecksTheCodeWithTheServer()
        {
            var phone = Register();
            NewPhone();
            See("LoginView");
            // Registration opened and left: the login screen still takes the server's answer.
            Tap("Регистрация", "WelcomeView");
            _phone.Back();
            See("== LoginView");

            _phone.Type("LoginView_Phone", phone);
            _phone.Type("LoginView_Password", "1");
            _phone.Tap("Войти");
            See("message_text \"Неправильный пароль или номер телефона\"");
            _phone.Type("LoginView_Password", _servers.Code(phone));
            Tap("Войти", "LocationView");
        }

        [Fact]
        public void LocationTakesFromByMapLongPressAndToByVoice()
        {
            Register();
            Assert.Contains("Button3 <Далее> (disabled)", _phone.Screen());
            // Back on the recogniser gives no data.
            _phone.Tap("Button2");
            _phone.Back();
            Assert.DoesNotContain("[recogniser listening", _phone.Screen());

            Route();

            Assert.IsType<CreateOrderView>(_phone.Top);
            _phone.Back();
            See("marker pin_A Невский проспект 28 at 59.9356,30.3257");
            Assert.Contains("marker pin_B Литейный проспект 24 at 59.9424,30.3482", _phone.Screen());
        }

        [Fact]
        public void SelectAddressSuggestsStreetsAndSavesTheHouseAndEntrance()
        {
            Register();
            Tap("TextView2", "SelectAddressView");

            _phone.Type("SuggestionsView_Address", "Нев");
            See("0: Невский проспект, Санкт-Петербург, Россия | Санкт-Петербург | Улица");
            _phone.Tap("Невский проспект");
            See("SuggestionsView_House = \"\" (focus)");
            _phone.Type("SuggestionsView_House", "28");
            _phone.PickItem("list2", 2);
            Tap("Сохранить", "LocationView");

            See("TextView2 \"Невский проспект 28, подъезд 3\"");
            Assert.Contains("marker pin_A Невский проспект 28, подъезд 3 at 59.9356,30.3257", _phone.Screen());
            // The check's progress message is gone from the address screen left behind.
            _phone.Back();
            See("== SelectAddressView");
            Assert.DoesNotContain("message_text", _phone.Screen());
        }

        [Fact]
        public void OrderSummaryTakesAFareOptionsAndATimeAndSendsTheOrder()
        {
            Register();
            Route();
            _phone.PickItem("list", 1);
            See("TextView14 \"190\"");

            Tap("Дополнительно", "OrderOptionsView");
            _phone.Tap("Детское кресло");
            See("[x] | Детское кресло");
            Tap("Готово", "TextView14 \"340\"");
            Tap("Дополнительно", "[x] | Детское кресло");
            Tap("Готово", "TextView14 \"340\"");
            Tap("TextView7", "OrderDateTimeView");
            _phone.Tap("Ко времени");
            // West of UTC the sixth day ahead can still be picked.
            var zone = Environment.GetEnvironmentVariable("TZ");
            Environment.SetEnvironmentVariable("TZ", "America/New_York");
            TimeZoneInfo.ClearCachedData();
            try
            {
                _phone.Tap("Выбрать дату");
                _phone.PickDate(DateTime.Today.AddDays(6));
                _phone.Tap("Выбрать дату");
                See("[DatePickerDialog]  " + DateTime.Today.AddDays(6).ToString("yyyy-MM-dd"));
                _phone.Back();
            }
            finally
            {
                Environment.SetEnvironmentVariable("TZ", zone);
                TimeZoneInfo.ClearCachedData();
            }
            _phone.Tap("Выбрать дату");
            var day = DateTime.Today.AddDays(2);
            _phone.PickDate(day);
            _phone.Tap("Выбрать время");
            _phone.PickTime(14, 30);
            Tap("Готово", "CreateOrderView");
            _phone.Type("EditText", "у шлагбаума");
            Press("Заказать");

            See("Заказ принят");
            Assert.Contains(day.ToString("yyyy-MM-dd") + " 14:30, class 2, 340 rub", _servers.Log);
            _phone.PressOk();
            See("OrdersView");
        }

        [Fact]
        public void OrdersAreStoredAndTheirDetailsFollowTheServer()
        {
            SendOrder();
            See("Невский проспект 28 | Литейный проспект 24 |");

            // With an active order stored the app starts on the list; the server's car shows within a refresh.
            Start();
            See("== OrdersView");
            _phone.PickItem("list", 0);
            See("RoadNumber \"", 20);
            Assert.Matches("marker map_pin_green .* (Renault Logan|Kia Rio|Skoda Octavia|Hyundai Solaris)", _phone.Screen());
        }

        [Fact]
        public void OrderDetailsShowTheRouteAndCancelTheOrder()
        {
            SendOrder();
            _phone.PickItem("list", 0);
            See("OrderDetailsView");
            Assert.Contains("marker map_pin_red Невский проспект 28", _phone.Screen());
            Assert.Contains("marker map_pin_blue Литейный проспект 24", _phone.Screen());

            _phone.Tap("Отменить заказ");

            See("message_text \"Заказ отменен\"");
            Assert.Contains("(cancelled by the client)", _servers.Log);
        }

        [Fact]
        public void AlarmAgreementOnceAcceptedOpensTheAlarmScreen()
        {
            // Nothing in the app navigates here: the alarm screen is opened by name and asks for the agreement first.
            _phone.Open("AlarmView");
            See("== AlarmAgreementView");
            Assert.Contains("Button <Продолжить> (disabled)", _phone.Screen());
            // Left without accepting, no alarm screen stays behind; accepted, neither screen piles up.
            _phone.Back();
            Assert.IsType<LoginView>(Assert.Single(_phone.Activities));
            _phone.Open("AlarmView");

            _phone.Tap("Я принимаю условия");
            Tap("Продолжить", "== AlarmView");
            Assert.Equal(new[] { typeof(LoginView), typeof(AlarmView) }, _phone.Activities.Select(x => x.GetType()));

            _phone.Open("AlarmView");
            Assert.IsType<AlarmView>(_phone.Top);
            Assert.Contains("Button3 <Вызвать ГБР>", _phone.Screen());
        }

        [Fact]
        public void MenuGoesToOrdersAndLocationAndLogoutStaysSignedOut()
        {
            Register();
            Assert.Equal(new[] { "Мои заказы", "Выход" }, _phone.Menu());

            _phone.ChooseMenu("Мои заказы");
            See("OrdersView");
            _phone.ChooseMenu("Новый заказ");
            See("LocationView");
            _phone.ChooseMenu("Выход");
            See("LoginView");

            Start();
            See("== LoginView");
        }
    }
}

// Stands in for the taxi company's dispatch API: an HTTP server on 127.0.0.1 taking the form the
// app's transport posts (sender_key, company_key, function, client_phone, password = MD5 hex of the
// last code sent, plus each function's fields) and answering JSON in the shape the app reads.
// Accounts (codes) and orders live in memory and, when a file is given, are kept in it: read at the
// start and written when they change. The codes that would go out by SMS are written to the log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Unicode;
using System.Threading;
using System.Threading.Tasks;

namespace TaxiDispatch
{
    public class DispatchServer
    {
        private const string AlreadyRegistered = "Пользователь с таким номером телефона уже зарегистрирован!";
        private const string WrongPassword = "Неправильный пароль или номер телефона";
        private const string OrderNotFound = "Данные по заказу не найдены!";

        private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.Create(UnicodeRanges.All) };
        private static readonly JsonSerializerOptions FileOptions = new JsonSerializerOptions(JsonOptions) { IncludeFields = true };

        /// <summary>
        /// The company's services (order options): key, name, price.
        /// </summary>
        private static readonly (string Key, string Name, decimal Price)[] Services =
            {
                ("baggage", "Багаж", 50m),
                ("animal", "Перевозка животного", 100m),
                ("child_seat", "Детское кресло", 150m),
                ("conditioner", "Кондиционер", 30m),
                ("nonsmoking", "Некурящий водитель", 0m)
            };

        /// <summary>
        /// Fare classes: the id is what the app shows and sends back as the fare name.
        /// </summary>
        private static readonly (string Id, decimal Start, decimal PerKm)[] Classes =
            {
                ("1", 100m, 15m),
                ("2", 150m, 20m),
                ("3", 300m, 35m)
            };

        private const int DefaultClass = 1;

        private readonly object _sync = new object();
        private readonly Dictionary<string, string> _codes = new Dictionary<string, string>();
        private readonly Dictionary<string, DispatchOrder> _orders = new Dictionary<string, DispatchOrder>();
        private readonly Random _random = new Random();
        private readonly TextWriter _log;
        private readonly Drivers _drivers;
        private readonly string _file;
        private string _saved;
        private HttpListener _listener;
        private Timer _timer;
        // Taken from the start time, so no run hands out a number an earlier run gave.
        private long _nextOrderId = DateTimeOffset.UtcNow.ToUnixTimeSeconds();

        public int Port { get; private set; }

        public string Url { get { return "http://127.0.0.1:" + Port + "/api/"; } }

        public DispatchServer(int port, TextWriter log)
            : this(port, log, TimeSpan.FromSeconds(30), TimeSpan.FromSeconds(15))
        {
        }

        /// <summary>
        /// Port 0 picks a free loopback port. A car takes an order after driverDelay; from then on
        /// the order moves on one stage each statusStep. With a file, the accounts and orders are kept in it.
        /// </summary>
        public DispatchServer(int port, TextWriter log, TimeSpan driverDelay, TimeSpan statusStep, string file = null)
        {
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Port = port;
            _log = TextWriter.Synchronized(log);
            _drivers = new Drivers(_log, driverDelay, statusStep);
            _file = file;
            if (_file == null || !File.Exists(_file))
                return;
            DispatchState state = JsonSerializer.Deserialize<DispatchState>(File.ReadAllText(_file), FileOptions);
            foreach (KeyValuePair<string, string> account in state.Codes)
                _codes.Add(account.Key, account.Value);
            foreach (DispatchOrder order in state.Orders)
                _orders.Add(order.Id, order);
        }

        /// <summary>
        /// Writes the accounts and orders to the file, when there is one and they changed since the last write.
        /// </summary>
        private void Save()
        {
            if (_file == null)
                return;
            string text = JsonSerializer.Serialize(new DispatchState { Codes = _codes, Orders = _orders.Values.ToList() }, FileOptions);
            if (text == _saved)
                return;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_file)));
            File.WriteAllText(_file + ".tmp", text);
            File.Move(_file + ".tmp", _file, true);
            _saved = text;
        }

        public void Start()
        {
            _listener = new HttpListener();
            _listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
            _listener.Start();
            _timer = new Timer(x => { lock (_sync) if (_drivers.Step(_orders.Values, DateTime.Now)) Save(); }, null, 50, 50);
            Task.Run(Listen);
        }

        public void Stop()
        {
            _timer.Dispose();
            _listener.Close();
        }

        private async Task Listen()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                _ = Task.Run(() => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            try
            {
                if (!context.Request.Url.AbsolutePath.StartsWith("/api", StringComparison.Ordinal))
                {
                    context.Response.StatusCode = 404;
                    return;
                }
                string body;
                using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    body = reader.ReadToEnd();
                Dictionary<string, string> form = ParseForm(body + "&" + context.Request.Url.Query.TrimStart('?'));
                object answer;
                lock (_sync)
                {
                    answer = Answer(form);
                    Save();
                }
                byte[] bytes = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(answer, JsonOptions));
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            catch (Exception e)
            {
                _log.WriteLine("request failed: " + e.Message);
                context.Response.StatusCode = 500;
            }
            finally
            {
                context.Response.Close();
            }
        }

        private static Dictionary<string, string> ParseForm(string text)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int equals = pair.IndexOf('=');
                string key = WebUtility.UrlDecode(equals < 0 ? pair : pair.Substring(0, equals));
                form[key] = equals < 0 ? string.Empty : WebUtility.UrlDecode(pair.Substring(equals + 1));
            }
            return form;
        }

        private static string Get(Dictionary<string, string> form, string key)
        {
            string value;
            return form.TryGetValue(key, out value) ? value : string.Empty;
        }

        private static object Error(string text)
        {
            return new { Error = text };
        }

        private object Answer(Dictionary<string, string> form)
        {
            string function = Get(form, "function");
            string phone = Get(form, "client_phone");
            _log.WriteLine("{0} {1}", function, phone);
            if (Get(form, "sender_key") == string.Empty || Get(form, "company_key") == string.Empty)
                return Error("Не указан ключ отправителя или компании");

            switch (function)
            {
                case "register":
                    if (phone == string.Empty)
                        return Error("Не указан номер телефона");
                    if (_codes.ContainsKey(phone))
                        return Error(AlreadyRegistered);
                    SendCode(phone);
                    return new { Message = "Код подтверждения отправлен в SMS" };
                case "recover":
                    if (!_codes.ContainsKey(phone))
                        return Error("Пользователь с таким номером телефона не найден!");
                    SendCode(phone);
                    return new { Message = "Новый код отправлен в SMS" };
                case "get_services":
                    return new { Services = Services.Select(x => new { x.Key, x.Name, x.Price }) };
            }

            string code;
            if (!_codes.TryGetValue(phone, out code) || !string.Equals(Get(form, "password"), Md5(code), StringComparison.OrdinalIgnoreCase))
                return Error(WrongPassword);

            DispatchOrder order;
            switch (function)
            {
                case "calc_price":
                    return CalculatePrice(ReadPoints(form));
                case "new_order":
                    return NewOrder(phone, form);
                case "active_order":
                    return new { Orders = _orders.Values.Where(x => x.Phone == phone && !x.IsFinal).Select(x => ToJson(x, true)).ToArray() };
                case "order_info":
                    if (!_orders.TryGetValue(Get(form, "order_id"), out order) || order.Phone != phone)
                        return Error(OrderNotFound);
                    return ToJson(order, Get(form, "type") == "1");
                case "cancel_order":
                    if (!_orders.TryGetValue(Get(form, "order_id"), out order) || order.Phone != phone)
                        return Error(OrderNotFound);
                    if (order.Status != Status.Waiting)
                        return Error("Заказ уже нельзя отменить");
                    order.Status = Status.Cancelled;
                    _log.WriteLine("order {0}: status {1} (cancelled by the client)", order.Id, order.Status);
                    return new { Message = "Заказ отменен" };
                default:
                    return Error("Неизвестная функция: " + function);
            }
        }

        private void SendCode(string phone)
        {
            string code = _random.Next(1000, 10000).ToString(CultureInfo.InvariantCulture);
            _codes[phone] = code;
            _log.WriteLine("SMS to {0}: code {1}", phone, code);
        }

        private static string Md5(string code)
        {
            return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(code)));
        }

        /// <summary>
        /// Reads points[i][street|house|lat|lon] for i = 0, 1, ... as long as a point has coordinates.
        /// </summary>
        private static List<Point> ReadPoints(Dictionary<string, string> form)
        {
            List<Point> points = new List<Point>();
            for (int i = 0; form.ContainsKey("points[" + i + "][lat]"); i++)
            {
                string prefix = "points[" + i + "]";
                string street = Get(form, prefix + "[street]");
                string house = Get(form, prefix + "[house]");
                double lat, lon;
                double.TryParse(Get(form, prefix + "[lat]"), NumberStyles.Float, CultureInfo.InvariantCulture, out lat);
                double.TryParse(Get(form, prefix + "[lon]"), NumberStyles.Float, CultureInfo.InvariantCulture, out lon);
                points.Add(new Point { Street = house == string.Empty ? street : street + " " + house, Lat = lat, Lon = lon });
            }
            return points;
        }

        /// <summary>
        /// Route length in km: straight lines between the points, times 1.3 for the streets.
        /// </summary>
        private static decimal RouteLength(List<Point> points)
        {
            double km = 0;
            for (int i = 1; i < points.Count; i++)
            {
                double lat1 = points[i - 1].Lat * Math.PI / 180, lat2 = points[i].Lat * Math.PI / 180;
                double dLat = lat2 - lat1, dLon = (points[i].Lon - points[i - 1].Lon) * Math.PI / 180;
                double a = Math.Pow(Math.Sin(dLat / 2), 2) + Math.Cos(lat1) * Math.Cos(lat2) * Math.Pow(Math.Sin(dLon / 2), 2);
                km += 2 * 6371 * Math.Asin(Math.Sqrt(a));
            }
            return Math.Round((decimal)(km * 1.3), 1);
        }

        /// <summary>
        /// Class price for the route, rounded up to 10.
        /// </summary>
        private static int ClassPrice(string classId, decimal distance)
        {
            var fare = Classes.First(x => x.Id == classId);
            return (int)Math.Ceiling((fare.Start + fare.PerKm * distance) / 10) * 10;
        }

        private static object CalculatePrice(List<Point> points)
        {
            if (points.Count < 2)
                return Error("Не указан маршрут");
            decimal distance = RouteLength(points);
            return new
                {
                    Distance = distance,
                    // Minutes at 25 km/h through the city, plus 5 to board.
                    Time = (int)Math.Ceiling(distance / 25m * 60m) + 5,
                    default_class = DefaultClass,
                    price = Classes.ToDictionary(x => x.Id, x => ClassPrice(x.Id, distance))
                };
        }

        private object NewOrder(string phone, Dictionary<string, string> form)
        {
            List<Point> points = ReadPoints(form);
            if (points.Count < 2)
                return Error("Не указан маршрут");
            DateTime time = DateTime.Now;
            if (Get(form, "urgent") != "1" && !DateTime.TryParseExact(Get(form, "start_time"), "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out time))
                return Error("Не указано время подачи");
            string classId = Classes.Any(x => x.Id == Get(form, "class")) ? Get(form, "class") : DefaultClass.ToString(CultureInfo.InvariantCulture);
            List<string> services = Get(form, "services").Split(',').Where(x => Services.Any(s => s.Key == x)).ToList();

            DispatchOrder order = new DispatchOrder
                {
                    Id = (_nextOrderId++).ToString(CultureInfo.InvariantCulture),
                    Phone = phone,
                    Time = time,
                    Class = classId,
                    Comment = Get(form, "comment"),
                    Cashless = Get(form, "cashless") == "1",
                    Points = points,
                    Services = services,
                    Price = ClassPrice(classId, RouteLength(points)) + services.Sum(x => Services.First(s => s.Key == x).Price)
                };
            _orders.Add(order.Id, order);
            _log.WriteLine("order {0} from {1}: {2} -> {3} at {4:yyyy-MM-dd HH:mm}, class {5}, {6} rub{7}", order.Id, phone,
                points.First().Street, points.Last().Street, time, classId, order.Price, order.Cashless ? ", cashless" : string.Empty);
            return new { order_id = order.Id };
        }

        /// <summary>
        /// "order" holds id, status, price and time; the full form adds points, services and car.
        /// </summary>
        private static object ToJson(DispatchOrder order, bool full)
        {
            var details = new { order.Id, order.Status, order.Price, Time = order.Time.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture) };
            if (!full)
                return new { order = details };
            return new
                {
                    order = details,
                    Points = order.Points.Select(x => new { x.Street, x.Lat, x.Lon }),
                    Services = order.Services.Select(x => Services.First(s => s.Key == x)).Select(x => new { x.Key, x.Name, x.Price }),
                    Car = order.Car == null ? null : new { order.Car.Lat, order.Car.Lon, car_number = order.Car.Number, car_name = order.Car.Model, car_color = order.Car.Color }
                };
        }
    }
}

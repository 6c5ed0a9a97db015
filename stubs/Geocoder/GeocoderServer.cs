// Stands in for the Yandex geocoder HTTP API (geocode-maps.yandex.ru/1.x/): the JSON answer shape the
// client reads (response.GeoObjectCollection.featureMember[].GeoObject), forward search by text and
// reverse search by "lon,lat", over a small address list of its own (addresses.csv).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Web;

namespace Geocoder
{
	/// <summary>One place of the list: a locality, a street (at the middle of its houses) or a house.</summary>
	public class Toponym
	{
		public string Kind, Locality, Street, House;
		public double Lon, Lat;
		public string[] Words;

		public string Name
		{
			get { return Kind == "house" ? Street + ", " + House : Kind == "street" ? Street : Locality; }
		}
	}

	public class GeocoderServer
	{
		private const string Country = "Россия";
		private const double ReverseRadius = 500; // metres around the point for houses and streets
		private static readonly Regex HouseRe = new Regex(@"^\d+[а-я]?(/\d+[а-я]?)?(к\d+)?$");
		private static readonly Regex PointRe = new Regex(@"^\s*(-?\d+(?:\.\d+)?)\s*,\s*(-?\d+(?:\.\d+)?)\s*$");
		private static readonly JsonSerializerOptions Json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		private readonly HttpListener _listener = new HttpListener();
		private readonly List<Toponym> _places = new List<Toponym>();

		public GeocoderServer(int port, string dataFile = null)
		{
			Load(dataFile ?? Path.Combine(AppContext.BaseDirectory, "addresses.csv"));
			_listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		}

		public void Start()
		{
			_listener.Start();
			Task.Run(Serve);
		}

		public void Stop()
		{
			_listener.Stop();
		}

		private void Load(string file)
		{
			// Columns: locality;street;house;lon;lat. A row without a street is the locality itself.
			var houses = new List<Toponym>();
			foreach (var line in File.ReadAllLines(file).Where(l => l.Length > 0 && !l.StartsWith("#") && !l.StartsWith("locality;")))
			{
				var c = line.Split(';');
				var place = new Toponym
				{
					Kind = c[1].Length == 0 ? "locality" : "house", Locality = c[0], Street = c[1], House = c[2],
					Lon = double.Parse(c[3], CultureInfo.InvariantCulture), Lat = double.Parse(c[4], CultureInfo.InvariantCulture)
				};
				place.Words = Tokenize(place.Kind == "locality" ? place.Locality : place.Street);
				(place.Kind == "locality" ? _places : houses).Add(place);
			}
			foreach (var street in houses.GroupBy(h => h.Locality + ";" + h.Street))
			{
				var first = street.First();
				_places.Add(new Toponym { Kind = "street", Locality = first.Locality, Street = first.Street, Words = first.Words,
					Lon = street.Average(h => h.Lon), Lat = street.Average(h => h.Lat) });
			}
			_places.AddRange(houses);
		}

		private async Task Serve()
		{
			while (_listener.IsListening)
			{
				HttpListenerContext context;
				try { context = await _listener.GetContextAsync(); }
				catch (Exception) { return; } // stopped
				try { Answer(context); }
				catch (Exception) { context.Response.Abort(); }
			}
		}

		private void Answer(HttpListenerContext context)
		{
			var query = HttpUtility.ParseQueryString(context.Request.Url.Query);
			string geocode = query["geocode"];
			object body;
			int results;
			if (string.IsNullOrWhiteSpace(geocode))
			{
				context.Response.StatusCode = 400;
				body = new { statusCode = 400, error = "Bad Request", message = "Missing geocode parameter" };
			}
			else
			{
				// The skip parameter is never read, so results always start from the first match;
				// the Yandex geocoder uses skip to page past that many results.
				if (!int.TryParse(query["results"], out results) || results <= 0)
					results = 10;
				var found = Search(geocode, query["kind"]);
				body = new
				{
					response = new
					{
						GeoObjectCollection = new
						{
							metaDataProperty = new { GeocoderResponseMetaData = new { request = geocode, found = found.Count.ToString(), results = results.ToString() } },
							featureMember = found.Take(results).Select(p => new { GeoObject = ToGeoObject(p.Item1, p.Item2) }).ToArray()
						}
					}
				};
			}
			// The apikey, format and lang parameters are never read, so this stub always answers
			// in JSON and checks no key. The Yandex geocoder requires an apikey and answers in XML
			// unless format=json is given.
			var bytes = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(body, Json));
			// A pooled keep-alive connection was at times reset as the client reused it: one connection per request.
			context.Response.KeepAlive = false;
			context.Response.ContentType = "application/json; charset=utf-8";
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}

		/// <summary>The places found with their precision, best first.</summary>
		private List<Tuple<Toponym, string>> Search(string geocode, string kind)
		{
			var point = PointRe.Match(geocode);
			// Coordinates are always read here as lon,lat, and the sco parameter is ignored.
			// Without a kind, only houses are sought, whereas the Yandex geocoder then also
			// returns the street, locality and larger areas around the point.
			if (point.Success)
				return Reverse(double.Parse(point.Groups[1].Value, CultureInfo.InvariantCulture),
					double.Parse(point.Groups[2].Value, CultureInfo.InvariantCulture), kind ?? "house");

			// Country and full city names only narrow the search, an entrance ("подъезд 2") not at all;
			// what is left names a street (and house).
			var localities = _places.Where(p => p.Kind == "locality").ToList();
			var tokens = Tokenize(Regex.Replace(geocode, @"подъезд\s*\S+", " ", RegexOptions.IgnoreCase)).Where(t => t != "д" && t != "дом").ToList();
			bool cityGiven = tokens.RemoveAll(t => t == Country.ToLowerInvariant() || localities.Any(l => l.Words.Contains(t))) > 0;
			string house = tokens.Count > 1 && HouseRe.IsMatch(tokens[tokens.Count - 1]) ? tokens[tokens.Count - 1] : null;
			if (house != null)
				tokens.RemoveAt(tokens.Count - 1);
			if (tokens.Count == 0)
				return cityGiven ? localities.Select(l => Tuple.Create(l, "other")).ToList() : new List<Tuple<Toponym, string>>();

			var matches = _places.Where(p => p.Kind != "house" && tokens.All(t => p.Words.Any(w => w.StartsWith(t))))
				.OrderBy(p => p.Kind == "locality" ? 0 : p.Words[0].StartsWith(tokens[0]) ? 1 : 2).ToList();
			if (house == null)
				return matches.Select(p => Tuple.Create(p, p.Kind == "street" ? "street" : "other")).ToList();

			// "street, house": the house itself where the list has it, else the street (as the real service does).
			var result = new List<Tuple<Toponym, string>>();
			foreach (var street in matches.Where(p => p.Kind == "street"))
			{
				var exact = _places.Where(p => p.Kind == "house" && p.Street == street.Street && p.Locality == street.Locality
					&& string.Equals(p.House, house, StringComparison.OrdinalIgnoreCase)).ToList();
				result.AddRange(exact.Count > 0 ? exact.Select(p => Tuple.Create(p, "exact")) : new[] { Tuple.Create(street, "street") });
			}
			return result.OrderBy(r => r.Item2 == "exact" ? 0 : 1).ToList();
		}

		private List<Tuple<Toponym, string>> Reverse(double lon, double lat, string kind)
		{
			// Nearest first; houses and streets only within a short walk, the locality within 50 km.
			return _places.Where(p => p.Kind == kind)
				.Select(p => new { p, d = Distance(lon, lat, p.Lon, p.Lat) })
				.Where(x => x.d <= (kind == "locality" ? 50000 : ReverseRadius))
				.OrderBy(x => x.d)
				.Select(x => Tuple.Create(x.p, x.d < 30 ? "exact" : "near")).ToList();
		}

		private static object ToGeoObject(Toponym p, string precision)
		{
			var components = new List<object> { new { kind = "country", name = Country }, new { kind = "province", name = p.Locality }, new { kind = "locality", name = p.Locality } };
			if (p.Kind != "locality")
				components.Add(new { kind = "street", name = p.Street });
			if (p.Kind == "house")
				components.Add(new { kind = "house", name = p.House });
			string text = Country + ", " + (p.Kind == "locality" ? p.Locality : p.Locality + ", " + p.Name);
			return new
			{
				metaDataProperty = new
				{
					GeocoderMetaData = new
					{
						kind = p.Kind, text, precision,
						Address = new { country_code = "RU", formatted = text, Components = components }
					}
				},
				name = p.Name,
				description = p.Kind == "locality" ? Country : p.Locality + ", " + Country,
				Point = new { pos = string.Format(CultureInfo.InvariantCulture, "{0:0.######} {1:0.######}", p.Lon, p.Lat) }
			};
		}

		private static string[] Tokenize(string text)
		{
			return Regex.Split(text.ToLowerInvariant().Replace('ё', 'е'), @"[^\p{L}\p{N}/-]+")
				.Select(t => t.Trim('-')).Where(t => t.Length > 0).ToArray();
		}

		private static double Distance(double lon1, double lat1, double lon2, double lat2)
		{
			double dx = (lon2 - lon1) * Math.Cos((lat1 + lat2) / 2 * Math.PI / 180), dy = lat2 - lat1;
			return Math.Sqrt(dx * dx + dy * dy) * 111195;
		}
	}
}

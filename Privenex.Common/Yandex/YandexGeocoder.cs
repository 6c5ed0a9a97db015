/*
 * Sends blocking GET requests to the Yandex geocoder and flattens each found GeoObject into a
 * YandexGeoObject. Geocode builds the query URL, fetches the JSON through one shared HttpClient,
 * and hands each featureMember to Parse, which reads the metadata, the address components and the
 * point. Component looks up one address part, and ToGeocode formats coordinates for reverse
 * queries. Any failure, whether in the request or in reading the JSON, gives an empty array
 * instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using Privenex.Common.Web;

namespace Privenex.Common.Yandex
{
    /// <summary>
    /// One object of a Yandex geocoder answer: its kind (house, street, locality...), names, address
    /// parts and point.
    /// </summary>
    internal class YandexGeoObject
    {
        public string Kind { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Text { get; set; }
        public string Locality { get; set; }
        public string Street { get; set; }
        public string House { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    /// <summary>
    /// Requests to the Yandex geocoder HTTP API (JSON). The base URL is the public one unless the
    /// TAXI_GEOCODER_URL environment variable names another.
    /// </summary>
    internal static class YandexGeocoder
    {
        public const string UrlVariable = "TAXI_GEOCODER_URL";
        private const string DefaultUrl = "https://geocode-maps.yandex.ru/1.x/";
        /// <summary>
        /// One client serves every call, from any thread.
        /// </summary>
        private static readonly HttpClient Client = new HttpClient();

        /// <summary>
        /// Forward geocoding of a text, or reverse geocoding of "lon,lat" with a kind. Blocks; a
        /// failed request is logged and gives an empty array.
        /// </summary>
        public static YandexGeoObject[] Geocode(string geocode, int results, string kind = null)
        {
            // The variable is read on every call, so changing it takes effect on the next request.
            var baseUrl = Environment.GetEnvironmentVariable(UrlVariable);
            if (string.IsNullOrEmpty(baseUrl))
            {
                baseUrl = DefaultUrl;
            }

            // A base URL that already carries a query string gets "&" instead of "?". Only the
            // geocode text is escaped; kind is appended as given.
            var url = baseUrl + (baseUrl.Contains("?") ? "&" : "?") + "format=json&results=" + results
                      + "&geocode=" + Uri.EscapeDataString(geocode) + (kind == null ? string.Empty : "&kind=" + kind);
            try
            {
                // Waiting on Result blocks the calling thread, which is why callers run this on a
                // worker thread.
                var text = Client.GetStringAsync(url).Result;
                using (var document = JsonDocument.Parse(text))
                {
                    // ToArray runs inside the using, so every object is read before the document
                    // is disposed.
                    return document.RootElement.GetProperty("response").GetProperty("GeoObjectCollection")
                        .GetProperty("featureMember").EnumerateArray()
                        .Select(m => Parse(m.GetProperty("GeoObject"))).ToArray();
                }
            }
            catch (Exception e)
            {
                // With no log set, the failure is dropped silently.
                if (DownloadHelper.Log != null)
                {
                    DownloadHelper.Log.Error("GET {0} failed: {1}", url, e.Message);
                }

                return new YandexGeoObject[0];
            }
        }

        /// <summary>
        /// The reverse geocoding request text: longitude first, as the API expects.
        /// </summary>
        public static string ToGeocode(double latitude, double longitude)
        {
            // The invariant culture keeps a decimal point in any locale, e.g. latitude 59.93 and
            // longitude 30.31 give "30.31,59.93".
            return string.Format(CultureInfo.InvariantCulture, "{0},{1}", longitude, latitude);
        }

        private static YandexGeoObject Parse(JsonElement geoObject)
        {
            var meta = geoObject.GetProperty("metaDataProperty").GetProperty("GeocoderMetaData");
            // Grouping by kind keeps repeated kinds from throwing in ToDictionary, and the last
            // listed name of each kind wins, e.g. of two "locality" parts, the later one.
            var components = meta.GetProperty("Address").GetProperty("Components").EnumerateArray()
                .GroupBy(c => c.GetProperty("kind").GetString())
                .ToDictionary(g => g.Key, g => g.Last().GetProperty("name").GetString());
            // pos reads "longitude latitude" separated by a space, so pos[0] is the longitude.
            var pos = geoObject.GetProperty("Point").GetProperty("pos").GetString().Split(' ');
            JsonElement description;

            return new YandexGeoObject
            {
                Kind = meta.GetProperty("kind").GetString(),
                Text = meta.GetProperty("text").GetString(),
                Name = geoObject.GetProperty("name").GetString(),
                Description = geoObject.TryGetProperty("description", out description) ? description.GetString() : null,
                Locality = Component(components, "locality"),
                Street = Component(components, "street"),
                House = Component(components, "house"),
                Longitude = double.Parse(pos[0], CultureInfo.InvariantCulture),
                Latitude = double.Parse(pos[1], CultureInfo.InvariantCulture)
            };
        }

        private static string Component(IDictionary<string, string> components, string kind)
        {
            string name;
            // A kind missing from the answer gives null, not an exception.
            return components.TryGetValue(kind, out name) ? name : null;
        }
    }
}

using System.Linq;
using Privenex.Common.Abstractions;
using Privenex.Common.Entities;

namespace Privenex.Common.Yandex
{
    /// <summary>
    /// Reverse geocoding through the Yandex geocoder.
    /// </summary>
    public class YandexService : IGeoService
    {
        private const int MaxResults = 5;

        /// <summary>
        /// The objects of the kind nearest to the point (at most five), each with its full address as
        /// FullName; blocks while the geocoder answers.
        /// </summary>
        public GeoPoint[] SearchByGeo(double latitude, double longitude, ToponymKind kind)
        {
            return YandexGeocoder.Geocode(YandexGeocoder.ToGeocode(latitude, longitude), MaxResults, kind.ToString().ToLowerInvariant())
                .Select(o => new GeoPoint
                {
                    Latitude = o.Latitude,
                    Longitude = o.Longitude,
                    FullName = o.Text,
                    City = o.Locality,
                    Street = o.Street,
                    HouseNumber = o.House
                }).ToArray();
        }
    }
}

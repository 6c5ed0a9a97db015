using System;
using System.Linq;
using System.Threading.Tasks;
using Privenex.Common.Entities;
using Privenex.Common.Yandex;

namespace Privenex.Common.Autocomplete
{
    /// <summary>
    /// Suggestions and validation by forward geocoding through the Yandex geocoder. Both ask on a
    /// worker thread and call back there.
    /// </summary>
    public class AddressAutocomplete : IAddressAutocomplete
    {
        private const int ValidationResults = 10;

        /// <summary>
        /// Suggestion names read "name, description", e.g. "Невский проспект, 28, Санкт-Петербург,
        /// Россия"; the type tells a house (Address) from a street or a locality.
        /// </summary>
        public void Search(string filter, int take, Action<Address[]> callBack, params object[] param)
        {
            var city = param != null && param.Length > 0 ? param[0] as string : null;
            Task.Run(() => callBack(YandexGeocoder.Geocode(InCity(city, filter), take)
                .Take(take)
                .Select(o => ToAddress(o, string.IsNullOrEmpty(o.Description) ? o.Name : o.Name + ", " + o.Description,
                    o.Kind == "house" ? AddressType.Address : o.Kind == "street" ? AddressType.Street : AddressType.Locality))
                .ToArray()));
        }

        /// <summary>
        /// Streets come back as Address too, with no house number, so one can still be added; a
        /// locality comes back as Locality.
        /// </summary>
        public void ValidateAddress(string city, string address, Action<Address[]> callBack)
        {
            Task.Run(() => callBack(YandexGeocoder.Geocode(InCity(city, address), ValidationResults)
                .Select(o => ToAddress(o, o.Street ?? o.Name,
                    o.Kind == "house" || o.Kind == "street" ? AddressType.Address : AddressType.Locality))
                .ToArray()));
        }

        private static string InCity(string city, string text)
        {
            return string.IsNullOrEmpty(city) ? text : city + ", " + text;
        }

        private static Address ToAddress(YandexGeoObject o, string name, AddressType type)
        {
            return new Address
            {
                Name = name,
                HouseNumber = o.House,
                City = o.Locality,
                Latitude = o.Latitude,
                Longitude = o.Longitude,
                Type = type
            };
        }
    }
}

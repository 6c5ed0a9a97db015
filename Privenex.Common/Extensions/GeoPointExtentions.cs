using Privenex.Common.Entities;

namespace Privenex.Common.Extensions
{
    public static class GeoPointExtentions
    {
        /// <summary>
        /// A point picked on the map as an address; without a street its full name is the name.
        /// </summary>
        public static Address ToAddress(this GeoPoint point)
        {
            return new Address
            {
                Name = string.IsNullOrEmpty(point.Street) ? point.FullName : point.Street,
                HouseNumber = point.HouseNumber,
                City = point.City,
                Latitude = point.Latitude,
                Longitude = point.Longitude,
                Type = AddressType.Map
            };
        }
    }
}

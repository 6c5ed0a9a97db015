using Privenex.Common.Abstractions;

namespace Privenex.Common.Entities
{
    /// <summary>
    /// A geocoder hit at a point: its coordinates, full name and the parts an Address is made of.
    /// </summary>
    public class GeoPoint : IGeoPoint
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string FullName { get; set; }
        public string City { get; set; }
        public string Street { get; set; }
        public string HouseNumber { get; set; }
    }
}

/*
 * Describes one location as a Street string with Lat/Lon coordinates stored as doubles.
 */
namespace Taxi.Mobile.Velvero.Entities
{
    internal class BriribexPoint
    {
        public string Street { get; set; }
        public double Lat { get; set; }
        public double Lon { get; set; }
    }
}

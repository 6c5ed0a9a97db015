/*
 * Describes a service as a string Key, a string Name and a decimal Price.
 */
namespace Taxi.Mobile.Velvero.Entities
{
    internal class BriribexService
    {
        public string Key { get; set; }
        public string Name { get; set; }
        public decimal Price { get; set; }
    }
}

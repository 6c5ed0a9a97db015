/*
 * Wraps an array of BriribexOrder entries, each of which also has its own inherited Error.
 */
namespace Taxi.Mobile.Velvero.Entities
{
    internal class BriribexOrders : BriribexResponse
    {
        public BriribexOrder[] Orders { get; set; }
    }
}

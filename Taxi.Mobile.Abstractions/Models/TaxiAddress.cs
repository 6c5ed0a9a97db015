/*
 * Address subtype that adds a ServiceId; Create returns a new address with City preset.
 */
using Privenex.Common.Entities;

namespace Taxi.Mobile.Abstractions.Models
{
    public class TaxiAddress : Address
    {
        public string ServiceId { get; set; }
        
        public static TaxiAddress Create()
        {
            return new TaxiAddress{City = "Санкт-Петербург"};
        }
    }
}

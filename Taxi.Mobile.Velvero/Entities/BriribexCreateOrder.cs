/*
 * Reads an order-creation reply, where the JSON key order_id is bound to the property ServiceId
 * rather than to a property named after the key.
 */
using Newtonsoft.Json;

namespace Taxi.Mobile.Velvero.Entities
{
    internal class BriribexCreateOrder : BriribexResponse
    {
        [JsonProperty("order_id")]
        public string ServiceId { get; set; }
    }
}

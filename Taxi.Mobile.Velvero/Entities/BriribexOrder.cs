/*
 * Groups one order: the JSON order object binds to Details, next to arrays of Points and Services,
 * a single Car and the inherited Error.
 */
using Newtonsoft.Json;

namespace Taxi.Mobile.Velvero.Entities
{
    internal class BriribexOrder : BriribexResponse
    {
        [JsonProperty("order")]
        public BriribexOrderDetails Details { get; set; }
        public BriribexPoint[] Points { get; set; }
        public BriribexService[] Services { get; set; }
        public BriribexCar Car { get; set; }
    }
}

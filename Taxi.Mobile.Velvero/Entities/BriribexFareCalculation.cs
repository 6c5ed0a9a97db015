/*
 * Holds a fare-calculation reply made of a decimal Distance, an int Time, a default_class number
 * and a price map, alongside the inherited Error.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Taxi.Mobile.Velvero.Entities
{
    internal class BriribexFareCalculation : BriribexResponse
    {
        public decimal Distance { get; set; }
        public int Time { get; set; }
        [JsonProperty("default_class")]
        public int DefaultClass { get; set; }
        /// <summary>
        /// The JSON object under price becomes a dictionary from string keys to int amounts.
        /// </summary>
        [JsonProperty("price")]
        public Dictionary<string, int> Fares { get; set; }
    }
}

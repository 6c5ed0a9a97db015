/*
 * Describes a car as a Lat/Lon position plus number, name and colour strings that Newtonsoft.Json
 * fills from JSON.
 */
using Newtonsoft.Json;

namespace Taxi.Mobile.Velvero.Entities
{
    internal class BriribexCar
    {
        public double Lat { get; set; }
        public double Lon { get; set; }
        /// <summary>
        /// The JSON keys are snake_case, so these attributes bind car_number, car_name and
        /// car_color to the PascalCase properties, while Lat and Lon bind by name.
        /// </summary>
        [JsonProperty("car_number")]
        public string CarNumber { get; set; }
        [JsonProperty("car_name")]
        public string CarName { get; set; }
        [JsonProperty("car_color")]
        public string CarColor { get; set; }
    }
}

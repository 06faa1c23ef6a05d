/*
 * Carries the camera region and exposure that WebsiteApiClient reads from the website's JSON for
 * one serial number.
 */
using Newtonsoft.Json;

namespace Garsania.Api.Website
{
    public class ImageXplorerSetting
    {
        [JsonProperty("serial_number")]
        public string SerialNumber { get; set; }

        [JsonProperty("x")]
        public int X { get; set; }

        [JsonProperty("y")]
        public int Y { get; set; }

        /// <summary>
        /// Width and Height are nullable, so a missing or null value stays null, while X, Y and
        /// Exposure fall back to 0.
        /// </summary>
        [JsonProperty("width")]
        public int? Width { get; set; }

        [JsonProperty("height")]
        public int? Height { get; set; }

        [JsonProperty("exposure")]
        public int Exposure { get; set; }
    }
}

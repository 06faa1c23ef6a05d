/*
 * Maps the service's license reply: holder, free-text notes, an optional expiry and an optional
 * remaining count. The nullable fields stay null when the reply leaves them out or sends null.
 */
using System;
using Newtonsoft.Json;

namespace Garsania.Allergenius
{
    [Serializable]
    public class LicenseResponse
    {
        [JsonProperty("holder")]
        public string Holder { get; set; }

        [JsonProperty("notes")]
        public string Notes { get; set; }

        [JsonProperty("valid_until")]
        public DateTime? ValidUntil { get; set; }

        [JsonProperty("remaining_counter")]
        public long? RemainingCounter { get; set; }
    }
}

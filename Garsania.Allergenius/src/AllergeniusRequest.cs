/*
 * Shapes the JSON body posted to the Allergenius service. A request holds a language, an
 * identifier, the report type and one patient. The patient holds age, environment, gender,
 * symptoms, an optional total IgE and the measured allergen values. JsonProperty gives each member
 * its snake_case wire name, and the enum members are written through their EnumMember text.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Garsania.Allergenius
{
    [Serializable]
    public class AllergeniusRequest
    {
        [JsonProperty("language")]
        public string Language { get; set; }

        [JsonProperty("unique_identifier")]
        public string UniqueIdentifier { get; set; }

        [JsonProperty("report_type")]
        public AllergeniusReportType AllergeniusReportType { get; set; }

        [JsonProperty("patient")]
        public AllergeniusPatient Patient { get; set; }
    }

    [Serializable]
    public class AllergeniusPatient
    {
        [JsonProperty("age")]
        public int Age { get; set; }

        [JsonProperty("environment")]
        public AllergeniusEnvironment Environment { get; set; }

        [JsonProperty("gender")]
        public AllergeniusGender Gender { get; set; }

        [JsonProperty("symptoms")]
        public IEnumerable<AllergeniusSymptom> Symptoms { get; set; }

        /// <summary>
        /// This flag and TotalIge are set separately; nothing here ties one to the other.
        /// </summary>
        [JsonProperty("raven_include_total_ige")]
        public bool RavenIncludeTotalIge { get; set; }

        /// <summary>
        /// Nullable, so a missing total is written as JSON null rather than 0.
        /// </summary>
        [JsonProperty("total_ige")]
        public double? TotalIge { get; set; }

        [JsonProperty("allergens")]
        public IEnumerable<AllergeniusAllergen> Allergens { get; set; }
    }

    [Serializable]
    public class AllergeniusAllergen
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("value")]
        public double Value { get; set; }
    }

    [Serializable]
    public class AllergeniusSymptom
    {
        /// <summary>
        /// Parameterless constructor that Json.NET uses to create the object before filling it
        /// through the setters.
        /// </summary>
        public AllergeniusSymptom()
        {
        }

        /// <summary>
        /// Keeps the caller's array itself as Value, not a copy, so later changes to that array
        /// show up in the request.
        /// </summary>
        public AllergeniusSymptom(AllergeniusSymptomName name, AllergeniusSymptomValue[] value)
        {
            Name = name;
            Value = value;
        }

        [JsonProperty("name")]
        public AllergeniusSymptomName Name { get; set; }

        [JsonProperty("value")]
        public IEnumerable<AllergeniusSymptomValue> Value { get; set; }
    }
}

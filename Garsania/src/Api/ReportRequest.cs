/*
 * Defines the JSON shape of one symptom in a report request, nested as
 * ReportRequest.RequestPatient.RequestSymptom, and is the element type of the obsolete Symptoms
 * field on MeasurementResult.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;

namespace Garsania.Api
{
    public class ReportRequest
    {
        public class RequestPatient
        {
            [Serializable]
            public class RequestSymptom
            {
                /// <summary>
                /// StringEnumConverter writes and reads the enum as its member name, not its
                /// number.
                /// </summary>
                [JsonProperty("name")]
                [JsonConverter(typeof(StringEnumConverter))]
                public RequestSymptomName Name { get; set; }

                /// <summary>
                /// ItemConverterType applies the converter to each element, so Value is a JSON
                /// array of enum names.
                /// </summary>
                [JsonProperty("value", ItemConverterType = typeof(StringEnumConverter))]
                public IEnumerable<RequestSymptomValue> Value { get; set; }
            }
        }
    }
}

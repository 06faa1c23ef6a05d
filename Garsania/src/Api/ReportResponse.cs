/*
 * Maps a report response from JSON: a note for the user plus a list of named report parts, each of
 * which may carry a list of named sub-parts. MeasurementResult keeps a field of this type.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Garsania.Api
{
    [Serializable]
    public class ReportResponse
    {
        /// <summary>
        /// The JSON key note_for_user is bound to UserNotes, so renaming the property does not
        /// change the wire format.
        /// </summary>
        [JsonProperty("note_for_user")]
        public string UserNotes { get; set; }

        [JsonProperty("report")]
        public IEnumerable<ReportPart> Report { get; set; }

        [Serializable]
        public class ReportPart
        {
            [JsonProperty("name")]
            public string Name { get; set; }

            [JsonProperty("value")]
            public string Value { get; set; }

            [JsonProperty("subreports")]
            public IEnumerable<SubReportPart> SubReports { get; set; }

            /// <summary>
            /// Returning Name makes a part show its name wherever it is turned into text, such as
            /// list controls or string interpolation.
            /// </summary>
            public override string ToString()
            {
                return Name;
            }
        }

        [Serializable]
        public class SubReportPart
        {
            [JsonProperty("name")]
            public string Name { get; set; }

            [JsonProperty("value")]
            public string Value { get; set; }

            /// <summary>
            /// Same display rule as ReportPart: the sub-part shows as its name.
            /// </summary>
            public override string ToString()
            {
                return Name;
            }
        }
    }
}

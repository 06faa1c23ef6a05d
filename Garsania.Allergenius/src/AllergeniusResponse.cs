/*
 * Holds the service's reply: a note for the user and a report made of named parts. Each part may
 * carry its own named sub-parts, one level deep. Every value arrives as a string and is matched by
 * its JSON name.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Garsania.Allergenius
{
    [Serializable]
    public class AllergeniusResponse
    {
        /// <summary>
        /// The property name differs from its wire name, note_for_user.
        /// </summary>
        [JsonProperty("note_for_user")]
        public string UserNotes { get; set; }

        [JsonProperty("report")]
        public IEnumerable<ReportPart> Parts { get; set; }

        [Serializable]
        public class ReportPart
        {
            [JsonProperty("name")]
            public string Name { get; set; }

            [JsonProperty("value")]
            public string Value { get; set; }

            /// <summary>
            /// Null when the reply has no "subreports" key, so check it before iterating.
            /// </summary>
            [JsonProperty("subreports")]
            public IEnumerable<SubReportPart> SubParts { get; set; }
        }

        [Serializable]
        public class SubReportPart
        {
            [JsonProperty("name")]
            public string Name { get; set; }

            [JsonProperty("value")]
            public string Value { get; set; }
        }
    }
}

/*
 * Holds the list of measurement overviews that is serialized as the data index.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Garsania.Analysis;

namespace Garsania.Data
{
    public class DataIndex
    {
        public DataIndex()
        {
            Measurements = new List<MeasurementOverview>();
        }

        public IList<MeasurementOverview> Measurements { get; set; }

        /// <summary>
        /// Not serialized. It is false when the list is null or empty.
        /// </summary>
        [JsonIgnore]
        public bool HasMeasurements => Measurements != null && Measurements.Any();
    }
}

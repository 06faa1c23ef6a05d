/*
 * Groups a named set of spots and finds one by feature name, ignoring surrounding whitespace and
 * letter case.
 */
using System;
using System.Collections.Generic;

namespace Garsania.Analysis.Definitions
{
    public class Definition
    {
        public string Name { get; set; }

        public IList<DefinitionSpot> Spots { get; set; } = new List<DefinitionSpot>();

        public bool IsEmbedded { get; internal set; }

        public DefinitionSpot? FindSpot(string featureName)
        {
            // A null, empty or whitespace-only name throws; a valid name that matches no spot
            // returns null instead.
            if (string.IsNullOrWhiteSpace(featureName))
            {
                throw new ArgumentOutOfRangeException(nameof(featureName));
            }

            featureName = featureName.Trim();
            foreach (var spot in Spots)
            {
                if (featureName.Equals(spot.FeatureName, StringComparison.OrdinalIgnoreCase))
                {
                    return spot;
                }
            }

            return null;
        }

        public override string ToString()
        {
            // Reports 0 spots when Spots has been set to null.
            return $"{Name} ({Spots?.Count ?? 0} spots)";
        }
    }
}

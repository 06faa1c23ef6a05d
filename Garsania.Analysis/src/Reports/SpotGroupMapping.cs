/*
 * Resolves a report spot group from a tissue label, accepting German or English names for each
 * group. GetSpotGroup searches the GroupMeasurementMapping lists case-insensitively and falls back
 * to Others when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Garsania.Analysis.Reports
{
  public static class SpotGroupMapping
  {
    public static readonly IDictionary<SpotGroup, string[]> GroupMeasurementMapping = new Dictionary<SpotGroup, string[]>
    {
        {
            SpotGroup.Pollen, new[] { "Pollen" }
        },
        {
            SpotGroup.Mites, new[] { "Milben", "Mites" }
        },
        {
            SpotGroup.PlantBasedFood, new[] { "Pflanzliche Nahrungsmittel", "Plant Food" }
        },
        {
            SpotGroup.Microorganisms, new[] { "Mikroorganismen & Pilzsporen", "Microorganisms & Spores" }
        },
        {
            SpotGroup.AnimalDerivedFood, new[] { "Tierische Nahrungsmittel", "Animal Food" }
        },
        {
            SpotGroup.InsectsVenoms, new[] { "Insektengifte", "Insekten", "Hymenoptera Venoms", "Insects" }
        },
        {
            SpotGroup.EpithelialTissuesAnimals, new[] { "Tierische Allergene", "Animal Origin" }
        },
        {
            SpotGroup.Others, new[] { "CCD", "Pflanzliche Allergene", "Plant Origin", "NA" }
        }
    };
    public static SpotGroup GetSpotGroup(string tissue, string tissueDetail)
    {
        // This check runs before the tissue lookup and is case-sensitive. A null detail is treated
        // as empty, so it never matches here.
        if ((tissueDetail ?? "").Equals("Parasit"))
        {
            return SpotGroup.Others;
        }

        foreach (var pair in GroupMeasurementMapping)
        {
            // For example, the tissue "mites" or "Milben" yields Mites. A null tissue matches no
            // entry and ends as Others.
            if (pair.Value.Any(x => x.Equals(tissue, StringComparison.InvariantCultureIgnoreCase)))
            {
                return pair.Key;
            }
        }

        return SpotGroup.Others;
    }
  }
}

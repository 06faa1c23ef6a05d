/*
 * Resolves a report subgroup from a tissue detail label by matching German or English names
 * case-insensitively against SubgroupMeasurementMapping. The forAlex2 flag narrows two combined
 * subgroups to their single counterparts. Any label with no match, including null, gives Others.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Garsania.Analysis.Reports
{
  public static class SpotSubgroupMapping
  {
    /// <summary>
    /// Some labels appear under two keys, such as "Ficus" and "Gemüse". GetSpotGroup returns
    /// whichever of those keys it meets first while enumerating the dictionary.
    /// </summary>
    public static readonly IDictionary<SpotSubgroup, string[]> SubgroupMeasurementMapping = new Dictionary<SpotSubgroup, string[]>
    {
            { SpotSubgroup.GrassPollen, new [] { "Gräserpollen", "Grass Pollen" } },
            { SpotSubgroup.TreePollen, new [] { "Baumpollen", "Tree Pollen" } },
            { SpotSubgroup.WeedPollen, new [] { "Kräuterpollen", "Weed Pollen" } },
            { SpotSubgroup.HouseMites, new [] { "Hausstaubmilbe", "House Dust Mite" } },
            { SpotSubgroup.DustMites, new [] { "Vorratsmilbe", "Storage Mite" } },
            { SpotSubgroup.FungalSpores, new [] { "Schimmelpilze", "Moulds" } },
            { SpotSubgroup.Yeast, new [] { "Hefepilz", "Yeast" } },
            { SpotSubgroup.Pulse, new [] { "Hülsenfrüchte", "Hülsenfruchte", "Legumes" } },
            { SpotSubgroup.Grain, new [] { "Getreide", "Cereals" } },
            { SpotSubgroup.Spices, new [] { "Gewürze", "Spices" } },
            { SpotSubgroup.Fruits, new [] { "Obst", "Fruit" } },
            { SpotSubgroup.VegetablesMushrooms, new [] { "Gemüse", "Gemüse & Speisepilze", "Vegetables & Mushrooms" } },
            { SpotSubgroup.Nuts, new [] { "Nüsse", "Nuts" } },
            { SpotSubgroup.Seeds, new [] { "Samen", "Seed" } },
            { SpotSubgroup.Egg, new [] { "Ei", "Egg" } },
            { SpotSubgroup.FishSeafood, new [] { "Fisch & Meeresfrüchte", "Seafood" } },
            { SpotSubgroup.Meat, new [] { "Fleisch", "Meat" } },
            { SpotSubgroup.Milk, new [] { "Milch", "Milk" } },
            { SpotSubgroup.Bee, new [] { "Bienengift", "Honey Bee Venom" } },
            { SpotSubgroup.Wasp, new [] { "Wespengift", "Wasp Venom" } },
            { SpotSubgroup.Ants, new [] { "Feuerameisengift" } },
            { SpotSubgroup.Cockroach, new [] { "Schaben", "Cockroach" } },
            { SpotSubgroup.Pets, new [] { "Haustiere", "Pet" } },
            { SpotSubgroup.Animals, new [] { "Nutztiere", "Farm Animals" } },
            { SpotSubgroup.FicusHops, new [] { "Blüten", "Ficus", "Flower" } },
            { SpotSubgroup.Latex, new [] { "Latex" } },
            { SpotSubgroup.Ccd, new [] { "CCD" } },
            { SpotSubgroup.Parasites, new [] { "Parasit" } },
            { SpotSubgroup.Others, new [] { "NA" } },
            { SpotSubgroup.Ficus, new [] { "Ficus" } },
            { SpotSubgroup.Vegetables, new [] { "Gemüse" } }
        };

    /// <summary>
    /// Stops at the first entry whose names contain the label, and only then applies forAlex2 to
    /// the key it found.
    /// </summary>
    public static SpotSubgroup GetSpotGroup(string tissueDetail, bool forAlex2)
    {
        foreach (var pair in SubgroupMeasurementMapping)
        {
            if (pair.Value.Any(x => x.Equals(tissueDetail, StringComparison.InvariantCultureIgnoreCase)))
            {
                // With forAlex2 set, "Gemüse & Speisepilze" matches VegetablesMushrooms and is
                // returned as Vegetables. Without the flag, the combined key is returned
                // unchanged.
                if (forAlex2 && pair.Key == SpotSubgroup.VegetablesMushrooms)
                {
                    return SpotSubgroup.Vegetables;
                }

                // Likewise, "Blüten" or "Flower" map to FicusHops, which is reported as Ficus when
                // forAlex2 is set.
                if(forAlex2 && pair.Key ==  SpotSubgroup.FicusHops)
                {
                    return SpotSubgroup.Ficus;
                }
                return  pair.Key;
            }
        }

        // Reached for null, empty or unlisted labels. For example, "Parasiten" is not equal to
        // "Parasit", so it ends here.
        return SpotSubgroup.Others;
    }
  }
}

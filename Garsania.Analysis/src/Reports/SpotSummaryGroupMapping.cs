/*
 * Lists which spot summary groups each ALEX report variant shows and decides whether one spot
 * belongs to a given group. Both list methods start from every value of the SpotSummaryGroup enum
 * and drop a fixed set of groups. IsSpotSummaryGroup chooses one of three rules by group: a number
 * code in the info field, an exact tissue detail text, or an exact biochemical name text. A null
 * input is read as an empty string, so it simply fails to match.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Garsania.Analysis.Reports
{
    public static class SpotSummaryGroupMapping
    {
        /// <summary>
        /// All summary groups except those used only for ALEX2.
        /// </summary>
        public static IList<SpotSummaryGroup> GetSummaryGroupsForAlex1()
        {
            // Enum.GetValues returns the values sorted by their underlying numbers, so the
            // returned list follows numeric order, not the order of declaration.
            var all = Enum.GetValues(typeof(SpotSummaryGroup)).Cast<SpotSummaryGroup>();
            // ToList builds a new list on each call, so a caller may change it without affecting
            // later calls.
            return all.Where(x =>
                x != SpotSummaryGroup.ArgininKinase &&
                x != SpotSummaryGroup.Uteroglobin &&
                x != SpotSummaryGroup.AntBeeWasp &&
                x != SpotSummaryGroup.Parasite &&
                x != SpotSummaryGroup.Vegetables &&
                x != SpotSummaryGroup.Ficus).ToList();
        }

        /// <summary>
        /// All summary groups except the combined groups that ALEX2 replaces with split ones.
        /// </summary>
        public static IList<SpotSummaryGroup> GetSummaryGroupsForAlex2()
        {
            var all = Enum.GetValues(typeof(SpotSummaryGroup)).Cast<SpotSummaryGroup>();
            // This list keeps all six groups the ALEX1 list drops and drops three combined groups
            // instead, so the two lists share every other group.
            return all.Where(x =>
                                x != SpotSummaryGroup.VegetablesMushrooms &&
                                x != SpotSummaryGroup.BeeWasp &&
                                x != SpotSummaryGroup.FicusHops).ToList();
        }

        /// <summary>
        /// Each case reads only one of the three strings, which means the caller must pass the
        /// field that the group's rule uses; the other two may be null.
        /// </summary>
        public static bool IsSpotSummaryGroup(
            SpotSummaryGroup type, 
            string info, 
            string tissueDetail, 
            string biochemicalName)
        {
            switch (type)
            {
                // The enum's numeric value doubles as the code stored in info, so renumbering any
                // of these members changes which spots match.
                case SpotSummaryGroup.GrassPollen:
                case SpotSummaryGroup.TreePollen:
                case SpotSummaryGroup.WeedPollen:
                case SpotSummaryGroup.Pets:
                case SpotSummaryGroup.Animals:
                case SpotSummaryGroup.HouseDustMites:
                case SpotSummaryGroup.Fruits:
                case SpotSummaryGroup.VegetablesMushrooms:
                case SpotSummaryGroup.NutsSeeds:
                case SpotSummaryGroup.Pulse:
                case SpotSummaryGroup.Grain:
                case SpotSummaryGroup.Spices:
                case SpotSummaryGroup.Milk:
                case SpotSummaryGroup.Egg:
                case SpotSummaryGroup.FishSeafood:
                case SpotSummaryGroup.Meat:
                case SpotSummaryGroup.BeeWasp:
                case SpotSummaryGroup.Cockroach:
                case SpotSummaryGroup.Latex:
                case SpotSummaryGroup.FungalSporesYeast:
                case SpotSummaryGroup.Pr10:
                case SpotSummaryGroup.Ltps:
                case SpotSummaryGroup.StorageProteins:
                case SpotSummaryGroup.Lipocalins:
                case SpotSummaryGroup.Profilin:
                case SpotSummaryGroup.Parvalbumin:
                case SpotSummaryGroup.SerumAlbumin:
                case SpotSummaryGroup.Polcalcin:
                case SpotSummaryGroup.CcdCrossReactive:
                case SpotSummaryGroup.Tropomyosin:
                case SpotSummaryGroup.Npc2:
                    // The info field is a semicolon list of numbers; a group matches when its enum
                    // value appears, e.g. "3;12" matches groups with value 3 or 12. Non-numeric
                    // parts are skipped, and parts with spaces fail to parse.
                    return (info ?? "").Split(';').Where(y => int.TryParse(y, out _)).Select(int.Parse).Contains((int)type);
                // A spot whose tissue detail is "Ficus" matches both this group and the Ficus
                // group below, while "Blüten" matches only this one.
                case SpotSummaryGroup.FicusHops:
                    return (tissueDetail ?? "").Equals("Blüten", StringComparison.InvariantCultureIgnoreCase) ||
                           (tissueDetail ?? "").Equals("Ficus", StringComparison.InvariantCultureIgnoreCase);
                // The whole text must equal "CCD" with case ignored; text with extra spaces or
                // words does not match.
                case SpotSummaryGroup.Ccd:
                    return (tissueDetail ?? "").Equals("CCD", StringComparison.InvariantCultureIgnoreCase);
                case SpotSummaryGroup.Olee1:
                    // Five spellings are accepted, English and German, with or without a hyphen;
                    // each must match the whole name, ignoring case only.
                    return (biochemicalName ?? "").Equals("Ole e 1 Family", StringComparison.InvariantCultureIgnoreCase) ||
                           (biochemicalName ?? "").Equals("Ole e 1-Family", StringComparison.InvariantCultureIgnoreCase) ||
                           (biochemicalName ?? "").Equals("Ole e 1 Familie", StringComparison.InvariantCultureIgnoreCase) ||
                           (biochemicalName ?? "").Equals("Ole e 1-Familie", StringComparison.InvariantCultureIgnoreCase) ||
                           (biochemicalName ?? "").Equals("Common Olive Group 1", StringComparison.InvariantCultureIgnoreCase);
                // Uteroglobin and ArgininKinase are matched by biochemical name rather than by an
                // info code, so they need no number in the info field.
                case SpotSummaryGroup.Uteroglobin:
                    return (biochemicalName ?? "").Equals("Uteroglobin", StringComparison.InvariantCultureIgnoreCase);
                case SpotSummaryGroup.ArgininKinase:
                    // Ordinal comparison here, unlike the invariant-culture comparisons above;
                    // both ignore case.
                    return (biochemicalName ?? "").Equals("Arginin Kinase", StringComparison.OrdinalIgnoreCase);
                // The German spelling "Parasit" must match the whole tissue detail; "Parasite"
                // does not match.
                case SpotSummaryGroup.Parasite:
                    return (tissueDetail ?? "").Equals("Parasit", StringComparison.OrdinalIgnoreCase);
                case SpotSummaryGroup.AntBeeWasp:
                    // Matches the value of BeeWasp, not the enum value of this group.
                    return (info ?? "").Split(';').Where(y => int.TryParse(y, out _)).Select(int.Parse).Contains((int)SpotSummaryGroup.BeeWasp);
                // A spot coded for VegetablesMushrooms therefore matches both that group and this
                // one, whichever list the report uses.
                case SpotSummaryGroup.Vegetables:
                    // Matches the value of VegetablesMushrooms, not the enum value of this group.
                    return (info ?? "").Split(';').Where(y => int.TryParse(y, out _)).Select(int.Parse).Contains((int)SpotSummaryGroup.VegetablesMushrooms);
                // Narrower than FicusHops: only the tissue detail "Ficus" matches here.
                case SpotSummaryGroup.Ficus:
                    return (tissueDetail ?? "").Equals("Ficus", StringComparison.InvariantCultureIgnoreCase);
                // Groups not listed never match.
                default:
                    return false;
            }
        }
    }
}

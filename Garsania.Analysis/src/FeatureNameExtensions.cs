using System.Collections.Generic;
using System.Linq;
using System;

namespace Garsania.Analysis
{
    /// <summary>
    /// Returns classification of spots.
    /// </summary>
    public static class FeatureNameExtensions
    {
        /// <summary>
        /// Returns true, if spot is in group given.
        /// </summary>
        /// <param name="type">Any spot.</param>
        /// <param name="groups">Several groups.</param>
        /// <returns>True, if any group is group for spot given.</returns>
        public static bool IsSpotGroup(this SpotTypes type, params SpotTypeGroups[] groups)
        {
            // An empty group list always gives false.
            return groups.Contains(GetSpotGroup(type));
        }

        /// <summary>
        /// Returns true, if spot is in group given.
        /// </summary>
        /// <param name="featureName">Any spot, given as its feature name property.</param>
        /// <param name="groups">Several groups.</param>
        /// <returns>True, if any group is group for spot given.</returns>
        public static bool IsSpotGroup(this string featureName, params SpotTypeGroups[] groups)
        {
            return groups.Contains(GetSpotGroup(featureName));
        }

        /// <summary>
        /// Returns true, if spot is in group given.
        /// </summary>
        /// <param name="spot">Any spot.</param>
        /// <param name="groups">Groups.</param>
        /// <returns>True, if any group is group for spot given.</returns>
        public static bool IsSpotGroup(this IFeatureName spot, params SpotTypeGroups[] groups)
        {
            return groups.Contains(GetSpotGroup(spot));
        }

        /// <summary>
        /// Returns classification of spot type.
        /// </summary>
        /// <param name="type">A spot type.</param>
        /// <returns>A spot group, which is the classification of the spot type.</returns>
        public static SpotTypeGroups GetSpotGroup(this SpotTypes type)
        {
            switch (type)
            {
                case SpotTypes.IgeStd1:
                case SpotTypes.IgeStd2:
                case SpotTypes.IgeStd3:
                case SpotTypes.IgeStd4:
                case SpotTypes.IgeStd5:
                case SpotTypes.TotalIge1:
                case SpotTypes.TotalIge2:
                case SpotTypes.TotalIge:
                    return SpotTypeGroups.IgeSpots;
                case SpotTypes.Gd1:
                case SpotTypes.Gd2:
                case SpotTypes.Gd3:
                case SpotTypes.Gd4:
                    return SpotTypeGroups.GuideDots;
                case SpotTypes.Qd:
                    return SpotTypeGroups.WaterSpots;
                case SpotTypes.ResearchUseOnly:
                    return SpotTypeGroups.ResearchSpots;
                // Listed explicitly although the default gives the same group; unknown types also
                // land in Others.
                case SpotTypes.Normal:
                    return SpotTypeGroups.Others;
                default:
                    return SpotTypeGroups.Others;
            }
        }

        /// <summary>
        /// Returns classification of spot, that is given as feature name.
        /// </summary>
        /// <param name="featureName">A spot, given as its feature name property.</param>
        /// <returns>A spot group, which is the classification of the spot type.</returns>
        public static SpotTypeGroups GetSpotGroup(this string featureName)
        {
            var type = GetSpotType(featureName);
            return GetSpotGroup(type);
        }

        /// <summary>
        /// Returns classification of spot.
        /// </summary>
        /// <param name="spot">Any spot.</param>
        /// <returns>A spot group, which is the classification of the spot type.</returns>
        public static SpotTypeGroups GetSpotGroup(this IFeatureName spot)
        {
            var type = GetSpotType(spot);
            return GetSpotGroup(type);
        }

        /// <summary>
        /// Return spot type for feature name, that is given.
        /// </summary>
        /// <param name="spot">A spot, given as its feature name property.</param>
        public static SpotTypes GetSpotType(this string spot)
        {
            // Null, empty or whitespace names count as normal spots rather than throwing.
            if (string.IsNullOrWhiteSpace(spot))
            {
                return SpotTypes.Normal;
            }

            // Lower-casing only, no trimming: a name with leading or trailing spaces matches none
            // of the exact cases and falls through to the suffix and prefix checks.
            var lowerCaseFeatureName = spot.ToLower();
            switch (lowerCaseFeatureName)
            {
                case "ige std 1":
                    return SpotTypes.IgeStd1;
                case "ige std 2":
                    return SpotTypes.IgeStd2;
                case "ige std 3":
                    return SpotTypes.IgeStd3;
                case "ige std 4":
                    return SpotTypes.IgeStd4;
                case "ige std 5":
                    return SpotTypes.IgeStd5;
                case "tige1":
                    return SpotTypes.TotalIge1;
                case "tige2":
                    return SpotTypes.TotalIge2;
                case "gd1":
                    return SpotTypes.Gd1;
                case "gd2":
                    return SpotTypes.Gd2;
                case "gd3":
                    return SpotTypes.Gd3;
                case "gd4":
                    return SpotTypes.Gd4;
                case "tige":
                    return SpotTypes.TotalIge;
            }

            // Exact names are checked first, so a known name never falls into the research or
            // water rules.
            if (lowerCaseFeatureName.EndsWith("_ruo"))
            {
                return SpotTypes.ResearchUseOnly;
            }

            // Accepts "qd" followed by up to two more characters, e.g. "qd1" or "qd12"; "qd123" is
            // longer than four and stays normal.
            if (lowerCaseFeatureName.StartsWith("qd") &&
                lowerCaseFeatureName.Length <= 4)
            {
                return SpotTypes.Qd;
            }
            
            return SpotTypes.Normal;
        }

        /// <summary>
        /// Return spot type for feature name, that is given.
        /// </summary>
        /// <param name="spot">A spot.</param>
        /// <returns>The spot type.</returns>
        public static SpotTypes GetSpotType(this IFeatureName spot)
        {
            // Null feature names are handled by the string overload and give a normal spot.
            return GetSpotType(spot.FeatureName);
        }

        /// <summary>
        /// Checks if spot type for feature name is any of spot types specified.
        /// </summary>
        /// <param name="featureName">A feature name, given as its feature name property.</param>
        /// <param name="types">Several spot types.</param>
        /// <returns>True, if any spot type is spot type for spot with feature name given.</returns>
        public static bool IsSpotType(this string featureName, params SpotTypes[] types)
        {
            return types.Contains(GetSpotType(featureName));
        }

        /// <summary>
        /// Checks if spot type for feature name is any of spot types specified.
        /// </summary>
        /// <param name="spot">A spot.</param>
        /// <param name="types">Several spot types.</param>
        /// <returns>True, if any spot type is spot type for spot given.</returns>
        public static bool IsSpotType(this IFeatureName spot, params SpotTypes[] types)
        {
            return types.Contains(GetSpotType(spot));
        }
        
        /// <summary>
        /// Find any spot with specific spot type in enumeration of at least <see cref="IFeatureName"/>.
        /// </summary>
        /// <exception cref="InvalidOperationException">Thrown, if spot was not found.</exception>
        public static T FindSpot<T>(this IEnumerable<T> spots, SpotTypes spotType)
            where T : IFeatureName
        {
            // Returns the first match in enumeration order when several spots share a type.
            return spots.First(x => GetSpotType(x) == spotType);
        }

        /// <summary>
        /// Try to find any spot with specific spot type in enumeration of at least <see cref="IFeatureName"/>.
        /// </summary>
        public static bool TryFindSpot<T>(this IEnumerable<T> spots, SpotTypes spotType, out T result)
            where T : IFeatureName
        {
            // For value types the default is never null, so this returns true even when nothing
            // matched; reliable only for reference types.
            result = spots.FirstOrDefault(x => GetSpotType(x) == spotType);
            return result != null;
        }

        /// <summary>
        /// Check, if any spot with specific spot type is in enumeration of at least <see cref="IFeatureName"/>.
        /// </summary>
        public static bool HasSpot<T>(this IEnumerable<T> spots, SpotTypes spotType)
            where T : IFeatureName
        {
            return TryFindSpot(spots, spotType, out T _);
        }

        /// <summary>
        /// Check, if all given spot types have any with specific spot type is in enumeration of at least <see cref="IFeatureName"/>.
        /// </summary>
        public static bool HasSpots<T>(this IEnumerable<T> spots, params SpotTypes[] spotTypes)
            where T : IFeatureName
        {
            // An empty type list gives true. Each type enumerates the spots again.
            return spotTypes.All(x => TryFindSpot(spots, x, out T _));
        }

        /// <summary>
        /// Find any spot with specific feature name in enumeration of at least <see cref="IFeatureName"/>, case-insensitive search.
        /// </summary>
        /// <exception cref="InvalidOperationException">Thrown, if spot was not found.</exception>
        public static T FindSpot<T>(this IEnumerable<T> spots, string featureName)
            where T : IFeatureName
        {
            // Throws a null reference exception if a spot in the sequence has a null feature name
            // before a match is found.
            return spots.First(x => x.FeatureName.Equals(featureName, StringComparison.OrdinalIgnoreCase));
        }

    }
}

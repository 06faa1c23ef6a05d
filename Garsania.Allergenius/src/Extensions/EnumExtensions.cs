using System;
using System.Text.RegularExpressions;

namespace Garsania.Allergenius.Extensions
{
    public static class EnumExtensions
    {
        /// <summary>
        /// Display text of a value: its member name split into words, e.g. NotStated gives
        /// "Not stated".
        /// </summary>
        public static string GetText(this Enum value)
        {
            string name = value.ToString();
            return name.Substring(0, 1) + Regex.Replace(name.Substring(1), "(?<=[a-z])([A-Z])", m => " " + m.Value.ToLowerInvariant());
        }
    }
}

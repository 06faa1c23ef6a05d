/*
 * Small string helpers that normalize path text and parse semicolon-separated integers.
 */
using System.IO;
using System.Linq;

namespace Garsania.Extensions
{
    public static class StringExtensions
    {
        public static string CleanPath(this string s, bool addTrailingPathSeparator = true)
        {
            // Example on Windows: " /data/logs/ " becomes "data\logs\". A leading separator is
            // trimmed as well, and null gives just the separator.
            s = (s ?? "").Trim(' ', '\\', '/');
            s = s.Replace('/', Path.DirectorySeparatorChar);
            s = s.Replace('\\', Path.DirectorySeparatorChar);
            if (addTrailingPathSeparator) s += Path.DirectorySeparatorChar;
            return s;
        }

        public static int[] ToIntArray(this string s)
        {
            // Pieces that fail to parse are dropped, so "1;x;3" gives [1,3].
            return s.Split(';')
                .Where(x => int.TryParse(x, out var i))
                .Select(int.Parse)
                .ToArray();
        }
    }
}

using System;

namespace Garsania.Extensions
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// The date alone, in the short date pattern of the current culture.
        /// </summary>
        public static string FormatDate(this DateTime date)
        {
            return date.ToShortDateString();
        }
    }
}

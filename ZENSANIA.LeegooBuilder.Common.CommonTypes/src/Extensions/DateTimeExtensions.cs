/*
 * Provides the server's local time and date formats that mix one culture's patterns with another
 * culture's month and day names.
 */
using System.Globalization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions
{
    public static class DateTimeExtensions
    {
        /// <summary>The local time of the server.</summary>
        public static System.DateTime Now => System.DateTime.Now;

        /// <summary>
        /// Date patterns of targetCulture with the month and day names of translationCulture.
        /// </summary>
        public static DateTimeFormatInfo GetTranslatedDateTimeFormatInfo(string targetCulture, string translationCulture)
        {
            // GetCultureInfo returns a cached read-only culture whose format info cannot be
            // changed; the clone is writable. An unknown culture name throws
            // CultureNotFoundException.
            var formatInfo = (DateTimeFormatInfo)CultureInfo.GetCultureInfo(targetCulture).DateTimeFormat.Clone();
            var names = CultureInfo.GetCultureInfo(translationCulture).DateTimeFormat;
            // Only name arrays are replaced, so dates keep targetCulture's patterns and order,
            // such as de-DE's day-month-year layout with English month names.
            formatInfo.MonthNames = names.MonthNames;
            // Genitive forms are copied as well, because patterns that place the day before the
            // month use them.
            formatInfo.MonthGenitiveNames = names.MonthGenitiveNames;
            formatInfo.AbbreviatedMonthNames = names.AbbreviatedMonthNames;
            formatInfo.AbbreviatedMonthGenitiveNames = names.AbbreviatedMonthGenitiveNames;
            formatInfo.DayNames = names.DayNames;
            formatInfo.AbbreviatedDayNames = names.AbbreviatedDayNames;
            formatInfo.ShortestDayNames = names.ShortestDayNames;
            return formatInfo;
        }
    }
}

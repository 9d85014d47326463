/*
 * Formats a byte count for display in binary units.
 */
using System.Globalization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions
{
    public static class ByteSizeExtensions
    {
        /// <summary>
        /// A byte count in powers of 1024 for display, e.g. 1536 -> "1.5 KB".
        /// </summary>
        public static string FormatBytes(this long bytes)
        {
            // The loop divides by 1024 while the unit may still grow; 5000000 becomes 4882.8 KB,
            // then "4.77 MB". Values beyond 1024 TB stay in TB.
            string[] units = { "B", "KB", "MB", "GB", "TB" };
            double value = bytes;
            int unit = 0;
            // Math.Abs keeps negative counts working, so -2048 gives "-2 KB".
            while (Math.Abs(value) >= 1024 && unit < units.Length - 1)
            {
                value /= 1024;
                unit++;
            }
            return value.ToString("0.##", CultureInfo.InvariantCulture) + " " + units[unit];
        }
    }
}

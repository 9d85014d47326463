/*
 * Turns a value into a culture-invariant string. DateTime becomes compact digits, bool becomes 1
 * or 0, and a double uses invariant formatting. Any other value falls back to ToString, and null
 * gives null.
 */
using System.Globalization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses;

/// <summary>
/// Converts language independent the given input to a string representation
/// </summary>
public static class WcfObjectToStringConvertHelper
{
    public static string Convert(object input)
    {
        string result = input?.ToString();

        if (input is DateTime dateTime)
        {
            // Only an exact midnight drops the time part. Midnight gives yyyyMMdd, and any later
            // time gives yyyyMMddHHmmss.
            result = dateTime.TimeOfDay.TotalSeconds > 0d ? dateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture) : dateTime.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
        }

        if (input is bool boolValue)
        {
            result = boolValue ? "1" : "0";
        }

        if (input is double doubleValue)
        {
            result = doubleValue.ToString(CultureInfo.InvariantCulture);
        }

        return result;
    }
}

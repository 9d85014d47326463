/*
 * Holds a named attribute whose text value can be read as a string, a double or an int. A value
 * that does not convert comes back as a sentinel rather than an exception.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;

public class ConfigurationAttribute : IConfigurationAttribute
{
    public string Name { get; set; }
    public string Value { get; set; }

    public string ValueAsString => Value;

    public double ValueAsDouble
    {
        get
        {
            var result = AttributeValueConverter.ConvertTextToNumberUSFormat(Value);
            // NaN signals that the text did not convert as a US-format number.
            return result.HasValue ? result.Value : double.NaN;
        }
    }

    public int ValueAsInt
    {
        get
        {
            int result;
            // Text that is not a whole number, such as "3.5", null or empty, gives int.MinValue.
            return int.TryParse(Value, out result) ? result : int.MinValue;
        }
    }

    public bool IsValueManually { get; set; }
    public string DataType { get; set; }
}

/*
 * Converts attribute values between their typed form and a string form, using en-US number
 * formatting so the text does not depend on the current culture. ConvertAttributeValueToString
 * picks a path by LogicAttributeType and reports integer range failures as an Error Result.
 * ConvertStringToAttributeValue goes the other way and yields null when a number cannot be parsed.
 * The rounding helpers round half away from zero. The Try variants check NaN, infinity and the
 * Int32 range first, while the plain variants cast directly.
 */
using System.Globalization;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;

public static class AttributeValueConverter
{
    public static Result<string> ConvertAttributeValueToString(object? attributeValue, LogicAttributeType attributeType, bool isMultiselect = false)
    {
        string attributeValueAsString;
        switch (attributeType)
        {
            case LogicAttributeType.Real:
                double realValue;
                // A decimal is narrowed to double before formatting, and null formats as 0. For
                // example, null gives "0" and 1234.5 gives "1234.5".
                if (attributeValue is decimal decimalValue)
                {
                    realValue = (double) decimalValue;
                }
                else
                {
                    realValue = (double?) attributeValue ?? 0d;
                }

                attributeValueAsString = ConvertNumberToTextUSFormat(realValue);
                break;
            case LogicAttributeType.Integer:
                // Floating values are rounded half away from zero, so 2.5 gives "3". A value that
                // rounds outside Int32 returns the conversion error instead of a string.
                if (attributeValue is double doubleValue)
                {
                    Result<int> tryConvertResult = TryConvertDoubleToInt(doubleValue);
                    if (!tryConvertResult.Successful)
                    {
                        return new Error<string>(tryConvertResult);
                    }

                    attributeValueAsString = tryConvertResult.Value.ToString(CultureInfo.InvariantCulture);
                }
                else if (attributeValue is decimal decimalIntValue)
                {
                    Result<int> tryConvertResult = TryConvertDecimalToInt(decimalIntValue);
                    if (!tryConvertResult.Successful)
                    {
                        return new Error<string>(tryConvertResult);
                    }

                    attributeValueAsString = tryConvertResult.Value.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    // Any other value, such as an int, uses its default string form, and null
                    // gives an empty string.
                    attributeValueAsString = $"{attributeValue}";
                }
                break;
            case LogicAttributeType.String:
                if (isMultiselect)
                {
                    // Multiselect values are joined with "|", so the items A and B give "A|B".
                    List<object> strings = (List<object>) attributeValue!;
                    attributeValueAsString = string.Join("|", strings);
                }
                else
                {
                    attributeValueAsString = (string) attributeValue!;
                }
                break;
            default:
                attributeValueAsString = (string) attributeValue!;
                break;
        }

        return new Ok<string>(attributeValueAsString);
    }

    /// <summary>
    /// Returns null when Real or Integer text does not parse. Real text is read in en-US format, so
    /// "1,234.5" gives 1234.5. Multiselect text is split on "|" into a string array.
    /// </summary>
    public static object? ConvertStringToAttributeValue(string valueAsString, LogicAttributeType attributeType, bool isMultiselect)
    {
        object? attributeValue = null;

        switch (attributeType)
        {
            case LogicAttributeType.Real:
                double? realValue = ConvertTextToNumberUSFormat(valueAsString);
                if (realValue != null)
                {
                    attributeValue = realValue;
                }
                break;
            case LogicAttributeType.Integer:
                if (int.TryParse(valueAsString, out int intValue))
                {
                    attributeValue = intValue;
                }
                break;
            case LogicAttributeType.String:
                if (isMultiselect)
                {
                    string[] stringArray = valueAsString.Split('|');
                    if (stringArray.Length != 0)
                    {
                        attributeValue = stringArray;
                    }
                }
                else
                {
                    attributeValue = valueAsString;
                }
                break;
            default:
                attributeValue = valueAsString;
                break;
        }

        return attributeValue;
    }

    /// <summary>
    /// GetCultureInfo returns a cached read-only culture, so each access is cheap.
    /// </summary>
    public static CultureInfo CultureInfoUS => CultureInfo.GetCultureInfo("en-US");

    public static double? ConvertTextToNumberUSFormat(this string text)
    {
        // Accepts thousands separators and exponents, so "1.5E3" gives 1500. IsNumberUSFormat and
        // TryConvertTextToNumberUSFormat do not allow exponents.
        if (double.TryParse(text, NumberStyles.Number | NumberStyles.AllowExponent, CultureInfoUS, out double value))
        {
            return value;
        }

        return null;
    }

    public static string ConvertNumberToTextUSFormat(double number)
    {
        return number.ToString(CultureInfoUS);
    }

    public static string ConvertNumberToTextUSFormat(decimal number)
    {
        return number.ToString(CultureInfoUS);
    }

    public static int ConvertDoubleToInt(double number)
    {
        return (int) Math.Round(number, MidpointRounding.AwayFromZero);
    }

    public static Result<int> TryConvertDoubleToInt(double number)
    {
        // NaN and infinity are rejected before rounding, because casting them to int gives no
        // meaningful value.
        if (double.IsNaN(number) || double.IsInfinity(number))
        {
            return new Error<int>($"Value '{number}' cannot be converted to Int32.");
        }

        double rounded = Math.Round(number, MidpointRounding.AwayFromZero);
        // The range check runs on the rounded value. For example, 2147483647.4 passes as
        // 2147483647, but 2147483647.5 rounds to 2147483648 and fails.
        if (rounded < int.MinValue || rounded > int.MaxValue)
        {
            return new Error<int>($"Value '{number}' is outside the Int32 range after rounding.");
        }

        return new Ok<int>((int) rounded);
    }

    public static int ConvertDecimalToInt(decimal number)
    {
        return (int) Math.Round(number, MidpointRounding.AwayFromZero);
    }

    public static Result<int> TryConvertDecimalToInt(decimal number)
    {
        // Decimal has no NaN or infinity, so only the Int32 range is checked after rounding.
        decimal rounded = Math.Round(number, MidpointRounding.AwayFromZero);
        if (rounded < int.MinValue || rounded > int.MaxValue)
        {
            return new Error<int>($"Value '{number}' is outside the Int32 range after rounding.");
        }

        return new Ok<int>((int) rounded);
    }

    public static bool IsNumberUSFormat(this string text)
    {
        return double.TryParse(text, NumberStyles.Number, CultureInfoUS, out _);
    }

    public static bool TryConvertTextToNumberUSFormat(string text, out double doubleValue)
    {
        return double.TryParse(text, NumberStyles.Number, CultureInfoUS, out doubleValue);
    }
}

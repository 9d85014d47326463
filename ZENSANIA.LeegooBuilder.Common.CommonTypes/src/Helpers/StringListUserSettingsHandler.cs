using System.Globalization;

using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;

/// <summary>
/// Stores settings as "name=value" lines inside a TStringList and reads and writes them as one
/// delimited text.
/// </summary>
public class StringListUserSettingsHandler
{
    private readonly TStringList _stringList;

    public StringListUserSettingsHandler()
    {
        _stringList = new TStringList();
    }

    public StringListUserSettingsHandler(string userSettingsText)
    {
        // The stored text is parsed here with the list's own delimiter rules; GetSettingsAsString
        // produces text in that same form.
        _stringList = new TStringList { DelimitedText = userSettingsText };
    }

    /// <summary>
    /// Adds a new settings to the list, if the value is not empty.
    /// This method does not check if the setting already exists. To avoid duplicates use AddOrUpdate instead.
    /// </summary>
    /// <param name="settingName">Name of the setting</param>
    /// <param name="value">Value of the setting</param>
    public void Add(string settingName, object value)
    {
        var valueString = FormatValue(value);
        // A null value, or one whose text is empty, is never stored, and the method gives no sign
        // that it was skipped.
        if (!string.IsNullOrEmpty(valueString))
        {
            _stringList.Add(settingName + "=" + valueString);
        }
    }

    /// <summary>
    /// Adds a new setting to the list or updates an existing one, if the value is not empty.
    /// If a setting with the same name exists, the value is updated. If not, it is added.
    /// </summary>
    /// <param name="settingName">Name of the setting</param>
    /// <param name="value">Value of the setting</param>
    public void AddOrUpdate(string settingName, object value)
    {
        var valueString = FormatValue(value);
        if (string.IsNullOrEmpty(valueString))
        {
            // An empty value also leaves any existing entry unchanged; it does not clear it.
            return;
        }

        var index = _stringList.IndexOfName(settingName);
        if (index >= 0)
        {
            _stringList[index] = settingName + "=" + valueString;
        }
        else
        {
            _stringList.Add(settingName + "=" + valueString);
        }
    }

    /// <summary>
    /// Gets the value of a setting as string
    /// </summary>
    /// <param name="settingName">Name of the setting</param>
    /// <returns>Value of the setting</returns>
    public string GetValue(string settingName)
    {
        return _stringList.Values(settingName);
    }

    /// <summary>
    /// Gets the value of a setting as bool
    /// </summary>
    /// <param name="settingName">Name of the setting</param>
    /// <returns>Value of the setting</returns>
    public bool GetValueAsBool(string settingName)
    {
        var value = GetValue(settingName);
        // Any missing or unparsable value reads as false.
        return !string.IsNullOrEmpty(value) && bool.TryParse(value, out var result) && result;
    }

    /// <summary>
    /// Gets the value of a setting as integer
    /// </summary>
    /// <param name="settingName">Name of the setting</param>
    /// <returns>Value of the setting</returns>
    public int GetValueAsInteger(string settingName)
    {
        var value = GetValue(settingName);
        // Unlike the double reader, a value that is not a valid integer raises an exception from
        // Convert.ToInt32 instead of returning 0.
        return value == string.Empty ? 0 : Convert.ToInt32(value);
    }

    /// <summary>
    /// Gets the value of a setting as double. The value is always interpreted with the invariant culture,
    /// so a stored value like "350.83333333333331" is read back correctly regardless of the culture in use.
    /// </summary>
    /// <param name="settingName">Name of the setting</param>
    /// <returns>Value of the setting</returns>
    public double GetValueAsDouble(string settingName)
    {
        return ParseDouble(GetValue(settingName));
    }

    /// <summary>
    /// Formats a value so that it is stored as a culture-independent string.
    /// Floating point values are always formatted with the invariant culture, so using
    /// the "." decimal separator regardless of the culture of the computer in use.
    /// </summary>
    /// <param name="value">Value of the setting</param>
    /// <returns>Culture-independent string representation of the value</returns>
    public static string FormatValue(object value)
    {
        return value switch
        {
            double doubleValue => FormatDouble(doubleValue),
            float floatValue => FormatDouble(floatValue),
            decimal decimalValue => decimalValue.ToString(CultureInfo.InvariantCulture),
            null => string.Empty,
            _ => $"{value}",
        };
    }

    /// <summary>
    /// Formats a double value culture-independent. The invariant culture guarantees a "." as
    /// decimal separator.
    /// </summary>
    /// <param name="value">Value of the setting</param>
    /// <returns>Culture-independent string representation of the value</returns>
    public static string FormatDouble(double value)
    {
        return value.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Parses a double stored with the culture-independent handling: the value is interpreted
    /// with the invariant culture. If parsing fails and the value uses a "," as decimal separator
    /// (as in older stored settings), it is retried with the "," replaced by a ".".
    /// </summary>
    /// <param name="value">Value of the setting</param>
    /// <returns>Double that was read back</returns>
    public static double ParseDouble(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return 0;
        }

        if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var result))
        {
            return result;
        }

        // The fallback applies only when no '.' is present, so "350,5" reads as 350.5, while
        // "1.234,5" falls through and yields 0.
        if (value.Contains(',') && !value.Contains('.') &&
            double.TryParse(value.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out result))
        {
            return result;
        }

        // Unparsable text reads as 0, the same as a missing setting.
        return 0;
    }

    /// <summary>
    /// Gets the value of a setting as Guid
    /// </summary>
    /// <param name="settingName">Name of the setting</param>
    /// <returns>Value of the setting</returns>
    public Guid GetValueAsGuid(string settingName)
    {
        // A missing or malformed value yields Guid.Empty.
        return Guid.TryParse(this.GetValue(settingName), out var guid) ? guid : Guid.Empty;
    }

    public string GetSettingsAsString()
    {
        // An empty list always gives an empty string rather than whatever DelimitedText would
        // produce for no entries.
        return _stringList.Count > 0 ? _stringList.DelimitedText : string.Empty;
    }

    public string[] GetNames()
    {
        var names = new string[_stringList.Count];
        for (var i = 0; i < _stringList.Count; i++)
        {
            names[i] = _stringList.Names(i);
        }

        return names;
    }
}

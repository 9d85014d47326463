/*
 * Defines where a configuration item came from. There is a fixed set of built-in origins with
 * values 0, 1, 3, 4, 5 and 6, and a custom list numbered in steps of 100.
 * LoadCustomConfigurationItemOrigins must run before GetCustomOrigin; otherwise it throws. Origins
 * compare equal by name alone. Implicit conversions map an origin to its int value or name, and an
 * int back to a built-in or custom origin.
 */
using System.Linq;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;

public static class ConfigurationItemOrigins
{
    /// <summary>
    /// Stays null until the load method runs, and CustomOrigins returns it as is.
    /// </summary>
    private static List<ConfigurationItemOrigin> _customOrigins = null;
    private static bool _customConfigurationItemOriginsLoaded = false;

    public static readonly ConfigurationItemOrigin None = new ConfigurationItemOrigin("None", 0);
    public static readonly ConfigurationItemOrigin Logic = new ConfigurationItemOrigin("Logic", 1);
    public static readonly ConfigurationItemOrigin Manually = new ConfigurationItemOrigin("Manually", 3);
    public static readonly ConfigurationItemOrigin Initial = new ConfigurationItemOrigin("Initial", 4);
    public static readonly ConfigurationItemOrigin Script = new ConfigurationItemOrigin("Script", 5);
    public static readonly ConfigurationItemOrigin PriceList = new ConfigurationItemOrigin("PriceList", 6);

    public static List<ConfigurationItemOrigin> CustomOrigins => _customOrigins;

    public static void LoadCustomConfigurationItemOrigins(List<string> origins)
    {
        // Each load replaces the earlier custom list, and it renumbers from 100.
        _customOrigins = new List<ConfigurationItemOrigin>();
        // Two names load as 100 and 200, which keeps them clear of the built-in values. A null
        // list still marks the origins as loaded, with an empty custom list.
        int value = 100;
        if (origins != null)
        {
            foreach (var origin in origins)
            {
                _customOrigins.Add(new ConfigurationItemOrigin(origin, value));
                value += 100;
            }
        }

        _customConfigurationItemOriginsLoaded = true;
    }

    public static ConfigurationItemOrigin GetCustomOrigin(string name)
    {
        CheckIfCustomConfigurationItemOriginsAreLoaded();

        // The match is ordinal and case-sensitive. With duplicate names, the first one wins.
        var result = _customOrigins.FirstOrDefault(item => item.Name.Equals(name));
        if (result == null)
        {
            throw new KeyNotFoundException($"CustomOrigin '{name}' could not be found!\nCheck CustomConfigurationItemOrigins in app.config.");
        }

        return result;
    }

    private static void CheckIfCustomConfigurationItemOriginsAreLoaded()
    {
        if (!_customConfigurationItemOriginsLoaded)
        {
            throw new KeyNotFoundException("CustomConfigurationItemOrigins not loaded!");
        }
    }

}


[DataContract]
public class ConfigurationItemOrigin
{
    public ConfigurationItemOrigin()
    {
    }

    public ConfigurationItemOrigin(string name, int value)
    {
        Name = name;
        Value = value;
    }

    public override string ToString()
    {
        return $"{Name} ({Value})";
    }

    /// <summary>
    /// The setters are private, so only the constructor or the serializer sets these values.
    /// </summary>
    [DataMember]
    public string Name { get; private set; }
    [DataMember]
    public int Value { get; private set; }

    public override bool Equals(object obj)
    {
        var configurationItemOrigin = obj as ConfigurationItemOrigin;
        if (configurationItemOrigin == null)
        {
            return false;
        }
        // This defers to the == operator, which compares Name only, so two origins with the same
        // name and different values are equal.
        return configurationItemOrigin == this;
    }

    public override int GetHashCode()
    {
        // The hash uses Name only, to agree with the name-based equality.
        return Name.GetHashCode();
    }

    public static bool operator ==(ConfigurationItemOrigin origin1, ConfigurationItemOrigin origin2)
    {
        // Both sides are cast to object so the null checks use reference comparison and do not
        // call this operator again.
        if ((object)origin1 == null && (object)origin2 == null)
        {
            return true;
        }
        if ((object)origin1 == null || (object)origin2 == null)
        {
            return false;
        }

        return origin1.Name == origin2.Name;
    }

    public static bool operator !=(ConfigurationItemOrigin origin1, ConfigurationItemOrigin origin2)
    {
        return !(origin1 == origin2);
    }

    public static implicit operator int?(ConfigurationItemOrigin configurationItemOrigin)
    {
        return configurationItemOrigin.Value;
    }

    /// <summary>
    /// 3 gives Manually and 200 gives the second custom origin. A value such as 2 with no match
    /// returns null. Any value that is not built in is looked up in CustomOrigins, so the custom
    /// list must be loaded first.
    /// </summary>
    public static implicit operator ConfigurationItemOrigin(int originValue)
    {
        if (originValue == ConfigurationItemOrigins.None.Value)
        {
            return ConfigurationItemOrigins.None;
        }
        else if (originValue == ConfigurationItemOrigins.Manually.Value)
        {
            return ConfigurationItemOrigins.Manually;
        }
        else if (originValue == ConfigurationItemOrigins.Logic.Value)
        {
            return ConfigurationItemOrigins.Logic;
        }
        else if (originValue == ConfigurationItemOrigins.Script.Value)
        {
            return ConfigurationItemOrigins.Script;
        }
        else if (originValue == ConfigurationItemOrigins.Initial.Value)
        {
            return ConfigurationItemOrigins.Initial;
        }
        else if (originValue == ConfigurationItemOrigins.PriceList.Value)
        {
            return ConfigurationItemOrigins.PriceList;
        }

        return ConfigurationItemOrigins.CustomOrigins.FirstOrDefault(item => item.Value == originValue);
    }

    public static implicit operator string(ConfigurationItemOrigin configurationItemOrigin)
    {
        return configurationItemOrigin.Name;
    }
}

using System.Globalization;
using System.Reflection;

namespace ZENSANIA.EntityHelpers;

public static class PropertyPathHelpers
{
    /// <summary>
    /// Sets the property that the dotted path names below <paramref name="entity"/>, the text converted to its type.
    /// Leading path parts that are no property of the entity (e.g. "Model.Proposal." before "Title") are passed over.
    /// Returns false when the path leads nowhere or an object on the way is null.
    /// </summary>
    public static bool SetPropertyValue(object entity, string propertyPath, string value)
    {
        if (entity == null || string.IsNullOrEmpty(propertyPath))
            return false;
        var parts = propertyPath.Split('.', StringSplitOptions.RemoveEmptyEntries);
        for (int start = 0; start < parts.Length; start++)
        {
            if (entity.GetType().GetProperty(parts[start]) == null)
                continue;
            object target = entity;
            for (int i = start; i < parts.Length - 1; i++)
            {
                target = target.GetType().GetProperty(parts[i])?.GetValue(target);
                if (target == null)
                    return false;
            }
            var property = target.GetType().GetProperty(parts[^1]);
            if (property == null || !property.CanWrite)
                return false;
            property.SetValue(target, ConvertFromString(value, property.PropertyType));
            return true;
        }
        return false;
    }

    /// <summary>
    /// The text as a value of <paramref name="type"/> (invariant culture); empty text gives null (or the default of a
    /// non-nullable value type).
    /// </summary>
    public static object ConvertFromString(string value, Type type)
    {
        var underlying = Nullable.GetUnderlyingType(type) ?? type;
        if (string.IsNullOrEmpty(value))
            return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
        if (underlying == typeof(string))
            return value;
        if (underlying == typeof(Guid))
            return Guid.Parse(value);
        if (underlying.IsEnum)
            return Enum.Parse(underlying, value, true);
        if (underlying == typeof(bool) && int.TryParse(value, out var number))
            return number != 0;
        if (underlying == typeof(int) && int.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out var integer))
            return integer;
        if (underlying == typeof(DateTime))
            return DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal);
        return Convert.ChangeType(value, underlying, CultureInfo.InvariantCulture);
    }
}

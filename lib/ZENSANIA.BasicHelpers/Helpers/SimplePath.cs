using System.Collections;
using System.Reflection;

namespace ZENSANIA.BasicHelpers.Helpers;

/// <summary>
/// Reads a value along a dotted property path ("Company.Name") from an object.
/// </summary>
public static class SimplePath
{
    /// <summary>
    /// Follows the path through public properties (and dictionary keys). Returns false when a
    /// step cannot be read; a null on the way ends the walk with a null value and true.
    /// </summary>
    public static bool TryGet(object source, string path, out object value)
    {
        value = null;
        if (source == null || string.IsNullOrEmpty(path))
            return false;

        object current = source;
        foreach (var part in path.Split('.'))
        {
            if (current == null)
            {
                value = null;
                return true;
            }

            if (current is IDictionary dictionary)
            {
                if (!dictionary.Contains(part))
                    return false;
                current = dictionary[part];
                continue;
            }

            var property = current.GetType().GetProperty(part, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            if (property == null || !property.CanRead || property.GetIndexParameters().Length > 0)
                return false;
            current = property.GetValue(current);
        }

        value = current;
        return true;
    }
}

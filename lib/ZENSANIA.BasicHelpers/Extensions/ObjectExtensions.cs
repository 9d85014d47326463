using System.Reflection;
using System.Security.Cryptography;

namespace ZENSANIA.BasicHelpers.Extensions;

public static class ObjectExtensions
{
    /// <summary>A 32-byte key: the SHA-256 hash of the GUID's bytes.</summary>
    public static byte[] CreateShaKeyFromGuid(this Guid guid)
    {
        return SHA256.HashData(guid.ToByteArray());
    }

    /// <summary>Reads the rest of the stream into a byte array.</summary>
    public static byte[] ToByteArray(this Stream stream)
    {
        if (stream is MemoryStream memory)
            return memory.ToArray();
        using var copy = new MemoryStream();
        stream.CopyTo(copy);
        return copy.ToArray();
    }

    /// <summary>
    /// The value that <paramref name="selector"/> reads from the type's attribute, or default
    /// when the type has no such attribute.
    /// </summary>
    public static TValue GetAttributeValue<TAttribute, TValue>(this Type type, Func<TAttribute, TValue> selector) where TAttribute : Attribute
    {
        var attribute = type.GetCustomAttribute<TAttribute>(true);
        return attribute == null ? default : selector(attribute);
    }

    /// <summary>
    /// The value that <paramref name="selector"/> reads from the member's attribute, or default
    /// when the member has no such attribute.
    /// </summary>
    public static TValue GetAttributeValue<TAttribute, TValue>(this MemberInfo member, Func<TAttribute, TValue> selector) where TAttribute : Attribute
    {
        var attribute = member.GetCustomAttribute<TAttribute>(true);
        return attribute == null ? default : selector(attribute);
    }

    /// <summary>True when the type implements (or is) the interface <typeparamref name="TInterface"/>.</summary>
    public static bool ImplementsInterface<TInterface>(this Type type)
    {
        return type != null && typeof(TInterface).IsAssignableFrom(type);
    }

    /// <summary>Finds a public instance property by name.</summary>
    public static bool TryGetProperty(this Type type, string name, out PropertyInfo property)
    {
        property = type?.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
        return property != null;
    }

    /// <summary>The public instance property of the object's type with that name, or null.</summary>
    public static PropertyInfo GetProperty(this object obj, string name)
    {
        return obj?.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
    }
}

/*
 * Reads and writes an object as a file in JSON or XmlSerializer form. Any exception becomes an
 * Error result, so callers check Successful instead of catching.
 */
using System.Xml.Serialization;
using ZENSANIA.DataTransfer.DTO.Common;

namespace ZENSANIA.SerializeHelper.Serializers;

/// <summary>The formats a file of <see cref="BinarySerializer"/> may be in.</summary>
public enum BinarySerializeMethod
{
    /// <summary>XML of the .NET XmlSerializer.</summary>
    XmlNet,
    /// <summary>UTF-8 JSON.</summary>
    Json,
}

/// <summary>Reads and writes objects as files in a chosen format.</summary>
public static class BinarySerializer
{
    public static Result<T> Deserialize<T>(string file, BinarySerializeMethod method)
    {
        try
        {
            if (method == BinarySerializeMethod.Json)
                return JsonSerializer.Deserialize<T>(File.ReadAllBytes(file));

            using var stream = File.OpenRead(file);
            // Any method value other than Json, including an undefined enum value, is read as XML.
            return new Ok<T>((T)new XmlSerializer(typeof(T)).Deserialize(stream));
        }
        catch (Exception ex)
        {
            return new Error<T>(ex);
        }
    }

    public static Result Serialize(object value, string file, BinarySerializeMethod method)
    {
        try
        {
            if (method == BinarySerializeMethod.Json)
            {
                var bytes = JsonSerializer.SerializeToBytes(value);
                // A failed JSON conversion returns its error before the file is touched.
                if (!bytes.Successful)
                    return new Error(bytes);
                File.WriteAllBytes(file, bytes.Value);
                return new Ok();
            }

            using var stream = File.Create(file);
            // The serializer takes the value's runtime type, so a derived object is written with
            // its own members.
            new XmlSerializer(value.GetType()).Serialize(stream, value);
            return new Ok();
        }
        catch (Exception ex)
        {
            return new Error(ex);
        }
    }
}

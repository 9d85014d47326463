/*
 * Serializes objects to UTF-8 JSON and back with Newtonsoft.Json, catching exceptions into Error
 * results. The byte and async forms build on the string methods, and SerializeHelperService uses
 * the same shared Settings.
 */
using System.Text;
using Newtonsoft.Json;
using ZENSANIA.DataTransfer.DTO.Common;

namespace ZENSANIA.SerializeHelper.Serializers;

/// <summary>JSON (UTF-8) serializing that reports failures as results.</summary>
public static class JsonSerializer
{
    /// <summary>
    /// Ignore skips a property whose value loops back to an object already being written instead of
    /// throwing, while null values are still written.
    /// </summary>
    internal static readonly JsonSerializerSettings Settings = new()
    {
        ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        NullValueHandling = NullValueHandling.Include,
    };

    public static Result<string> SerializeToString(object value)
    {
        try
        {
            return new Ok<string>(JsonConvert.SerializeObject(value, Settings));
        }
        catch (Exception ex)
        {
            return new Error<string>(ex);
        }
    }

    public static Result<byte[]> SerializeToBytes(object value)
    {
        var text = SerializeToString(value);
        // A failed string result is passed on as an Error of bytes.
        return text.Successful ? new Ok<byte[]>(Encoding.UTF8.GetBytes(text.Value)) : new Error<byte[]>(text);
    }

    public static Task<Result<byte[]>> SerializeToBytesAsync(object value)
    {
        // Synchronous, so the task is complete when returned.
        return Task.FromResult(SerializeToBytes(value));
    }

    public static Result<T> Deserialize<T>(byte[] data)
    {
        try
        {
            // A null array throws in GetString and comes back as an Error.
            return new Ok<T>(JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(data), Settings));
        }
        catch (Exception ex)
        {
            return new Error<T>(ex);
        }
    }

    public static Task<Result<T>> DeserializeAsync<T>(byte[] data)
    {
        return Task.FromResult(Deserialize<T>(data));
    }
}

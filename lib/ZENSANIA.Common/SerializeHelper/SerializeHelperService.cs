using System.Text;
using Newtonsoft.Json;

namespace ZENSANIA.SerializeHelper.Context;

/// <summary>
/// Turns objects into bytes and back for export archives (UTF-8 JSON; loops are cut). Throws on
/// failure.
/// </summary>
public static class SerializeHelperService
{
    public static byte[] SerializeObject(object value)
    {
        return Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value, Serializers.JsonSerializer.Settings));
    }

    public static T DeserializeObject<T>(byte[] data)
    {
        return JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(data), Serializers.JsonSerializer.Settings);
    }
}

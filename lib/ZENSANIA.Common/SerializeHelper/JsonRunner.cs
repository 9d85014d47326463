using Newtonsoft.Json;

namespace ZENSANIA.SerializeHelpers;

/// <summary>Plain JSON text to object and back; throws on malformed text.</summary>
public static class JsonRunner
{
    public static T Deserialize<T>(string json) => JsonConvert.DeserializeObject<T>(json);

    public static string Serialize(object value) => JsonConvert.SerializeObject(value);
}

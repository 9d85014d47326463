namespace ZENSANIA.SerializeHelper.Model;

/// <summary>How a serializing or deserializing call went; the helpers report failures here instead of throwing.</summary>
public class SerializeHelperReturnParameter
{
    public bool Successful { get; set; } = true;

    /// <summary>Set when the file to read was not there; the call still counts as successful.</summary>
    public bool FileDoesNotExist { get; set; }

    public Exception Exception { get; set; }

    public string Error { get; set; }

    internal static SerializeHelperReturnParameter Failed(Exception exception)
    {
        return new SerializeHelperReturnParameter { Successful = false, Exception = exception, Error = exception.Message };
    }
}

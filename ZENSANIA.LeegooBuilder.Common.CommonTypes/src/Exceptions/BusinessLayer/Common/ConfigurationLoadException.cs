namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Common;

/// <summary>
/// Exception for loading KBE2 configuration file
/// </summary>
public class ConfigurationLoadException:BusinessLayerException
{
    /// <summary>
    /// Raised when a configuration file cannot be loaded.
    /// </summary>
    public ConfigurationLoadException(string message) : base(message)
    {
    }
}

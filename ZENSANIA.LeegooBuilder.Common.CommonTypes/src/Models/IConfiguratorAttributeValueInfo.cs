namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    /// <summary>
    /// A selectable value of a configurator attribute (ConfiguratorAttributeInfo.IRange); no caller
    /// reads a member through it.
    /// </summary>
    public interface IConfiguratorAttributeValueInfo
    {
    }
}

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorLogicService.ConfiguratorLogicClasses.PropertyOptions
{
    /// <summary>
    /// Where a configurator image is loaded from.
    /// </summary>
    public enum ImageSources
    {
        Database
    }
}

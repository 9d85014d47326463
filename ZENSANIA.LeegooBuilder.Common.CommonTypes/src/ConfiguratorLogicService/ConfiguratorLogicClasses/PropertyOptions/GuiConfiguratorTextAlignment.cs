namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorLogicService.ConfiguratorLogicClasses.PropertyOptions
{
    /// <summary>
    /// Text alignment of a configurator edit item; Default leaves it to the item type.
    /// </summary>
    public enum GuiConfiguratorTextAlignment
    {
        Default
    }
}

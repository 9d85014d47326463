namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorLogicService.ConfiguratorLogicClasses.PropertyOptions
{
    /// <summary>
    /// Vertical alignment of a configurator edit item label.
    /// </summary>
    public enum EsLabelVerticalAlignment
    {
        Center
    }
}

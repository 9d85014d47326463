namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses
{
    /// <summary>
    /// Result field of an attribute rule; stored as its number.
    /// </summary>
    public enum ConfiguratorAttributeRulesResultFields
    {
        Value,
        PresetValue,
        ReadOnly,
        Styles,
        IsCommited,
        Visible,
        ValueFuture,
        PresetValueFuture,
        Infotext,
        Multiselect
    }
}

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses
{
    /// <summary>
    /// Result field of a structure item rule; stored as its number.
    /// </summary>
    public enum ConfiguratorStructureItemRulesResultFields
    {
        Quantity,
        Selection,
        IsCommited,
        Styles,
        Dependencies,
        QuantityFuture
    }
}

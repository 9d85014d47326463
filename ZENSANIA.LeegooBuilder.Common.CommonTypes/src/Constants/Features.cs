namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants
{
    /// <summary>
    /// Features that a setting can hide.
    /// </summary>
    public enum Features
    {
        Accessories,
        AttributeFilters,
        FreeItems,
        KitchenDesigner,
        OwnedInstances
    }
}

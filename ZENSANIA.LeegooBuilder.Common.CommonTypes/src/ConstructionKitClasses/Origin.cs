namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConstructionKitClasses
{
    /// <summary>
    /// Source of a price list item: the system itself or a constraint that pulled it in.
    /// </summary>
    public enum Origin
    {
        System,
        Constraint
    }
}

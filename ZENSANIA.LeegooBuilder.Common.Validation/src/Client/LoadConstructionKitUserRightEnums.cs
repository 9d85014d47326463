namespace ZENSANIA.LeegooBuilder.Common.Validation.Client
{
    /// <summary>
    /// Rights for loading construction kits. NotDefined is 0 and stands alone when the user has
    /// neither right; the other two values are separate bits.
    /// </summary>
    public enum LoadConstructionKitUserRightEnums
    {
        NotDefined = 0,
        FilterByUserBusifield = 0x01,
        FilterByUserProductGroups = 0x02
    }
}

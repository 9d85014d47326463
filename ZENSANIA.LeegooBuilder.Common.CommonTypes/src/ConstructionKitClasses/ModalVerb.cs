namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConstructionKitClasses
{
    /// <summary>
    /// Modal verb of a price list component; no caller names a member.
    /// </summary>
    public enum ModalVerb
    {
    }
}

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Utils
{
    /// <summary>
    /// Values of Element.IsSumItem: 0 is no sum item; each value above it is its own subtotal key.
    /// </summary>
    public enum IsSumItemType
    {
        NoSubTotal = 0
    }
}

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Pricelist;

/// <summary>
/// In PriceList (PricelistElementAsbsolute -> Pricelist Element IElement) were found more than one internal elementIds.
/// </summary>
public class UnambiguouslyDeterminedInternalElementIdInPriceListException : Exception
{
    /// <summary>
    /// InternalElementId may be null. This type derives from Exception, so BusinessLayerException
    /// handlers do not catch it.
    /// </summary>
    public UnambiguouslyDeterminedInternalElementIdInPriceListException(string message, Guid? internalElementId) : base(message)
    {
        InternalElementId = internalElementId;
    }

    /// <summary>
    /// Same as the other constructor, but keeps the original exception as the inner exception.
    /// </summary>
    public UnambiguouslyDeterminedInternalElementIdInPriceListException(string message, Exception innerException, Guid? internalElementId) : base(message, innerException)
    {
        InternalElementId = internalElementId;
    }

    /// <summary>
    /// InternalElementId were found in a pricelist
    /// </summary>
    public Guid? InternalElementId { get; }
}

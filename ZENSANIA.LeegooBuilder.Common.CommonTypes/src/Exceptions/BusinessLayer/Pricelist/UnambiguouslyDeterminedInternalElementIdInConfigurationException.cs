namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Pricelist;

/// <summary>
/// In configuration were found more than one internal elementIds.
/// </summary>
public class UnambiguouslyDeterminedInternalElementIdInConfigurationException : Exception
{
    /// <summary>
    /// InternalElementId may be null; it is the id found in the configuration, not a list of all
    /// ids that clash.
    /// </summary>
    public UnambiguouslyDeterminedInternalElementIdInConfigurationException(string message, Guid? internalElementId) : base(message)
    {
        InternalElementId = internalElementId;
    }

    /// <summary>
    /// Same as the other constructor, but keeps the original exception as the inner exception.
    /// </summary>
    public UnambiguouslyDeterminedInternalElementIdInConfigurationException(string message, Exception innerException, Guid? internalElementId) : base(message, innerException)
    {
        InternalElementId = internalElementId;
    }

    /// <summary>
    /// InternalElementId were found in a configuration
    /// </summary>
    public Guid? InternalElementId { get; }
}

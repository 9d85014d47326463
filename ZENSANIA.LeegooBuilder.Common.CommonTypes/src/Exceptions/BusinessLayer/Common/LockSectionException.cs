namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Common;

/// <summary>
/// Exception for a failure in <see cref="ILockSemaphoreGenerator.LockSection"/>
/// </summary>
public class LockSectionException:BusinessLayerException
{
    /// <summary>
    /// Additional information for the exception.
    /// </summary>
    public string AdditionalInformation { get; private set; }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="message">The exception message.</param>
    /// <param name="additionalInformation">More information.</param>
    public LockSectionException(string message, string additionalInformation) : base(message)
    {
        // AdditionalInformation is kept apart from Message and is not added to it, so logs must
        // read it separately.
        AdditionalInformation = additionalInformation;
    }
}

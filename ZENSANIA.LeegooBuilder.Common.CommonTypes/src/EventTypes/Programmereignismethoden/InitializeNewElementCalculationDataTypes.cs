using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class InitializeNewElementCalculationDataArgs
{
    /// <inheritdoc />
    public InitializeNewElementCalculationDataArgs(bool isCopy)
    {
        // IsCopy is fixed at construction; StammCalculationDataItem only carries data when it is
        // true.
        IsCopy = isCopy;
    }

    #region Properties

    /// <summary>
    /// Gets or sets the exisitng data item(works if IsCopy = true only).
    /// </summary>
    /// <value>
    /// The item.
    /// </value>
    public StammCalculationDataItem StammCalculationDataItem { get; set; }

    /// <summary>
    /// Gets the element.
    /// </summary>
    /// <value>
    /// The element.
    /// </value>
    public Element Element { get; set; }

    /// <summary>
    /// Gets the should initialize from existing(IsCopy == true)
    /// </summary>
    /// <value>
    /// IsCopy.
    /// </value>
    public bool IsCopy { get; }

    #endregion
}

public class InitializeNewElementCalculationDataReturnArgs
{
}

using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class LoadElementsArgs
{
    /// <summary>
    /// Gets or sets the elements.
    /// </summary>
    /// <value>
    /// The elements.
    /// </value>
    public IQueryable<Element> Elements { get; set; }
    public string CurrentSchemaName { get; set; }
    /// <summary>
    /// Context is nullable, so a hook has to handle the case where no source is known.
    /// </summary>
    public NavigationSource? Context { get; set; }
}

public class LoadElementsReturnArgs
{
    /// <summary>
    /// Gets or sets the filtered elements.
    /// </summary>
    /// <value>
    /// The filtered elements.
    /// </value>
    public IQueryable<Element> FilteredElements { get; set; }
}

using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

/// <summary>
/// Argument class used to load companies.
/// </summary>
public class LoadCompaniesArgs
{
    /// <summary>
    /// Init-only, so the navigation source cannot change once the hook receives the arguments.
    /// </summary>
    public NavigationSource? NavigationSource { get; init; }
    /// <summary>
    /// Gets or sets the companies.
    /// </summary>
    /// <value>
    /// The companies.
    /// </value>
    public IQueryable<CompanyItem> Companies { get; set; }
}

/// <summary>
/// Returnvalue for event "LoadCompanies".
/// </summary>
public class LoadCompaniesReturnArgs
{
    /// <summary>
    /// Gets or sets the filtered companies.
    /// </summary>
    /// <value>
    /// The filtered companies.
    /// </value>
    public IQueryable<CompanyItem> FilteredCompanies { get; set; }
}

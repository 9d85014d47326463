using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class InitializeNewCompanyArgs
{
    /// <inheritdoc />
    public override string ToString()
    {
        // Uses "n/a" so that logging never throws when no company has been attached.
        var companyId = Company == null ? "n/a" : Company.CompanyID;
        return $"Company = {companyId}";
    }

    #region Properties

    /// <summary>
    /// Gets or sets the company.
    /// </summary>
    /// <value>
    /// The item.
    /// </value>
    public CompanyItem Company { get; set; }

    #endregion
}

public class InitializeNewCompanyReturnArgs
{
}

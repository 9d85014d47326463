using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class InitializeNewPersonArgs
{
    /// <inheritdoc />
    public override string ToString()
    {
        // Each part falls back to "n/a" independently, so a person without a company still logs.
        var personId = Person == null ? "n/a" : Person.PersonID;
        var companyId = Company == null ? "n/a" : Company.CompanyID;
        return $"Person = {personId}, Company = {companyId}";
    }

    #region Properties

    /// <summary>
    /// Gets or sets the company.
    /// </summary>
    /// <value>
    /// The item.
    /// </value>
    public CompanyItem Company { get; set; }

    /// <summary>
    /// Gets or sets the person.
    /// </summary>
    /// <value>
    /// The item.
    /// </value>
    public PersonItem Person { get; set; }

    #endregion
}

public class InitializeNewPersonReturnArgs
{
}

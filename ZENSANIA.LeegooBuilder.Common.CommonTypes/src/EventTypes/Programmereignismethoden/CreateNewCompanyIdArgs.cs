/*
 * Wraps the CompanyItem in Instance; its text summary shows CompanyID and Name1 separated by a
 * space, or n/a when Instance is null.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class CreateNewCompanyIdArgs
{
    public CompanyItem Instance { get; set; }

    public override string ToString()
    {
        var instanceStr = Instance == null ? "n/a" : $"{Instance.CompanyID} {Instance.Name1}";
        return $"Instance = {instanceStr}";
    }
}

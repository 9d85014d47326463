/*
 * Holds a PersonItem in Instance and its CompanyItem in Company; the summary shows Name, a comma
 * and FirstName of Instance, and ignores Company.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class CreateNewPersonIdArgs
{
    public override string ToString()
    {
        var instanceStr = Instance == null ? "n/a" : $"{Instance.Name}, {Instance.FirstName}";
        return $"Instance = {instanceStr}";
    }
    public PersonItem Instance { get; set; }
    public CompanyItem Company { get; set; }
}

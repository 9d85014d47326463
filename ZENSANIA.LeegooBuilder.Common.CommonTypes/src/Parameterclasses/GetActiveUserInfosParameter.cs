/*
 * Asks for active-user information, optionally including license information.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    public class GetActiveUserInfosParameter
    {
        public bool IncludeLicenseInformation { get; set; }
    }
}

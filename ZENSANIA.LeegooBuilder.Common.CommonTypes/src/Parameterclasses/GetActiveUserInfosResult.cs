/*
 * Holds active and total user counts, both nullable so they can stay unset, plus license
 * information.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    public class GetActiveUserInfosResult
    {
        public int? ActiveUserCount { get; set; }

        public int? AllUsersCount { get; set; }

        public LicenseInformationG3 LicenseInformation { get; set; }
    }
}

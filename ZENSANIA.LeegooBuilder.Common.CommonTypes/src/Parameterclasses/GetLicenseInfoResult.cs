/*
 * Wraps license information for a license query; the parameterless constructor leaves it null, and
 * the other sets it directly.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;

public class GetLicenseInfoResult
{
    public LicenseInformationG3 LicenseInformation { get; set; }

    public GetLicenseInfoResult()
    {
    }

    public GetLicenseInfoResult(LicenseInformationG3 licenseInformation)
    {
        LicenseInformation = licenseInformation;
    }
}

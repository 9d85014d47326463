/*
 * Holds license seat counts per user kind, plus flags, an expiry date and extra feature counts;
 * ExtraFeatures starts as an empty dictionary rather than null.
 */
using System;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    public class LicenseInformationG3 
    {
        public int? Admin { get; set; }
        public int? Normal { get; set; }
        public int? ReadOnly { get; set; }
        public bool IsCompanyLicense { get; set; }
        public bool IsTestVersion { get; set; }

        public DateTime? ValidTo { get; set; }
        public Dictionary<DataTransfer.DTO.License.LicenseType , int> ExtraFeatures { get; set; } = new Dictionary<DataTransfer.DTO.License.LicenseType, int>();

        public int GetTotalLicenseCount()
        {
            // A null count counts as zero: Admin 2, Normal null and ReadOnly 5 gives 7.
            return Normal.GetValueOrDefault() + Admin.GetValueOrDefault() + ReadOnly.GetValueOrDefault();
        }

    }
}

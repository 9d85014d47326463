using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.DataTransfer.DTO.DynamicQuery;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;

namespace ZENSANIA.LeegooBuilder.Business.Contracts.Services
{
    /// <summary>
    /// ISysProfileService
    /// </summary>
    public interface ISysProfileService
    {
        /// <summary>
        /// Get sys profiles
        /// </summary>
        /// <returns>The result object</returns>
        Result<ApplyQueryResult<List<string>>> GetSysProfiles(GetSysProfilesParameter parameter);

        /// <summary>
        /// Get sys profiles async way
        /// </summary>
        /// <returns>The result object</returns>
        Task<Result<ApplyQueryResult<List<string>>>> GetSysProfilesAsync(GetSysProfilesParameter parameter);

        /// <summary>
        /// Load SysProfile objects
        /// </summary>
        /// <returns>List with all SysProfile objects</returns>
        List<string> GetSysProfile();

        /// <summary>
        /// Get all the regionprofiles
        /// </summary>
        RegionProfiles LoadRegionProfiles();

        /// <summary>
        /// Get specific region profile
        /// </summary>
        RegionProfile LoadRegionProfileByPrimaryKey(Guid profileID);

    }
}

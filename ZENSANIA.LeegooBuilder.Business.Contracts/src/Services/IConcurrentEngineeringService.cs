/*
 * Declares how concurrent engineering entry points are queried and set. Both load methods take the
 * same settings object.
 */
using System.Collections.Generic;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConcurrentEngineering;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.ConcurrentEngineering;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;

namespace ZENSANIA.LeegooBuilder.Business.Contracts.Services
{
    public interface IConcurrentEngineeringService
    {
        IEnumerable<ConcurrentEngineeringEntryPointInfo> LoadEntryPointInfos(LoadEntryPointInfoSettings loadEntryPointInfoSettings);

        /// <summary>
        /// Setting an entry point returns its checkout info wrapped in a CoreResponse.
        /// </summary>
        CoreResponse<ConcurrentEngineeringCheckoutInfo> SetEntryPoint(ConcurrentEngineeringEntryPointSettings entryPointSettings);

        List<ConcurrentEngineeringCheckoutInfo> LoadCheckoutInfos(LoadEntryPointInfoSettings loadEntryPointInfoSettings);
    }
}

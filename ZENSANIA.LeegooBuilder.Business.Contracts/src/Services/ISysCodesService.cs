using System.Collections.Generic;
using System.Threading.Tasks;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.DataTransfer.DTO.DynamicQuery;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;

namespace ZENSANIA.LeegooBuilder.Business.Contracts.Services
{
    /// <summary>
    /// Interface SysCodeService.
    /// </summary>
    public interface ISysCodesService
    {
        /// <summary>
        /// Call to get sys codes from IPC service 
        /// </summary>
        /// <returns>The Result</returns>
        Result<ApplyQueryResult<List<SYS_CODES>>> GetSysCodesByDataGroupAndLanguage(GetSysCodesByDataGroupAndLanguageParameter parameter);

        /// <summary>
        /// Call to get sys codes from IPC service async way 
        /// </summary>
        /// <returns>The Result</returns>
        Task<Result<ApplyQueryResult<List<SYS_CODES>>>> GetSysCodesByDataGroupAndLanguageAsync(GetSysCodesByDataGroupAndLanguageParameter parameter);

        /// <summary>
        /// Gets all data groups.
        /// </summary>
        DataGroups GetDataGroups();

        /// <summary>
        /// Saves the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        CoreErrorInfo Save(DataGroupItem item);

        /// <summary>
        /// Gets sys codes by data group.
        /// </summary>
        /// <param name="dataGroup">The data group.</param>
        SysCodesDataGroup GetSysCodesByDataGroup(string dataGroup);

        /// <summary>
        /// gets sys codes data group by language.
        /// </summary>
        /// <param name="language">The language.</param>
        /// <param name="dataGroup">The data group.</param>
        SysCodesDataGroup GetSysCodesByDataGroupAndLanguage(string language, string dataGroup);

        /// <summary>
        /// Saves the specified items.
        /// </summary>
        /// <param name="items">The items.</param>
        void Save(SysCodesDataGroup items);

        /// <summary>
        /// Factory method to create a new SCI data group.
        /// </summary>
        /// <param name="dataGroupName">Name of the data group.</param>
        /// <param name="code">The code.</param>
        /// <param name="sequentialNumber">The sequential number.</param>
        SysCodeItemDataGroup NewSysCodeItemDataGroup(string dataGroupName, bool customDataGroup, int? code, int? sequentialNumber);

        /// <summary>
        /// Gets sys codes.
        /// </summary>
        /// <param name="dataGroup">The data group.</param>
        /// <param name="language">The language.</param>
        SysCodes GetSysCodes(string dataGroup, string language);

        /// <summary>
        /// Factory method to create a new data group.
        /// </summary>
        DataGroupItem NewCustomDataGroup();

        /// <summary>
        /// Represents the sys code.
        /// </summary>
        /// <param name="category">The category.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="dataGroup">The data group.</param>
        /// <param name="useShortForm">if set to <c>true</c> [use short form].</param>
        bool RepresentsSysCode(SysCodePropertyCategory category, string propertyName, out string dataGroup, out bool useShortForm);

        /// <summary>
        /// Represents the sys code.
        /// </summary>
        /// <param name="propertyPath">The property path.</param>
        Result<ZENSANIA.LeegooBuilder.Common.CommonTypes.SysCodesClasses.SysCodeInfo> RepresentsSysCode(string propertyPath);

        /// <summary>
        /// Gets mapping datagroups.
        /// </summary>
        MappingDatagroups GetMappingDatagroups();

        /// <summary>
        /// Gets the units conversion.
        /// </summary>
        List<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.UnitsItem> GetUnitsConversion();

        /// <summary>
        /// Saves the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        CoreErrorInfo Save(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global.UnitsItem item);

        /// <summary>
        /// Gets the sys codes based on the language from Redis Cache if caching enabled; if not we read from DB or Cache (if not outdated).
        /// <br/>
        /// It handles the "LoginLanguage" automatically
        /// </summary>
        /// <param name="language">
        /// The language. If so is "LoginLanguage" it will get the right login Language automatically. <br/>
        /// Otherwise just pass the 2 chars String like "en" of "de" or "fr" and so
        /// </param>
        /// <returns>
        /// The <see cref="SysCodes"/>.
        /// </returns>
        SysCodes GetSysCodesCache(string language);

        /// <summary>
        /// Get the login language "from thread" and then calls GetSysCodesCache(language)
        /// </summary>
        /// <returns>SysCodes</returns>
        SysCodes GetSysCodesCacheLoginLanguage();
    }
}

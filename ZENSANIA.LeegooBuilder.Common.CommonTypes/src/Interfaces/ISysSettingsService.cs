/*
 * Defines the contract for system-level settings: reading and saving setting parameters, custom
 * queries, email notification settings, feature visibility, table file-data compression and
 * full-text search catalogs and indexes. Older members report failure through CoreErrorInfo, a
 * bool or a null value. Newer ones return a Result wrapper and have a Task-returning twin taking
 * the same arguments. No call order is set by the interface itself, but GetParameterValue,
 * SaveParameterValue and IsSystemSettingEnabled all key on the same SysSettingsParameter.
 */
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Settings;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using System;
using System.Collections.Generic;
using SystemEmailNotification = ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.SystemEmailNotification;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces
{
    public interface ISysSettingsService
    {
        /// <summary>
        /// Gets the parameter value for the given parameter. If the parameter is not found, null is returned.
        /// </summary>
        string GetParameterValue(SysSettingsParameter parameter);

        string GetDefaultLanguage();

        /// <summary>
        /// Reports its outcome as a CoreErrorInfo instead of a Result, so callers check that object
        /// for failure.
        /// </summary>
        CoreErrorInfo SaveParameterValue(SysSettingsParameter parameter, string parameterValue);

        /// <summary>
        /// Loads all system settings for the ongoing session
        /// </summary>
        SysSettings LoadSysSettings();

        /// <summary>
        /// LoadAllCustomQueries returns every query, while GetCustomQueriesByType narrows them to
        /// one CustomQueryType; saving and deleting also report through CoreErrorInfo.
        /// </summary>
        IEnumerable<CustomQuery> LoadAllCustomQueries();
        CustomQueries GetCustomQueriesByType(CustomQueryType queryType);
        CoreErrorInfo DeleteCustomQuery(Guid customQueryID);
        CoreErrorInfo SaveCustomQuery(CustomQuery customQuery);
        /// <summary>
        /// Row limits for filter lists are returned as a plain int, with no error channel.
        /// </summary>
        int GetFilterMaxRowNumber();
        /// <summary>
        /// Takes the whole notification collection in one call, and GetAllEmailNotifications reads
        /// it back as a List.
        /// </summary>
        CoreErrorInfo SaveNotificationSettings(IEnumerable<SystemEmailNotification> notifications);
        List<SystemEmailNotification> GetAllEmailNotifications();

        /// <summary>
        /// Gets whether the given feature is hidden
        /// </summary>
        bool IsFeatureHidden(Features feature);

        /// <summary>
        /// The string names the table whose file data is processed, and the outcome is only a bool
        /// with no error detail; DeCompressFileData mirrors this.
        /// </summary>
        bool CompressFileData(string compressTable);

        bool DeCompressFileData(string decompressTable);

        bool HasConcurrentEngineering();

        /// <summary>
        /// Uses the same parameter key as GetParameterValue but answers with a bool.
        /// </summary>
        bool IsSystemSettingEnabled(SysSettingsParameter parameter);

        int GetProposalListMaxRowNumber();

        /// <summary>
        /// From here on each synchronous member returning a Result is paired with an async variant
        /// of the same name and arguments.
        /// </summary>
        Result<TextSysSettings> LoadTextSettings();

        System.Threading.Tasks.Task<Result<TextSysSettings>> LoadTextSettingsAsync();

        Result<FullTextSearchSettings> LoadFullTextSearchStatus();

        System.Threading.Tasks.Task<Result<FullTextSearchSettings>> LoadFullTextSearchStatusAsync();

        /// <summary>
        /// Creating, dropping and rebuilding full-text catalogs and indexes each take their own
        /// args type, and LoadFullTextSearchStatus reports the current state.
        /// </summary>
        Result CreateFullTextCatalog(CreateFullTextCatalogArgs args);

        System.Threading.Tasks.Task<Result> CreateFullTextCatalogAsync(CreateFullTextCatalogArgs args);

        Result CreateFullTextIndex(CreateFullTextIndexArgs args);

        System.Threading.Tasks.Task<Result> CreateFullTextIndexAsync(CreateFullTextIndexArgs args);

        Result DropFullTextIndex(DropFullTextIndexArgs args);

        System.Threading.Tasks.Task<Result> DropFullTextIndexAsync(DropFullTextIndexArgs args);

        Result RebuildFullTextIndex(RebuildFullTextIndexArgs args);

        System.Threading.Tasks.Task<Result> RebuildFullTextIndexAsync(RebuildFullTextIndexArgs args);
    }
}

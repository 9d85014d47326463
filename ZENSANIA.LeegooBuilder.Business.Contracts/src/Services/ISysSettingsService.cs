/*
 * Declares the WCF contract for system settings. It reads and saves single parameters keyed by
 * SysSettingsParameter, loads the full SysSettings, and manages custom queries and email
 * notifications. It also reports whether a feature is hidden. Saves and deletes return a
 * CoreErrorInfo rather than a bool.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;

namespace ZENSANIA.LeegooBuilder.Business.Contracts.Services
{
    [ServiceContract]
    public interface ISysSettingsService
    {
        /// <summary>
        /// The value comes back as a string whatever the parameter is. SaveParameterValue also
        /// takes a string, so callers convert on both sides.
        /// </summary>
        [OperationContract]
        string GetParameterValue(SysSettingsParameter parameter);

        [OperationContract]
        CoreErrorInfo SaveParameterValue(SysSettingsParameter parameter, string parameterValue);

        [OperationContract]
        SysSettings LoadSysSettings();

        [OperationContract]
        void VerfiyAdjustments();

        [OperationContract]
        IEnumerable<CustomQuery> LoadAllCustomQueries();

        [OperationContract]
        CoreErrorInfo DeleteCustomQuery(Guid customQueryID);

        [OperationContract]
        CoreErrorInfo SaveCustomQuery(CustomQuery customQuery);

        /// <summary>
        /// Returns a single int setting through its own call instead of through GetParameterValue.
        /// </summary>
        [OperationContract]
        int GetFilterMaxRowNumber();

        /// <summary>
        /// Notifications are sent as one collection and saved in one call. GetAllEmailNotifications
        /// reads them back as a list.
        /// </summary>
        [OperationContract]
        CoreErrorInfo SaveNotificationSettings(IEnumerable<SystemEmailNotification> notifications);

        [OperationContract]
        List<SystemEmailNotification> GetAllEmailNotifications();

        [OperationContract]
        bool IsFeatureHidden(Features feature);
    }
}

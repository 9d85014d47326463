using System;
using System.Collections.Generic;
using DT=ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using SYS=ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global
{
    /// <summary>
    /// Repository for system settings, parameter values and email notifications.
    /// </summary>
    public interface ISysSettingsRepository : IBaseRepository
    {
        SysSettings LoadSysSettings();

        /// <summary>
        /// Reads the stored value for the given parameter.
        /// </summary>
        string GetParameterValue(SysSettingsParameter parameter);

        /// <summary>
        /// Returns the fallback value for a system parameter. <br/>
        /// F.e. license managers port if <see cref="SysSettingsParameter.licenseManagerPort"/> is passed as parameter.
        /// The value is read from the app.settings for backward compatibility reasons. <br/>
        /// Throws an exception for unknown system parameters. <br/>
        /// Returns an empty string for known system parameters which don't own a fallback value.
        /// </summary>
        string GetFallbackValueForSystemParameter(SysSettingsParameter parameter);

        /// <summary>
        /// Writes a single parameter value, with errors reported through CoreErrorInfo.
        /// </summary>
        CoreErrorInfo SaveParameterValue(SysSettingsParameter parameter, string parameterValue);

        CoreErrorInfo SaveNotificationSettings(IEnumerable<SYS.SystemEmailNotification> notifications);

        List<SYS.SystemEmailNotification> GetAllEmailNotifications();

        /// <summary>
        /// Looks up a value by parameter name as a plain string instead of the enum.
        /// </summary>
        string GetValueByParameterName(string parameterName);

		SysSettingItem LoadByPrimaryKey(Guid primaryKey);
		SysSettingItem LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);

		CoreErrorInfo Save(SysSettingItem sysSettingItem);
		CoreErrorInfo Save(IList<SysSettingItem> sysSettingItem);
	}
}

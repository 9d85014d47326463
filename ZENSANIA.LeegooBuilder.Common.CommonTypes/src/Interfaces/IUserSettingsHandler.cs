using System.Collections.ObjectModel;
using System.Windows.Controls;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces
{
    /// <summary>
    /// Per control type, moves user settings between a control and a settings collection in both
    /// directions.
    /// </summary>
    public interface IUserSettingsHandler
    {
        /// <summary>
        /// Type of control(s) that is handled.
        /// </summary>
        System.Type TargetType
        {
            get;
        }

        /// <summary>
        /// Apply user settings from given collection.
        /// </summary>
        /// <param name="control">control instance to apply settings to</param>
        /// <param name="userSettings">usersettings to apply</param>
        void ApplyUserSettings
        (
            Control control,
            ObservableCollection<UserSettingItem> userSettings
        );

        /// <summary>
        /// Get user setting from given control
        /// </summary>
        /// <param name="control">control instance to get settings from</param>
        /// <param name="userSettings">usersettings to apply changes to</param>
        void GetUserSettings
        (
            Control control,
            ObservableCollection<UserSettingItem> userSettings
        );
    }
}

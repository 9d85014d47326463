using System;
using ZENSANIA.DataTransfer.DTO.Common;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using System.Collections.ObjectModel;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Usersettings;
using System.Collections;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces
{
    /// <summary>
    /// Per-user settings behind a secured hosted service. Settings are keyed by user, context,
    /// parameter and key name. A distinct context keeps key names of different modules apart; with
    /// a shared context, two modules using the same key overwrite each other. Two families sit side
    /// by side: the key/value and UserSettingDto methods take an explicit user id, and Load/Save
    /// act on the logged-on user. GetUserSettings reports success even when no setting matches the
    /// filter, so callers fall back to a default instead of raising an error for an optional
    /// setting. Null or empty context and parameter mean no filtering. AddOrUpdateUserSettings
    /// updates settings that already exist and adds the rest. DeleteUserSettings works by setting
    /// id.
    /// </summary>
    public interface IUserSettingsService : ISecureHostableService
    {
        /// <summary>
        /// Get the users settings filtered by context, parameter and setting key name
        /// </summary>
        /// <param name="userID">current users guid</param>
        /// <param name="context">filter for context</param>
        /// <param name="parameter">filter for context parameter</param>
        /// <param name="settingKey">filter for setting's key</param>
        /// <returns>returns the user settings as key/value pair wrapped in a result object</returns>
        Task<Result<List<KeyValuePair<string, string>>>> GetUserSettingsAsKeyValueAsync(Guid userID, string context = null, string parameter = null, string settingKey = null);

        /// <summary>
        /// Saves the given user setting
        /// </summary>
        /// <param name="userID">current users guid</param>
        /// <param name="settings">the setting key value pair to save</param>
        /// <param name="parameter">the target user setting's parameter</param>
        /// <param name="context">the target user setting's context. Is very important to specify a wise context in order to avoid key name conflicts between modules/services etc.</param>
        /// <returns>returns success if the user setting's was saved</returns>
        Task<Result> SaveKeyValueSettingsAsync(Guid userID, KeyValuePair<string, string> settings, string parameter, string context = null);

        /// <summary>
        /// Gets the user's settings for the given contexts for a single user. Intended to be used
        /// for huge amounts of users.
        /// </summary>
        /// <param name="userID">the user id to get the settings for.</param>
        /// <param name="userSettings">OUT - the settings list</param>
        /// <param name="context">an optional context filter to get settings for a specific context only. Can also be an empty string or NULL if no context filtering is expected.</param>
        /// <param name="parameter">an optional parameter filter to get a parameter's settings for a specific context only. Can also be an empty string or NULL if no parameter filtering is expected.</param>
        /// <returns>success if the settings load operation was successfully done. Warning, even if no settings were found according to the filter criteria success is returned as errorcode. Please do not throw a missing setting error if the setting is not essential. Use a default in such a case.</returns>
        OperationResult GetUserSettings(Guid userID, out List<UserSettingDto> userSettings, string context = null, string parameter = null);

        /// <summary>
        /// Saves the given user settings. Already existing settings will be updated. New settings will be added.
        /// </summary>
        /// <param name="settingsToSave">the user settings to save.</param>
        /// <returns>success if the settings were saved.</returns>
        OperationResult AddOrUpdateUserSettings(params UserSettingDto[] settingsToSave);

        /// <summary>
        /// Returns user settings for <paramref name ="userID" /> and, if specified, for the given <paramref name="context" />.
        /// </summary>
        /// <param name="userID">The ID of user for which to return settings.</param>
        /// <param name="context">If specified, restcricts the retrieved user settings to a particular context.</param>
        /// <returns>User settings for <paramref name="userID" /> from context <paramref name="context" />.</returns>
        ObservableCollection<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.UserSettingItem> GetUserSettings(Guid userID, string context);

        /// <summary>
        /// Save user settings.
        /// </summary>
        /// <param name="userSettings">Settings to save.</param>
        void SetUserSettings(IList<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.UserSettingItem> userSettings);

        /// <summary>
        /// Deletes user settings by ID.
        /// </summary>
        /// <param name="settingsIds">The IDs of the user settings to delete.</param>
        /// <returns>Returns information about any error that occurred.</returns>
        OperationResult DeleteUserSettings(List<Guid> settingsIds);

        /// <summary>
        /// Get User Settings for currently logged on user
        /// </summary>
        /// <param name="args">User settings context and parameter</param>
        /// <returns>Returns list of user settings if successfull</returns>
        Result<List<UserSettingItem>> Load(LoadUserSettingsArgs args);
        /// <summary>
        /// Async form of Load; same context and parameter rules.
        /// </summary>
        Task<Result<List<UserSettingItem>>> LoadAsync(LoadUserSettingsArgs args);

        /// <summary>
        /// Allows saving user settings for currently logged on user
        /// </summary>
        /// <param name="settings">List of settings to save</param>
        Result Save(List<UserSettingItem> settings);
        /// <summary>
        /// Async form of Save; the logged-on user owns the saved settings.
        /// </summary>
        Task<Result> SaveAsync(List<UserSettingItem> settings);
    }
}

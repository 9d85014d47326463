/*
 * Reads and saves per-user settings, resolving the user settings repository from DataRepository on
 * each call and holding no state of its own.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;


namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer
{
    public class UserSettingsService : IUserSettingsService
    {
        /// <summary>
        /// Returns only the settings that match both the user id and the context string.
        /// </summary>
        public ObservableCollection<UserSettingItem> GetUserSettings(Guid userID, string context)
        {
            return DataRepository.Repository<IUserSettingsRepository>().LoadByUserContext(userID, context);
        }

        /// <summary>
        /// Hands the whole list to the repository in one save call.
        /// </summary>
        public void SetUserSettings(IList<UserSettingItem> userSettings)
        {
            DataRepository.Repository<IUserSettingsRepository>().Save(userSettings);
        }
    }
}

/*
 * Loads user settings by user, by user and context, or by user, context and parameter, deletes
 * them per user or per user and context, and loads or saves single items by primary key.
 */
using System;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
    public interface IUserSettingsRepository : IBaseRepository
    {
        UserSettings LoadByUserContext(Guid userID, string context);
        UserSettings LoadByUserContextAndParameter(Guid userID, string context, string parameter);
        UserSettings LoadAllUserSettingsByUser(Guid userID);

        CoreErrorInfo DeleteAllUserSettingsByUser(Guid userID);
        CoreErrorInfo DeleteUserSettingsByUserContext(Guid userID, string context);

        UserSettingItem LoadByPrimaryKey(Guid primaryKey);
        UserSettingItem LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);
        CoreErrorInfo Save(UserSettingItem userSettingItem);
        CoreErrorInfo Save(IList<UserSettingItem> userSettingItem);
    }
}

using System.Threading.Tasks;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using System;
using System.Collections.Generic;
using ZENSANIA.DataTransfer.DTO.MailSender;
using MailSenderConfiguration = ZENSANIA.DataTransfer.DTO.MailSender.MailSenderConfiguration;

namespace ZENSANIA.LeegooBuilder.Business.Contracts.Services
{
    /// <summary>
    /// Contains lbuser and user services methods
    /// </summary>
    public interface ILBUsersService
    {
        /// <summary>
        /// Returns list of active users
        /// </summary>
        /// <returns>List of <see cref="GetActiveUserInfosResult"/></returns>
        Result<GetActiveUserInfosResult> GetActiveUserInfos(GetActiveUserInfosParameter parameter);
        /// <summary>
        /// Asynchronous form of GetActiveUserInfos with the same parameter and result.
        /// </summary>
        Task<Result<GetActiveUserInfosResult>> GetActiveUserInfosAsync(GetActiveUserInfosParameter parameter);

        /// <summary>
        /// The query result wraps the matching user list so paging or filter details of the query
        /// can travel with it.
        /// </summary>
        Result<ZENSANIA.DataTransfer.DTO.DynamicQuery.ApplyQueryResult<List<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.LBUser>>> LoadUsers(LoadUsersParameter parameter);
        Task<Result<ZENSANIA.DataTransfer.DTO.DynamicQuery.ApplyQueryResult<List<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.LBUser>>>> LoadUsersAsync(LoadUsersParameter parameter);

        Result<List<SystemUserRoleParameter>> LoadSystemUserRoles();
        Task<Result<List<SystemUserRoleParameter>>> LoadSystemUserRolesAsync();

        Result SaveSystemUserRole(SystemUserRoleParameter systemUserRoleParameter);
        Task<Result> SaveSystemUserRoleAsync(SystemUserRoleParameter systemUserRoleParameter);

        /// <summary>
        /// Checks whether any user still uses this access role, so it can be decided before the
        /// role is changed or removed; null is accepted.
        /// </summary>
        Result CheckUsageOfUserAccessRole(int? userAccessRole);
        Task<Result> CheckUsageOfUserAccessRoleAsync(int? userAccessRole);
        /// <summary>
        /// Gibt alle membership IDs für aktuellen LBUser und alle Untergruppen zurück, in denen er Owner ist
        /// </summary>
        List<Guid> GetMembersOfOwnUsergroups(Guid currentUserID);
        /// <summary>
        /// Gibt Liste mit Gruppen-IDs für alle Gruppen zurück, in denen der aktuelle LBUser tätig ist
        /// </summary>
        List<Guid> GetUserAssignedGroups(Guid currentUserID);
        
        /// <summary>
        /// Loads informations about the user in the Leegoo.ONE database and holds these informations in a
        /// cache.
        /// </summary>
        /// <param name="currentUserID">id of the user object in the LB administration database. If it is null, no user was loaded and null is returned.</param>
        /// <param name="forceReload">force reload</param>
        /// <returns>loaded user or null if the parameter currentUserID is null</returns>
        LBUser GetLBUserForUserID(Guid currentUserID, bool forceReload = false);
        /// <summary>
        /// Loads all LBUsers
        /// </summary>
        LBUsers GetAllLBUsers();

        ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.LBUserInfos LoadAllLBUserInfos();
        /// <summary>
        /// Maps each user id to its full name for display lookups.
        /// </summary>
        Dictionary<Guid, string> LoadAllUserIdsWithFullNames();
        LBUsers LoadLBUsers();
        /// <summary>
        /// Loads all user groups
        /// </summary>
        LBUsergroups GetUserGroups();
        /// <summary>
        /// Creates a new user group
        /// </summary>
        LBUsergroup NewLBUserGroup();
        /// <summary>
        /// Saves the user group passed in and reports the outcome as a CoreErrorInfo.
        /// </summary>
        CoreErrorInfo SaveLBUserGroup(LBUsergroup item);
        CoreErrorInfo DeleteLBUserGroup(Guid groupID);
        CoreErrorInfo SaveLBUser(LBUser item);

        /// <summary>
        /// Lädt die LBUser-Entität aus der Datenbank neuerneut
        /// </summary>
        CoreErrorInfo ReloadLbUser(LBUser lbUser);

        PersonItem GetPersonOfCurrentLBUser();
        /// <summary>
        /// Loads the user information associated with the user login to the Leegoo.ONE service
        /// </summary>
        /// <remarks>
        /// The result may be null, if no user is logged on!
        /// </remarks>
        LBUser GetCurrentLBUser();

        /// <summary>
        /// Errors come back through the out message rather than an exception; userID may be null.
        /// </summary>
        void SetDefaultUserSettings(Guid? userID, string specifiedView, out string errorMessage);

        CoreErrorInfo SetProfileForCurrentUser(string profileName);
        CoreErrorInfo SetLoginLanguageForCurrentUser(string loginLanguage);

        /// <summary>
        /// Reads the mail sender settings stored for the given user.
        /// </summary>
        MailSenderConfiguration GetMailSenderConfigurationFromUser(LBUser lbUser);
        CoreErrorInfo SaveMailSenderConfigurationForUser(LBUser lbUser, MailSenderConfiguration mailSenderConfiguration);
    }
}

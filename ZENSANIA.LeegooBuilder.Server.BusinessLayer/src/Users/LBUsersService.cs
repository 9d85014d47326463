/*
 * Provides the business operations for application users. It counts and queries user rows through
 * EF Core contexts created per call, keeps role-to-group assignments in step, and holds two
 * process-wide caches: a user dictionary and a per-user list of group co-members, both stored in
 * the global caching service. Each synchronous public method here that has an Async twin blocks on
 * that twin through SynchronousAsyncRunner. The cached dictionaries are shared between threads, so
 * every read or write of them locks on the dictionary instance itself. User saves go through
 * SaveLBUser, which fills a missing password, clears the same Windows login from other users and
 * refreshes checksums before the repository save. Mail sender settings are stored as encrypted XML
 * in MailAccount and read back by the reverse steps.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;
using ZENSANIA.BasicHelpers.DynamicQueryHelper;
using ZENSANIA.BasicHelpers.Extensions;
using ZENSANIA.Cryptor;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.DataTransfer.DTO.DynamicQuery;
using ZENSANIA.DataTransfer.DTO.MailSender;
using ZENSANIA.EntityHelpers.Extensions;
using ZENSANIA.EntityHelpers.Model;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Common;

using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.SerializeHelper;
using ZENSANIA.SerializeHelper.Model;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Claims;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence;
using Microsoft.EntityFrameworkCore;
using NLog;
using LBUserInfo = ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.LBUserInfo;
using LBUserInfos = ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.LBUserInfos;
using IsScriptRelevantAttribute = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.IsScriptRelevantAttribute;
using LBUserEntity = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.LBUser;
using PersonItemEntity = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.PersonItem;
using SystemUserRole = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SystemUserRole;
using SystemUserRoleGroup = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SystemUserRoleGroup;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Users
{
    [IsScriptRelevant]
    public class LBUsersService : ServiceBase, ILBUsersService
    {
        /// <summary>
        /// Holds the global cache where the "Users" and "MembersOfOwnUsergroups" dictionaries live;
        /// the UserMap and MembersOfOwnUsergroups properties create them on first access.
        /// </summary>
        private readonly ICachingService _cachingService;
        /// <summary>
        /// Recomputes checksums on users, their group assignments, system user roles and role
        /// groups before they are saved.
        /// </summary>
        private readonly ChecksumValidator _checksumValidator;
        /// <summary>
        /// Each async method creates its own context from this factory and disposes it when the
        /// method ends, so no context is shared between calls.
        /// </summary>
        private readonly LeegooContextFactory _dbFactory;
        private readonly Logger _logger;
        private readonly ISysSettingsService _sysSettingsService;
        private readonly ISecurityService _securityService;

        /// <summary>
        /// Blocks the caller until the async version finishes and hands back its result.
        /// </summary>
        public Result<GetActiveUserInfosResult> GetActiveUserInfos(GetActiveUserInfosParameter parameter)
        {
            return ZENSANIA.BasicHelpers.Helpers.SynchronousAsyncRunner.Run(() => GetActiveUserInfosAsync(parameter));
        }
        public async Task<Result<GetActiveUserInfosResult>> GetActiveUserInfosAsync(GetActiveUserInfosParameter parameter)
        {
            // The braces after this using declaration only form a block; the context is disposed
            // when the method returns.
            await using var dbContext = _dbFactory.Create();
            {
                // AllUsersCount counts every row, while ActiveUserCount keeps rows whose IsPassive
                // is not true, so null counts as active; rows with IsPassive true, false and null
                // give 3 and 2.
                var result = new GetActiveUserInfosResult
                {
                    AllUsersCount = await dbContext.LBUser.CountAsync(),
                    ActiveUserCount = await dbContext.LBUser.Where(x=>x.IsPassive != true).CountAsync(),
                };
                // License data is fetched only on request. An error from the security service is
                // returned as it is and the counts are dropped. This method has no catch block, so
                // database exceptions reach the caller.
                if (parameter.IncludeLicenseInformation)
                {
                    var (error, licInfo) = await _securityService.GetLicenseInfoAsync(new ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses.GetLicenseInfoParameter());
                    if(error != null)
                        return error;
                    
                    result.LicenseInformation = licInfo.LicenseInformation;
                }
                return new Ok<GetActiveUserInfosResult>(result);
            }
        }
        public Result<ApplyQueryResult<List<LBUserEntity>>> LoadUsers(LoadUsersParameter parameter)
        {
            return ZENSANIA.BasicHelpers.Helpers.SynchronousAsyncRunner.Run(() => LoadUsersAsync(parameter));
        }
        /// <summary>
        /// Builds one query step by step: order by LoginName, then each filter is added only when
        /// its parameter value is set, then the caller's query settings are applied, and an
        /// optional person include is attached before the query runs. Any exception is logged and
        /// returned as an Error rather than thrown.
        /// </summary>
        public async Task<Result<ApplyQueryResult<List<LBUserEntity>>>> LoadUsersAsync(LoadUsersParameter parameter)
        {
            try
            {
                await using var dbContext = _dbFactory.Create();
                {
                    IQueryable<LBUserEntity> query = dbContext.LBUser.OrderBy(x=>x.LoginName);

                    if (parameter.LoginName != null)
                    {
                        // Case-insensitive substring match done by lowering both sides; "adm"
                        // matches "Admin" and "sysADM", and users with a null LoginName are never
                        // returned by this filter.
                        query = query.Where(x => x.LoginName != null && x.LoginName.ToLower().Contains(parameter.LoginName.ToLower()));
                    }

                    if (parameter.OnlyActive)
                    {
                        // Passive here means IsPassive is exactly true, so rows with null stay in
                        // the active set.
                        query = query.Where(x => x.IsPassive != true);
                    }

                    
                    if (parameter.FirstName != null)
                    {
                        // Rows without a linked person, or with a null first name, drop out
                        // whenever this filter is used.
                        query = query.Where(x => x.PersonItem != null && x.PersonItem.FirstName != null && x.PersonItem.FirstName.ToLower().Contains(parameter.FirstName.ToLower()));
                    }
                    
                    if (parameter.Name != null)
                    {
                        query = query.Where(x => x.PersonItem != null && x.PersonItem.Name != null && x.PersonItem.Name.ToLower().Contains(parameter.Name.ToLower()));
                    }
                    
                    // An empty or missing ID list adds no restriction; it does not mean "no
                    // users".
                    if (parameter.UserIDs.HasItems())
                    {
                        query = query.Where(x => parameter.UserIDs.Contains(x.UserID));
                    }
                    
                    // Runs after all filters, so whatever it applies, and reports in queryInfo,
                    // works on the already filtered rows.
                    query = query.ApplyQuerySettings(parameter.QuerySettings, out QueryInfo queryInfo);
                    
                    var include = new List<QueryInclude>();
                    // A null AdditionalContent makes the ?. expression null, which is not true, so
                    // no person data is included.
                    if (parameter.AdditionalContent?.ContainsAny(LoadUsersParameter.AdditionalData.Person, LoadUsersParameter.AdditionalData.All) == true)
                    {
                        // Joins PersonID to InternalPersonID and fills PersonItem with only the
                        // four selected columns, not the whole person row.
                        include.Add(await QueryInclude.CreateSingle<LBUserEntity, PersonItemEntity, Guid?, dynamic >(
                            query,
                            localExpression: x=>x.PersonID,
                            includeExpression: x=>x.PersonItem, 
                            foreignSet: dbContext.PersonItem, 
                            foreigneExpression: x=>x.InternalPersonID,
                            selectExpression: x=> new
                            {
                                x.InternalPersonID, 
                                x.Name,
                                x.FirstName,
                                x.PersonID
                            }));
                    }
                    
                    
                    
                    List<QueryPostProcessor<LBUserEntity>> postProcessors = [];
                    // Runs the query with the requested property selection and the include list;
                    // the post-processor list is empty.
                    List<LBUserEntity> users = await query.Materialize(parameter.PropertySelection, include, postProcessors);
                    return new ApplyQueryResult<List<LBUserEntity>>()
                    {
                        QueryInfo = queryInfo,
                        Value = users
                    };
                }
            }
            catch (Exception e)
            {
                _logger.Error(e);
                return new Error<ApplyQueryResult<List<LBUserEntity>>>(e);
            }
        }
        
        
        public Result<List<SystemUserRoleParameter>> LoadSystemUserRoles()
        {
            return ZENSANIA.BasicHelpers.Helpers.SynchronousAsyncRunner.Run(() => LoadSystemUserRolesAsync());
        }
        /// <summary>
        /// Loads all roles ordered by UserAccessRole, and all role-group rows that have a group, in
        /// two untracked queries. It then matches them in memory, so a role with no group rows gets
        /// an empty AssignedUserGroupIDs list.
        /// </summary>
        public async Task<Result<List<SystemUserRoleParameter>>> LoadSystemUserRolesAsync()
        {
            try
            {
                await using var dbContext = _dbFactory.Create();
                {
                    var systemUserRoles = await dbContext.SystemUserRole.AsNoTracking().OrderBy(x => x.UserAccessRole).ToListAsync();
                    var userGroups = await dbContext.SystemUserRoleGroup.AsNoTracking().Where(x => x.GroupID != null).ToListAsync();
                    var result = new List<SystemUserRoleParameter>();
                    
                    foreach (var systemUserRole in systemUserRoles)
                    {
                        var systemUserRoleParameter = new SystemUserRoleParameter
                        {
                            UserAccessRole = systemUserRole.UserAccessRole,
                            SystemViewHeaderID = systemUserRole.SystemViewHeaderID,
                            SystemViewWebHeaderID = systemUserRole.SystemViewWebHeaderID,
                            AssignedUserGroupIDs = (from x in userGroups
                                    where x.SystemUserRoleID == systemUserRole.SystemUserRoleID && x.GroupID.HasValue
                                    select x.GroupID.Value).ToList()
                        };
                        result.Add(systemUserRoleParameter);
                    }
                    return new Ok<List<SystemUserRoleParameter>>(result);
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                return new Error(ex);
            }
        }
        
        public Result SaveSystemUserRole(SystemUserRoleParameter systemUserRoleParameter)
        {
            return ZENSANIA.BasicHelpers.Helpers.SynchronousAsyncRunner.Run(() => SaveSystemUserRoleAsync(systemUserRoleParameter));
        }
        /// <summary>
        /// Updates or creates the role row for one UserAccessRole, then brings its role-group rows
        /// in line with AssignedUserGroupIDs. If no view headers and no groups are given, the row
        /// is removed instead.
        /// </summary>
        public async Task<Result> SaveSystemUserRoleAsync(SystemUserRoleParameter systemUserRoleParameter)
        {
            try
            {
                // A null parameter and a null UserAccessRole both land here, because ?. yields
                // null and null != true.
                if (systemUserRoleParameter?.UserAccessRole.HasValue != true)
                {
                    return new Error("UserAccessRole is null");
                }
                
                await using var dbContext = _dbFactory.Create();
                {
                    var systemUserRole = await dbContext.SystemUserRole.FirstOrDefaultAsync(x=>x.UserAccessRole == systemUserRoleParameter.UserAccessRole);
                    // A null AssignedUserGroupIDs throws on Count here and comes back as an Error
                    // from the catch block.
                    if (systemUserRoleParameter.SystemViewHeaderID == null && systemUserRoleParameter.SystemViewWebHeaderID == null && systemUserRoleParameter.AssignedUserGroupIDs.Count == 0)
                    {
                        // IF no changes and no assigned usergroups then delete entity if exist
                        if (systemUserRole != null)
                        {
                            dbContext.SystemUserRole.Remove(systemUserRole);
                            await dbContext.SaveChangesAsync();
                        }
                        return new Ok();
                    }
                    
                    // A new row is added only when none exists for this UserAccessRole, so there
                    // is at most one row per role through this method.
                    if (systemUserRole == null)
                    {
                        systemUserRole = new SystemUserRole
                        {
                            UserAccessRole = systemUserRoleParameter.UserAccessRole.Value,
                        };
                        dbContext.SystemUserRole.Add(systemUserRole);
                    }
  
                    systemUserRole.SystemViewHeaderID = systemUserRoleParameter.SystemViewHeaderID;
                    systemUserRole.SystemViewWebHeaderID = systemUserRoleParameter.SystemViewWebHeaderID;
                    
                    // Runs after both header IDs are set, so the checksum covers the values being
                    // saved.
                    _checksumValidator.UpdateChecksum(systemUserRole);
                    

                    // The role row is written first; the group rows added below refer to its
                    // SystemUserRoleID.
                    await dbContext.SaveChangesAsync();

                        
                    var assignedUserGroups = await dbContext.SystemUserRoleGroup.Where(x => x.SystemUserRoleID == systemUserRole.SystemUserRoleID).ToListAsync();

                    // Set difference in both directions: existing groups {A,B} and requested {B,C}
                    // give addGroups {C} and deleteGroups the row for A, while B is left
                    // untouched.
                    var addGroups = systemUserRoleParameter.AssignedUserGroupIDs.Where(x => assignedUserGroups.All(y => y.GroupID != x)).ToList();
                    var deleteGroups = assignedUserGroups.Where(x => systemUserRoleParameter.AssignedUserGroupIDs.All(y => x.GroupID != y)).ToList();

                    foreach (var groupID in addGroups)
                    {
                        var userGroup = new SystemUserRoleGroup
                        {
                            SystemUserRoleID = systemUserRole.SystemUserRoleID,
                            GroupID = groupID
                        };
                        // Each new group row gets its checksum before it is added, so it is stored
                        // with one.
                        _checksumValidator.UpdateChecksum(userGroup);

                        dbContext.SystemUserRoleGroup.Add(userGroup);
                    }

                    foreach (var userGroup in deleteGroups)
                    {
                        // Each row to delete is looked up again by role and group; one that is no
                        // longer found is skipped.
                        var del = await dbContext.SystemUserRoleGroup.FirstOrDefaultAsync(x => x.SystemUserRoleID == systemUserRole.SystemUserRoleID && x.GroupID == userGroup.GroupID);
                        if (del != null)
                        dbContext.SystemUserRoleGroup.Remove(del);
                    }

                    // Adds and removals are written together in this second save.
                    await dbContext.SaveChangesAsync();
                    
                    
                    return new Ok();
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                return new Error(ex);
            }
            
            
        }
        
        
        
        public Result CheckUsageOfUserAccessRole(int? userAccessRole)
        {
            return ZENSANIA.BasicHelpers.Helpers.SynchronousAsyncRunner.Run(() => CheckUsageOfUserAccessRoleAsync(userAccessRole));
        }
        /// <summary>
        /// Checks three tables in a fixed order and reports the first one that references the role.
        /// A role used both in role rights and in a project gets only the first message. Ok comes
        /// back only when none of them uses it.
        /// </summary>
        public async Task<Result> CheckUsageOfUserAccessRoleAsync(int? userAccessRole)
        {
            try
            {
                await using var dbContext = _dbFactory.Create();
                {
                    if (await dbContext.SystemUserRole.AsNoTracking().AnyAsync(x=>x.UserAccessRole == userAccessRole))
                    {
                        return new Error("User access role has assigned rights or system views");
                    }
                    if (await dbContext.ProjectUserAccess.AsNoTracking().AnyAsync(x => x.UserAccessRole == userAccessRole))
                    {
                        return new Error("User access role is used in a project");
                    }
                    if (await dbContext.ProposalUserAccess.AsNoTracking().AnyAsync(x => x.UserAccessRole == userAccessRole))
                    {
                        return new Error("User access role is used in a proposal");
                    }
                    return new Ok();
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                return new Error(ex);
            }
        }
        
        
        

        /// <summary>
        /// Copies the cached users into an LBUsers while holding the lock on the dictionary, so no
        /// other locked access in this class adds or removes entries during the copy.
        /// </summary>
        public LBUsers AllLBUsers
        {
            get
            {
                var userMap = UserMap;
                lock (userMap)
                {
                    return new LBUsers(userMap.Values);
                }
            }
        }
        
        /// <summary>
        /// Per-user cache of co-member IDs, keyed by user ID; the empty dictionary is created and
        /// stored under its key on first access and then reused.
        /// </summary>
        private Dictionary<Guid, List<Guid>> MembersOfOwnUsergroups 
        { 
            get
            {
                Dictionary<Guid, List<Guid>>? storedMembersOfOwnUsergroups = _cachingService.GlobalData.Get<Dictionary<Guid, List<Guid>>>("MembersOfOwnUsergroups");
                if (storedMembersOfOwnUsergroups != null) 
                {
                    return storedMembersOfOwnUsergroups;
                }
                storedMembersOfOwnUsergroups = new Dictionary<Guid, List<Guid>>();
                _cachingService.GlobalData.Store("MembersOfOwnUsergroups", storedMembersOfOwnUsergroups);
                return storedMembersOfOwnUsergroups;

            }
            
        }
        

        /// <summary>
        /// On first access, loads every user, attaches their persons, and stores them in a
        /// dictionary keyed by UserID under "Users"; later calls return that same dictionary.
        /// ToDictionary throws if two users share a UserID.
        /// </summary>
        private Dictionary<Guid, LBUser> UserMap
        {
            get
            {
                Dictionary<Guid, LBUser>? storedUsers = _cachingService.GlobalData.Get<Dictionary<Guid, LBUser>>("Users");
                if (storedUsers != null)
                {
                    return storedUsers;
                }
                using (new DebugStopWatch("Cache Load: LB users"))
                {
                    LBUsers allUsers = IdentityService.Repository<ILBUsersRepository>().LoadAllUsers();
                    LoadPersonsForUsers(allUsers);
                    storedUsers = allUsers.ToDictionary(x => x.UserID, y => y);
                    _cachingService.GlobalData.Store("Users", storedUsers);
                    return storedUsers;
                } 
            }
        }

        public LBUsersService(ISysSettingsService sysSettingsService, ICachingService cachingService, IIdentityService identityService, ChecksumValidator checksumValidator, LeegooContextFactory dbFactory, ISecurityService securityService) : base(identityService)
        {
            // One NLog logger for this class, used for errors and the warning in
            // PopulateGroupsAndClaims.
            _logger = LogManager.GetCurrentClassLogger();
            _sysSettingsService = sysSettingsService;
            _cachingService = cachingService;
            _checksumValidator = checksumValidator;
            _dbFactory = dbFactory;
            _securityService = securityService;
        }

        public CoreErrorInfo DeleteLBUserGroup(Guid groupID)
        {
            return IdentityService.Repository<ILBUsergroupsRepository>().DeleteByPrimaryKey(groupID);
        }

        public LBUsers GetAllLBUsers()
        {
            return AllLBUsers;
        }

        /// <summary>
        /// With no logged-in user, Guid.Empty is looked up. The returned instance comes from the
        /// cache when present, and its Groups and Claims are filled only while both are empty.
        /// </summary>
        public LBUser GetCurrentLBUser()
        {
            var currentUserID = IdentityService.LoginUserID ?? Guid.Empty;
            LBUser currentUser = GetLBUserForUserID(currentUserID);
            PopulateGroupsAndClaims(currentUser);
            return currentUser;
        }

        /// <summary>
        /// Returns the cached instance when present. forceReload first drops the entry, so the
        /// repository is read again. The lock is released during the repository load, so two
        /// threads may load the same user. Returns null when the repository has no such user, and
        /// nothing is cached then.
        /// </summary>
        public LBUser GetLBUserForUserID(Guid currentUserID, bool forceReload = false)
        {
            var userMap = UserMap;
            lock (userMap)
            {
                if (forceReload)
                {
                    userMap.RemoveIfContainsKey(currentUserID);
                }
                if (userMap.TryGetValue(currentUserID, out LBUser? cachedUser))
                {
                    return cachedUser;
                }
            }
            LBUser? user = IdentityService.Repository<ILBUsersRepository>().LoadByPrimaryKey(currentUserID);
            if (user != null)
            {
                lock (userMap)
                {
                    // Dictionary.Add throws on a key that is already present, which can happen if
                    // another thread added it while the lock was released; the call goes through
                    // Try.
                    userMap.Try(x => x.Add(currentUserID, user));
                }
            }
            return user;
        }

        /// <summary>
        /// Null user or empty MailAccount gives null. Otherwise the stored text is decrypted and
        /// deserialized as XML, and a failed deserialization throws instead of returning null. This
        /// is the reverse of SaveMailSenderConfigurationForUser.
        /// </summary>
        public MailSenderConfiguration GetMailSenderConfigurationFromUser(LBUser lbUser)
        {
            if (string.IsNullOrEmpty(lbUser?.MailAccount)) return null;
            var serializedMailSenderConfiguration = Cryptor.Cryptor.Decrypt(lbUser.MailAccount);
            var deserializer = new Deserializer();
            MailSenderConfiguration mailSenderConfiguration = deserializer.OpenFromXmlString<MailSenderConfiguration>(serializedMailSenderConfiguration, out SerializeHelperReturnParameter returnParameter);
            if (!returnParameter.Successful) throw new BusinessLayerException("Deserialization of MailSenderConfiguration failed");
            return mailSenderConfiguration;
        }

        /// <summary>
        /// Cached per user. On a miss, it loads the user's groups, then each group's users, and
        /// collects distinct user IDs in first-seen order. Groups G1 {U1,U2} and G2 {U2,U3} give
        /// [U1,U2,U3].
        /// </summary>
        public List<Guid> GetMembersOfOwnUsergroups(Guid currentUserID)
        {
            var membersCache = MembersOfOwnUsergroups;
            lock (membersCache)
            {
                if (membersCache.TryGetValue(currentUserID, out List<Guid>? cachedMembers))
                {
                    return cachedMembers;
                }
            }
            LBUsergroups userGroups = IdentityService.Repository<ILBUsergroupsRepository>().LoadByUserID(currentUserID);
            var membersOfOwnUsergroups = new List<Guid>();
            foreach (LBUsergroup userGroup in userGroups)
            {
                var assignedUsers = IdentityService.Repository<ILBUsersRepository>().LoadByUsergroupID(userGroup.GroupID);
                foreach (LBUser assignedUser in assignedUsers)
                {
                    if (!membersOfOwnUsergroups.Contains(assignedUser.UserID))
                    {
                        membersOfOwnUsergroups.Add(assignedUser.UserID);
                    }
                }
            }
            lock (membersCache)
            {
                // TryAdd keeps a list another thread stored in the meantime, and the indexer
                // returns whichever list is stored, so all callers share one list per user.
                membersCache.TryAdd(currentUserID, membersOfOwnUsergroups);
                return membersCache[currentUserID];
            }
        }

        /// <summary>
        /// Reads the user and the person from the repositories, not from the cache. The logged-in
        /// user must have a PersonID, since .Value is read. Without a login, an empty PersonItem is
        /// returned.
        /// </summary>
        public PersonItem GetPersonOfCurrentLBUser()
        {
            if (IdentityService.LoginUserID.HasValue)
            {
                Guid currentUserID = IdentityService.LoginUserID.Value;
                var user = IdentityService.Repository<ILBUsersRepository>().LoadByPrimaryKey(currentUserID);
                return IdentityService.Repository<IPersonsRepository>().LoadByPrimaryKey(user.PersonID.Value, true);
            }
            return new PersonItem();
        }

        /// <summary>
        /// Loads the group IDs straight from the repository on every call; nothing is cached.
        /// </summary>
        public List<Guid> GetUserAssignedGroups(Guid currentUserID)
        {
            LBUsergroups userGroups = IdentityService.Repository<ILBUsergroupsRepository>().LoadByUserID(currentUserID);            
            return userGroups.Select(userGroup => userGroup.GroupID).ToList();
        }
        
        public LBUsergroups GetUserGroups()
        {
            return IdentityService.Repository<ILBUsergroupsRepository>().Load();
        }

        /// <summary>
        /// Works from the cached users. IsPassive 1 maps to true, and any other value, including
        /// null, maps to false. The result is sorted by FullName.
        /// </summary>
        public LBUserInfos LoadAllLBUserInfos()
        {
            var allLBUsers = new LBUserInfos();
            
            foreach (LBUser user in AllLBUsers)
            {
                var lbUser = new LBUserInfo
                            {
                                UserID = user.UserID,
                                LoginName = user.LoginName,
                                IsPassive = user.IsPassive.GetValueOrDefault() == 1
                            };
                // One user without a person makes the whole call throw, so no partial list is
                // returned.
                if (user.Person == null)
                {
                    throw new InstanceNotFoundException($"User '{user.LoginName}' has no assigned row in STAMM_KONTAKT.\nDelete this user or add the required row.");
                };
                lbUser.FullName = user.FullName;
                allLBUsers.Add(lbUser);
            }
            LBUserInfos result;
            result = new LBUserInfos();
            result.AddRange(allLBUsers.OrderBy(item => item.FullName));
            
            return result;
        }

        /// <summary>
        /// Bypasses the cache and loads persons one by one for users that lack one; every such user
        /// must have a PersonID. The users are sorted by FullName before the dictionary is built,
        /// and ToDictionary throws on a duplicate UserID.
        /// </summary>
        public Dictionary<Guid, string> LoadAllUserIdsWithFullNames()
        {
            LBUsers allLBUsers = IdentityService.Repository<ILBUsersRepository>().LoadAllUsers();
            foreach (LBUser lbUser in allLBUsers)
            {
                lbUser.Person ??= IdentityService.Repository<IPersonsRepository>().LoadByPrimaryKey(lbUser.PersonID.Value); 
            }
            return allLBUsers.OrderBy(item => item.FullName).ToDictionary(lbUser => lbUser.UserID, lbUser => lbUser.FullName);
        }

        public LBUsers LoadLBUsers()
        {
            return IdentityService.Repository<ILBUsersRepository>().LoadLBUsers();
        }

        public LBUsergroup NewLBUserGroup()
        {
            return IdentityService.Repository<ILBUsergroupsRepository>().NewLBUserGroup();
        }

        /// <summary>
        /// Overwrites the listed fields of the caller's instance with freshly loaded values while
        /// change tracking is switched off. Fields not listed keep the caller's values. A null
        /// return means no error, as with the other CoreErrorInfo methods here.
        /// </summary>
        public CoreErrorInfo ReloadLbUser(LBUser lbUser)
        {
            LBUser tempLBUser = IdentityService.Repository<ILBUsersRepository>().LoadByPrimaryKey(lbUser.UserID);
            lbUser.ChangeTracker.ChangeTrackingEnabled = false;
            lbUser.PasswordExpiryDate = tempLBUser.PasswordExpiryDate;
            lbUser.Password = tempLBUser.Password;
            lbUser.Checksum = tempLBUser.Checksum;
            lbUser.LastLogin = tempLBUser.LastLogin;
            lbUser.Modifier = tempLBUser.Modifier;
            lbUser.ModifyDate = tempLBUser.ModifyDate;
            lbUser.IsPassive = tempLBUser.IsPassive;
            lbUser.Language = tempLBUser.Language;
            lbUser.SelectedProfileID = tempLBUser.SelectedProfileID;
            lbUser.Traveling = tempLBUser.Traveling;
            lbUser.Department = tempLBUser.Department;
            lbUser.ExternalCredentials = tempLBUser.ExternalCredentials;
            lbUser.WindowsLogin = tempLBUser.WindowsLogin;           
            {
                lbUser.ChangeTracker.ChangeTrackingEnabled = true;
                return null;
            };
        }

        /// <summary>
        /// Every save of a user goes through here. A missing password is replaced by the bytes of
        /// three joined GUIDs, other users holding the same Windows login lose it, and checksums
        /// are computed last so they match the final field values.
        /// </summary>
        public CoreErrorInfo SaveLBUser(LBUser item)
        {
            ILBUsersRepository repository = IdentityService.Repository<ILBUsersRepository>();
            if (item.Password == null)
            {
                item.Password = $"{Guid.NewGuid()}_{Guid.NewGuid()}_{Guid.NewGuid()}".ToByteArray();
            }
            // Other users with this WindowsLogin are cleared and saved through SaveLBUser, which
            // in turn runs this step for each of them with their now-null login.
            RemoveWindowsIdentity(item);

            var validator = _checksumValidator; 
            validator.UpdateChecksum(item);
            // Group assignments get fresh checksums along with the user; a null assignment list is
            // skipped.
            item.UserGroupAssignments?.ForEach(x=>validator.UpdateChecksum(x));
            return repository.Save(item);
        }

        public CoreErrorInfo SaveLBUserGroup(LBUsergroup item)
        {
            return IdentityService.Repository<ILBUsergroupsRepository>().Save(item);
        }

        /// <summary>
        /// Serializes to XML, encrypts into MailAccount and saves through SaveLBUser. If
        /// serialization fails, an error is returned and nothing is changed or saved.
        /// </summary>
        public CoreErrorInfo SaveMailSenderConfigurationForUser(LBUser lbUser, MailSenderConfiguration mailSenderConfiguration)
        {
            var serializer = new Serializer();
            if (!serializer.SerializeObjectToXml(mailSenderConfiguration, out string serializedMailSenderConfiguration).Successful)
            {
                return new CoreErrorInfo(new BusinessLayerException("Serialization of MailSenderConfiguration failed"));
            }
            lbUser.MailAccount = Cryptor.Cryptor.Encrypt(serializedMailSenderConfiguration);
            return SaveLBUser(lbUser);
        }        

        /// <summary>
        /// Needs exactly one user with IsDefaultUser 1. More than one or none sets a message key
        /// and returns without changes. Otherwise that user's settings are copied to the selected
        /// user. errorMessage stays empty on success unless CopyDefaultUserSettings sets it.
        /// </summary>
        public void SetDefaultUserSettings(Guid? userID, string specifiedView, out string errorMessage)
        {
            errorMessage = string.Empty;
            LBUsers lbUsers = LoadLBUsers();
            LBUser selectedUser = lbUsers.SingleOrDefault(item => item.UserID == userID);
            IEnumerable<LBUser> defaultUsers = lbUsers.Where(item => item.IsDefaultUser.GetValueOrDefault() == 1);
            if (defaultUsers != null && defaultUsers.Count() > 1)
            {
                errorMessage = "MSG_MORE_THEN_ONE_DEFAULTUSER";
                return;
            }
            else
            {
                if (defaultUsers != null && defaultUsers.Count() == 0)
                {
                    errorMessage = "MSG_THERE_IS_NO_DEFAULTUSER";
                    return;
                }
                else
                {
                    if (defaultUsers != null && defaultUsers.Count() == 1)
                    {
                        CopyDefaultUserSettings(selectedUser, defaultUsers.First(), out errorMessage, lbUsers, specifiedView);
                    }
                }
            }
        }

        public CoreErrorInfo SetLoginLanguageForCurrentUser(string loginLanguage)
        {
            // This is the cached instance when the user is in UserMap, so the cache holds the new
            // language even before the save finishes.
            LBUser lbUser = GetCurrentLBUser();
            lbUser.Language = loginLanguage;
            return SaveLBUser(lbUser);
        }

        /// <summary>
        /// The profile is matched by exact Name. An unknown name returns a CultureNotFoundException
        /// wrapped in CoreErrorInfo, and the user is not changed.
        /// </summary>
        public CoreErrorInfo SetProfileForCurrentUser(string profileName)
        {
            LBUser lbUser = GetCurrentLBUser();
            RegionProfile regionProfile = IdentityService.Repository<IRegionProfilesRepository>().LoadRegionProfiles().FirstOrDefault(item => item.Name == profileName);
            if (regionProfile == null)
            {
                return new CoreErrorInfo(new CultureNotFoundException());
            }
            lbUser.SelectedProfileID = regionProfile.ProfileID;
            return SaveLBUser(lbUser);
        }

        #region private

        /// <summary>
        /// Replaces the selected user's settings with copies of the default user's. With a view
        /// name, only that context is deleted and only settings whose Context contains the name are
        /// copied, so "Orders" also copies "Orders.Grid". Without one, all settings are deleted and
        /// all are copied. Copies get new IDs and point at the selected user.
        /// </summary>
        private void CopyDefaultUserSettings(LBUser selectedUser, LBUser defaultUser, out string errorMessage, LBUsers lbUsers, string specifiedViewName = null)
        {
            CoreErrorInfo tempErrorInfo = null;
            errorMessage = string.Empty;

            var userSettingsFromDefaultUser = IdentityService.Repository<IUserSettingsRepository>().LoadAllUserSettingsByUser(defaultUser.UserID);
            if (userSettingsFromDefaultUser != null)
            {
                if (specifiedViewName.IsNotNullOrEmpty())
                {
                    tempErrorInfo = IdentityService.Repository<IUserSettingsRepository>().DeleteUserSettingsByUserContext(selectedUser.UserID, specifiedViewName);
                }
                else
                {
                    tempErrorInfo = IdentityService.Repository<IUserSettingsRepository>().DeleteAllUserSettingsByUser(selectedUser.UserID);
                }
            }
            // A failed delete stops before anything is saved. If the default user has no settings
            // collection, nothing is deleted and an empty collection is saved.
            if (tempErrorInfo != null)
            {
                errorMessage = "MSG_ErrorDeletingUserSettings" + Environment.NewLine + tempErrorInfo.Message;
                return;
            }
            DataAccess.Core.System.UserSettings sourceSettings = new DataAccess.Core.System.UserSettings();
            if (userSettingsFromDefaultUser != null)
            {
                foreach (UserSettingItem setting in userSettingsFromDefaultUser)
                {
                    if (specifiedViewName.IsNotNullOrEmpty()  && specifiedViewName != null)
                    {
                        if (setting.Context?.Contains(specifiedViewName) != true)
                        {
                            continue;
                        }
                    }
                    var item = new UserSettingItem
                               {
                                   UserSettingID = Guid.NewGuid(),
                                   UserID = selectedUser.UserID,
                                   Context = setting.Context,
                                   Lbuser = selectedUser,
                                   UserSettingParameter = setting.UserSettingParameter,
                                   UserSettingValue = setting.UserSettingValue
                               };
                    sourceSettings.Add(item);
                }
            }

            // All copies are saved in one repository call; a failure leaves the earlier delete in
            // place and reports through errorMessage.
            tempErrorInfo = IdentityService.Repository<IUserSettingsRepository>().Save(sourceSettings);
            if (tempErrorInfo != null)
            {
                errorMessage = "MSG_ErrorSavingDefaultUserSettings" + Environment.NewLine + tempErrorInfo.Message;
                return;
            }

            // Only the instance in lbUsers, which came from LoadLBUsers, has its UserSettings
            // cleared; users cached in UserMap are not touched.
            Guid? currentUserId = IdentityService.LoginUserID;
            var currentLbUser = lbUsers.SingleOrDefault(item => item.UserID == currentUserId);            
            if (currentUserId == selectedUser.UserID && currentLbUser != null)
            {
                currentLbUser.UserSettings = null;
            }
        }

        /// <summary>
        /// Loads persons for all users in one query, keyed by InternalPersonID, and attaches them
        /// to users that lack a person but have a matching PersonID; others keep a null Person.
        /// ToDictionary throws on a duplicate InternalPersonID.
        /// </summary>
        private void LoadPersonsForUsers(LBUsers users)
        {
            var allPerson = IdentityService.Repository<IPersonsRepository>().LoadPersonsOfAllLBUsers().ToDictionary(item => item.InternalPersonID, item => item);
            foreach (LBUser user in users)
            {
                if (user.Person == null)
                {
                    if (user.PersonID != null)
                        if(allPerson.TryGetValue(user.PersonID.Value, out PersonItem person))
                            user.Person = person;
                }
            }
        }

        /// <summary>
        /// Leaves this user as the only one holding its WindowsLogin: every other user with the
        /// same login has both the login and AccountDomainSID cleared and is saved.
        /// </summary>
        private void RemoveWindowsIdentity(LBUser user)
        {
            IdentityService.Repository<ILBUsersRepository>().LoadAllByWindowsLogin(user.WindowsLogin).Where(item => item.UserID != user.UserID).ForEach(item =>
            {
                item.WindowsLogin = null;
                item.AccountDomainSID = null;
                SaveLBUser(item);
            });
        }

        /// <summary>
        /// Skips null users and users that already have groups or claims, so on a cached instance
        /// the lists are built once while they hold entries. Groups are the distinct non-null names
        /// of the user's groups. Claims are "Resource.Action" strings from those groups' rights,
        /// such as "Orders.Read", skipping rights with an empty part.
        /// </summary>
        private void PopulateGroupsAndClaims(LBUser? user)
        {
            if (user == null)
                return;

            if (user.Groups?.Count > 0 || user.Claims?.Count > 0)
                return;

            try
            {
                List<Guid?> groupIds;
                // Uses a synchronous context here, because this runs inside the synchronous
                // GetCurrentLBUser.
                using (var db = _dbFactory.Create())
                {
                    groupIds = db.LBUsergroupAssignment
                        .Where(a => a.UserID == user.UserID)
                        .Select(a => a.GroupID)
                        .Distinct()
                        .ToList();

                    user.Groups = db.LBUsergroup
                        .Where(g => groupIds.Contains(g.GroupID))
                        .Select(g => g.Name)
                        .Where(n => n != null)
                        .Distinct()
                        .ToList();

                    user.Claims = db.GroupRightItem
                        .Where(r => groupIds.Contains(r.UsergroupID)
                                 && r.Resource != null && r.Resource != ""
                                 && r.Action != null && r.Action != "")
                        .Select(r => r.Resource + "." + r.Action)
                        .Distinct()
                        .ToList();
                }
            }
            catch (Exception ex)
            {
                // Logs a warning and leaves non-null lists, so callers need no null check; empty
                // lists let the next call try again.
                _logger.Warn(ex, "Failed to populate Groups and Claims for user {UserId}", user.UserID);
                user.Groups ??= new List<string>();
                user.Claims ??= new List<string>();
            }
        }

        #endregion
    }
}

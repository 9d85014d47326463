/*
 * Builds the catalogue of permission claims that user-group rights are chosen from, and changes
 * group rights, custom claims and user passwords. GetClaimsHierarchie reads the nested types of
 * SecurityAction by reflection and appends custom claims from SYS_CUSTOMCLAIMS. It then links
 * dependent claims through FillRelatedClaims, FindClaim and AddRelated. Methods that change rights
 * or custom claims first ask the server validator and throw SecurityAccessDeniedException when it
 * refuses. Group-right and user writes refresh checksums through the shared ChecksumValidator, and
 * password changes end in SetPassword.
 */
namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Claims
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.ServiceModel.Security;
    using System.Text;
    using System.Text.Json;
    using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
    using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Common;
    using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
    using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
    using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
    using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
    using ZENSANIA.LeegooBuilder.Common.Security.Extensions;
    using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
    using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Security;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
    using ZENSANIA.LeegooBuilder.Server.Entities;

    /// <summary>
    /// Work against the database opens a new context from the factory inside each call and disposes
    /// it when that call ends, so methods share no context.
    /// </summary>
    public class ClaimsService : ServiceBase
    {
        /// <summary>
        /// Decides whether the current caller may change rights, change custom claims or run
        /// checksum correction; when it refuses, it supplies the message used as the exception
        /// text.
        /// </summary>
        private readonly IServerValidator _serverValidator;
        /// <summary>
        /// Receives the UserChanged event after an administrator has set another user's password.
        /// </summary>
        private readonly IProgramEventService _programEventService;
        /// <summary>
        /// Recomputes the checksum of a single GroupRightItem or LBUser, and the rights checksum of
        /// a whole user group.
        /// </summary>
        private readonly ChecksumValidator _checksumValidator;
        /// <summary>
        /// Supplies the short-lived contexts used for custom claims and the factory handed to
        /// ChecksumCorrectionService.
        /// </summary>
        private readonly LeegooContextFactory _dbFactory;
        private readonly NLog.Logger _logger;
        /// <summary>
        /// Written as the group of every custom claim, both when one is added and when custom
        /// claims are loaded, so they all appear under one group.
        /// </summary>
        private const string CustomClaimsCommonGroupName = "Custom claims";

        public ClaimsService(IServerValidator serverValidator, IProgramEventService programEventService, ChecksumValidator checksumValidator, IIdentityService identityService, LeegooContextFactory dbFactory)
            : base(identityService)
        {
            _serverValidator = serverValidator;
            _programEventService = programEventService;
            _checksumValidator = checksumValidator;
            _dbFactory = dbFactory;
            _logger = NLog.LogManager.GetCurrentClassLogger();
        }

        /// <summary>
        /// Returns built-in and custom claims with their related-claim links. The list and its
        /// links are built eagerly, while the ordering by GroupPosition and then Resource is a
        /// deferred LINQ sort that runs each time the result is enumerated.
        /// </summary>
        public IEnumerable<ClaimInfo> GetClaimsHierarchie()
        {
            var result = new List<ClaimInfo>();

            // Each nested type of SecurityAction is one resource, and each of its public
            // properties is one action of it, so a new property there becomes a new claim here.
            foreach (Type type in typeof(Common.Security.SecurityActions.SecurityAction).GetNestedTypes())
            {
                var propertyInfoCollection = type.GetProperties();

                var groupAttribute = type.GetCustomAttribute<Common.Security.Definitions.ClaimGroupAttribute>();
                // A resource type without a ClaimGroup attribute aborts the whole build with an
                // exception instead of being skipped.
                if (groupAttribute == null)
                {
                    throw new Exception(string.Format("Missing ClaimGroup-Attribute: Resource {0}", type.Name));
                }

                foreach (var propInfo in propertyInfoCollection)
                {
                    var claimIdAttribute = propInfo.GetCustomAttribute<Common.Security.Definitions.ClaimIdAttribute>();
                    var claimDescriptionTermIdAttribute = propInfo.GetCustomAttribute<Common.Security.Definitions.ClaimDescriptionTermIdAttribute>();

                    // Resource is the nested type name and Action the property name;
                    // FillRelatedClaims and FindClaim later match claims by exactly these two
                    // strings.
                    var item = new ClaimInfo
                                   {Group = groupAttribute.TermId, Resource = type.Name, Action = propInfo.Name};

                    // Wenn wir hier nach .Id ein Int hätten, würde stattdessen
                    // in jeder Zeile ein ternary mit Int im true und false Fall
                    // stehen und dann wieder geboxt/unboxed werden
                    item.Id = claimIdAttribute?.Id;

                    // A missing description attribute only yields an empty description, unlike a
                    // missing id, which throws below.
                    item.Description = claimDescriptionTermIdAttribute != null
                                           ? claimDescriptionTermIdAttribute.TermId
                                           : string.Empty;
                    // The claim group value is cast to int so that the final ordering sorts groups
                    // by that number.
                    item.GroupPosition = (int)groupAttribute.ClaimGroup;

                    // Damit wir kein .Value benötigen müssen
                    if (item.Id == null)
                    {
                        throw new Exception(string.Format(
                            "Missing ClaimId-Attribute: Resource {0}, Action {1}",
                            type.Name,
                            propInfo.Name));
                    }

                    result.Add(item);
                }
            }

            // Custom claims are appended before FillRelatedClaims runs, so its lookups search the
            // combined list. A custom claim that repeats a built-in Resource and Action pair
            // looked up there would make that lookup find two matches and throw.
            var customClaims = LoadCustomClaims();
            result.AddRange(customClaims);

            FillRelatedClaims(result);
            // LINQ ordering is stable, so claims with equal GroupPosition and Resource keep the
            // order in which they were added: reflection order first, then custom claims.
            return result
                .OrderBy(item => item.GroupPosition)
                .ThenBy(item => item.Resource);
        }

        /// <summary>
        /// Alle abhängigen Rechte für das Anzeigen eintragen
        /// </summary>
        /// <param name="claimsHierarchie"></param>
        private static void FillRelatedClaims(IList<ClaimInfo> claimsHierarchie)
        {
            // Relations are fixed by resource and action name. Each parent gets its children in
            // the order listed, and a claim that matches no case gets nothing added here. For
            // example, Project ManageAll receives five children: ManageOwn, ManageOwnSupplier,
            // ManageOwnUsergroup, ManageOwnUsergroupOwner and ManageOwnBusifield.
            foreach (var claimInfo in claimsHierarchie)
            {
                // Every name used below must exist exactly once in the list, because FindClaim
                // throws otherwise; renaming a SecurityAction property means changing the matching
                // string here too.
                switch (claimInfo.Resource)
                {
                    case "Project":
                        switch (claimInfo.Action)
                        {
                            case "ManageAll":
                                AddRelated(claimInfo, FindClaim(claimsHierarchie, "Project", "ManageOwn"));
                                AddRelated(claimInfo, FindClaim(claimsHierarchie, "Project", "ManageOwnSupplier"));
                                AddRelated(claimInfo, FindClaim(claimsHierarchie, "Project", "ManageOwnUsergroup"));
                                AddRelated(
                                    claimInfo,
                                    FindClaim(claimsHierarchie, "Project", "ManageOwnUsergroupOwner"));
                                AddRelated(claimInfo, FindClaim(claimsHierarchie, "Project", "ManageOwnBusifield"));
                                break;
                            case "DeleteAll":
                                AddRelated(claimInfo, FindClaim(claimsHierarchie, "Project", "DeleteOwn"));
                                AddRelated(claimInfo, FindClaim(claimsHierarchie, "Project", "DeleteOwnSupplier"));
                                AddRelated(claimInfo, FindClaim(claimsHierarchie, "Project", "DeleteOwnUserGroup"));
                                AddRelated(
                                    claimInfo,
                                    FindClaim(claimsHierarchie, "Project", "DeleteOwnUserGroupOwner"));
                                break;
                            // Project ViewAll links the supplier, user-group, user-group-owner and
                            // business-field variants; no plain ViewOwn action is linked.
                            case "ViewAll":
                                AddRelated(claimInfo, FindClaim(claimsHierarchie, "Project", "ViewOwnSupplier"));
                                AddRelated(claimInfo, FindClaim(claimsHierarchie, "Project", "ViewOwnUserGroup"));
                                AddRelated(
                                    claimInfo,
                                    FindClaim(claimsHierarchie, "Project", "ViewOwnUserGroupOwner"));
                                AddRelated(claimInfo, FindClaim(claimsHierarchie, "Project", "ViewOwnBusifield"));
                                break;
                        }

                        break;
                    case "Proposal":
                        switch (claimInfo.Action)
                        {
                            // Proposals have three numbered user-group-owner variants where
                            // projects have one, so ManageAll, DeleteAll and ViewAll each link all
                            // three.
                            case "ManageAll":
                                AddRelated(claimInfo, FindClaim(claimsHierarchie, "Proposal", "ManageOwn"));
                                AddRelated(claimInfo, FindClaim(claimsHierarchie, "Proposal", "ManageOwnSupplier"));
                                AddRelated(claimInfo, FindClaim(claimsHierarchie, "Proposal", "ManageOwnUsergroup"));
                                AddRelated(
                                    claimInfo,
                                    FindClaim(claimsHierarchie, "Proposal", "ManageOwnUsergroupOwner1"));
                                AddRelated(
                                    claimInfo,
                                    FindClaim(claimsHierarchie, "Proposal", "ManageOwnUsergroupOwner2"));
                                AddRelated(
                                    claimInfo,
                                    FindClaim(claimsHierarchie, "Proposal", "ManageOwnUsergroupOwner3"));
                                AddRelated(claimInfo, FindClaim(claimsHierarchie, "Proposal", "ManageOwnBusifield"));
                                break;
                            // Proposal DeleteAll has no business-field child, unlike Proposal
                            // ManageAll and ViewAll.
                            case "DeleteAll":
                                AddRelated(claimInfo, FindClaim(claimsHierarchie, "Proposal", "DeleteOwn"));
                                AddRelated(claimInfo, FindClaim(claimsHierarchie, "Proposal", "DeleteOwnSupplier"));
                                AddRelated(claimInfo, FindClaim(claimsHierarchie, "Proposal", "DeleteOwnUserGroup"));
                                AddRelated(
                                    claimInfo,
                                    FindClaim(claimsHierarchie, "Proposal", "DeleteOwnUserGroupOwner1"));
                                AddRelated(
                                    claimInfo,
                                    FindClaim(claimsHierarchie, "Proposal", "DeleteOwnUserGroupOwner2"));
                                AddRelated(
                                    claimInfo,
                                    FindClaim(claimsHierarchie, "Proposal", "DeleteOwnUserGroupOwner3"));
                                break;
                            case "ViewAll":
                                AddRelated(claimInfo, FindClaim(claimsHierarchie, "Proposal", "ViewOwnSupplier"));
                                AddRelated(claimInfo, FindClaim(claimsHierarchie, "Proposal", "ViewOwnUserGroup"));
                                AddRelated(
                                    claimInfo,
                                    FindClaim(claimsHierarchie, "Proposal", "ViewOwnUserGroupOwner1"));
                                AddRelated(
                                    claimInfo,
                                    FindClaim(claimsHierarchie, "Proposal", "ViewOwnUserGroupOwner2"));
                                AddRelated(
                                    claimInfo,
                                    FindClaim(claimsHierarchie, "Proposal", "ViewOwnUserGroupOwner3"));
                                AddRelated(claimInfo, FindClaim(claimsHierarchie, "Proposal", "ViewOwnBusifield"));
                                break;
                        }

                        break;
                    case "Element":
                        switch (claimInfo.Action)
                        {
                            // Element ViewAll links only its business-field and department
                            // variants.
                            case "ViewAll":
                                AddRelated(claimInfo, FindClaim(claimsHierarchie, "Element", "ViewOwnBusifield"));
                                AddRelated(claimInfo, FindClaim(claimsHierarchie, "Element", "ViewOwnDepartment"));
                                break;
                        }

                        break;
                    case "ProductGroup":
                        switch (claimInfo.Action)
                        {
                            // ProductGroup ViewAll links its own business-field variant in the
                            // default Enabled mode and then adds the Element claims as read-only
                            // relations, while ViewOwnBusifield gets only the Element relations.
                            case "ViewAll":
                                AddRelated(
                                    claimInfo,
                                    FindClaim(claimsHierarchie, "ProductGroup", "ViewOwnBusifield"));
                                AddElementEnablesRelations(claimInfo, claimsHierarchie);
                                break;
                            case "ViewOwnBusifield":
                                AddElementEnablesRelations(claimInfo, claimsHierarchie);
                                break;
                        }

                        break;
                    case "CustomTables":
                        switch (claimInfo.Action)
                        {
                            // CustomTables ViewAll links both the explicit and the own view
                            // actions.
                            case "ViewAll":
                                AddRelated(claimInfo, FindClaim(claimsHierarchie, "CustomTables", "ViewExplicit"));
                                AddRelated(claimInfo, FindClaim(claimsHierarchie, "CustomTables", "ViewOwn"));
                                break;
                        }

                        break;
                    case "DocumentationFiles":
                        switch (claimInfo.Action)
                        {
                            // A manage right on documentation files links the matching see right:
                            // ManageAll links SeeAll, and ManageScriptDocumentation links
                            // SeeScriptDocumentation.
                            case "ManageAll":
                                AddRelated(
                                    claimInfo,
                                    FindClaim(claimsHierarchie, "DocumentationFiles", "SeeAll"));
                                break;
                            case "ManageScriptDocumentation":
                                AddRelated(
                                    claimInfo,
                                    FindClaim(claimsHierarchie, "DocumentationFiles", "SeeScriptDocumentation"));
                                break;
                        }

                        break;
                }
            }
        }

        private static ClaimInfo FindClaim(IList<ClaimInfo> claimsHierarchie, string resource, string action)
        {
            // Single throws InvalidOperationException when no claim or more than one claim has
            // this Resource and Action, so one missing or doubled name fails the whole hierarchy
            // build. The string comparison is case-sensitive.
            return claimsHierarchie.Single(x => x.Resource == resource && x.Action == action);
        }

        /// <summary>
        /// Mode defaults to Enabled; only AddElementEnablesRelations passes a different mode.
        /// </summary>
        private static void AddRelated(ClaimInfo parent, ClaimInfo child, RelatedClaimMode mode = RelatedClaimMode.Enabled)
        {
            // The collection is created only for the first relation; later calls append to it, so
            // linking the same child twice would list it twice.
            if (parent.RelatedClaims == null)
            {
                parent.RelatedClaims = new System.Collections.ObjectModel.ObservableCollection<RelatedClaimInfo>();
            }

            parent.RelatedClaims.Add(new RelatedClaimInfo
                {
                    Claim = child,
                    Mode = mode
                });
        }

        /// <summary>
        /// Beziehungen für Administrator zu Elementen hinzufügen
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="claimsHierarchie"></param>
        private static void AddElementEnablesRelations(ClaimInfo parent, IList<ClaimInfo> claimsHierarchie)
        {
            // All ten Element actions are linked with EnabledButReadOnly, so a ProductGroup parent
            // brings the Element claims along as relations that are marked read-only.
            AddRelated(parent, FindClaim(claimsHierarchie, "Element", "Manage"), RelatedClaimMode.EnabledButReadOnly);
            AddRelated(parent, FindClaim(claimsHierarchie, "Element", "ViewAll"), RelatedClaimMode.EnabledButReadOnly);
            AddRelated(parent, FindClaim(claimsHierarchie, "Element", "ViewOwnBusifield"), RelatedClaimMode.EnabledButReadOnly);
            AddRelated(parent, FindClaim(claimsHierarchie, "Element", "ViewOwnDepartment"), RelatedClaimMode.EnabledButReadOnly);
            AddRelated(parent, FindClaim(claimsHierarchie, "Element", "Modify"), RelatedClaimMode.EnabledButReadOnly);
            AddRelated(parent, FindClaim(claimsHierarchie, "Element", "Create"), RelatedClaimMode.EnabledButReadOnly);
            AddRelated(parent, FindClaim(claimsHierarchie, "Element", "Delete"), RelatedClaimMode.EnabledButReadOnly);
            AddRelated(parent, FindClaim(claimsHierarchie, "Element", "EditTextElements"), RelatedClaimMode.EnabledButReadOnly);
            AddRelated(parent, FindClaim(claimsHierarchie, "Element", "EditCalculationData"), RelatedClaimMode.EnabledButReadOnly);
            AddRelated(parent, FindClaim(claimsHierarchie, "Element", "EditQueryFilter"), RelatedClaimMode.EnabledButReadOnly);
        }

        public GroupRights GetUserGroupClaims(ILBUsergroup userGroup)
        {
            // Loads the stored rights of the given group by its GroupID; this method makes no
            // validator call before loading.
            return IdentityService.Repository<IGroupRightsRepository>().LoadByUserGroupID(userGroup.GroupID);
        }

        public bool Add(Guid lbUserGroupId, string resource, string action)
        {
            // Changing rights needs the server validator's approval, and its error message becomes
            // the exception text.
            if (!_serverValidator.ValidateCanExecuteModifyClaims(out var errorMessage))
            {
                throw new SecurityAccessDeniedException(errorMessage);
            }

            // The new row's id comes from the core utilities repository, and the given user-group
            // id, resource and action are stored as passed.
            var item = new GroupRightItem
                           {
                               GroupRightID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid(),
                               UsergroupID = lbUserGroupId,
                               Resource = resource,
                               Action = action
                           };

            // The item's own checksum is set before it is saved, and the group's rights checksum
            // is recomputed only after the save, so it covers the new row.
            _checksumValidator.UpdateChecksum(item);

            IdentityService.Repository<IGroupRightsRepository>().Save(item);

            _checksumValidator.UpdateGroupRightsChecksumById(lbUserGroupId);

            // Always returns true when it gets here; failures show up as exceptions, never as
            // false.
            return true;
        }

        public bool Remove(Guid lbUserGroupId, string resource, string action)
        {
            if (!_serverValidator.ValidateCanExecuteModifyClaims(out var errorMessage))
            {
                throw new SecurityAccessDeniedException(errorMessage);
            }

            var repository = IdentityService.Repository<IGroupRightsRepository>();
            // All rows of the group are loaded and filtered in memory with a case-sensitive
            // comparison. Every matching row is marked deleted and saved, so duplicate rows all
            // go.
            var list = repository.LoadByUserGroupID(lbUserGroupId);

            foreach (var item in list)
            {
                if (item.Resource == resource && item.Action == action)
                {
                    item.MarkAsDeleted();

                    repository.Save(item);
                }
            }

            // The group checksum is recomputed even when no row matched, and true is returned in
            // that case as well.
            _checksumValidator.UpdateGroupRightsChecksumById(lbUserGroupId);

            return true;
        }

        public bool ChangePassword(LBUser lbUser, string oldPassword, string newPassword)
        {
            // A null or empty old password is not encrypted and stays an empty string; otherwise
            // it is encrypted together with the user id string, the same way SetPassword encrypts
            // new passwords.
            var oldPasswordEncrypted = !string.IsNullOrEmpty(oldPassword)
                                           ? new PasswordEncryptor().EncryptPassword(oldPassword, lbUser.UserID.ToString())
                                           : string.Empty;

            // When the caller authenticated with the secure-remote-password method, the old
            // password is not checked at all; every other method must present the current
            // password.
            if (IdentityService.ClaimsPrincipal.GetClaimValue(System.Security.Claims.ClaimTypes.AuthenticationMethod) != "http://schemas.microsoft.com/ws/2008/06/identity/authenticationmethod/secureremotepassword")
            {
                // Prüfung, ob überhaupt noch das alte PW eingegeben wurde (bei LDAP z.B. nicht nötig)
                // Bei Zugriff aus LBClient: zuerst noch das alte Password prüfen (sonst könnte man ja im Client ein
                // Fremdes Password setzen!)
                var oldPasswordBytes = Encoding.Default.GetBytes(oldPasswordEncrypted);

                // Both sides use the Encoding.Default conversion of the encrypted string that
                // SetPassword uses when storing, so they match only when the encrypted old
                // password equals the stored one.
                if (!lbUser.Password.SequenceEqual(oldPasswordBytes))
                {
                    return false;
                }
            }

            // The new password must meet the configured requirements; failing them returns false
            // with no reason.
            if (!GetPasswordSecurityRequirements().IsSatisfiedBy(newPassword))
            {
                return false;
            }

            return SetPassword(lbUser, newPassword);
        }

        private bool SetPassword(LBUser user, string newPassword)
        {
            var passwordEncryptor = new PasswordEncryptor();
            // The new password is encrypted with the user id and stored as bytes in the same
            // encoding that ChangePassword compares against.
            var encryptedPasswordBytes = Encoding.Default.GetBytes(passwordEncryptor.EncryptPassword(newPassword, user.UserID.ToString()));

            // Setting the password the user already has returns false and saves nothing; a null
            // stored password skips this check.
            if (user.Password != null && user.Password.SequenceEqual(encryptedPasswordBytes))
            {
                return false;
            }

            user.Password = encryptedPasswordBytes;
            // The expiry date is cleared, and the checksum is recomputed after both fields change
            // and before the save, so it covers the new values.
            user.PasswordExpiryDate = null;
            _checksumValidator.UpdateChecksum(user);
            IdentityService.Repository<ILBUsersRepository>().Save(user);
            return true;
        }

        private PasswordSecurityRequirementsParameter GetPasswordSecurityRequirements()
        {
            try
            {
                // The requirements are kept as JSON in a system setting.
                var json = IdentityService.Repository<ISysSettingsRepository>()
                    .GetParameterValue(SysSettingsParameter.OtherSec_PasswordSecurityRequirements);

                if (string.IsNullOrWhiteSpace(json))
                {
                    // A missing or blank setting means the default requirements.
                    return new PasswordSecurityRequirementsParameter();
                }

                // Verwenden Sie eine explizite Klasse für die Deserialisierung,
                // anstatt an Ihrer Modellstruktur rumzufrickeln
                return JsonSerializer.Deserialize<PasswordSecurityRequirementsParameter>(json)
                       ?? new PasswordSecurityRequirementsParameter();
            }
            catch
            {
                // Any failure, whether reading the setting or parsing its JSON, falls back to the
                // default requirements instead of raising.
                return new PasswordSecurityRequirementsParameter();
            }
        }

        /// <summary>
        /// Ändert das angegebene Password (wird vom Administrator aufgerufen!)
        /// </summary>
        /// <param name="user"></param>
        /// <param name="newPassword"></param>
        /// <returns></returns>
        public bool ChangeAnotherUsersPassword(LBUser user, string newPassword)
        {
            // The current principal needs the LBUser Manage claim, or a RightsManagementException
            // is thrown. Unlike ChangePassword, no old password and no requirement check apply
            // here.
            if (Common.Security.Definitions.LeegooBuilderPrincipalPermission.CheckAccess<Common.Security.SecurityActions.SecurityResource>(
                    IdentityService.ClaimsPrincipal,
                    () => Common.Security.SecurityActions.SecurityAction.LBUser.Manage))
            {
                // TarPit.Instance.AddTerpentine is called on every permitted call, before the
                // password is set and whether or not it ends up changing.
                TarPit.Instance.AddTerpentine();

                if (SetPassword(user, newPassword))
                {
                    var args = new UserChangedArgs(user);
                    // Only a real change raises UserChanged, and the event's out result is
                    // discarded. The user is then checksummed and saved again, after the event has
                    // run.
                    _programEventService.UserChanged(args, out _);

                    _checksumValidator.UpdateChecksum(user);
                    IdentityService.Repository<ILBUsersRepository>().Save(user);
                    return true;
                }

                // False here means the new password equals the current one.
                return false;
            }
            throw new RightsManagementException("You have no permission to change another users password!");
        }

        public void FixAllCheckSums()
        {
            // Runs a real correction, not a dry run, and discards the returned report.
            FixAllCheckSums(false);
        }

        public IReadOnlyList<Common.DataTransferObjects.Checksums.ChecksumUpdateInfo> FixAllCheckSums(bool dryRun)
        {
            // Only allow if we're using Secure Remote Password authentication (only for GodMode)
            var authenticationMethodClaimValue = IdentityService.ClaimsPrincipal.GetClaimValue(System.Security.Claims.ClaimTypes.AuthenticationMethod);
            // Only principals authenticated with the secure-remote-password method may correct
            // checksums, and this check runs before the validator is asked.
            if (authenticationMethodClaimValue != "http://schemas.microsoft.com/ws/2008/06/identity/authenticationmethod/secureremotepassword")
            {
                throw new SecurityAccessDeniedException("You do not have permission to do this." + Environment.NewLine + "Try using GodMode!");
            }

            if (!_serverValidator.ValidateCanExecuteModifyClaims(out var errorMessage))
            {
                throw new SecurityAccessDeniedException(errorMessage);
            }

            // The list of checksum updates from the correction service is returned unchanged.
            var service = new ChecksumCorrectionService(_dbFactory);
            return service.FixAllCheckSums(dryRun);
        }

        public void AddCustomClaim(ClaimInfo customClaim)
        {
            if (!_serverValidator.ValidateCanExecuteModifyClaims(out var errorMessage))
            {
                throw new SecurityAccessDeniedException(errorMessage);
            }

            // Any group or position the caller set is overwritten. The passed object is changed in
            // place, so after the call it also carries the assigned Id and CustomClaimId.
            customClaim.Group = CustomClaimsCommonGroupName;
            customClaim.GroupPosition = 1000;

            using var db = _dbFactory.Create();
            // The identifier is one above the current maximum. On an empty table Max gives null,
            // so the first custom claim gets 1, and with a maximum of 7 the next one gets 8.
            var nextIdentifier = (db.SYS_CUSTOMCLAIMS.Max(x => x.IDENTIFIER) ?? 0) + 1;
            customClaim.Id = nextIdentifier;

            var sysCustomClaims = new Common.DataTransferObjects.Entity.SYS_CUSTOMCLAIMS();
            // The row key is a new random GUID that is also copied back to the caller's claim.
            sysCustomClaims.SYS_CUSTOMCLAIMS_ID = Guid.NewGuid();
            customClaim.CustomClaimId = sysCustomClaims.SYS_CUSTOMCLAIMS_ID;
            sysCustomClaims.ACTION = customClaim.Action;
            sysCustomClaims.DESCRIPTION = customClaim.Description;
            sysCustomClaims.IDENTIFIER = customClaim.Id;
            sysCustomClaims.RESOURCE = customClaim.Resource;

            db.SYS_CUSTOMCLAIMS.Add(sysCustomClaims);
            db.SaveChanges();
        }

        public void RemoveCustomClaim(ClaimInfo customClaim)
        {
            if (!_serverValidator.ValidateCanExecuteModifyClaims(out var errorMessage))
            {
                throw new SecurityAccessDeniedException(errorMessage);
            }

            using var db = _dbFactory.Create();

            // claim nach GroupRightItem entfernen!
            var claimsToRemove = db.GroupRightItem.Where(
                x => x.Resource.ToUpper() == customClaim.Resource.ToUpper()
                     && x.Action.ToUpper() == customClaim.Action.ToUpper());

            db.GroupRightItem.RemoveRange(claimsToRemove);

            // The custom-claim row is found by CustomClaimId. If it no longer exists, only the
            // group rights are removed, and both deletions are written by one SaveChanges.
            var existingClaim = db.SYS_CUSTOMCLAIMS.FirstOrDefault(x => x.SYS_CUSTOMCLAIMS_ID == customClaim.CustomClaimId);
            if (existingClaim is not null)
            {
                db.SYS_CUSTOMCLAIMS.Remove(existingClaim);
            }

            db.SaveChanges();
        }

        private List<ClaimInfo> LoadCustomClaims()
        {
            var customClaims = new List<ClaimInfo>();
            using var db = _dbFactory.Create();
            // Each stored row becomes a ClaimInfo in the common custom group; unlike
            // AddCustomClaim, this loop does not set GroupPosition.
            foreach (var x in db.SYS_CUSTOMCLAIMS)
            {
                var customClaim = new ClaimInfo();
                customClaim.CustomClaimId = x.SYS_CUSTOMCLAIMS_ID;
                customClaim.Action = x.ACTION;
                customClaim.Description = x.DESCRIPTION;
                customClaim.Id = x.IDENTIFIER;
                customClaim.Resource = x.RESOURCE;
                customClaim.Group = CustomClaimsCommonGroupName;
                customClaims.Add(customClaim);
            }
            return customClaims;
        }
    }
}

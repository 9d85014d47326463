/*
 * Holds the client-side permission and selection checks for scripts, script documentation, custom
 * queries, templates, the translation manager, travel mode, database export and import, user data
 * and feature previews. Most checks ask the current principal from IdentityService whether a
 * SecurityAction is granted, and some first check that an item is selected or modified. They
 * report in one of two forms: a bool with an out error string, or a nullable string that is null
 * when the action is allowed. Small helpers such as IsTemplateSelected and CheckUseTravelModeClaim
 * are combined by the public methods. Callers should branch on the bool, because the error string
 * on success is null in some methods and an empty string in others.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Utilities;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.Security.Definitions;
using ZENSANIA.LeegooBuilder.Common.Security.SecurityActions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using System;
using System.Diagnostics.CodeAnalysis;
using LBUser = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.LBUser;

namespace ZENSANIA.LeegooBuilder.Common.Validation.Client
{
    public partial class ClientValidator :
        IClientValidator
    {
        /// <summary>
        /// Maps each script type to the right that allows editing it. UserScript and Workflow are
        /// refused whatever the principal holds. For the other listed types, a failed check breaks
        /// out of the switch to the final false, so any type not listed here is also refused. For
        /// example, Element with ModifyElementMethod granted returns true, and without that right
        /// it returns false.
        /// </summary>
        internal bool HasUserRightToEditThisScript(CustomScriptType customScriptType)
        {
            switch (customScriptType)
            {
                case CustomScriptType.UserScript:
                    return false;
                case CustomScriptType.Workflow:
                    return false;
                case CustomScriptType.Configurator:
                    if (this.IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.Scripting.ModifyConfiguratorMethod))
                    {
                        return true;
                    }
                    break;
                case CustomScriptType.Element:
                    if (this.IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.Scripting.ModifyElementMethod))
                    {
                        return true;
                    }
                    break;
                case CustomScriptType.ProgramEvent:
                    if (this.IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.Scripting.ModifyProgramEvent))
                    {
                        return true;
                    }
                    break;
                case CustomScriptType.ToolPalette:
                    if (this.IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.Scripting.ModifyToolPaletteMethod))
                    {
                        return true;
                    }
                    break;
                case CustomScriptType.Snippet:
                    if (this.IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.Scripting.ModifySnippet))
                    {
                        return true;
                    }
                    break;
                case CustomScriptType.ScriptHelper:
                    return this.IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.Scripting.ModifyScriptHelper);
            }
            return false;
        }

        /// <summary>
        /// Takes a non-nullable DTO but still checks it for null. NotNullWhen(false) lets callers
        /// use errorMessage without a null check after a false result.
        /// </summary>
        protected static bool IsScriptSelected(CustomScriptDto customScript, [NotNullWhen(false)] out string? errorMessage)
        {
            if (customScript is null)
            {
                errorMessage = "NoScriptSelected";
                return false;
            }
            else
            {
                errorMessage = null;
                return true;
            }
        }

        /// <summary>
        /// This overload marks the input NotNullWhen(true), so after a true result the compiler
        /// treats customScript as non-null in the caller.
        /// </summary>
        protected static bool IsScriptSelected([NotNullWhen(true)] CustomScriptInfo? customScript, [NotNullWhen(false)] out string? errorMessage)
        {
            if (customScript is null)
            {
                errorMessage = "NoScriptSelected";
                return false;
            }
            else
            {
                errorMessage = null;
                return true;
            }
        }

        /// <summary>
        /// The sense is inverted compared with the selection checks: true means the editor blocks
        /// the action. That is why the out message is NotNullWhen(true).
        /// </summary>
        protected static bool IsEditorInViewOnlyMode(bool isViewOnly, [NotNullWhen(true)] out string? errorMessage)
        {
            if (isViewOnly)
            {
                errorMessage = "EditorIsInViewOnlyMode";
                return true;
            }
            else
            {
                errorMessage = null;
                return false;
            }
        }

        /// <summary>
        /// Returns null when renaming is allowed, otherwise an error string. The general
        /// documentation-management check runs first, and only then is the readme file protected
        /// from renaming.
        /// </summary>
        public string? CanRenameScriptDocumentation(CustomScriptInfo customScript, ScriptDocumentation file)
        {
            var result = CanManageScriptDocumentation();
            if (result is not null)
            {
                return result;
            }

            // A null File passes null for both name and extension, so whether such an entry counts
            // as a readme depends on IsReadmeFile.
            if (ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants.ScriptDocs.IsReadmeFile(file.File?.Name, file.File?.Extension))
            {
                return "CannotRenameReadmeDocumentationFile";
            }

            return null;
        }

        /// <summary>
        /// The order is the reverse of the rename check: the readme guard runs before the
        /// management check. A user without management rights who tries to delete the readme gets
        /// the readme message, not the rights message.
        /// </summary>
        public string? CanDeleteScriptDocumentation(CustomScriptInfo customScript, ScriptDocumentation file)
        {
            if (ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants.ScriptDocs.IsReadmeFile(file.File?.Name, file.File?.Extension))
            {
                return "CannotDeleteReadmeDocumentationFile";
            }

            return CanManageScriptDocumentation();
        }

        /// <summary>
        /// Uses MissesPermission, a negated form of the access check, and returns null when
        /// debugging is allowed.
        /// </summary>
        public string? CanUseScriptDebugging()
        {
            if (MissesPermission(() => SecurityAction.Scripting.UseScriptDebugging))
            {
                return "NoRightToUseScriptDebugging";
            }

            return null;
        }

        public bool ValidateCanExecuteDeleteCustomQuery(CustomQuery query,
                out string? errorMessage)
        {
            return IsCustomQuerySelected(query, out errorMessage);
        }

        /// <summary>
        /// The &amp;&amp; short-circuits, so IsCustomQueryModified never runs on a null query and
        /// never calls State() on null. For a selected but unchanged query, the second call
        /// overwrites the null message with "QueryNotModified".
        /// </summary>
        public bool ValidateCanExecuteSaveCustomQuery(CustomQuery query,
                out string? errorMessage)
        {
            return IsCustomQuerySelected(query, out errorMessage)
                    && IsCustomQueryModified(query, out errorMessage);
        }

        /// <summary>
        /// Shared by the delete and save checks. A null query is the only failure case.
        /// </summary>
        protected bool IsCustomQuerySelected(CustomQuery? query, [NotNullWhen(false)]
                out string? errorMessage)
        {
            if (query is null)
            {
                errorMessage = "NoQuerySelected";
                return false;
            }
            else
            {
                errorMessage = null;
                return true;
            }
        }

        /// <summary>
        /// Treats any state other than Unmodified as a change worth saving.
        /// </summary>
        private bool IsCustomQueryModified(CustomQuery query, [NotNullWhen(false)] out string? errorMessage)
        {
            if (query.State() != ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ObjectState.Unmodified)
            {
                errorMessage = null;
                return true;
            }
            else
            {
                errorMessage = "QueryNotModified";
                return false;
            }
        }

        /// <summary>
        /// Import, export, execute, delete and edit-description all test the same ModifyTemplates
        /// right and differ only in the error string they return.
        /// </summary>
        public bool ValidateCanExecuteImportTemplate(out string? errorMessage)
        {
            errorMessage = null;
            if (IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.Scripting.ModifyTemplates))
            {
                return true;
            }

            errorMessage = "NotAllowedToAddTemplates";
            return false;
        }

        public bool ValidateCanExecuteExportTemplate(out string? errorMessage)
        {
            if (IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.Scripting.ModifyTemplates))
            {
                errorMessage = null;
                return true;
            }
            else
            {
                errorMessage = "NotAllowedToExportTemplate";
                return false;
            }
        }

        public bool ValidateCanExecuteExecuteTemplate(out string? errorMessage)
        {
            if (IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.Scripting.ModifyTemplates))
            {
                errorMessage = null;
                return true;
            }
            else
            {
                errorMessage = "NotAllowedToExecuteTemplate";
                return false;
            }
        }

        /// <summary>
        /// Guid.Empty stands for "no template selected". errorMessage is not annotated here, so
        /// callers get no nullability help from it.
        /// </summary>
        protected static bool IsTemplateSelected(Guid templateId, out string? errorMessage)
        {
            if (templateId == Guid.Empty)
            {
                errorMessage = "NoTemplateSelected";
                return false;
            }
            else
            {
                errorMessage = null;
                return true;
            }
        }

        public bool ValidateCanExecuteDeleteTemplate(out string? errorMessage)
        {
            if (IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.Scripting.ModifyTemplates))
            {
                errorMessage = null;
                return true;
            }
            else
            {
                errorMessage = "NotAllowedToDeleteTemplate";
                return false;
            }
        }

        public bool ValidateCanExecuteEditTemplateDescription(out string? errorMessage)
        {
            if (IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.Scripting.ModifyTemplates))
            {
                errorMessage = null;
                return true;
            }
            else
            {
                errorMessage = "NotAllowedToEditImageDescription";
                return false;
            }
        }

        /// <summary>
        /// Checks the selection before the permission. A missing template reports
        /// "NoTemplateSelected" even when the user also lacks ModifyTemplates.
        /// </summary>
        public bool ValidateCanExecuteRemoveAssignmentCommand(Guid templateId, out string? errorMessage)
        {
            if (!IsTemplateSelected(templateId, out errorMessage))
            {
                return false;
            }

            if (IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.Scripting.ModifyTemplates))
            {
                errorMessage = null;
                return true;
            }
            else
            {
                errorMessage = "NotAllowedToChangeTemplateDescription";
                return false;
            }
        }

        /// <summary>
        /// On success errorMessage is string.Empty rather than null, so callers must rely on the
        /// returned bool.
        /// </summary>
        public bool ValidateCanExecuteTranslationManager(out string? errorMessage)
        {
            if (!IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.TranslationManager.UseTranslationManager))
            {
                errorMessage = "NotAllowedToUseTranslationManager";
                return false;
            }

            errorMessage = string.Empty;
            return true;
        }

        /// <summary>
        /// Same permission test as ValidateCanExecuteTranslationManager, in the null-means-allowed
        /// form.
        /// </summary>
        public string? CanUseTranslationManager()
        {
            if (!IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.TranslationManager.UseTranslationManager))
            {
                return "NotAllowedToUseTranslationManager";
            }
            return null;
        }

        /// <summary>
        /// The Word and Excel export and import checks each test their own TranslationManager right
        /// and share one pattern: false with a specific message, or true with an empty message.
        /// </summary>
        public bool ValidateCanExecuteExportToWord(out string? errorMessage)
        {
            if (!IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.TranslationManager.ExportToWord))
            {
                errorMessage = "NotAllowedToExportToWord";
                return false;
            }

            errorMessage = string.Empty;
            return true;
        }

        public bool ValidateCanExecuteImportFromWord(out string? errorMessage)
        {
            if (!IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.TranslationManager.ImportFromWord))
            {
                errorMessage = "NotAllowedToImportFromWord";
                return false;
            }

            errorMessage = string.Empty;
            return true;
        }

        public bool ValidateCanExecuteExportToExcel(out string? errorMessage)
        {
            if (!IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.TranslationManager.ExportToExcel))
            {
                errorMessage = "NotAllowedToExportToExcel";
                return false;
            }

            errorMessage = string.Empty;
            return true;
        }

        public bool ValidateCanExecuteImportFromExcel(out string? errorMessage)
        {
            if (!IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.TranslationManager.ImportFromExcel))
            {
                errorMessage = "NotAllowedToImportFromExcel";
                return false;
            }

            errorMessage = string.Empty;
            return true;
        }

        /// <summary>
        /// The travel-mode right is checked first. The Citrix and terminal-server test applies only
        /// on a server OS, so a client OS passes once the claim is granted. For example, a server
        /// OS running on a terminal server with the claim granted returns false with
        /// "NotSupportedOnTerminalServers".
        /// </summary>
        public bool ValidateCanExecuteToggleTravelMode(bool currentlyInTravelMode, out string? errorMessage)
        {
            if (!CheckUseTravelModeClaim(out errorMessage))
            {
                return false;
            }

            if (OSVersionExtension.OSVersion.IsServer)
            {
                if (EnvironmentInformation.RunningOnCitrix() || EnvironmentInformation.RunningOnTerminalServer())
                {
                    errorMessage = "NotSupportedOnTerminalServers";
                    return false;
                }
            }

            errorMessage = string.Empty;
            return true;
        }

        /// <summary>
        /// Allowed only when the principal holds ExportTestDatabase. Success leaves an empty
        /// message.
        /// </summary>
        public bool ValidateCanExecuteExportTestDatabase(out string? errorMessage)
        {
            if (!IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.Replication.ExportTestDatabase))
            {
                errorMessage = "NotAllowedToExportTestDatabase";
                return false;
            }

            errorMessage = string.Empty;
            return true;
        }

        /// <summary>
        /// Returns false with the same message in every case, without consulting the principal.
        /// </summary>
        public bool ValidateCanExecuteImportTestDatabase(out string? errorMessage)
        {
            errorMessage = "NotAllowedToImportTestDatabase";
            return false;
        }

        /// <summary>
        /// Gated on its own Replication right, separate from the export rights.
        /// </summary>
        public bool ValidateCanExecuteOverwriteLocalBaseDataWithTestDatabase(out string? errorMessage)
        {
            if (!IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.Replication.OverwriteLocalBaseDataWithTestDatabase))
            {
                errorMessage = "NotAllowedToOverwriteLocalBaseDataWithTestDatabase";
                return false;
            }

            errorMessage = string.Empty;
            return true;
        }

        /// <summary>
        /// The three SetAll checks depend only on the travel-mode claim. The repository argument is
        /// not consulted.
        /// </summary>
        public bool ValidateCanExecuteSetAllFullAccess(ZENSANIA.LeegooBuilder.Common.CommonTypes.TravelMode.TravelModeProposalRepository proposalRepository, out string? errorMessage)
        {
            if (!CheckUseTravelModeClaim(out errorMessage))
            {
                return false;
            }

            return true;
        }

        public bool ValidateCanExecuteSetAllViewOnly(ZENSANIA.LeegooBuilder.Common.CommonTypes.TravelMode.TravelModeProposalRepository proposalRepository, out string? errorMessage)
        {
            if (!CheckUseTravelModeClaim(out errorMessage))
            {
                return false;
            }

            return true;
        }

        public bool ValidateCanExecuteSetAllSkip(ZENSANIA.LeegooBuilder.Common.CommonTypes.TravelMode.TravelModeProposalRepository proposalRepository, out string? errorMessage)
        {
            if (!CheckUseTravelModeClaim(out errorMessage))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Either ExportDatabase or ExportTestDatabase is enough. The message is set only when both
        /// are missing, and the result is derived from whether the message is still null.
        /// </summary>
        public bool ValidateCanExecuteExportDatabase(out string? errorMessage)
        {
            errorMessage = null;

            if (!IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.Replication.ExportDatabase)
                    && !IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.Replication.ExportTestDatabase))
            {
                errorMessage = "NotAllowedToExportDatabase";
            }

            return errorMessage == null;
        }

        /// <summary>
        /// Shared by the travel-mode checks. Success sets errorMessage to string.Empty, which those
        /// callers pass on to their own callers.
        /// </summary>
        private bool CheckUseTravelModeClaim(out string? errorMessage)
        {
            if (!IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.Replication.UseTravelMode))
            {
                errorMessage = "NotAllowedToUseTravelMode";
                return false;
            }

            errorMessage = string.Empty;
            return true;
        }

        /// <summary>
        /// Only checks that a user is selected. No permission is consulted.
        /// </summary>
        public bool ValidateCanExecuteShowUserData(LBUser user,
                out string? errorMessage)
        {
            return IsUserSelected(user, out errorMessage);
        }

        /// <summary>
        /// Same null-message pattern as the database export check: the bool result is derived from
        /// whether an error was recorded.
        /// </summary>
        public bool ValidateCanUseFeaturePreviews(out string? errorMessage)
        {
            errorMessage = null;

            if (!IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.LBUser.UseFeaturePreviews))
            {
                errorMessage = "FeaturePreviewsNotAllowed";
            }

            return errorMessage == null;
        }

        /// <summary>
        /// A null user is the only failure case. NotNullWhen(false) guarantees a message whenever
        /// false is returned.
        /// </summary>
        private bool IsUserSelected(LBUser? user, [NotNullWhen(false)]
                out string? errorMessage)
        {
            if (user is null)
            {
                errorMessage = "NoUserSelected";
                return false;
            }
            else
            {
                errorMessage = null;
                return true;
            }
        }
    }
}

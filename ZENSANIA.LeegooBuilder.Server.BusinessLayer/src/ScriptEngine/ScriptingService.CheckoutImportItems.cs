using ZENSANIA.BasicHelpers.Extensions;
using ZENSANIA.BasicHelpers.Helpers;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ScriptBaseClasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.BaseClasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Parameters;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Scripting;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Services;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.LeegooBuilder.Server.Security.TokenService;
using ZENSANIA.MailSender;
using ZENSANIA.SerializeHelper;
using ZENSANIA.SqlDataStructureHelper;
using ZENSANIA.SqlDataStructureHelper.Builder;
using ZENSANIA.SqlDataStructureHelper.MethodExtensions.Select;
using ZENSANIA.SqlDataStructureHelper.MethodExtensions.Update;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Practices.EnterpriseLibrary.Data;
using NLog;
using ScriptingToolsAndUtilities;
using ScriptingToolsAndUtilities.Models.CompilerMessages;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using Z.EntityFramework.Extensions;
// using WorkflowStepDescriptor = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Scripting.WorkflowStepDescriptor;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine
{
    public partial class ScriptingService : ServiceBase, IScriptingService
    {
        /// <summary>
        /// Reports every problem by appending to the caller's list instead of throwing. The
        /// compiled assembly and the two byte arrays from the compile are discarded, so only the
        /// diagnostics are used.
        /// </summary>
        private void CheckCompileScript(
            CustomScriptImportItem item,
            List<CheckResultMessage> messages,
            string tempFolderName)
        {
            CustomScriptDto script = item.RelatedObject as CustomScriptDto;
            // A related object that is not a script DTO means the file has no stored script yet,
            // so one is built from the file itself.
            if (script == null)
            {
                // Empty or null content is left as it is. Non-empty bytes are decoded as UTF-8,
                // purified and re-encoded, and the result overwrites item.Content, so the compile
                // below sees the purified text.
                item.Content = item.Content?.Length > 0
                    ? Encoding.UTF8.GetBytes(PurifyExternalSource(Encoding.UTF8.GetString(item.Content)))
                    : item.Content;
                script = CreateScriptFromImportItem(item);
            }

            // The default usings and imports, extended by the custom ones from the script
            // configuration, are handed to QuickCompile.
            var usings = new List<string>();
            ScriptingUsingsHelper.AddUsings(usings);
            ScriptingUsingsHelper.AddCustomUsings(usings, Statics.ScriptConfiguration);

            var imports = new List<string>();
            ScriptingImportsHelper.AddImports(imports);
            ScriptingImportsHelper.AddCustomImports(imports, Statics.ScriptConfiguration);

            string assemblyName = ScriptCheckoutHelper.EnsureValidScriptName(script.Name);
            // The source always comes from the checkout content, even for an existing script, so
            // the check covers the incoming version rather than the stored one.
            var preppedScript = new CustomScriptDto
            {
                Name = script.Name,
                Type = script.Type,
                Category = script?.Category,
                SourceCode = item.Content == null ? null : Encoding.UTF8.GetString(item.Content)
            };

            // Messages from source generation carry their own prefix so they can be told apart
            // from compiler messages.
            string code = GenerateSource(preppedScript, out CompilerMessagesBase sourceResult);
            sourceResult?.Errors().Messages.ForEach(error =>
                messages.Add(new CheckResultMessage(CheckResultType.Error, $"Error generating source for script '{script?.Name}': {error}")));
            sourceResult?.Warnings().Messages.ForEach(warning =>
                messages.Add(new CheckResultMessage(CheckResultType.Warning, $"Warning while generating source for script '{script?.Name}': {warning}")));

            var result = QuickCompile(
                code,
                _dynamicEntitiesService.GetAssemblyFileName(true),
                tempFolderName,
                assemblyName,
                out System.Reflection.Assembly _,
                true,
                out byte[] _,
                out byte[] _,
                null,
                null,
                imports,
                usings);

            // Errors are added through a null-conditional call before the null check. A null
            // result therefore adds no messages and skips the warnings.
            result?.Errors().Messages.ForEach(error =>
                messages.Add(new CheckResultMessage(CheckResultType.Error, $"Compilation failed for script '{script?.Name}': {error}")));
            if (result == null)
                return;

            result.Warnings().Messages.ForEach(warning =>
                messages.Add(new CheckResultMessage(CheckResultType.Warning, $"Warning during compilation of script '{script?.Name}': {warning}")));
        }

        private bool IsScript(CustomScriptImportItem item)
        {
            if (item == null)
                return false;

            // A null extension yields false, and the comparison ignores case, so ".CS" counts as a
            // script.
            return item.Extension?.Equals(".cs", StringComparison.InvariantCultureIgnoreCase) == true;
        }

        private bool IsProgramEventScript(CustomScriptImportItem item)
        {
            // The path is normalised first, so "\src\ProgramEvent\A.cs" becomes
            // "src/ProgramEvent/A.cs" and matches.
            return IsScript(item) && NormalizeCheckoutPath(item.RelativePath).StartsWith("src/ProgramEvent/", StringComparison.OrdinalIgnoreCase);
        }

        private CustomScriptType ReadTypeFromFolderName(CustomScriptImportItem item)
        {
            // The type comes from the second path segment, parsed without regard to case:
            // "src/<TypeName>/X/X.cs" gives "<TypeName>". A path with a single segment, or a
            // segment that is no enum name, falls back to UserScript.
            string[] paths = NormalizeCheckoutPath(item.RelativePath).Split('/', StringSplitOptions.RemoveEmptyEntries);
            return paths.Length > 1 && Enum.TryParse(paths[1], true, out CustomScriptType type) ? type : CustomScriptType.UserScript;
        }

        private CustomScriptDto CreateScriptFromImportItem(CustomScriptImportItem item)
        {
            // A new script is created with release status and no category. The name falls back to
            // "n/a", and the creator to Guid.Empty when no user is logged in.
            return new CustomScriptDto
            {
                Name = item.Name ?? "n/a",
                Type = ReadTypeFromFolderName(item),
                Status = CustomScriptStatus.Release,
                Category = null,
                SourceCode = item.Content == null ? null : Encoding.UTF8.GetString(item.Content),
                CreationDate = DateTime.UtcNow,
                CreatorId = IdentityService.LoginUserID ?? Guid.Empty
            };
        }

        private static bool IsExternalDebugRelevant(string relativePath)
        {
            string path = NormalizeCheckoutPath(relativePath);
            // The file must sit at least one folder below src and end in .cs. "src/A/b.cs"
            // qualifies, but "src/b.cs" does not, because the remainder after "src/" is "b.cs" and
            // contains no slash.
            return path.StartsWith("src/", StringComparison.OrdinalIgnoreCase) &&
                path.Substring(4).Contains('/') &&
                string.Equals(Path.GetExtension(path), ".cs", StringComparison.OrdinalIgnoreCase);
        }

        private static string NormalizeCheckoutPath(string relativePath)
        {
            // Null becomes empty, backslashes become slashes and leading slashes are dropped, so
            // "/src/x" and "src\x" both become "src/x".
            return (relativePath ?? string.Empty).Replace('\\', '/').TrimStart('/');
        }

        private static string GetCheckoutFolder(string relativePath)
        {
            string path = NormalizeCheckoutPath(relativePath);
            int lastSeparator = path.LastIndexOf('/');
            // "src/A/B/file.ext" gives "src/A/B". A path without a slash gives an empty string,
            // which groups all top-level files together.
            return lastSeparator < 0 ? string.Empty : path.Substring(0, lastSeparator);
        }

        private static bool IsDocumentationPath(string relativePath)
        {
            string[] parts = NormalizeCheckoutPath(relativePath).Split('/');
            return parts.Length == 4 &&
                string.Equals(parts[0], "src", StringComparison.OrdinalIgnoreCase) &&
                ScriptDocs.IsAllowedExtension(Path.GetExtension(parts[3]));
        }

        private static bool IsDocumentation(CustomScriptImportItem item)
        {
            return IsDocumentationPath(item.RelativePath);
        }

        private static bool IsReadmeFile(string fileName)
        {
            // The file name is split into base name and extension before the readme check.
            return ScriptDocs.IsReadmeFile(Path.GetFileNameWithoutExtension(fileName), Path.GetExtension(fileName));
        }

        private List<CustomScriptImportItem> CreateDocumentationImportItems(
            List<ScriptCheckoutFile> checkoutFiles,
            ScriptCheckoutIndex index,
            List<CustomScriptImportItem> scriptItems)
        {
            var documentationItems = new List<CustomScriptImportItem>();
            // This case-insensitive set of every checkout path lets matching tell which files
            // still exist in the checkout.
            var checkoutPaths = checkoutFiles
                .Select(file => NormalizeCheckoutPath(file.RelativePath))
                .ToHashSet(StringComparer.OrdinalIgnoreCase);
            // Both index lookups are keyed by containing folder, which is how documentation is
            // tied to its script.
            var indexedScriptsByFolder = index.Scripts
                .ToLookup(entry => GetCheckoutFolder(entry.RelativePath), StringComparer.OrdinalIgnoreCase);
            var indexedDocumentationByFolder = index.Documentation
                .ToLookup(entry => GetCheckoutFolder(entry.RelativePath), StringComparer.OrdinalIgnoreCase);
            // Folders of script items without a related object belong to scripts that are created
            // by this import.
            var newScriptFolders = scriptItems
                .Where(item => item.RelatedObject == null)
                .Select(item => GetCheckoutFolder(item.RelativePath))
                .ToHashSet(StringComparer.OrdinalIgnoreCase);

            foreach ((string relativePath, byte[] content, ScriptCheckoutIndexEntry oldEntry, CheckResultStatus status) in FindCheckoutChanges(checkoutFiles, index.Documentation, true))
            {
                var match = FindScriptForDocumentationPath(
                    GetCheckoutFolder(relativePath),
                    oldEntry,
                    indexedScriptsByFolder,
                    indexedDocumentationByFolder,
                    checkoutPaths,
                    newScriptFolders);

                // Without a match the documentation file has no script folder to belong to, and no
                // item is produced for it.
                if (match == null)
                    continue;

                (CustomScriptDto script, bool isOrphan) = match.Value;

                // A deleted file whose script is unknown has nothing to remove from, so it is
                // skipped.
                if (script == null && status == CheckResultStatus.Deleted)
                    continue;

                documentationItems.Add(new CustomScriptImportItem
                {
                    Name = Path.GetFileName(relativePath),
                    RelativePath = relativePath,
                    Extension = Path.GetExtension(relativePath),
                    Content = content,
                    RelatedObject = script,
                    IsOrphan = isOrphan,
                    DocumentationStatus = status
                });
            }

            return documentationItems;
        }

        /// <summary>
        /// Returns one pre-check per documentation item, in item order, together with the merged
        /// folders. Without permission, every check carries the permission warning and no folders
        /// are returned.
        /// </summary>
        private (List<CheckResult> Checks, List<DocumentationFolder> Folders) PrepareDocumentationItems(
            List<CustomScriptImportItem> items,
            bool failOnError = false)
        {
            // The validator returns null when the user is allowed.
            bool canManageDocumentation = _serverValidator.CanManageScriptDocumentation() == null;

            var docItems = items.Where(IsDocumentation).ToList();
            var preChecks = docItems.Select(item => PreCheckDocumentationFile(item, canManageDocumentation)).ToList();
            if (!canManageDocumentation)
                return (preChecks, new List<DocumentationFolder>());

            var failedPreCheck = preChecks.FirstOrDefault(check => !check.Successful);
            // In strict mode, the first failed pre-check aborts the call with the text of its
            // first error message.
            if (failOnError && failedPreCheck != null)
                throw new Exception($"File '{failedPreCheck.Name}' cannot be saved due to pre-check failed: {failedPreCheck.Messages?.FirstOrDefault(m => m.Type == CheckResultType.Error)?.Text}");

            // Zip pairs the items with their checks by position. This holds only because preChecks
            // was built from docItems in the same order.
            var checksByItem = docItems.Zip(preChecks).ToDictionary(pair => pair.Item1, pair => pair.Item2);
            // Orphans and files that failed their pre-check are kept out of the merge.
            var folders = MergeDocumentationFolders(
                docItems.Where(item => !item.IsOrphan && checksByItem[item].Successful));

            foreach (var folder in folders.Where(folder => folder.Error != null))
            {
                if (failOnError)
                    throw new Exception($"The documentation in '{folder.ScriptFolder}' cannot be imported: {folder.Error}");

                // Each file in a failed folder gets the folder's error added to its own check, and
                // a message list is created when none exists.
                folder.Items.ForEach(item => (checksByItem[item].Messages ??= new List<CheckResultMessage>()).Add(
                    new CheckResultMessage(CheckResultType.Error, folder.Error)));
            }

            return (preChecks, folders);
        }

        private static CheckResult PreCheckDocumentationFile(CustomScriptImportItem item, bool canManageDocumentation)
        {
            var messages = new List<CheckResultMessage>();
            bool isReadmeFile = IsReadmeFile(item.Name);

            // Only the first matching case among orphan, missing permission and deletion adds a
            // message. The size and rename checks run only for files that are present and
            // importable.
            if (item.IsOrphan)
                messages.Add(new CheckResultMessage(CheckResultType.Warning,
                    $"The documentation file '{item.Name}' has no related script and is not imported."));
            else if (!canManageDocumentation)
                messages.Add(new CheckResultMessage(CheckResultType.Warning,
                    $"You are not allowed to manage script documentation. The change of the documentation file '{item.Name}' is not imported."));
            else if (item.DocumentationStatus == CheckResultStatus.Deleted)
                messages.Add(new CheckResultMessage(CheckResultType.Warning,
                    isReadmeFile
                        ? $"The documentation file '{item.Name}' was deleted. Its content will be cleared."
                        : $"The documentation file '{item.Name}' was deleted and will be deleted from the script documentation."));
            else
            {
                string sizeError = ScriptDocs.ValidateFileSize(item.Content?.LongLength ?? 0);
                if (sizeError != null)
                    messages.Add(new CheckResultMessage(CheckResultType.Error, $"The documentation file '{item.Name}' cannot be imported: {sizeError}"));

                // A file that is not a readme as a whole, but whose base name alone is a readme
                // name, is rejected as an attempt to rename a file to README.md.
                if (!isReadmeFile && ScriptDocs.IsReadmeFileName(Path.GetFileNameWithoutExtension(item.Name)))
                    messages.Add(new CheckResultMessage(CheckResultType.Error,
                        $"The documentation file '{item.Name}' cannot be imported: A file cannot be renamed to README.md."));
            }

            // The success message is added only when no warning or error was recorded.
            if (!messages.HasItems())
                messages.Add(new CheckResultMessage(CheckResultType.Success, $"Pre-check passed for file '{item.Name}'"));

            // Without a linked script the GUID is Guid.Empty, and the check's status reflects the
            // documentation status.
            return new CheckResult
            {
                RelatedObjectGuid = (item.RelatedObject as CustomScriptDto)?.ScriptsKpId ?? Guid.Empty,
                RelatedObjectType = RelatedObjectType.CustomScript,
                AdditionalInfo = item.RelativePath,
                Name = item.Name ?? "n/a",
                Messages = messages,
                Status = item.DocumentationStatus
            };
        }
    }
}

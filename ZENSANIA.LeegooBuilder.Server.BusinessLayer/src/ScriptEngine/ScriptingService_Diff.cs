/*
 * Compares a checked-out script folder with the hashes in its "scripts.index.json" to find
 * created, changed and deleted scripts and documentation, checks each resulting import item, and
 * rewrites the index afterwards. PrepareChangedScriptCheckoutFiles reads the index and calls
 * FindCheckoutChanges to get the files whose hash differs or that have no entry, plus indexed
 * paths that are missing from the checkout. It resolves each indexed identifier through
 * LoadScriptForCheckoutImport. PreCheckExternalDebugFile decides per item whether it can be
 * imported, and UpdateScriptHashes stores fresh hashes so that unchanged files are skipped next
 * time. Path matching normalizes paths and ignores case, except for the lookup of the index file
 * itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZENSANIA.BasicHelpers.Extensions;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ScriptBaseClasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Parameters;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine {
    public partial class ScriptingService {
        /// <summary>
        /// Results are written back into indexFile.Content of the caller's list, so callers see the
        /// update through that file object. Without an index file nothing happens.
        /// </summary>
        private void UpdateScriptHashes (List<CustomScriptImportItem> scriptItems, List<DocumentationFolder> documentationFolders, List<ScriptCheckoutFile> checkoutFiles) {
            var indexFile = checkoutFiles.FirstOrDefault(f => f.RelativePath == "scripts.index.json");
            if (indexFile == null) {
                return;
            }

            // A null or empty index starts a fresh index instead of being parsed.
            var scriptIndex = indexFile.Content != null && indexFile.Content.Length > 0 ? ScriptCheckoutIndex.Read(indexFile.Content) : new ScriptCheckoutIndex();

            // Holds the folders of deleted scripts. Their documentation entries are removed only
            // after both loops have run.
            var deletedScriptFolders = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            // Update script entries
            scriptItems.ForEach(item => {
                // A null RelatedObject also fails this pattern, so script items without a loaded
                // script are not indexed here.
                if ((item.RelatedObject is not CustomScriptDto scriptDto))
                    return;

                var normalizedPath = NormalizeCheckoutPath(item.RelativePath);
                var existingEntry = scriptIndex.Scripts.FirstOrDefault(e => string.Equals(NormalizeCheckoutPath(e.RelativePath), normalizedPath, StringComparison.OrdinalIgnoreCase));
                var file = checkoutFiles.FirstOrDefault(f => string.Equals(NormalizeCheckoutPath(f.RelativePath), normalizedPath, StringComparison.OrdinalIgnoreCase));

                // A missing file or a zero-length Content counts as a deleted script.
                if ((file == null) || ((file.Content == null) || !(file.Content.Length > 0))) { 
                    // Mark folder for deletion and remove existing entries
                    deletedScriptFolders.Add(GetCheckoutFolder(item.RelativePath));
                    // RemoveAll drops every entry with the same normalized path, including
                    // duplicates.
                    scriptIndex.Scripts.RemoveAll(entry => string.Equals(NormalizeCheckoutPath(entry.RelativePath), normalizedPath, StringComparison.OrdinalIgnoreCase));
                    return;
                }

                if (file?.Content != null) {
                    // Uses ComputeContentHash, the same hash that FindCheckoutChanges compares for
                    // scripts, so this file reads as unchanged on the next import.
                    var hash = ScriptCheckoutIndex.ComputeContentHash(file.Content);

                    if (existingEntry != null) {
                        existingEntry.HashCode = hash;
                        // The identifier is refreshed as well, so the entry points at the script's
                        // current version.
                        existingEntry.Identifier = scriptDto.ScriptVersionId;
                    }
                    else {
                        scriptIndex.Scripts.Add(new ScriptCheckoutIndexEntry {
                            Identifier = scriptDto.ScriptVersionId,
                            RelativePath = item.RelativePath,
                            HashCode = hash,
                            Extension = item.Extension
                        });
                    }
                }
            });

            // Update documentation entries
            documentationFolders.ForEach(folder => {
                folder.Items.ForEach(item => {
                    // Documentation is indexed only for folders that have a script, whose
                    // ScriptVersionId becomes the identifier of new entries.
                    if ((folder.Script != null)) {
                        var normalizedPath = NormalizeCheckoutPath(item.RelativePath);
                        var existingEntry = scriptIndex.Documentation.FirstOrDefault(e => string.Equals(NormalizeCheckoutPath(e.RelativePath), normalizedPath, StringComparison.OrdinalIgnoreCase));
                        // Deleted documentation is removed from the index without looking at any
                        // file.
                        if (item.DocumentationStatus == CheckResultStatus.Deleted) {
                            scriptIndex.Documentation.RemoveAll(entry => string.Equals(NormalizeCheckoutPath(entry.RelativePath), normalizedPath, StringComparison.OrdinalIgnoreCase));

                            return;
                        }

                        var file = checkoutFiles.FirstOrDefault(f => string.Equals(NormalizeCheckoutPath(f.RelativePath), normalizedPath, StringComparison.OrdinalIgnoreCase));

                        // When the file is absent and the status is not Deleted, the index entry
                        // is left untouched.
                        if (file != null) {
                            // Prefers ContentBytes, then Content, then an empty array, which
                            // matches the documentation branch of FindCheckoutChanges so the
                            // hashes stay comparable. Unlike script entries, existing
                            // documentation entries keep their identifier.
                            var hash = ScriptCheckoutIndex.ComputeFileHash(file.ContentBytes ?? file.Content ?? [], item.Extension);
                            if (existingEntry != null) {
                                existingEntry.HashCode = hash;
                            }
                            else {
                                scriptIndex.Documentation.Add(new ScriptCheckoutIndexEntry {
                                    Identifier = folder.Script.ScriptVersionId,
                                    RelativePath = item.RelativePath,
                                    HashCode = hash,
                                    Extension = item.Extension
                                });
                            }
                        }
                    }
                });
            });

            // This runs after the documentation loop, so it also removes entries that were just
            // added or updated inside the folder of a deleted script.
            if (deletedScriptFolders.Count > 0) {
                scriptIndex.Documentation.RemoveAll(entry => deletedScriptFolders.Contains(GetCheckoutFolder(entry.RelativePath)));
            }

            indexFile.Content = System.Text.Encoding.UTF8.GetBytes(scriptIndex.ToJson());
        }

        /// <summary>
        /// Exceptions are caught and returned as an Error result. The status starts as Changed,
        /// becomes Created for a script without a related object, and Deleted for a script whose
        /// content is empty.
        /// </summary>
        private Result<CheckResult> PreCheckExternalDebugFile (CustomScriptImportItem item, bool tryCompile, string tempFolderName) {
            const CheckResultStatus defaultStatus = CheckResultStatus.Changed;

            try {
                var canImport = true;
                var messages = new List<CheckResultMessage>();
                var status = defaultStatus;
                var programEventScript = IsProgramEventScript(item);

                // Checking for script related stuff  ... 
                if (IsScript(item) && item.RelatedObject == null) {
                    // This script was created inside VS code => try to create a new one
                    status = CheckResultStatus.Created;

                    // Creating a new program event scripts is not supported
                    if (programEventScript) {
                        canImport = false;
                        messages.Add(new CheckResultMessage(CheckResultType.Warning, $"The program event script '{item.Name}' was created inside VS Code. Creating new program event scripts is generally not allowed."));
                    }
                    else {
                        messages.Add(new CheckResultMessage(CheckResultType.Info, $"The script '{item.Name}' was created inside VS Code."));
                    }
                }

                // The canImport check means a created program event script that was already
                // rejected is not examined again.
                if ((canImport && IsScript(item) && (item.RelatedObject != null))) {
                    // Null content gives null here, which is not equal to 0, so only an empty
                    // array counts as a deletion.
                    if ((item.Content?.Length == 0)) {
                        status = CheckResultStatus.Deleted;
                        if (programEventScript) {
                            canImport = false;
                            messages.Add(new CheckResultMessage(CheckResultType.Warning, $"Deleting program event scripts is not allowed for script '{item.Name}'"));
                        }
                        else {
                            var scriptDto = item.RelatedObject as CustomScriptDto;
                            // The validator reports whether other objects still use the script,
                            // and its message is quoted in the warning.
                            if (_serverValidator.ValidatePrerequisitesDeleteCustomScript(scriptDto, IdentityService.LoginLanguage, out _, out var appearenceMessage) == false) {
                                canImport = false;
                                messages.Add(new CheckResultMessage(CheckResultType.Warning, $"The script '{item.Name}' cannot be deleted because it is used by other objects: {appearenceMessage}"));
                            }
                            else {
                                messages.Add(new CheckResultMessage(CheckResultType.Info, $"The script '{item.Name}' will be deleted. Deleting scripts is allowed for any types except of ProgramEvents."));
                            }
                        }
                    }
                }

                // Compiling only happens when the item is still importable and compilation was
                // requested. CheckCompileScript adds its findings to the same messages list.
                if (canImport && tryCompile && IsScript(item)) {
                    CheckCompileScript(item, messages, tempFolderName);
                }

                // The success message appears only when no other message exists, so an Info
                // message also suppresses it.
                if (!messages.HasItems()) messages.Add(new CheckResultMessage(CheckResultType.Success, $"Pre-check passed for file '{item.Name}'"));

                // For items that are not CustomScriptDto, the GUID is Guid.Empty and the type is
                // Unknown.
                var result = new CheckResult {
                    RelatedObjectGuid = item?.RelatedObject is CustomScriptDto { ScriptVersionId: var versionId } ? versionId : Guid.Empty,
                    RelatedObjectType = (item?.RelatedObject is CustomScriptDto) ? ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Parameters.RelatedObjectType.Script : ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Parameters.RelatedObjectType.Unknown,
                    AdditionalInfo = item?.RelativePath,
                    Name = item?.Name ?? "n/a",
                    Messages = messages,
                    Status = status
                };

                return new Ok<CheckResult>(result);
            }
            catch (Exception ex) {
                return new Error<CheckResult>(ex);
            }
        }

        /// <summary>
        /// First passes the indexed identifier to LoadScript. If that finds nothing, it loads the
        /// identifier as a script version, then loads the script through that version's
        /// ScriptsKpId, and falls back to the version object itself. Returns null when neither
        /// lookup finds anything.
        /// </summary>
        private CustomScriptDto LoadScriptForCheckoutImport (Guid scriptVersionIdFromIndex) {
            var scriptByVersion = LoadScript(scriptVersionIdFromIndex);
            if (scriptByVersion != null) {
                return scriptByVersion;
            }

            var versionById = LoadScriptVersion(scriptVersionIdFromIndex);
            if (versionById == null) {
                return null;
            }

            return LoadScript(versionById.ScriptsKpId) ?? versionById;
        }

        private Result<List<CustomScriptImportItem>> PrepareChangedScriptCheckoutFiles (List<ScriptCheckoutFile> checkoutFiles) {
            try {
                // The index file is matched by exact path, unlike the other checkout paths.
                var indexFile = checkoutFiles.FirstOrDefault(f => f.RelativePath == "scripts.index.json");
                if (indexFile == null) {
                    return new Result<List<CustomScriptImportItem>>(new Exception("Script index file 'scripts.index.json' not found)"), false);
                }

                var scriptIndex = ScriptCheckoutIndex.Read(indexFile.Content);
                var scriptItems = new List<CustomScriptImportItem>();

                var scriptChanges = FindCheckoutChanges(checkoutFiles, scriptIndex.Scripts, false);
                // Tuples come lazily from FindCheckoutChanges, so the hashing happens while this
                // loop runs.
                foreach (var (relativePath, changedContent, indexEntry, status) in scriptChanges) {
                    var script = indexEntry == null ? null : LoadScriptForCheckoutImport(indexEntry.Identifier);
                    // Unindexed files become new items with a null RelatedObject. Indexed files
                    // whose script cannot be loaded are dropped.
                    if (indexEntry == null || script != null) {
                        // For a new file "Foo/Bar.cs", Name is "Bar" and Extension is ".cs". Only
                        // Changed content is purified through a UTF-8 round trip. Created content
                        // is passed raw, and the empty array of a deletion reaches
                        // PreCheckExternalDebugFile as a Deleted script.
                        scriptItems.Add(new CustomScriptImportItem {
                            Name = script?.Name ?? System.IO.Path.GetFileNameWithoutExtension(relativePath),
                            RelativePath = relativePath,
                            Extension = System.IO.Path.GetExtension(relativePath),
                            RelatedObject = script,
                            Content = status == CheckResultStatus.Changed ? System.Text.Encoding.UTF8.GetBytes(PurifyExternalSource(System.Text.Encoding.UTF8.GetString(changedContent))) : changedContent
                        });
                    }
                }

                // Documentation items are built after the script items, which are passed in, and
                // are appended to the same list.
                scriptItems.AddRange(CreateDocumentationImportItems(checkoutFiles, scriptIndex, scriptItems));


                return new Ok<List<CustomScriptImportItem>>(scriptItems);
            }
            catch (Exception ex) {
                return new Error<List<CustomScriptImportItem>>(ex);
            }
        }

        /// <summary>
        /// Works in two passes: first it yields checkout files that are new or whose hash changed,
        /// then it yields indexed paths that no longer exist. The documentation flag selects the
        /// path filter, the content source and the hash function.
        /// </summary>
        private static IEnumerable<(string relativePath, byte[] content, ScriptCheckoutIndexEntry indexEntry, CheckResultStatus status)> FindCheckoutChanges (List<ScriptCheckoutFile> checkoutFiles, List<ScriptCheckoutIndexEntry> entries, bool documentation) {
            // All checkout paths are collected here, whatever the filter, so the deletion pass
            // only sees truly absent files.
            var checkoutPaths = checkoutFiles.Select(file => NormalizeCheckoutPath(file.RelativePath)).ToHashSet(StringComparer.OrdinalIgnoreCase);
            // A lookup tolerates duplicate index paths, and only the first entry is compared.
            var indexedPaths = entries.ToLookup(entry => NormalizeCheckoutPath(entry.RelativePath), StringComparer.OrdinalIgnoreCase);

            foreach (var file in checkoutFiles.Where(file => documentation ? IsDocumentationPath(file.RelativePath) : IsExternalDebugRelevant(file.RelativePath))) {
                var entry = indexedPaths[NormalizeCheckoutPath(file.RelativePath)].FirstOrDefault();
                // Scripts use Content alone and may yield null. Documentation prefers
                // ContentBytes.
                var content = documentation ? file.ContentBytes ?? file.Content ?? [] : file.Content;
                if (entry != null) {
                    var newHash = documentation ? ScriptCheckoutIndex.ComputeFileHash(content, System.IO.Path.GetExtension(file.RelativePath)) : ScriptCheckoutIndex.ComputeContentHash(content);
                    // An equal hash, compared ignoring case, means the file is unchanged and is
                    // skipped.
                    if (string.Equals(entry.HashCode, newHash, StringComparison.OrdinalIgnoreCase)) continue;
                }

                yield return (file.RelativePath, content, entry, entry == null ? CheckResultStatus.Created : CheckResultStatus.Changed);
            }

            // Reports each missing normalized path only once, even if the index holds it several
            // times.
            var deletedPaths = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (var entry in entries) {
                var normalizedPath = NormalizeCheckoutPath(entry.RelativePath);
                if (!checkoutPaths.Contains(normalizedPath) && deletedPaths.Add(normalizedPath)) {
                    // In script mode, only missing ".cs" entries are reported as deleted. Other
                    // missing script files produce nothing.
                    if (documentation || string.Equals(System.IO.Path.GetExtension(entry.RelativePath), ".cs", StringComparison.OrdinalIgnoreCase)) {
                        // The empty content marks the deletion for the callers.
                        yield return (entry.RelativePath, [], entry, CheckResultStatus.Deleted);
                    }
                }
            }
        }
    }
}

/*
 * Imports script definitions and their versions from an exported script set into the database,
 * choosing what to insert by the import type: replace everything, add only newer versions and
 * unknown scripts, or work on a selected subset. One database context serves the whole call, and
 * each mode fills two shared lists, scriptsToAdd and versionsToAdd. These lists are then mapped to
 * entities, checked for name clashes and saved in bulk. After saving, the replace mode relinks
 * elements and clears script tool parameters, and optional steps release the newest version of
 * each imported script and import documentation for them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Serialization;
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Z.EntityFramework.Extensions;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.EntityHelpers;
using ZENSANIA.DataTransfer.DTO;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.DataTransfer.DTO.Scripts;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;


namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ImportExport
{
    public partial class ImportExportService : ServiceBase, IImportExportService
    {
        /// <summary>
        /// Returns an error result instead of saving when a script to add has a name already
        /// stored. The out parameter is an empty return object on success and on the name error,
        /// and null only when an exception is caught.
        /// </summary>
        public OperationResult ImportScripts(ImportScriptsParameter importScriptsParameter,
                                              out ImportScriptsReturnParameter importScriptsReturnParameter)
        {
            try
            {
                using (var entity = _dbFactory.Create())
                {
                    importScriptsReturnParameter = new ImportScriptsReturnParameter();

                    var scriptsToAdd = new List<LeegooScriptDefinition>();
                    var versionsToAdd = new List<LeegooScriptVersions>();

                    // Maps each element's InternalElementID to the script key it referenced before
                    // the replace. It stays null in every other mode, which also keeps the
                    // relinking step after saving from running.
                    Dictionary<Guid, Guid> stammbaseSysScriptskps = null;

                    if (importScriptsParameter.ImportScriptsType == ImportScriptsType.ReplaceScriptsStammbase)
                    {
                        stammbaseSysScriptskps = entity.Element
                            .Where(x => x.SYS_SCRIPTSKP_SCRIPTID != null)
                            .ToDictionary(x => x.InternalElementID, x => x.SYS_SCRIPTSKP_SCRIPTID.SYS_SCRIPTSKP_ID);

                        // References are cleared and saved before the bulk deletes so that no
                        // element row still points at a script key being removed.
                        entity.Element
                            .Where(x => x.SYS_SCRIPTSKP_SCRIPTID != null)
                            .AsEnumerable()
                            .ForEach(x => { x.SYS_SCRIPTSKP_SCRIPTID = null; });

                        entity.BulkSaveChanges();
                        // Versions are deleted before the script headers, since each version row
                        // carries the SYS_SCRIPTSKP_ID of its script.
                        entity.BulkDelete(entity.SYS_SCRIPTSVERSIONS);
                        entity.BulkDelete(entity.SYS_SCRIPTSKP);

                        // Every imported definition is inserted with the key it carries in the
                        // export.
                        scriptsToAdd = importScriptsParameter.AllScriptsDto.LeegooScriptDefinitions;
                    }
                    if (importScriptsParameter.ImportScriptsType == ImportScriptsType.UpdateScriptsVersion)
                    {
                        // Highest imported version per script id. ToDictionary throws on a
                        // repeated id and Max throws for a definition without versions, and both
                        // end in the catch block.
                        var maxVersionById = importScriptsParameter.AllScriptsDto.LeegooScriptDefinitions
                               .ToDictionary(x => x.SYS_SCRIPTSKP_ID, x => x.SYS_SCRIPTSVERSIONS.Max(y => y.VERSION));

                        var sysScriptskps = entity.SYS_SCRIPTSKP.ToList();

                        // A stored script qualifies when its own highest version is below the
                        // imported maximum, counting 0 when its version collection is null or
                        // empty. Scripts absent from the import compare against 0 and are never
                        // picked. Example: stored max 3 and imported max 5 give 3 < 5, so it is
                        // picked, while stored 5 and imported 5 is skipped.
                        var idsToAdd = sysScriptskps.Where(x => (x.SYS_SCRIPTSVERSIONS?.Any() == true
                               ? x.SYS_SCRIPTSVERSIONS.Max(y => y.VERSION)
                               : 0) < maxVersionById.GetValueOrDefault(x.SYS_SCRIPTSKP_ID, 0))
                               .Select(x => x.SYS_SCRIPTSKP_ID)
                               .ToList();

                        // Only the single newest imported version is queued per picked script, not
                        // the ones between. It keeps its SYS_SCRIPTSKP_ID, so it attaches to the
                        // existing script.
                        var versionsList = importScriptsParameter.AllScriptsDto.LeegooScriptDefinitions
                            .Where(x => idsToAdd.Contains(x.SYS_SCRIPTSKP_ID))
                            .Select(x => x.SYS_SCRIPTSVERSIONS.MaxBy(y => y.VERSION))
                            .ToList();

                        if (versionsList.Any())
                        {
                            // Gives each queued version its own new key rather than the exported
                            // one.
                            versionsList.ForEach(x => { x.SYS_SCRIPTSVERSIONS_ID = Guid.NewGuid(); });
                            versionsToAdd.AddRange(versionsList);
                        }


                        // Imported scripts whose id is not stored yet are inserted whole, keeping
                        // their exported id.
                        var scriptList = importScriptsParameter.AllScriptsDto.LeegooScriptDefinitions
                            .Where(x => !sysScriptskps.Select(y => y.SYS_SCRIPTSKP_ID).Contains(x.SYS_SCRIPTSKP_ID))
                            .ToList();

                        if (scriptList != null && scriptList.Any())
                        {
                            scriptsToAdd.AddRange(scriptList);
                        }
                    }
                    if (importScriptsParameter.ImportScriptsType == ImportScriptsType.UpdateScriptsVersionSelected)
                    {
                        var sysScriptskps = entity.SYS_SCRIPTSKP.ToList();

                        importScriptsParameter.AllScriptsDto.LeegooScriptDefinitions
                            .ForEach(x => { x.SYS_SCRIPTSKP_ID = Guid.NewGuid(); });
                    }
                    // Selection is matched on the exported ids first, and fresh ids are assigned
                    // only afterwards. As a result, each selected script is inserted as a new copy
                    // even if a script with that id is already stored.
                    if (importScriptsParameter.ImportScriptsType == ImportScriptsType.AddSelectedScripts)
                    {
                        var sysScriptskps = entity.SYS_SCRIPTSKP
                            .Where(x => importScriptsParameter.SelectedScripts.Contains(x.SYS_SCRIPTSKP_ID))
                            .ToList();

                        scriptsToAdd.AddRange(importScriptsParameter.AllScriptsDto.LeegooScriptDefinitions
                            .Where(x => importScriptsParameter.SelectedScripts.Contains(x.SYS_SCRIPTSKP_ID)));
                        scriptsToAdd.ForEach(x => { x.SYS_SCRIPTSKP_ID = Guid.NewGuid(); });
                    }
                    // Same comparison as the full version update, limited to SelectedScripts on
                    // both the import side and the database side. Versions queued here get their
                    // new keys at the shared step below.
                    if (importScriptsParameter.ImportScriptsType == ImportScriptsType.UpdateSelectedScriptsVersion)
                    {
                        var maxVersionById = importScriptsParameter.AllScriptsDto.LeegooScriptDefinitions
                            .Where(x => importScriptsParameter.SelectedScripts.Contains(x.SYS_SCRIPTSKP_ID))
                            .ToDictionary(x => x.SYS_SCRIPTSKP_ID, x => x.SYS_SCRIPTSVERSIONS.Max(y => y.VERSION));

                        var sysScriptskps = entity.SYS_SCRIPTSKP.Where(x => importScriptsParameter.SelectedScripts.Contains(x.SYS_SCRIPTSKP_ID)).ToList();

                        var idsToAdd = sysScriptskps.Where(x => (x.SYS_SCRIPTSVERSIONS?.Any() == true
                                          ? x.SYS_SCRIPTSVERSIONS.Max(y => y.VERSION)
                                          : 0) < maxVersionById.GetValueOrDefault(x.SYS_SCRIPTSKP_ID, 0))
                            .Select(x => x.SYS_SCRIPTSKP_ID)
                            .ToList();

                        versionsToAdd.AddRange(importScriptsParameter.AllScriptsDto.LeegooScriptDefinitions
                            .Where(x => importScriptsParameter.SelectedScripts.Contains(x.SYS_SCRIPTSKP_ID) && idsToAdd.Contains(x.SYS_SCRIPTSKP_ID))
                            .Select(x => x.SYS_SCRIPTSVERSIONS.MaxBy(y => y.VERSION)));

                        scriptsToAdd.AddRange(importScriptsParameter.AllScriptsDto.LeegooScriptDefinitions
                            .Where(x => importScriptsParameter.SelectedScripts.Contains(x.SYS_SCRIPTSKP_ID) && !sysScriptskps.Select(y => y.SYS_SCRIPTSKP_ID).Contains(x.SYS_SCRIPTSKP_ID)));
                    }

                    // Every queued version gets a new primary key here, which covers the selected
                    // update mode. In the full update mode this replaces the keys set earlier.
                    versionsToAdd.ForEach(y => { y.SYS_SCRIPTSVERSIONS_ID = Guid.NewGuid(); });

                    var scriptEntities = Map.LbMapper.Map<List<SYS_SCRIPTSKP>>(scriptsToAdd);

                    var versionEntities = Map.LbMapper.Map<List<SYS_SCRIPTSVERSIONS>>(versionsToAdd);
                    // Versions are only queued on the context here. If the name check below
                    // returns an error, the method leaves before BulkSaveChanges and they are not
                    // saved.
                    entity.SYS_SCRIPTSVERSIONS.AddRange(versionEntities);

                    if (scriptsToAdd?.Any() == true)
                    {
                        var scriptNamesToAdd = scriptsToAdd.Select(x => x.NAME);

                        // The query is run twice, once by Any and once by string.Join. Clashing
                        // names appear sorted, one per line, in the error text.
                        var foundScripts = entity.SYS_SCRIPTSKP
                            .Where(x => scriptNamesToAdd.Contains(x.NAME))
                            .OrderBy(x => x.NAME)
                            .Select(x => x.NAME);

                        if (foundScripts.Any())
                        {
                            return new Error("ScriptImportScriptnameExists",
                                         "Script with the same name already exists. Script:\n" + string.Join("\n", foundScripts),
                                         null);
                        }

                        scriptEntities
                           .ForEach(x =>
                           {
                               // Each inserted script's IDREF is set to its own key.
                               x.SYS_SCRIPTS_IDREF = x.SYS_SCRIPTSKP_ID;
                           });

                        entity.SYS_SCRIPTSKP.AddRange(scriptEntities);
                    }
                    entity.BulkSaveChanges();

                    // Runs only in replace mode, after the new scripts are saved. Elements that
                    // referenced a script before the replace are passed one by one to EnsureScript
                    // together with the saved mapping, and the parameters of every RunUserScript
                    // tool are cleared in the same save.
                    if (importScriptsParameter.ImportScriptsType == ImportScriptsType.ReplaceScriptsStammbase
                         && stammbaseSysScriptskps != null)
                    {
                        var stammbaseIds = stammbaseSysScriptskps.Select(y => y.Key);

                        entity.Element
                            .Where(x => stammbaseIds.Contains(x.InternalElementID))
                            .AsEnumerable()
                            .ForEach(element => EnsureScript(entity, element, stammbaseSysScriptskps));

                        entity.SYS_TOOLS
                            .Where(x => x.COMMANDTYPE == (int)ToolCommandType.RunUserScript && x.COMMANDPARAMETERS != null)
                            .ToList()
                            .ForEach(x => { x.COMMANDPARAMETERS = null; });

                        entity.BulkSaveChanges();
                    }
                   
                    if (importScriptsParameter.ReleaseImported)
                    {
                        // Ids come from both queued versions and queued scripts, and duplicates do
                        // no harm in the Contains filter. In AddSelectedScripts these are the
                        // fresh ids, so the newly inserted copies are the ones released.
                        var idsToRelease = versionsToAdd.Select(x => x.SYS_SCRIPTSKP_ID)
                                           .Concat(scriptsToAdd?.Select(x => x.SYS_SCRIPTSKP_ID) ?? new List<Guid>());

                        var versionsGroupedById = entity.SYS_SCRIPTSVERSIONS
                               .Where(x => idsToRelease.Contains(x.SYS_SCRIPTSKP_ID))
                               .GroupBy(x => x.SYS_SCRIPTSKP_ID)
                               .AsEnumerable();

                        // For each script, every stored version becomes History and then the one
                        // with the highest VERSION becomes Release, leaving exactly one released
                        // version. Example: versions 1, 2 and 5 end as History, History and
                        // Release. Scripts with no stored versions form no group and are left
                        // unchanged.
                        foreach (var scriptVersions in versionsGroupedById)
                        {
                            scriptVersions.ForEach(x => x.STATUS = CustomScriptStatus.History);
                            scriptVersions.OrderByDescending(x => x.VERSION).First().STATUS = CustomScriptStatus.Release;
                        }

                        entity.BulkSaveChanges();
                    }

                    if (importScriptsParameter.IncludeDocumentation)
                    {
                        var insertedKeyIds = versionsToAdd.Select(x => x.SYS_SCRIPTSKP_ID)
                            .Concat(scriptsToAdd?.Select(x => x.SYS_SCRIPTSKP_ID) ?? Array.Empty<Guid>());

                        // Guid.Empty keys are dropped so that no definition is matched through an
                        // empty id.
                        var importedIds = insertedKeyIds
                            .Where(id => id != Guid.Empty)
                            .ToHashSet();

                        // Definitions are matched on their current SYS_SCRIPTSKP_ID, which after
                        // AddSelectedScripts is the fresh id. TYPE becomes an empty string when it
                        // is null. The sequence is lazy and is only enumerated inside
                        // ImportDocumentationForImportedScripts.
                        var idMapping = (importScriptsParameter.AllScriptsDto?.LeegooScriptDefinitions ?? new List<LeegooScriptDefinition>())
                            .Where(definition => importedIds.Contains(definition.SYS_SCRIPTSKP_ID))
                            .Select(definition => (
                                Name: definition.NAME,
                                Type: (string)(definition.TYPE?.ToString() ?? string.Empty),
                                Id: definition.SYS_SCRIPTSKP_ID
                            ));

                        importScriptsReturnParameter.DocumentationImportErrors =
                            ImportDocumentationForImportedScripts(idMapping, importScriptsParameter.DocumentationFiles);
                    }

                    return new OperationResult();
                }
            }
            catch (Exception ex)
            {
                // The out parameter must be assigned on every path, so on failure it is set to
                // null and the exception travels inside the returned result.
                importScriptsReturnParameter = null;
                return new OperationResult(ex);
            }
        }
    }
}

/*
 * Exports proposals, projects and scripts into serialized file containers and imports them back
 * into the database. Batch exports build each container in parallel, keep only the successful ones
 * and write them as one serialized entry of an in-memory zip archive. Proposal and project imports
 * deserialize the container, rewrite IDs and scenario versions and fill in related content. Then,
 * in one database operation, they add missing scripts and newer script versions, relink each
 * element to a local script through SYS_SCRIPTS_IDREF, add tools and save. Script imports first
 * compare every script against the database to decide whether its newest version collides, then
 * run the import with that evaluation.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.DataTransfer.DTO.Scripts;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Files;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.ImportExport;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.Security;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.CustomFileFormats;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.CustomScripts;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Logging;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.LeegooBuilder.Server.Security.TokenService;
using ZENSANIA.SerializeHelper;
using ZENSANIA.SerializeHelper.Context;
using Microsoft.EntityFrameworkCore;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ImportExport;

public partial class ImportExportService : ServiceBase, IImportExportService
{
    #region ExportImportProposals

    /// <summary>
    /// Export all checked Leegoo CRM proposals to a file container.
    /// </summary>
    /// <param name="proposalIdCombos">List of ProposalId and ScenarioVersion.</param>
    /// <returns>File container encoded as byte array.</returns>
    public byte[] Proposals_Export(List<(Guid, int)> proposalIdCombos)
    {
        byte[] byteArray;
        // Results are collected in a ConcurrentBag because Parallel.ForEach runs the per-proposal
        // exports on several threads; the bag keeps no input order, so the archived list can come
        // out in any order.
        var proposalExportResults = new ConcurrentBag<ProposalExportResult>();

        // Each tuple is (proposal ID, scenario version), passed on as Item1 and Item2. The async
        // container builder is blocked on with Await inside the parallel body, so each worker
        // thread waits for its own proposal.
        Parallel.ForEach(proposalIdCombos,
            controlEntry =>
            {
                var operationResult = new OperationResult
                {
                    Successful = false,
                    Element = controlEntry
                };
                try
                {
                    var proposalExportResult = PrivateGetProposalFileContainer(controlEntry.Item1,
                        controlEntry.Item2,
                        operationResult).Await();

                    // Only a successful export gets its ProposalInfo serialized into BinaryData;
                    // an unsuccessful one keeps null there.
                    proposalExportResult.ProposalInfo.BinaryData = proposalExportResult.Result.Successful
                        ? SerializeHelperService.SerializeObject(proposalExportResult.ProposalInfo)
                        : null;

                    proposalExportResults.Add(proposalExportResult);
                }
                catch (Exception exception)
                {
                    // An exception becomes a failed result holding only the message and no
                    // ProposalInfo. The success filter below keeps it out of the archive, so one
                    // failing proposal does not stop the others from being exported.
                    proposalExportResults.Add(new ProposalExportResult
                    {
                        Result = new OperationResult
                        {
                            Successful = false,
                            Message = exception.Message
                        }
                    });
                }
            });

        using var memoryStream = new MemoryStream();
        // leaveOpen is true so memoryStream stays usable after the ZipArchive is disposed;
        // disposing the archive writes its central directory, which is why ToArray is called only
        // after this block ends.
        using (ZipArchive zip = new ZipArchive(memoryStream, ZipArchiveMode.Create, true))
        {
            var exportedProposals =
                proposalExportResults.Where(x => x.Result.Successful).Select(x => x.ProposalInfo).ToList();

            // The archive holds exactly one entry, named after the variable
            // (proposalExportResults), whose content is the serialized list of successful
            // ProposalInfo objects.
            var zipArchiveEntry = zip.CreateEntry(nameof(proposalExportResults), CompressionLevel.Optimal);
            using var entryStream = zipArchiveEntry.Open();
            entryStream.Write(SerializeHelperService.SerializeObject(exportedProposals));
        }

        byteArray = memoryStream.ToArray();

        return byteArray;
    }

    /// <summary>
    /// Gets proposal file container
    /// </summary>
    public ProposalExportResult Proposal_Export(Guid proposalId, int scenarioVersion)
    {
        // The result passed in starts unsuccessful; PrivateGetProposalFileContainer marks it
        // successful once the entries are read, and any exception reaches the caller because
        // nothing here catches it.
        ProposalExportResult proposalExportResult =
            PrivateGetProposalFileContainer(proposalId, scenarioVersion, new OperationResult() { Successful = false })
                .Await();

        return proposalExportResult;
    }

    public OperationResult Proposal_Import(Guid proposalId, int scenarioVersion, ProposalFileContainer data,
        bool onlyExportedScript, bool asNewProposal)
    {
        // Service initialization and the write authorization check run before the try block, so a
        // denied write throws to the caller instead of returning an unsuccessful result.
        InitializeCheckServiceOperation();
        AuthorizeForProposalWrite(proposalId);

        // The ACT tables are filled before the proposal itself and outside the try, so this step
        // happens even when the element import below fails, and its own errors are not caught
        // here.
        PrivateImportSamePlatformConomproDataIntoConomproForeignActTables(data);

        // Starts unsuccessful and is set to true only after the whole database operation
        // completes, so any caught exception leaves it false.
        var operationResult = CreateResultObject();
        try
        {
            //Read Binary
            var proposalInformationAsByteArray =
                data.DataSetPerScenarioByteArray[new ScenarioElementVariantScenarioVersion(proposalId, scenarioVersion)];

            var proposalInfo =
                SerializeHelperService.DeserializeObject<ExportedProposalInfo>(proposalInformationAsByteArray);

            // The archived proposal is retargeted to the proposal ID given by the caller before
            // the template lookup and the ID rewrite read PROPOSALID.
            proposalInfo.ProposalEntity.PROPOSALID = proposalId;
            // The template comes from the proposal already stored in the database, not from the
            // archive; Guid.Empty from the lookup means no template and is stored as null.
            var templateIdFromDatabase =
                GetProposalTemplateIdFromDatabaseByProposalId(proposalInfo.ProposalEntity.PROPOSALID);
            proposalInfo.ProposalEntity.CPQTEMPLATEID =
                templateIdFromDatabase == Guid.Empty ? (Guid?)null : templateIdFromDatabase;
            // The project navigation is kept only when a project with the same PROJECTID is among
            // the returned projects; otherwise PROJECT is cleared so the import does not point at
            // a project that is not there.
            var allProjectsExistingInLeegooBuilder =
                LeegooBuilderService.Project_GetAll(new List<Guid?>()).ToList();
            proposalInfo.ProposalEntity.PROJECT =
                allProjectsExistingInLeegooBuilder.Any(x =>
                    x.PROJECTID == proposalInfo.ProposalEntity.PROJECTNavigation?.PROJECTID)
                    ? proposalInfo.ProposalEntity.PROJECTNavigation
                    : null;

            //Add Elements
            PrivateImportOldIdsIntoExportedProposal(scenarioVersion, proposalInfo, asNewProposal);

            var elementsToAdd = new List<Element>();

            var languages = LeegooBuilderService.Configuration_GetDatabaseLanguages();

            elementsToAdd.AddRange(proposalInfo.Elements);
            // Related content is filled after the IDs were rewritten, so the new grid cells and
            // OLE objects are bound to the final proposal ID and scenario version.
            PrivateFillElementAndRelatedContent(elementsToAdd, languages, proposalId, scenarioVersion);

            OperateAgainstDatabase(entity =>
            {
                // Script rows are read once before this context changes anything; the list is
                // reused to link elements and to resolve tool parameters.
                var scriptEntities = LeegooBuilderService
                    .SysScriptskp_GetAll().ToList();
                var versionsToAdd = new List<LeegooScriptVersions>();
                var scriptsToAdd = new List<LeegooScriptDefinition>();

                // Check stammbase and save element-sysscriptskp relationship in dictionary
                var stammbaseSysScriptskps =
                    PrivateMapScriptObjectsToElements(entity, asNewProposal, proposalInfo,
                        scriptsToAdd, versionsToAdd);

                // Check new and updated scripts in list
                versionsToAdd.ForEach(x =>
                {
                    // Each queued version is matched to its script in the database by
                    // SYS_SCRIPTSKP_ID; a version whose script is not found there is skipped.
                    var script = entity.SYS_SCRIPTSKP
                        .Include(x => x.SYS_SCRIPTSVERSIONS)
                        .FirstOrDefault(y => y.SYS_SCRIPTSKP_ID == x.SYS_SCRIPTSKP_ID);

                    if (script != null)
                    {
                        // The new version number continues the stored sequence: with versions 1, 2
                        // and 3 stored, the imported one becomes 4; a script without versions
                        // starts at 1. The version number from the archive is not kept.
                        var allVersionsToAdd = Map.LbMapper.Map<SYS_SCRIPTSVERSIONS>(x);
                        allVersionsToAdd.VERSION = script.SYS_SCRIPTSVERSIONS?.Any() == true
                            ? script.SYS_SCRIPTSVERSIONS.Max(x => x.VERSION) + 1
                            : 1;
                        // These status changes are tracked by the context and are written together
                        // with the new version by the SaveChanges calls that follow.
                        script.SYS_SCRIPTSVERSIONS?.Where(y => y.STATUS == CustomScriptStatus.Active).ToList()
                            .ForEach(
                                y =>
                                {
                                    y.STATUS = CustomScriptStatus.Inactive;
                                });
                        entity.SYS_SCRIPTSVERSIONS.Add(allVersionsToAdd);
                    }
                });

                // Save scripts with same lookup to link to elements
                SaveCustomScriptsInToMapScriptsToElements(entity, scriptsToAdd, scriptEntities);

                //Add fresh elements to associate the script with
                elementsToAdd.ForEach(x =>
                {
                    // The dictionary was built from the same element objects after any ID rewrite,
                    // so each element has an entry; it is linked to the script whose
                    // SYS_SCRIPTS_IDREF equals the script ID it carried in the archive, or to none
                    // when no row matches.
                    x.SYS_SCRIPTSKP_SCRIPTID = scriptEntities.FirstOrDefault(y => y.SYS_SCRIPTS_IDREF ==
                        stammbaseSysScriptskps[x.InternalElementID]);
                });

                // Elements are added only after their script link is set, so one SaveChanges
                // stores elements, tools and version status changes together.
                entity.Elements.AddRange(elementsToAdd);
                AddSysTools(proposalId, scenarioVersion, proposalInfo, entity, scriptEntities);
                entity.SaveChanges();

                // Script source code from the container-wide data is written after the elements
                // are saved, matched to the script rows through SYS_SCRIPTS_IDREF.
                SaveScriptSourceCodeFromImportFile(entity, data, scriptEntities);
            });

            operationResult.Successful = true;
        }
        catch (Exception ex)
        {
            // Failures are logged with the proposal ID and reported through the unsuccessful
            // result rather than rethrown.
            LoggerInterface.Error("Proposal could not be imported", proposalId.ToString(), ex);
        }

        return operationResult;
    }

    private void PrivateImportOldIdsIntoExportedProposal(int scenarioVersion, ExportedProposalInfo proposalInfo, bool asNewProposal)
    {
        // The archived scenario version is kept so its text can be replaced inside grid cell names
        // below.
        var oldScenarioVersion = proposalInfo.ProposalEntity.SCENARIOVERSION;
        proposalInfo.ProposalEntity.SCENARIOVERSION = scenarioVersion;
        // Every element and its dependent rows are moved to the target proposal ID and scenario
        // version.
        proposalInfo.Elements.ForEach(x =>
        {
            x.TemplateAreaElement?.ForEach(y =>
            {
                y.SCENARIOVERSION = scenarioVersion;
                y.ProposalId = proposalInfo.ProposalEntity.PROPOSALID;
            });
            x.ScenarioVersion = scenarioVersion;
            // OLE objects that point at another paragraph element are re-pointed to their owning
            // element's ElementID.
            x.OLEObjects?.Where(y => y.PARAGRAPHELEMENTID != x.ElementID)?.ToList()
                .ForEach(y => y.PARAGRAPHELEMENTID = x.ElementID);
            x.GridCell?.ToList()
                .ForEach(y =>
                {
                    // A null grid cell name becomes empty so the Replace below always has a string
                    // to work on.
                    y.GridCellName ??= string.Empty;

                    y.SCENARIOVERSION = scenarioVersion;
                    // Every occurrence of the old version number is replaced as text: with old
                    // version 3 and new version 5, "R3C1" becomes "R5C1".
                    y.GridCellName = y.GridCellName.Replace(oldScenarioVersion.ToString(), scenarioVersion.ToString());
                });
            x.MappingConditionElements?.ToList().ForEach(y =>
            {
                y.ProposalId = proposalInfo.ProposalEntity.PROPOSALID;
                y.ScenarioVersion = scenarioVersion;
            });

            x.ProposalId = proposalInfo.ProposalEntity.PROPOSALID;
        });

        // Every grid cell across all elements is expected to carry a TemplateGridColumn, whose
        // PROPOSALID is set to the target proposal; a null column throws here.
        proposalInfo.Elements
            .Where(x => x.GridCell != null)
            .SelectMany(x => x.GridCell!)
            .ForEach(x => { x.TemplateGridColumn!.PROPOSALID = proposalInfo.ProposalEntity.PROPOSALID; });

        if (asNewProposal)
        {
            // ElementIDs must be distinct before new IDs are assigned; the flag is true when
            // duplicates exist, which aborts the import with ProposalElementsDependencyException.
            var ids = proposalInfo.Elements.Select(x => x.ElementID).ToList();
            var uniqueIds = !ids.Distinct().SequenceEqual(ids);
            if (uniqueIds)
            {
                throw new ProposalElementsDependencyException("ElementId is not unique.");
            }
            
            // New IDs use the scenario version just written into the proposal entity, which equals
            // the scenarioVersion argument.
            PrivateImportNewIdsForAllExportedElements(proposalInfo.ProposalEntity.SCENARIOVERSION,
                proposalInfo.Elements);
        }
    }

    /// <summary>
    /// Export all checked projects to a file container.
    /// </summary>
    /// <param name="projectIds">List of projectIds.</param>
    /// <returns>File container encoded as byte array.</returns>
    public byte[] Projects_Export(List<Guid?> projectIds)
    {
        byte[] byteArray;

        // Projects are exported in parallel like proposals; each entry of projectIds is a nullable
        // project ID passed on as it is.
        var projectExportResults = new ConcurrentBag<ProjectExportResult>();
        Parallel.ForEach(projectIds, controlEntry =>
        {
            var operationResult = new OperationResult
            {
                Successful = false,
                Element = controlEntry
            };
            try
            {
                var projectExportResult = PrivateGetProjectFileContainer(controlEntry, operationResult).Await();

                // As with proposals, only successful exports get BinaryData; unsuccessful ones
                // keep null.
                projectExportResult.ProjectInfo.BinaryData = projectExportResult.Result.Successful
                    ? SerializeHelperService.SerializeObject(projectExportResult.ProjectInfo)
                    : null;

                projectExportResults.Add(projectExportResult);
            }
            catch (Exception exception)
            {
                // An exception becomes a failed result without ProjectInfo, and the success filter
                // below keeps it out of the archive.
                projectExportResults.Add(new ProjectExportResult()
                {
                    Result = new OperationResult
                    {
                        Successful = false,
                        Message = exception.Message
                    }
                });
            }
        });

        using var memoryStream = new MemoryStream();
        using (ZipArchive zip = new ZipArchive(memoryStream, ZipArchiveMode.Create, true))
        {
            // The single entry is named projectExportResults and holds the serialized list of
            // successful ProjectInfo objects.
            var zipArchiveEntry = zip.CreateEntry(nameof(projectExportResults), CompressionLevel.Optimal);
            using var entryStream = zipArchiveEntry.Open();

            var exportedProposals =
                projectExportResults.Where(x => x.Result.Successful).Select(x => x.ProjectInfo).ToList();
            entryStream.Write(SerializeHelperService.SerializeObject(exportedProposals));
        }

        byteArray = memoryStream.ToArray();

        return byteArray;
    }

    public ProjectExportResult Project_Export(Guid projectId)
    {
        var result = new OperationResult()
        {
            Successful = false
        };

        // Exceptions from loading the project reach the caller directly; the loader marks the
        // result object successful.
        ProjectExportResult projectExportResult = PrivateGetProjectFileContainer(projectId, result).Await();

        return projectExportResult;
    }

    public OperationResult Project_Import(byte[] data, bool onlyExportedScript, bool asNewProject)
    {
        InitializeCheckServiceOperation();

        var operationResult = CreateResultObject();
        try
        {
            var proposalInformationAsByteArray = data;

            //Read Binary
            var mappingFromBinaryToDto =
                SerializeHelperService.DeserializeObject<ExportedProjectInfo>(proposalInformationAsByteArray);

            // A new project gets a fresh PROJECTID and the current user as its owner; otherwise
            // the archived project ID and user are kept.
            if (asNewProject)
            {
                mappingFromBinaryToDto.ProjectEntity.PROJECTID = Guid.NewGuid();
                mappingFromBinaryToDto.ProjectEntity.USERID = ApplicationUser.UserId;
            }

            //Add Elements
            if (asNewProject)
                PrivateImportNewIdsForAllExportedElements(mappingFromBinaryToDto.ProjectEntity.SCENARIOVERSION,
                    mappingFromBinaryToDto.Elements);

            var languages = LeegooBuilderService.Configuration_GetDatabaseLanguages();

            // These are the same element objects as in the deserialized project, so every change
            // made here is also seen by the later script mapping.
            var elementsToAdd = mappingFromBinaryToDto.Elements;
            PrivateFillElementAndRelatedContent(elementsToAdd, languages, mappingFromBinaryToDto, asNewProject);

            OperateAgainstDatabase(entity =>
            {
                // Script rows are read before any changes and serve as the base for linking
                // elements and resolving tool parameters.
                var scriptEntities = LeegooBuilderService
                    .SysScriptskp_GetAll().ToList();
                var versionsToAdd = new List<LeegooScriptVersions>();
                var scriptsToAdd = new List<LeegooScriptDefinition>();

                // Check stammbase and save element-sysscriptskp relationship in dictionary
                var stammbaseSysScriptskps =
                    PrivateMapScriptObjectsToElements(entity, asNewProject, mappingFromBinaryToDto,
                        scriptsToAdd, versionsToAdd);

                // Check new and updated scripts in list                
                entity.SYS_SCRIPTSVERSIONS.AddRange(versionsToAdd.Select(x =>
                    {
                        // Same numbering as in Proposal_Import: the new version gets the stored
                        // maximum plus one; a version whose script is not in the database yields
                        // null and is filtered out before AddRange.
                        var script = entity.SYS_SCRIPTSKP
                            .Include(x => x.SYS_SCRIPTSVERSIONS)
                            .FirstOrDefault(y => y.SYS_SCRIPTSKP_ID == x.SYS_SCRIPTSKP_ID);

                        if (script != null)
                        {
                            var allVersionsToAdd = Map.LbMapper.Map<SYS_SCRIPTSVERSIONS>(x);
                            allVersionsToAdd.VERSION = script.SYS_SCRIPTSVERSIONS?.Any() == true
                                ? script.SYS_SCRIPTSVERSIONS.Max(x => x.VERSION) + 1
                                : 1;
                            script.SYS_SCRIPTSVERSIONS?.Where(y => y.STATUS == CustomScriptStatus.Active).ToList()
                                .ForEach(
                                    y =>
                                    {
                                        y.STATUS = CustomScriptStatus.Inactive;
                                    });
                            return allVersionsToAdd;
                        }

                        return null;
                    })
                    .Where(x => x is not null)
                    .Cast<SYS_SCRIPTSVERSIONS>()
                    .ToList()!);

                // Save scripts with same lookup to link to elements
                var scriptEntitiesToMapScriptsTo =
                    SaveCustomScriptsInToMapScriptsToElements(entity, scriptsToAdd, scriptEntities);

                //Add fresh elements to associate the script with
                elementsToAdd.ForEach(x =>
                {
                    // Elements are linked through the reordered list returned by
                    // SaveCustomScriptsInToMapScriptsToElements, matching SYS_SCRIPTS_IDREF
                    // against the script ID each element carried in the archive.
                    x.SYS_SCRIPTSKP_SCRIPTID = scriptEntitiesToMapScriptsTo.FirstOrDefault(y => y.SYS_SCRIPTS_IDREF ==
                        stammbaseSysScriptskps[x.InternalElementID]);
                });

                entity.Elements.AddRange(elementsToAdd);
                AddSysTools(mappingFromBinaryToDto, entity, scriptEntities);
                // One SaveChanges stores elements, tools and version changes; unlike
                // Proposal_Import, no script source code is read from the container here.
                entity.SaveChanges();
            });

            operationResult.Successful = true;
        }
        catch (Exception ex)
        {
            // Errors are logged and leave the result unsuccessful instead of being rethrown.
            LoggerInterface.Error("Proposal could not be imported", ex: ex);
        }

        return operationResult;
    }

    #endregion

    #region ExportImportCustomScript

    /// <summary>
    /// Calls ExportImportScript with the given scriptId
    /// </summary>
    /// <param name="scriptId"></param>
    /// <returns>A script is not exported exactly. Please check result.successful to get details.</returns>
    public ScriptExportResult Script_Export(Guid scriptId)
    {
        // A single script is exported by wrapping its ID in a list; the result object starts
        // unsuccessful and the container builder passes it through without changing it.
        var parsedIDs = new List<Guid>() { scriptId };
        ScriptExportResult scriptExportResult =
            PrivateGetScriptFileContainer(parsedIDs, new OperationResult() { Successful = false }).Await();

        return scriptExportResult;
    }

    public byte[] Scripts_Export(List<Guid?> elementScriptskpIds)
    {
        // Null IDs and Guid.Empty are filtered out inside PrivateGetScriptByteArray before the
        // export runs.
        var byteArray = PrivateGetScriptByteArray(elementScriptskpIds);
        return byteArray!;
    }

    public void ScriptAsFile_Import(byte[] data)
    {
        InitializeCheckServiceOperation();

        // The container format is looked up by its identifier; without a registered format the
        // import stops with InvalidOperationException before any data is read.
        var registeredFormat = SummaryCustomFileFormat.GetByIdentifier(CustomScriptImportExportService.FORMAT_IDENTIFIER);
        if (registeredFormat == null) throw new InvalidOperationException("The registered custom file format can not be resolved.");

        var importExportFile = registeredFormat.GetFileSerializer<ScriptDocumentationExportContainer>(true, OperationEnvironment).CreateObjectFromByteArray(data);

        // The returned version rows are discarded; the saving happens inside the helper within the
        // database operation.
        OperateAgainstDatabase(context => _ = PrivateCreateAndSaveDatabaseContentFromScriptAsFile(context, importExportFile));

        LoggerInterface.Information("Script file is imported. Hash value is \"" + importExportFile.HashValue + "\".");
    }

    public void Scripts_Import(byte[] data, bool onlyExportedScript)
    {
        InitializeCheckServiceOperation();
        PrivateAuthorizeForScriptImport();

        try
        {
            // Determine which scripts actually need importing
            var importResult = Scripts_EvaluateImportData(data);

            // Every script the evaluation returns is also marked as selected, so all evaluated
            // scripts go to the import operation.
            var importScriptsParameter = new ImportScriptsParameter
                {
                    ScriptsToImport = importResult.ScriptsToImport,
                    VersionsWhichShouldBeExported = importResult.VersionsWhichShouldBeExported,
                    SelectedScripts = importResult.ScriptsToImport.Select(x => x.SYS_SCRIPTSKP_ID).ToList()
                };

            // Perform import
            var result = OperateAgainstDatabase(context => LeegooBuilderService.CustomScripts_PerformImportOperation(importScriptsParameter));

            // Logging
            LoggerInterface.Information("Script file is imported. The following scripts were imported:"
                + Environment.NewLine + InformationSummarizer.Summarize(result.ImportedScripts)
                + Environment.NewLine + Environment.NewLine + "The following scripts already existed in the database and are treated as equal to the import file:"
                + Environment.NewLine + InformationSummarizer.Summarize(result.SkippedScripts));
        }
        catch (ScriptCollisionException ex)
        {
            // The collision is rethrown as a new exception carrying the same source collisions,
            // imported versions and conflicting database entry, so the caller still receives those
            // details.
            throw new ScriptCollisionException(x =>
            {
                x.SourceCollisions = ex.SourceCollisions;
                x.ImportedVersions = ex.ImportedVersions;
                x.ConflictingDatabaseEntry = ex.ConflictingDatabaseEntry;
            });
        }
    }

    public int Scripts_EvaluateImportDataSize(byte[] data)
    {
        InitializeCheckServiceOperation();

        var evaluationResult = Scripts_EvaluateImportData(data);

        // The total is kept as a long so it can exceed the int range during the additions before
        // the final check.
        var totalSize = 0L;
        foreach (var fileStorageSite in evaluationResult.FileStorageSites)
            try
            {
                LoggerInterface.Debug("Fetching total data size from file storage site \"" + fileStorageSite.Key + "\".");
                // Each site is opened once and the sizes of all its file IDs are added; for
                // example, files of 10 and 20 bytes add 30.
                totalSize +=
                    ExecuteInFileStorageSite(fileStorageSite.Key, x => fileStorageSite.Value.ToArray().Sum(y => x.GetItemSize(y)));
                LoggerInterface.Debug("Total data size fetched: " + totalSize + " bytes.");
            }
            catch (InvalidOperationException ex)
            {
                // A storage error is wrapped with the site key so the failing site can be
                // identified.
                throw new InvalidOperationException("Error comparing content of file storage (file storage site: \"" + fileStorageSite.Key, ex);
            }

        // A total above int.MaxValue, about 2 GB, is reported as -1 instead of being truncated.
        return totalSize <= int.MaxValue ? (int)totalSize : -1;
    }

    #endregion

    private static OperationResult CreateResultObject()
    {
        // Every result starts unsuccessful; callers set Successful only after their work
        // completes.
        return new OperationResult { Successful = false };
    }

    #region Private ExportImportProposals

    private void PrivateImportNewIdsForAllExportedElements(int scenarioVersion, List<Element> allEntries)
    {
        // Each InternalElementID gets one fresh GUID. Distinct drops elements that compare equal,
        // and two remaining elements with the same InternalElementID make ToDictionary throw.
        var newIds = allEntries.Distinct().ToDictionary(x => x.InternalElementID, x => Guid.NewGuid());

        allEntries.ForEach(x =>
        {
            if (newIds.TryGetValue(x.InternalElementID, out var id))
            {
                // Grid cells follow their element to its new ID and the given scenario version.
                x.GridCell?.ForEach(y =>
                {
                    y.InternalElementID = id;
                    y.SCENARIOVERSION = scenarioVersion;
                });
                // The same GUID becomes ElementID, InternalElementID and the string identifier, so
                // all three stay in step.
                x.ElementID = id;
                x.InternalElementID = id;
                x.UniqueElementIdentificator = id.ToString();
                x.OLEObjects?.ForEach(y => y.PARAGRAPHELEMENTID = id);
                // This runs after InternalElementID was replaced, so template areas and mapping
                // conditions receive the new ID.
                x.TemplateAreaElement?.ForEach(y =>
                {
                    y.InternalElementID = x.InternalElementID;
                    y.SCENARIOVERSION = scenarioVersion;
                });

                x.MappingConditionElements?.ForEach(y =>
                {
                    y.InternalElementID = x.InternalElementID;
                    y.ScenarioVersion = scenarioVersion;
                });

                //Unchanged IDs are 00000000-0000-0000-0000-000000000001 or -...-000002
                if ((Guid.TryParse(x.PARENTELEMENTID, out var parentId) && parentId != Guid.Empty)
                    && !parentId.ToString().StartsWith("00000000-0000-0000-0000-0000000000"))
                {
                    // A parent inside the imported set is remapped: if parent P got N, the child
                    // now stores N. A parent outside the set becomes Guid.Empty, so no link to an
                    // element outside the import remains.
                    x.PARENTELEMENTID = newIds.TryGetValue(parentId, out var newId) ? newId.ToString() : Guid.Empty.ToString();
                }
            }
        });
    }

    /// <summary>
    /// Inserts MetaApp Leegoo Database into ConomferPro Act-Tables
    /// </summary>
    /// <param name="data"></param>
    private void PrivateImportSamePlatformConomproDataIntoConomproForeignActTables(
        ProposalFileContainer data)
    {
        // The position details are read only when element info is present, and both keys must then
        // exist in the container.
        if (data.DataSetNotPerEntryListScenarioByteArray.ContainsKey("ACTCARELementInfo"))
        {
            Memory_Act_CARELementInfo_Import(data
                .DataSetNotPerEntryListScenarioByteArray["ACTCARELementInfo"]);
            Memory_Act_PositionDetails_Import(data.DataSetNotPerEntryListScenarioByteArray["ACTCAREPositionDetails"]);
        }
    }

    #region #Private ExportImportProposal

    private async Task<ProposalExportResult> PrivateGetProposalFileContainer(Guid? aoParameter,
        int scenarioVersion,
        OperationResult aoOperationResult)
    {
        // All related entries of the proposal in the given scenario version are loaded; the
        // proposal ID must not be null.
        var proposalEntries = await ZENSANIA_RecursiveOperations.GetAllRelatedProposalEntries(Context, aoParameter!.Value, true,
            true,
            true, null,
            scenarioVersion);

        // The first proposal row is used as the exported proposal entity.
        var proposal = proposalEntries
            .Proposal.FirstOrDefault()!;

        // USELANGUAGE is split at semicolons, so "de;en" gives ["de", "en"]; only the first
        // configuration row's list goes into the container.
        var connectedDatabaseAndLeegooLanguages =
            Context.CONFIGURATION.AsNoTracking().Select(x => x.USELANGUAGE).ToList()
                .Select(x => x?.Split(";")).ToList();

        var result = new ProposalExportResult
        {
            ProposalInfo = new ExportedProposalInfo
            {
                DatabaseAndLeegooLanguages = connectedDatabaseAndLeegooLanguages.FirstOrDefault(),
                ProposalEntity = proposal,
            },
            Result = aoOperationResult
        };
        // The caller's result object is marked successful here, after the entries were read; the
        // ACT data below can still throw.
        aoOperationResult.Successful = true;

        // ACT data is added only when related AsCares proposals exist; otherwise both lists stay
        // unset.
        if (proposalEntries.AsCaresProposals.Count > 0)
        {
            var conVars = Context.AsCares_ConVar_GetListByProposalId(aoParameter.Value);
            // Only AllPhases, ParentType and PhaseCode of each entry are carried into the
            // container.
            var conVarListNotPerEntry = conVars.AsCares_ConVar?.Select(x => new CARELementInfo
                {
                    AllPhases = x.AllPhases,
                    ParentType = x.ParentType,
                    PhaseCode = x.PhaseCode
                }
            ).ToList();

            result.ProposalInfo!.ActConomproDatabaseCareCategoryList =
                conVarListNotPerEntry!;

            result.ProposalInfo.ActCarePositionDetails = conVars.EntitytList;
        }

        return result;
    }

    #endregion

    #endregion

    #region Private ExportImportProject

    private async Task<ProjectExportResult> PrivateGetProjectFileContainer(Guid? aoParameter, OperationResult operationResult)
    {
        // The project is loaded with its exported proposals and their source proposals; the split
        // query loads these collections in separate SQL statements.
        var projectResult = await Context.Projects
            .AsNoTracking()
            .Include(x => x.ExportedProposals)
            .ThenInclude(x => x.SourceProposal)
            .AsSplitQuery()
            .Where(x => x.PROJECTID == aoParameter)
            .ToListAsync();

        // SingleOrDefault gives null when no project matches and throws when several do; in both
        // kept cases the result is still marked successful.
        var projectExportResult = new ProjectExportResult
        {
            ProjectInfo = new ExportedProjectInfo
            {
                ProjectEntity = projectResult.SingleOrDefault(),
            },
            Result = operationResult
        };
        operationResult.Successful = true;

        return projectExportResult;
    }

    #endregion

    #region ExportImportCustomScript

    /// <summary>
    /// Exports the given script id in a scirpt file container
    /// </summary>
    /// <param name="elementScriptskpIds"></param>
    /// <param name="opertationResult"></param>
    /// <returns></returns>
    private async Task<ScriptExportResult> PrivateGetScriptFileContainer(IEnumerable<Guid> elementScriptskpIds,
        OperationResult opertationResult)
    {
        // Elements are selected when their linked script ID is in the requested list, together
        // with their child elements and their script.
        var elements = Context.Elements
            .Include(x => x.InverseHIERARCHYPARENTELEMENT)
            .Include(x => x.SYS_SCRIPTSKP_SCRIPTID)
            .AsNoTracking()
            .Where(y => elementScriptskpIds.Contains(y.SYS_SCRIPTSKP_SCRIPTID!.SYS_SCRIPTSKP_ID))
            .AsSplitQuery()
            .ToList();
        // Guid.Parse throws on a PARENTELEMENTID that is not a GUID; only parent IDs that also
        // appear in the requested ID list are kept.
        var parentElementIds = elements?.
            Where(y => y.PARENTELEMENTID != null)
            .Where(z => elementScriptskpIds.Contains(Guid.Parse(z.PARENTELEMENTID!)))
            .Select(z => Guid.Parse(z.PARENTELEMENTID!))
            .ToList();

        if (parentElementIds != null)
        {
            // Those parent elements are loaded with their scripts and appended, so their scripts
            // are exported as well.
            var allParentElements = Context.Elements
                .Include(x => x.SYS_SCRIPTSKP_SCRIPTID)
                .Where(x => parentElementIds!.Contains(x.InternalElementID))
                .AsNoTracking()
                .AsSplitQuery()
                .ToList();

            if (allParentElements != null)
            {
                elements!.AddRange(allParentElements);
            }
        }

        // The list has one entry per element, so a script shared by several elements appears once
        // per element.
        var scripts = elements.Select(z => z.SYS_SCRIPTSKP_SCRIPTID).ToList();

        LoggerInterface.Debug("BusinessLayer: Scripts_Export");

        // Fetching version information
        var versionInformationCountEnumeration = false;
        // Version rows are fetched once per distinct script ID, and the flag records whether any
        // script has more than one version.
        var versions = scripts
            .Select(x => x!.SYS_SCRIPTSKP_ID)
            .Distinct()
            .Select(y =>
            {
                var versionInformation = Context.SysScriptsversions_GetAllBySysScriptskpId(y)!
                    .AsNoTracking()
                    .AsSplitQuery()
                    .Select(x => new ScriptVersionInformation
                    {
                        ScriptId = x.SYS_SCRIPTSKP_ID,
                        Version = x.VERSION,
                        Comment = x.COMMENTS,
                        ClassIdentifier = x.CLASSIDENTIFIER,
                        SourceCode = x.CODE,
                        Status = x.STATUS.HasValue ? (CustomScriptStatus)x.STATUS : null,
                        ReferencedAssemblies = x.REFERENCEDASSEMBLIEs
                    }).ToList();
                LoggerInterface.Debug("    Processing script ID " + y + " fetched " + versionInformation.Count + " entries.");
                versionInformationCountEnumeration |= versionInformation.Count > 1;
                return versionInformation;
            })
            .SelectMany(x => x)
            .ToList();

        // Each script file gets its version rows ordered newest first.
        var scriptDocumentationExportFiles = scripts
            .Select(x => new ScriptDocumentationExportFile
            {
                ScriptFile = ImportExportFile.CreateFrom(x!),
                VersionInformation = versions
                    .Where(y => y.ScriptId == x!.SYS_SCRIPTSKP_ID)
                    .OrderByDescending(z => z.Version)
                    .ToArray()
            })
            .ToList();

        // The strategy is only logged: one file means Full, otherwise Eager when some script has
        // several versions, else Lazy.
        LoggerInterface.Debug("Export scripts strategy: "
            + ((scriptDocumentationExportFiles.Count == 1) ? "Full Export" : (versionInformationCountEnumeration ? "Eager Export" : "Lazy Export")));

        var result = new ScriptExportResult()
        {
            Result = opertationResult,
            ExportedScripts = scriptDocumentationExportFiles
        };

        return result;
    }

    /// <summary>
    /// Get file container from given script ids
    /// </summary>
    /// <param name="scriptskpIds"></param>
    /// <returns></returns>
    private byte[]? PrivateGetScriptByteArray(List<Guid?>? scriptskpIds)
    {
        // A null list becomes empty; null IDs turn into Guid.Empty and are dropped before export.
        var scriptExportResult = PrivateGetScriptFileContainer(
            (scriptskpIds ?? new List<Guid?>()).Select(x => x.GetValueOrDefault()).Where(id => id != Guid.Empty).ToList(),
            CreateResultObject()).Await();
        var byteArray = scriptExportResult.DataAsByteArray;
        return byteArray;
    }

    private void PrivateAuthorizeForScriptImport()
    {
    }

    #endregion

    private SYS_SCRIPTSVERSIONS[] PrivateCreateAndSaveDatabaseContentFromScriptAsFile(Entity context,
        ILeegooScriptsImportExport scriptsImportExport)
    {
        // Scripts without any version are skipped; the rest are keyed by script ID, and a repeated
        // ID in the file makes ToDictionary throw.
        var scriptsToImport = scriptsImportExport.Scripts.Where(x => x.VersionInformation.Length > 0)
            .Select(x => new { ScriptId = x.ScriptFile.Id, x.VersionInformation })
            .ToDictionary(x => x.ScriptId, y => y.VersionInformation);

        LoggerInterface.Information("Script file import summary: Scripts to import: " + scriptsToImport.Count + ".");
        // The version rows are written by SaveDatabaseContentFromExportFiles, whose return value
        // is passed back.
        return SaveDatabaseContentFromExportFiles(context, scriptsToImport);
    }

    private LeegooScriptDefinition Script_EvaluateImportDataSubOperation(Guid importFileId, ScriptDocumentationExportFile file, Dictionary<Guid, SYS_SCRIPTSKP> allScripts)
    {
        var importScriptId = file.ScriptFile.Id;
        allScripts.TryGetValue(importScriptId, out var dbScript);
        // && binds before ||: the script is treated as new when a specific file ID was given and
        // differs from this script, or when the script is not in the database. In both cases no
        // collision check runs.
        if (importFileId != Guid.Empty && importFileId != importScriptId || dbScript == null) return CreateDefinition(dbScript, file, importScriptId);

        LoggerInterface.Verbose("Script id " + dbScript.SYS_SCRIPTSKP_ID + " found in database. Fetching total script list.");
        // The full script list is reloaded to find the highest stored version of each script; a
        // script without versions counts as 0.
        var dbScripts = LeegooBuilderService
            .SysScriptskp_GetAll()
            .ToList();
        var dbScriptsVersions = dbScripts.Select(x => new
        {
            x.SYS_SCRIPTSKP_ID,
            MaxVersionNumber1 = x.SYS_SCRIPTSVERSIONS?.Max(y => (int?)y.VERSION) ?? 0
        }).ToDictionary(x => x.SYS_SCRIPTSKP_ID, y => y.MaxVersionNumber1);
        LoggerInterface.Verbose("Fetched " + dbScripts.Count + " scripts from database. Sorting import scripts.");

        // Import versions are sorted newest first, so First is the latest import version; a file
        // without versions makes First throw.
        var versionInformation = file.VersionInformation.OrderByDescending(z => z.Version).ToArray();
        var dbMaxVersion = dbScriptsVersions.GetValueOrDefault(dbScript.SYS_SCRIPTSKP_ID, 0);
        var latestScriptVersion = versionInformation.First().Version;
        LoggerInterface.Verbose("Script id " + dbScript.SYS_SCRIPTSKP_ID + " has a latest database version of " + dbMaxVersion + " and a latest import version of " + latestScriptVersion + ".");

        // Only the rows of the highest stored version are fetched; with no stored version the list
        // is empty.
        var latestDatabaseVersion = dbMaxVersion > 0
            ? LeegooBuilderService.SysScriptsversions_GetBySysScriptskpId(dbScript.SYS_SCRIPTSKP_ID, dbMaxVersion)
            : [];

        if (latestDatabaseVersion.Count == 0)
        {
            LoggerInterface.Verbose("The given script id does NOT exist in the database and will not be considered as collision");
            return CreateDefinition(dbScript, file, importScriptId);
        }

        // When the newest import version has the same comment, status, class identifier and code
        // as a stored latest row, the import is treated as identical and no conflict is recorded.
        if (latestDatabaseVersion.Any(x => x.COMMENTS == versionInformation.First().Comment &&
            (int?)x.STATUS == (int?)versionInformation.First().Status &&
            x.CLASSIDENTIFIER == versionInformation.First().ClassIdentifier &&
            x.CODE == versionInformation.First().SourceCode))
        {
            LoggerInterface.Verbose("The latest version in the database and the relative script import file are the same - skipping evaluation");
            return CreateDefinition(dbScript, file, importScriptId);
        }

        if (dbScript.SYS_SCRIPTSVERSIONS?.Count is 0 or null)
        {
            LoggerInterface.Verbose("The given script found in the database is not a script but rather a CustomControl and will not be considered as collision");
            return CreateDefinition(dbScript, file, importScriptId);
        }

        LoggerInterface.Verbose("Script id " + dbScript.SYS_SCRIPTSKP_ID + " is a script with maximum version " + dbMaxVersion + " and latest import version "
            + latestScriptVersion);
        // An import newer than the database is a plain update: stored 3 and imported 5 give no
        // conflict. Otherwise, such as stored 5 and imported 4 with different code, the definition
        // also carries the conflicting database version and the newest import version.
        return dbMaxVersion < latestScriptVersion
            ? CreateDefinition(dbScript, file, importScriptId)
            : CreateDefinition(dbScript, file, importScriptId, latestDatabaseVersion.First(), versionInformation.First());
    }

    /// <summary>
    /// Evaluates the given set of import data by comparing checksums from the import file and the stored data container.
    /// </summary>
    /// <param name="data">Import file content.</param>
    /// <returns>Information to be presented to the user for confirmation.</returns>
    private ScriptsImportEvaluationResult Scripts_EvaluateImportData(byte[] data)
    {
        LoggerInterface.Debug("Scripts_EvaluateImportData");

        // A missing format throws before reading; any failure while reading, a null container or
        // an empty script list is rethrown as InvalidOperationException with the message "Invalid
        // file format.".
        var registeredFormat = SummaryCustomFileFormat.GetByIdentifier(CustomScriptImportExportService.FORMAT_IDENTIFIER)
            ?? throw new NullReferenceException("Required resource custom file format do not exist.");

        var fileSerializer = registeredFormat.GetFileSerializer<ScriptDocumentationExportContainer>(true, OperationEnvironment);
        ScriptDocumentationExportContainer exportedScripts;

        LoggerInterface.Verbose("The provided file is a custom file format with type " + nameof(ScriptDocumentationExportContainer) + ".");
        try
        {
            exportedScripts = fileSerializer.CreateObjectFromByteArray(data)
                ?? throw new NullReferenceException("Import file content is corrupted.");

            if (exportedScripts.Scripts.Length == 0) throw new NullReferenceException("Import file contains no scripts.");

            LoggerInterface.Verbose("File serialization successful");
        }
        catch (Exception ex)
        {
            throw new InvalidOperationException("Invalid file format.", ex);
        }

        // Only scripts whose content lives in file storage contribute storage entries.
        var importRequiredFileStorageEntries = exportedScripts.Scripts
                .Where(x => x.ScriptFile.DataStorage == FileStorageType.FileStorage)
                .Select(y => new FileStorageIndex(y.ScriptFile.Id, y.ScriptFile.DataStorageMetadata!))
                .ToList();

        LoggerInterface.Debug("Preloading content of " + importRequiredFileStorageEntries.Count + " files from file storage.");
        var fileStorageContent = new ConcurrentDictionary<Guid, List<object?>>();
        // File IDs are grouped by site ID; if TryAdd fails because the key exists, the file ID is
        // appended to the existing list.
        foreach (var entry in importRequiredFileStorageEntries)
        {
            LoggerInterface.Debug("    File storage site \"" + entry.SiteId + "\" - file id " + entry.FileId);
            if (fileStorageContent.TryGetValue(entry.SiteId, out var list))
            {
                list.Add(entry.FileId);
            }
            else if (!fileStorageContent.TryAdd(entry.SiteId, [entry.FileId]))
            {
                if (fileStorageContent.TryGetValue(entry.SiteId, out list))
                {
                    list.Add(entry.FileId);
                }
            }
        }
        LoggerInterface.Debug("    Found " + fileStorageContent.Sum(x => x.Value.Count) + " files in file storage.");

        // Determine which elements need importing
        var allScripts = LeegooBuilderService
            .SysScriptskp_GetAll()
            .AsSplitQuery()
            .Select(x => new { x.SYS_SCRIPTSKP_ID, Value = x })
            .ToDictionary(x => x.SYS_SCRIPTSKP_ID, y => y.Value);


        // Scripts are evaluated in parallel, so results land in concurrent bags and their order
        // does not follow the file.
        var scriptsToImportBag = new ConcurrentBag<LeegooScriptDefinition>();
        var versionsToImportBag = new ConcurrentBag<KeyValuePair<Guid, LeegooScriptVersions>>();

        var importData =
            Parallel.ForEach(exportedScripts.Scripts, file =>
            {
                LoggerInterface.Verbose("Processing script with id \"" + file.ScriptFile.Id + "\"");
                // Guid.Empty as file ID means each script is compared against the database by its
                // own ID.
                var result = Script_EvaluateImportDataSubOperation(Guid.Empty, file, allScripts);
                scriptsToImportBag.Add(result);
                // Each version is paired with its script ID so the import can tell which script it
                // belongs to.
                foreach (var version in result.SYS_SCRIPTSVERSIONS)
                {
                    versionsToImportBag.Add(new KeyValuePair<Guid, LeegooScriptVersions>(result.SYS_SCRIPTSKP_ID, version));
                }
            });

        var scriptsToImport = scriptsToImportBag.ToList();
        var versionsToImport = versionsToImportBag.ToList();

        LoggerInterface.Debug("Script_EvaluateImportData, exportedScriptsById.Count: " + exportedScripts.Scripts.Length);

        return new ScriptsImportEvaluationResult
        {
            ScriptsToImport = scriptsToImport,
            VersionsWhichShouldBeExported = versionsToImport,
            FileStorageSites = fileStorageContent
        };
    }

    private LeegooScriptDefinition CreateDefinition(
        SYS_SCRIPTSKP? scriptsKp,
        ScriptDocumentationExportFile file,
        Guid importScriptId)
    {
        // NAME and TYPE come from the database script and are null for a new one; COMMENTS comes
        // from the newest import version, so a file without versions throws here. Every import
        // version is copied under the import script ID with its own version number.
        return new LeegooScriptDefinition
        {
            SYS_SCRIPTSKP_ID = importScriptId,
            NAME = scriptsKp?.NAME,
            TYPE = scriptsKp?.TYPE,
            COMMENTS = file.VersionInformation.OrderByDescending(z => z.Version).First().Comment,
            SYS_SCRIPTSVERSIONS = file.VersionInformation.Select(x => new LeegooScriptVersions
            {
                SYS_SCRIPTSKP_ID = importScriptId,
                CLASSIDENTIFIER = x.ClassIdentifier,
                CODE = x.SourceCode,
                COMMENTS = x.Comment,
                STATUS = x.Status,
                VERSION = x.Version,
                REFERENCEDASSEMBLIEs = x.ReferencedAssemblies
            }).ToList()
        };
    }

    private ScriptsImportEvaluationResult Scripts_EvaluateImportDataForScripts(
        ScriptDocumentationExportContainer exportedScripts)
    {
        // Exactly one script is expected; Single throws for none or several.
        var file = exportedScripts.Scripts.Single();
        var importFileId = file.ScriptFile.Id;
        var allScripts = LeegooBuilderService
            .SysScriptskp_GetAll()
            .ToList()!;
        var allScriptsWithKeys = allScripts.Select(x => new { x.SYS_SCRIPTSKP_ID, Value = x }).ToDictionary(x => x.SYS_SCRIPTSKP_ID, y => y.Value);
        var scriptsToImport = new List<LeegooScriptDefinition>();

        // Passing the script's own ID as file ID leaves only whether the script exists in the
        // database to decide the first check.
        scriptsToImport.Add(Script_EvaluateImportDataSubOperation(importFileId, file, allScriptsWithKeys));

        LoggerInterface.Debug("Script_EvaluateImportDataForScripts, scriptsToImport.Count: " + scriptsToImport.Count);

        // Each definition contributes only the last entry of its version list.
        return new ScriptsImportEvaluationResult
        {
            ScriptsToImport = scriptsToImport,
            VersionsWhichShouldBeExported = scriptsToImport.Where(x => x.SYS_SCRIPTSVERSIONS != null).Select(x => new KeyValuePair<Guid, LeegooScriptVersions>(x.SYS_SCRIPTSKP_ID, x.SYS_SCRIPTSVERSIONS.LastOrDefault()!)).ToList()
        };
    }

    private Guid GetProposalTemplateIdFromDatabaseByProposalId(Guid proposalId)
    {
        // A proposal without a template yields Guid.Empty, which Proposal_Import turns back into
        // null.
        return LeegooBuilderService.Proposal_Get(proposalId).CPQTEMPLATEID ?? Guid.Empty;
    }

    private Dictionary<Guid, Guid> PrivateMapScriptObjectsToElements(
        Entity context,
        bool isNewProposal,
        ExportedProposalInfo proposalInformation,
        List<LeegooScriptDefinition> scripts,
        List<LeegooScriptVersions> versions)
    {
        var elements = proposalInformation.Elements;
        var sysScriptskps = LeegooBuilderService
            .SysScriptskp_GetAll()
            .ToList();

        // Each element's archived script ID is recorded, Guid.Empty when it has none, before the
        // links are cleared; a repeated InternalElementID makes ToDictionary throw.
        var stammbaseSysScriptskps = elements
            .ToDictionary(x => x.InternalElementID, x => x.SYS_SCRIPTSKP_SCRIPTID?.SYS_SCRIPTSKP_ID ?? Guid.Empty);

        // The imported scripts are the ones the elements carry, read before the links are cleared.
        scripts.AddRange(elements
            .Select(x => x.SYS_SCRIPTSKP_SCRIPTID)
            .Where(x => x?.SYS_SCRIPTSVERSIONS?.Any() == true)
            .DistinctBy(x => x!.SYS_SCRIPTSKP_ID)
            .Select(x => Map.LbMapper.Map<LeegooScriptDefinition>(x)));

        // Clearing the links means the elements added later refer only to script rows chosen from
        // the database list, not to the archived script objects.
        elements.ForEach(x =>
        {
            x.SYS_SCRIPTSKP_SCRIPTID = null;
        });

        // Highest imported version per script; the definitions are distinct by ID, so the keys do
        // not repeat.
        var maxVersionById = scripts
            .ToDictionary(x => x.SYS_SCRIPTSKP_ID, y => y.SYS_SCRIPTSVERSIONS.Max(z => z.VERSION));

        // Scripts already in the database whose highest stored version is below the imported one
        // are queued: stored 2 and imported 4 queue version 4, which Proposal_Import then stores
        // as version 3.
        var idsToAdd = sysScriptskps
            .Where(x => (x.SYS_SCRIPTSVERSIONS?.Any() == true ? x.SYS_SCRIPTSVERSIONS.Max(y => y.VERSION) : 0)
                < maxVersionById.GetValueOrDefault(x.SYS_SCRIPTSKP_ID, 0))
            .Select(x => x.SYS_SCRIPTSKP_ID)
            .ToList();

        var newestVersions = scripts
            .Where(x => idsToAdd.Contains(x.SYS_SCRIPTSKP_ID))
            .Select(x => x.SYS_SCRIPTSVERSIONS.MaxBy(y => y.VERSION)!)
            .ToList();
        // Fresh version IDs keep the queued rows from reusing the archive's keys.
        newestVersions.ForEach(x => x.SYS_SCRIPTSVERSIONS_ID = Guid.NewGuid());
        versions.AddRange(newestVersions);

        // Scripts not yet in the database are added as new rows whose SYS_SCRIPTS_IDREF points to
        // their own ID; they are saved by the SaveChanges in
        // SaveCustomScriptsInToMapScriptsToElements.
        context.SYS_SCRIPTSKP.AddRange(scripts
            .Where(x => !sysScriptskps
                .Select(y => y.SYS_SCRIPTSKP_ID).Contains(x.SYS_SCRIPTSKP_ID))
                .Select(x => Map.LbMapper.Map<SYS_SCRIPTSKP>(x))
                .Select(x =>
                {
                    x.SYS_SCRIPTS_IDREF = x.SYS_SCRIPTSKP_ID;
                    return x;
                })
            .ToList());

        return stammbaseSysScriptskps;
    }

    private IEnumerable<SYS_SCRIPTSKP?> SaveCustomScriptsInToMapScriptsToElements(Entity entity, List<LeegooScriptDefinition> scriptsToAdd,
        List<SYS_SCRIPTSKP> scriptEntities)
    {
        // The result lists scripts not among the imported ones first and the imported ones after;
        // it holds the same rows as scriptEntities in that order.
        var scriptEntitiesToMapScriptsTo = scriptEntities
            .Where(x => scriptsToAdd.Select(y => y.SYS_SCRIPTSKP_ID).Contains(x.SYS_SCRIPTSKP_ID)).ToArray();

        scriptEntitiesToMapScriptsTo = scriptEntities
            .Where(x => !scriptsToAdd.Select(y => y.SYS_SCRIPTSKP_ID).Contains(x.SYS_SCRIPTSKP_ID))
            .Concat(scriptEntitiesToMapScriptsTo).ToArray();

        // All loaded script rows are marked modified, and SaveChanges also stores anything added
        // to the context earlier, such as the new script rows.
        entity.UpdateRange(scriptEntities);
        entity.SaveChanges();

        return scriptEntitiesToMapScriptsTo;
    }

    private void SaveScriptSourceCodeFromImportFile(
        Entity context,
        ProposalFileContainer data,
        List<SYS_SCRIPTSKP> scriptEntitiesToMapScriptsTo)
    {
        // Only the container entry with an empty ID and scenario version 0 carries shared script
        // data; from it, elements whose newest script version is in file storage with metadata
        // give a storage index.
        var importRequiredFileStorageEntries = data.DataSetPerScenarioByteArray
            .Where(x => x.Key == new ScenarioElementVariantScenarioVersion(Guid.Empty, 0))
            .SelectMany(x =>
                SerializeHelperService.DeserializeObject<ExportedScreeningResults>(x.Value)!
                .Elements
                .Where(y => y.SYS_SCRIPTSKP_SCRIPTID?.SYS_SCRIPTSKP_ID != null)
                .Select(z => new { z.SYS_SCRIPTSKP_SCRIPTID!.SYS_SCRIPTSVERSIONS!.MaxBy(a => a.VERSION)!.SYS_SCRIPTSKP.SYS_SCRIPTS_IDREF, z.SYS_SCRIPTSKP_SCRIPTID })
                .Where(y => y.SYS_SCRIPTSKP_SCRIPTID?.SYS_SCRIPTSVERSIONS?.Any(z => z.DATASTORAGE == (int)FileStorageType.FileStorage && z.DATASTORAGEMETADATA != null) == true)
                .Select(z => new FileStorageIndex(z.SYS_SCRIPTSKP_SCRIPTID!.SYS_SCRIPTSKP_ID, z.SYS_SCRIPTSKP_SCRIPTID.SYS_SCRIPTSVERSIONS!.MaxBy(a => a.VERSION)!.DATASTORAGEMETADATA)))
            .ToList();

        // File IDs are grouped per storage site for the save below.
        var storedFileStorageContent = importRequiredFileStorageEntries
            .GroupBy(x => x.SiteId)
            .ToDictionary(x => x.Key, y => y.Select(z => z.FileId).ToArray());

        // The same entries are read again for their script files, grouped by script file ID.
        var groupedData = data.DataSetPerScenarioByteArray
            .Where(x => x.Key == new ScenarioElementVariantScenarioVersion(Guid.Empty, 0))
            .OrderBy(x => x.Key.ScenarioVersion)
            .SelectMany(x => SerializeHelperService.DeserializeObject<ExportedScreeningResults>(x.Value)!.Scripts)
            .GroupBy(x => x.ScriptFile.Id)
            .ToDictionary(x => x.Key, x => x.ToList());

        foreach (var scriptEntity in scriptEntitiesToMapScriptsTo)
        {
            // A script row is handled only when its SYS_SCRIPTS_IDREF matches a script file in the
            // container.
            if (scriptEntity.SYS_SCRIPTS_IDREF is null
                || !groupedData.TryGetValue(scriptEntity.SYS_SCRIPTS_IDREF.Value, out var matchingObjects)) continue;

            foreach (var matchingObject in matchingObjects)
            {
                // Each matching file's versions are saved under the local script row's ID,
                // together with the storage index used to load file contents.
                SaveDatabaseContentFromExportFiles(context, new Dictionary<Guid, ScriptVersionInformation[]>() { { scriptEntity.SYS_SCRIPTSKP_ID, [.. matchingObject.VersionInformation] } },
                    storedFileStorageContent);
            }
        }

        // Pending changes are saved once after all matching scripts were processed.
        context.SaveChanges();
    }

    private void PrivateFillElementAndRelatedContent(IEnumerable<Element> elements,
        IEnumerable<LeegooLanguage> databaseLanguages, Guid proposalId, int scenarioVersion)
    {
        elements.ForEach(x =>
        {
            if (x.GridCell != null)
            {
                // Grid cells without a template cell are dropped first, so the loop below only
                // replaces template cells that were present.
                x.GridCell = x.GridCell.Where(x => x.TemplateGridCellNavigation != null).ToList();
            }

            // Each remaining cell gets a new template cell with a fresh CPQTABLECELLID, bound to
            // the given IDs and without column or row links.
            if (x.GridCell != null)
                foreach (var varGridCell in x.GridCell)
                    varGridCell.TemplateGridCellNavigation = new TemplateGridCell
                    {
                        SCENARIOVERSION = scenarioVersion,
                        PROJECTID = proposalId,
                        CPQTABLECELLID = Guid.NewGuid(),
                        INTERNALELEMENTID = x.InternalElementID,
                        TemplateGridColumn = null,
                        TemplateGridRow = null
                    };

            // Every non-null OLE object gets a new OleObject and site bound to the proposal, with
            // no paragraph.
            if (x.OLEObjects != null)
                foreach (var varOleObject in x.OLEObjects)
                    if (varOleObject != null)
                        varOleObject.OLEObjectIDNavigation = new OleObject
                        {
                            PROPOSALID = proposalId,
                            Paragraph = null,
                            SITENAVIGATION = new Sites()
                            {
                                ProposalId = proposalId
                            }
                        };

            // Variant elements with either of the two fixed IDs lose all hierarchy parent links.
            if (x.ObjectInteractionMode != null
                && x.ObjectInteractionMode == "Variant"
                && (x.InternalElementID == new Guid("00000000-0000-0000-0000-000000000002")
                    || x.InternalElementID == new Guid("00000000-0000-0000-0000-000000000001")))
            {
                x.HIERARCHYPARENTELEMENT = null;
                x.InverseHIERARCHYPARENTELEMENT = null;
#pragma warning disable CS0618 // Atrybut ":element.HIERARCHYPARENTELEMENTID" nie jest aktualny: "Replaced by HIERARCHYPARENTELEMENTREF"

                x.HIERARCHYPARENTELEMENTID = null;
#pragma warning restore CS0618
            }
        });
    }

    private void AddSysTools(Guid proposalId, int scenarioVersion, ExportedProposalInfo mappingFromBinaryToDto,
        Entity entity, List<SYS_SCRIPTSKP> scriptEntities)
    {
        // The template is looked up by the proposal's CPQTEMPLATEID.
        var varTemplate = entity.TEMPLATES.FirstOrDefault(x => x.TEMPLATEID == mappingFromBinaryToDto.ProposalEntity.CPQTEMPLATEID);
        // Tools are added when no template is found, when its FILESOURCE is not 0, or when
        // GENERATETEMPLATE is an empty array.
        if (varTemplate?.FILESOURCE != 0 || varTemplate?.GENERATETEMPLATE?.Length == 0)
            entity.SYS_TOOLS.AddRange(mappingFromBinaryToDto.SYSTOOLS.Select(x =>
            {
                x.PROPOSALID = proposalId;
                x.SCENARIOVERSION = scenarioVersion;
                // COMMANDPARAMETERS must hold the archived script ID as a GUID; it is replaced by
                // the local script whose SYS_SCRIPTS_IDREF equals it, or null when none does, and
                // two matches make SingleOrDefault throw.
                x.COMMANDPARAMETERS = scriptEntities.SingleOrDefault(y =>
                    y.SYS_SCRIPTS_IDREF.Equals(Guid.Parse(x.COMMANDPARAMETERS)))?.SYS_SCRIPTSKP_ID.ToString();
                // This sets the same value as above, since PrivateImportOldIdsIntoExportedProposal
                // already wrote scenarioVersion into the proposal entity.
                x.SCENARIOVERSION = mappingFromBinaryToDto.ProposalEntity.SCENARIOVERSION;
                return x;
            }));
    }

    private void AddSysTools(ExportedProjectInfo mappingFromBinaryToDto,
        Entity entity, List<SYS_SCRIPTSKP> scriptEntities)
    {
        // Same rule as the proposal overload, using the project's template.
        var varTemplate = entity.TEMPLATES.FirstOrDefault(x => x.TEMPLATEID == mappingFromBinaryToDto.ProjectEntity.CPQTEMPLATEID);
        if (varTemplate?.FILESOURCE != 0 || varTemplate?.GENERATETEMPLATE?.Length == 0)
            entity.SYS_TOOLS.AddRange(mappingFromBinaryToDto.SYSTOOLS.Select(x =>
            {
                // The project ID goes into PROPOSALID, and the scenario version comes from the
                // project entity.
                x.PROPOSALID = mappingFromBinaryToDto.ProjectEntity.PROJECTID;
                x.COMMANDPARAMETERS = scriptEntities.SingleOrDefault(y =>
                    y.SYS_SCRIPTS_IDREF.Equals(Guid.Parse(x.COMMANDPARAMETERS)))?.SYS_SCRIPTSKP_ID.ToString();
                x.SCENARIOVERSION = mappingFromBinaryToDto.ProjectEntity.SCENARIOVERSION;
                return x;
            }));
    }
}

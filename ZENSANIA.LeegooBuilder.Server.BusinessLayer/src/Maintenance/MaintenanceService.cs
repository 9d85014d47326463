/*
 * Runs server maintenance jobs: it clears temporary and old assembly cache folders, prepares and
 * recompiles custom scripts, invalidates scripts and dynamic entities, rebuilds the dynamic entity
 * assembly when the stored database structure hash requires it, and measures and defragments SQL
 * Server indexes. Each public method returns an OperationResult and hands details back through an
 * out parameter, timing itself with DateTime.Now. The index methods choose a provider per call: a
 * newly initialized SQL provider when the parameters carry a connection string, otherwise the
 * shared repository provider. SqlOptimizeAll chains GetIndexFragmentation into DefragIndexes, and
 * DefragIndexes calls GetIndexFragmentation again afterwards to measure what changed.
 */
using Autofac;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
// using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helper.Skins;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.MaintenanceServiceClasses;
// using ZENSANIA.LeegooBuilder.Common.CommonTypes.NLog;
// using ZENSANIA.LeegooBuilder.Common.CommonTypes.Settings.Classes;
using static ZENSANIA.LeegooBuilder.Common.CommonTypes.Settings.StaticData;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.DataAccessClasses.Query;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.CommonTypes.Entities;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient;
// ReSharper disable once RedundantUsingDirective
using ZENSANIA.LeegooBuilder.Server.Entities;
using Microsoft.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using ScriptingToolsAndUtilities;
// ReSharper disable once RedundantUsingDirective
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Maintenance
{
    /// <summary>
    /// Gets its dependencies through the constructor; the scripting service is the only field
    /// assigned after construction.
    /// </summary>
    public class MaintenanceService : IMaintenanceService
    {
        private readonly IComponentContext _componentContext;
        private readonly LeegooContextFactory _dbFactory;
        private readonly IDynamicEntitiesService _dynamicEntitiesService;
        /// <summary>
        /// Stays null until the ScriptingService property is first read.
        /// </summary>
        private IScriptingService _scriptingService;

        /// <summary>
        /// Resolves IScriptingService from the container on first access and stores it, so later
        /// accesses reuse that instance and construction does not require the scripting service to
        /// be resolvable.
        /// </summary>
        private IScriptingService ScriptingService =>
            _scriptingService ?? (_scriptingService = _componentContext.Resolve<IScriptingService>());

        public MaintenanceService(IComponentContext componentContext, IDynamicEntitiesService dynamicEntitiesService,
            LeegooContextFactory dbFactory)
        {
            _componentContext = componentContext;
            _dynamicEntitiesService = dynamicEntitiesService;
            _dbFactory = dbFactory;
        }

        /// <summary>
        /// Deletes the temporary assembly cache folder recursively, then, when no cache folder is
        /// configured, prunes stale cache folders. Any exception becomes a failed OperationResult,
        /// and deletions that finished before it are not undone.
        /// </summary>
        public OperationResult CleanUpTempFolders()
        {
            var localAssemblyCacheTempFolder = SpecialFolderHelper.LocalAssemblyCacheTempFolder;
            try
            {
                if (Directory.Exists(localAssemblyCacheTempFolder))
                {
                    Directory.Delete(localAssemblyCacheTempFolder, true);
                }

                // Stale folders are pruned only when AppSettings.LocalAssemblyCacheFolder is null
                // or empty.
                if (string.IsNullOrEmpty(AppSettings.LocalAssemblyCacheFolder))
                {
                    // Goes two levels above the base folder: for a base folder X\A\B the parent is
                    // X\A and cacheFolder is X, whose subfolders, A among them, are then checked.
                    var cacheFolder =
                        Directory.GetParent(Directory.GetParent(SpecialFolderHelper.LocalAssemblyCacheBaseFolder)
                            .FullName)?.FullName;
                    if (cacheFolder != null)
                    {
                        var folders = new List<DirectoryInfo>();
                        Directory.GetDirectories(cacheFolder).ForEach(item => folders.Add(new DirectoryInfo(item)));
                        // The cutoff is recomputed for each folder as three months before now in
                        // UTC, so a folder last accessed three months and one day ago is deleted
                        // with all of its contents. One failed delete throws, stops the loop and
                        // is reported by the catch below.
                        folders.Where(item => item.LastAccessTimeUtc < DateTime.UtcNow.AddMonths(-3)).ForEach(item => item.Delete(true));
                    }
                }
            }
            catch (Exception exception)
            {
                return new OperationResult(exception);
            }

            return new OperationResult();
        }

        /// <summary>
        /// Collects scripts by category, by id and by name, compiles them in one batch, and sorts
        /// each script into the successful or failed list by its compile result. The out results
        /// are assigned on every path, including the exception path.
        /// </summary>
        public OperationResult EnsureScriptsAreReadyToUse(EnsureScriptsAreReadyToUseParameters parameters,
            out EnsureScriptsAreReadyToUseResults results)
        {
            var startTime = DateTime.Now;
            var resultParameters = new EnsureScriptsAreReadyToUseResults();
            try
            {
                // Imports are registered before the cache is initialized and before anything is
                // compiled.
                ScriptingImportsHelper.AddImports();
                ScriptingService.InitializeScriptCache(); // Wir könnten die Scripts auch auf diese Art holen, mit dem Unterschied dass wir sie nicht weiter unten noch einmal aufrufen müssen. Was produktiver ist kann ich noch nicht sagen, weil wir dann die Granularität verlieren und alle Scripts kompilieren müssen.

                var scriptsToEnsure = new List<CustomScriptDto>();
                // A null ScriptTypes, ScriptIds or ScriptNames list is skipped through the
                // null-conditional call; category results are added without a duplicate check.
                parameters.ScriptTypes?.ForEach(scriptType =>
                {
                    scriptsToEnsure.AddRange(ScriptingService.LoadScriptsByCategory(scriptType));
                });
                parameters.ScriptIds?.ForEach(scriptId =>
                {
                    var script = ScriptingService.LoadScript(scriptId);
                    // A script that was not found (null) is ignored, and a script whose PrimaryKey
                    // is already in the list, whether added by category or by an earlier id, is
                    // not added a second time.
                    if (script != null && scriptsToEnsure.All(x => x.PrimaryKey != script.PrimaryKey))
                        scriptsToEnsure.Add(script);
                });
                parameters.ScriptNames?.ForEach(scriptName =>
                {
                    var script = ScriptingService.LoadScriptByName(scriptName);
                    if (script != null && scriptsToEnsure.All(x => x.PrimaryKey != script.PrimaryKey))
                        scriptsToEnsure.Add(script);
                });

                ScriptingService.CompileScripts(scriptsToEnsure, out var comileResults); // Hier werden die Scripts also insgesamt kommpiliert. Selbst wenn wir das Laden in Betrachht ziehen, macht es ggf. keinen Unterschied, ob wir alle Skripts nochmal entladen.

                // Each compile result is matched back to its script by ScriptVersionId; if there
                // is no match, null is added to the list. When comileResults is null both lists
                // stay empty and the method reports success with 0 scripts compiled.
                comileResults?.ForEach(x =>
                {
                    var script = scriptsToEnsure.FirstOrDefault(y => y.ScriptVersionId == x.ScriptVersionId);
                    if (x.Successful) resultParameters.SuccessfullyPreparedScripts.Add(script);
                    else resultParameters.ScriptsWithErrors.Add(script);
                });
                resultParameters.ProcessingTime = (DateTime.Now - startTime).TotalMilliseconds;
                results = resultParameters;
                // Example: 3 successes and 1 failure give "3 scripts compiled, 1 scripts with
                // errors", with the failed script names joined by commas as details; a null entry
                // contributes an empty name.
                return resultParameters.ScriptsWithErrors.Count == 0
                    ? new OperationResult(true, $"{resultParameters.SuccessfullyPreparedScripts.Count} scripts compiled")
                    : new OperationResult(false,
                        $"{resultParameters.SuccessfullyPreparedScripts.Count} scripts compiled, {resultParameters.ScriptsWithErrors.Count} scripts with errors",
                        string.Join(", ", resultParameters.ScriptsWithErrors.Select(x => x?.Name)));
            }
            catch (Exception exception)
            {
                // Returns whatever was collected before the exception, wrapped with an Error built
                // from it.
                results = resultParameters;
                return new Error(exception);
            }
        }

        /// <summary>
        /// Invalidates dynamic entities first and scripts second. It returns the first failing
        /// result unchanged, so scripts are not invalidated when entity invalidation fails.
        /// </summary>
        public OperationResult InvalidateAllScripts()
        {
            var resultDynamicEntities = _dynamicEntitiesService.Invalidate();
            if (!resultDynamicEntities.Successful) return resultDynamicEntities;

            var resultCustomScripts = ScriptingService.InvalidateAllScripts();
            if (!resultCustomScripts.Successful) return resultCustomScripts;

            return new OperationResult();
        }

        /// <summary>
        /// Recompiles every script of the requested types. There is no try/catch, so exceptions
        /// reach the caller, and ScriptTypes must not be null because it is dereferenced directly.
        /// </summary>
        public OperationResult ReCompileScripts(ReCompileScriptsParameters parameters, out ReCompileScriptsResults results)
        {
            var startTime = DateTime.Now;
            results = new ReCompileScriptsResults();
            ScriptingImportsHelper.AddImports();

            var scriptsToCompile = new List<CustomScriptInfo>();
            parameters.ScriptTypes.ForEach(scriptType =>
            {
                scriptsToCompile.AddRange(ScriptingService.LoadScriptList(scriptType));
            });

            // The ScriptId values from the script lists are passed to LoadScriptsByVersionIds, and
            // later compile results are matched back through the same ScriptId.
            var loadedScripts = ScriptingService.LoadScriptsByVersionIds(scriptsToCompile.Select(x => x.ScriptId).ToList());
            ScriptingService.CompileScripts(loadedScripts, out var compileResults, null, true);

            var failedScripts = compileResults?.Where(x => !x.Successful).ToList();
            // Example: 10 loaded scripts and 2 failures give 8. When compileResults is null,
            // failedScripts is null, the subtraction yields null, and the count falls back to 0.
            results.NumberOfRecompiledScripts = (loadedScripts.Count - failedScripts?.Count) ?? 0;
            results.NumberOfScriptsWithErrors = failedScripts?.Count ?? 0;
            results.ProcessingTime = (DateTime.Now - startTime).TotalMilliseconds;

            //wir müssen herausfinden, welche Skripten fehlerhaft sind und wir benötigen die ScriptName dafür. Die Intention ist gemeinsam mit anderoen
            // Ergebnissen zu informieren, welche Skripten unseren Check nicht bestanden haben.
            var scriptsWithErrorsNames = new StringBuilder();
            failedScripts?.ForEach(script =>
            {
                // Each failed result is mapped back to its list entry through ScriptVersionId
                // equal to ScriptId; the line labelled ScriptId prints that entry's ScriptGroupId.
                var scriptInfo = scriptsToCompile.FirstOrDefault(x => x.ScriptId == script.ScriptVersionId);
                scriptsWithErrorsNames.AppendLine($"ScriptId: {scriptInfo?.ScriptGroupId}, ScriptName: {scriptInfo?.Name}");
            });
            // On failure, the message carries the counts and the time, and the details hold one
            // line per failed script.
            return failedScripts?.Count > 0
                ? new OperationResult(false,
                    $"{results.NumberOfRecompiledScripts} scripts compiled in {results.ProcessingTime} ms, {failedScripts.Count} scripts with errors:\n",
                    scriptsWithErrorsNames.ToString())
                : new OperationResult(true, $"{results.NumberOfRecompiledScripts} scripts compiled in {results.ProcessingTime} ms");

        }

        /// <summary>
        /// Reads the stored structure hash from the SYS_LOG row whose EVENT matches the term
        /// supplied by the dynamic entities service, using "n/a" when there is no row or DATA_1 is
        /// null. It then lets UpdateIfNeccessary decide whether to rebuild. It always returns a
        /// successful OperationResult; exceptions propagate.
        /// </summary>
        public OperationResult ReCreateDynamicEntities(ReCreateDynamicEntitiesParameters parameters, out ReCreateDynamicEntitiesResults results)
        {
            var startTime = DateTime.Now;
            results = new ReCreateDynamicEntitiesResults();
            var eventTerm = _dynamicEntitiesService.GetDbStructureHashCodeTerm();
            using (var db = _dbFactory.Create())
            {
                var dbStructureHashCode = db.SYS_LOG.FirstOrDefault(item => item.EVENT.Equals(eventTerm))?.DATA_1 ??
                                          "n/a";
                // The boolean return value says whether a new assembly was compiled, and it is
                // reported as AssemblyHasBeenRecompiled.
                var result = _dynamicEntitiesService.UpdateIfNeccessary(dbStructureHashCode, out var newAssembly, true);
                results.DynamicEntitiesAssembly = newAssembly;
                results.AssemblyHasBeenRecompiled = result;
            }

            results.ProcessingTime = (DateTime.Now - startTime).TotalMilliseconds;
            return new OperationResult();
        }

        /// <summary>
        /// Issues one ALTER INDEX statement for each given index, then measures fragmentation again
        /// and reports old against new values for each processed index. Only SqlException is
        /// caught; in that case results is null.
        /// </summary>
        public OperationResult DefragIndexes(DefragIndexesParameters parameters, out DefragIndexesResults results)
        {
            var startTime = DateTime.Now;
            LeegooBuilderProvider usedProvider = GetProvider(parameters);

            var reorgCount = 0;
            var rebuildCount = 0;

            var processedIndexes = new List<IndexDefragmentationDetails>();
            try
            {
                parameters.IndexFragmentationItems?.ForEach(item =>
                {
                    var subStartTime = DateTime.Now;

                    // In Auto mode the measured percentage chooses the action, for example 3 gives
                    // NoDefrag, 12 gives Reorganize and 45 gives Rebuild. Any other mode is
                    // applied to every item.
                    var mode = parameters.DefragMode == DefragMode.Auto
                        ? item.Fragmentation switch
                        {
                            < 5 => DefragMode.NoDefrag,
                            < 30 => DefragMode.Reorganize,
                            > 30 => DefragMode.Rebuild,
                            _ => DefragMode.NoDefrag
                        }
                        : parameters.DefragMode;
                    // This return leaves only the lambda, so the index is skipped and is neither
                    // counted nor reported.
                    if (mode == DefragMode.NoDefrag) return;

                    if (mode == DefragMode.Reorganize)
                        reorgCount++;
                    else
                        rebuildCount++;

                    // Index, schema and table names are bracket-quoted. A mode other than
                    // Reorganize or Rebuild throws ArgumentException, which the SqlException
                    // handler does not catch.
                    var command = mode switch
                                      {
                                          DefragMode.Reorganize => $"alter index {QuoteIdentifier(item.IndexName)} on {QuoteIdentifier(item.SchemaName)}.{QuoteIdentifier(item.TableName)} reorganize",
                                          DefragMode.Rebuild => $"alter index {QuoteIdentifier(item.IndexName)} on {QuoteIdentifier(item.SchemaName)}.{QuoteIdentifier(item.TableName)} rebuild",
                                          _ => throw new ArgumentException($"Unknown DefragMode '{parameters?.DefragMode}'")
                                      };

                    // Each index is altered with its own statement, so indexes handled before a
                    // failing one stay defragmented even though the method then returns a failure.
                    usedProvider.ExecuteNonQuery(CommandType.Text, command);
                    var processingTime = (DateTime.Now - subStartTime).TotalMilliseconds;
                    processedIndexes.Add(new IndexDefragmentationDetails
                    {
                        TableName = item.TableName,
                        SchemaName = item.SchemaName,
                        IndexName = item.IndexName,
                        DefragMode = mode,
                        ProcessingTime = processingTime
                    });
                });

                var defragmentationDetails = new List<IndexDeFragmentationReport>();

                // Only the connection string is copied, so the second measurement uses the same
                // provider choice as the defragmentation.
                GetIndexFragmentationParameters getIndexFragmentationParameters = new GetIndexFragmentationParameters { ConnectionString = parameters.ConnectionString };
                // The returned OperationResult is ignored; only the out value is used.
                GetIndexFragmentation(getIndexFragmentationParameters, out var newIndexFramentation);
                processedIndexes.ForEach(
                    item =>
                    {
                        // Old and new measurements are matched to processed indexes by the table,
                        // schema and index name together.
                        var oldItem = parameters.IndexFragmentationItems.FirstOrDefault(x =>
                                                                       x.TableName == item.TableName &&
                                                                       x.SchemaName == item.SchemaName &&
                                                                       x.IndexName == item.IndexName);
                        // If the second measurement failed, the out value is null, no new entry
                        // is found and the index is left out of the report.
                        var newItem = newIndexFramentation?.IndexFragmentaton.FirstOrDefault(x =>
                                                                       x.TableName == item.TableName &&
                                                                       x.SchemaName == item.SchemaName &&
                                                                       x.IndexName == item.IndexName);
                        // Only indexes found in both measurements get a report entry.
                        if (oldItem != null && newItem != null)
                            defragmentationDetails.Add(new IndexDeFragmentationReport
                            {
                                ProcessingTime = item.ProcessingTime,
                                TableName = item.TableName,
                                SchemaName = item.SchemaName,
                                IndexName = item.IndexName,
                                DefragMode = item.DefragMode,
                                OldFragmentation = oldItem.Fragmentation,
                                NewFragmentation = newItem.Fragmentation
                            });
                    });

                var processingTime = (DateTime.Now - startTime).TotalMilliseconds;
                results = new DefragIndexesResults
                {
                    ProcessingTime = processingTime,
                    NumberOfReorganizedIndexes = reorgCount,
                    NumberOfRebuiltIndexes = rebuildCount,
                    DefragmentationDetails = defragmentationDetails
                };
                return new OperationResult();
            }
            catch (SqlException e)
            {
                results = null;
                return new OperationResult(e);
            }
        }

        /// <summary>
        /// Lists the fragmentation of every index in the current database from
        /// sys.dm_db_index_physical_stats joined to sys.indexes. Only SqlException is caught, and
        /// then results is null.
        /// </summary>
        public OperationResult GetIndexFragmentation(GetIndexFragmentationParameters parameters, out GetIndexFragmentationResults results)
        {
            var indexAnalysisResult = new GetIndexFragmentationResults();
            string query =
                "    SELECT OBJECT_NAME(ind.OBJECT_ID) AS TableName,  \r\n"
                + "    SCHEMA_NAME(tab.schema_id) As SchemaName,\r\n"
                + "    ind.name AS IndexName, indexstats.index_type_desc AS IndexType, \r\n"
                + "    indexstats.avg_fragmentation_in_percent \r\n"
                + "    FROM sys.dm_db_index_physical_stats(DB_ID(), NULL, NULL, NULL, NULL) indexstats \r\n"
                + "    INNER JOIN sys.indexes ind \r\n"
                + "    ON ind.object_id = indexstats.object_id \r\n"
                + "    AND ind.index_id = indexstats.index_id \r\n"
                + "    LEFT JOIN sys.tables tab \r\n"
                + "    ON ind.object_id = tab.object_id \r\n"
                + "    ORDER BY TableName, IndexName      ";

            try
            {
                var startTime = DateTime.Now;
                LeegooBuilderProvider usedProvider = GetProvider(parameters);
                using (var reader = usedProvider?.ExecuteReader(CommandType.Text, query))
                {
                    // Columns are read by ordinal (0 table, 1 schema, 2 index, 4 fragmentation),
                    // so reordering the SELECT list breaks this reader.
                    while (reader.Read())
                    {
                        // account for index statistics on tables with no indexes
                        string indexName = reader.IsDBNull(2) ? string.Empty : reader.GetString(2);
                        // Rows with a null or empty index name are dropped, so they never reach
                        // DefragIndexes.
                        if (!String.IsNullOrEmpty(indexName))
                        {
                            var item = new IndexFragmentation
                            {
                                TableName = reader.GetString(0),
                                SchemaName = reader.GetString(1),
                                IndexName = indexName,
                                Fragmentation = reader.GetDouble(4)
                            };
                            indexAnalysisResult.IndexFragmentaton.Add(item);
                        }
                    }
                }

                var processingTime = (DateTime.Now - startTime).TotalMilliseconds;
                indexAnalysisResult.ProcessingTime = processingTime;
                results = indexAnalysisResult;
                return new OperationResult();
            }
            catch (SqlException e)
            {
                results = null;
                return new OperationResult(e);
            }
        }

        public OperationResult SqlOptimizeAll(OptimizeAllParameters parameters, out OptimizeAllResults results)
        {
            var startTime = DateTime.Now;
            results = new OptimizeAllResults();
            GetIndexFragmentationParameters getIndexFragmentationParameters = new GetIndexFragmentationParameters { ConnectionString = parameters.ConnectionString };
            // When analysis fails, defragmentation is skipped and the analysis failure is returned.
            // Every named index is rebuilt regardless of how fragmented it is, and the defrag
            // result is returned.
            var operationResult = GetIndexFragmentation(getIndexFragmentationParameters, out var indexAnalysisResult);
            if (operationResult.Successful)
            {
                // The analysis is kept in the results even if the following defragmentation fails.
                results.GetIndexFragmentationResults = indexAnalysisResult;
                var defragIndexesParameters = new DefragIndexesParameters
                {
                    ConnectionString = parameters.ConnectionString,
                    IndexFragmentationItems = indexAnalysisResult.IndexFragmentaton,
                    DefragMode = DefragMode.Rebuild
                };
                // operationResult is replaced with the defragmentation outcome, so a successful
                // analysis followed by a failed defragmentation returns that failure.
                operationResult = DefragIndexes(defragIndexesParameters, out var indexDefragmentationResult);
                results.DefragIndexesResults = indexDefragmentationResult;
            }
            // The total time is set on both paths, including the failure path where analysis
            // failed.
            var processingTime = (DateTime.Now - startTime).TotalMilliseconds;
            results.ProcessingTime = processingTime;
            return operationResult;
        }

        /// <summary>
        /// Wraps a name in brackets and doubles every closing bracket inside it: "a]b" becomes
        /// "[a]]b]", and null becomes "[]".
        /// </summary>
        private static string QuoteIdentifier(string name) => $"[{name?.Replace("]", "]]")}]";

        /// <summary>
        /// Builds and initializes a new SqlLeegooBuilderProvider on each call when the parameters
        /// carry a connection string; otherwise returns the shared DataRepository.Provider.
        /// </summary>
        LeegooBuilderProvider GetProvider(MaintenanceInputParameterBase parameters)
        {
            if (parameters.ConnectionString != null)
            {
                var provider = new SqlLeegooBuilderProvider();
                var name = "SqlLeegooBuilderProvider";
                var config = new System.Collections.Specialized.NameValueCollection();
                // 2 * 60 * 60 is 7200 seconds, so long index rebuilds do not hit the default
                // command timeout.
                int commandTimeoutInSeconds = 2 * 60 * 60; // 2h
                config.Add("description", "LeegooBuilder Sql provider for DirectDBAccess");
                config.Add("applicationName", "DirectDBAccess");
                config.Add("defaultCommandTimeout", commandTimeoutInSeconds.ToString());
                // A fresh GUID from the core utils repository is passed as the database GUID
                // initialization value.
                config.Add("databaseGuidInitialization", DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid().ToString());
                config.Add("connectionStringName", "SqlLeegooBuilderConnectionString");
                config.Add("providerInvariantName", "Microsoft.Data.SqlClient");
                provider.Initialize(name, config);
                return provider;
            }
            return DataRepository.Provider;
        }
    }
}

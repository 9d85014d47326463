/*
 * Builds, caches and loads a runtime-compiled assembly of entity classes that mirror the database
 * tables. Initialize reads the table, column, key and index metadata, hashes it together with the
 * generated source and Version, and compares that hash with the one saved in SYS_LOG. If they
 * differ, it compiles new source into DynamicEntities_<hash>.dll. Otherwise it loads the cached
 * file. The loaded assembly, its DynamicEntity type and an instance of that type are mirrored into
 * the caching service's global data, so other service objects resolve the same values through the
 * property getters. Callers go through EnsureAssemblyIsReadyToUse or IsAssemblyIsReadyToUse before
 * use, and Invalidate deletes the files and resets the flags so the next use rebuilds.
 */
using Autofac;
using ZENSANIA.BasicHelpers.Extensions;
using ZENSANIA.BasicHelpers.Helpers;
using ZENSANIA.DataTransfer.DTO.Common;
using OperationResult = ZENSANIA.DataTransfer.DTO.Common.OperationResult;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.MaintenanceServiceClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.TravelMode;
using static ZENSANIA.LeegooBuilder.Common.CommonTypes.Settings.StaticData;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Parameters;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.TravelMode;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient;
using ZENSANIA.LeegooBuilder.Server.Entities;
using Microsoft.EntityFrameworkCore;
using NLog;
using ScriptingToolsAndUtilities;
using ScriptingToolsAndUtilities.Models.CompilerMessages;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using static Microsoft.EntityFrameworkCore.RelationalDatabaseFacadeExtensions;
using static System.ArgumentOutOfRangeException;
using FileHelper = ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper.FileHelper;
using Proposal = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.Proposal;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DynamicEntities
{
    /// <summary>
    /// Each state property pairs a local field with a global cache entry: a getter reads the cache
    /// only while its field is null or default, and a setter writes both, so a fresh service object
    /// can pick up the assembly and instance that another one produced.
    /// </summary>
    [IsScriptRelevant]
    public class DynamicEntitiesService : IDynamicEntitiesService
    {
        /// <summary>
        /// Only sets flags and the logger; no database work happens here, and every dependency is
        /// resolved lazily through the component context the first time its property is read.
        /// </summary>
        public DynamicEntitiesService(IComponentContext componentContext)
        {
            // Starting as uninitialized is what lets the first Initialize call do its work;
            // Invalidate sets it back to true to force a rebuild.
            _uninitialized = true;
            ErrorCreatingDynamicEntities = false;
            WasJustRecreated = false;


            DynamicEntitiesLogger = new DynamicEntitiesLogger();
            // The setter ignores null and leaves the cache alone, so this only clears the local
            // field and a cached instance stays visible through the getter.
            DynamicEntityInstance = null;
            _componentContext = componentContext;
            AddLog(
                DynamicEntitiesLogEvent.Initialization,
                "DynamicEntitesService created");
        }

        /// <summary>
        /// Use this, if you want to create an instance of the dynamic entities, but really only if we are reasonable sure that it will be created correctly! Or wt just skip it. ;)
        /// </summary>
        /// <param name="skipRecompile"> True returns NULL if the dynamic assembly needs to be recompiled. Otherwise the regular process initializes a new dynamic entity instance. </param>
        /// <returns> </returns>
        public object EnsureInstanceIsCreated(bool skipRecompile)
        {
            // The getter falls back to the global cache, so an instance created by another service
            // object counts as present and nothing is rebuilt.
            if (DynamicEntityInstance == null)
            {
                // Only the file named after the freshly computed hash is tried, and a missing file
                // leaves the instance null. Computing that hash generates source, and
                // GenerateSource calls Initialize while the service is still uninitialized and not
                // initializing, so this branch can still read the database.
                if (skipRecompile)
                    CreateDynamicEntityInstance(GetUsedDynamicEntityAssemblyLocation());
                else
                    Initialize();
            }

            return DynamicEntityInstance;
        }



        /// <summary>
        /// Runs at most once per uninitialized state: it reads the structure, lets
        /// UpdateIfNeccessary decide whether to compile, and otherwise loads the cached file. If
        /// that load fails, it forces a compile.
        /// </summary>
        private void Initialize()
        {
            lock (_lockInitialize)
            {
                // A second thread that waited on the lock returns here once the first one has
                // finished, because the finally block has already cleared the flag.
                if (!_uninitialized)
                    return;
                // The lock is reentrant on the same thread, so without this flag the
                // GenerateSource call reached through UpdateIfNeccessary and HashCode would
                // re-enter Initialize while _uninitialized is still true and recurse.
                _initializing = true;

                try
                {
                    var initializeStartTime = DateTime.UtcNow;
                    AddLog(DynamicEntitiesLogEvent.Initialization, "InitializingDynamicEntities...");
                    var provider = GetProvider();
                    AddLog(DynamicEntitiesLogEvent.Initialization, nameof(GetProvider) + "()");
                    // The setter also stores the reader in the global cache, where
                    // UpdateFromDatabase and the re-read option of UpdateIfNeccessary find it
                    // later.
                    DataStructureReader = new SqlDataStructureReader(null, provider);
                    AddLog(DynamicEntitiesLogEvent.ReadStructureInfo, "GetDataStructure()");
                    CurrentDataStructureInfo = DataStructureReader.GetDataStructureInfoForDynamicEntities();
                    AddLog(DynamicEntitiesLogEvent.ReadStructureInfo, "GetDataStructore() done",
                        $"Tables: {CurrentDataStructureInfo.Tables.Count}");
                    // Writes one log entry per table, column, primary key, index and foreign key,
                    // so the log records exactly which structure the hash was built from.
                    CurrentDataStructureInfo.Tables.ForEach(table =>
                    {
                        AddLog(DynamicEntitiesLogEvent.ReadStructureInfo, $"Table: {table.Name}", $"Columns: {table.Columns}");
                        table.Columns.ForEach(column =>
                        {
                            AddLog(DynamicEntitiesLogEvent.ReadStructureInfo, $"Column: {table.Name}.{column.Name}", $"DataType: {column.DataType}", $"IsNullable: {column.IsNullable}", $"Default: {column.Default}", $"CharacterMaximumLength: {column.CharacterMaximumLength}");
                        });
                        table.PrimaryKeys.ForEach(pk => { AddLog(DynamicEntitiesLogEvent.ReadStructureInfo, $"PrimaryKey: {pk.Name}"); });
                        table.Indexes.ForEach(index => { AddLog(DynamicEntitiesLogEvent.ReadStructureInfo, $"Index: {index.Name}", $"Columns: {string.Join(",", index.Keys)}"); });
                        table.ForeignKeys.ForEach(fk => { AddLog(DynamicEntitiesLogEvent.ReadStructureInfo, $"ForeignKey: {fk.Name}", "Column: " + string.Join(",", fk.Column)); });
                    });
                    var wasCompiled = false;
                    using (var cx = new Entity())
                    {
                        // The saved hash lives in the SYS_LOG row whose EVENT equals the key in
                        // _dbStructureHashCode. Without such a row, "n/a" is used, which never
                        // matches a 32-character MD5 hex string and so forces a compile.
                        var latestHashCode = cx.SYS_LOG.FirstOrDefault(item => item.EVENT == _dbStructureHashCode)?.DATA_1 ?? "n/a";
                        AddLog(DynamicEntitiesLogEvent.Check, "GetLatestHashCode()", "HashCode: " + latestHashCode);
                        var assemblyLocation = GetLatestDynamicEntityAssemblyLocation(latestHashCode);
                        // Even when the database still holds a hash, a deleted file must not be
                        // reused. "-1" never equals a computed hash, so UpdateIfNeccessary
                        // recompiles.
                        if (!File.Exists(assemblyLocation))
                        {
                            latestHashCode = "-1";
                            AddLog(DynamicEntitiesLogEvent.Check, "CheckExistanceOfAssembly() -> not existing", $"FileName: {assemblyLocation}");
                        }
                        else
                        {
                            AddLog(DynamicEntitiesLogEvent.Check, "CheckExistanceOfAssembly() -> existing", $"FileName: {assemblyLocation}");
                        }

                        AddLog(DynamicEntitiesLogEvent.Check, nameof(UpdateIfNeccessary) + "()");
                        Assembly newAssembly;
                        // Returns true only when it compiled. In that case it has already created
                        // the instance and saved the new hash, so the load below is skipped.
                        wasCompiled = UpdateIfNeccessary(latestHashCode, out newAssembly);
                        AddLog(DynamicEntitiesLogEvent.Check, $"{nameof(UpdateIfNeccessary)}() done", $"wasCompiled: {wasCompiled}");

                        // Hashes matched, so assemblyLocation, built from the saved hash, names
                        // the file of the current structure and can be loaded as is.
                        if (!wasCompiled)
                        {
                            AddLog(DynamicEntitiesLogEvent.CreateInstance, "CreateDynamicEntityInstance()");
                            var success = CreateDynamicEntityInstance(assemblyLocation);
                            AddLog(DynamicEntitiesLogEvent.CreateInstance, "CreateDynamicEntityInstance() done", $"success: {success}");
                            if (success)
                            {
                                cx.Database.SetCommandTimeout(DataRepository.Provider.DefaultCommandTimeout);
                            }
                            else
                            {
                                // The file exists but could not be loaded or activated, so "-1"
                                // forces a compile regardless of the hash comparison.
                                AddLog(DynamicEntitiesLogEvent.CreateInstance, "CreateDynamicEntityInstance() failed, forcing recompile");
                                wasCompiled = UpdateIfNeccessary("-1", out newAssembly);
                                if (!wasCompiled || DynamicEntityInstance == null)
                                {
                                    // Here failure only sets the flag and does not throw, whereas
                                    // compile errors and prerequisite violations inside
                                    // UpdateIfNeccessary do throw.
                                    ErrorCreatingDynamicEntities = true;
                                }
                            }
                        }
                    }

                    AddLog(DynamicEntitiesLogEvent.Initialization, "DynamicEntities successfully initialized");

                    // Duration is the elapsed wall time in whole milliseconds since the start of
                    // this run. For example, a start at 10:00:00.000 and an end at 10:00:01.250
                    // record 1250.
                    var recordTelemetryParameters = new RecordTelemetryParameters(
                        context: TelemetryContext.BackEnd,
                        shortName: "DynamicEntitiesInitialization",
                        description: wasCompiled ? "compiled new assembly" : "reused existing assembly",
                        duration: (int)(DateTime.UtcNow - initializeStartTime).TotalMilliseconds);

                    // Blocks the calling thread, which still holds the initialize lock, until the
                    // telemetry call finishes.
                    SynchronousAsyncRunner.Run(async () => await TelemetryService.RecordTelemetryAsync(recordTelemetryParameters));
                }
                finally
                {
                    // Runs on exceptions too, for example one thrown by CheckPrerequisits or on
                    // compile errors, so the service counts as initialized and later calls do not
                    // retry until Invalidate sets _uninitialized back to true.
                    _initializing = false;
                    _uninitialized = false;
                }
            }
        }

        /// <summary>
        /// Refreshes only the cached structure, using the reader stored by Initialize or found in
        /// the cache. No hash is compared and nothing is recompiled.
        /// </summary>
        public void UpdateFromDatabase()
        {
            CurrentDataStructureInfo = DataStructureReader.GetDataStructureInfoForDynamicEntities();
        }

        /// <summary>
        /// Checks only tables whose names start with "Z" in any case, collects every naming problem
        /// first, and then throws once. For example, a table "Zmaß" with a column "1st value"
        /// yields a forbidden-character entry, a blank entry and a starts-with-digit entry.
        /// </summary>
        private void CheckPrerequisits()
        {
            var irregularities = new DynamicEntityIrregularities();
            var zTables = CurrentDataStructureInfo.Tables.Where(table => table.Name.StartsWith("Z", StringComparison.InvariantCultureIgnoreCase)).ToList();
            if (!zTables.Any())
            {
                // With no Z tables there is nothing to validate and no exception can occur.
                return;
            }

            char[] forbiddenCharacters = new[] { 'ä', 'ö', 'ü', 'ß', '?' };

            // Tables without any primary key are recorded by name as well.
            irregularities.NoPrimaryKeys = zTables.Where(table => !table.PrimaryKeys.Any()).Select(item => item.Name).ToList();
            zTables.ForEach(table =>
            {
                if (table.Name.ContainsAny(forbiddenCharacters))
                    irregularities.TableNameWithForbiddenCharacter.Add(table.Name);
                if (table.Name.Contains(" "))
                    irregularities.TableNameWithBlank.Add(table.Name);
                if (table.Name[0].IsDigit())
                    irregularities.TableNameStartsWithDigit.Add(table.Name);
                table.Columns.ForEach(column =>
                {
                    if (column.Name.ContainsAny(forbiddenCharacters))
                        irregularities.FieldNameWithForbiddenCharacter.Add(table.Name + "." + column.Name);
                    if (column.Name.Contains(" "))
                        irregularities.FieldNameWithBlank.Add(table.Name + "." + column.Name);
                    if (column.Name[0].IsDigit())
                        irregularities.FieldNameStartsWithDigit.Add(table.Name + "." + column.Name);
                });
            });


            // The exception text comes from the irregularities object, so one failure reports all
            // the problems found. The error flag is set first so callers can see the failure
            // without catching.
            if (irregularities.Any())
            {
                ErrorCreatingDynamicEntities = true;
                throw new Exception(irregularities.ToString());
            }
        }

        /// <summary>
        /// Produces the C# source for all tables in the current structure. UpdateIfNeccessary
        /// compiles it, and HashCode also hashes it, so a change in the generator's output changes
        /// the hash even when the tables stay the same.
        /// </summary>
        private string GenerateSource()
        {
            // While Initialize is running, the structure is already loaded, and calling Initialize
            // again would recurse on the same thread.
            if (_uninitialized && !_initializing)
            {
                Initialize();
            }

            AddLog(DynamicEntitiesLogEvent.GenerateSource, nameof(GenerateSource) + "()");

            var generator = new ClassGenerator(CurrentDataStructureInfo, ComplementTableService);
            // The entries are handed to the generator as written, and they include a static import
            // and an alias as well as plain namespaces.
            var namespaces = new List<string>()
            {
                "System",
                "System.CodeDom.Compiler",
                "System.Collections.Generic",
                "System.ComponentModel",
                "System.ComponentModel.DataAnnotations",
                "System.Data",
                "System.Data.Common",
                "System.Linq",
                "System.Linq.Expressions",
                "static System.Linq.Queryable",
                "System.Runtime.Serialization",
                "System.Text",
                "System.Threading",
                "System.Threading.Tasks",
                "System.Reflection",
                "ZENSANIA.LeegooBuilder.Common.DataTransferObjects",
                "ZENSANIA.LeegooBuilder.Server.DataAccess.Core",
                "ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals",
                "ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data",
                "ZENSANIA.LeegooBuilder.Server.Entities",
                "Microsoft.EntityFrameworkCore",
                "Microsoft.EntityFrameworkCore.Infrastructure",
                "DbContext = Microsoft.EntityFrameworkCore.DbContext",
                "ZENSANIA.LeegooBuilder.Server.BusinessLayer.Proposals",
                "ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces",
                "ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes"
            };
            // Version goes into the generated code and, through HashCode, into the hash as well,
            // so raising it yields a new file name and a recompile on the next start.
            var source = generator.Generate(Version, namespaces, DataRepository.Provider.CurrentDatabase.ConnectionString);
            AddLog(DynamicEntitiesLogEvent.GenerateSource, nameof(GenerateSource) + "() done", $"loc: {source.Length}");

            // A missing debug setting counts as false, and a written source file overwrites the
            // previous one.
            if (ZENSANIA.LeegooBuilder.Common.CommonTypes.Settings.StaticData.AppSettings.DebugSettings.WriteDynamicGeneratedSourceFiles ?? false)
            {
                var file = Path.Combine(SpecialFolderHelper.LbNet, "DynamicEntities.cs");
                File.WriteAllText(file, source.ToString());
                AddLog(DynamicEntitiesLogEvent.GenerateSource, "SaveSourceCode()", $"FileName: {file}");
            }

            return source;
        }

        /// <summary>
        /// Recompiles only when the freshly computed hash differs from latestHashCode. After a
        /// compile it loads the new assembly, creates the instance, saves the hash and deletes
        /// stale files. It returns true only when it compiled.
        /// </summary>
        public bool UpdateIfNeccessary(string latestHashCode, out Assembly newAssembly, bool reReadDataStructureFromServer = false)
        {
            var result = false;
            // When no compile happens, callers get the assembly already loaded, which may be null.
            newAssembly = DynamicEntityAssembly;
            AddLog(DynamicEntitiesLogEvent.Compile, "ReLoadDataStructure()");
            if (reReadDataStructureFromServer)
            {
                CurrentDataStructureInfo = DataStructureReader.GetDataStructureInfoForDynamicEntities();
            }

            AddLog(DynamicEntitiesLogEvent.Compile, "ReLoadDataStructure() done", $"Tables: {CurrentDataStructureInfo.Tables.Count}");

            var irrelevantCustomTableNames = new List<string>();

            using (var cx = new Entity())
            {
                // Loads every CustomTable row and filters in memory, collecting the names of
                // tables marked as not relevant to dynamic entities.
                irrelevantCustomTableNames.AddRange(cx.CustomTable.ToList().Where(item => !item.IsDynamicEntityRelevant).Select(item => item.TableName));
            }

            // Removal happens before hashing, so toggling IsDynamicEntityRelevant on a custom
            // table changes the hash and leads to a recompile. Names are compared without regard
            // to case.
            CurrentDataStructureInfo.Tables.RemoveWhere(item => irrelevantCustomTableNames.Contains(item.Name, StringComparer.InvariantCultureIgnoreCase));

            var hashCode = HashCode();
            AddLog(DynamicEntitiesLogEvent.Compile, "GetNewHashCode()", "HashCode: " + hashCode);

            if (hashCode != latestHashCode)
            {
                AddLog(DynamicEntitiesLogEvent.Compile, "CompareHashCodes()", "HashCodes are different, recompile is neccessary");
                // Throws before any source is compiled when a Z table breaks the naming rules.
                CheckPrerequisits();
                var source = GenerateSource();
                // The hash in the file name ties this output to
                // GetLatestDynamicEntityAssemblyLocation. For example, hash "ab12…" gives
                // DynamicEntities_ab12….dll in the Environment cache folder.
                var outputAssembly = "DynamicEntities_" + hashCode + ".dll";
                AddLog(DynamicEntitiesLogEvent.Compile, nameof(Compile) + "()", "outputAssembly: " + outputAssembly);
                var compilerResults = Compile(source, outputAssembly, out var assembly);
                AddLog(DynamicEntitiesLogEvent.Compile, nameof(Compile) + "() done", $"success: {compilerResults?.Errors()?.Messages.Any() == false}");
                var folder = Path.Combine(SpecialFolderHelper.LocalAssemblyCacheBaseFolder, "Environment");
                // Set before the error check, so it already names the new file even when
                // compilation fails and the method throws.
                _currentFileName = Path.Combine(folder, outputAssembly);
                // Every error is logged with its column and text, and the exception carries the
                // error count and the first message.
                if (compilerResults?.Errors()?.Messages?.Count() > 0)
                {
                    compilerResults.Errors().Messages.ForEach(error =>
                    {
                        AddLog(DynamicEntitiesLogEvent.Compile, "CompileError", $"Column: {error.Column}", $"Message: {error.MessageText}");
                    });
                    ErrorCreatingDynamicEntities = true;
                    throw new NotSupportedException($"Unable to create dynamic entities. {compilerResults.Errors().Messages.Count} errors found.{Environment.NewLine}{compilerResults.Errors().Messages.First()})");
                }

                result = true;

                // The instance is built from the in-memory compiled assembly, not by reloading the
                // file from disk.
                if (!CreateDynamicEntityInstance(assembly))
                {
                    ErrorCreatingDynamicEntities = true;
                    throw new NotSupportedException("Unable to create dynamic entities. The DynamicEntity type could not be loaded from the compiled assembly.");
                }

                _uninitialized = false;

                // Upserts the hash row: a SYS_LOG row with a new Guid and the hash key as EVENT is
                // created when missing, and DATA_1 is overwritten with the new hash either way.
                using (var cx = new Entity())
                {
                    var hashItem = cx.SYS_LOG.FirstOrDefault(item => item.EVENT == _dbStructureHashCode);
                    if (hashItem == null)
                    {
                        hashItem = new SYS_LOG();
                        hashItem.SYS_LOG_ID = Guid.NewGuid();
                        hashItem.EVENT = _dbStructureHashCode;
                        cx.SYS_LOG.Add(hashItem);
                    }
                    hashItem.DATA_1 = hashCode;
                    cx.SaveChanges();
                }
                AddLog(DynamicEntitiesLogEvent.Compile, "SaveCurrentHashCode()", "HashCode: " + hashCode);

                PreIgnite();

                DynamicEntityAssembly = assembly;
                newAssembly = assembly;
                WasJustRecreated = true;

                // Keeps the new dll, its pdb and every previously loaded file with its pdb, and
                // deletes every other file in the output folder. Full paths in _usedAssemblies
                // survive Path.Combine unchanged, while bare names are joined to the folder.
                var path = Path.GetDirectoryName(compilerResults.AssemblyLocation);
                var usedFiles = new List<string>();
                _usedAssemblies.Add(outputAssembly);
                _usedAssemblies.ForEach((item) =>
                {
                    usedFiles.Add(item);
                    usedFiles.Add(Path.ChangeExtension(item, ".pdb"));
                });
                Directory.GetFiles(path).Except(usedFiles.Select(item => Path.Combine(path, item))).ForEach(file =>
                {
                    // A failed delete is swallowed, so a file that cannot be removed stays and the
                    // loop goes on.
                    try
                    {
                        File.Delete(file);
                    }
                    catch
                    {
                    }
                });
            }

            if (result)
            {
                // Scripts whose text contains "new DynamicEntity(" are passed by reference id to
                // the maintenance service to be made ready again, since they build the type that
                // was just replaced. Scripts without a reference id are skipped, and the call's
                // results are discarded.
                var scriptsThatNeedARecompile = ScriptingService.FindScriptsWithText("new DynamicEntity(", false).ToList();
                if (scriptsThatNeedARecompile.HasItems())
                {
                    _ = MaintenanceService.EnsureScriptsAreReadyToUse(
                        new EnsureScriptsAreReadyToUseParameters
                        {
                            ScriptIds = scriptsThatNeedARecompile.Where(item => item.ReferenceId.HasValue).Select(item => item.ReferenceId.Value).ToList()
                        }, out var ensureScriptsAreReadyToUseResults);
                }
            }

            return result;
        }

        public Assembly GetDynamicEntityAssembly()
        {
            return DynamicEntityAssembly;
        }

        public object GetDynamicEntityInstance()
        {
            EnsureAssemblyIsReadyToUse();
            return DynamicEntityInstance;
        }

        /// <summary>
        /// With forceInitialize false, the result can still be the empty initial value if no
        /// assembly has been loaded yet.
        /// </summary>
        public string GetAssemblyFileName(bool forceInitialize = true)
        {
            if (forceInitialize)
                EnsureAssemblyIsReadyToUse();
            return _currentFileName;
        }

        /// <summary>
        /// Becomes true after a compile and stays true until something sets the public property
        /// back.
        /// </summary>
        public bool AssemblyHasJustBeenUpdated()
        {
            return WasJustRecreated;
        }

        /// <summary>
        /// Lists table names from the current structure, which no longer includes irrelevant custom
        /// tables once UpdateIfNeccessary has run.
        /// </summary>
        public List<string> GetDynamicEntitiesDbSetClasses()
        {
            return CurrentDataStructureInfo.Tables.Select(item => item.Name).ToList();
        }

        /// <summary>
        /// Returns true when an instance exists. Otherwise it runs Initialize and returns true once
        /// that has finished on this thread. An existing instance whose file has vanished from disk
        /// is first reloaded from the newest dll in the cache folder.
        /// </summary>
        public bool IsAssemblyIsReadyToUse()
        {
            if (DynamicEntityInstance != null && !File.Exists(_currentFileName))
            {
                // GetNewestDynamicEntityAssemblyLocation returns a bare file name, or an empty
                // string when the folder holds no dll. In that case the combined path is the
                // folder itself, File.Exists is false, and no load happens.
                var newestEntityAssemblyPath = Path.Combine(Path.Combine(SpecialFolderHelper.LocalAssemblyCacheBaseFolder, "Environment"), GetNewestDynamicEntityAssemblyLocation());
                // fallback for the reusage because he has not found the new generated dll...

                CreateDynamicEntityInstance(newestEntityAssemblyPath);
                _currentFileName = newestEntityAssemblyPath;
            }

            if (DynamicEntityInstance != null) return true;
            // Returns at once when already initialized. Otherwise it blocks on the lock while
            // another thread finishes.
            Initialize();

            return !_initializing;
        }

        /// <summary>
        /// Returns immediately once initialized. While another thread is initializing, it polls
        /// every 50 ms and then calls Initialize, which returns at once when that run has finished.
        /// </summary>
        public void EnsureAssemblyIsReadyToUse()
        {
            if (!_uninitialized) return;

            while (_initializing)
            {
                System.Threading.Thread.Sleep(50);
            }

            Initialize();
        }

        /// <summary>
        /// MD5 over the structure's own hash, the full generated source and Version, written as
        /// lowercase hex without dashes. For example, bytes 0xAB 0x01 become "AB-01" and then
        /// "ab01", so a full hash has 32 characters.
        /// </summary>
        private string HashCode()
        {
            // A null structure leaves this null, and it then adds nothing to the concatenated
            // string.
            var dbStructureHashCode = CurrentDataStructureInfo?.CalculateHashCode();

            var s = GenerateSource();

            var dllData = dbStructureHashCode + s + Version;

            var hashCode = BitConverter.ToString(System.Security.Cryptography.MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(dllData)))
                .Replace("-", "")
                .ToLower();
            // Stored in the global cache too, so GetLatestCalculatedHashCode on another service
            // object can return it without regenerating source.
            CachedCalculatedHashCode = hashCode;
            return hashCode;
        }

        public string GetLatestCalculatedHashCode()
        {
            // Only a null or empty cache triggers the full source generation and hashing.
            if (String.IsNullOrEmpty(CachedCalculatedHashCode))
            {
                return HashCode();
            }
            return CachedCalculatedHashCode;
        }

        /// <summary>
        /// Builds a SQL provider for the structure reader from the current database's connection
        /// string and the repository provider's timeout.
        /// </summary>
        private SqlLeegooBuilderProvider GetProvider()
        {
            var provider = new SqlLeegooBuilderProvider();
            var name = "SqlLeegooBuilderProvider";
            var commandTimeout = DataRepository.Provider.DefaultCommandTimeout;
            var config = new System.Collections.Specialized.NameValueCollection
            {
                { "description", "LeegooBuilder Sql provider" },
                { "applicationName", "Leegoo Builder" },
                { "defaultCommandTimeout", commandTimeout.ToString() },
                { "databaseGuidInitialization", DataRepository.Repository<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ICoreUtilsRepository>().GetNewGuid().ToString() },
                { "connectionStringName", "SqlLeegooBuilderMasterDbConnectionString" },
                { "providerInvariantName" , "Microsoft.Data.SqlClient" }
            };
            provider.Initialize(name, config);
            provider.ConnectionString = DataRepository.Provider.CurrentDatabase.ConnectionString;
            // The configuration holds the plain timeout, while this property gets it multiplied by
            // 1000, so 30 becomes 30000.
            provider.DefaultCommandTimeout = commandTimeout * 1000;
            return provider;
        }

        /// <summary>
        /// Compiles with mscorlib imports added and receives the dll and pdb as byte arrays. Only a
        /// result without errors has those bytes written to its AssemblyLocation and the matching
        /// .pdb, which is what a later cached load reads.
        /// </summary>
        private CompilerMessagesBase Compile(string source, string outputAssemblyName, out Assembly assembly)
        {
            var usings = new List<string>();
            ScriptingImportsHelper.AddMsCoreLib(usings);

            var pathToEnvironmentAssemblies = SpecialFolderHelper.EnvironmentLocalAssemblyCache;
            // The assembly comes back already loaded through the out parameter. The file bytes are
            // kept separately for the cache on disk.
            CompilerMessagesBase result = ScriptEngine.ScriptingService.QuickCompile(source, string.Empty, pathToEnvironmentAssemblies, outputAssemblyName, out assembly, true, out var compiledAssembly, out var compiledPdb, additionalImports: usings);

            if (result != null && !result.Errors().Messages.Any())
            {
                var newFileName = result.AssemblyLocation;
                var newPdb = Path.ChangeExtension(newFileName, ".pdb");
                File.WriteAllBytes(newFileName, compiledAssembly);
                File.WriteAllBytes(newPdb, compiledPdb);
            }
            return result;
        }

        private string GetUsedDynamicEntityAssemblyLocation()
        {
            // Computing the hash regenerates the full source, so this path costs as much as a hash
            // calculation.
            return GetLatestDynamicEntityAssemblyLocation(HashCode());
        }

        /// <summary>
        /// Pure path construction, with no check that the file exists.
        /// </summary>
        private string GetLatestDynamicEntityAssemblyLocation(string hashCode)
        {
            return Path.Combine(Path.Combine(SpecialFolderHelper.LocalAssemblyCacheBaseFolder, "Environment"), "DynamicEntities_" + hashCode + ".dll");
        }

        /// <summary>
        /// Scans every dll in the Environment folder, not only DynamicEntities_ files, and keeps
        /// the one with the latest creation time. On equal times the first file found wins.
        /// </summary>
        private string GetNewestDynamicEntityAssemblyLocation()
        {
            var files = Directory.GetFiles(Path.Combine(SpecialFolderHelper.LocalAssemblyCacheBaseFolder, "Environment"), "*.dll");
            DateTime scanTime = DateTime.MinValue;
            string newestFileName = string.Empty;
            files.ForEach(item =>
            {
                var heyloo = new FileInfo(item);

                if (heyloo.CreationTimeUtc > scanTime)
                {
                    scanTime = heyloo.CreationTimeUtc;
                    newestFileName = heyloo.Name;
                }
            });

            return newestFileName;
        }

        private bool CreateDynamicEntityInstance()
        {
            return CreateDynamicEntityInstance(GetUsedDynamicEntityAssemblyLocation());
        }

        /// <summary>
        /// Loads the dll and its pdb from disk as bytes, records the file as current and used, and
        /// then activates the DynamicEntity type. A missing dll returns false without touching
        /// state, while a load or activation failure clears all activation state.
        /// </summary>
        private bool CreateDynamicEntityInstance(string assemblyLocation)
        {
            if (File.Exists(assemblyLocation))
            {
                AddLog(DynamicEntitiesLogEvent.CreateInstance, nameof(CreateDynamicEntityInstance) + "() -> " + "CheckingFileExistance" + "() done -> existing", "FileName: " + assemblyLocation);
                var pdbFileName = Path.ChangeExtension(assemblyLocation, ".pdb");
                AddLog(DynamicEntitiesLogEvent.CreateInstance, nameof(CreateDynamicEntityInstance) + "() -> " + "GetPdbFileName", "FileName: " + pdbFileName);
                AddLog(DynamicEntitiesLogEvent.CreateInstance, nameof(CreateDynamicEntityInstance) + "() -> " + "LoadingAssembly" + "()");
                try
                {
                    // The pdb is read too, so a dll without its pdb fails with an IOException and
                    // ends in the catch below.
                    DynamicEntityAssembly = Assembly.Load(FileHelper.ReadAllBytes(assemblyLocation), FileHelper.ReadAllBytes(pdbFileName));
                }
                catch (Exception ex) when (
                    ex is IOException ||
                    ex is BadImageFormatException)
                {
                    AddLog(
                        DynamicEntitiesLogEvent.CreateInstance,
                        nameof(CreateDynamicEntityInstance) + "() -> assembly load failed",
                        ex.Message);
                    ClearDynamicEntityActivationState();
                    return false;
                }
                AddLog(DynamicEntitiesLogEvent.CreateInstance, nameof(CreateDynamicEntityInstance) + "() -> " + "LoadingAssembly" + "() done", $"success: {DynamicEntityAssembly != null}");
                _currentFileName = assemblyLocation;
                // The full path is kept so that the cleanup after a later compile does not delete
                // this file.
                _usedAssemblies.Add(assemblyLocation);
                if (!CreateDynamicEntityInstance(DynamicEntityAssembly))
                {
                    ClearDynamicEntityActivationState();
                    return false;
                }
                return true;
            }

            AddLog(DynamicEntitiesLogEvent.CreateInstance, nameof(CreateDynamicEntityInstance) + "() -> " + "CheckingFileExistance" + "() done -> not existing", "FileName: " + assemblyLocation);
            return false;
        }

        /// <summary>
        /// Clears all three local fields and their cache entries. It uses the field rather than the
        /// property, so when the caching service was never resolved, only the fields are reset and
        /// nothing gets resolved here.
        /// </summary>
        private void ClearDynamicEntityActivationState()
        {
            _dynamicEntityAssembly = null;
            _dynamicEntityAssemblyClassType = null;
            _dynamicEntityInstance = null;

            if (_cachingService == null)
                return;

            _cachingService.GlobalData.Clear(
                "DynamicEntityAssembly");
            _cachingService.GlobalData.Clear(
                "DynamicEntityAssemblyClassType");
            _cachingService.GlobalData.Clear(
                "DynamicEntityInstance");
        }

        /// <summary>
        /// Looks up the DynamicEntity type by its full name and creates an instance with the
        /// identity service, true and the connection string. On a lookup failure it clears all
        /// state and returns false instead of throwing.
        /// </summary>
        private bool CreateDynamicEntityInstance(Assembly assembly)
        {
            Type type;

            try
            {
                type = assembly.GetType(DynamicEntityTypeFullName, true);
            }
            catch (Exception ex) when (
                ex is TypeLoadException ||
                ex is FileNotFoundException ||
                ex is FileLoadException ||
                ex is BadImageFormatException)
            {
                AddLog(
                    DynamicEntitiesLogEvent.CreateInstance,
                    nameof(CreateDynamicEntityInstance) + "() -> type load failed",
                    ex.Message);
                ClearDynamicEntityActivationState();
                return false;
            }

            if (type is null)
            {
                AddLog(
                    DynamicEntitiesLogEvent.CreateInstance,
                    nameof(CreateDynamicEntityInstance) + "() -> DynamicEntity type not found");
                ClearDynamicEntityActivationState();
                return false;
            }

            DynamicEntityAssemblyClassType = type;
            // The generated class must have a constructor that takes these three values in this
            // order. Activator throws otherwise, and that exception is not caught here.
            var parameters = new object[]
            {
                IdentityService,
                true,
                DataRepository.Provider.CurrentDatabase.ConnectionString
            };
            DynamicEntityInstance =
                Activator.CreateInstance(
                    DynamicEntityAssemblyClassType,
                    parameters);

            var heyloo = ((DbContext)DynamicEntityInstance)?.Database;

            return true;
        }

        private void PreIgnite()
        {
        }

        /// <summary>
        /// Reads a property of the instance by name, for example a table's set, and returns it as a
        /// sequence. It returns null when the property is missing or not a sequence of objects, and
        /// it does not make sure the assembly is ready first.
        /// </summary>
        public IEnumerable<object> GetDynamicEntityInstance(string entityName)
        {
            return DynamicEntityAssemblyClassType.GetProperty(entityName)?.GetValue(DynamicEntityInstance) as IEnumerable<object>;
        }

        /// <summary>
        /// The SYS_LOG EVENT value under which the hash is stored.
        /// </summary>
        public string GetDbStructureHashCodeTerm()
        {
            return _dbStructureHashCode;
        }

        private void DumpToStatusBar(string termId)
        {
            // Nothing happens when no client service can be resolved.
            Client?.ChangeStatusBarText(termId);
        }

        private void ClearStatusBar()
        {
            Client?.ClearStatusBarText();
        }

        /// <summary>
        /// Runs the copy of dynamic table rows from one proposal to another through a handler class
        /// that exists only in the generated assembly, passing the four values to its constructor.
        /// A missing CopyDynamicTables or Dispose method is skipped, while a missing handler type
        /// makes Activator throw.
        /// </summary>
        public void CopyDynamicTables(IIdentityService identityService, Proposal sourceProposal, Proposal destinationProposal, Dictionary<Guid, Guid> konfigBaseChanges)
        {
            IsAssemblyIsReadyToUse();

            var copyProposalDynamicTableHandlerType = DynamicEntityAssembly.GetType("ZENSANIA.LeegooBuilder.Server.BusinessLayer.DynamicEntities.CopyProposalDynamicTableHandler");
            var constructorParameters = new object[] { identityService, sourceProposal, destinationProposal, konfigBaseChanges };
            var copyProposalDynamicTableHandlerInstance = Activator.CreateInstance(copyProposalDynamicTableHandlerType, constructorParameters);
            var copyProposalDynamicTableHandlerMethodInfo = copyProposalDynamicTableHandlerType.GetMethod("CopyDynamicTables");
            copyProposalDynamicTableHandlerMethodInfo?.Invoke(copyProposalDynamicTableHandlerInstance, null);
            var disposeMethodInfo = copyProposalDynamicTableHandlerType.GetMethod("Dispose");
            disposeMethodInfo?.Invoke(copyProposalDynamicTableHandlerInstance, null);
        }

        private void AddLog(DynamicEntitiesLogEvent logEvent, string text, params object[] arguments)
        {
            DynamicEntitiesLogger.Write(logEvent, text, arguments);
        }

        public Type GetType(string typeName)
        {
            // Only makes sure an assembly is loaded. A type name absent from the generated
            // namespace returns null.
            IsAssemblyIsReadyToUse();
            return DynamicEntityAssembly.GetType("ZENSANIA.LeegooBuilder.Server.BusinessLayer.DynamicEntities." + typeName);
        }

        /// <summary>
        /// Deletes every DynamicEntities_ dll and pdb and resets the flags so the next use
        /// rebuilds. The saved hash in SYS_LOG stays, but the missing file then makes Initialize
        /// use "-1" and recompile. Only the instance is dropped, while the assembly and type stay
        /// set until replaced.
        /// </summary>
        public OperationResult Invalidate()
        {
            try
            {
                Directory
                    .GetFiles(
                        Path.Combine(SpecialFolderHelper.LocalAssemblyCacheBaseFolder, "Environment"),
                        "DynamicEntities_*.*")
                    .ForEach(file =>
                    {
                        if (File.Exists(file))
                            File.Delete(file);
                    });

                _dynamicEntityInstance = null;
                CachingService.GlobalData.Clear("DynamicEntityInstance");
                ErrorCreatingDynamicEntities = false;
                _uninitialized = true;
                return new OperationResult();
            }
            catch (Exception exception)
            {
                // Any failure, such as a file that cannot be deleted, is returned in the result
                // instead of thrown, and the flags stay as they were.
                return new OperationResult(exception);
            }
        }

        /// <summary>
        /// Part of the hash input and passed to the generator, so changing it changes the file name
        /// and forces a recompile.
        /// </summary>
        public const int Version = 11;
        private SqlDataStructureReader _dataStructureReader;
        private SqlDataStructureReader DataStructureReader
        {
            // Falls back to the cache only while the field is null. A reader cached by another
            // service object is reused without building a provider.
            get => _dataStructureReader ?? (_dataStructureReader = CachingService.GlobalData.Get<SqlDataStructureReader>("DataStructureReader"));
            set
            {
                _dataStructureReader = value;
                CachingService.GlobalData.Store<SqlDataStructureReader>("DataStructureReader", _dataStructureReader);
            }
        }

        private DataStructureInfo _currentDataStructureInfo;

        private DataStructureInfo CurrentDataStructureInfo
        {
            // Returns the cached structure when this object has not read one itself.
            // UpdateIfNeccessary removes tables from whatever object this returns.
            get => _currentDataStructureInfo ?? (_currentDataStructureInfo = CachingService.GlobalData.Get<DataStructureInfo>("DataStructureInfo"));
            set
            {
                _currentDataStructureInfo = value;
                CachingService.GlobalData.Store<DataStructureInfo>("DataStructureInfo", _currentDataStructureInfo);
            }
        }

        /// <summary>
        /// Serialises Initialize across threads sharing this service object.
        /// </summary>
        private readonly object _lockInitialize = new object();

        private const string DynamicEntityTypeFullName = "ZENSANIA.LeegooBuilder.Server.BusinessLayer.DynamicEntities.DynamicEntity";

        private readonly IComponentContext _componentContext;
        private IClientCommunicationService _client;
        /// <summary>
        /// Uses a null-conditional on the context, unlike the other resolvers, so Client is null
        /// rather than throwing when no context was given.
        /// </summary>
        private IClientCommunicationService Client => _client ?? (_client = _componentContext?.Resolve<IClientCommunicationService>());
        private IComplementTableService _complementTableService;
        private IComplementTableService ComplementTableService => _complementTableService ?? (_complementTableService = _componentContext.Resolve<IComplementTableService>());
        private IIdentityService _identityService;
        private IIdentityService IdentityService => _identityService ?? (_identityService = _componentContext.Resolve<IIdentityService>());
        private ICachingService _cachingService;
        private ICachingService CachingService => _cachingService ?? (_cachingService = _componentContext.Resolve<ICachingService>());
        private IScriptingService _scriptingService;
        private IScriptingService ScriptingService => _scriptingService ?? (_scriptingService = _componentContext.Resolve<IScriptingService>());
        private IMaintenanceService _maintenanceService;
        private IMaintenanceService MaintenanceService => _maintenanceService ?? (_maintenanceService = _componentContext.Resolve<IMaintenanceService>());
        /// <summary>
        /// True until Initialize or a compile finishes, and set back to true by Invalidate.
        /// </summary>
        private bool _uninitialized;
        /// <summary>
        /// True only inside Initialize's try block, and polled by EnsureAssemblyIsReadyToUse.
        /// </summary>
        private bool _initializing;
        private ITelemetryService _telemetryService;
        private ITelemetryService TelemetryService => _telemetryService ?? (_telemetryService = _componentContext.Resolve<ITelemetryService>());
        /// <summary>
        /// Holds bare output file names and full loaded paths alike, and only grows during the
        /// object's lifetime.
        /// </summary>
        private List<string> _usedAssemblies = new List<string>();
        private string _dbStructureHashCode = "DBStructureHashCode";
        /// <summary>
        /// File of the assembly in use, which IsAssemblyIsReadyToUse checks for existence.
        /// </summary>
        private string _currentFileName = string.Empty;

        private Assembly _dynamicEntityAssembly;

        private Assembly DynamicEntityAssembly
        {
            get
            {
                // A cache lookup happens on each read while no assembly is set locally, so a null
                // result repeats the lookup next time.
                if (_dynamicEntityAssembly == default(Assembly))
                {
                    _dynamicEntityAssembly = CachingService.GlobalData.Get<Assembly>("DynamicEntityAssembly");
                }

                return _dynamicEntityAssembly;
            }
            set
            {
                _dynamicEntityAssembly = value;
                CachingService.GlobalData.Store<Assembly>("DynamicEntityAssembly", _dynamicEntityAssembly);
            }
        }

        private Type _dynamicEntityAssemblyClassType;

        private Type DynamicEntityAssemblyClassType
        {
            get
            {
                if (_dynamicEntityAssemblyClassType == default(Type))
                {
                    _dynamicEntityAssemblyClassType = CachingService.GlobalData.Get<Type>("DynamicEntityAssemblyClassType");
                }

                return _dynamicEntityAssemblyClassType;
            }
            set
            {
                _dynamicEntityAssemblyClassType = value;
                CachingService.GlobalData.Store<Type>("DynamicEntityAssemblyClassType", _dynamicEntityAssemblyClassType);
            }
        }

        /// <summary>
        /// Backing store for DynamicEntityInstance. Invalidate and
        /// ClearDynamicEntityActivationState reset it directly and clear the cache entry
        /// themselves, since the setter never stores null.
        /// </summary>
        private object _dynamicEntityInstance { get; set; }

        private object DynamicEntityInstance
        {
            get
            {
                return _dynamicEntityInstance ?? (_dynamicEntityInstance = CachingService.GlobalData.Get<object>("DynamicEntityInstance"));
            }
            set
            {
                _dynamicEntityInstance = value;
                // Null is kept only locally, so an earlier instance stays in the cache and the
                // getter can bring it back.
                if (_dynamicEntityInstance != null)
                {
                    CachingService.GlobalData.Store<object>("DynamicEntityInstance", _dynamicEntityInstance);
                }
            }
        }

        private string _cachedCalculatedHashCode;

        private string CachedCalculatedHashCode
        {
            // An empty string is a valid cached value here. GetLatestCalculatedHashCode treats it
            // as missing and recalculates.
            get { return _cachedCalculatedHashCode ?? (_cachedCalculatedHashCode = CachingService.GlobalData.Get<string>("CachedCalculatedHashCode")); }
            set
            {
                _cachedCalculatedHashCode = value;
                if (_cachedCalculatedHashCode != null)
                {
                    CachingService.GlobalData.Store<string>("CachedCalculatedHashCode", _cachedCalculatedHashCode);
                }
            }
        }

        private object DynamicTableHandlerInstance { get; set; }

        private object DynamicCustomTableHandlerInstance { get; set; }

        private DynamicEntitiesLogger DynamicEntitiesLogger { get; set; }

        /// <summary>
        /// Set on compile errors, prerequisite violations and failed reloads after a forced
        /// recompile, and reset only by Invalidate or a caller.
        /// </summary>
        public bool ErrorCreatingDynamicEntities { get; set; }

        /// <summary>
        /// Set to true after each successful compile and read by AssemblyHasJustBeenUpdated.
        /// </summary>
        public bool WasJustRecreated { get; set; }
    }
}

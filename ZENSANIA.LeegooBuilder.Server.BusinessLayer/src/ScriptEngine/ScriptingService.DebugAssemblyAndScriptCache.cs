/*
 * Keeps the scripting service's shared script caches and its external debug mode. Script
 * definitions live in a ScriptCache stored in global data under "ScriptCache". That cache is built
 * from the database by keeping the newest version for each script KP id, and it is rebuilt lazily
 * or on demand. Lookups choose the editing or the released version depending on whether the
 * current user has put that script into test mode. Compiled results are kept per script version id
 * in a concurrent dictionary, also held in global data and guarded by a lock. When external
 * debugging is enabled, the newest assembly in the source directory's Binaries folder is loaded
 * from bytes together with its PDB, and a marker file can make the code block until a debugger
 * attaches.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.BasicHelpers;
using ZENSANIA.BasicHelpers.Extensions;
using ZENSANIA.BasicHelpers.Helpers;
using ZENSANIA.DataTransfer;
using ZENSANIA.DataTransfer.DTO.LB;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Definitions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Settings;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.BaseClasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.Security;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper;
using ZENSANIA.LeegooBuilder.Server.Entities;
using Microsoft.EntityFrameworkCore;
using NLog;
using ScriptingToolsAndUtilities;
using ScriptingToolsAndUtilities.Models.CompilerMessages;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine
{
	public partial class ScriptingService : ServiceBase, IScriptingService
	{
		/// <summary>
		/// Ends the update on each item's VKField in a first pass over the configuration, then on
		/// each VKTextField in a second pass, so every VKField is finished before any text field. A
		/// null VKTextField is skipped; VKField is called without a null check.
		/// </summary>
		private void UnLockVkFields(DataAccess.Core.Configuration.Configuration configuration)
		{
			var configurationItems = configuration.ToList();

			configurationItems?.ForEach(configurationItem =>
			{
				configurationItem.VKField.EndUpdate();
			});

			configurationItems?.ForEach(configurationItem =>
			{
				configurationItem.VKTextField?.EndUpdate();
			});
		}

		/// <summary>
		/// Clears any loaded assembly, reads the enabled flag and then resets it to false in
		/// settings. Only a successful load in TryLoadLatestExternalDebugAssembly sets the flag
		/// back to true, so external debug stays off unless a valid assembly was found.
		/// </summary>
		private void ReadExternalDebugSettings()
		{
			LatestExternalDebugAssembly = null;
			LatestExternalDebugAssemblyFileName = null;

			var isExternalDebugEnabled = StaticData.AppSettings.ExternalDebug?.IsEnabled ?? false;
			if (StaticData.AppSettings.ExternalDebug is not null)
			{
				StaticData.AppSettings.ExternalDebug.IsEnabled = false;
			}

			if (!isExternalDebugEnabled)
			{
				return;
			}

			// An enabled setting with an empty or nonexistent source directory is treated as a
			// configuration error: it is logged and then thrown.
			if (string.IsNullOrEmpty(StaticData.AppSettings.ExternalDebug.ScriptsSourceDirectoryPath) || !Directory.Exists(StaticData.AppSettings.ExternalDebug.ScriptsSourceDirectoryPath))
			{
				const string errorMessage =
					"ExternalDebugMode is enabled, but the specified ScriptsSourceDirectoryPath does not exist or is empty.";
				Logger.Warn(errorMessage);
				throw new InvalidOperationException(errorMessage);
			}

			// The load runs with throwOnFailure true, so the debugger wait below is reached only
			// after a valid assembly has been loaded.
			TryLoadLatestExternalDebugAssembly(throwOnFailure: true);
			WaitForDebuggerIfRequested();
		}

		/// <summary>
		/// Returns whether an external assembly is usable afterwards: true after a fresh load or
		/// when the newest file is the one already loaded. On failure it throws if throwOnFailure
		/// is set; otherwise it returns whether an earlier assembly is still loaded, so callers
		/// keep the previous build. The lock serialises reloads and guards both assembly fields.
		/// </summary>
		private bool TryLoadLatestExternalDebugAssembly(bool throwOnFailure)
		{
			lock (_lockExternalDebugAssembly)
			{
				var assemblyDirectory = Path.Join(StaticData.AppSettings.ExternalDebug.ScriptsSourceDirectoryPath, "Binaries");
				if (!Directory.Exists(assemblyDirectory))
				{
					const string noAssemblyMessage =
						"ExternalDebugMode is enabled, but no compiled assembly for the scripts was found in the specified ScriptsSourceDirectoryPath.";
					Logger.Warn(noAssemblyMessage);

					if (throwOnFailure)
					{
						throw new InvalidOperationException(noAssemblyMessage);
					}

					return LatestExternalDebugAssembly is not null;
				}

				// The file is chosen by the descending string order of its full path, not by write
				// time, so only the naming decides which build counts as the latest.
				var latestAssemblyFile = Directory
					.GetFiles(assemblyDirectory, ExternalDebugAssemblySearchPattern, SearchOption.TopDirectoryOnly)
					.OrderByDescending(f => f)
					.FirstOrDefault();

				if (latestAssemblyFile is null)
				{
					const string noAssemblyMessage =
						"ExternalDebugMode is enabled, but no compiled assembly for the scripts was found in the specified ScriptsSourceDirectoryPath.";
					Logger.Warn(noAssemblyMessage);

					if (throwOnFailure)
					{
						throw new InvalidOperationException(noAssemblyMessage);
					}

					return LatestExternalDebugAssembly is not null;
				}

				// The same path, compared ignoring case, with an assembly already loaded means
				// nothing has changed, so no reload is done.
				if (string.Equals(latestAssemblyFile, LatestExternalDebugAssemblyFileName, StringComparison.OrdinalIgnoreCase) &&
				    LatestExternalDebugAssembly is not null)
				{
					return true;
				}

				Assembly newAssembly = null;
				// Up to 10 attempts with 50 ms pauses, about half a second of sleeping at most. A
				// PDB that is not there yet uses up an attempt as well; if every attempt fails,
				// newAssembly stays null.
				for (var attempt = 0; attempt < 10; attempt++)
				{
					try
					{
						// Load assembly from bytes. This lets us unlock the file after build / debugger attach so new files and debugging symbols can be utilized.
						var pdbFile = Path.ChangeExtension(latestAssemblyFile, ".pdb");
						if (!File.Exists(pdbFile))
						{
							// PDB may not be written yet, retry
							Thread.Sleep(50);
							continue;
						}
						var dllBytes = FileHelper.ReadAllBytes(latestAssemblyFile);
						var pdbBytes = FileHelper.ReadAllBytes(pdbFile);
						newAssembly = Assembly.Load(dllBytes, pdbBytes);
						break;
					}
					catch (IOException)
					{
						// Assembly likely being written, retry
						Thread.Sleep(50);
					}
					catch (BadImageFormatException)
					{
						// Assembly may not be fully written yet, retry
						Thread.Sleep(50);
					}
				}

				if (newAssembly is not null)
				{
					// An assembly counts as valid only if at least one type name starts with
					// "ScriptFile_"; one without such a type is rejected and the previous assembly
					// is kept.
					var hasValidType = newAssembly.GetTypes().Any(t => t.Name.StartsWith("ScriptFile_"));
					if (hasValidType)
					{
						LatestExternalDebugAssembly = newAssembly;
						LatestExternalDebugAssemblyFileName = latestAssemblyFile;
						StaticData.AppSettings.ExternalDebug.IsEnabled = true;

						Logger.Info($"ExternalDebugMode is enabled. Execution of scripts will use the external assembly '{latestAssemblyFile}'.");

						// A failed client notification is only logged; the new assembly stays
						// active and true is still returned.
						try
						{
							_client.NotifyExternalDebugModeEnabled(latestAssemblyFile);
						}
						catch (Exception ex)
						{
							Logger.Warn(ex, "Could not notify the client that ExternalDebugMode is enabled.");
						}

						return true;
					}
				}

				// The message tells apart "nothing could be loaded" from "loaded but no script
				// types".
				var errorMessage = newAssembly is null
					? "ExternalDebugMode is enabled, but no compiled assembly for the scripts was found in the specified ScriptsSourceDirectoryPath."
					: "ExternalDebugMode is enabled, but the latest compiled assembly for the scripts does not contain any valid script types.";
				Logger.Warn(errorMessage);

				if (throwOnFailure)
				{
					throw new InvalidOperationException(errorMessage);
				}

				return LatestExternalDebugAssembly is not null;
			}
		}

		/// <summary>
		/// Reloads only while external debug is active, and never throws, so it can run before
		/// script execution; an unchanged file is a no-op.
		/// </summary>
		private void TryReloadExternalDebugAssembly()
		{
			if (StaticData.AppSettings.ExternalDebug?.IsEnabled != true)
			{
				return;
			}

			TryLoadLatestExternalDebugAssembly(throwOnFailure: false);
		}

		/// <summary>
		/// The wait is requested by a marker file in the source directory. The marker name must be
		/// a bare file name: not blank, not rooted, and equal to its own Path.GetFileName, so
		/// "..\x" (which yields "x") is rejected.
		/// </summary>
		private void WaitForDebuggerIfRequested()
		{
			var sourceDirectoryPath = StaticData.AppSettings.ExternalDebug?.ScriptsSourceDirectoryPath;
			if (string.IsNullOrEmpty(sourceDirectoryPath))
			{
				return;
			}

			var isMarkerValidFileName = !string.IsNullOrWhiteSpace(WaitForDebuggerMarkerFileName)
				&& !Path.IsPathRooted(WaitForDebuggerMarkerFileName)
				&& string.Equals(Path.GetFileName(WaitForDebuggerMarkerFileName), WaitForDebuggerMarkerFileName, StringComparison.Ordinal);
			if (!isMarkerValidFileName)
			{
				Logger.Warn($"ExternalDebugMode: invalid debugger marker file name '{WaitForDebuggerMarkerFileName}'.");
				return;
			}

			var markerPath = Path.Combine(sourceDirectoryPath, WaitForDebuggerMarkerFileName);
			if (!File.Exists(markerPath))
			{
				return;
			}

			// The finally block deletes the marker after an attach, after a timeout and also when
			// the wait is disabled, so each marker triggers one wait. Only an IOException during
			// deletion is caught and logged.
			try
			{
				var timeout = GetDebuggerAttachTimeout();
				if (timeout <= TimeSpan.Zero)
				{
					Logger.Info("ExternalDebugMode: debugger attach wait is disabled.");
					return;
				}

				Logger.Info($"ExternalDebugMode: waiting up to {timeout.TotalSeconds:0} seconds for the VS Code debugger to attach...");
				var deadlineUtc = DateTime.UtcNow + timeout;
				// Polls every 100 ms until a debugger is attached or the deadline passes; a 30
				// second timeout means about 300 polls.
				while (!Debugger.IsAttached && DateTime.UtcNow < deadlineUtc)
				{
					Thread.Sleep(100);
				}

				if (Debugger.IsAttached)
				{
					Logger.Info("ExternalDebugMode: debugger attached.");
				}
				else
				{
					Logger.Warn("ExternalDebugMode: timed out waiting for the debugger.");
				}
			}
			finally
			{
				try
				{
					File.Delete(markerPath);
				}
				catch (IOException exception)
				{
					Logger.Warn(exception, $"Could not delete debugger wait marker '{markerPath}'.");
				}
			}
		}

		/// <summary>
		/// A setting of 0 disables the wait, a positive value is used as seconds (45 gives 45 s),
		/// and a missing or negative value falls back to DefaultDebuggerAttachTimeoutSeconds.
		/// </summary>
		private TimeSpan GetDebuggerAttachTimeout()
		{
			var seconds = StaticData.AppSettings.ExternalDebug?.DebuggerAttachTimeoutSeconds;
			if (seconds is 0)
			{
				return TimeSpan.Zero;
			}

			if (seconds is > 0)
			{
				return TimeSpan.FromSeconds(seconds.Value);
			}

			return TimeSpan.FromSeconds(DefaultDebuggerAttachTimeoutSeconds);
		}

		/// <summary>
		/// Computed on first read and kept in the field for later reads.
		/// </summary>
		public string LocalDotNetVersion
		{
			get
			{
				return _localDotNetVersion ??= ScriptingImportsHelper.GetLocalInstalledDotnetVersion();
			}
		}

		/// <summary>
		/// Looks up the dictionary shared in global data under "CompiledScripts" and creates and
		/// stores one if none exists, so every user of that global cache sees the same results. The
		/// reference is then kept in the field.
		/// </summary>
		private ConcurrentDictionary<Guid, CompilationResult> CompiledScriptsResults
		{
			get
			{
				if (_compiledScripts is null)
				{
					_compiledScripts = _cachingService.GlobalData.Get<ConcurrentDictionary<Guid, CompilationResult>>("CompiledScripts");
					if (_compiledScripts is null)
					{
						_compiledScripts = new ConcurrentDictionary<Guid, CompilationResult>();
						_cachingService.GlobalData.Store("CompiledScripts", _compiledScripts);
					}
				}

				return _compiledScripts;
			}
		}

		/// <summary>
		/// Holds pairs of script KP id and user id. The getter returns whatever global data holds,
		/// which may be null, so readers use null-conditional access.
		/// </summary>
		private HashSet<(Guid ScriptKpId, Guid UserId)> CustomScriptsInTestMode
		{
			get => _cachingService.GlobalData.Get<HashSet<(Guid ScriptKpId, Guid UserId)>>("CustomScriptsInTestMode");
			set => _cachingService.GlobalData.Store("CustomScriptsInTestMode", value);
		}


		/// <summary>
		/// Keyed by ScriptVersionId. An existing entry for the same version is kept rather than
		/// replaced, so storing a new result for that version requires RemoveFromCompiledScripts
		/// first.
		/// </summary>
		public void AddToCompiledScripts(CustomScriptDto compiledScript, CompilationResult compilationResult)
		{
			lock (_lockCompiledScripts)
			{
				CompiledScriptsResults?.AddIfNotContainsKey(compiledScript.ScriptVersionId, compilationResult);	
			}
		}

		/// <summary>
		/// Returns null when no result is cached for the version id.
		/// </summary>
		public CompilationResult GetCachedCompilationResult(Guid scriptVersionId)
		{
			CompilationResult compilationResult = default;
			lock (_lockCompiledScripts)
			{				
				CompiledScriptsResults?.TryGetValue(scriptVersionId, out compilationResult);
			}
			return compilationResult;
		}

		/// <summary>
		/// Same lookup as the overload above, with the version id taken from the DTO.
		/// </summary>
		public CompilationResult GetCachedCompilationResult(CustomScriptDto customScript)
		{
			CompilationResult compilationResult = default;
			lock (_lockCompiledScripts)
			{
				CompiledScriptsResults?.TryGetValue(customScript.ScriptVersionId, out compilationResult);
			}
			return compilationResult;
		}

		/// <summary>
		/// Try to retrieve the right version of a custom script, considering test mode.
		/// </summary>
		public CustomScriptDto GetRightVersion(CustomScriptDto customScriptVersion)
		{
			if (customScriptVersion == null)
			{
				return null;
			}

			// Only the KP id of the argument is used. The current user's test mode selects the
			// Editing version, otherwise the Release version is requested.
			var scriptCache = GetScriptCache();
			return scriptCache.GetForKpId(customScriptVersion.ScriptsKpId, IsScriptInTestMode(customScriptVersion.ScriptsKpId) ? CustomScriptStatus.Editing : CustomScriptStatus.Release);
		}

		public CustomScriptDto GetScriptByName(string scriptName, CustomScriptType scriptType = CustomScriptType.UserScript)
		{
			var scriptCache = GetScriptCache();
			// IsScriptInTestMode is passed as a predicate so the cache can decide the version for
			// each script it matches.
			return scriptCache.GetByName(scriptType, scriptName, IsScriptInTestMode);
		}

		/// <summary>
		/// Initializes the script cache by loading all custom scripts from the database. 
		/// This is needed to populate the in-memory cache with the latest data before any script execution occurs.
		/// </summary>
		/// <param name="forceRebuild">If true,the existing repository cache will be cleared and recreated based on database data.</param>
		public Result InitializeScriptCache(bool forceRebuild = false)
		{
			// Blocks the caller until the asynchronous build has finished.
			return SynchronousAsyncRunner.Run(() => InitializeScriptCacheAsync(forceRebuild));
		}

		/// <summary>
		/// Builds the cache when forced or when none is stored. Database exceptions propagate;
		/// otherwise success is returned.
		/// </summary>
		public async Task<Result> InitializeScriptCacheAsync(bool forceRebuild = false)
		{
			var scriptCache = _cachingService.GlobalData.Get<ScriptCache>("ScriptCache");
			if (forceRebuild || scriptCache == null)
			{
				using (var dbContext = _dbFactory.Create())
				{
					// New ScriptCache is built based on the in-database data. Accepting all changes, including not yet saved changes.
					var customScripts = (await dbContext.SYS_SCRIPTSVERSIONS.Include(x => x.SYS_SCRIPTSKP).AsNoTracking().Select(x => new
					{
						V = x,
						KP = x.SYS_SCRIPTSKP
					}).GroupBy(x => x.KP.SYS_SCRIPTSKP_ID).Select(x => x.OrderByDescending(y => y.V.REC_DATE).First().V).ToListAsync()).Select(x => Map.LbMapper.Map<CustomScriptDto>(x)).ToList();

					// A forced rebuild clears and refills the existing cache object instead of
					// replacing it, so the same instance stays stored.
					scriptCache ??= new ScriptCache();

					scriptCache.Clear(); scriptCache.AddRange(customScripts);

					_cachingService.GlobalData.Store("ScriptCache", scriptCache);
				}
			}

			// The program's own event scripts are written once, by the first logged-in user whose call builds the cache.
			if (IdentityService.LoginUserID is not null && !_cachingService.GlobalData.Exists(Cache.Global.Scripting.EnsureExistanceOfProgramEventMethodsAlreadyChecked))
			{
				// The flag is stored before the call, so a call that throws is not repeated by
				// later initialisations.
				_cachingService.GlobalData.Store(Cache.Global.Scripting.EnsureExistanceOfProgramEventMethodsAlreadyChecked, true);
				ProgramEvents.EnsureExistanceOfProgramEventMethods(scriptCache, this, IsScriptInTestMode, IdentityService);
			}

			// A rebuild also reloads the external debug assembly if a newer build exists; load
			// problems are only logged here.
			var externalDebugAssemblyUpdated = StaticData.AppSettings.ExternalDebug?.IsEnabled == true && TryLoadLatestExternalDebugAssembly(throwOnFailure: false);

			return new Result(true, string.Empty);
		}

		/// <summary>
		/// Through the cache, the id may be a KP id or a version id. Bypassing the cache reads by
		/// KP id from the database and writes the result back into the cache.
		/// </summary>
		public CustomScriptDto LoadScript(Guid id, bool bypassCache = false)
		{
			if (!bypassCache)
			{
				return GetScriptCache().GetByKpIdOrVersion(id, IsScriptInTestMode);
			}

			return LoadScriptFromDatabase(id);
		}

		public CustomScriptDto LoadScriptByName(string scriptName, CustomScriptType scriptType = CustomScriptType.UserScript)
		{
			return GetScriptCache().GetByName(scriptType, scriptName, IsScriptInTestMode);
		}

		[Obsolete("Use LoadScript() instead. (double implementation)")]
		public CustomScriptDto LoadScriptByScriptKpId(Guid scriptKpId)
		{
			return GetScriptCache().GetForKpId(scriptKpId, IsScriptInTestMode);
		}

		public CustomScriptDto LoadScriptByTypeAndName(CustomScriptType scriptType, string scriptName)
		{
			return GetScriptCache().GetByName(scriptType, scriptName, IsScriptInTestMode);
		}

		/// <summary>
		/// Returns null when the KP id has no versions. Creator and modifier names are null when no
		/// matching user exists, and SingleOrDefault throws if two users share an id.
		/// </summary>
		public CustomScriptDto LoadScriptFromDatabase(Guid scriptKpId)
		{
			using (var dbContext = _dbFactory.Create())
			{
				// Takes the most recently created version of the script, matching the cache build.
				var script = (from item in dbContext.SYS_SCRIPTSVERSIONS.Include(x => x.SYS_SCRIPTSKP).AsNoTracking()
							  where item.SYS_SCRIPTSKP_ID == scriptKpId
							  orderby item.REC_DATE descending
							  select item).FirstOrDefault();

				if (script == null)
				{
					return null;
				}

				var result = Map.LbMapper.Map<CustomScriptDto>(script);

				result.CreatorName = dbContext.LBUser.AsNoTracking().SingleOrDefault(item => item.UserID == script.REC_USER)?.LoginName;
				result.ModifierName = dbContext.LBUser.AsNoTracking().SingleOrDefault(item => item.UserID == script.CHG_USER)?.LoginName;

				// An empty category defaults to the Extensions program event category.
				if (string.IsNullOrEmpty(result.Category))
				{
					result.Category = ProgramEventCategoryAttribute.ProgramEventCategory(ProgramEventCategory.Extensions);
				}

				// Update the cache so that all users reveive the changed definition.
				var scriptCache = GetScriptCache();
				scriptCache.Update(result);

				return result;
			}
		}

		/// <summary>
		/// With bypassCache the whole cache is rebuilt from the database first. Without a category,
		/// every script is listed with the test-mode choice made per script.
		/// </summary>
		public List<CustomScriptInfo> LoadScriptList(CustomScriptType? category, bool bypassCache = false)
		{
			if (bypassCache)
			{
				LoadScriptListFromDatabase();
			}

			var result = new List<CustomScriptInfo>();

			if (category == null)
			{
				result.AddRange(GetScriptCache().GetAll(IsScriptInTestMode).Select(ToCustomScriptInfo));
			}
			else
			{
				// A predicate accepting every id is passed where other lookups pass
				// IsScriptInTestMode.
				var cachedScript = GetScriptCache().GetByCategory(category.Value, guid => true);
				if (cachedScript.HasItems())
				{
					result.AddRange(cachedScript.Select(ToCustomScriptInfo));
				}
			}

			// Each entry's online help flag is computed after the list is built, for both
			// branches.
			result.ForEach(item =>
			{
				item.HasOnlineHelpTopic = GetHasOnlineHelpTopic(item);
			});

			return result;
		}

		public void LoadScriptListFromDatabase()
		{
			InitializeScriptCache(true);
		}

		

		/// <summary>
		/// Removing a version id that has no cached result does nothing.
		/// </summary>
		public void RemoveFromCompiledScripts(CustomScriptDto script)
		{
			lock (_lockCompiledScripts)
			{
				CompiledScriptsResults.RemoveIfContainsKey(script.ScriptVersionId);
			}
		}

		/// <summary>
		/// Clears the cache and rebuilds it from the database. Any exception is returned inside the
		/// OperationResult instead of being thrown. If no cache existed, GetScriptCache builds one
		/// first, which is then cleared and built again.
		/// </summary>
		public OperationResult RepositoryInvalidate(CustomScriptDto script)
		{
			try
			{
				var scriptCache = GetScriptCache();
				scriptCache.Clear();

				return InitializeScriptCache(true);
			}
			catch (Exception exception)
			{
				return new OperationResult(exception);
			}
		}

		/// <summary>
		/// Test mode is tracked per logged-in user; without a login nothing changes. When no set is
		/// stored in global data, neither branch changes anything.
		/// </summary>
		public void SetTestMode(bool testMode, Guid scriptKpId)
		{
			var loginUserId = IdentityService.LoginUserID;
			if (loginUserId == null)
			{
				return;
			}

			if (!testMode)
			{
				if (CustomScriptsInTestMode?.Contains((scriptKpId, loginUserId.Value)) == true)
				{
					CustomScriptsInTestMode.Remove((scriptKpId, loginUserId.Value));
				}
			}
			else
			{
				if (CustomScriptsInTestMode?.Contains((scriptKpId, loginUserId.Value)) == false)
				{
					CustomScriptsInTestMode?.Add((ScriptKpId:scriptKpId, UserId: loginUserId.Value));
				}
			}
		}
		
		/// <summary>
		/// Builds the cache lazily. A thread waiting on the lock calls InitializeScriptCache too,
		/// but by then the cache usually exists, so it is not built again. Still finding no cache
		/// afterwards is an error.
		/// </summary>
		private ScriptCache GetScriptCache()
		{
			var scriptCache = _cachingService.GlobalData.Get<ScriptCache>("ScriptCache");
			if (scriptCache is null)
			{
				lock (_lockScriptCacheCreation)
				{
					InitializeScriptCache();
					scriptCache = _cachingService.GlobalData.Get<ScriptCache>("ScriptCache");
				}
			}

			if (scriptCache == null)
			{
				throw new Exception("ScriptCache is null after InitializeScriptCacheAsync(), this should not happen! Scripting service could not be initialized. Check the logs for more information.");
			}

			return scriptCache;
		}

		/// <summary>
		/// Both the script and the current user must match. A null user id matches no stored pair,
		/// and a missing set yields false.
		/// </summary>
		private bool IsScriptInTestMode(Guid scriptKpId)
		{
			Guid? userId = IdentityService.LoginUserID;
			return CustomScriptsInTestMode?.Any(item => item.ScriptKpId == scriptKpId && item.UserId == userId) ?? false;
		}
	}
}

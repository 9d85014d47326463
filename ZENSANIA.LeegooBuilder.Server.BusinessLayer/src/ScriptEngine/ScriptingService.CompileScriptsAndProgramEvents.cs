/*
 * Resolves compiled assemblies for custom script versions and runs, versions, debugs and deletes
 * scripts. CompileScripts walks each usable script through a chain of sources: the in-memory
 * compiled-script cache, then LAC entries, then compilation rows in the database, and it compiles
 * only what is still missing. The program-event overloads check an attribute on the event type to
 * decide whether the caller or the method disposes the ScriptContextBase. DebugScript can clear
 * all three cache levels for one version before running it.
 */
using Autofac;
using ZENSANIA.BasicHelpers.Helpers;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.EntityHelpers;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ScriptBaseClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Settings;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Utilities;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Parameters;
using ZENSANIA.LeegooBuilder.Common.Security;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
// using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Crm;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Interfaces;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DynamicEntities;
using ZENSANIA.SerializeHelper;
using ZENSANIA.SqlDataStructureHelper;
using ZENSANIA.SqlDataStructureHelper.Enums;
using ZENSANIA.SqlServerAndDatabaseHelper;
using Microsoft.EntityFrameworkCore;
using NLog;
// using ScriptingToolsAndUtilities.Helpers;
using ScriptingToolsAndUtilities.Models;
using ScriptingToolsAndUtilities.Models.CompilerMessages;
using ScriptingToolsAndUtilities.Models.ParameterClasses;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Loader;
using Proposal = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.Proposal;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine
{
	public partial class ScriptingService : ServiceBase, IScriptingService
	{
		/// <summary>
		/// Returns compiler messages only for scripts that were actually compiled in this call;
		/// scripts served from any cache add nothing to the list. compileReturnParametersList stays
		/// null unless at least one script needed compiling.
		/// </summary>
		public List<CompilerMessagesBase> CompileScripts(List<CustomScriptDto> customScriptVersions, out List<CompileReturnParameters> compileReturnParametersList, StartCompilingDelegate startCompilingDelegate = null, bool bypassCache = false, bool forceToUseTheLatestRelease = false, CompilerLanguage language = CompilerLanguage.BestMatching, bool setCheckSum = false)
		{
			// The message is only logged; execution continues with the steps below.
			if (global::ZENSANIA.LeegooBuilder.Common.CommonTypes.Settings.StaticData.AppSettings.ExternalDebug.IsEnabled == true)
			{
				Logger.Info("ExternalDebugMode is enabled. Compiling script(s) '" + String.Join(", ", customScriptVersions.Select(cs => cs.Name)) + "' is skipped. Scripts will use the external assembly, instead.");
			}

			// Start of the timing that the single-script telemetry record uses at the end.
			var startTime = DateTime.UtcNow;

			// Ensure that the dynamic entities assembly is up-to-date
			DynamicEntitiesService.EnsureAssemblyIsReadyToUse();

			var result = new List<CompilerMessagesBase>();
			compileReturnParametersList = null;

			// Only scripts with non-empty source in Editing or Release status take part; all
			// others get no ScopeName or CanCompile update.
			var usedCustomScriptVersions = customScriptVersions.Where(customScript => !String.IsNullOrEmpty(customScript.SourceCode)
				 && customScript.Status is
					 CustomScriptStatus.Editing or
					 CustomScriptStatus.Release).ToList();

			var usedDetails = new Dictionary<Guid, LocalAssemblyRepositoryEntry>();

			usedCustomScriptVersions.ForEach(customScript =>
			{
				// Try to find the script in db
				var script = _dbFactory.Create().SYS_SCRIPTSVERSIONS
					 .FirstOrDefault(item => item.SYS_SCRIPTSVERSIONS_ID == customScript.ScriptVersionId);

				if (script != null)
				{
					// If the script is found in DB, it will be used in this process
					usedDetails.Add(customScript.ScriptVersionId, new LocalAssemblyRepositoryEntry
					{
						ScriptId = customScript.ScriptVersionId,
						SourceCode = customScript.SourceCode!,
						Hash = CalculateSha1Hash(customScript.SourceCode),
						UpdatedAt = DateTime.UtcNow
					});
				}
			});

			DynamicEntitiesService.IsAssemblyIsReadyToUse();

			var compiledCustomScriptVersions = new Dictionary<CustomScriptDto, CompilationResult>();

			var cachedInLac = new Dictionary<CustomScriptDto, LocalAssemblyRepositoryEntry>();
			var cachedInDb = new Dictionary<CustomScriptDto, SYS_SCRIPTSCOMPILATIONS>();

			foreach (var customScript in usedCustomScriptVersions)
			{
				// With bypassCache a cached result is removed instead of used, so the script falls
				// through to the LAC, database and compile stages below.
				var compiledAssemblyResult = GetCachedCompilationResult(customScript);

				if (compiledAssemblyResult != null)
				{
					if (!bypassCache)
					{
						compiledCustomScriptVersions.Add(customScript, compiledAssemblyResult);
						// ScopeName becomes null when the cached result holds no assembly.
						customScript.ScopeName = compiledAssemblyResult.Assembly?.ManifestModule.ScopeName;
						customScript.CanCompile = compiledAssemblyResult.Success;
					}
					else
					{
						RemoveFromCompiledScripts(customScript);
					}
				}
			}

			(usedCustomScriptVersions.Except(compiledCustomScriptVersions.Keys)).ForEach(customScript =>
			{
				// Try to find assembly in LAC
				var lacResult = LacEntries.FirstOrDefault(entry => entry.ScriptId.Equals(customScript.ScriptVersionId)
					 && entry.HashCode == CalculateHashCode(customScript));

				// Entries without assembly bytes are treated as misses.
				if (lacResult?.AssemblyBytes != null)
				{
					var assemblyFromLac = SelfAssemblyFactory.CreateFromAssemblyBytes(lacResult.AssemblyBytes);
					customScript.ScopeName = assemblyFromLac.ManifestModule.ScopeName;
					// AddToCompiledScripts does not update compiledCustomScriptVersions, so
					// cachedInLac records these hits and is excluded in the later stages.
					AddToCompiledScripts(
						customScript,
						new CompilationResult(assemblyFromLac, null)
						{
							Language = lacResult.Language,
							Success = true,
						});
					customScript.CanCompile = true;
					cachedInLac.Add(customScript, lacResult);
				}
			});

			// The database lookup runs when the setting is false or null and is skipped only when
			// it is true.
			if (global::ZENSANIA.LeegooBuilder.Common.CommonTypes.Settings.StaticData.AppSettings.DoNotCacheScriptCompilationsInDatabase != true)
			{
				// Try to find assembly in database
				var requestedHashCodes = new List<String>();
				(usedCustomScriptVersions.Except(compiledCustomScriptVersions.Keys).Except(cachedInLac.Keys))
					 .ForEach(customScript => requestedHashCodes.Add(CalculateHashCode(customScript)));
				// No query is sent when every script was already served from memory or LAC.
				if (requestedHashCodes.Count > 0)
				{
					var mustSaveEntities = false;
					using (var entity = _dbFactory.Create())
					{
						// One query fetches all rows for the requested hashes; rows with null
						// ASSEMBLYDATA are excluded.
						entity.SYS_SCRIPTSCOMPILATIONS.Where(item => requestedHashCodes.Contains(item.HASH) && item.ASSEMBLYDATA != null).ToList()
							 .ForEach(item =>
							 {
								 item.UpdateMustBeSaved = false;

								 // Each row goes to the first used script that has no LAC or
								 // database hit yet and has the same hash. Example: two DTOs with
								 // equal hashes and one row give the row to the first DTO, and the
								 // second goes on to compilation.
								 var customScript = usedCustomScriptVersions.FirstOrDefault(usedScript => !cachedInLac.ContainsKey(usedScript)
									 && !cachedInDb.ContainsKey(usedScript)
									 && CalculateHashCode(usedScript) == item.HASH);

								 if (customScript != null)
								 {
									 var assemblyFromDatabase = SelfAssemblyFactory.CreateFromBytes(item.ASSEMBLYDATA);
									 customScript.ScopeName = assemblyFromDatabase.ManifestModule.ScopeName;
									 // The language is recorded as CSharp for every database hit,
									 // because the row carries no language here.
									 AddToCompiledScripts(customScript, new CompilationResult(assemblyFromDatabase, null)
									 {
										 Language = CompilerLanguage.CSharp.ToString(),
										 Success = true
									 });
									 customScript.CanCompile = true;
									 cachedInDb.Add(customScript, item);
								 }
							 });
						if (mustSaveEntities)
						{
							entity.SaveChanges();
						}
					}
				}
			}

			// Find scripts that are cached in db
			var missingCustomScriptVersions = (usedCustomScriptVersions.Except(compiledCustomScriptVersions.Keys)
				 .Except(cachedInLac.Keys)).Except(
					 cachedInDb.Keys).ToList();
			if (missingCustomScriptVersions.Count > 0)
			{
				// Only the remaining scripts are passed to the compiler, with the caller's
				// delegate and language.
				var compileReturnParameters = InternalCompileScripts(missingCustomScriptVersions, startCompilingDelegate, language);
				compileReturnParametersList = compileReturnParameters;

				compileReturnParameters?.ForEach(compileReturnParameter =>
				{
					var scriptCache = GetScriptCache();
					// First throws if the compiler returns a ScriptVersionId that is not among the
					// missing scripts.
					var customScript = missingCustomScriptVersions.First(script => script.ScriptVersionId == compileReturnParameter.ScriptVersionId);
					AddToCompiledScripts(customScript, compileReturnParameter.CompilationResult);
					result.Add(compileReturnParameter.CompilerMessages);

					// update used header infomrations
					// The cached script object may be a different instance from the caller's DTOs.
					// Every used entry with the same KpId and Version receives the compiled class
					// names, scope name and checksum.
					usedCustomScriptVersions.Where(usedScript => usedScript.ScriptsKpId == customScript.ScriptsKpId
																 && usedScript.Version == customScript.Version).ForEach(usedScript =>
					{
						usedScript.ClassNames = customScript.ClassNames;
						usedScript.ScopeName = customScript.ScopeName;
						usedScript.AssemblyCheckSum = customScript.AssemblyCheckSum;
					});
				});
			}

			// Telemetry is recorded only when exactly one script was passed in, counted before
			// filtering. The time covers all cache lookups as well as compilation, for example 250
			// ms when a database hit and no compile happened.
			if (customScriptVersions.Count == 1)
			{
				var script = customScriptVersions.First();
				var compileTime = (int)(DateTime.UtcNow - startTime).TotalMilliseconds;

				var recordTelemetryParameters = new RecordTelemetryParameters(
					TelemetryContext.Script,
					script.Name,
					script.Description,
					compileTime,
					true,
					true
				);

				var operationResult = SynchronousAsyncRunner.Run(async () => await TelemetryService.RecordTelemetryAsync(recordTelemetryParameters));
			}

			return result;
		}

		

		/// <summary>
		/// Returns the given script unchanged when its hash equals the stored version's hash;
		/// otherwise it returns a new, unsaved version object with Editing status.
		/// </summary>
		public CustomScriptDto CreateNewCustomScriptVersion(CustomScriptDto originalScriptFromDatabase, CustomScriptDto script)
		{
			// Check, if source code really has been modified
			CalculateHashCode(originalScriptFromDatabase, out var sha1Database);
			// The hash comparison covers what CalculateHashCode includes, so a change outside it
			// does not count as modified.
			CalculateHashCode(script, out var sha1Script);
			if (sha1Database == sha1Script)
			{
				return script;
			}

			// Create shallow clone to copy simple field values
			var newVersion = script.Clone() as CustomScriptDto;

			 //Make sure that the new version does not have emptyID
			newVersion.ScriptsKpId = script.ScriptsKpId;

			// A new version always starts in Editing status, whatever the status of the source
			// version.
			newVersion.Status = CustomScriptStatus.Editing;
			newVersion.IsTestMode = script.IsTestMode;

			// Copy editable atributes
			newVersion.SourceCode = script.SourceCode;
			newVersion.EnvironmentSettings = script.EnvironmentSettings;
			newVersion.ModificationDate = DateTime.UtcNow;
			// Guid.Empty is used when no user is logged in.
			newVersion.ModifierId = IdentityService.LoginUserID ?? Guid.Empty;

			// Get max version
			using (var entity = _dbFactory.Create())
			{
				// The number is taken from the database, not from the DTO. Example: stored
				// versions 1, 2 and 5 give 6. The new version is not saved here.
				var maxScriptVersion = entity.SYS_SCRIPTSVERSIONS.Where(item => item.SYS_SCRIPTSKP_ID == script.ScriptsKpId).AsNoTracking()
					 .Max(item => item.VERSION);

				newVersion.Version = maxScriptVersion + 1;
			}

			return newVersion;
		}

		/// <summary>
		/// Marks the caller's DTO as running in debug mode before executing it with a freshly
		/// created script context.
		/// </summary>
		public ScriptExecuteResult DebugScript(
			Proposal currentProposal,
			CustomScriptDto customScript,
			bool doNotUseCache = false,
			params object[] arguments)
		{
			// Run as debug
			customScript.RunningInDebugMode = true;
			// With doNotUseCache the in-memory, LAC and database copies of this version are all
			// removed, so ExecuteScript works from the current source.
			if (doNotUseCache)
			{
				// Clear all caches if required
				RemoveFromCompiledScripts(customScript);
				// All LAC entries for this version id are removed, whatever their hash.
				LacEntries.RemoveWhere(x => x.ScriptId.Equals(customScript.ScriptVersionId));

				if (global::ZENSANIA.LeegooBuilder.Common.CommonTypes.Settings.StaticData.AppSettings.DoNotCacheScriptCompilationsInDatabase != true)
				{
					using (var entity = _dbFactory.Create())
					{
						// Only the first compilation row matching the version id is removed.
						var dbCacheScriptCompilations = entity.SYS_SCRIPTSCOMPILATIONS.FirstOrDefault(item =>
							 item.SYS_SCRIPTSVERSIONS_ID.Equals(customScript.ScriptVersionId));
						if (dbCacheScriptCompilations != null)
						{
							entity.SYS_SCRIPTSCOMPILATIONS.Remove(dbCacheScriptCompilations);
							entity.SaveChanges();
						}
					}
				}
			}

			// Execute it
			return ExecuteScript(ScriptContextBaseFactory.GenerateScriptContextBase(), currentProposal, customScript, arguments);
		}

		/// <summary>
		/// Returns false with an error message when the script is not found or the validator
		/// refuses deletion; usedByList comes from the validator.
		/// </summary>
		public Boolean DeleteScript(Guid id, out string errorMessage, out string usedByList)
		{
			var script = GetScriptCache().GetByKpIdOrVersion(id, IsScriptInTestMode, true);
			if (script == null)
			{
				errorMessage = $"Script with ID {id} not found";
				usedByList = string.Empty;
				return false;
			}
			// The validator fills errorMessage and usedByList, for example with the objects that
			// still use the script.
			if (!_serverValidator.ValidatePrerequisitesDeleteCustomScript(script, IdentityService.LoginLanguage, out errorMessage, out usedByList))
			{
				return false;
			}

			using (var dataContext = _dbFactory.Create())
			{
				// The stored file ids must be read before the documentation rows are deleted,
				// because those rows are the only link to the files.
				var fileIds = dataContext.ScriptDocumentation.Where(x => x.ScriptID == script.ScriptsKpId).Select(x => x.StoredFileID).ToList();

				dataContext.BulkDelete(dataContext.ScriptDocumentation.Where(x => x.ScriptID == script.ScriptsKpId));
				dataContext.BulkDelete(dataContext.StoredFile.Where(x => fileIds.Contains(x.StoredFileID)));

				// Child rows are deleted before the SYS_SCRIPTSKP row they reference.
				dataContext.BulkDelete(dataContext.SYS_SCRIPTSTESTASSIGNMENTS.Where(item => item.SYS_SCRIPTSKP_ID == script.ScriptsKpId));
				dataContext.BulkDelete(dataContext.SYS_SCRIPTSVERSIONS.Where(item => item.SYS_SCRIPTSKP_ID == script.ScriptsKpId));
				dataContext.BulkDelete(dataContext.SYS_SCRIPTSKP.Where(item => item.SYS_SCRIPTSKP_ID == script.ScriptsKpId));
			}

			// The cache is cleared only after the database rows are gone.
			GetScriptCache().RemovebyKpId(script.ScriptsKpId);

			// Only these three script types make clients reload their script list.
			_mustClientRefreshScriptList = script.Type.EqualsAny(
				 CustomScriptType.CustomEventTypeScripts,
				 CustomScriptType.ProductScripts,
				 CustomScriptType.ProductPartScripts);

			return true;
		}

		public Boolean DynamicEntitiesAssemblyHasJustBeenUpdated()
		{
			return DynamicEntitiesService.AssemblyHasJustBeenUpdated();
		}

		/// <summary>
		/// Prepends generated code with the entry method when a program event script lacks it. The
		/// DTO itself is not changed; the caller gets the new text through changedSourceCode.
		/// </summary>
		public OperationResult EnsureSecondImplementationExists(CustomScriptDto customScript, out Boolean sourceCodeChanged, out String changedSourceCode)
		{
			sourceCodeChanged = false;
			changedSourceCode = customScript.SourceCode;

			try
			{
				// Applies only to ProgramEvent scripts whose name parses, ignoring case, as a
				// ProgramEventTypes value; any other script is returned unchanged with success.
				if (customScript.Type == CustomScriptType.ProgramEvent
						&& !String.IsNullOrEmpty(customScript.Name)
						&& Enum.TryParse(customScript.Name, true, out ProgramEventTypes programEventType))
				{
					// Check, if second implementation is present in source code
					var newEntryMethodSignature = ProgramEvents.GetEntryMethodSignature(programEventType, true, out var className,
						out var methodParameterNames,
						out var methodParameterTypes, out var methodReturnTypeNames, out var entryMethodNameWithParameters);

					// The signature is searched in the cleaned source from LocCounter, ignoring
					// case.
					LocCounter.GetLinesOfCode(customScript.SourceCode, out var cleanedSourceCode);
					if (!cleanedSourceCode.ToLowerInvariant().Contains(newEntryMethodSignature.ToLowerInvariant()))
					{
						// Insert new example code into custom script
						var newSourceCode = ScriptInitializer.GenerateInitialSourceCode(customScript, null, newEntryMethodSignature, className,
							methodParameterNames,
							methodParameterTypes, methodReturnTypeNames, entryMethodNameWithParameters);
						// The generated code goes in front of the existing source, and the
						// existing code is kept.
						changedSourceCode = newSourceCode + customScript.SourceCode;
						sourceCodeChanged = true;
					}
				}

				return new OperationResult();
			}
			catch (Exception e)
			{
				// Any exception is returned as a failed OperationResult, and the out values keep
				// the original source.
				return new OperationResult(e);
			}
		}

		/// <summary>
		/// Executes the custom program event without disposing the ScriptContextBase instance,
		/// because the ScriptContextMustBeDisposedManually attribute is set.
		/// </summary>
		/// <param name="currentProposal">The proposal.</param>
		/// <param name="programEventType">Type of the program event.</param>
		/// <param name="disposeScriptContext">The delegate which can be used to dispose the ScriptContextBase instance,
		/// because the ScriptContextMustBeDisposedManually attribute is set</param>
		/// <returns>
		/// The result of the script execution.
		/// </returns>
		public ScriptExecuteResult ExecuteCustomProgramEvent(Proposal currentProposal, ProgramEventTypes programEventType, out DisposeScriptContextDelegate disposeScriptContext, params Object[] arguments)
		{
			// Each call creates a new context; the caller must dispose it through the returned
			// delegate.
			var scriptContextBase = ScriptContextBaseFactory.GenerateScriptContextBase();
			return ExecuteCustomProgramEvent(scriptContextBase, currentProposal, programEventType, out disposeScriptContext, arguments);
		}

		/// <summary>
		/// Executes the custom program event and disposes the ScriptContextBase instance,
		/// because the ScriptContextMustBeDisposedManually attribute is NOT set.
		/// </summary>
		/// <param name="currentProposal">The proposal.</param>
		/// <param name="programEventType">Type of the program event.</param>
		/// <returns>
		/// The result of the script execution.
		/// </returns>
		public ScriptExecuteResult ExecuteCustomProgramEvent(Proposal currentProposal, ProgramEventTypes programEventType, params Object[] arguments)
		{
			var scriptContextBase = ScriptContextBaseFactory.GenerateScriptContextBase();
			return ExecuteCustomProgramEvent(scriptContextBase, currentProposal, programEventType, arguments);
		}


		/// <summary>
		/// Executes the custom program event without disposing the ScriptContextBase instance,
		/// because the ScriptContextMustBeDisposedManually attribute is set.
		/// </summary>
		/// <param name="currentProposal">The proposal.</param>
		/// <param name="programEventType">Type of the program event.</param>
		/// <param name="disposeScriptContext">The delegate which can be used to dispose the ScriptContextBase instance,
		/// because the ScriptContextMustBeDisposedManually attribute is set</param>
		/// <returns>
		/// The result of the script execution.
		/// </returns>
		public ScriptExecuteResult ExecuteCustomProgramEvent(Business.Contracts.Structs.ScriptContextBase scriptContextBase, Proposal currentProposal, ProgramEventTypes programEventType, out DisposeScriptContextDelegate disposeScriptContext, params Object[] arguments)
		{
			// Guards the overloads against misuse. Events without the attribute must use the
			// overload that disposes the context itself.
			if (!CheckScriptContextMustBeDisposedManuallyAttribute(programEventType))
			{
				throw new Exception("ScriptContextMustBeDisposedManuallyAttribute is set to false. Use the other overload of this method without the delegate disposeScriptContext.");
			}
			return InternalExecuteCustomProgramEvent(scriptContextBase, currentProposal, programEventType, out disposeScriptContext, arguments);
		}

		/// <summary>
		/// Executes the custom program event and disposes the ScriptContextBase instance,
		/// because the ScriptContextMustBeDisposedManually attribute is NOT set.
		/// </summary>
		/// <param name="currentProposal">The proposal.</param>
		/// <param name="programEventType">Type of the program event.</param>
		/// <returns>
		/// The result of the script execution.
		/// </returns>
		public ScriptExecuteResult ExecuteCustomProgramEvent(Business.Contracts.Structs.ScriptContextBase scriptContextBase, Proposal currentProposal, ProgramEventTypes programEventType, params Object[] arguments)
		{
			if (CheckScriptContextMustBeDisposedManuallyAttribute(programEventType))
			{
				throw new Exception("ScriptContextMustBeDisposedManuallyAttribute is set to true. Use the other overload of this method with the delegate disposeScriptContext and dispose the ScriptContextBase manually.");
			}

			// The dispose delegate is discarded, because this overload disposes the context
			// itself.
			var result = InternalExecuteCustomProgramEvent(scriptContextBase, currentProposal, programEventType, out DisposeScriptContextDelegate disposeScriptContext, arguments);

			// Set MustBeDisposedManually to false to enable dispose on ScriptContextBase and all its properties (CommandSets and other Boundary elements)
			scriptContextBase.MustBeDisposedManually = false;
			scriptContextBase.Dispose();
          
			return result;
		}

		public ExecuteCustomScriptResult ExecuteCustomScript(Business.Contracts.Structs.ScriptContextBase scriptContextBase, Proposal currentProposal, Guid scriptId, CustomScriptArgs args)
		{
			// An unknown id is reported as a result with the error text "ScriptNotFound", not as
			// an exception.
			var scriptCacheItem = GetScriptCache().GetByKpIdOrVersion(scriptId, IsScriptInTestMode, false);

			if (scriptCacheItem == null)
			{
				return new ExecuteCustomScriptResult(
					new ScriptExecuteResult
					{
						ErrorMessage = "ScriptNotFound"
					});
			}

			// The args object is passed as a single-element argument array.
			var result = ExecuteScript(scriptContextBase, currentProposal, scriptCacheItem, new object[] { args });
			return new ExecuteCustomScriptResult(result);
		}
	}
}

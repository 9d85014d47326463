/*
 * Runs a stored script by loading a compiled assembly, creating the script class and calling
 * either its Main entry or a program-event method, then reports the outcome as a
 * ScriptExecuteResult. The assembly comes from the external debug build when that setting is on;
 * otherwise from the newest DLL in a per-script checkout folder, then the compilation cache, then
 * a fresh compile. A shared RunningScripts set, guarded by _lockRunningScripts, blocks a second
 * start of a custom script with the same unique id, and its entry is removed after the call or in
 * the outer catch. The remaining members search script sources for text, list usings and imports,
 * and return services the class holds.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using System.Security.Principal;
using System.Text.RegularExpressions;
using Autofac;
using CustomCryptor;
using ZENSANIA.BasicHelpers.Helpers;
using ZENSANIA.LeegooBuilder.Business.Contracts.Interfaces;
using ZENSANIA.EntityHelpers.Extensions;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Scripting;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ScriptBaseClasses;
using static ZENSANIA.LeegooBuilder.Common.CommonTypes.Settings.StaticData;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Parameters;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorMaintenance;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.MailSender;
using Microsoft.CodeAnalysis;
using Microsoft.Data.SqlClient;
using ScriptingToolsAndUtilities;
using ScriptingToolsAndUtilities.Models.CompilerMessages;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine;

public partial class ScriptingService
{
    /// <summary>
    /// Convenience overload that passes doNotTouchScriptContext as false, so the script engine
    /// instance is disposed after the run instead of the context members being restored.
    /// </summary>
    public ScriptExecuteResult ExecuteScript(Business.Contracts.Structs.ScriptContextBase scriptContextBase, Proposal currentProposal, CustomScriptDto customScriptVersion, params object[] arguments)
    {
        return ExecuteScript(scriptContextBase, false, currentProposal, customScriptVersion, arguments);
    }

    /// <summary>
    /// Main execution path. Most failures before invocation come back as a result with HasErrors
    /// set. Exceptions thrown by the script itself are caught, reported through
    /// OnScriptExceptionRaised and the exception handler, and stored in the result. Anything else
    /// that escapes, such as a bad argument cast or a missing event signature, goes to the outer
    /// catch, which unregisters the script and rethrows.
    /// </summary>
    public ScriptExecuteResult ExecuteScript(Business.Contracts.Structs.ScriptContextBase scriptContextBase, bool doNotTouchScriptContext, Proposal currentProposal, CustomScriptDto customScriptVersion, params object[] arguments)
    {
        _dynamicEntitiesService.IsAssemblyIsReadyToUse();

        DateTime startTime;

        TimeSpan runtime = TimeSpan.Zero;

        Exception exception = null;

        // When no matching version is found, the error message uses the id from the requested
        // version, because customScript is null here.
        CustomScriptDto customScript = GetRightVersion(customScriptVersion);

        if (customScript == null)
        {
            return new ScriptExecuteResult
            {
                ErrorMessage = $"Script with id {customScriptVersion.ScriptVersionId} not found",
                HasErrors = true
            };
        }
        else
        {
            Logger.Trace($"'{customScriptVersion.Name}', Version: '{customScript.Version}'");

            // The resolved version's debug flag is brought in line with the service-wide
            // IsDebugModeActive setting, with a null setting counting as false.
            if (customScript.RunningInDebugMode != (IsDebugModeActive ?? false))
            {
                customScript.RunningInDebugMode = IsDebugModeActive ?? false;
            }
        }

        bool alreadyRunning;
        using (_lockRunningScripts.EnterScope())
        {
            // Matching is by UniqueIdString. Entries with a null CustomScriptDto count as no
            // match. In this method only non-event scripts are added to RunningScripts, so this
            // check only blocks custom scripts started by name.
            alreadyRunning = RunningScripts.Any(item => item.CustomScriptDto?.UniqueIdString.Equals(customScript.UniqueIdString) ?? false);
        }
        if (alreadyRunning)
        {
            Logger.Debug("Script is already running: " + customScript.Name);

            return new ScriptExecuteResult
            {
                ErrorMessage = "Script '" + customScript.Name + "' is already running.",
                HasErrors = true
            };
        }

        // The start event is logged with the raw arguments before any assembly is loaded, so it is
        // written even when loading or compiling fails below.
        ScriptLogger.Write(ScriptLogEvent.StartExecutingScript, customScript, arguments);

        Logger.Debug("Script Start:  [" + customScript.Name + "]");

        // Cleared at every start and set again only in the outer catch, so
        // GetLatestScriptExecuteResult returns null after a run that did not throw out of this
        // method.
        _latestScriptExecuteResult = null;

        TimeSpan waitForUserElapsed = TimeSpan.Zero;

        // Static counter of the time spent waiting on message boxes. It is reset here, read right
        // after the script call, and later subtracted from the runtime for telemetry.
        ScriptEngineBase.ShowMessageBoxElapsed = TimeSpan.Zero;

        try
        {
            CompilationResult _cr = null;

            //START IF
            if (AppSettings.ExternalDebug.IsEnabled ?? false)
            {
                // In external debug mode the assembly is taken only from the externally built
                // file; the cache and compiler are not consulted at all.
                TryReloadExternalDebugAssembly();

                if (LatestExternalDebugAssembly == null)
                {
                    return new ScriptExecuteResult() { HasErrors = true, ErrorMessage = "ExternalDebugMode is enabled, but no compiled assembly for the scripts was found." };
                }

                CompilerMessagesBase _cm = new()
                {
                    AssemblyLocation = LatestExternalDebugAssembly.FullName,
                    Messages = []
                };
                // The result is marked successful with an empty message list, so it is handled
                // like a clean compilation further down.
                _cr = new CompilationResult(true, _cm, LatestExternalDebugAssembly);
                Logger.Info($"ExternalDebugMode is enabled. Executing this script '{customScriptVersion.Name}' using the external compiled assembly '{LatestExternalDebugAssemblyFileName}'.");
            }
            else
            {
                // The script's ScriptsKpId becomes a folder name under the checkout cache. A
                // rooted value is refused here before it is joined into the path.
                string safeSegment = customScript.ScriptsKpId.ToString();
                if (Path.IsPathRooted(safeSegment))
                {
                    return new ScriptExecuteResult() { HasErrors = true, ErrorMessage = "Invalid script path segment '" + safeSegment + "'." };
                }

                // For example, an id of 42 gives <checkout cache>/42/obj/debug. The folder only
                // exists while the script is checked out for editor debugging.
                string checkOutDirectory = Path.Join(SpecialFolderHelper.ScriptCheckoutLocalAssemblyCache, safeSegment, "obj", "debug");
                if (Directory.Exists(checkOutDirectory))
                {
                    string[] files = Directory.GetFiles(checkOutDirectory, "*.dll");
                    // The folder exists but holds no DLL yet, so the user is told to build first.
                    // No fallback to the cached compilation is made in this case.
                    if (!files.Any())
                    {
                        return new ScriptExecuteResult() { HasErrors = true, ErrorMessage = "You currently use VS Code for debuggung but the Assembly was not compiled, yet.\nPlease start debugging ('F5') in VS Code." };
                    }
                    // When several DLLs are present, the one with the latest write time wins,
                    // which is the most recent build.
                    string checkoutAssemblyName = files.OrderByDescending(f => File.GetLastWriteTimeUtc(f)).First();
                    if (File.Exists(checkoutAssemblyName))
                    {
                        Logger.Debug($"This script is currently checked out by VSCode. Using assembly '{checkoutAssemblyName}'");
                        CompilerMessagesBase _cmd = new()
                        {
                            AssemblyLocation = checkoutAssemblyName,
                            Messages = []
                        };
                        // A matching .pdb next to the DLL is optional. When it exists it is loaded
                        // with the assembly so the debugger gets source information.
                        string pdbFile = Path.ChangeExtension(checkoutAssemblyName, ".pdb");
                        byte[] rawAssembly = FileHelper.ReadAllBytes(checkoutAssemblyName);
                        byte[] rawSymbols = File.Exists(pdbFile) ? FileHelper.ReadAllBytes(pdbFile) : null;
                        // Every run uses a new collectible load context with a unique name. An
                        // assembly with the same identity can therefore be loaded again after each
                        // rebuild, which would not be possible twice in one context.
                        AssemblyLoadContext _loadContext = new($"ScriptContext_{Guid.NewGuid()}", isCollectible: true);
                        using MemoryStream asmStream = new(rawAssembly);
                        if (rawSymbols != null)
                        {
                            using MemoryStream symStream = new(rawSymbols);
                            Assembly loadedAssembly = _loadContext.LoadFromStream(asmStream, symStream);
                            _cr = new CompilationResult(true, _cmd, loadedAssembly);
                        }
                        else
                        {
                            Assembly loadedAssembly = _loadContext.LoadFromStream(asmStream);
                            _cr = new CompilationResult(true, _cmd, loadedAssembly);
                        }
                    }
                }

                // The cache is used when the checkout folder is missing or no assembly was loaded
                // from it.
                if (_cr == null)
                    _cr = GetCachedCompilationResult(customScript);

                if (_cr == null)
                {
                    Logger.Debug($"Script '{customScriptVersion.Name}' Not Found In CompiledScripts -> Start Compiling");

                    // Compiles the script as C#. Only error-level messages stop execution;
                    // warnings fall through to the second cache lookup.
                    CompilerMessagesBase _compilerMessages = CompileScript(customScript, null, false, false, CompilerLanguage.Csharp, false);

                    if (_compilerMessages != null && _compilerMessages.Errors().Messages.Any())
                    {
                        return new ScriptExecuteResult()
                        {
                            ErrorMessage = GenerateScriptNotCompileableMessage(customScript),
                            HasErrors = true,
                            CompilerMessages = _compilerMessages
                        };
                    }
                    else
                    {
                        // This relies on CompileScript having stored the new result in the cache.
                        // If it returned null and cached nothing, _cr stays null and the caller
                        // gets "Script not found!".
                        _cr = GetCachedCompilationResult(customScript);
                    }
                }
            }
            //END IF

            //START IF
            if (_cr != null)
            {
                // Lookup order: the class named from the current name scheme, then the legacy
                // scheme only when it yields a different name, then a fixed ScriptFile type as the
                // last fallback.
                string className = ScriptCheckoutHelper.EnsureValidScriptName(customScript.Name);

                Type loadedType = _cr.Assembly?.GetType($"MainModule.SourceCodeEditorUtilities.Scripting.{className}.ScriptFile_{className}");
                if (loadedType == null)
                {
                    string legacyName = ScriptCheckoutHelper.EnsureValidScriptNameLegacy(customScript.Name);
                    if (!string.Equals(legacyName, className, StringComparison.Ordinal))
                        loadedType = _cr.Assembly?.GetType($"MainModule.SourceCodeEditorUtilities.Scripting.{legacyName}.ScriptFile_{legacyName}");
                }
                if (loadedType == null)
                    loadedType = _cr.Assembly?.GetType("MainModule.SourceCodeEditorUtilities.Scripting.ScriptFile");

                if (currentProposal != null)
                {
                    // Companies, persons and owners are loaded into the proposal before the script
                    // sees it. This also happens when no type is found below.
                    ProposalService.LoadCompaniesPersonsAndOwners(currentProposal);
                }

                //START IF
                if (loadedType != null)
                {
                    // The context's own database, client, user variables and scripting service are
                    // saved first, because the service's instances are swapped in for the run and
                    // put back later when doNotTouchScriptContext is true.
                    ScriptContext scriptContext = new(customScript, scriptContextBase);

                    IDirectDBAccess dbTemp = scriptContext.Database;
                    IClientCommunicationService clCommTemp = scriptContext.ScriptContextBase.ClientCommunicationService;
                    IUserVariables userVarTemp = scriptContext.UserVariables;
                    IScriptingService scriptingServiceTemp = scriptContext.ScriptingService;

                    scriptContext.Database = DirectDbAccess;
                    scriptContext.ScriptContextBase.ClientCommunicationService = _client;
                    scriptContext.UserVariables = UserVariables;
                    scriptContext.ScriptingService = this;

                    AppDomain myTempDomain = AppDomain.CurrentDomain;

                    // LoadFromSameFolder resolves dependencies the script assembly asks for while
                    // it runs. It is attached only for the duration of the invocation and detached
                    // before the result is built.
                    ResolveEventHandler eventHandler = new(LoadFromSameFolder);
                    myTempDomain.AssemblyResolve += eventHandler;

                    Logger.Trace($"Script '{customScriptVersion.Name}' -> Creating Instance");

                    //START - Script Invokation
                    ScriptEngineBase scriptEngineBase = Activator.CreateInstance(loadedType, _client, scriptContext, currentProposal) as ScriptEngineBase;

                    // Global variables are set from the proposal right after construction, and the
                    // scripting service is set again on the engine's own context, since the
                    // constructor may have replaced it.
                    scriptEngineBase?.SetGlobalVariables(currentProposal);
                    if (scriptEngineBase != null) scriptEngineBase.ScriptContext.ScriptingService = this;

                    List<object> scriptResult = [];

                    List<string> outputValueNames = [];

                    // Case-insensitive parse of the script name: a name matching a
                    // ProgramEventTypes member goes to the event branch, and any other name runs
                    // as a custom script. Enum.TryParse also accepts numeric strings, so a name
                    // like "3" takes the event branch as well.
                    if (Enum.TryParse(customScript.Name, true, out ProgramEventTypes scriptEvent) == false)
                    {
                        using (_lockRunningScripts.EnterScope())
                        {
                            RunningScripts.Add(new RunningScript() { CustomScriptDto = customScript, ScriptContext = scriptContext.ScriptContextBase });
                        }

                        //Invoke CustomScript
                        ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.CustomScriptArgs args = (ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.CustomScriptArgs)arguments[0];

                        // The first argument is cast to CustomScriptArgs just above. A different
                        // or missing argument throws there and ends up in the outer catch.
                        PrepareCustomScriptArgs(args, currentProposal);

                        object mainResult = null;

                        try
                        {
                            startTime = DateTime.UtcNow;

                            Logger.Debug($"Invoking Custom Script '{customScriptVersion.Name}'");
                            // The engine is null when the created type does not derive from
                            // ScriptEngineBase. Main is then skipped, and mainResult and runtime
                            // stay at their defaults.
                            mainResult = scriptEngineBase?.Main(args);

                            runtime = DateTime.UtcNow - startTime;

                            waitForUserElapsed = ScriptEngineBase.ShowMessageBoxElapsed;
                        }
                        catch (Exception ex)
                        {
                            Logger.Debug("Error Invoking Custom Script '{customScriptVersion?.Name}':\\n {Ex}", ConsoleColor.Red, customScriptVersion.Name);

                            OnScriptExceptionRaised?.Invoke(customScript, ex);

                            exception = ex;
                            // In invocation mode the exception is rethrown to the outer catch,
                            // which unregisters the script and passes the error up instead of
                            // showing it.
                            if (_invokationMode ?? false)
                                throw;

                            CleanupBusyIndicator();
                            // The inner exception is used when there is one, so the handler
                            // reports the script's own error and not a wrapper.
                            ScriptEngineExceptionHandler _scriptExceptionHandler = new(this, customScript, ex.InnerException ?? ex);
                            _scriptExceptionHandler.Indicate();
                        }

                        // A null return adds nothing, which leaves ReturnValues empty rather than
                        // holding a single null.
                        if (mainResult != null)
                        {
                            scriptResult.Add(mainResult);
                        }

                        using (_lockRunningScripts.EnterScope())
                        {
                            // The registration is removed whether Main succeeded or failed,
                            // because its exceptions are caught above unless invocation mode
                            // rethrew them.
                            RunningScripts.RemoveWhere(item => item != null && (item.CustomScriptDto?.UniqueIdString.Equals(customScript.UniqueIdString) ?? false));
                        }
                    }
                    //START ELSE
                    else
                    {
                        // Both debug-invoke variants count as debug mode. That mode always prefers
                        // the second, new-entity-class hook.
                        ScriptVariant _variant = _runtimeInformationService.GetScriptVariant(); var _isInDebugMode = _variant == ScriptVariant.DebugInvoke || _variant == ScriptVariant.DebugInvokeBln; ;
                        // Outside debug mode, an event with a second hook for the new entity classes (LoadProjects,
                        // LoadProposals) takes that hook when the caller's first argument is of its type, else the older one.
                        MethodInfo newEntityClassesInfo = ProgramEvents.GetProgramEventMethodInfo(scriptEvent, true);
                        var useNewEntityClasses = _isInDebugMode || (arguments.Length > 0 && newEntityClassesInfo?.GetParameters().FirstOrDefault()?.ParameterType.IsInstanceOfType(arguments[0]) == true);
                        MethodInfo mInfo = useNewEntityClasses ? newEntityClassesInfo : ProgramEvents.GetProgramEventMethodInfo(scriptEvent, false);
                        // In debug mode, if no hook was found, EnsureSecondImplementationExists
                        // provides the isCs flag that picks which variant to look up again.
                        if (mInfo == null && _isInDebugMode)
                        {
                            EnsureSecondImplementationExists(customScriptVersion, out bool isCs, out string customArg);
                            mInfo = ProgramEvents.GetProgramEventMethodInfo(scriptEvent, isCs);
                        }

                        if (mInfo != null)
                        {
                            ParameterInfo[] parameters = mInfo.GetParameters();

                            // The array is sized to the method's parameter list, so trailing
                            // parameters the caller did not supply stay null, including the out
                            // slots that the invoked method fills.
                            object[] _args = new object[parameters.Count()];
                            for (int i = 0; i < arguments.Count(); i++)
                            {
                                _args[i] = arguments[i];
                            }

                            // CustomScriptArgs parameters are prepared as in the custom script
                            // path. The loop checks every parameter except the last one.
                            for (int i = 0; i < parameters.Count() - 1; i++)
                            {
                                if (parameters[i].ParameterType == typeof(ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.CustomScriptArgs))
                                {
                                    PrepareCustomScriptArgs(_args[i] as ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.CustomScriptArgs, currentProposal);
                                }
                            }

                            // Out parameter names are collected in declaration order, matching the
                            // order their values are appended to scriptResult after the call. For
                            // example, (CustomScriptArgs a, out bool cancel, out string msg) gives
                            // names [cancel, msg] and values [cancel value, msg value].
                            for (int i = 0; i < parameters.Length; i++)
                            {
                                if (parameters[i].IsOut)
                                {
                                    string methodName = parameters[i].Name;
                                    if (methodName is not null)
                                    {
                                        outputValueNames.Add(methodName);
                                    }
                                }
                            }

                            try
                            {
                                startTime = DateTime.UtcNow;

                                Logger.Trace($"Invoking Program Event '{customScriptVersion.Name}'");
                                // Reflection wraps exceptions thrown by the script in
                                // TargetInvocationException, which is why the handler below
                                // unwraps InnerException.
                                mInfo.Invoke(scriptEngineBase, BindingFlags.InvokeMethod, null, _args, null);

                                runtime = DateTime.UtcNow - startTime;

                                waitForUserElapsed = ScriptEngineBase.ShowMessageBoxElapsed;
                            }
                            catch (Exception ex)
                            {
                                Logger.Debug("Error Invoking Program Event '{customScriptVersion?.Name}':\\n {Ex}", ConsoleColor.Red, customScriptVersion.Name);

                                OnScriptExceptionRaised?.Invoke(customScript, ex);

                                exception = ex;
                                CleanupBusyIndicator();
                                ScriptEngineExceptionHandler _scriptExceptionHandler = new(this, customScript, ex.InnerException ?? ex);
                                _scriptExceptionHandler.Indicate();
                            }

                            // MethodInfo.Invoke writes out-parameter values back into _args, so
                            // those slots now hold what the event method assigned. After a failure
                            // they hold whatever was written before the throw.
                            for (int i = 0; i < parameters.Count(); i++)
                            {
                                if (parameters[i].IsOut)
                                {
                                    scriptResult.Add(_args[i]);
                                }
                            }
                        }
                        else
                        {
                            // Thrown inside the try, so the outer catch rethrows it to the caller;
                            // it has no inner exception, so it is rethrown as is.
                            throw new NotImplementedException("The program event method signature for " + customScript.Name + " was not found in class ScriptEngineBase");
                        }
                    }
                    //END ELSE

                    myTempDomain.AssemblyResolve -= eventHandler;

                    // Runtime is still zero here when the script threw, because it is only
                    // assigned after a successful call.
                    Logger.Debug($"Script Finish: [{customScript.Name}] ({(int)runtime.TotalMilliseconds}ms)");

                    // HasErrors reflects only exceptions caught around the script call, which are
                    // returned here rather than rethrown.
                    ScriptExecuteResult result = new()
                    {
                        ReturnValues = scriptResult,
                        OutputParameterNames = outputValueNames,
                        WaitForUserElapsedTime = waitForUserElapsed,
                        TotalRuntime = runtime,
                        Exception = exception,
                        HasErrors = exception != null
                    };

                    // Without the flag the engine is disposed. With it the engine is left alone
                    // and the context gets back the members saved before the run, so the caller
                    // can keep using that context.
                    if (!doNotTouchScriptContext)
                    {
                        scriptEngineBase?.Dispose();
                    }
                    else
                    {
                        scriptContext.Database = dbTemp;
                        scriptContext.ScriptContextBase.ClientCommunicationService = clCommTemp;
                        scriptContext.UserVariables = userVarTemp;
                        scriptContext.ScriptingService = scriptingServiceTemp;
                    }


                    // The end event logs the full result, including any caught exception.
                    ScriptLogger.Write(ScriptLogEvent.EndExecutingScript, customScript, result);

                    // Record telemetry data after script execution
                    RecordTelemetryParameters parameter = new(TelemetryContext.ExecuteScript, customScript.Name, customScript.Description, (int)(runtime - waitForUserElapsed).TotalMilliseconds, true, true);

                    // Telemetry is recorded synchronously with the runtime minus the user-wait
                    // time; for example, a 5000 ms run that waited 3000 ms on message boxes
                    // records 2000 ms.
                    SynchronousAsyncRunner.Run(() => TelemetryService.RecordTelemetryAsync(parameter));

                    return result;
                }
                //END IF
                else
                {
                    // The assembly loaded, but none of the three expected type names exist in it.
                    string message = "Type not found!";
                    Logger.Debug(message);
                    return new ScriptExecuteResult
                    {
                        ErrorMessage = message,
                        HasErrors = true
                    };
                }
                //END - Script Invokation
            }
            //END IF
            else
            {
                string message = "Script not found!";
                Logger.Debug(message);
                return new ScriptExecuteResult
                {
                    ErrorMessage = message,
                    HasErrors = true
                };
            }
        }
        catch (Exception exp)
        {
            // Every exception that leaves the try ends up here. The registration is removed first
            // so the script can be started again.
            using (_lockRunningScripts.EnterScope())
            {
                RunningScripts.RemoveWhere(item => item != null && (item.CustomScriptDto?.UniqueIdString?.Equals(customScript.UniqueIdString) ?? false));
            }

            // Script exceptions are rethrown unchanged with their original stack trace. Other
            // exceptions are unwrapped one level, recorded as the latest result, and then
            // rethrown.
            if (exp is ScriptException scriptException)
                ExceptionDispatchInfo.Capture(scriptException).Throw();
            Exception inner = exp is ScriptException ? exp : exp.InnerException ?? exp;

            ScriptExecuteResult result = new()
            {
                ErrorMessage = inner.Message,
                Stacktrace = inner.StackTrace,
                HasErrors = true,
            };

            _latestScriptExecuteResult = result;

            ExceptionDispatchInfo.Capture(inner).Throw();
            return null;
        }

    }

    /// <summary>
    /// Searches the source of every cached script version line by line and returns one entry per
    /// matching line, tagged with the script's name, version id and a search type derived from its
    /// script type.
    /// </summary>
    public IEnumerable<FullTextSearchInfo> FindScriptsWithText(string text, bool wholeWordOnly)
    {
        List<FullTextSearchInfo> result = [];

        foreach (CustomScriptDto script in GetScriptCache().GetAllVersions().ToList())
        {
            CustomScriptType? scriptType = script.Type;

            FullTextSearchType searchType = FullTextSearchType.ScriptStandard;

            // Script types without a case here, including a null type, keep the ScriptStandard
            // default.
            switch (scriptType)
            {
                case CustomScriptType.Standard:
                    searchType = FullTextSearchType.ScriptStandard;
                    break;
                case CustomScriptType.Chart:
                    searchType = FullTextSearchType.ScriptChart;
                    break;
                case CustomScriptType.DrawBackgroundImage:
                    searchType = FullTextSearchType.ScriptDrawBackgroundImage;
                    break;
                case CustomScriptType.DxfExport:
                    searchType = FullTextSearchType.ScriptDxfExport;
                    break;
                case CustomScriptType.LogicManager:
                    searchType = FullTextSearchType.ScriptLogicManager;
                    break;
            }

            if (!string.IsNullOrEmpty(script.SourceCode))
            {
                // Lines are split on Environment.NewLine and trimmed before matching. Row is
                // one-based, so a match on the third line gives Row 3.
                string[] lines = script.SourceCode.Split(Environment.NewLine);
                for (int i = 0; i < lines.Length; i++)
                {
                    // Only lines that begin with // after trimming are skipped. Code followed by a
                    // trailing comment is still searched.
                    string trimmedLine = lines[i].Trim();
                    //Do not include comment lines
                    if (!trimmedLine.StartsWith("//"))
                    {
                        // Matching, including the whole-word option, is delegated to the shared
                        // logic expression searcher.
                        if (ConfiguratorMaintenance.LogicExpressionSearcher.FindWordInText(wholeWordOnly, trimmedLine, text))
                        {
                            FullTextSearchInfo searchItem = new()
                            {
                                Name = script.Name,
                                Row = i + 1,
                                Type = searchType,
                                ReferenceId = script.ScriptVersionId,
                                SourceCodeTextLine = trimmedLine,
                                Information =  $"Version {script.Version}"
                            };

                            result.Add(searchItem);
                        }
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Returns the assembly references that ScriptingImportsHelper supplies for scripts, in a new
    /// list on every call.
    /// </summary>
    public List<string> GetAllScriptReferences()
    {
        List<string> imports = [];

        ScriptingImportsHelper.AddImports(imports);

        return imports;
    }

    /// <summary>
    /// Returns the standard script usings with any alias prefix removed. For example, "Alias =
    /// Some.Namespace" becomes "Some.Namespace", and entries without '=' are only trimmed.
    /// </summary>
    public List<string> GetAllScriptUsings()
    {
        List<string> usings = [];

        ScriptingUsingsHelper.AddUsings(usings);

        List<string> res = [];

        usings.ForEach(item =>
        {
            int equalsSignIndex = item.IndexOf('=');
            res.Add((equalsSignIndex != -1) ? item.Substring(equalsSignIndex + 1).Trim() : item.Trim());
        });

        return res;
    }

    /// <summary>
    /// Returns the client communication service that is also placed into the script context during
    /// execution.
    /// </summary>
    public IClientCommunicationService GetClientCommunicationService()
    {
        return _client;
    }

    public CustomCryptor.CustomCryptor GetCustomCryptor()
    {
        return CustomCryptor;
    }

    /// <summary>
    /// Builds the custom import list from the current script configuration on every call.
    /// </summary>
    public List<string> GetCustomImports()
    {
        List<string> customImports = [];

        ScriptingImportsHelper.AddCustomImports(customImports, ScriptingToolsAndUtilities.Statics.ScriptConfiguration);

        return customImports;
    }

    /// <summary>
    /// Builds the custom using list from the current script configuration on every call.
    /// </summary>
    public List<string> GetCustomUsings()
    {
        List<string> customUsings = [];

        ScriptingUsingsHelper.AddCustomUsings(customUsings, ScriptingToolsAndUtilities.Statics.ScriptConfiguration);

        return customUsings;
    }

    /// <summary>
    /// Forwards to the dynamic entities service, passing true to its file name lookup.
    /// </summary>
    public string GetDynamicEntitiesAssemblyFileName()
    {
        return DynamicEntitiesService.GetAssemblyFileName(true);
    }

    public Assembly GetDynamicEntitiesAssemblyInstance()
    {
        return DynamicEntitiesService.GetDynamicEntityAssembly();
    }

    public List<string> GetDynamicEntitiesDbSetClasses()
    {
        return DynamicEntitiesService.GetDynamicEntitiesDbSetClasses();
    }

    /// <summary>
    /// Holds a value only when the last ExecuteScript call ended in its outer catch; the value is
    /// reset to null at the start of each run.
    /// </summary>
    public ScriptExecuteResult GetLatestScriptExecuteResult()
    {
        return _latestScriptExecuteResult;
    }

    public ZENSANIA.MailSender.MailSender GetMailSender()
    {
        return MailSender;
    }

    /// <summary>
    /// Delegates to the substitution service and returns the hierarchy tree, or null when the
    /// lookup reports failure.
    /// </summary>
    public TreeStructure<ObjectHierarchyItem> GetObjectHierarchy(Proposal proposal, Guid configurationItemId)
    {
        var result = _substitutionService.GetObjectHierarchy(proposal, configurationItemId, out TreeStructure<ObjectHierarchyItem> objectHierarchyDto);
        if (result.Successful == false) return null;

        return objectHierarchyDto;
    }

}

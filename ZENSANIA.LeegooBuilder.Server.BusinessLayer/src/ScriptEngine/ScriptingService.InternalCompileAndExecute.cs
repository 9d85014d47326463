/*
 * Builds one compilable C# unit per custom script, compiles batches of scripts, and runs the
 * script bound to a program event against a proposal. GenerateSource writes the unit in a fixed
 * order: a distribution define, usings, assembly attributes, a namespace named after the sanitized
 * script name, every ScriptHelper script, an optional ScriptFile_ wrapper class with snippets,
 * then the script body. InternalCompileScripts turns each generated source into CompileParameters
 * and passes the whole batch to the compiler wrapper. InternalExecuteCustomProgramEvent reuses a
 * cached compilation or compiles under a lock, then executes with VK fields and the configurator
 * logic service adjusted, and restores both afterwards. LoadFromSameFolder resolves assemblies
 * that scripts reference at runtime.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

using ZENSANIA.BasicHelpers.Extensions;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Business.Contracts.Structs;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Definitions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ScriptBaseClasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorMaintenance.Contracts;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper;
using ZENSANIA.MailSender.Model;

using ScriptingToolsAndUtilities;
using ScriptingToolsAndUtilities.Models.CompilerMessages;
using ScriptingToolsAndUtilities.Models.ParameterClasses;
using static ScriptingToolsAndUtilities.Statics;

using static ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.Map;
using StaticData = ZENSANIA.LeegooBuilder.Common.CommonTypes.Settings.StaticData;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine
{
    public partial class ScriptingService : ServiceBase, IScriptingService
    {
        #region Methods

        private string GenerateSource(CustomScriptDto customScript, out CompilerMessagesBase missingSnippetErrors)
        {
            var usingStings = new List<string>();
            var importStings = new List<string>();
            ScriptingImportsHelper.AddImports(importStings);
            ScriptingUsingsHelper.AddUsings(usingStings);

            using var finalsource = new StringWriter();
            // Defines a symbol named after the current distribution in upper case, so script code
            // can branch on it with #if.
            finalsource.WriteLine($"#define {Enum.GetName(_runtimeInformationService.GetLeegooDistibution())?.ToUpper()}");
            finalsource.WriteLine("#line hidden");
            finalsource.WriteLine("#nullable enable");

            // Splits the script into its snippet sources and the remaining code. The remaining
            // code is written last, after the wrapper class header and the snippets.
            var snippets = CollectSnippets(customScript.SourceCode, out missingSnippetErrors, out var codeOutSideSnippets);

            StringWriter sourceCodeOutSideSnippets = new();
            sourceCodeOutSideSnippets.Write(codeOutSideSnippets);

            // add inports
            foreach (string import in usingStings)
            {
                finalsource.WriteLine($"using {import};");
            }

            // Custom usings follow the built-in ones, so a script unit gets both sets.
            GetCustomUsings().ForEach(usingDirective => finalsource.WriteLine($"using {usingDirective};"));

            Assembly version = Assembly.GetExecutingAssembly();
            Version? ver = version.GetName().Version;
            object[] attributes = version.GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
            string copyRight = attributes.Length > 0 ? ((AssemblyCopyrightAttribute) attributes[0]).Copyright : string.Empty;

            finalsource.WriteLine("[assembly: AssemblyTitle(\"Leegoo Builder Custom Script\")]");
            finalsource.WriteLine($"[assembly: AssemblyVersion(\"{ver}\")]");
            finalsource.WriteLine($"[assembly: AssemblyFileVersion(\"{ver}\")]");
            finalsource.WriteLine($"[assembly: AssemblyInformationalVersion(\"{ver}\")]");
            finalsource.WriteLine("[assembly: AssemblyCompany(\"Example Vendor Ltd\")]");
            finalsource.WriteLine("[assembly: AssemblyProduct(\"LEEGOO BUILDER G3\")]");
            finalsource.WriteLine($"[assembly: AssemblyCopyright(\"{copyRight}\")]");
            // The sanitized name is reused in the namespace and in the class name, so both stay
            // consistent for one script.
            string sanitizedName = ScriptCheckoutHelper.EnsureValidScriptName(customScript.Name);
            finalsource.WriteLine("namespace MainModule.SourceCodeEditorUtilities.Scripting." + sanitizedName + "\n{");

            // Every ScriptHelper script is pasted into every unit, inside the namespace but
            // outside the wrapper class. Helper types are therefore visible to each script, and a
            // ScriptHelper being compiled also sees the others.
            List<CustomScriptDto> scriptsHelper = LoadScriptsByCategory(CustomScriptType.ScriptHelper);

            if (scriptsHelper.HasItems())
            {
                finalsource.WriteLine("#region ScriptHelpers");
                scriptsHelper.ForEach(scriptHelper => finalsource.WriteLine(scriptHelper.SourceCode));
                finalsource.WriteLine("#endregion");
            }

            // ScriptHelper scripts get no wrapper class, so their code sits directly in the
            // namespace. The matching closing brace is written only under the same condition
            // further down.
            if (customScript.Type != CustomScriptType.ScriptHelper)
            {
                finalsource.WriteLine("public class ScriptFile_" + sanitizedName + " : ScriptEngineBase\n{");
                finalsource.WriteLine(" /// <summary> Default constructor </summary>\n");
                // The doubled brace in the interpolated part emits "{", and the appended "}"
                // closes it, giving an empty constructor that only forwards client, context and
                // proposal to ScriptEngineBase.
                finalsource.WriteLine(" public ScriptFile_" + $@"{sanitizedName}(IClientCommunicationService client, ScriptContext scriptContext, Proposal proposal): base(client, scriptContext, proposal){{" + "}\n");

                finalsource.WriteLine("[Obsolete(\"Use DynamicEntity instead!\")]");
                finalsource.WriteLine("private ZENSANIA.LeegooBuilder.Server.BusinessLayer.DynamicEntities.DynamicEntity Entities => (ZENSANIA.LeegooBuilder.Server.BusinessLayer.DynamicEntities.DynamicEntity)ScriptContext.DynamicEntitiesService.GetDynamicEntityInstance();");
            }

            for (int counter = 0; counter < snippets.Count(); counter++)
            {
                finalsource.WriteLine(snippets[counter].SourceCode);
            }

            finalsource.WriteLine("#line 1");
            finalsource.WriteLine(sourceCodeOutSideSnippets.ToString());
            // The first brace closes the wrapper class and the second closes the namespace. The
            // order must mirror the opening lines.
            if (customScript.Type != CustomScriptType.ScriptHelper)
            {
                finalsource.WriteLine("}\n");
            }

            finalsource.WriteLine("}\n");

            Logger.Debug("Compile [" + customScript.Name + "]");

            var completeSource = finalsource.ToString();

            // The prepared source is dumped only when the script's debug flag differs from
            // IsDebugModeActive (null counts as false) and the setting is on. The lock keeps
            // concurrent compiles from writing CurrentScript.cs at the same time.
            if (customScript.RunningInDebugMode != IsDebugModeActive.GetValueOrDefault())
            {
                if (StaticData.AppSettings.DebugSettings.WritePreparedCurrentScriptSourceFile == true)
                {
                    using (_lockWriteCurrentScript.EnterScope())
                    {
                        using StreamWriter writer = new(Path.Combine(SpecialFolderHelper.LbNet, "CurrentScript.cs"));
                        writer.Write(completeSource);
                    }
                }
            }

            return completeSource;
        }

        private static bool GetHasOnlineHelpTopic(CustomScriptInfo scriptInfo) => ProgramEventsWithOnlineHelpTopic.Contains(scriptInfo.Name);

        /// <summary>
        /// Falls back to Guid.Empty when no user is logged in, loads that user's mail sender
        /// configuration, and maps it to a MailSenderServer.
        /// </summary>
        private static MailSenderServer GetMailsenderServer(ILBUsersService usersService, IIdentityService identityService)
        {
            var userId = identityService.LoginUserID ?? Guid.Empty;
            var lbUser = usersService.GetLBUserForUserID(userId);
            var mailSenderConfiguration = usersService.GetMailSenderConfigurationFromUser(lbUser);
            return LbMapper.Map<MailSenderServer>(mailSenderConfiguration);
        }

        /// <summary>
        /// For each script, the optional callback runs before its source is generated. The DLL path
        /// is the cache folder, then a subfolder named after the script type, then "&lt;sanitized
        /// name&gt;_&lt;ScriptVersionId&gt;.dll". For example, a script named "A:B" yields a file
        /// name starting "A_B_".
        /// </summary>
        private List<CompileReturnParameters> InternalCompileScripts(List<CustomScriptDto> customScripts, StartCompilingDelegate? startCompilingDelegate = null, CompilerLanguage language = CompilerLanguage.Csharp)
        {
            List<CompileParameters> listOfCompileParameters = new();

            customScripts.ForEach(customScript =>
            {
                startCompilingDelegate?.Invoke(customScript);
                var source = GenerateSource(customScript, out var missingSnippetErrors);

                string scriptFileName = RemoveInvalidCharactersInFileName(customScript.Name);
                string dllFileName = $"{scriptFileName}_{customScript.ScriptVersionId}.dll";

                CompileParameters parameters = new()
                {
                    AssemblyName = Path.Combine(SpecialFolderHelper.LocalAssemblyCacheBaseFolder, customScript.Type.ToString(), dllFileName),
                    ScriptName = customScript.Name,
                    ScriptVersionId = customScript.ScriptVersionId,
                    SourceCode = source,
                    SnippedImports = SnippedImports,
                    DynamicEntitiesFileName = DynamicEntitiesService.GetAssemblyFileName(),
                    ExternalImports = GetCustomImports(),
                    ExternalUsings = GetCustomUsings(),
                    GenerateSourceWarnings = missingSnippetErrors.Errors().Messages
                };
                listOfCompileParameters.Add(parameters);
            });

            // Csharp and BestMatching both use the C# compiler. Any other language throws
            // NotSupportedException, but only after every source has been generated and every
            // callback invoked.
            if (language is CompilerLanguage.Csharp or CompilerLanguage.BestMatching)
            {
                var result = StartCompilerInOwnProcess(listOfCompileParameters);

                var scriptNames = listOfCompileParameters.Select(x => x.ScriptName).ToList();
                // The log line names all compiled scripts and adds the first error message of the
                // first result that has any errors.
                Logger.Debug($"Compile {listOfCompileParameters.Count} scripts [{string.Join(",", scriptNames)}]: {result?.FirstOrDefault(x => x.CompilerMessages?.Errors().Messages.Count > 0)?.CompilerMessages?.Errors().Messages.FirstOrDefault()}");
                return result;
            }

            throw new NotSupportedException($"Language '{language}' not supported!");
        }

        /// <summary>
        /// disposeScriptContext is null only when the script is not found. Every other path hands
        /// back the context's Dispose, and on the normal path MustBeDisposedManually is set, so the
        /// caller must call the delegate when it is not null.
        /// </summary>
        private ScriptExecuteResult InternalExecuteCustomProgramEvent(ScriptContextBase scriptContextBase, ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.Proposal currentProposal, ProgramEventTypes programEventType, out DisposeScriptContextDelegate disposeScriptContext, params object[] arguments)
        {
            CustomScriptDto? script = null;

            try
            {
                // A null proposal leaves the ProposalService's current proposal unchanged.
                if (currentProposal is not null)
                {
                    ProposalService.CurrentProposal = currentProposal;
                }

                script = LoadScriptByName(ProgramEventAttribute.ProgramEventMethodName(programEventType), CustomScriptType.ProgramEvent);
                script = GetRightVersion(script);

                if (script is null)
                {
                    disposeScriptContext = null;

                    return new()
                    {
                        ErrorMessage = $"Script '{ProgramEventAttribute.ProgramEventMethodName(programEventType)}' not found!",
                        HasErrors = true
                    };
                }

                scriptContextBase.MustBeDisposedManually = true;
                disposeScriptContext = scriptContextBase.Dispose;


                // An event without an implementation returns an empty result without compiling.
                if (!ProgramEventService.HasImplementation(script, programEventType))
                {
                    return new ScriptExecuteResult();
                }

                ScriptExecuteResult compileResult;
                // A cached compilation is reused as is. Otherwise the script's hash is looked up
                // in the LAC. Only an existing entry marked CanCompile == false stops execution; a
                // missing entry leads to compilation.
                CompilationResult? res = GetCachedCompilationResult(script);

                if (res is not null)
                {
                    compileResult = new ScriptExecuteResult
                    {
                        CompilerMessages = res.CompilerMessages
                    };
                }
                else
                {
                    // Note: If not in LAC: compile
                    CalculateHashCode(script, out var lacEntry);
                    if (GetLacEntryByHashCode(lacEntry.HashCode)?.CanCompile == false)
                    {

                        return new ScriptExecuteResult
                        {
                            HasErrors = true,
                            ErrorMessage = $"Error executing script '{script.Name}': Script is not compilable."
                        };
                    }

                    // Compilation is serialized by this lock. The dynamic entities assembly is
                    // made ready first because the generated source references DynamicEntity.
                    lock (_lockExecuteCustomProgramEvent)
                    {
                        DynamicEntitiesService.EnsureAssemblyIsReadyToUse();
                        CompilerMessagesBase compilerMessages = CompileScript(script);

                        compileResult = new ScriptExecuteResult
                        {
                            CompilerMessages = compilerMessages
                        };
                    }
                }

                // Warnings and other non-error messages do not block execution; only a message of
                // type Error does.
                if (compileResult.CompilerMessages is null || compileResult.CompilerMessages.Messages.Count(compilerMessage => compilerMessage.Type == CompilerMessageType.Error) == 0)
                {
                    _latestScriptExecuteResult = null;

                    // VK fields are locked only for OnOpenProposal and only when the proposal has
                    // a configuration. The flag makes sure the finally block unlocks exactly what
                    // was locked.
                    bool vkFieldsLocked = currentProposal?.Configuration is not null && LockVkFieldsIfNeccessary(currentProposal.Configuration, programEventType);
                    // The original service is saved so the finally block restores it, even if it
                    // was nulled for this event or ExecuteScript throws.
                    var configuratorLogicService = scriptContextBase.ConfiguratorLogicService;
                    try
                    {
                        RemoveConfiguratorLogicServiceIfNesseccary(scriptContextBase, programEventType);

                        return ExecuteScript(scriptContextBase, true, currentProposal, script, arguments);
                    }
                    finally
                    {
                        scriptContextBase.ConfiguratorLogicService = configuratorLogicService;

                        if (vkFieldsLocked)
                        {
                            UnLockVkFields(currentProposal.Configuration);
                        }
                    }
                }

                // When compilation fails, the result is flagged, shown to the client for this
                // event and returned without executing.
                compileResult.HasErrors = true;
                _client.ShowProgramEventCompilingError(programEventType, compileResult);

                return compileResult;
            }
            catch (Exception ex)
            {
                // Any exception from loading, compiling or executing ends here. The context's
                // Dispose is still handed back, and the inner exception, if present, is what the
                // handler receives.
                disposeScriptContext = scriptContextBase.Dispose;

                Logger.Debug("Error Invoking Program Event '{script?.Name}':\\n {Ex}", ConsoleColor.Red, script?.Name);
                OnScriptExceptionRaised?.Invoke(script, ex);
                new ScriptEngineExceptionHandler(this, script, ex.InnerException ?? ex).Indicate();

                return new ScriptExecuteResult
                {
                    HasErrors = true,
                    ErrorMessage = $"Error executing script '{script?.Name}': {ex.Message}"
                };
            }
        }

        private Assembly? LoadFromSameFolder(object? sender, ResolveEventArgs args)
        {
            // we have to load the main assembly in Stream mode, otherwise OfflineMode is crashing
            Assembly LoadDllAndPdb(string fileName)
            {
                // The PDB next to the DLL is loaded along with it only when it exists, so symbols
                // are available when present. The assembly is loaded from its bytes, not from the
                // file path.
                var pdbFile = Path.ChangeExtension(fileName, ".pdb");

                var pdbBytes = File.Exists(pdbFile) ? FileHelper.ReadAllBytes(pdbFile) : null;

                return Assembly.Load(FileHelper.ReadAllBytes(fileName), pdbBytes);
            }

            if (args.Name.StartsWith("DynamicEntities_", StringComparison.InvariantCultureIgnoreCase))
            {
                return DynamicEntitiesService.GetDynamicEntityAssembly();
            }

            if (!string.IsNullOrEmpty(args.Name))
            {
                string assemblyLocation = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? string.Empty, args.Name.Split(',').First() + ".dll");
                if (File.Exists(assemblyLocation))
                {
                    return LoadDllAndPdb(assemblyLocation);
                }

                string fileNameWithoutPath = Path.GetFileName(assemblyLocation);

                var fileName = ScriptConfiguration.ExternalAssemblies.FirstOrDefault(x => x.AssemblyName.EndsWith(fileNameWithoutPath, StringComparison.CurrentCultureIgnoreCase));
                if (fileName is not null)
                {
                    var path = Path.GetFullPath(fileName.AssemblyName);
                    if (File.Exists(path))
                    {
                        return LoadDllAndPdb(path);
                    }

                }
            }

            return null;
        }

        /// <summary>
        /// Calls BeginUpdate on each item's VKField and, where present, its VKTextField. Returning
        /// true tells the caller to call UnLockVkFields afterwards; every other event type returns
        /// false and locks nothing.
        /// </summary>
        private bool LockVkFieldsIfNeccessary(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.Configuration configuration, ProgramEventTypes programEventType)
        {
            if (programEventType == ProgramEventTypes.CustomScript_OnOpenProposal)
            {
                // lock all VK-Fields, because this changes of the properties like "Visible"
                // lead in endless update-loops

                var configurationItems = configuration.ToList();
                configurationItems?.ForEach(configurationItem => configurationItem.VKField.BeginUpdate());
                configurationItems?.ForEach(configurationItem => configurationItem.VKTextField?.BeginUpdate());

                return true;
            }

            return false;
        }

        /// <summary>
        /// Fills the args from the proposal and does nothing if the args are null.
        /// ConfigurationItem is searched in depth by ComponentID only when an item id is set and a
        /// configuration exists. The project is loaded lazily when the proposal has an
        /// InternalProjectID but no Project yet, and it stays null without a proposal.
        /// </summary>
        private void PrepareCustomScriptArgs(CustomScriptArgs? parameters, ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.Proposal? proposal)
        {
            if (parameters is null)
            {
                return;
            }

            parameters.Proposal = proposal;
            parameters.Configuration = proposal?.Configuration;

            if (parameters.CurrentConfigurationItemId != Guid.Empty && parameters.Configuration is not null)
            {
                parameters.ConfigurationItem = parameters.Configuration.FindInDepth(item => item.ComponentID == parameters.CurrentConfigurationItemId);
            }

            if (proposal is not null)
            {
                if (proposal.InternalProjectID.HasValue && proposal.Project is null)
                {
                    proposal.Project = ProjectService.GetProject(proposal.InternalProjectID.Value);
                }
            }

            parameters.Project = proposal?.Project;
        }

        /// <summary>
        /// Publishes only when refresh modes have accumulated, then clears them so each mode is
        /// sent once.
        /// </summary>
        private void PublishConfiguratorLogicUpdatedEvent()
        {
            if (ClientConfiguratorLogicRefreshModes.Count == 0)
            {
                return;
            }

            var eventArgs = new BusinessLayerConfiguratorLogicChangedEventArgs(IdentityService.LoginUserID ?? Guid.Empty, ConfiguratorMaintenanceService.ActiveConfiguratorVersionItem, ClientConfiguratorLogicRefreshModes);
            EventAggregator.GetEvent<BusinessLayerConfiguratorLogicChangedEvent>().Publish(eventArgs);
            ClientConfiguratorLogicRefreshModes.Clear();
        }

        /// <summary>
        /// Cuts from the first case-insensitive match to the end and trims the result. Without a
        /// match, the input is returned unchanged and untrimmed. For example, "Foo; x" with ";"
        /// becomes "Foo".
        /// </summary>
        private string RemoveChars(string snippetName, string searchPattern)
        {
            var index = snippetName.IndexOf(searchPattern, StringComparison.InvariantCultureIgnoreCase);

            return index > -1 ? snippetName.Remove(index, snippetName.Length - index).Trim() : snippetName;
        }

        /// <summary>
        /// Cuts the name of an #include line at the first separator, whitespace or comment start,
        /// so "Foo; // x" becomes "Foo".
        /// </summary>
        private string CleanIncludeName(string includeName)
        {
            // Each step truncates at the first match, so the result ends before the earliest of
            // all these separators, whatever their order.
            includeName = RemoveChars(includeName, ";"); // remove all ';'
            includeName = RemoveChars(includeName, " "); // remove all space characters
            includeName = RemoveChars(includeName, " ");
            includeName = RemoveChars(includeName, "\t"); //remove all  "tab characters"
            includeName = RemoveChars(includeName, "//"); //remove all comment characters "//" (start comment characters in C# and VB.NET)
            includeName = RemoveChars(includeName, "/*"); //remove all comment characters "/* */" (start comment characters in C#(VB.NET))
            return includeName;
        }

        /// <summary>
        /// Only the listed configuration-item and BOM events keep the configurator logic service.
        /// For every other event it is set to null for the run, and the caller restores it
        /// afterwards.
        /// </summary>
        private void RemoveConfiguratorLogicServiceIfNesseccary(ScriptContextBase scriptContextBase, ProgramEventTypes programEventType)
        {
            var setConfiguratorLogicToNull = !new List<ProgramEventTypes>
                {
                    ProgramEventTypes.CustomScript_OnConfigurationItemChanged,
                    ProgramEventTypes.CustomScript_OnConfigurationItemRemoved,
                    ProgramEventTypes.CustomScript_OnBeforeBOMCalculation,
                    ProgramEventTypes.CustomScript_OnAfterBOMCalculation,
                    ProgramEventTypes.CustomScript_OnInsideConfigurationItemChanged,
                    ProgramEventTypes.CustomScript_OnInsideConfigurationItemRemoved
                }
               .Contains(programEventType);

            if (setConfiguratorLogicToNull)
            {
                scriptContextBase.ConfiguratorLogicService = null;
            }
        }

        /// <summary>
        /// Replaces each character that is invalid in a file name or path with '_'. For example,
        /// "A:B?" becomes "A_B_" where ':' and '?' are invalid. Escaping keeps these characters
        /// literal inside the character class.
        /// </summary>
        private static string RemoveInvalidCharactersInFileName(string fileName)
        {
            string invalidChars = new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars());
            var regex = new Regex("[" + Regex.Escape(invalidChars) + "]");
            return regex.Replace(fileName, "_");
        }


        /// <summary>
        /// Sends the whole batch to ScriptCompilerWrapper in one call and returns one result entry
        /// per script from it.
        /// </summary>
        private static List<CompileReturnParameters> StartCompilerInOwnProcess(List<CompileParameters> inputParameters)
        {
            ScriptCompilerWrapper wrapper = new();
            return wrapper.Compile(inputParameters);
        }


        /// <summary>
        /// IsActive is always false here, and LOC is counted from the source code. ScriptId comes
        /// from ScriptVersionId, and both GroupId and ScriptGroupId come from ScriptsKpId.
        /// </summary>
        private CustomScriptInfo ToCustomScriptInfo(CustomScriptDto script)
        {
            CustomScriptInfo info = new()
            {
                ModificationDate = script.ModificationDate,
                ModifierName = script.ModifierName,
                ModifierId = script.ModifierId,
                Description = script.Description,
                Name = script.Name,
                CreationDate = script.CreationDate,
                CreatorName = script.CreatorName,
                CreatorId = script.CreatorId,
                ScriptId = script.ScriptVersionId,
                GroupId = script.ScriptsKpId,
                Type = script.Type,
                IsActive = false,
                LOC = LocCounter.GetLinesOfCode(script.SourceCode, out var _),
                Version = script.Version,
                Status = script.Status,
                IsInTestModeByCurrentUser = script.IsInTestModeByCurrentUser,
                Locked = script.Locked,
                ExportStatus = script.ExportStatus,
                ExportEspId = script.ExportSpId,
                IsTestMode = script.IsTestMode,
                ReleaseComment = script.ReleaseComment,
                ScriptGroupId = script.ScriptsKpId,
                CanCompile = script.CanCompile,
                Category = script.Category,
                EnvironmentSettings = script.EnvironmentSettings,
            };

            return info;
        }
        #endregion Methods
    }
}

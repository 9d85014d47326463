using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Threading.Tasks;
using CustomCryptor;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Business.Contracts.Structs;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ScriptBaseClasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Parameters;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Annotations;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.MailSender;
using ScriptingToolsAndUtilities.Models.CompilerMessages;
using ScriptingToolsAndUtilities.Models.ParameterClasses;
using OperationResult = ZENSANIA.DataTransfer.DTO.Common.OperationResult;
using Proposal = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.Proposal;
using PersonItem = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.PersonItem;

namespace ZENSANIA.LeegooBuilder.Business.Contracts.Services
{
    /// <summary>
    /// Describes the contract between the library "LeegooBuilder.Server.DataAccess.Core" and the script service.
    /// </summary>
    public interface IScriptingService : IServiceBase
    {
        /// <summary>
        /// Occurs when an exception is raised within a script.
        /// </summary>
        event OnScriptExceptionRaisedDelegate OnScriptExceptionRaised;

        /// <summary>
        /// Adapts the XML repository for the travel mode.
        /// </summary>
        void AdaptXmlRepositoryForTravelMode();

        /// <summary>
        /// Provide this method with arguments, whith load's the specific signature for a given script entry point
        /// from Database along with a given method body and ensure, that this first and second script implementation
        /// will be compared and the second implementation will be added to the database, if they do not match and the
        /// second implementation will be silently updated (with a save_script() operation) the implementation does not
        /// be loaded from Cache.
        /// </summary>
        OperationResult EnsureSecondImplementationExists(CustomScriptDto customScript,
                                                                         out bool sourceCodeChanged,
                                                                         out string changedSourceCode);

        /// <summary>
        /// Deletes an already existing script.
        /// </summary>
        /// <param name="id">
        /// The ids of the script.
        /// See <see cref="Guid.Empty"/> to retrieve a new id.
        /// </param>
        /// <param name="errorMessage">Out Parameter with the error message, empty string if no error occured.</param>
        /// <param name="usedByList">
        /// Out Parameter list with the objects the script is used by.
        /// This list will only be filled if no error is returned.
        /// </param>
        /// <returns>Boolean will return true if the operation succeeded; otherwise false.</returns>
        bool DeleteScript(Guid id, out string errorMessage, out string usedByList);

        /// <summary>
        /// Cancels the editing of the script with the given id.
        /// </summary>
        /// <param name="scriptId">The id of the script.</param>
        /// <param name="errorMessage">Out Parameter with the error message, empty string if no error occured.</param>
        /// <param name="usedByList">Out Parameter list with the objects the script is used by.</param>
        /// <returns>The info of the script.</returns>
        CustomScriptInfo CancelScriptEditing(Guid scriptId, out string errorMessage, out string usedByList);

        /// <summary>
        /// Tries to save the script passed in as parameter.
        /// </summary>
        /// <param name="script">The script.</param>
        /// <returns>
        /// The id of the new script is returned. See <see cref="Guid.Empty"/> if the save fails.
        /// </returns>
        Guid SaveScript(CustomScriptDto script);

        /// <summary>
        /// Returns the source code for all scripts
        /// by searching in all sources.
        /// </summary>
        /// <param name="text">Text to search.</param>
        /// <param name="wholeWordOnly">True if search should be whole word.</param>
        /// <returns>Information for all scripts.</returns>
        IEnumerable<FullTextSearchInfo> FindScriptsWithText(string text, bool wholeWordOnly);

        /// <summary>
        /// Loads the scripts listed in the global script database in 
        /// infos, depending on the type given as parameter.
        /// </summary>
        /// <param name="category">
        /// The category to load, see <see cref="CustomScriptType.All"/> to load the entire list.
        /// </param>
        /// <param name="bypassCache">
        /// True if cache should be bypassed
        /// </param>
        /// <returns>
        /// Returns the list of custom script infos.
        /// </returns>
        List<CustomScriptInfo> LoadScriptList(CustomScriptType? category, bool bypassCache = false);

        /// <summary>
        /// Returns list of all script categories.
        /// </summary>
        /// <returns>List of script categories.</returns>
        List<string> GetScriptCategories();

        /// <summary>
        /// Loads a custom script with the id given as a parameter.
        /// </summary>
        /// <param name="id">Id of the custom script.</param>
        /// <returns>The custom script.</returns>
        CustomScriptDto LoadScript(Guid id, bool bypassCache = false);

        /// <summary>
        /// Loads a custom script with the given id of the scripts
        /// keyparameter.
        /// </summary>
        /// <param name="scriptKpId">
        /// Id of the scripts keyparameter.
        /// </param>
        /// <returns>
        /// Returns the Database POCO of the script.
        /// </returns>
        [Obsolete("Use LoadScript() instead. (double implementation)")]
        CustomScriptDto LoadScriptByScriptKpId(Guid scriptKpId);

        /// <summary>
        /// Returns list of custom scripts by given category.
        /// </summary>
        /// <param name="scriptType">Scipt type.</param>
        /// <returns>List of custom scripts in category.</returns>
        List<CustomScriptDto> LoadScriptsByCategory(CustomScriptType scriptType);

        /// <summary>
        /// Loads a list of custom script databse objects filtered by the id passed in, which is returned
        /// by the LoadScriptList() method.
        /// </summary>
        /// <param name="versionIds">
        /// The version ids.
        /// </param>
        /// <returns>
        /// The <see cref="List{T}"/> of <see cref="CustomScriptDto"/>.
        /// </returns>
        List<CustomScriptDto> LoadScriptsByVersionIds(List<Guid> versionIds);

        /// <summary>
        /// Loads a custom script with the id given as a paramerter.
        /// </summary>
        /// <param name="id">Id of the custom script.</param>
        /// <returns>
        /// Returns the custom script.
        /// </returns>
        CustomScriptDto LoadScriptVersion(Guid id);

        /// <summary>
        /// Returns list of all version infos of a custom script of the given scriptgroup.
        /// </summary>
        /// <param name="scriptGroupId">Id of the scriptgroup.</param>
        /// <returns>Returns list of all version infos of the script of the given scriptgroup.</returns>
        List<CustomScriptInfo> LoadScriptVersions(Guid scriptGroupId);

        /// <summary>
        /// Returns a script record by the scripts unique name.
        /// </summary>
        /// <param name="scriptName">Unique name of the script.</param>
        /// <param name="scriptType"> type of the script.</param>
        /// <returns>The script record for the name or <code>Null</code>.</returns>
        CustomScriptDto GetScriptByName(string scriptName, CustomScriptType scriptType = CustomScriptType.Unknown);

        /// <summary>
        /// Returns a script record by the scripts unique name.<br/>
        /// If the script was previously loaded, then get it from Cache<br/>
        /// otherwise load it from Database.
        /// </summary>
        /// <param name="scriptName">Unique name of the script.</param>
        /// <param name="scriptType">Type of the script.</param>
        /// <returns>The script record for the name or <code>Null</code>.</returns>
        CustomScriptDto LoadScriptByName(string scriptName, CustomScriptType scriptType = CustomScriptType.Unknown);

        /// <summary>
        /// Returns a script record by script type and script name<br/>
        /// If the script was previously loaded, then get it from Cache<br/>
        /// otherwise load it from Database.
        /// </summary>
        /// <param name="scriptType">Type of the script.</param>
        /// <param name="scriptName">Unique name of the script.</param>
        /// <returns>The script record for the name or <code>Null</code>.</returns>
        CustomScriptDto LoadScriptByTypeAndName(CustomScriptType scriptType, string scriptName);

        /// <summary>
        /// Executes a script using the context of the current proposal and all global and
        /// local variables configured in the proposal.
        /// </summary>
        /// <param name="customScript">The script.</param>
        /// <param name="arguments">
        /// Arguments for the scripts.
        /// </param>
        /// <returns>The generated script code.</returns>
        ScriptExecuteResult ExecuteScript(ScriptContextBase scriptContextBase, Proposal currentProposal, 
            CustomScriptDto customScript, params object[] arguments);


        /// <summary>
        /// Executes a program event before or after an operation.
        /// </summary>
        /// <param name="programEventType">Type of the program event.</param>
        /// <param name="disposeScriptContext">
        /// A function delegate, which can be used to dispose the script context after having evaluated
        /// all values from the script.
        /// </param>
        /// <param name="arguments">Arguments.</param>
        /// <returns>
        /// Returns the result of the program event execution.
        /// </returns>
        ScriptExecuteResult ExecuteCustomProgramEvent(ScriptContextBase scriptContextBase, Proposal currentProposal,
            ProgramEventTypes programEventType, out DisposeScriptContextDelegate disposeScriptContext, params object[] arguments);

        /// <summary>
        /// Executes a program event before or after an operation.
        /// </summary>
        /// <param name="programEventType">Type of the program event.</param>
        /// <param name="disposeScriptContext">
        /// A function delegate, which can be used to dispose the script context after having evaluated
        /// all values from the script.
        /// </param>
        /// <param name="arguments">Arguments.</param>
        /// <returns>
        /// Returns the result of the program event execution.
        /// </returns>
        ScriptExecuteResult ExecuteCustomProgramEvent(Proposal currentProposal, ProgramEventTypes programEventType, out DisposeScriptContextDelegate disposeScriptContext, params object[] arguments);

        /// <summary>
        /// Executes a program event before or after an operation.
        /// </summary>
        /// <param name="programEventType">Type of the program event.</param>
        /// <param name="arguments">Arguments.</param>
        /// <returns>
        /// Returns the result of the program event execution.
        /// </returns>
        ScriptExecuteResult ExecuteCustomProgramEvent(Proposal currentProposal, ProgramEventTypes programEventType, params object[] arguments);

        /// <summary>
        /// Executes a program event before or after an operation.
        /// </summary>
        /// <param name="currentProposal">
        /// The proposal to be executed.
        /// </param>
        /// <param name="programEventType">Type of the program event.</param>
        /// <param name="arguments">Arguments.</param>
        /// <param name="scriptContextBase">
        /// Context of the script instructions.
        /// </param>
        /// <returns>
        /// Returns the result of the program event execution.
        /// </returns>
        ScriptExecuteResult ExecuteCustomProgramEvent(ScriptContextBase scriptContextBase, Proposal currentProposal,
            ProgramEventTypes programEventType, params object[] arguments);
            
        /// <summary>
        /// Compiles a script.
        /// </summary>
        /// <param name="customScript">The script.</param>
        /// <param name="startCompilingDelegate">
        /// This delegate is called before the actual CSharp code compilation is started and is information for the underlying implementation on how to react.
        /// For example this delegate can be used to create a log entry for the time when the script compilation was started, in order to analyze the underlying processes.
        /// </param>
        /// <returns>
        /// CompilerMessagesBase with compiler message information.
        /// </returns>
        CompilerMessagesBase CompileScript(CustomScriptDto customScript, [CanBeNull] StartCompilingDelegate startCompilingDelegate = null, bool bypassCache = false, bool forceToUseTheLatestRelease = false, CompilerLanguage language = CompilerLanguage.CSharp, bool setCheckSum = false);


        /// <summary>
        /// Compiles multiple scripts in parallel to substantially reduce compilation time.<br/>
        /// This method uses .NET's Parallel.ForEachAsync to compile scripts concurrently,
        /// which is especially beneficial when compiling many scripts (like 900+ scripts during application startup).
        /// </summary>
        /// <param name="customScriptVersions">The list of scripts to compile.</param>
        /// <param name="compileReturnParametersList">An output parameter containing the compile return parameters for each script.</param>
        /// <param name="startCompilingDelegate">
        /// This delegate is called before the actual CSharp code compilation is started and is information for the underlying implementation on how to react.
        /// For example this delegate can be used to create a log entry for the time when the script compilation was started, in order to analyze the underlying processes.
        /// </param>
        /// <param name="bypassCache">If true, the cache will be bypassed for all scripts.</param>
        /// <param name="forceToUseTheLatestRelease">If true, the latest release will be used for all scripts.</param>
        /// <param name="language">The compiler language.</param>
        /// <param name="setCheckSum">If true, a checksum will be calculated and set for all scripts.</param>
        /// <returns>List of CompilerMessagesBase with compiler message information for each script.</returns>
        List<CompilerMessagesBase> CompileScripts(List<CustomScriptDto> customScriptVersions,
            out List<CompileReturnParameters> compileReturnParametersList,
            StartCompilingDelegate startCompilingDelegate = null, bool bypassCache = false,
            bool forceToUseTheLatestRelease = false, CompilerLanguage language = CompilerLanguage.CSharp,
            bool setCheckSum = false);

        /// <summary>
        /// Debugs the script and generates a CompilationResult with error messages.
        /// </summary>
        /// <param name="currentProposal">
        /// The proposal.
        /// </param>
        /// <param name="customScript">
        /// The script.
        /// </param>
        /// <param name="arguments">
        /// Arguments for the scripts.
        /// </param>
        /// <param name="doNotUseCache">
        /// Only use newly generated assembly.
        /// </param>
        /// <returns>
        /// The generated script code.
        /// </returns>
        /// <exception cref="NotImplementedException">
        /// If the script language <see cref="CustomScriptDto.ScriptLanguage"/> is not yet implemented.
        /// </exception>
        ScriptExecuteResult DebugScript(
          Proposal currentProposal,
          CustomScriptDto customScript,
          bool doNotUseCache = false,
          params object[] arguments);

        /// <summary>
        /// Returns the list of usings applied to all custom scripts.
        /// </summary>
        /// <returns>
        /// List of namespaces.
        /// </returns>
        List<string> GetCustomUsings();

        /// <summary>
        /// Returns the list of imports applied to all custom scripts.
        /// </summary>
        /// <returns>
        /// List of namespaces.
        /// </returns>
        List<string> GetCustomImports();

        /// <summary>
        /// Gets script execute result of the latest script runned.
        /// </summary>
        /// <returns>
        /// The script execute result of the latest script runned.
        /// </returns>
        ScriptExecuteResult GetLatestScriptExecuteResult();

        /// <summary>
        /// Imports a Web Reference (WSDL).
        /// </summary>
        /// <param name="wsdl">
        /// Service description XML.
        /// </param>
        /// <returns>
        /// Returns the generated proxy class.
        /// </returns>
        string ImportWsdl(string wsdl);

        /// <summary>
        /// Gets a list of strings which contains all dllnames which are known in the so called "global assembly cache".<br/>
        /// This method identifies so called ".NET objects", which are assemblies which contain static or instance based methods for use e.g. within script operations.
        /// We default reference most of the System.*-assemblies but all other assemblies found within this list will be referenced when running scripts.
        /// </summary>
        /// <returns>The list of globally known objects filenames.</returns>
        List<string> GetAllScriptReferences();

        /// <summary>
        /// Returns a list of all custom script relevant class names.
        /// </summary>
        /// <returns>
        /// The list of all custom script relevant class names.
        /// </returns>
        List<string> GetScriptRelevantClassNames();

        /// <summary>
        /// Invalidates the scripts on the clients.
        /// </summary>
        void NotifyScriptsUpdated();

        /// <summary>
        /// Determines whether dynamic entities assembly has been recently updated.
        /// </summary>
        bool DynamicEntitiesAssemblyHasJustBeenUpdated();

        /// <summary>
        /// Gets the user variables.
        /// This may be only a stub object in case there are
        /// no user variables defined.
        /// </summary>
        /// <returns>Object. May be null.</returns>
        object GetUserVariables();

        /// <summary>
        /// Writes a log entry.
        /// </summary>
        /// <param name="script">Script to see name.</param>
        /// <param name="text">Text log entry.</param>
        void AddLog(CustomScriptDto script, string text);

        /// <summary>
        /// Gets the source code for the given B3Script objects by evaluating
        /// the script content in all given subordinate scripts.
        /// </summary>
        /// <returns>
        /// The source code of the script as a string.
        /// </returns>
        Result<string> GetSnippetsSourceCode(string sourceCode, out string newSourceCode);

        /// <summary>
        /// Provides a derived checksum of the snippets used within this script.
        /// </summary>
        /// <param name="customScript">
        /// Custom script to get the checksum from.
        /// </param>
        /// <returns>
        /// String with the checksum.
        /// </returns>
        string CalculateHashCode(CustomScriptDto customScript);

        /// <summary>
        /// Initializes a new scripts record.
        /// </summary>
        /// <param name="customScript">The custom script which will get the function body.</param>
        /// <param name="person">The person.</param>
        /// <param name="entryMethodSignature">An optional entry method signature in cases it should not be loaded from the database.</param>
        /// <param name="functionDescription">The function description which will be emitted into the comment header, if set.</param>
        /// <param name="inputParameterDescriptions">An optional list of strings containing the descriptions of the input parameters which will be emitted into the comment header, if set.</param>
        /// <param name="outputParameterDescriptions">An optional list of strings containing the descriptions of the output parameters which will be emitted into the comment header, if set.</param>
        /// <returns>
        /// The function body.
        /// </returns>
        CustomScriptDto Initialize(CustomScriptDto customScript,
                                   PersonItem person, string entryMethodSignature = null,
                                   string functionDescription = null,
                                   List<string> inputParameterDescriptions = null,
                                   List<string> outputParameterDescriptions = null,
                                   List<string> noOperationSourceCodesLines = null);

        /// <summary>
        /// Initializes a new script with the required body for a program event.
        /// </summary>
        /// <param name="customScript">The custom script which will get the function body.</param>
        /// <param name="programEventType">Type of the program event.</param>
        /// <returns>
        /// The function body.
        /// </returns>
        CustomScriptDto InitializeProgramEvent(CustomScriptDto customScript, ProgramEventTypes programEventType);

        /// <summary>
        /// Invalidates the given script.
        /// </summary>
        /// <param name="script">Script to invalidate.</param>
        /// <returns>Returns the result of the operation.</returns>
        OperationResult Invalidate(CustomScriptDto script);

        /// <summary>
        /// Invalidates all scripts. This is needed after a check-in or a check-out.
        /// Deprecated. Does not need to do anything since scripts in global repository.
        /// </summary>
        OperationResult InvalidateAllScripts();

        /// <summary>
        /// Executes a custom script.
        /// </summary>
        /// <param name="scriptId">The script id.</param>
        /// <param name="args">The event parameters.</param>
        /// <param name="currentProposal">The proposal.</param>
        /// <param name="scriptContextBase">
        /// Context of custom script executions.
        /// </param>
        /// <returns>
        /// The return parameters.
        /// </returns>
        ExecuteCustomScriptResult ExecuteCustomScript(ScriptContextBase scriptContextBase, Proposal currentProposal, Guid scriptId, CustomScriptArgs args);

        /// <summary>
        /// Saves and then executes a custom script.
        /// </summary>
        /// <param name="script">The script.</param>
        /// <param name="args">The event parameters.</param>
        /// <returns>
        /// The return object of the script.
        /// </returns>
        object Invoke(CustomScriptDto script, CustomScriptArgs args);

        /// <summary>
        /// Sets the test mode. In test mode the scripts are not compiled, instead
        /// the script code can be debugged inside a .NET framework environment.
        /// </summary>
        /// <param name="scriptsKpId">
        /// Scripts id.
        /// </param>
        /// <param name="userId">
        /// The userId.
        /// </param>
        /// <param name="testMode">
        /// The test mode.
        /// </param>
        void SetScriptTestMode(Guid scriptsKpId, Guid userId, bool testMode);

        /// <summary>
        /// Sets the debug mode on the script service.
        /// </summary>
        /// <param name="debugMode">
        /// The debug mode.
        /// </param>
        void SetScriptDebugMode(bool debugMode);

        /// <summary>
        /// Gets a read only observable collection of the custom imports of this proposal.
        /// </summary>
        /// <returns>List of global imports.</returns>
        List<string> GetAllScriptUsings();

        /// <summary>
        /// Gets a read only observable collection of the dynamic entities db set classes of the dynamic entities library.
        /// </summary>
        /// <returns>List of entitiy classes.</returns>
        List<string> GetDynamicEntitiesDbSetClasses();

        /// <summary>
        /// Gets the object hierarchy for the given proposal and configutation item id.
        /// </summary>
        /// <param name="proposal">The proposal.</param>
        /// <param name="configurationItemId">The configuration item id.</param>
        /// <returns>
        /// Returns the tree structure of object hierarchy items
        /// with the required properties for the custom scripting editor.
        /// </returns>
        TreeStructure<ObjectHierarchyItem> GetObjectHierarchy(Proposal proposal, Guid configurationItemId);

        /// <summary>
        /// Releases all script versions and notifies all applications.
        /// </summary>
        /// <param name="userId">The user id.</param>
        /// <param name="comment">The release comment.</param>
        /// <returns>True if successful; otherwise false.</returns>
        bool ReleaseAllScriptVersions(Guid userId, string comment);

        /// <summary>
        /// Releases script version and notifies all applications.
        /// </summary>
        /// <param name="scriptId">The script unique id.</param>
        /// <param name="comment">The release comment.</param>
        /// <returns>True if successful; otherwise false.</returns>
        bool ReleaseScriptVersion(Guid scriptId, string comment);

        /// <summary>
        /// Generates the scripting external debug files using ScriptingToolsAndUtilities project.
        /// </summary>
        /// <param name="architecture">
        /// The architecture to compile. Valid architectures are found in:
        /// <see cref="AppConstants.SupportedScriptingArchitectures"/>.
        /// </param>
        /// <param name="hostApplicationPath">If this path is specified, instead of the internal server, another application will be chosen to process the parseInformation. This application will be used as a parseInformation host. </param>
        /// <returns>
        /// Returns result with checkout files info.
        /// </returns>
        Result<ScriptCheckoutFiles> GenerateExternalDebugFiles(string architecture, string hostApplicationPath = null);

        /// <summary>
        /// Imports the updated source code of the scripting external debug files.
        /// </summary>
        /// <param name="checkoutFiles">The external debug source files.</param>
        /// <param name="saveChangedScripts">If true the scripts are stored in the beginning
        /// this can be avoided by setting this parameter to false and storing all the scripts before calling this function.</param>
        /// <returns>Returns Result with success equals true. If error
        /// than Result object has error property.</returns>
        Result<ImportChangedScriptsResult> ImportChangedExternalDebugFiles(
            List<ScriptCheckoutFile> checkoutFiles, bool saveChangedScripts = true);

        /// <summary>
        /// Pre-checks the given checkout files for naming conflicts, etc.
        /// </summary>
        /// <param name="checkoutFiles">Files to find naming conflicts.</param>
        /// <param name="tryCompile">Do a approximately compile.</param>
        /// <returns>List of naming conflicts.</returns>
        Result<List<CheckResult>> PreCheckExternalDebugFiles(List<ScriptCheckoutFile> checkoutFiles,
            bool tryCompile = false);

        /// <summary>
        /// Generates a unique List of all members for the script entity
        /// and adds it to the from the eDB loaded scriptObject.
        /// </summary>
        /// <param name="script">The script record.</param> script
        /// <param name="includeScriptFile">True, if the current source file shud be exported</param> script
        /// <param name="architecture">Architecture to create files for.</param>
        /// <returns>Script record with all elements containing members.</returns>
        Result<ScriptCheckoutFiles> GenerateScriptCheckoutFiles(CustomScriptDto script, 
            bool includeScriptFile, string architecture);

        /// <summary>
        /// Gets the custom cryptor.
        /// </summary>
        /// <returns>Custom cryptor instance.</returns>
        CustomCryptor.CustomCryptor GetCustomCryptor();

        /// <summary>
        /// Gets the client communication service for the current application.
        /// </summary>
        /// <returns>
        /// Instance of the client communiccation service.
        /// </returns>
        IClientCommunicationService GetClientCommunicationService();

        /// <summary>
        /// Gets the mail sender service for the current application.
        /// </summary>
        /// <returns>Instance of the mail sender.</returns>
        MailSender.MailSender GetMailSender();

        /// <summary>
        /// Gets the latest Source Version of the LeegooBuilder.Business
        /// </summary>
        /// <returns>Integer codebase version</returns>
        int GetCurrentCodebaseVersion();

        #region Dynamic Entities Assembly
        /// <summary>
        /// Gets the name of the DynamicEntities assembly file
        /// </summary>
        string GetDynamicEntitiesAssemblyFileName();

        /// <summary>
        /// Gets an instance of the DynamicEntities Assembly
        /// </summary>
        Assembly GetDynamicEntitiesAssemblyInstance();
        #endregion

        #region Script Database commands
        /// <summary>
        /// Performs a SQL Query on the Scripting Database and returns any elements that are queried
        /// </summary>
        /// <param name="sql">The string containing the SQL string/ml</param>
        DataSet SqlExecuteDataSet(string sql);
        /// <summary>
        /// Performs a SQL Query on the Scripting Database and returns an IDataReader instance
        /// </summary>
        /// <param name="sql">The string containing the SQL string/ml</param>
        IDataReader SqlExecuteReader(string sql);
        /// <summary>
        /// Prejits the scripts of the given script types.
        /// </summary>
        /// <param name="customScriptTypes">The script types.</param>
        void PrejitScripts(CustomScriptType[] customScriptTypes);

        /// <summary>
        /// Performs a SQL Query on the Scripting Database
        /// </summary>
        /// <param name="sql">The string containing the SQL string/ml</param>
        int SqlExecuteNonQuery(string sql);

        /// <summary>
        /// Performs a SQL Query on the Scripting Database and returns a single value directly
        /// </summary>
        /// <param name="sql">The string containing the SQL string/ml</param>
        object SqlExecuteScalar(string sql);
        #endregion

        /// <summary>
        /// Initializes the script caches.
        /// </summary>
        /// <param name="forceRebuild">
        /// The boolean flag responsible for forced cache rebuilding.
        /// Value <c>False</c> - if the cache is already initialized it will not be rebuilded.
        /// Value <c>True</c> - the cache will be rebuilded without condition.
        /// </param>
        Result InitializeScriptCache(bool forceRebuild = false);

        /// <summary>
        /// Clear script cache and initialize
        /// new script cache
        /// </summary>
        /// <param name="forceRebuild">
        /// The boolean flag responsible for forced cache rebuilding.
        /// Value <c>False</c> - if the cache is already initialized it will not be rebuilded.
        /// Value <c>True</c> - the cache will be rebuilded without condition.
        /// </param>
        Task<Result> InitializeScriptCacheAsync(bool forceRebuild = false);

        /// <summary>
        /// Converts the scriptHelper context to script context class instance.
        /// </summary>
        /// <param name="snippet">The snippet object with content to be converted to the script.</param>
        /// <returns>Return the script context class instance with the contents.
        /// If any error happen returns the <see cref="Result"/> object with the <see cref="Result.Error"/> property.
        /// </returns>
        Result<CustomScriptDto> ConvertToScriptHelper(CustomScriptDto snippet);

        /// <summary>
        /// Removes the given script from the Lac.
        /// </summary>
        void RemoveFromLac(CustomScriptDto customScript);

        /// <summary>
        /// Purges the Lac.
        /// </summary>
        void PurgeLac();

        /// <summary>
        /// Writes a compilation log information result into the "sys_script_compilations" table
        /// </summary>
        void AddToSysScriptsCompilations(CustomScriptDto customScript,
            LocalAssemblyRepositoryEntry details, CompilationResult compilationResult);

        /// <summary>
        /// Registers the given script together with its assembly repository entry in the Lac. This
        /// is the counterpart of RemoveFromLac, which drops a single script, and PurgeLac, which
        /// clears all entries. It does not write the compilation log; AddToSysScriptsCompilations
        /// records that separately in "sys_script_compilations".
        /// </summary>
        void AddToLac(CustomScriptDto customScript, LocalAssemblyRepositoryEntry details);
    }
}

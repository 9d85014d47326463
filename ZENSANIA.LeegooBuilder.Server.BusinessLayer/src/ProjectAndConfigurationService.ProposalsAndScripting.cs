using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationEditorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.MaintenanceServiceClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ProposalHelper;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ScriptBaseClasses;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Base;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Definitions;
using ZENSANIA.DataTransfer.DTO.DynamicQuery;
// using ZENSANIA.LeegooBuilder.Server.BrandedProposalHandler;
// using ZENSANIA.LeegooBuilder.Server.CrossCutting.Constants;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CustomDefinitions;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CustomScript;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Proposals;
using ScriptingToolsAndUtilities.Models.CompilerMessages;
// using ProposalItemOccurrenceGroupList = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CustomDefinitions.ProposalItemOccurrenceGroupList;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer
{
    public partial class ProjectAndConfigurationService : ServiceBase, IProjectAndConfigurationService
    {
        #region Proposal methods

        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CalculationData GetCalculationDataForProposal(Guid internalProposalId, string viewName, string language,
            Guid userID)
        {
            return ProposalService.GetCalculationDataForProposal(internalProposalId, viewName, language, userID);
        }
        public DataAccess.Core.Configuration.Configuration GetConfiguration(Guid internalProposalID, out string errorMessage)
        {
            return ProposalService.GetConfiguration(internalProposalID, out errorMessage);
        }
        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.Proposals GetFavoriteProposals(LBUser currentUser)
        {
            return ProposalService.GetFavoriteProposals(currentUser);
        }
        public FindAttributeValueInfos GetFindAttributeValuesByName(string attributeName, string language)
        {
            return ProposalService.GetFindAttributeValuesByName(attributeName, language);
        }
        public GlobalAttributesDictionary GetGlobalAttributes(IList<Guid> componentIDs)
        {
            return ProposalService.GetGlobalAttributes(componentIDs);
        }
        public LocalAttributesDictionary GetLocalAttributesForComponents(IList<Guid> componentIDs)
        {
            return ProposalService.GetLocalAttributes(componentIDs);
        }
        public Proposal GetProposal(Guid internalProposalId, bool doNotUseCache = false)
        {
            return ProposalService.GetProposal(internalProposalId, doNotUseCache);
        }

        public Dictionary<int, Guid> GetProposalAppendixList(Proposal lastProposal)
        {
            return ProposalService.GetProposalAppendixList(lastProposal);
        }

        public Proposal GetProposalByProposalID(string proposalID)
        {
            return ProposalService.GetProposalByProposalID(proposalID);
        }
        public Result<ProposalInfos> GetProposalInfosByFilter(ProposalGridPropertyAndValueListSettings proposalGridPropertyAndValueListSettings, ProposalFilterLoadSettings proposalFilterLoadSettings)
        {
            return ProposalService.GetProposalInfosByFilter(proposalGridPropertyAndValueListSettings, proposalFilterLoadSettings);
        }

        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.Proposals GetProposals(Guid projectID, IEnumerable<ProjectInfo> loadedProjectInfos = null)
        {
            return ProposalService.GetProposals(projectID, loadedProjectInfos);
        }
        public ProposalsResponse GetProposalsByFilter(ProposalFilterLoadSettings proposalFilterLoadSettings)
        {
            return ProposalService.GetProposalsByFilter(proposalFilterLoadSettings);
        }
        
        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.Proposals GetProposalsByFilterConditions(Dictionary<string, object> filterConditions)
        {
            return ProposalService.GetProposalsByFilterConditions(filterConditions);
        }
        
        public Result<ProposalComponentInfoList> GetProposalComponentInfosByFilter(ProposalFilterLoadSettings proposalFilterLoadSettings)
        {
            return ProposalService.GetProposalComponentInfosByFilter(proposalFilterLoadSettings);
        }
        
        public List<ProposalInfo> GetProposalsGridPropertyAndValueList(
            ProposalGridPropertyAndValueListSettings proposalGridPropertyAndValueListSettings)
        {
            return ProposalService.GetProposalsGridPropertyAndValueList(proposalGridPropertyAndValueListSettings, null);
        }
        public ProposalInfo GetSelectedProposalGridPropertyAndValueList(
            ProposalGridPropertyAndValueListSettings proposalGridPropertyAndValueListSettings, Guid selectedInternalProposalID)
        {
            // Only the first matching entry is returned, or null when the selected id yields no
            // row.
            return ProposalService.GetProposalsGridPropertyAndValueList(proposalGridPropertyAndValueListSettings, selectedInternalProposalID).FirstOrDefault();
        }
        
        
        public void InitializeCustomer(Proposal proposal)
        {
            ProposalService.InitializeCustomer(proposal);
        }

        public ProposalReturns InitializeCustomer(Guid proposalID)
        {
            return ProposalService.InitializeCustomer(proposalID);
        }

        public LocalAttributesDictionary LoadAllLocalAttributes(Guid internalProposalId)
        {
            return ProposalService.LoadAllLocalAttributes(internalProposalId);
        }
        public void LoadCompaniesPersonsAndOwners(Proposal proposal)
        {
            ProposalService.LoadCompaniesPersonsAndOwners(proposal);
        }
        public CoreErrorInfo LoadConfiguration(Proposal proposal)
        {
            return ProposalService.LoadConfiguration(proposal);
        }

        public CoreErrorInfo LoadConfiguration(LoadConfigurationParameters loadConfigurationParameters)
        {
            return ProposalService.LoadConfiguration(loadConfigurationParameters);
        }

        public DataAccess.Core.Configuration.Configuration LoadConfiguration(Guid internalProposalID, out string errorMessage)
        {
            return ProposalService.LoadConfiguration(internalProposalID, out errorMessage);
        }

        public void LoadCustomDefinitionValues(Proposal proposal)
        {
            ProposalService.LoadCustomDefinitionValues(proposal);
        }
        public void MakeProposalVisible(Proposal proposal)
        {
            ProposalService.MakeProposalVisible(proposal);
        }
        /// <summary>
        /// Changes are always applied to CurrentProposal, not to a proposal named in the change
        /// set.
        /// </summary>
        public void ProcessProposalChangeSet(ProposalChangeSet proposalChangeSet)
        {
            ProposalService.ProcessProposalChangeSet(CurrentProposal, proposalChangeSet);
        }

        public ResultType SaveCalculationInputData(IEnumerable<CellDataObjectUpdateInfo> data)
        {
           return ProposalService.SaveCalculationInputData(data);
        }

        public CoreErrorInfo SaveProposal()
        {
            if (CurrentProposal == null)
            {
                // Returns null rather than an error object when no proposal is current, so callers
                // must treat null as "nothing saved".
                return null; // Cannot work with current proposal they it could be not set              
            }

           return ProposalService.Save(CurrentProposal);
        }

        public CoreErrorInfo SaveProposal2(Proposal proposal)
        {
            // Sets the proposal service's current proposal before the check, so after this call
            // the passed proposal (or null) stays the current one for later calls such as
            // ProcessProposalChangeSet.
            ProposalService.CurrentProposal = proposal;

             // A null argument lands here because it was just assigned as current; nothing is
             // saved and null is returned.
             if (CurrentProposal == null)
             {
                  return null; //Cannot Work with current proposal it could be not set
             }

             return ProposalService.Save(CurrentProposal);

        }

        public CoreErrorInfo SaveProposalCustomer(Proposal proposal)
        {
            return ProposalService.SaveProposalCustomer(proposal);
        }

        public ProposalReturns SaveProposalCustomerThin(Proposal proposal)
        {
            return ProposalService.SaveProposalCustomerThin(proposal);
        }

        public void SetHasAnySpecializedLongTextFlag(DataAccess.Core.Configuration.Configuration configuration)
        {
            ProposalService.SetHasAnySpecializedLongTextFlag(configuration);
        }
        public CoreErrorInfo SetLockOnProposal(
            Guid internalProposalID,
            LockingMode lockingMode,
            ClientDetails currentClientDetails,
            out Guid? lockedByUserID)
        {
            // The users service is handed through so the lock owner can be resolved;
            // lockedByUserID is filled by the proposal service.
            return ProposalService.SetLockOnProposal(LBUsersService, internalProposalID, lockingMode, currentClientDetails, out lockedByUserID);
        }

        public Result ProposalCleanUp(ProposalCleanUpArgs cleanUpArgs)
        {
            return ProposalService.ProposalCleanUp(cleanUpArgs);
        }

        public Task<Result> ProposalCleanUpAsync(ProposalCleanUpArgs cleanUpArgs)
        {
            return ProposalService.ProposalCleanUpAsync(cleanUpArgs);
        }
        
        public Result<Validity> SetProposalReleaseStatus(Guid internalProposalId,
            ProposalStatusFixedEnum proposalStatusFixedEnum)
        {
            return ProposalService.SetProposalReleaseStatus(internalProposalId, proposalStatusFixedEnum);
        }

        /// <summary>
        /// Begin and end must be paired on the same current proposal; switching the current
        /// proposal in between collects changes for one and ends on another.
        /// </summary>
        public void StartCollectingProposalChanges()
        {
            ProposalService.BeginUpdate(CurrentProposal);
        }

        public ProposalChangeSet StopCollectingProposalChanges()
        {
            return ProposalService.EndUpdate(CurrentProposal);
        }

        public  Result SaveProposalUserRoleAssignment(UserRoleAssignment userRoleAssignment)
        {
            return ProposalService.SaveProposalUserRoleAssignment(userRoleAssignment);
        }

        public  Result<List<UserRoleAssignment>> LoadProposalUserRoleAssignments(Guid internalProposalId)
        {
            return ProposalService.LoadProposalUserRoleAssignments(internalProposalId);
        }

        public  Result DeleteProposalUserRoleAssignment(UserRoleAssignment userRoleAssignment)
        {
            return ProposalService.DeleteProposalUserRoleAssignment(userRoleAssignment);
        }
        
        public List<Guid> MoveProposalsToProject(List<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Proposal> proposals, ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Project targetProject, out List<string> reasons)
        {
            // The target project is reloaded with all loading flags so the move works on the
            // complete project; project.Value is used without checking the result.
            var project = ProjectService.GetProject(new GetProjectArgs(targetProject.InternalProjectID, ProjectLoadingFlags.All));
            return ProposalService.MoveProposalsToProject(proposals, project.Value, out reasons);
        }
        
        public List<Guid> MoveProposalsToProject(ProposalInfos proposals, ProjectInfo targetProject, out List<string> reasons)
        {
            // This overload loads the project by id only, with the service's default loading.
            var project = ProjectService.GetProject(targetProject.InternalProjectID);
            return ProposalService.MoveProposalsToProject(proposals, project, out reasons);
        }

        public Result<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Proposal> GetProposal(GetProposalArgs parameter)
        {
            return ProposalService.GetProposal(parameter);
        }

        public async Task<Result<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Proposal>> GetProposalAsync(GetProposalArgs parameter)
        {
            return await ProposalService.GetProposalAsync(parameter);
        }

        public Result<DataTransfer.DTO.DynamicQuery.ApplyQueryResult<List<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Proposal>>> GetProposalList(GetProposalListArgs args)
        {
            return ProposalService.GetProposalList(args);
        }

        public async Task<Result<DataTransfer.DTO.DynamicQuery.ApplyQueryResult<List<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Proposal>>>> GetProposalListAsync(GetProposalListArgs args)
        {
            return await ProposalService.GetProposalListAsync(args);
        }

        public async Task<Result<DataTransfer.DTO.DynamicQuery.ApplyQueryResult<List<Tuple<string, int>>>>> GetProposalUniqueValuesAsync(GetProposalUniqueValuesArgs args)
        {
            return await ProposalService.GetUniqueValuesAsync(args);
        }

        public Task<Result<GetProposalIndexReturnArgs>> GetProposalIndexAsync(GetProposalIndexArgs args)
        {
            return ProposalService.GetProposalIndexAsync(args);
        }

        public Result<RolePermissionInfo> LoadProposalPermissions(Guid internalProposalID)
        {
            return ProposalService.LoadProposalPermissions(internalProposalID);
        }

        #endregion

        #region Scripting methods

        private IScriptingService ScriptingService { get => scriptingService; }

        /// <summary>
        /// Compiles a given script.
        /// </summary>
        /// <param name="customScript">Script to compile</param>
        /// <param name="bypassCache">Some caches will be invalidated deep inside this method</param>
        /// <param name="forceToUseTheLatestRelease">The script cache CHECKSUM_CACHE will store all releases of a script. The method will use the last release. Forcing this to "true" and using a release different to the last relase leads to undefined behaviour and error messages.</param>
        /// <param name="setCheckSum">The original meaning of the method was to set the CHECKSUM of a released customScript. So setCheckSum=true was the default. Now we can use it to rebuild checksums of unreleased scripts with different data</param>
        [ScriptingBL("APIBL4711")]
        public CompilerMessagesBase CompileScript(CustomScriptDto customScript, bool bypassCache, bool forceToUseTheLatestRelease, CompilerLanguage language = CompilerLanguage.CSharp, bool setCheckSum = false)
        {
            // No extra context is supplied to the scripting service (second argument null).
            return ScriptingService.CompileScript(customScript, null, bypassCache, forceToUseTheLatestRelease, language, setCheckSum);
        }

        /// <summary>
        /// Ensures a script ist ready to use without executing this script. Useful to ensure all scripts
        /// for the editor are ready to use.
        /// </summary>
        /// <param name="scriptName">The name of the script to ensure</param>
        /// <returns>A <code>OperationResult</code> telling about the success or failure</returns>
        public OperationResult EnsureScriptIsReadyToUse(string scriptName)
        {
            // Wraps the single name into the list form expected by the maintenance call; the
            // detailed results are discarded and only the overall outcome is returned.
            EnsureScriptsAreReadyToUseParameters parameters = new()
                                                              {
                                                                  ScriptNames = new List<string>(1){scriptName}
                                                              };

            return MaintenanceService.EnsureScriptsAreReadyToUse(parameters, out _);
        }

        /// <summary>
        /// Executes a cs script. Behind the scenes the script will be compiled if the script is not yet compiled
        /// </summary>
        public ScriptExecuteResult ExecuteScript(CustomScriptDto customScript, MemoryStream argumentsStream)
        {
            DataContractSerializer serializer = new(typeof(ArgsContainer));
            // The stream may have been written to just before the call and still be positioned at
            // its end; rewinding lets the serializer read from the start.
            argumentsStream.Position = 0;
            // ReadObject throws on malformed data; a payload of another type yields null here and
            // the next line then throws.
            ArgsContainer argsContainer = serializer.ReadObject(argumentsStream) as ArgsContainer;
            object[] arguments = argsContainer.Args;

            // Only the first deserialized argument is inspected and passed on; any further entries
            // in ArgsContainer.Args are dropped. The proposal is resolved server-side only when
            // the client sent an id but no proposal object and a current proposal exists,
            // otherwise arguments[0] goes through unchanged.
            if (arguments[0] is CustomScriptArgs customScriptArgs && customScriptArgs.Proposal == null && !Guid.Empty.Equals(customScriptArgs.InternalProposalId) && ProposalService.CurrentProposal != null)
            {
                // Reuses the in-memory current proposal when the ids match, so the script sees its
                // unsaved state; any other id is loaded through the proposal service instead.
                var localProposal = ProposalService.CurrentProposal.InternalProposalID == customScriptArgs.InternalProposalId
                                    ? ProposalService.CurrentProposal
                                    : ProposalService.GetProposal(customScriptArgs.InternalProposalId);

                // An explicit SelectedProject wins over the project object's id; if neither is set
                // the project stays null.
                Guid? projectId = customScriptArgs.SelectedProject ?? customScriptArgs.Project?.InternalProjectID;
                Project project = projectId != null ? ProjectService.GetProject(projectId.Value) : null;
                // A new CustomScriptArgs is built from the resolved proposal and project, so other
                // values set by the client on the original args object are not carried over into
                // the script call.
                arguments[0] = new CustomScriptArgs(localProposal, project);

            }

            // The current proposal is passed as context even when the script args carry a
            // different proposal loaded above.
            return ScriptingService.ExecuteScript(_scriptContextBaseFactory.GenerateScriptContextBase(), ProposalService.CurrentProposal, customScript, new object[] { arguments[0] });
        }

        /// <summary>
        /// Executes a cs script using the debugging mechanism. Behind the scenes the debugging mechanism
        /// will invoke a private method at the scripting API. The drawback of the current long running
        /// debugging implementation is that this scripts will be unloaded within the mechanism and the
        /// debugger has to invoke all scripts new.
        /// </summary>
        public ScriptExecuteResult DebugScript(CustomScriptDto customScript, MemoryStream argumentsStream)
        {
            DataContractSerializer serializer = new(typeof(ArgsContainer));
            // Rewinds the stream so deserialization starts at the first byte.
            argumentsStream.Seek(0, SeekOrigin.Begin);
            ArgsContainer argsContainer = serializer.ReadObject(argumentsStream) as ArgsContainer;
            object[] arguments = argsContainer.Args;

            // Same resolution rule as in ExecuteScript, but here the existing args object is
            // updated in place and no project is loaded.
            if (arguments[0] is CustomScriptArgs customScriptArgs && customScriptArgs.Proposal == null && !Guid.Empty.Equals(customScriptArgs.InternalProposalId) && ProposalService.CurrentProposal != null)
            {
                var localProposal = ProposalService.CurrentProposal.InternalProposalID == customScriptArgs.InternalProposalId
                                    ? ProposalService.CurrentProposal
                                    : ProposalService.GetProposal(customScriptArgs.InternalProposalId);
                customScriptArgs.Proposal = localProposal;
            }
            
            // The proposal handed to the debugger is the one in the args if present, falling back
            // to the current proposal; when arguments[0] is not a CustomScriptArgs the fallback
            // always applies.
            return ScriptingService.DebugScript((arguments[0] as CustomScriptArgs)?.Proposal ?? ProposalService.CurrentProposal, customScript, false, new object[] { arguments[0] });
        }

        public List<CustomScriptInfo> LoadScriptVersions(Guid scriptGroupId)
        {
            return ScriptingService.LoadScriptVersions(scriptGroupId);
        }

        /// <summary>
        /// Loads all script names (also unreleased scripts) of the script category. If category=null
        /// loads all script names.
        /// </summary>
        public List<CustomScriptInfo> LoadScriptList(CustomScriptType? category, bool bypassCache = false)
        {
            return ScriptingService.LoadScriptList(category, bypassCache);
        }

        /// <summary>
        /// Loads a script with the specific version, using version=0 yields the released version
        /// but never a deleted version.
        /// </summary>
        public CustomScriptDto LoadScriptVersion(Guid id)
        {
            return ScriptingService.LoadScriptVersion(id);
        }

        [Obsolete("Use LoadScript() instead. (double implementation)")]
        public CustomScriptDto LoadScriptByScriptKpId(Guid id)
        {
            return ScriptingService.LoadScriptByScriptKpId(id);
        }

        /// <summary>
        /// Loads any script considereing unreleased scripts
        /// </summary>
        public CustomScriptDto LoadScript(Guid id, bool bypassCache = false)
        {
            return ScriptingService.LoadScript(id, bypassCache);
        }

        /// <summary>
        /// Loads the latest release of a script. If the script is not available Loads a deleted script. If the script does not
        /// exist it is created.<br />
        /// <br />
        /// WARNING: The method automatically creates a new script if it does not exist!
        /// </summary>
        public CustomScriptDto LoadScriptByName(string scriptName, CustomScriptType scriptType = CustomScriptType.Unknown)
        {
            return ScriptingService.LoadScriptByName(scriptName, scriptType);
        }

        public OperationResult EnsureSecondImplementationExists(CustomScriptDto customScript, out bool sourceCodeChanged, 
            out string changedSourceCode)
        {
            return ScriptingService.EnsureSecondImplementationExists(customScript, out sourceCodeChanged, out changedSourceCode);
        }

        public Guid SaveScript(CustomScriptDto script)
        {
            return ScriptingService.SaveScript(script);
        }

        /// <summary>
        /// Loads the script categories.
        /// </summary>
        public List<string> GetScriptCategories()
        {
            return ScriptingService.GetScriptCategories();
        }
        
        /// <summary>
        /// Initializes a script. Neither the database nor the cache will be changed.
        /// </summary>
        public CustomScriptDto InitializeScript(CustomScriptDto customScript, PersonItem person)
        {
            return ScriptingService.Initialize(customScript, person);
        }
        
        public void SetScriptDebugMode(bool debugMode)
        {
            ScriptingService.SetScriptDebugMode(debugMode);
        }

        public void SetScriptTestMode(Guid scriptsKpId, Guid userId, bool testMode)
        {
            ScriptingService.SetScriptTestMode(scriptsKpId, userId, testMode);
        }

        /// <summary>
        /// CANCELS the editing! The script will be deleted!<br />
        /// If the script is not used by any other scripts it will be deleted completely<br />
        /// otherwise the method fails and args "errorMessage" and
        /// "usedByList" will tell the reasons.
        /// </summary>
        /// <remarks>See also method DeleteScript!</remarks>
        public CustomScriptInfo CancelScriptEditing(Guid scriptId, out string errorMessage, out string usedByList)
        {
            return ScriptingService.CancelScriptEditing(scriptId, out errorMessage, out usedByList);
        }

        /// <summary>
        /// Rleases one script version
        /// </summary>
        public bool ReleaseScriptVersion(Guid scriptId, string comment)
        {
            return ScriptingService.ReleaseScriptVersion(scriptId, comment);
        }

        /// <summary>
        /// Releases all script versions of a user
        /// </summary>
        public bool ReleaseAllScriptVersions(Guid userId, string comment)
        {
            return ScriptingService.ReleaseAllScriptVersions(userId, comment);
        }

        /// <summary>
        /// Deletes a script if it is not used by any other script.<br />
        /// The DELETE action is irreversible, the script will not be available anymore in a version history.<br />
        /// If the script is used by other scripts or inconsistance is found or an internal error
        /// occurs, the method fails and args "errorMessage" and
        /// "usedByList" will tell the reasons ("errorMessage" is for system developers, usedByList is for
        /// script developers and sysstem administrators).
        /// </summary>
        public bool DeleteScript(Guid id, out string errorMessage, out string usedByList)
        {
            return ScriptingService.DeleteScript(id, out errorMessage, out usedByList);
        }

        public object ExecuteCustomProgramEvent(ProgramEventTypes programEventType, params object[] arguments)
        {
            // Program events always run against the current proposal, which may be null if none is
            // set.
            return ScriptingService.ExecuteCustomProgramEvent(ProposalService.CurrentProposal, programEventType,
                arguments);
        }

        public ExecuteCustomScriptResult ExecuteCustomScript(Guid scriptId, CustomScriptArgs args)
        {
            // A fresh script context is created per call. The configurator logic service is
            // replaced only when the args request a specific mode; with null args or no mode the
            // factory default stays.
            var scriptContextBase = _scriptContextBaseFactory.GenerateScriptContextBase();
            if(args != null)
            {
                if (args.ConfiguratorLogicServiceMode.HasValue)
                {
                    scriptContextBase.ConfiguratorLogicService = GetCurrentConfiguratorLogicService(args.ConfiguratorLogicServiceMode.Value);
                }
            }

            return ScriptingService.ExecuteCustomScript(scriptContextBase, ProposalService.CurrentProposal, scriptId, args);
        }
        
        /// <summary>
        /// Call this method in case a script has been updated by a different thread.
        /// </summary>
        public void NotifyScriptsUpdated()
        {
            ScriptingService.NotifyScriptsUpdated();
        }

        /// <summary>
        /// The SQL text is passed on as given with no parameters, so any values must already be
        /// embedded in the string.
        /// </summary>
        public object SqlExecuteScalar(string sql)
        {
            return ScriptingService.SqlExecuteScalar(sql);
        }

        public System.Data.IDataReader SqlExecuteReader(string sql)
        {
            // The returned reader is open; the caller owns it and must dispose it to release the
            // connection.
            return ScriptingService.SqlExecuteReader(sql);
        }

        public int SqlExecuteNonQuery(string sql)
        {
            return ScriptingService.SqlExecuteNonQuery(sql);
        }

        public System.Data.DataSet SqlExecuteDataSet(string sql)
        {
            return ScriptingService.SqlExecuteDataSet(sql);
        }

        /// <summary>
        /// Recreates the dynamic entities assembly and returns the assembly. Can be used by the client to ensure the 
        /// assembly is up to date.
        /// </summary>
        /// <param name="newAssembly"></param>
        /// <returns>true: the assembly has been recompiled; false: nothing happened</returns>
        public bool UpdateDynamicEntities(out System.Reflection.Assembly newAssembly)
        {
            MaintenanceService.ReCreateDynamicEntities(new ReCreateDynamicEntitiesParameters(), out var results);
            // On failure the out assembly is null and false is returned, the same as a successful
            // run that did not recompile, so callers cannot tell the two apart from the return
            // value.
            if (results.Successful)
            {
                newAssembly = results.DynamicEntitiesAssembly;
                return results.AssemblyHasBeenRecompiled;
            }

            newAssembly = null;
            return false;
            
        }

        
        /// <summary>
        /// Recompiles the scripts of the given types (if the scriptTypes is empty all scripts).
        /// The variable forceRecompile = true forces the system to recompile the scripts.
        /// </summary>
        /// <param name="scriptTypes">The types you wanto to compile.<br /></param>
        /// <param name="forceRecompile">see above summary</param>
        public bool ReCompileScripts(CustomScriptType[] scriptTypes, bool forceRecompile, out int numberOfRecompiledScripts, out int numberOfScriptsWithErrors)
        {
            var parameters = new ReCompileScriptsParameters() { ScriptTypes = scriptTypes, ForceRecompile = forceRecompile };
            // The counters come from the out results regardless of success, so they are only
            // meaningful when the returned flag is true.
            var result = MaintenanceService.ReCompileScripts(parameters, out var results);
            numberOfRecompiledScripts = results.NumberOfRecompiledScripts;
            numberOfScriptsWithErrors = results.NumberOfScriptsWithErrors;
            return result.Successful;
        }

        public bool InvalidateAllScripts()
        {
            // Only the success flag of the maintenance result is returned; its messages are not
            // surfaced.
            return MaintenanceService.InvalidateAllScripts().Successful;
        }

        public string ImportWsdl(string wsdl)
        {
            return ScriptingService.ImportWsdl(wsdl);
        }

        
        public Result<CustomScriptDto> ConvertToScriptHelper(CustomScriptDto snippet)
        {
            return ScriptingService.ConvertToScriptHelper(snippet);
        }

        /// <summary>
        /// Parses the CS Code of all cs scrips of type Programmereignismethode and extracts all "using" statements
        /// </summary>
        public List<string> GetAllScriptReferences()
        {
            return ScriptingService.GetAllScriptReferences();
        }


        public string GetDynamicEntitiesAssemblyFileName()
        {
            return ScriptingService.GetDynamicEntitiesAssemblyFileName();
        }
        #endregion
    }
}

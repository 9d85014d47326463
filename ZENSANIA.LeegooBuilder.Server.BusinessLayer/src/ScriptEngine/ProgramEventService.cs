using System;
using System.Collections.Generic;
using System.Linq;
using Autofac;
using ZENSANIA.BasicHelpers.Extensions;
using ZENSANIA.LeegooBuilder.Business.Contracts.Structs;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConstructionKitClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Definitions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Scripting;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ProjectHelper;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ProposalHelper;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ScriptBaseClasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Interfaces;
using ScriptingToolsAndUtilities.Models.CompilerMessages;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.DataTransfer.DTO.Common;
using Error = ZENSANIA.DataTransfer.DTO.Common.Error<ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden.ImportProposalResult>;
using Ok = ZENSANIA.DataTransfer.DTO.Common.Ok<ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden.ImportProposalResult>;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine
{
    public class ProgramEventService : ServiceBase, IProgramEventService
    {
        #region Fields

        private readonly IProjectService _projectService;
        private readonly IProposalService _proposalService;
        private readonly IServerValidator _serverValidator;
        private readonly IComponentContext _componentContext;
        private readonly ILBUsersService _lbUsersService;
        private IScriptingService _scriptingService;

        #endregion

        #region ctors

        public ProgramEventService(IServerValidator serverValidator, IProjectService projectService,
            IProposalService proposalService, IComponentContext componentContext, ILBUsersService lbUsersService,
            IIdentityService identityService) : base(identityService)
        {
            _serverValidator = serverValidator;
            _projectService = projectService;
            _proposalService = proposalService;
            _componentContext = componentContext;
            _lbUsersService = lbUsersService;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Invokes 'LoadElementsArgs' script event.
        /// </summary>
        /// <param name="loadElementsArgs">
        /// The load elements arguments. The property 'ProductGroupIds' can be filled by user.
        /// </param>
        /// <param name="elementsReturnArgs">
        /// The load elements return arguments. The properties 'ElementNodes', 'ElementClassNodes' and 'ProductConstructionKitNodes' can be filled or overriden by user.
        /// </param>
        /// <param name="disposeScriptContext"></param>
        /// <returns>The result object of the script engine service.</returns>
        public ScriptExecuteResult LoadElements(LoadElementsArgs loadElementsArgs, out LoadElementsReturnArgs elementsReturnArgs, out DisposeScriptContextDelegate disposeScriptContext)
        {
            // The out value starts as null, so a failed or empty run returns null there. The
            // returned dispose delegate belongs to the caller.
            elementsReturnArgs = null;
            // The caller must invoke the returned dispose delegate once it has finished with the
            // results.
            var executeResult = ScriptingService.ExecuteCustomProgramEvent(null, ProgramEventTypes.LoadElements, out                 disposeScriptContext, loadElementsArgs);

            if (!executeResult.HasErrors
                && (executeResult != null)
                && (executeResult.ReturnValues?.Any() == true)
                && (executeResult?.ReturnValues[0] != null))
            {
                elementsReturnArgs =                     (LoadElementsReturnArgs)executeResult.ReturnValues[0];
            }

            return executeResult;
        }

        /// <summary>
        /// Applies the changes done in script to the current project object, which is passed as reference.
        /// </summary>
        /// <param name="project"></param>
        /// <param name="computedFields"></param>
        private void ApplyCustomDefinitionChangesToProject(ref Project project,
            List<ProjectComputedField> computedFields)
        {
            // Each computed field is applied in a fixed order. A custom definition value with the
            // same name wins, then a public property of Project with that name, and only otherwise
            // is a new custom definition value added. If several values share a name, only the
            // first is updated.
            foreach (var projectComputedField in computedFields)
            {
                var ddif = project.ProjectCustomDefinitionValues
                    .FirstOrDefault(x => x.ProjectCustomDefinitionItem?.CustomPropertyName == projectComputedField.PropertyName);
                if (ddif != null)
                {
                    ddif.StringValue = projectComputedField.PropertyValue;
                    continue;
                }

                // The name must match a public property name exactly and case-sensitively, for
                // example "Name" but not "name".
                var pi = typeof(Project)
                    .GetProperties()
                    .FirstOrDefault(x => x.Name == projectComputedField.PropertyName);
                if (pi != null)
                {
                    // The script delivers the value as a string, so it is converted to the
                    // property's type. A value the converter cannot parse throws here, and the
                    // fields after it are not applied.
                    var converter = System.ComponentModel.TypeDescriptor.GetConverter(pi.PropertyType);
                    var val = converter.ConvertFrom(projectComputedField.PropertyValue);
                    pi.SetValue(project, val);
                    continue;
                }

                // The new custom definition item carries only the property name. Any other
                // definition data is not filled in here.
                project.ProjectCustomDefinitionValues.Add(new ProjectCustomDefinitionValueItem()
                {
                    StringValue = projectComputedField.PropertyValue,
                    ProjectCustomDefinitionItem =
                        new ProjectCustomDefinitionItem() { CustomPropertyName = projectComputedField.PropertyName }
                });
            }
        }

        private IScriptingService ScriptingService
        {
            get
            {
                if (this._scriptingService == null)
                {
                    // The scripting service is resolved on first use rather than in the
                    // constructor. Every later access returns the same instance.
                    _scriptingService = this._scriptingService = _componentContext.Resolve<IScriptingService>();                    
                }

                return this._scriptingService;
            }
        }

        private IServerValidator ServerValidator
        {
            get { return this._serverValidator; }
        }

        /// <summary>
        /// Invokes 'ComputeProjectFields' script event.
        /// </summary>
        /// <param name="editProject">
        /// The project object on which the project fields are to be computed.
        /// </param>
        /// <param name="changedPropertyName">
        /// The name of the project field which was just changed by the user. Sets null if it was not a user
        /// action, but e.g. the data load.
        /// </param>
        /// <param name="projectControlItemInfos">
        /// The infos about the project's controls as they are defined in the client (and passed),
        /// including the currently deselected project properties and custom definition values.
        /// Special services offer additional color infos.
        /// This argument should never be changed by the code of the script event.
        /// When making changes to the XML config, please ALWAYS enter in the client's configurator enabling files as well!
        /// This enabling information is then automatically transferred to inform the server's script engine.
        /// </param>
        /// <param name="projectChangedControlItemInfos">
        /// This out parameter can be used to inform the client on any changes in the enabling status of project controls
        /// as they are defined now by the configured script for the event ComputeProjectFields.
        /// Example: Filling out this out parameter with the state informations, that a specific project control element
        /// in the configurator is now hidden which was enabled before the event triggering.
        /// </param>
        /// <param name="applyChangesToCustomDefinition"></param>
        /// <returns>The result object of the script engine service.</returns>
        public List<ProjectComputedField> ComputeProjectFields(Project editProject,
            string changedPropertyName,
            List<ProjectControlItemInfo> projectControlItemInfos,
            out List<ProjectControlItemInfo> projectChangedControlItemInfos,
            bool applyChangesToCustomDefinition = false)
        {
            var computeProjectFieldsArgs = new ComputeProjectFieldsArgs()
            {
                Project = editProject,
                ChangedPropertyName = changedPropertyName,
                ProjectControlItemInfos = projectControlItemInfos
            };
            return ComputeProjectFields(computeProjectFieldsArgs, out projectChangedControlItemInfos, applyChangesToCustomDefinition);
        }

        public List<ProjectComputedField> ComputeProjectFields(ComputeProjectFieldsArgs computeProjectFieldsArgs, out List<ProjectControlItemInfo> projectChangedControlItemInfos, bool applyChangesToCustomDefinition = false)
        {
            // Return values are read by position: [0] holds the computed fields and [1] holds the
            // changed control infos. A value of the wrong type becomes null through `as` and does
            // not throw.
            var executeResult = ScriptingService.ExecuteCustomProgramEvent(null, ProgramEventTypes.ComputeProjectFields, computeProjectFieldsArgs);

            projectChangedControlItemInfos = null;
            if (executeResult.ReturnValues?.Count > 1)
            {
                projectChangedControlItemInfos = executeResult.ReturnValues[1] as
                    List<ProjectControlItemInfo>;
            }

            if (executeResult.ReturnValues?.Count > 0)
            {
                List<ProjectComputedField> computedFields = executeResult.ReturnValues[0] as List<ProjectComputedField>;

                // Changes are written back to the project only when the caller asks for it and the
                // script returned at least one field.
                if ((computedFields?.Any() == true) && applyChangesToCustomDefinition)
                {
                    var editProject = computeProjectFieldsArgs.Project;
                    ApplyCustomDefinitionChangesToProject(ref editProject, computedFields);
                }

                return computedFields;
            }

            return null;
        }

        public string GenerateNewProjectId(CreateNewProjectIdArgs inputParameters, out bool isProjectIdValid)
        {
            var executeResult = ScriptingService.ExecuteCustomProgramEvent(null, ProgramEventTypes.CreateNewProjectId, inputParameters);

            isProjectIdValid = false;
            // [0] is the new ID and [1] is the optional validity flag. A null ID returns null and
            // leaves the flag false.
            if (executeResult.ReturnValues?[0] == null)
            {
                return null;
            }

            if (executeResult.ReturnValues.Count > 1 && executeResult.ReturnValues[1] != null)
            {
                isProjectIdValid = (bool)executeResult.ReturnValues[1];
            }

            return executeResult.ReturnValues[0].ToString();
        }

        public ScriptExecuteResult InitializingNewProject(Project newProject)
        {
            var inputParameters = new InitializingNewProjectArgs()
            {
                Project = newProject,
            };

            return ScriptingService.ExecuteCustomProgramEvent(null, ProgramEventTypes.InitializingNewProject, inputParameters);
        }

        public ScriptExecuteResult InitializeNewProject(Project newProject)
        {
            var inputParameters = new InitializeNewProjectArgs()
            {
                Project = newProject,
            };

            return ScriptingService.ExecuteCustomProgramEvent(null, ProgramEventTypes.InitializeNewProject, inputParameters);
        }

        public ScriptExecuteResult LoadProjects(LoadProjectsArgs loadProjectsArgs, out LoadProjectsReturnArgs projectsReturnArgs, out DisposeScriptContextDelegate disposeScriptContext)
        {
            projectsReturnArgs = null;
            // The caller must invoke the returned dispose delegate once it has finished with the
            // results.
            var executeResult = ScriptingService.ExecuteCustomProgramEvent(null, ProgramEventTypes.LoadProjects, out disposeScriptContext, loadProjectsArgs);

            if (!executeResult.HasErrors
                && (executeResult != null)
                && (executeResult.ReturnValues?.Any() == true)
                && (executeResult?.ReturnValues[0] != null))
            {
                projectsReturnArgs =                     (LoadProjectsReturnArgs)executeResult.ReturnValues[0];
            }

            return executeResult;
        }

        public ScriptExecuteResult LoadProjects(LoadProjectsEfArgs loadProjectsEfArgs, out LoadProjectsEfReturnArgs projectsEfReturnArgs, out DisposeScriptContextDelegate disposeScriptContext)
        {
            projectsEfReturnArgs = null;
            var executeResult = ScriptingService.ExecuteCustomProgramEvent(null, ProgramEventTypes.LoadProjects, out                 disposeScriptContext, loadProjectsEfArgs);

            // A script that throws ScriptNotImplementedException counts as not configured. An
            // empty result is returned instead of the error, and the out value stays null.
            if (executeResult?.Exception?.InnerException is ScriptNotImplementedException)
            {
                return new ScriptExecuteResult();
            }

            if (executeResult?.HasErrors == false
                && (executeResult != null)
                && (executeResult.ReturnValues?.HasItems() == true)
                && (executeResult?.ReturnValues[0] != null))
            {
                projectsEfReturnArgs = (LoadProjectsEfReturnArgs)executeResult.ReturnValues[0];
            }

            return executeResult;
        }

        public void AbortImport(AbortImportArgs abortImportArgs)
        {
            ScriptingService.ExecuteCustomProgramEvent(null, ProgramEventTypes.AbortImport, abortImportArgs);
        }

        /// <summary>
        /// Invokes 'ComputeProposalFields' script event.
        /// </summary>
        /// <param name="editProposal">
        /// The proposal object on which the proposal fields are going to be computed.
        /// The user can fill the property 'ComputedFields' of this proposal object to store his computed values
        /// in the database. The logical key of the value item is its 'Name'. Existing value items of this
        /// collection are updated if their 'Name' entry is equal to the 'Name' of a validated and released variable.
        /// </param>
        /// <param name="changedPropertyName">
        /// The name of the proposal field which was just changed by the user. Sets null if it was not a user
        /// action, but e.g. the data load.
        /// </param>
        /// <param name="proposalControlItemInfos">
        /// The infos about the proposal's controls as they are defined in the client (and passed),
        /// including the currently deselected proposal properties and custom definition values.
        /// Special services offer additional color infos.
        /// This argument should never be changed by the code of the script event.
        /// When making changes to the XML config, please ALWAYS enter in the client's configurator enabling files as well!
        /// This enabling information is then automatically transferred to inform the server's script engine.
        /// </param>
        /// <param name="proposalChangedControlItemInfos">
        /// This out parameter can be used to inform the client on any changes in the enabling status of proposal controls
        /// as they are defined now by the configured script for the event ComputeProposalFields.
        /// Example: Filling out this out parameter with the state informations, that a specific proposal control element
        /// in the configurator is now hidden which was enabled before the event triggering.
        /// </param>
        /// <returns>The result object of the script engine service.</returns>
        public List<ProposalComputedField> ComputeProposalFields(Proposal editProposal,
            string changedPropertyName,
            List<ProposalControlItemInfo> proposalControlItemInfos,
            out List<ProposalControlItemInfo> proposalChangedControlItemInfos)
        {
            var computeProposalFieldsArgs = new ComputeProposalFieldsArgs()
            {
                Proposal = editProposal,
                ChangedPropertyName = changedPropertyName,
                ProposalControlItemInfos = proposalControlItemInfos
            };
            var executeResult = ScriptingService.ExecuteCustomProgramEvent(null,
                ProgramEventTypes.ComputeProposalFields, computeProposalFieldsArgs);

            // Same positions as for projects: [0] is the computed fields and [1] is the changed
            // control infos.
            proposalChangedControlItemInfos = null;
            if (executeResult.ReturnValues?.Count > 1)
            {
                proposalChangedControlItemInfos = executeResult.ReturnValues[1] as
                    List<ProposalControlItemInfo>;
            }

            if (executeResult.ReturnValues?.Count > 0)
            {
                return executeResult.ReturnValues[0] as List<ProposalComputedField>;
            }

            return null;
        }

        /// <summary>
        /// Invokes 'DeleteProposal' script event.
        /// Make sure this method does not throw an Exception.
        /// </summary>
        /// <param name="proposal"></param>
        /// <returns>The result object of the script engine service.</returns>
        public ScriptExecuteResult DeleteProposal(Proposal proposal)
        {
            var deleteProposalArgs = new DeleteProposalArgs()
            {
                Proposal = proposal
            };
            // The deleted proposal also serves as the script's reference object.
            return ScriptingService.ExecuteCustomProgramEvent(proposal, ProgramEventTypes.DeleteProposal,
                deleteProposalArgs);
        }

        public Result<ExportProposalResultArgs> ExportProposal(ExportProposalArgs exportProposalArgs)
        {
            var executeResult = ScriptingService.ExecuteCustomProgramEvent(null, ProgramEventTypes.ExportProposal, exportProposalArgs);

            if (executeResult.HasErrors)
            {
                // The script's error message is preferred, then the first compiler message.
                return new Error<ExportProposalResultArgs>($"Error in ExportProposal Script: {executeResult.ErrorMessage ?? executeResult.CompilerMessages?.Messages.FirstOrDefault()?.MessageText}");
            }

            // A null or missing return value becomes a null result through the cast.
            var returnValue = executeResult.ReturnValues?.FirstOrDefault();
            return (ExportProposalResultArgs)returnValue;
        }

        /// <summary>
        /// Invokes 'CreateNewProposalId' script event.
        /// </summary>
        /// <param name="creationMode">Determines the possible origin of the new proposal id.</param>
        /// <param name="destinationProjectId">Id of a project to which the new proposal is to be assigned.</param>
        /// <param name="sourceProposalId">
        /// Id of a proposal object when proposal for edit is copied
        /// or revised. Has to be null, when proposal for edit is newly created.
        /// </param>
        /// <param name="proposalIdMainPart">Result of the script event's execution, Can be null.</param>
        /// <param name="proposalIdAppendixPart">Result of the script event's execution, Can be null.</param>
        /// <param name="editableProposalIdDefinition">Result of the script event's execution.</param>
        /// <returns>A string representing the generated new proposal id.</returns>
        /// <exception cref="Exception">
        /// Thrown when something unexpected happens, so that the script is not able to mark as explicitly not applicable, or
        /// the generated proposal id is considered as not legal.
        /// </exception>
        public string GenerateNewProposalId(NewProposalCreationMode creationMode, Guid destinationProjectId,
            Guid sourceProposalId, out string proposalIdMainPart, out string proposalIdAppendixPart,
            out EditableProposalIdDefinition editableProposalIdDefinition)
        {
            // The destination project and the source proposal are loaded before the script runs.
            // The source proposal also serves as the script's reference object.
            var destinationProject = _projectService.GetProject(destinationProjectId);
            var sourceProposal = _proposalService.GetProposal(sourceProposalId);
            var createNewProposalIdArgs = new CreateNewProposalIdArgs()
            {
                CreationMode = creationMode,
                DestinationProject = destinationProject,
                SourceProposal = sourceProposal
            };
            var executeResult = ScriptingService.ExecuteCustomProgramEvent(sourceProposal, ProgramEventTypes.CreateNewProposalId, createNewProposalIdArgs);
            // A script that says it is not implemented is not configured: no id.
            if (executeResult?.Exception?.InnerException is ScriptNotImplementedException)
            {
                proposalIdMainPart = proposalIdAppendixPart = null;
                editableProposalIdDefinition = null;
                return null;
            }

            if (executeResult.HasErrors)
            {
                // The first compiler error text is preferred. Only if it is empty does the general
                // message become the exception text.
                CompilerMessageBase exception = executeResult.CompilerMessages?.Messages.FirstOrDefault(item => item.Type == CompilerMessageType.Error);
                if (!string.IsNullOrEmpty(exception?.MessageText))
                {
                    throw new Exception(exception.MessageText);
                }
                throw new Exception(executeResult.MessageAsString);
            }

            // The positions are fixed: [0] ID, [1] editable definition, [2] main part, [3]
            // appendix part. Missing trailing values give null.
            var newProposalId = executeResult.ReturnValues.Count >= 1 ? executeResult.ReturnValues[0].ToString() : null;
            editableProposalIdDefinition = executeResult.ReturnValues.Count >= 2 ? executeResult.ReturnValues[1] as EditableProposalIdDefinition : null;
            proposalIdMainPart = executeResult.ReturnValues.Count >= 3 ? (string)executeResult.ReturnValues[2] : null;
            proposalIdAppendixPart = executeResult.ReturnValues.Count >= 4 ? (string)executeResult.ReturnValues[3] : null;
            return newProposalId;
        }

        public Result<ImportProposalResult> ImportProposal(ImportProposalArgs importProposalArgs)
        {
            var executeResult = ScriptingService.ExecuteCustomProgramEvent(null, ProgramEventTypes.ImportProposal, importProposalArgs);

            if (executeResult.HasErrors)
            {
                // The message falls back from the script error, to the exception text, to the
                // first compiler message.
                return new Error(executeResult.ErrorMessage
                    ?? executeResult.Exception?.Message
                    ?? executeResult.CompilerMessages?.Messages.FirstOrDefault()?.MessageText);
            }

            // With no return values, a null result is wrapped as Ok.
            var returnValue = executeResult.ReturnValues?.FirstOrDefault();
            return new Ok((ImportProposalResult)returnValue);
        }

        /// <summary>
        /// Invokes 'InitializeNewProposal' script event.
        /// </summary>
        /// <param name="creationMode">The creation mode of the new proposal.</param>
        /// <param name="currentProposal">The source proposal object, which can also be null.</param>
        /// <param name="newProposal">The destination proposal object.</param>
        /// <param name="exceptionDelegate"></param>
        /// <returns>The result object of the script engine service.</returns>
        public ScriptExecuteResult InitializeNewProposal(NewProposalCreationMode creationMode, Proposal currentProposal, Proposal newProposal,
            ScriptExceptionDelegate exceptionDelegate)
        {
            var initializeNewProposalArgs = new InitializeNewProposalArgs()
            {
                SourceProposal = currentProposal,
                Proposal = newProposal,
                CreationMode = creationMode
            };
            // The handler is attached only for this one execution and detached right after it, so
            // later script runs do not call this proposal's delegate. The version argument is
            // dropped, and newProposal is added to the exception.
            OnScriptExceptionRaisedDelegate exceptionHandler = (version, exception) => exceptionDelegate?.Invoke(exception, newProposal);
            ScriptingService.OnScriptExceptionRaised += exceptionHandler;
            ScriptExecuteResult scriptExecuteResult = ScriptingService.ExecuteCustomProgramEvent(currentProposal,
                ProgramEventTypes.InitializeNewProposal, initializeNewProposalArgs);
            ScriptingService.OnScriptExceptionRaised -= exceptionHandler;
            return scriptExecuteResult;
        }

        public ScriptExecuteResult LoadProposals(LoadProposalsArgs loadProposalsArgs, out LoadProposalsReturnArgs proposalsReturnArgs, out DisposeScriptContextDelegate disposeScriptContext)
        {
            proposalsReturnArgs = null;
            var executeResult = ScriptingService.ExecuteCustomProgramEvent(null,
                ProgramEventTypes.LoadProposals, out disposeScriptContext, loadProposalsArgs);

            if ((executeResult?.HasErrors == false)
                && (executeResult.ReturnValues?.Count > 0)
                && (executeResult.ReturnValues[0] != null))
            {
                proposalsReturnArgs =
                    (LoadProposalsReturnArgs)executeResult.ReturnValues[0];
            }

            return executeResult;
        }

        public ScriptExecuteResult LoadProposals(LoadProposalsEfArgs loadProposalsEfArgs, out LoadProposalsEfReturnArgs proposalsEfReturnArgs, out DisposeScriptContextDelegate disposeScriptContext)
        {
            proposalsEfReturnArgs = null;
            var executeResult = ScriptingService.ExecuteCustomProgramEvent(null,
                ProgramEventTypes.LoadProposals, out disposeScriptContext, loadProposalsEfArgs);

            // The same rule applies here: a missing implementation yields an empty result, not an
            // error.
            if (executeResult?.Exception?.InnerException is ScriptNotImplementedException)
            {
                return new ScriptExecuteResult();
            }

            if ((executeResult?.HasErrors == false)
                && (executeResult != null)
                && executeResult.ReturnValues.HasItems()
                && (executeResult?.ReturnValues[0] != null))
            {
                proposalsEfReturnArgs =
                    (LoadProposalsEfReturnArgs)executeResult.ReturnValues[0];
            }

            return executeResult;
        }

        public static bool HasImplementation(CustomScriptDto script, ProgramEventTypes programEventType, bool useImplementationOfNewEntityClasses = false)
        {
            // A missing script means there is no implementation.
            if (script == null)
            {
                return false;
            }

            // The entry signature decides how many lines a script that is only a stub would have.
            ProgramEvents.GetEntryMethodSignature(programEventType, useImplementationOfNewEntityClasses, out var methodName, out var parameterTypeNames, out var parameterNames, out var usedReturnArgsProperties, out var returnTypeName);

            // add one line for method signature
            var minLocInSourceCode = usedReturnArgsProperties.Count + 1;

            // A script counts as implemented when it has more lines than that minimum, or when the
            // event uses any return-args properties. For example, with 2 used properties the
            // minimum is 3, so a 4-line script counts.
            return script.SourceCode.GetLinesOfCode(out returnTypeName) > minLocInSourceCode || usedReturnArgsProperties.Count > 0;
        }

        /// <summary>
        /// Invokes 'AttributSpecialRequirementModified' script event.
        /// </summary>
        /// <param name="configuratorAttributeInfo">
        /// This parameter is passed by reference, it contains some input but also some output properties.
        /// </param>
        /// <returns>The result object of the script engine service.</returns>
        /// <remarks>
        /// All methods in the system assume that the xml of the selected configuration item data will not change
        /// due to these certain script events. If a change in the xml is rather wanted,
        /// then the method 'ConfigurationItem.SetSelectedConfigurationItemDataXml' is to be used
        /// by the respective script logic.
        /// </remarks>
        public ScriptExecuteResult AttributeSpecialRequirementModified(ConfiguratorAttributeInfo configuratorAttributeInfo)
        {
            var attributSpecialRequirementModifiedArgs =
                new AttributeSpecialRequirementModifiedArgs()
                {
                    Attribute = configuratorAttributeInfo
                };

            return ScriptingService.ExecuteCustomProgramEvent(null, ProgramEventTypes.AttributeSpecialRequirementModified,
                attributSpecialRequirementModifiedArgs);
        }

        /// <summary>
        /// When there is no login user, Guid.Empty is looked up.
        /// </summary>
        private LBUser CurrentLBUser => _lbUsersService.GetLBUserForUserID(IdentityService.LoginUserID ?? Guid.Empty, false);

        /// <summary>
        /// Invokes '_4_DoCalculate' script event.
        /// </summary>
        /// <param name="proposal">The proposal which owns the configuration that is to be evaluated.</param>
        /// <returns>ScriptExecuteResult</returns>
        public ScriptExecuteResult Calculate(Proposal proposal)
        {
            // The access check runs before the null check. It uses the traveling flag of the
            // current user.
            if (!ServerValidator.ValidateCanExecuteDoCalculate(proposal, CurrentLBUser.IsTraveling, out string errorMessage))
            {
                throw new System.ServiceModel.Security.SecurityAccessDeniedException(errorMessage);
            }

            if (proposal == null)
            {
                throw new ArgumentNullException(nameof(proposal));
            }

            //Reset DoNotAccumulate if it's not empty
            Configuration configuration = proposal.Configuration;
            if (configuration == null)
            {
                return default;
            }

            var treeStructureRoot = configuration.Root;
            if (treeStructureRoot == null)
            {
                return default;
            }
            var rootTreeItem = treeStructureRoot.RootTreeItem;
            if (rootTreeItem == null)
            {
                return default;
            }

            var flatItemList = rootTreeItem.GetFlatList();
            if (flatItemList == null)
            {
                return default;
            }

            // The first entry of the flat list is skipped, so the root itself is never reset. A
            // child's DoNotAccumulate is cleared only when the helper reports that it changed
            // against the influencing product group attributes.
            flatItemList.Skip(1).ForEach((item) =>
            {
                if (TreeStructureItemHelper.DoNotAccumulateHasChanged(item.Value.DoNotAccumulate, item.Value.ProductGroupAttribueNamesOfInfluencingProductGroups))
                {
                    item.Value.DoNotAccumulate = null;
                }
            });

            // The project is loaded by InternalProjectID only when the arguments do not already
            // carry one. With no ID, the script sees a null project.
            CalculateArgs doCalculateArgs = new CalculateArgs(proposal);
            if (doCalculateArgs.Project == null)
            {
                if (proposal.InternalProjectID is Guid projectID)
                {
                    doCalculateArgs.Project = _projectService.GetProject(projectID);
                }                
            }

            var executeResult = ScriptingService.ExecuteCustomProgramEvent(proposal, ProgramEventTypes._4_DoCalculate, doCalculateArgs);

            // The calculated event is raised only after a run without errors.
            if (!executeResult.HasErrors)
            {
                proposal.FireOnCalculatedEvent();
            }

            return executeResult;

        }

        /// <summary>
        /// Invokes 'AfterDoCalculateTreeBuilding' script event.
        /// </summary>
        /// <param name="proposal">The proposal which owns the configuration.</param>
        /// <returns>The result object of the script engine service.</returns>
        public ScriptExecuteResult Calculated(Proposal proposal)
        {
            var calculatedArgs =  new CalculatedArgs(proposal);
            return ScriptingService.ExecuteCustomProgramEvent(proposal, ProgramEventTypes.Calculated, calculatedArgs);

        }
        /// <summary>
        /// Invokes 'Calculating' script event.
        /// </summary>
        /// <param name="proposal">The proposal which owns the configuration.</param>
        /// <param name="abortCalculation"> Return value until the Events are summarized.</param>
        /// <returns>The result object of the script engine service.</returns>
        public ScriptExecuteResult Calculating(Proposal proposal, out bool abortCalculation)
        {
            var calculatedArgs = new CalculatingArgs(proposal);
            ScriptExecuteResult executeResult =  ScriptingService.ExecuteCustomProgramEvent(proposal, ProgramEventTypes.Calculating, calculatedArgs);

            // Only the first return value is read as the abort flag. No value, or a null value,
            // means the calculation is not aborted.
            abortCalculation = executeResult?.ReturnValues?.FirstOrDefault().ToBooleanOrDefault() ?? false;
            return executeResult;

        }

        /// <summary>
        /// Invokes 'CalculationViewInitialized' script event.
        /// </summary>
        /// <param name="proposal">The proposal which owns the configuration.</param>
        /// <param name="calculationGridDataSource">The calculation schemes to be displayed.</param>
        /// <returns>The result object of the script engine service.</returns>
        public ScriptExecuteResult CalculationViewInitialized(Proposal proposal,
            CalculationGridDataSource calculationGridDataSource)
        {
            var calculationViewInitializedArgs = new CalculationViewInitializedArgs(proposal, calculationGridDataSource);
            return ScriptingService.ExecuteCustomProgramEvent(proposal, ProgramEventTypes.CalculationViewInitialized,
                calculationViewInitializedArgs);
        }

        /// <summary>
        /// Invokes 'CheckConfiguratorLogic' script event.
        /// </summary>
        /// <param name="attributes">
        /// This parameter is passed by reference, it contains some input but also a special return value 'Error'.
        /// </param>
        public void CheckConfiguratorLogic(List<ConfiguratorAttributeInfo> attributes)
        {
            var checkConfiguratorLogicArgs = new CheckConfiguratorLogicArgs()
            {
                Attributes = attributes
            };
            ScriptingService.ExecuteCustomProgramEvent(null, ProgramEventTypes.CheckConfiguratorLogic,
                checkConfiguratorLogicArgs);
        }

        /// <summary>
        /// Invokes 'CheckSpecialRequirements' script event.
        /// </summary>
        /// <param name="proposal">
        /// The proposal object.
        /// </param>
        /// <returns>The result object of the script engine service.</returns>
        /// <remarks>
        /// All methods in the system assume that the xml of the selected configuration item data will not change
        /// due to these certain script events. If a change in the xml is rather wanted,
        /// then the method 'ConfigurationItem.SetSelectedConfigurationItemDataXml' is to be used
        /// by the respective script logic.
        /// </remarks>
        public List<SpecialRequirement> CheckSpecialRequirements(Proposal proposal)
        {
            if (!ServerValidator.ValidateCanExecuteCheckSpecialRequirements(proposal, out string errorMessage))
            {
                throw new System.ServiceModel.Security.SecurityAccessDeniedException(errorMessage);
            }

            var checkSpecialRequirementsArgs = new CheckSpecialRequirementsArgs()
            {
                Proposal = proposal
            };
            var executeResult = ScriptingService.ExecuteCustomProgramEvent(proposal, ProgramEventTypes.CheckSpecialRequirements, checkSpecialRequirementsArgs);

            if (!executeResult.HasErrors)
            {
                if (executeResult.ReturnValues.Count <= 0)
                {
                    return null;
                }

                return (List<SpecialRequirement>)executeResult.ReturnValues[0];
            }

            return null;
        }

        /// <summary>
        /// Invokes 'ChangeCompany' script event.
        /// </summary>
        /// <param name="proposal">
        /// The proposal object.
        /// </param>
        /// <param name="changeCompanyArgs">
        /// Input parameters.
        /// </param>
        /// <remarks>
        /// Possible different values of output parameter 'errorMessage':
        /// - "Message"
        /// </remarks>
        public void CompanyChanged(Proposal proposal, ChangeCompanyArgs changeCompanyArgs, out string errorMessage)
        {
            // It starts as empty and is set to the script's message only on error, just before the
            // exception is thrown.
            errorMessage = string.Empty;
            var executeResult = ScriptingService.ExecuteCustomProgramEvent(proposal, ProgramEventTypes.CompanyChanged,
                changeCompanyArgs);
            if (executeResult.HasErrors)
            {
                errorMessage = executeResult.ErrorMessage;
                throw new Exception(executeResult.ErrorMessage);
            }
        }

        /// <summary>
        /// Invokes 'ComputeCustomScriptFields' script event.
        /// </summary>
        /// <param name="inputParameters">
        /// Input parameters.
        /// </param>
        public void ComputeCustomScriptFields(
            ComputeCustomScriptFieldsArgs inputParameters)
        {
            // inputParameters must not be null, because its proposal is read before the call.
            ScriptingService.ExecuteCustomProgramEvent(inputParameters.CurrentProposal, ProgramEventTypes.ComputeCustomScriptFields, inputParameters);
        }

        /// <summary>
        /// Invokes 'ConfigurationItemInserted' script event.
        /// </summary>
        /// <param name="proposal">
        /// The proposal object.
        /// </param>
        /// <param name="configurationItem"></param>
        /// <returns>The result object of the script engine service.</returns>
        public ScriptExecuteResult ConfigurationItemInserted(Proposal proposal, TreeStructureItem<ConfigurationItem> configurationItem)
        {
            var configurationItemInsertedArgs = new ConfigurationItemInsertedArgs()
            {
                ConfigurationItem = configurationItem,
                Configuration = proposal?.Configuration,
                Proposal = proposal
            };

            return ScriptingService.ExecuteCustomProgramEvent(proposal, ProgramEventTypes.ConfigurationItemInserted, configurationItemInsertedArgs);
        }

        /// <summary>
        /// Invokes 'ConfiguratorLoaded' script event.
        /// </summary>
        /// <param name="configurationItem"></param>
        /// <param name="runningInBatchMode"></param>
        /// <returns>The result object of the script engine service.</returns>
        public ScriptExecuteResult ConfiguratorLoaded(ConfigurationItem configurationItem, bool runningInBatchMode)
        {
            var configuratorLoadedArgs = new ConfiguratorLoadedArgs()
            {
                ConfigurationItem = configurationItem,
                RunningInBatchMode = runningInBatchMode
            };
            return ScriptingService.ExecuteCustomProgramEvent(null, ProgramEventTypes.ConfiguratorLoaded, configuratorLoadedArgs);


        }

        /// <summary>
        /// Invokes 'ConfiguratorLoading' script event.
        /// </summary>
        /// <param name="configurationItem"></param>
        /// <param name="runningInBatchMode"></param>
        /// <returns>The result object of the script engine service.</returns>
        public ScriptExecuteResult ConfiguratorLoading(ConfigurationItem configurationItem, bool runningInBatchMode)
        {
            var configuratorLoadingArgs = new ConfiguratorLoadingArgs()
            {
                ConfigurationItem = configurationItem,
                RunningInBatchMode = runningInBatchMode
            };
            return ScriptingService.ExecuteCustomProgramEvent(null, ProgramEventTypes.ConfiguratorLoading, configuratorLoadingArgs);
        }

        /// <summary>
        /// Invokes 'Configured' script event.
        /// </summary>
        /// <param name="proposal">The proposal object.</param>
        /// <param name="configurationItem"></param>
        /// <param name="configuratorLogicService"></param>
        /// <returns>The result object of the script engine service.</returns>
        public ScriptExecuteResult Configured(Proposal proposal, TreeStructureItem<ConfigurationItem> configurationItem,
            IConfiguratorLogicService configuratorLogicService)
        {
            // configurationItem and its Value must not be null.
            var configuredArgs = new ConfiguredArgs(proposal)
            {
                ConfigurationItem = configurationItem.Value,
                CurrentConfigurationItemId = configurationItem.Value.ComponentID
            };

            // A fresh script context carries the caller's configurator logic service into this
            // execution.
            IScriptContextBaseFactory contextBaseFactory = _componentContext.Resolve<IScriptContextBaseFactory>();

            ScriptContextBase scriptContextBase = contextBaseFactory.GenerateScriptContextBase();
            scriptContextBase.ConfiguratorLogicService = configuratorLogicService;

            return ScriptingService.ExecuteCustomProgramEvent(scriptContextBase, proposal, ProgramEventTypes.Configured, configuredArgs);
        }

        /// <summary>
        /// Invokes 'DeleteConfigurationItem' script event.
        /// </summary>
        /// <param name="proposal">The proposal object.</param>
        /// <param name="configurationItem"></param>
        /// <returns>The result object of the script engine service.</returns>
        public ScriptExecuteResult DeleteConfigurationItem(Proposal proposal,
            TreeStructureItem<ConfigurationItem> configurationItem)
        {
            var deleteConfigurationItemArgs = new DeleteConfigurationItemArgs()
            {
                ConfigurationItem = configurationItem
            };
            return ScriptingService.ExecuteCustomProgramEvent(proposal, ProgramEventTypes.DeleteConfigurationItem,
                deleteConfigurationItemArgs);
        }

        public string GenerateNewCompanyId(CreateNewCompanyIdArgs inputParameters)
        {
            var executeResult = ScriptingService.ExecuteCustomProgramEvent(null, ProgramEventTypes.CreateNewCompanyId, inputParameters);

            // Only a missing list returns null. A null first entry also gives null.
            if (executeResult.ReturnValues == null)
            {
                return null;
            }

            return executeResult.ReturnValues[0]?.ToString();
        }

        /// <summary>
        /// Invokes 'CreateNewElementId' script event.
        /// </summary>
        /// <param name="inputParameters">
        /// Input parameters.
        /// </param>
        /// <returns>The result object of the script engine service.</returns>
        public string GenerateNewElementId(CreateNewElementIdArgs inputParameters)
        {
            var executeResult = ScriptingService.ExecuteCustomProgramEvent(null, ProgramEventTypes.CreateNewElementId, inputParameters);

            if (executeResult.ReturnValues == null)
            {
                return null;
            }

            return executeResult.ReturnValues[0]?.ToString();
        }

        public string GenerateNewPersonId(CreateNewPersonIdArgs inputParameters)
        {
            var executeResult = ScriptingService.ExecuteCustomProgramEvent(null, ProgramEventTypes.CreateNewPersonId, inputParameters);

            if (executeResult.ReturnValues == null)
            {
                return null;
            }

            return executeResult.ReturnValues[0]?.ToString();
        }

        /// <summary>
        /// Invokes 'GetPrice'  script event.
        /// </summary>
        /// <param name="elementPriceInfos">
        /// The object containing callsheet informations.
        /// </param>
        /// <param name="referenceDate">
        /// Reference date to determine the calculation base.
        /// </param>
        /// <returns>The result object of the script engine service.</returns>
        /// <remarks>
        /// Both the 'GetElementPrice' and the 'GetPrice' function are intended for defining reduced prices
        /// valid only for this specific proposal object. In both functions, you can now access the callsheet
        /// items by the property 'ElementPriceInfos'. Using this information you may change prices defined
        /// in the pricelist. The best way change prices is to check for the 'PricingDateCode'
        /// and the 'ConstructionKitElementCode' properties and by comparison with your own database values,
        /// to find the price you are looking for, and then change the 'NetPrice' and/or 'DiscountPercent'
        /// property values (especially if the 'IsCalculated' property of the elementPriceInfoItem is false).
        /// Be sure to fill the 'NetPriceInCalulationBaseForceUpdate' and/or 'DiscountPercentForceUpdate'
        /// properties with true! In the end of the execution of the 'GetPrice' function the values of the
        /// 'NetPriceInCalulationBase' and/or the 'DiscountPercent' will be set back to the stored values
        /// when the 'NetPriceInCalulationBaseForceUpdate' or 'DiscountPercentForceUpdate' is false, except in
        /// the case the 'IsCalculated' flag is false.
        /// </remarks>
        public ScriptExecuteResult GetElementPrices(ElementPriceInfoItems elementPriceInfos, DateTime referenceDate)
        {
            var getElementPricesArgs = new GetElementPricesArgs()
            {
                ElementPriceInfos = elementPriceInfos,
                ReferenceDate = referenceDate
            };
            return ScriptingService.ExecuteCustomProgramEvent(null, ProgramEventTypes.GetElementPrices,
                getElementPricesArgs);
        }

        /// <summary>
        /// Returns a ScriptExecuteresult of the last script execution. Returns null if no script run happened yet for this instance.
        /// </summary>
        /// <returns></returns>
        public ScriptExecuteResult GetLatestScriptExecuteResult()
        {
            // Returns null if no script has run yet on this instance.
            return ScriptingService.GetLatestScriptExecuteResult();
        }

        public bool HasImplementation(ProgramEventTypes programEventType)
        {
            var eventMethodName = ProgramEventAttribute.ProgramEventMethodName(programEventType);
            // The script is looked up by the event's method name.
            var script = ScriptingService.LoadScriptByName(eventMethodName, CustomScriptType.ProgramEvent);
            return HasImplementation(script, programEventType, false);
        }

        public ScriptExecuteResult InsertComponentCheck(Proposal proposal, InsertComponentCheckArgs inputParameters)
        {
            return ScriptingService.ExecuteCustomProgramEvent(proposal, ProgramEventTypes.InsertComponentCheck, inputParameters);
        }
        public ScriptExecuteResult MoveComponentCheck(Proposal proposal, MoveComponentCheckArgs inputParameters)
        {
            return ScriptingService.ExecuteCustomProgramEvent(proposal, ProgramEventTypes.MoveComponentCheck, inputParameters);
        }

        /// <summary>
        /// Invokes 'NavigatedTo' script event.
        /// </summary>
        /// <param name="proposal"></param>
        /// <param name="navigationTarget"></param>
        /// <param name="settings"></param>
        /// <param name="additionalInformation"></param>
        /// <returns>The result object of the script engine service.</returns>
        /// <remarks>
        /// How to configure and determine the destination view is explained in a separate code example.
        /// </remarks>
        public ScriptExecuteResult NavigatedTo(Proposal proposal, NavigationTargets navigationTarget, out NavigateToSettings settings,
            string additionalInformation = null)
        {
            var navigatedToArgs = new NavigatedToArgs(proposal, navigationTarget) { AdditionalInformation = additionalInformation };
            // Settings is taken from the arguments before the script runs, so the caller receives
            // the object that the script sees on the arguments.
            settings = navigatedToArgs.Settings;
            return ScriptingService.ExecuteCustomProgramEvent(proposal, ProgramEventTypes.NavigatedTo, navigatedToArgs);
        }

        /// <summary>
        /// Invokes 'NavigatedFrom' script event.
        /// </summary>
        /// <param name="referenceObject"></param>
        /// <param name="navigationSource"></param>
        /// <returns>The result object of the script engine service.</returns>
        /// <remarks>
        /// How to configure and determine the destination view is explained in a separate code example.
        /// </remarks>
        public ScriptExecuteResult NavigatedFrom(object referenceObject, NavigationSource navigationSource)
        {
            var navigatedFromArgs = new NavigatedFromArgs(referenceObject, navigationSource);
            return ScriptingService.ExecuteCustomProgramEvent(null, ProgramEventTypes.NavigatedFrom, navigatedFromArgs);
        }

        /// <summary>
        /// Invokes 'PriceListLoaded' script event.
        /// </summary>
        /// <param name="proposal">The proposal object.</param>
        /// <param name="configurationItem"></param>
        /// <param name="constructionKit"></param>
        /// <param name="priceListTreeStructure"></param>
        /// <returns>The result object of the script engine service.</returns>
        public ScriptExecuteResult PriceListLoaded(Proposal proposal,
            TreeStructureItem<ConfigurationItem> configurationItem, DataAccess.Core.Constructionkit.ConstructionKit constructionKit,
            TreeStructure<PriceListItemInfo> priceListTreeStructure)
        {
            var priceListLoadedArgs = new PriceListLoadedArgs()
            {
                ConfigurationItem = configurationItem,
                ConstructionKit = constructionKit,
                PriceListItemInfos = priceListTreeStructure
            };
            return ScriptingService.ExecuteCustomProgramEvent(proposal, ProgramEventTypes.PriceListLoaded,
                priceListLoadedArgs);
        }

        /// <summary>
        /// Invokes 'ShowConfigurationTree' script event.
        /// </summary>
        /// <param name="proposal">
        /// The proposal object.
        /// </param>
        /// <param name="configurationTreeContext">
        /// The context describing why the configuration tree is to be shown and in which state.
        /// </param>
        /// <param name="componentIDsToExpand">
        /// The list of the component id's, for which their respective nodes will be fully expanded.
        /// </param>
        /// <param name="navigationSource">
        /// Determines if the navigation to the tab was done by the generic navigationbutton and
        /// to which configuration tab.
        /// </param>
        /// <returns>The result object of the script engine service.</returns>
        /// <remarks>
        /// How to determine the component ids for proper expansion of the
        /// respective configuration item nodes is explained in a separate code example.
        /// </remarks>
        public ScriptExecuteResult ShowConfigurationTree(
            Proposal proposal,
            ConfigurationTreeContext configurationTreeContext,
            NavigationSource? navigationSource,
            out List<Guid> componentIDsToExpand)
        {
            var showConfigurationTreeArgs = new
                ShowConfigurationTreeArgs(proposal, configurationTreeContext, navigationSource);

            ScriptExecuteResult executeResult = ScriptingService.ExecuteCustomProgramEvent(proposal, ProgramEventTypes.ShowConfigurationTree,
                showConfigurationTreeArgs);
            // The first return value is cast to the list of component IDs. With no return values
            // the list is null.
            componentIDsToExpand = (List<Guid>)executeResult.ReturnValues?[0];
            return executeResult;
        }

        /// <summary>
        /// Invokes 'ShowHelpInformation' script event.
        /// </summary>
        /// <param name="proposal">The proposal object.</param>
        /// <param name="showHelpInformationArgs">
        /// The propoerty 'ShowHelpInformationArgs.MessageText' can be set by the user.
        /// </param>
        /// <returns>The result object of the script engine service.</returns>
        public ScriptExecuteResult ShowHelpInformation(Proposal proposal,
            ShowHelpInformationArgs showHelpInformationArgs)
        {
            return ScriptingService.ExecuteCustomProgramEvent(null, ProgramEventTypes.ShowHelpInformation, showHelpInformationArgs);
        }

        /// <summary>
        /// Invokes 'SubconfigurationFinished' script event.
        /// </summary>
        /// <param name="configurationItem">The subConfiguration that is finished being configured.</param>
        /// <returns>The result object of the script engine service.</returns>
        public ScriptExecuteResult SubconfigurationFinished(ConfigurationItem configurationItem)
        {
            SubconfigurationFinishedArgs subconfigurationFinishedArgs = new SubconfigurationFinishedArgs()
            {
                ConfigurationItem = configurationItem
            };
            return ScriptingService.ExecuteCustomProgramEvent(null, ProgramEventTypes.SubconfigurationFinished, subconfigurationFinishedArgs);
        }

        /// <summary>
        /// Invokes 'OnOpenNewProposalDialog' script event.
        /// </summary>
        /// <param name="parameters">
        /// Input parameters.
        /// </param>
        /// <returns>The result object of the script engine service.</returns>
        public ScriptExecuteResult OnOpenNewProposalDialog(OpenNewProposalDialogArgs parameters)
        {
            return ScriptingService.ExecuteCustomProgramEvent(null, ProgramEventTypes.OnOpenNewProposalDialog, parameters);
        }

        /// <summary>
        /// Invokes 'DocumentExporting' script event.
        /// </summary>
        /// <param name="args">
        /// In- and Output parameters.
        /// </param>
        /// <param name="documentExportingReturnArgs"></param>
        /// <returns>The result object of the script engine service.</returns>
        public ScriptExecuteResult DocumentExporting(DocumentExportingArgs args, out DocumentExportingReturnArgs documentExportingReturnArgs)
        {
            documentExportingReturnArgs = null;
            // args must not be null, because its proposal is read before the call.
            var executeResult = ScriptingService.ExecuteCustomProgramEvent(args.Proposal, ProgramEventTypes.DocumentExporting, args);

            if (!executeResult.HasErrors
                && (executeResult != null)
                && (executeResult.ReturnValues?.Any() == true)
                && (executeResult?.ReturnValues[0] != null))
            {
                documentExportingReturnArgs =
                    (DocumentExportingReturnArgs)executeResult.ReturnValues[0];
            }

            return executeResult;
        }

        /// <summary>
        /// Invokes 'DocumentEmailSending' script event.
        /// </summary>
        /// <param name="args">
        /// In- and Output parameters.
        /// </param>
        /// <param name="returnArgs">
        /// The value returned by the script.
        /// </param>
        /// <returns>The result object of the script engine service.</returns>
        public ScriptExecuteResult DocumentEmailSending(DocumentEmailSendingArgs args, out DocumentEmailSendingReturnArgs returnArgs)
        {
            returnArgs = null;
            var executeResult = ScriptingService.ExecuteCustomProgramEvent(args.Proposal, ProgramEventTypes.DocumentEmailSending, args);

            // The type pattern leaves returnArgs null when the value has another type, instead of
            // throwing.
            if (!executeResult.HasErrors
                && executeResult.ReturnValues is not null
                && executeResult.ReturnValues.Count != 0
                && executeResult.ReturnValues[0] is DocumentEmailSendingReturnArgs value)
            {
                returnArgs = value;
            }

            return executeResult;
        }

        /// <summary>
        /// Invokes 'DocumentEmailSent' script event.
        /// </summary>
        /// <param name="args">
        /// In- and Output parameters.
        /// </param>
        /// <param name="returnArgs">
        /// The value returned by the script.
        /// </param>
        /// <returns>The result object of the script engine service.</returns>
        public ScriptExecuteResult DocumentEmailSent(DocumentEmailSentArgs args, out DocumentEmailSentReturnArgs returnArgs)
        {
            returnArgs = null;
            var executeResult = ScriptingService.ExecuteCustomProgramEvent(args.Proposal, ProgramEventTypes.DocumentEmailSent, args);

            // The type pattern leaves returnArgs null when the value has another type, instead of
            // throwing.
            if (!executeResult.HasErrors
                && executeResult.ReturnValues is not null
                && executeResult.ReturnValues.Count != 0
                && executeResult.ReturnValues[0] is DocumentEmailSentReturnArgs value)
            {
                returnArgs = value;
            }

            return executeResult;
        }

        /// <summary>
        /// Invokes 'Configuring' script event.
        /// </summary>
        /// <param name="proposal">The proposal object.</param>
        /// <param name="configurationItem">The (sub)configuration for which the items should be computed</param>
        /// <param name="configuratorLogicService"></param>
        /// <returns>The result object of the script engine service.</returns>
        public ScriptExecuteResult Configuring(Proposal proposal, ConfigurationItem configurationItem, IConfiguratorLogicService configuratorLogicService)
        {
            // A fresh script context carries the caller's configurator logic service into this
            // execution.
            IScriptContextBaseFactory contextBaseFactory = _componentContext.Resolve<IScriptContextBaseFactory>();

            ScriptContextBase scriptContextBase = contextBaseFactory.GenerateScriptContextBase();
            scriptContextBase.ConfiguratorLogicService = configuratorLogicService;

            return ScriptingService.ExecuteCustomProgramEvent(scriptContextBase, proposal, ProgramEventTypes.Configuring, new ConfiguringArgs(proposal, configurationItem));
        }

        /// <summary>
        /// Invokes 'SetDivisionNumber' script event.
        /// </summary>
        /// <param name="proposal">The input parameters can be set via client paramteres, </param>
        /// <returns>ScriptExecuteResult Object</returns>
        public ScriptExecuteResult SetDivisionNumber(Proposal proposal)
        {
            SetDivisionNumberArgs setDivisionNumberArgs = new SetDivisionNumberArgs(proposal);
            return ScriptingService.ExecuteCustomProgramEvent(proposal, ProgramEventTypes.SetDivisionNumber, setDivisionNumberArgs);
        }

        /// <summary>
        /// Invokes 'ChangeingToTravelMode' script event.
        /// </summary>
        /// <param name="changingToTravelModeArgs">Input parameters.</param>
        /// <param name="changingToTravelModeReturnArgs"></param>
        /// <returns>ScriptExecuteResult Object</returns>
        public ScriptExecuteResult ChangingToTravelMode(ChangingToTravelModeArgs changingToTravelModeArgs, out ChangingToTravelModeReturnArgs changingToTravelModeReturnArgs)
        {
            changingToTravelModeReturnArgs = null;

            ScriptExecuteResult executeResult = ScriptingService.ExecuteCustomProgramEvent(null, ProgramEventTypes.ChangingToTraveMode, changingToTravelModeArgs);

            if (!executeResult.HasErrors
                && (executeResult != null)
                && (executeResult.ReturnValues?.Any() == true)
                && (executeResult?.ReturnValues[0] != null))
            {
                changingToTravelModeReturnArgs = (ChangingToTravelModeReturnArgs)executeResult.ReturnValues[0];
            }

            return executeResult;
        }

        /// <summary>
        /// Invokes 'ChangedToTravelMode' script event.
        /// </summary>
        /// <param name="changedToTravelModeArgs">Input parameters.</param>
        /// <param name="changedToTravelModeReturnArgs"></param>
        /// <returns>ScriptExecuteResult Object</returns>
        public ScriptExecuteResult ChangedToTravelMode(ChangedToTravelModeArgs changedToTravelModeArgs, out ChangedToTravelModeReturnArgs changedToTravelModeReturnArgs)
        {
            changedToTravelModeReturnArgs = null;

            ScriptExecuteResult executeResult = ScriptingService.ExecuteCustomProgramEvent(null, ProgramEventTypes.ChangedToTravelMode, changedToTravelModeArgs);

            if (!executeResult.HasErrors
                && (executeResult != null)
                && (executeResult.ReturnValues?.Any() == true)
                && (executeResult?.ReturnValues[0] != null))
            {
                changedToTravelModeReturnArgs = (ChangedToTravelModeReturnArgs)executeResult.ReturnValues[0];
            }

            return executeResult;
        }

        /// <summary>
        /// Invokes 'ReturningFromTravelMode' script event.
        /// </summary>
        /// <param name="returningFromTavelModeArgs">Input parameters.</param>
        /// <param name="returningFromTravelModeReturnArgs"></param>
        /// <returns>ScriptExecuteResult Object</returns>
        public ScriptExecuteResult ReturningFromTravelMode(ReturningFromTravelModeArgs returningFromTavelModeArgs, out ReturningFromTravelModeReturnArgs returningFromTravelModeReturnArgs)
        {
            returningFromTravelModeReturnArgs = null;

            ScriptExecuteResult executeResult = ScriptingService.ExecuteCustomProgramEvent(null, ProgramEventTypes.ReturningFromTravelMode, returningFromTavelModeArgs);

            if (!executeResult.HasErrors
                && (executeResult != null)
                && (executeResult.ReturnValues?.Any() == true)
                && (executeResult?.ReturnValues[0] != null))
            {
                returningFromTravelModeReturnArgs = (ReturningFromTravelModeReturnArgs)executeResult.ReturnValues[0];
            }

            return executeResult;
        }

        /// <summary>
        /// Invokes 'ReturnedFromTravelMode' script event.
        /// </summary>
        /// <param name="returnedFromTavelModeArgs">Input parameters.</param>
        /// <param name="returnedFromTravelModeReturnArgs"></param>
        /// <returns>ScriptExecuteResult Object</returns>
        public ScriptExecuteResult ReturnedFromTravelMode(ReturnedFromTravelModeArgs returnedFromTavelModeArgs, out ReturnedFromTravelModeReturnArgs returnedFromTravelModeReturnArgs)
        {
            returnedFromTravelModeReturnArgs = null;

            ScriptExecuteResult executeResult = ScriptingService.ExecuteCustomProgramEvent(null, ProgramEventTypes.ReturnedFromTravelMode, returnedFromTavelModeArgs);

            if (!executeResult.HasErrors
                && (executeResult != null)
                && (executeResult.ReturnValues?.Any() == true)
                && (executeResult?.ReturnValues[0] != null))
            {
                returnedFromTravelModeReturnArgs = (ReturnedFromTravelModeReturnArgs)executeResult.ReturnValues[0];
            }

            return executeResult;
        }   

        /// <summary>
        /// Invokes 'CreateNewConfigurator' script event.
        /// </summary>
        /// <param name="inputParameters">
        /// Input parameters.
        /// </param>
        /// <param name="createNewConfiguratorReturnArgs"></param>
        /// <returns>The result object of the script engine service.</returns>
        public ScriptExecuteResult CreateNewConfigurator(CreateNewConfiguratorArgs inputParameters, out CreateNewConfiguratorReturnArgs createNewConfiguratorReturnArgs)
        {
            createNewConfiguratorReturnArgs = null;

            ScriptExecuteResult executeResult = ScriptingService.ExecuteCustomProgramEvent(null, ProgramEventTypes.CreateNewConfigurator, inputParameters);

            if (!executeResult.HasErrors
                && (executeResult != null)
                && (executeResult.ReturnValues?.Any() == true)
                && (executeResult?.ReturnValues[0] != null))
            {
                createNewConfiguratorReturnArgs = (CreateNewConfiguratorReturnArgs)executeResult.ReturnValues[0];
            }

            return executeResult;
        }

        /// <summary>
        /// Invokes 'CreateNewProductGroup' script event.
        /// </summary>
        /// <param name="inputParameters">
        /// Input parameters.
        /// </param>
        /// <param name="createNewProductGroupReturnArgs"></param>
        /// <returns>The result object of the script engine service.</returns>
        public ScriptExecuteResult CreateNewProductGroup(CreateNewProductGroupArgs inputParameters, out CreateNewProductGroupReturnArgs createNewProductGroupReturnArgs)
        {
            createNewProductGroupReturnArgs = null;

            ScriptExecuteResult executeResult = ScriptingService.ExecuteCustomProgramEvent(null, ProgramEventTypes.CreateNewProductGroup, inputParameters);

            if (!executeResult.HasErrors
                && (executeResult != null)
                && (executeResult.ReturnValues?.Any() == true)
                && (executeResult?.ReturnValues[0] != null))
            {
                createNewProductGroupReturnArgs = (CreateNewProductGroupReturnArgs)executeResult.ReturnValues[0];
            }

            return executeResult;
        }

        /// <summary>
        /// Invokes 'CreateNewElement' script event.
        /// </summary>
        /// <param name="inputParameters">
        /// Input parameters.
        /// </param>
        /// <param name="createNewElementReturnArgs"></param>
        /// <returns>The result object of the script engine service.</returns>
        public ScriptExecuteResult CreateNewElement(CreateNewElementArgs inputParameters, out CreateNewElementReturnArgs createNewElementReturnArgs)
        {
            createNewElementReturnArgs = null;

            ScriptExecuteResult executeResult = ScriptingService.ExecuteCustomProgramEvent(null, ProgramEventTypes.CreateNewElement, inputParameters);

            if (!executeResult.HasErrors
                && (executeResult != null)
                && (executeResult.ReturnValues?.Any() == true)
                && (executeResult?.ReturnValues[0] != null))
            {
                createNewElementReturnArgs = (CreateNewElementReturnArgs)executeResult.ReturnValues[0];
            }

            return executeResult;
        }

        /// <summary>
        /// Invokes 'CreateNewElementClass' script event.
        /// </summary>
        /// <param name="inputParameters">
        /// Input parameters.
        /// </param>
        /// <param name="createNewElementClassReturnArgs"></param>
        /// <returns>The result object of the script engine service.</returns>
        public ScriptExecuteResult CreateNewElementClass(CreateNewElementClassArgs inputParameters, out CreateNewElementClassReturnArgs createNewElementClassReturnArgs)
        {
            createNewElementClassReturnArgs = null;

            ScriptExecuteResult executeResult = ScriptingService.ExecuteCustomProgramEvent(null, ProgramEventTypes.CreateNewElementClass, inputParameters);

            if (!executeResult.HasErrors
                && (executeResult != null)
                && (executeResult.ReturnValues?.Any() == true)
                && (executeResult?.ReturnValues[0] != null))
            {
                createNewElementClassReturnArgs = (CreateNewElementClassReturnArgs)executeResult.ReturnValues[0];
            }

            return executeResult;
        }

        /// <summary>
        /// Invokes 'CreateNewProductConstructionKit' script event.
        /// </summary>
        /// <param name="inputParameters">
        /// Input parameters.
        /// </param>
        /// <param name="createNewProductConstructionKitReturnArgs"></param>
        /// <returns>The result object of the script engine service.</returns>
        public ScriptExecuteResult CreateNewProductConstructionKit(CreateNewProductConstructionKitArgs inputParameters, out CreateNewProductConstructionKitReturnArgs createNewProductConstructionKitReturnArgs)
        {
            createNewProductConstructionKitReturnArgs = null;

            ScriptExecuteResult executeResult = ScriptingService.ExecuteCustomProgramEvent(null, ProgramEventTypes.CreateNewProductConstructionKit, inputParameters);

            if (!executeResult.HasErrors
                && (executeResult != null)
                && (executeResult.ReturnValues?.Any() == true)
                && (executeResult?.ReturnValues[0] != null))
            {
                createNewProductConstructionKitReturnArgs = (CreateNewProductConstructionKitReturnArgs)executeResult.ReturnValues[0];
            }

            return executeResult;
        }

        /// <summary>
        /// Invokes 'InitializeNewElementCalculationData' script event.
        /// </summary>
        /// <param name="inputParameters">
        /// Input parameters.
        /// </param>
        /// <param name="initializeNewElementCalculationDataReturnArgs"></param>
        /// <returns>The result object of the script engine service.</returns>
        public ScriptExecuteResult InitializeNewElementCalculationData(InitializeNewElementCalculationDataArgs inputParameters, out InitializeNewElementCalculationDataReturnArgs initializeNewElementCalculationDataReturnArgs)
        {
            initializeNewElementCalculationDataReturnArgs = null;

            ScriptExecuteResult executeResult = ScriptingService.ExecuteCustomProgramEvent(null, ProgramEventTypes.InitializeNewElementCalculationData, inputParameters);

            if (!executeResult.HasErrors
                && (executeResult != null)
                && (executeResult.ReturnValues?.Any() == true)
                && (executeResult?.ReturnValues[0] != null))
            {
                initializeNewElementCalculationDataReturnArgs = (InitializeNewElementCalculationDataReturnArgs)executeResult.ReturnValues[0];
            }

            return executeResult;
        }

        /// <summary>
        /// Invokes 'CrmDataImporting' script event.
        /// </summary>
        /// <param name="inputParameters">
        /// Input parameters.
        /// </param>
        /// <param name="crmDataImportingReturnArgs"></param>
        /// <returns>The result object of the script engine service.</returns>
        public ScriptExecuteResult CrmDataImporting(CrmDataImportingArgs inputParameters, out CrmDataImportingReturnArgs crmDataImportingReturnArgs)
        {
            crmDataImportingReturnArgs = null;

            ScriptExecuteResult executeResult = ScriptingService.ExecuteCustomProgramEvent(null, ProgramEventTypes.CrmDataImporting, inputParameters);

            if (!executeResult.HasErrors
                && (executeResult != null)
                && (executeResult.ReturnValues?.Any() == true)
                && (executeResult?.ReturnValues[0] != null))
            {
                crmDataImportingReturnArgs = (CrmDataImportingReturnArgs)executeResult.ReturnValues[0];
            }

            return executeResult;
        }

        /// <summary>
        /// Invokes 'CrmDataImported' script event.
        /// </summary>
        /// <param name="inputParameters">
        /// Input parameters.
        /// </param>
        /// <param name="crmDataImportedReturnArgs"></param>
        /// <returns>The result object of the script engine service.</returns>
        public ScriptExecuteResult CrmDataImported(CrmDataImportedArgs inputParameters, out CrmDataImportedReturnArgs crmDataImportedReturnArgs)
        {
            crmDataImportedReturnArgs = null;

            ScriptExecuteResult executeResult = ScriptingService.ExecuteCustomProgramEvent(null, ProgramEventTypes.CrmDataImported, inputParameters);

            if (!executeResult.HasErrors
                && (executeResult != null)
                && (executeResult.ReturnValues?.Any() == true)
                && (executeResult?.ReturnValues[0] != null))
            {
                crmDataImportedReturnArgs = (CrmDataImportedReturnArgs)executeResult.ReturnValues[0];
            }

            return executeResult;
        }

        /// <summary>
        /// Invokes 'CrmDataExporting' script event.
        /// </summary>
        /// <param name="inputParameters">
        /// Input parameters.
        /// </param>
        /// <param name="crmDataExportingReturnArgs"></param>
        /// <returns>The result object of the script engine service.</returns>
        public ScriptExecuteResult CrmDataExporting(CrmDataExportingArgs inputParameters, out CrmDataExportingReturnArgs crmDataExportingReturnArgs)
        {
            crmDataExportingReturnArgs = null;

            ScriptExecuteResult executeResult = ScriptingService.ExecuteCustomProgramEvent(null, ProgramEventTypes.CrmDataExporting, inputParameters);

            if (!executeResult.HasErrors
                && (executeResult != null)
                && (executeResult.ReturnValues?.Any() == true)
                && (executeResult?.ReturnValues[0] != null))
            {
                crmDataExportingReturnArgs = (CrmDataExportingReturnArgs)executeResult.ReturnValues[0];
            }

            return executeResult;
        }

        /// <summary>
        /// Invokes 'CrmDataExported' script event.
        /// </summary>
        /// <param name="inputParameters">
        /// Input parameters.
        /// </param>
        /// <param name="crmDataExportedReturnArgs"></param>
        /// <returns>The result object of the script engine service.</returns>
        public ScriptExecuteResult CrmDataExported(CrmDataExportedArgs inputParameters, out CrmDataExportedReturnArgs crmDataExportedReturnArgs)
        {
            crmDataExportedReturnArgs = null;

            ScriptExecuteResult executeResult = ScriptingService.ExecuteCustomProgramEvent(null, ProgramEventTypes.CrmDataExported, inputParameters);

            if (!executeResult.HasErrors
                && (executeResult != null)
                && (executeResult.ReturnValues?.Any() == true)
                && (executeResult?.ReturnValues[0] != null))
            {
                crmDataExportedReturnArgs = (CrmDataExportedReturnArgs)executeResult.ReturnValues[0];
            }

            return executeResult;
        }

        /// <summary>
        /// Invokes 'CalculationDataChanged' script event.
        /// </summary>
        /// <param name="inputParameters">
        /// Input parameters.
        /// </param>
        /// <param name="calculationDataChangedReturnArgs"></param>
        /// <returns>The result object of the script engine service.</returns>
        public ScriptExecuteResult CalculationDataChanged(CalculationDataChangedArgs inputParameters, out CalculationDataChangedReturnArgs calculationDataChangedReturnArgs)
        {
            calculationDataChangedReturnArgs = null;

            ScriptExecuteResult executeResult = ScriptingService.ExecuteCustomProgramEvent(null, ProgramEventTypes.CalculationDataChanged, inputParameters);

            if (!executeResult.HasErrors
                && (executeResult != null)
                && (executeResult.ReturnValues?.Any() == true)
                && (executeResult?.ReturnValues[0] != null))
            {
                calculationDataChangedReturnArgs = (CalculationDataChangedReturnArgs)executeResult.ReturnValues[0];
            }

            return executeResult;
        }

        /// <summary>
        /// Invokes 'ExportTranslationManager' script event.
        /// </summary>
        /// <param name="inputParameters">
        /// Input parameters.
        /// </param>
        /// <param name="exportTranslationManagerReturnArgs"></param>
        /// <returns>The result object of the script engine service.</returns>
        public ScriptExecuteResult ExportTranslationManager(ExportTranslationManagerArgs inputParameters, out ExportTranslationManagerReturnArgs exportTranslationManagerReturnArgs)
        {
            exportTranslationManagerReturnArgs = null;

            ScriptExecuteResult executeResult = ScriptingService.ExecuteCustomProgramEvent(null, ProgramEventTypes.ExportTranslationManager, inputParameters);

            if (!executeResult.HasErrors
                && (executeResult != null)
                && (executeResult.ReturnValues?.Any() == true)
                && (executeResult?.ReturnValues[0] != null))
            {
                exportTranslationManagerReturnArgs = (ExportTranslationManagerReturnArgs)executeResult.ReturnValues[0];
            }

            return executeResult;
        }

        /// <summary>
        /// Invokes 'ImportTranslationManager' script event.
        /// </summary>
        /// <param name="inputParameters">
        /// Input parameters.
        /// </param>
        /// <param name="importTranslationManagerReturnArgs"></param>
        /// <returns>The result object of the script engine service.</returns>
        public ScriptExecuteResult ImportTranslationManager(ImportTranslationManagerArgs inputParameters, out ImportTranslationManagerReturnArgs importTranslationManagerReturnArgs)
        {
            importTranslationManagerReturnArgs = null;

            ScriptExecuteResult executeResult = ScriptingService.ExecuteCustomProgramEvent(null, ProgramEventTypes.ImportTranslationManager, inputParameters);

            if (!executeResult.HasErrors
                && (executeResult != null)
                && (executeResult.ReturnValues?.Any() == true)
                && (executeResult?.ReturnValues[0] != null))
            {
                importTranslationManagerReturnArgs = (ImportTranslationManagerReturnArgs)executeResult.ReturnValues[0];
            }

            return executeResult;
        }

        /// <summary>
        /// Invokes 'NavigatedFrom' script event.
        /// </summary>
        /// <param name="inputParameters">
        /// Input parameters.
        /// </param>
        /// <param name="navigatedFromReturnArgs"></param>
        /// <returns>The result object of the script engine service.</returns>
        public ScriptExecuteResult NavigatedFrom(NavigatedFromArgs inputParameters, out NavigatedFromReturnArgs navigatedFromReturnArgs)
        {
            navigatedFromReturnArgs = null;

            ScriptExecuteResult executeResult = ScriptingService.ExecuteCustomProgramEvent(null, ProgramEventTypes.NavigatedFrom, inputParameters);

            if (!executeResult.HasErrors
                && (executeResult != null)
                && (executeResult.ReturnValues?.Any() == true)
                && (executeResult?.ReturnValues[0] != null))
            {
                navigatedFromReturnArgs = (NavigatedFromReturnArgs)executeResult.ReturnValues[0];
            }

            return executeResult;
        }

        /// <summary>
        /// Invokes 'ProposalCreated' script event.
        /// </summary>
        /// <param name="inputParameters">
        /// Input parameters.
        /// </param>
        /// <param name="proposalCreatedReturnArgs"></param>
        /// <returns>The result object of the script engine service.</returns>
        public ScriptExecuteResult ProposalCreated(ProposalCreatedArgs inputParameters, out ProposalCreatedReturnArgs proposalCreatedReturnArgs)
        {
            proposalCreatedReturnArgs = null;

            ScriptExecuteResult executeResult = ScriptingService.ExecuteCustomProgramEvent(null, ProgramEventTypes.ProposalCreated, inputParameters);

            if (!executeResult.HasErrors
                && (executeResult != null)
                && (executeResult.ReturnValues?.Any() == true)
                && (executeResult?.ReturnValues[0] != null))
            {
                proposalCreatedReturnArgs = (ProposalCreatedReturnArgs)executeResult.ReturnValues[0];
            }

            return executeResult;
        }

        /// <summary>
        /// Invokes 'ProposalEntered' script event.
        /// </summary>
        /// <param name="inputParameters">
        /// Input parameters.
        /// </param>
        /// <param name="proposalEnteredReturnArgs"></param>
        /// <returns>The result object of the script engine service.</returns>
        public ScriptExecuteResult ProposalEntered(ProposalEnteredArgs inputParameters, out ProposalEnteredReturnArgs proposalEnteredReturnArgs)
        {
            proposalEnteredReturnArgs = null;

            ScriptExecuteResult executeResult = ScriptingService.ExecuteCustomProgramEvent(null, ProgramEventTypes.ProposalEntered, inputParameters);

            if (!executeResult.HasErrors
                && (executeResult != null)
                && (executeResult.ReturnValues?.Any() == true)
                && (executeResult?.ReturnValues[0] != null))
            {
                proposalEnteredReturnArgs = (ProposalEnteredReturnArgs)executeResult.ReturnValues[0];
            }

            return executeResult;
        }

        /// <summary>
        /// Invokes 'ProposalEntering' script event.
        /// </summary>
        /// <param name="inputParameters">
        /// Input parameters.
        /// </param>
        /// <param name="proposalEnteringReturnArgs"></param>
        /// <returns>The result object of the script engine service.</returns>
        public ScriptExecuteResult ProposalEntering(ProposalEnteringArgs inputParameters, out ProposalEnteringReturnArgs proposalEnteringReturnArgs)
        {
            proposalEnteringReturnArgs = null;
            var executeResult = ScriptingService.ExecuteCustomProgramEvent(null, ProgramEventTypes.ProposalEntering, inputParameters);

            if (executeResult != null && !executeResult.HasErrors)
            {
                // Only a value of the expected type is taken. Otherwise the out value stays null.
                if (executeResult.ReturnValues.FirstOrDefault() is ProposalEnteringReturnArgs returnValue)
                {
                    proposalEnteringReturnArgs = returnValue;
                }
            }

            return executeResult;
        }

        /// <summary>
        /// Invokes 'ProposalExit' script event.
        /// </summary>
        /// <param name="inputParameters">
        /// Input parameters.
        /// </param>
        /// <param name="proposalExitReturnArgs"></param>
        /// <returns>The result object of the script engine service.</returns>
        public ScriptExecuteResult ProposalExit(ProposalExitArgs inputParameters, out ProposalExitReturnArgs proposalExitReturnArgs)
        {
            proposalExitReturnArgs = null;

            ScriptExecuteResult executeResult = ScriptingService.ExecuteCustomProgramEvent(null, ProgramEventTypes.ProposalExit, inputParameters);

            if (!executeResult.HasErrors
                && (executeResult != null)
                && (executeResult.ReturnValues?.Any() == true)
                && (executeResult?.ReturnValues[0] != null))
            {
                proposalExitReturnArgs = (ProposalExitReturnArgs)executeResult.ReturnValues[0];
            }

            return executeResult;
        }

        /// <summary>
        /// Invokes 'OnComponentEditStatusChanged' script event.
        /// </summary>
        /// <param name="inputParameters">
        /// Input parameters.
        /// </param>
        /// <param name="componentChangedReturnArgs"></param>
        /// <returns>The result object of the script engine service.</returns>
        public ScriptExecuteResult OnComponentEditStatusChanged(ComponentEditStateChangedArgs inputParameters, out ComponentEditStateChangedReturnArgs componentChangedReturnArgs)
        {
            componentChangedReturnArgs = null;

            ScriptExecuteResult executeResult = ScriptingService.ExecuteCustomProgramEvent(null, ProgramEventTypes.ComponentEditStatusChanged, inputParameters);

            if (!executeResult.HasErrors
                && (executeResult != null)
                && (executeResult.ReturnValues?.Any() == true)
                && (executeResult?.ReturnValues[0] != null))
            {
                componentChangedReturnArgs = (ComponentEditStateChangedReturnArgs)executeResult.ReturnValues[0];
            }

            return executeResult;
        }

        /// <summary>
        /// Invokes 'InitializingWithBasicConfiguration' script event.
        /// </summary>
        /// <param name="inputParameters">
        /// Input parameters.
        /// </param>
        /// <param name="initializingWithBasicConfigurationReturnArgs"></param>
        /// <returns>The result object of the script engine service.</returns>
        public ScriptExecuteResult InitializingWithBasicConfiguration(InitializingWithBasicConfigurationArgs inputParameters, out InitializingWithBasicConfigurationReturnArgs initializingWithBasicConfigurationReturnArgs)
        {
            initializingWithBasicConfigurationReturnArgs = null;

            ScriptExecuteResult executeResult = ScriptingService.ExecuteCustomProgramEvent(null, ProgramEventTypes.InitializingWithBasicConfiguration, inputParameters);

            if (!executeResult.HasErrors
                && (executeResult != null)
                && (executeResult.ReturnValues?.Any() == true)
                && (executeResult?.ReturnValues[0] != null))
            {
                initializingWithBasicConfigurationReturnArgs = (InitializingWithBasicConfigurationReturnArgs)executeResult.ReturnValues[0];
            }

            return executeResult;
        }

        /// <summary>
        /// Invokes 'GetAoSelectValuesArgs' script event.
        /// </summary>
        /// <param name="inputParameters">
        /// Input parameters.
        /// </param>
        /// <param name="getAoSelectValuesReturnArgs"></param>
        /// <returns>The result object of the script engine service.</returns>
        public ScriptExecuteResult GetAoSelectValues(GetAoSelectValuesArgs inputParameters, out GetAoSelectValuesReturnArgs getAoSelectValuesReturnArgs)
        {
            getAoSelectValuesReturnArgs = null;

            ScriptExecuteResult executeResult = ScriptingService.ExecuteCustomProgramEvent(inputParameters.Proposal, ProgramEventTypes.GetAoSelectValues, inputParameters);

            if (!executeResult.HasErrors
                && (executeResult != null)
                && (executeResult.ReturnValues?.Any() == true)
                && (executeResult?.ReturnValues[0] != null))
            {
                getAoSelectValuesReturnArgs = (GetAoSelectValuesReturnArgs)executeResult.ReturnValues[0];
            }

            return executeResult;
        }

        /// <summary>
        /// Invokes 'UserChanged' script event.
        /// </summary>
        /// <param name="inputParameters">
        /// Input parameters.
        /// </param>
        /// <param name="userChangedReturnArgs"></param>
        /// <returns>The result object of the script engine service.</returns>
        public virtual ScriptExecuteResult UserChanged(UserChangedArgs inputParameters, out UserChangedReturnArgs userChangedReturnArgs)
        {
            userChangedReturnArgs = null;

            ScriptExecuteResult executeResult = ScriptingService.ExecuteCustomProgramEvent(null, ProgramEventTypes.UserChanged, inputParameters);

            if (!executeResult.HasErrors
                && (executeResult != null)
                && (executeResult.ReturnValues?.Any() == true)
                && (executeResult?.ReturnValues[0] != null))
            {
                userChangedReturnArgs = (UserChangedReturnArgs)executeResult.ReturnValues[0];
            }

            return executeResult;
        }

        /// <summary>
        /// Invokes 'DocumentGenerated'script event.
        /// </summary>
        /// <param name="inputParameters">
        /// Input parameters.
        /// </param>
        /// <param name="documentGeneratedReturnArgs"></param>
        /// <returns>The result object of the script engine service.</returns>
        public virtual ScriptExecuteResult DocumentGenerated(DocumentGeneratedArgs inputParameters, out DocumentGeneratedReturnArgs documentGeneratedReturnArgs)
        {
            documentGeneratedReturnArgs = null;
            var executeResult = ScriptingService.ExecuteCustomProgramEvent(null, ProgramEventTypes.DocumentGenerated, inputParameters);

            if (!executeResult.HasErrors
                && (executeResult.ReturnValues?.Any() == true)
                && (executeResult.ReturnValues[0] != null))
            {
                documentGeneratedReturnArgs = (DocumentGeneratedReturnArgs)executeResult.ReturnValues[0];
            }

            return executeResult;
        }

        /// <summary>
        /// Invokes the 'CompareWithReleasedComponent'  script event.
        /// </summary>
        /// <param name="inputParameters">
        /// </param>
        /// <param name="compareWithReleasedComponentReturnArgs"></param>
        /// <returns>The result object of the script engine service.</returns>
        public virtual ScriptExecuteResult CompareWithReleasedComponent(CompareWithReleasedComponentArgs inputParameters, out CompareWithReleasedComponentReturnArgs compareWithReleasedComponentReturnArgs)
        {
            compareWithReleasedComponentReturnArgs = null;
            var executeResult = ScriptingService.ExecuteCustomProgramEvent(null, ProgramEventTypes.CompareWithReleasedComponent, inputParameters);

            if ((executeResult != null) && !executeResult.HasErrors
                                        && (executeResult.ReturnValues?.Any() == true)
                                        && (executeResult.ReturnValues[0] != null))
            {
                compareWithReleasedComponentReturnArgs = (CompareWithReleasedComponentReturnArgs)executeResult.ReturnValues[0];
            }

            return executeResult;
        }

        /// <summary>
        /// Invokes 'ProposalMoving' script event.
        /// </summary>
        /// <param name="inputParameters">
        /// Input parameters.
        /// </param>
        /// <param name="proposalMovingReturnArgs"></param>
        /// <returns>The result object of the script engine service.</returns>
        public virtual ScriptExecuteResult ProposalMoving(ProposalMovingArgs inputParameters, out ProposalMovingReturnArgs proposalMovingReturnArgs)
        {
            proposalMovingReturnArgs = null;
            var executeResult = ScriptingService.ExecuteCustomProgramEvent(null, ProgramEventTypes.ProposalMoving, inputParameters);

            if (!executeResult.HasErrors
                && (executeResult != null)
                && (executeResult.ReturnValues?.Any() == true)
                && (executeResult?.ReturnValues[0] != null))
            {
                proposalMovingReturnArgs = (ProposalMovingReturnArgs)executeResult.ReturnValues[0];
            }

            return executeResult;
        }

        /// <summary>
        /// Invokes 'ShowingConfiguratorAttributes' script event.
        /// </summary>
        /// <param name="inputParameters">
        /// Input parameters.
        /// </param>
        /// <param name="showingConfiguratorAttributesReturnArgs"></param>
        /// <param name="disposeScriptContext"></param>
        /// <returns>The result object of the script engine service.</returns>
        public ScriptExecuteResult ShowingConfiguratorAttributes(ShowingConfiguratorAttributesArgs inputParameters, out ShowingConfiguratorAttributesReturnArgs showingConfiguratorAttributesReturnArgs, out DisposeScriptContextDelegate disposeScriptContext)
        {
            showingConfiguratorAttributesReturnArgs = null;

            // The caller must invoke the returned dispose delegate once it has finished with the
            // results.
            ScriptExecuteResult executeResult = ScriptingService.ExecuteCustomProgramEvent(null, ProgramEventTypes.ShowingConfiguratorAttributes, out                 disposeScriptContext, inputParameters);

            if (!executeResult.HasErrors
                && (executeResult != null)
                && (executeResult.ReturnValues?.Any() == true)
                && (executeResult?.ReturnValues[0] != null))
            {
                showingConfiguratorAttributesReturnArgs = (ShowingConfiguratorAttributesReturnArgs)executeResult.ReturnValues[0];
            }

            return executeResult;
        }

        /// <summary>
        /// Invokes 'ApplicationStarted' script event.
        /// </summary>
        /// <param name="inputParameters">
        /// Input parameters.
        /// </param>
        /// <param name="applicationStartedReturnArgs"></param>
        /// <returns>The result object of the script engine service.</returns>
        public virtual ScriptExecuteResult ApplicationStarted(ApplicationStartedArgs inputParameters, out ApplicationStartedReturnArgs applicationStartedReturnArgs)
        {
            applicationStartedReturnArgs = null;

            ScriptExecuteResult executeResult = ScriptingService.ExecuteCustomProgramEvent(null, ProgramEventTypes.ApplicationStarted, inputParameters);

            if (!executeResult.HasErrors
                && (executeResult != null)
                && (executeResult.ReturnValues?.Any() == true)
                && (executeResult?.ReturnValues[0] != null))
            {
                applicationStartedReturnArgs = (ApplicationStartedReturnArgs)executeResult.ReturnValues[0];
            }

            return executeResult;
        }

        /// <summary>
        /// Invokes 'ApplicationClosing' script event.
        /// </summary>
        /// <param name="inputParameters">
        /// Input parameters.
        /// </param>
        /// <param name="applicationClosingReturnArgs"></param>
        /// <returns>The result object of the script engine service.</returns>
        public virtual ScriptExecuteResult ApplicationClosing(ApplicationClosingArgs inputParameters, out ApplicationClosingReturnArgs applicationClosingReturnArgs)
        {
            applicationClosingReturnArgs = null;

            ScriptExecuteResult executeResult = ScriptingService.ExecuteCustomProgramEvent(null, ProgramEventTypes.ApplicationClosing, inputParameters);

            if (!executeResult.HasErrors
                && (executeResult != null)
                && (executeResult.ReturnValues?.Any() == true)
                && (executeResult?.ReturnValues[0] != null))
            {
                applicationClosingReturnArgs = (ApplicationClosingReturnArgs)executeResult.ReturnValues[0];
            }

            return executeResult;
        }

        /// <summary>
        /// Invokes 'GenerateProposalInfoLine' script event.
        /// </summary>
        /// <param name="inputParameters">
        /// Input parameters.
        /// </param>
        /// <param name="generateProposalInfoLineReturnArgs"></param>
        /// <returns>The result object of the script engine service.</returns>
        public virtual ScriptExecuteResult GenerateProposalInfoLine(GenerateProposalInfoLineArgs inputParameters, out GenerateProposalInfoLineReturnArgs generateProposalInfoLineReturnArgs)
        {
            generateProposalInfoLineReturnArgs = null;

            ScriptExecuteResult executeResult = ScriptingService.ExecuteCustomProgramEvent(null, ProgramEventTypes.GenerateProposalInfoLine, inputParameters);

            if (!executeResult.HasErrors
                && (executeResult != null)
                && (executeResult.ReturnValues?.Any() == true)
                && (executeResult?.ReturnValues[0] != null))
            {
                generateProposalInfoLineReturnArgs = (GenerateProposalInfoLineReturnArgs)executeResult.ReturnValues[0];
            }

            return executeResult;
        }

        /// <summary>
        /// Invokes 'InitializeNewCompany' script event.
        /// </summary>
        /// <param name="inputParameters">
        /// Input parameters.
        /// </param>
        /// <param name="initializeNewCompanyReturnArgs"></param>
        /// <returns>The result object of the script engine service.</returns>
        public virtual ScriptExecuteResult InitializeNewCompany(InitializeNewCompanyArgs inputParameters, out InitializeNewCompanyReturnArgs initializeNewCompanyReturnArgs)
        {
            initializeNewCompanyReturnArgs = null;

            ScriptExecuteResult executeResult = ScriptingService.ExecuteCustomProgramEvent(null, ProgramEventTypes.InitializeNewCompany, inputParameters);

            if (!executeResult.HasErrors
                && (executeResult != null)
                && (executeResult.ReturnValues?.Any() == true)
                && (executeResult?.ReturnValues[0] != null))
            {
                initializeNewCompanyReturnArgs = (InitializeNewCompanyReturnArgs)executeResult.ReturnValues[0];
            }

            return executeResult;
        }

        /// <summary>
        /// Invokes 'InitializeNewPerson' script event.
        /// </summary>
        /// <param name="inputParameters">
        /// Input parameters.
        /// </param>
        /// <param name="initializeNewPersonReturnArgs"></param>
        /// <returns>The result object of the script engine service.</returns>
        public virtual ScriptExecuteResult InitializeNewPerson(InitializeNewPersonArgs inputParameters, out InitializeNewPersonReturnArgs initializeNewPersonReturnArgs)
        {
            initializeNewPersonReturnArgs = null;

            ScriptExecuteResult executeResult = ScriptingService.ExecuteCustomProgramEvent(null, ProgramEventTypes.InitializeNewPerson, inputParameters);

            if (!executeResult.HasErrors
                && (executeResult != null)
                && (executeResult.ReturnValues?.Any() == true)
                && (executeResult?.ReturnValues[0] != null))
            {
                initializeNewPersonReturnArgs = (InitializeNewPersonReturnArgs)executeResult.ReturnValues[0];
            }

            return executeResult;
        }

        /// <summary>
        /// Invokes 'ProductConstructionKitItemsInserted' script event.
        /// </summary>
        /// <param name="productConstructionKitItemsInsertedArgs">
        /// Input parameters.
        /// </param>
        /// <param name="productConstructionKitItemsInsertedReturnArgs"></param>
        /// <returns>The result object of the script engine service.</returns>
        public virtual ScriptExecuteResult ProductConstructionKitItemsInserted(ProductConstructionKitItemsInsertedArgs productConstructionKitItemsInsertedArgs, out ProductConstructionKitItemsInsertedReturnArgs productConstructionKitItemsInsertedReturnArgs)
        {
            productConstructionKitItemsInsertedReturnArgs = null;

            ScriptExecuteResult executeResult = ScriptingService.ExecuteCustomProgramEvent(null, ProgramEventTypes.ProductConstructionKitItemsInserted, productConstructionKitItemsInsertedArgs);

            if (!executeResult.HasErrors
                && (executeResult != null)
                && (executeResult.ReturnValues?.Any() == true)
                && (executeResult?.ReturnValues[0] != null))
            {
                productConstructionKitItemsInsertedReturnArgs = (ProductConstructionKitItemsInsertedReturnArgs)executeResult.ReturnValues[0];
            }

            return executeResult;
        }

        /// <summary>
        /// Invokes 'CheckCustomRights' script event.
        /// </summary>
        /// <param name="checkCustomRightsArgs">
        /// Input parameters.
        /// </param>
        /// <param name="checkCustomRightsReturnArgs"></param>
        /// <returns>The result object of the script engine service.</returns>
        public virtual ScriptExecuteResult CheckCustomRights<T>(CheckCustomRightsArgs<T> checkCustomRightsArgs, out CheckCustomRightsReturnArgs<T> checkCustomRightsReturnArgs)
        {
            checkCustomRightsReturnArgs = null;

            ScriptExecuteResult executeResult = ScriptingService.ExecuteCustomProgramEvent(null, ProgramEventTypes.CheckCustomRights, checkCustomRightsArgs);

            if (!executeResult.HasErrors
                && (executeResult != null)
                && (executeResult.ReturnValues?.Any() == true)
                && (executeResult?.ReturnValues[0] != null))
            {
                // The cast must match the same T as the arguments. Otherwise it throws.
                checkCustomRightsReturnArgs = (CheckCustomRightsReturnArgs<T>)executeResult.ReturnValues[0];
            }

            return executeResult;
        }

        /// <summary>
        /// Invokes 'RefreshingConfigurationWithMasterData' script event.
        /// </summary>
        /// <param name="refreshingConfigurationWithMasterDataArgs">
        /// Input parameters.
        /// </param>
        /// <param name="refreshingConfigurationWithMasterDataReturnArgs"></param>
        /// <returns>The result object of the script engine service.</returns>
        public virtual ScriptExecuteResult RefreshingConfigurationWithMasterData(RefreshingConfigurationWithMasterDataArgs refreshingConfigurationWithMasterDataArgs, out RefreshingConfigurationWithMasterDataReturnArgs refreshingConfigurationWithMasterDataReturnArgs)
        {
            refreshingConfigurationWithMasterDataReturnArgs = null;

            ScriptExecuteResult executeResult = ScriptingService.ExecuteCustomProgramEvent(null, ProgramEventTypes.RefreshingConfigurationWithMasterData, refreshingConfigurationWithMasterDataArgs);

            if (!executeResult.HasErrors
                && (executeResult != null)
                && (executeResult.ReturnValues?.Any() == true)
                && (executeResult?.ReturnValues[0] != null))
            {
                refreshingConfigurationWithMasterDataReturnArgs = (RefreshingConfigurationWithMasterDataReturnArgs)executeResult.ReturnValues[0];
            }

            return executeResult;
        }

        /// <summary>
        /// Invokes 'DocumentGenerating' script event.
        /// </summary>
        /// <param name="args">
        /// Input parameters.
        /// </param>
        /// <param name="result"></param>
        /// <returns>The result object of the script engine service.</returns>
        public ScriptExecuteResult DocumentGenerating(DocumentGeneratingArgs args, out DocumentGeneratingResult result)
        {
            result = null;
            // The current proposal of the proposal service serves as the script's reference
            // object.
            ScriptExecuteResult executeResult = ScriptingService.ExecuteCustomProgramEvent(_proposalService.CurrentProposal, ProgramEventTypes.DocumentGenerating, args);

            if (!executeResult.HasErrors
                && (executeResult.ReturnValues?.Any() == true)
                && (executeResult.ReturnValues[0] != null))
            {
                result = (DocumentGeneratingResult)executeResult.ReturnValues[0];
            }

            return executeResult;
        }

        /// <summary>
        /// Invokes 'SerialPrintStarting' script event.
        /// </summary>
        /// <param name="args">
        /// Input parameters.
        /// </param>
        /// <param name="result"></param>
        /// <returns>The result object of the script engine service.</returns>
        public ScriptExecuteResult SerialPrintStarting(SerialPrintStartingArgs args, out SerialPrintStartingResult result)
        {
            result = null;
            ScriptExecuteResult executeResult = ScriptingService.ExecuteCustomProgramEvent(_proposalService.CurrentProposal, ProgramEventTypes.SerialPrintStarting, args);

            if (!executeResult.HasErrors
                && (executeResult.ReturnValues?.Any() == true)
                && (executeResult.ReturnValues[0] != null))
            {
                result = (SerialPrintStartingResult)executeResult.ReturnValues[0];
            }

            return executeResult;
        }

        /// <summary>
        /// Invokes 'SerialPrintComponentFilter' script event.
        /// </summary>
        /// <param name="args">
        /// Input parameters.
        /// </param>
        /// <param name="result"></param>
        /// <returns>The result object of the script engine service.</returns>
        public ScriptExecuteResult SerialPrintComponentFilter(SerialPrintComponentFilterArgs args, out SerialPrintComponentFilterResult result)
        {
            result = null;
            ScriptExecuteResult executeResult = ScriptingService.ExecuteCustomProgramEvent(_proposalService.CurrentProposal, ProgramEventTypes.SerialPrintComponentFilter, args);

            if (!executeResult.HasErrors
                && (executeResult.ReturnValues?.Any() == true)
                && (executeResult.ReturnValues[0] != null))
            {
                result = (SerialPrintComponentFilterResult)executeResult.ReturnValues[0];
            }

            return executeResult;
        }

        /// <summary>
        /// Invokes 'ValidateNewProposalId' script event.
        /// </summary>
        /// <param name="args">
        /// Input parameters.
        /// </param>
        /// <param name="result"></param>
        /// <returns>The result object of the script engine service.</returns>
        public virtual ScriptExecuteResult ValidateNewProposalId(ValidateNewProposalIdArgs args, out ValidateNewProposalIdResult result)
        {
            result = null;
            var executeResult = ScriptingService.ExecuteCustomProgramEvent(null, ProgramEventTypes.ValidateNewProposalId, args);

            if (!executeResult.HasErrors
                && (executeResult != null)
                && (executeResult.ReturnValues?.Any() == true)
                && (executeResult?.ReturnValues[0] != null))
            {
                result = (ValidateNewProposalIdResult)executeResult.ReturnValues[0];
            }

            return executeResult;
        }

        /// <summary>
        /// Invokes 'SubstituteValue' script event.
        /// </summary>
        /// <param name="args">
        /// Input parameters.
        /// </param>
        /// <param name="result"></param>
        /// <returns>The result object of the script engine service.</returns>
        public ScriptExecuteResult SubstituteValue(SubstituteValueArgs args, out SubstituteValueResult result)
        {
            result = null;
            ScriptExecuteResult executeResult = ScriptingService.ExecuteCustomProgramEvent(_proposalService.CurrentProposal, ProgramEventTypes.SubstituteValue, args);

            if (!executeResult.HasErrors && executeResult.ReturnValues?.Count > 0
                && (executeResult.ReturnValues[0] != null))
            {
                result = (SubstituteValueResult)executeResult.ReturnValues[0];
            }

            return executeResult;
        }

        /// <summary>
        /// Invokes 'UpdatingComponentConfiguratorVersion' script event.
        /// </summary>
        /// <param name="args">
        /// Input parameters.
        /// </param>
        /// <param name="result"></param>
        /// <returns>The result object of the script engine service.</returns>
        public ScriptExecuteResult UpdatingComponentConfiguratorVersion(UpdatingComponentConfiguratorVersionArgs args, out UpdatingComponentConfiguratorVersionReturnArgs result)
        {
            result = null;
            ScriptExecuteResult executeResult = ScriptingService.ExecuteCustomProgramEvent(_proposalService.CurrentProposal, ProgramEventTypes.UpdatingComponentConfiguratorVersion, args);

            if (!executeResult.HasErrors && executeResult.ReturnValues?.Count > 0
                && (executeResult.ReturnValues[0] != null))
            {
                result = (UpdatingComponentConfiguratorVersionReturnArgs)executeResult.ReturnValues[0];
            }

            return executeResult;
        }
        /// <summary>
        /// Invokes 'LoadCompanies' script event.
        /// </summary>
        /// <param name="args">
        /// Input parameters.
        /// </param>
        /// <param name="result"></param>
        /// <param name="disposeScriptContext"></param>
        /// <returns>The result object of the script engine service.</returns>
        public ScriptExecuteResult LoadCompanies(LoadCompaniesArgs args, out LoadCompaniesReturnArgs result, out DisposeScriptContextDelegate disposeScriptContext)
        {
            result = null;
            // The current proposal of the proposal service serves as the reference object. The
            // caller must invoke the dispose delegate.
            ScriptExecuteResult executeResult = ScriptingService.ExecuteCustomProgramEvent(_proposalService.CurrentProposal, ProgramEventTypes.LoadCompanies, out disposeScriptContext, args);

            if (!executeResult.HasErrors && executeResult.ReturnValues?.Count > 0
                && (executeResult.ReturnValues[0] != null))
            {
                result = (LoadCompaniesReturnArgs)executeResult.ReturnValues[0];
            }

            return executeResult;
        }



        /// <summary>
        /// Invokes 'DocumentMerging' script event.
        /// </summary>
        /// <param name="args">
        /// Input parameters.
        /// </param>
        /// <param name="returnArgs"></param>
        /// <returns>The result object of the script engine service.</returns>
        public ScriptExecuteResult DocumentMerging(DocumentMergingArgs args, out DocumentMergingReturnArgs returnArgs)
        {
            returnArgs = null;
            ScriptExecuteResult executeResult = ScriptingService.ExecuteCustomProgramEvent(_proposalService.CurrentProposal, ProgramEventTypes.DocumentMerging, args);

            if (!executeResult.HasErrors && executeResult.ReturnValues?.Count > 0
                && (executeResult.ReturnValues[0] != null))
            {
                returnArgs = (DocumentMergingReturnArgs)executeResult.ReturnValues[0];
            }

            return executeResult;
        }


        /// <summary>
        /// Invokes 'PriceListClosed' script event.
        /// </summary>
        /// <param name="args">
        /// Input parameters.
        /// </param>
        /// <param name="returnArgs"></param>
        /// <returns>The result object of the script engine service.</returns>
        public ScriptExecuteResult PriceListClosed(PriceListClosedArgs args, out PriceListClosedReturnArgs returnArgs)
        {
            returnArgs = null;
            // args must not be null, because its proposal is read before the call.
            ScriptExecuteResult executeResult = ScriptingService.ExecuteCustomProgramEvent(args.Proposal, ProgramEventTypes.PriceListClosed, args);

            if (!executeResult.HasErrors && executeResult.ReturnValues?.Count > 0
                && (executeResult.ReturnValues[0] != null))
            {
                returnArgs = (PriceListClosedReturnArgs)executeResult.ReturnValues?[0];
            }

            return executeResult;
        }


        /// <summary>
        /// Invokes 'ReleaseStatusChanging' script event.
        /// </summary>
        /// <param name="args">
        /// Input parameters.
        /// </param>
        /// <param name="returnArgs"></param>
        /// <returns>The result object of the script engine service.</returns>
        public ScriptExecuteResult ReleaseStatusChanging(ReleaseStatusChangingArgs args, out ReleaseStatusChangingReturnArgs returnArgs)
        {
            returnArgs = null;
            ScriptExecuteResult executeResult = ScriptingService.ExecuteCustomProgramEvent(args.Proposal, ProgramEventTypes.ReleaseStatusChanging, args);

            if (!executeResult.HasErrors && executeResult.ReturnValues?.Count > 0
                && (executeResult.ReturnValues[0] != null))
            {
                returnArgs = (ReleaseStatusChangingReturnArgs)executeResult.ReturnValues?[0];
            }

            return executeResult;
        }

        #endregion
    }
}

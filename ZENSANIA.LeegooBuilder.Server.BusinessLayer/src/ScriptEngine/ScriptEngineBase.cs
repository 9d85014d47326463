/*
 * Declares the script hooks that proposal, project, element, component and configurator logic can
 * call, as virtual methods on a partial class. Each hook carries attributes that record its event
 * type, a category, German descriptions of its inputs and outputs, and whether the script context
 * must be disposed manually, which is false on every hook here. Many hooks also carry the source
 * text of a do-nothing body. Every base body here throws ScriptNotImplementedException with its
 * own signature in the message, so a call that reaches the base gets that exception instead of a
 * result. The file also declares a busy-indicator worker field, a finished flag and a static
 * elapsed time.
 */
using System;
using System.Collections.Generic;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ProjectHelper;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Definitions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Scripting;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.Security;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Services;
using ZENSANIA.EntityHelpers.Extensions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine
{
    public partial class ScriptEngineBase : IDisposable
    {
        #region [Events]

        /// <summary>
        /// Calculation hook for a proposal, which reports failure through hasErrors. The no-op
        /// source text sets hasErrors to false, so that body reports a clean calculation. The base
        /// body throws before hasErrors is assigned, so a caller gets the exception and no value.
        /// </summary>
        [ProgramEvent(ProgramEventTypes._4_DoCalculate)]
        [ProgramEventCategory(ProgramEventCategory.ProposalLogic)]
        [ProgramEventFunctionDescription("Kalkuliert die Konfiguration.")]
        [ProgramEventInputparameterDescriptions("proposal: Beleg, der kalkuliert werden soll.")]
        [ProgramEventOutputparameterDescriptions("hasErrors: Gibt an, ob ein Fehler beim Kalkulieren aufgetreten ist.")]
        [ProgramEventFunctionNoOperationSourceCode("hasErrors = false;")]
        [ProgramEventScriptContextMustBeDisposedManually(false)]
        public virtual void Calculate(CalculateArgs inputParameters, out bool hasErrors)
        {
            // The message spells out the full signature, so the exception text names the hook that
            // has no body.
            throw new ScriptNotImplementedException("Method Calculate(CalculateArgs inputParameters, out bool HasErrors) not found!");
        }

        /// <summary>
        /// Builds the log of special requirements for a proposal. The no-op source text returns a
        /// new empty list rather than null, so code that iterates the result can treat that case as
        /// nothing to report.
        /// </summary>
        [ProgramEvent(ProgramEventTypes.CheckSpecialRequirements)]
        [ProgramEventCategory(ProgramEventCategory.ProposalLogic)]
        [ProgramEventFunctionDescription("Erstellt das Protokoll der Sonderanforderungen.")]
        [ProgramEventInputparameterDescriptions("Proposal: Beleg, zu dem das Protokoll der Sonderanforderungen erstellt werden soll.")]
        [ProgramEventOutputparameterDescriptions("specialRequirements: Protokoll der Sonderanforderungen.")]
        [ProgramEventFunctionNoOperationSourceCode("specialRequirements = new List<SpecialRequirement>();")]
        [ProgramEventScriptContextMustBeDisposedManually(false)]
        public virtual void CheckSpecialRequirements(CheckSpecialRequirementsArgs inputParameters, out List<SpecialRequirement> specialRequirements)
        {
            throw new ScriptNotImplementedException("Method CheckSpecialRequirements(CheckSpecialRequirementsArgs inputParameters, out List<SpecialRequirement> specialRequirements) not found!");
        }

        /// <summary>
        /// Produces a new proposal id and its parts, based on the creation mode (addendum, copy
        /// from a template proposal, or new with no source), the target project and an optional
        /// source proposal. Besides the full id it returns an EditableProposalIdDefinition for the
        /// dialog when the user may change parts of the id, plus the main part and the appendix
        /// part. The no-op source text is itself a throw, so this hook has no neutral fallback
        /// result.
        /// </summary>
        [ProgramEvent(ProgramEventTypes.CreateNewProposalId)]
        [ProgramEventCategory(ProgramEventCategory.Proposal)]
        [ProgramEventFunctionDescription("Erstellt eine neue Beleg-Id.")]
        [ProgramEventInputparameterDescriptions("creationMode: Gibt an, ob es sich um einen Nachtrag, eine Kopie aus Musterbeleg oder um einen neuen Beleg ohne Bezug handelt.",
                                                "destinationProject: Projekt, in dem der neue Beleg erstellt werden soll.",
                                                "sourceProposal: Quellbeleg, aus dem ggf. der neue Beleg erstellt werden soll.")]
        [ProgramEventOutputparameterDescriptions("newProposalId: Die neu erstellte Beleg-Id.",
                                                 "editMask: Die Eingabemaske für die Beleg-Id im Dialog, falls der Benutzer Teile der Id ändern darf.",
                                                 "proposalIdMainPart: Hauptnummernanteil der Beleg-Id",
                                                 "ProposalIdAppendixPart: Nachtragsnummernanteil der Beleg-Id")]
        [ProgramEventFunctionNoOperationSourceCode("throw new ScriptNotImplementedException();")]
        [ProgramEventScriptContextMustBeDisposedManually(false)]
        public virtual void CreateNewProposalId(CreateNewProposalIdArgs inputParameters, out string newProposalId, out EditableProposalIdDefinition editableProposalIdDefinition, out string proposalIdMainPart, out string proposalIdAppendixPart)
        {
            // Throwing here leaves all four out parameters unassigned, so no partial id reaches
            // the caller.
            throw new ScriptNotImplementedException("Method CreateNewProposalId(CreateNewProposalIdArgs inputParameters, out string newProposalId, out EditableProposalIdDefinition editableProposalIdDefinition, out string proposalIdMainPart, out string proposalIdAppendixPart) not found!");
        }

        /// <summary>
        /// Initialises a newly created proposal, given the creation mode, the source proposal it
        /// was copied or extended from, if any, and the new proposal. It has no out parameters and
        /// no no-op source attribute. Any effect has to come through the argument object or other
        /// state.
        /// </summary>
        [ProgramEvent(ProgramEventTypes.InitializeNewProposal)]
        [ProgramEventCategory(ProgramEventCategory.Proposal)]
        [ProgramEventFunctionDescription("Initialisiert einen neu erstellten Beleg.")]
        [ProgramEventInputparameterDescriptions("creationMode: Gibt an, ob es sich um einen Nachtrag, eine Kopie aus Musterbeleg oder um einen neuen Beleg ohne Bezug handelt.",
                                                "sourceProposal: Ursprungsbeleg aus dem der neue Beleg ggf. als Kopie oder Nachtrag erstellt wurde",
                                                "proposal: neu angelegter Beleg, der initialiisert werden muss")]
        [ProgramEventScriptContextMustBeDisposedManually(false)]
        public virtual void InitializeNewProposal(InitializeNewProposalArgs inputParameters)
        {
            throw new ScriptNotImplementedException("Method InitializeNewProposal(InitializeNewProposalArgs inputParameters) not found!");
        }

        /// <summary>
        /// Gate for deleting a proposal: per its description the proposal is deleted only when
        /// canDelete comes back true, and errorMessageText is the hint shown to the user otherwise.
        /// The no-op source text allows the delete and sets an empty message.
        /// </summary>
        [ProgramEvent(ProgramEventTypes.DeleteProposal)]
        [ProgramEventCategory(ProgramEventCategory.Proposal)]
        [ProgramEventFunctionDescription("Löscht einen Beleg.")]
        [ProgramEventInputparameterDescriptions("proposal: Beleg, der gelöscht werden soll")]
        [ProgramEventOutputparameterDescriptions("canDelete: der Beleg kann nur gelöscht werden, wenn true zurückgeliefert wird",
                                                 "errorMessageText: Hinweis für den Benutzer, wenn der Beleg nicht gelöscht werden darf")]
        [ProgramEventFunctionNoOperationSourceCode(new string[] { "canDelete = true;",
                                                                  "errorMessageText = string.Empty;" })]
        [ProgramEventScriptContextMustBeDisposedManually(false)]
        public virtual void DeleteProposal(DeleteProposalArgs inputParameters, out bool canDelete, out string errorMessageText)
        {
            throw new ScriptNotImplementedException("Method DeleteProposal(DeleteProposalArgs inputParameters, out bool canDelete, out string errorMessageText) not found!");
        }

        /// <summary>
        /// Produces a new project id from the data shown in the dialog. isProjectIdValid says
        /// whether a valid id could be found, so newProjectId should be read only when it is true.
        /// The no-op source text throws, as it does for the proposal id hook.
        /// </summary>
        [ProgramEvent(ProgramEventTypes.CreateNewProjectId)]
        [ProgramEventCategory(ProgramEventCategory.Project)]
        [ProgramEventFunctionDescription("Erstellt eine neue Projekt-Id.")]
        [ProgramEventInputparameterDescriptions("inputParameters: alle im Dialog angezeigten relevanten Daten")]
        [ProgramEventOutputparameterDescriptions("newProjectId: die neu erstellte Projekt-Id.",
                                                 "isProjectIdValid: Kennung, ob eine gültige Projekt-Id ermittelt werden konnte.")]
        [ProgramEventFunctionNoOperationSourceCode("throw new ScriptNotImplementedException();")]
        [ProgramEventScriptContextMustBeDisposedManually(false)]
        public virtual void CreateNewProjectId(CreateNewProjectIdArgs inputParameters, out string newProjectId, out bool isProjectIdValid)
        {
            // The message lists the second parameter as newProposalId, while the declared out
            // parameter is newProjectId.
            throw new ScriptNotImplementedException("Method CreateNewProjectId(CreateNewProjectIdArgs inputParameters, out string newProposalId, out bool isProjectIdValid) not found!");
        }

        /// <summary>
        /// First of two project initialisation steps. Its description places it before the project
        /// dialog opens, so values it sets on the new project can appear in the dialog.
        /// InitializeNewProject is the step after the dialog.
        /// </summary>
        [ProgramEvent(ProgramEventTypes.InitializingNewProject)]
        [ProgramEventCategory(ProgramEventCategory.Project)]
        [ProgramEventFunctionDescription("Initialisiert ein neu erstelltes Projekt vor dem Aufruf von dem Projekt-Dialog.")]
        [ProgramEventInputparameterDescriptions("project: neu angelegtes Projekt, das initialiisert werden muss, vor dem Aufruf von dem Projekt-Dialog")]
        [ProgramEventScriptContextMustBeDisposedManually(false)]
        public virtual void InitializingNewProject(InitializingNewProjectArgs inputParameters)
        {
            throw new ScriptNotImplementedException("Method InitializingNewProject(InitializingNewProjectArgs initializingNewProjectArgs) not found!");
        }

        /// <summary>
        /// Second project initialisation step. Its description places it after the OK button in the
        /// project dialog, so it sees the values the user entered. InitializingNewProject ran
        /// before the dialog.
        /// </summary>
        [ProgramEvent(ProgramEventTypes.InitializeNewProject)]
        [ProgramEventCategory(ProgramEventCategory.Project)]
        [ProgramEventFunctionDescription("Initialisiert ein neu erstelltes Projekt nach dem Betätigen des OK-Buttons im Projekt-Dialog.")]
        [ProgramEventInputparameterDescriptions("project: neu angelegtes Projekt, das initialiisert werden muss nach dem Betätigen des OK-Button im Projekt-Dialog")]
        [ProgramEventScriptContextMustBeDisposedManually(false)]
        public virtual void InitializeNewProject(InitializeNewProjectArgs inputParameters)
        {
            throw new ScriptNotImplementedException("Method InitializeNewProject(InitializeNewProjectArgs initializeNewProjectArgs) not found!");
        }

        /// <summary>
        /// Produces a new element id from the data shown in the dialog, through a single out
        /// string. Unlike the project id hook there is no validity flag, and the no-op source text
        /// throws, so no fallback id exists.
        /// </summary>
        [ProgramEvent(ProgramEventTypes.CreateNewElementId)]
        [ProgramEventCategory(ProgramEventCategory.ProjectElement)]
        [ProgramEventFunctionDescription("Erstellt eine neue Baustein-Id.")]
        [ProgramEventInputparameterDescriptions("inputParameters: alle im Dialog angezeigten relevanten Daten")]
        [ProgramEventOutputparameterDescriptions("newElementId: die neu erstellte Baustein-Id.")]
        [ProgramEventFunctionNoOperationSourceCode("throw new ScriptNotImplementedException();")]
        [ProgramEventScriptContextMustBeDisposedManually(false)]
        public virtual void CreateNewElementId(CreateNewElementIdArgs inputParameters, out string newElementId)
        {
            throw new ScriptNotImplementedException("Method CreateNewElementId(CreateNewElementIdArgs inputParameters, out string newElementId) not found!");
        }

        /// <summary>
        /// Computes all custom script fields of one calculation view. It has no out parameters, so
        /// any results have to come back through the argument object or other state.
        /// </summary>
        [ProgramEvent(ProgramEventTypes.ComputeCustomScriptFields)]
        [ProgramEventCategory(ProgramEventCategory.ProposalLogic)]
        [ProgramEventFunctionDescription("Berechnet alle CustomScriptFields einer Kalkulationssicht.")]
        [ProgramEventInputparameterDescriptions("inputParameters: alle relevanten Daten")]
        [ProgramEventScriptContextMustBeDisposedManually(false)]
        public virtual void ComputeCustomScriptFields(ComputeCustomScriptFieldsArgs inputParameters)
        {
            throw new ScriptNotImplementedException("Method ComputeCustomScriptFields(ComputeCustomScriptFieldsArgs inputParameters) not found!");
        }

        /// <summary>
        /// Checks configurator logic against the list of attributes of the configurator currently
        /// open in configurator maintenance. There is no out parameter, so a failed check can only
        /// surface through the argument object, other state or an exception.
        /// </summary>
        [ProgramEvent(ProgramEventTypes.CheckConfiguratorLogic)]
        [ProgramEventCategory(ProgramEventCategory.ConfigurationLogic)]
        [ProgramEventFunctionDescription("Prüft die Konfiguratorlogik.")]
        [ProgramEventInputparameterDescriptions("attributes: Liste der Merkmale des aktuellen Konfigurators in der Konfiguratorpflege.")]
        [ProgramEventScriptContextMustBeDisposedManually(false)]
        public virtual void CheckConfiguratorLogic(CheckConfiguratorLogicArgs inputParameters)
        {
            throw new ScriptNotImplementedException("Method CheckConfiguratorLogic(CheckConfiguratorLogicArgs inputParameters) not found!");
        }

        /// <summary>
        /// Asks before a new component is inserted at a given position. canInsert decides it, and
        /// reason explains a refusal. The no-op source text allows every insert with an empty
        /// reason. ConfigurationItemInserted is the hook that runs after an insert.
        /// </summary>
        [ProgramEvent(ProgramEventTypes.InsertComponentCheck)]
        [ProgramEventCategory(ProgramEventCategory.ProjectElementLogicComponents)]
        [ProgramEventFunctionDescription("Prüft, ob eine neu einzufügende Komponente an die angegebene Position eingefügt werden darf")]
        [ProgramEventInputparameterDescriptions("inputParameters: alle relevanten Daten")]
        [ProgramEventOutputparameterDescriptions("canInsert: true, wenn die Komponente eingefügt werden darf",
                                                 "reason: Beschreibung, die angibt, warum die Komponente nicht eingefügt werden darf")]
        [ProgramEventFunctionNoOperationSourceCode(new string[] { "canInsert = true;",
                                                                  "reason = string.Empty;" })]
        [ProgramEventScriptContextMustBeDisposedManually(false)]
        public virtual void InsertComponentCheck(InsertComponentCheckArgs inputParameters, out bool canInsert, out string reason)
        {
            // The message names OnInsertComponentCheck and OnInsertComponentCheckArgs, not the
            // declared method and argument type.
            throw new ScriptNotImplementedException("Method OnInsertComponentCheck(OnInsertComponentCheckArgs inputParameters, out bool canInsert, out string reason) not found!");
        }

        /// <summary>
        /// Asks before a component is moved to a given position, with the same output shape as the
        /// insert check: canMove decides, and reason explains a refusal. The no-op source text
        /// allows every move with an empty reason.
        /// </summary>
        [ProgramEvent(ProgramEventTypes.MoveComponentCheck)]
        [ProgramEventCategory(ProgramEventCategory.ProjectElementLogicComponents)]
        [ProgramEventFunctionDescription("Prüft, ob eine Komponente an die angegebene Position verschoben werden darf")]
        [ProgramEventInputparameterDescriptions("inputParameters: alle relevanten Daten")]
        [ProgramEventOutputparameterDescriptions("canMove: true, wenn die Komponente verschoben werden darf",
                                                 "reason: Beschreibung, die angibt, warum die Komponente nicht verschoben werden darf")]
        [ProgramEventFunctionNoOperationSourceCode(new string[] { "canMove = true;",
                                                                  "reason = string.Empty;" })]
        [ProgramEventScriptContextMustBeDisposedManually(false)]
        public virtual void MoveComponentCheck(MoveComponentCheckArgs inputParameters, out bool canMove, out string reason)
        {
            throw new ScriptNotImplementedException("Method OnMoveComponentCheck(OnMoveComponentCheckArgs inputParameters, out bool canMove, out string reason) not found!");
        }

        /// <summary>
        /// Recomputes project properties when one changes. The input carries the project and the
        /// name of the changed property, so an override can limit its work to what depends on that
        /// property. It returns the computed fields and the control item infos for the project
        /// dialog. The no-op source text sets both to new empty lists.
        /// </summary>
        [ProgramEvent(ProgramEventTypes.ComputeProjectFields)]
        [ProgramEventCategory(ProgramEventCategory.Project)]
        [ProgramEventFunctionDescription("Berechnet Eigenschaften eines Projekts.")]
        [ProgramEventInputparameterDescriptions("project: Projekt, zu dem Eigenschaften berechnet werden",
                                                "changedPropertyName: Name der aktuell geänderten Property")]
        [ProgramEventOutputparameterDescriptions("projectControlItemInfos: Liste von Info-Objekten in dem Projekt-Dialog",
                                                 "projectComputedFields: Liste der berechneten Projekteigenschaften.")]
        [ProgramEventFunctionNoOperationSourceCode(new string[] { "projectComputedFields = new List<ProjectComputedField>();",
                                                                  "projectChangedControlItemInfos = new List<ProjectControlItemInfo>();" })]
        [ProgramEventScriptContextMustBeDisposedManually(false)]
        public virtual void ComputeProjectFields(ComputeProjectFieldsArgs inputParameters, out List<ProjectComputedField> projectComputedFields, out List<ProjectControlItemInfo> projectChangedControlItemInfos)
        {
            throw new ScriptNotImplementedException("Method ComputeProjectFields(ComputeProjectFieldsArgs inputParameters, out List<ProjectComputedField> projectComputedFields, out List<ProjectControlItemInfo> projectChangedControlItemInfos) not found!");
        }

        /// <summary>
        /// The event and the method are both DeleteConfigurationItem. The template permits the
        /// delete.
        /// </summary>
        [ProgramEvent(ProgramEventTypes.DeleteConfigurationItem)]
        [ProgramEventCategory(ProgramEventCategory.ProjectElementLogicComponents)]
        [ProgramEventFunctionDescription("Löscht eine Komponente.")]
        [ProgramEventInputparameterDescriptions("configurationItem: Komponente, die gelöscht werden soll")]
        [ProgramEventOutputparameterDescriptions("canDelete: die Komponente kann nur gelöscht werden, wenn true zurückgeliefert wird",
                                                 "errorMessageText: Hinweis für den Benutzer, wenn die Komponente nicht gelöscht werden darf")]
        [ProgramEventFunctionNoOperationSourceCode(new string[] { "canDelete = true;",
                                                                  "errorMessageText = string.Empty;" })]
        [ProgramEventScriptContextMustBeDisposedManually(false)]
        public virtual void DeleteConfigurationItem(DeleteConfigurationItemArgs inputParameters, out bool canDelete, out string errorMessageText)
        {
            // Even though the summary above describes a template that allows the delete, the base
            // body throws, so canDelete and errorMessageText stay unassigned when it is reached.
            throw new ScriptNotImplementedException("Method DeleteConfigurationItem(DeleteConfigurationItemArgs inputParameters, out bool canDelete, out string errorMessageText) not found!");
        }

        /// <summary>
        /// Called after a new component has been inserted into the configuration, with that
        /// component as input. The insert check runs before an insert and can veto it, while this
        /// hook can only react. There is no out parameter and no no-op source attribute.
        /// </summary>
        [ProgramEvent(ProgramEventTypes.ConfigurationItemInserted)]
        [ProgramEventCategory(ProgramEventCategory.ProjectElementLogicComponents)]
        [ProgramEventFunctionDescription("Wird aufgerufen, sobald eine neue Komponente in die Konfiguration eingefügt wurde.")]
        [ProgramEventInputparameterDescriptions("configurationItem: Komponente, die eingefügt wurde")]
        [ProgramEventScriptContextMustBeDisposedManually(false)]
        public virtual void ConfigurationItemInserted(ConfigurationItemInsertedArgs inputParameters)
        {
            throw new ScriptNotImplementedException("Method ConfigurationItemInserted(ConfigurationItemInsertedArgs inputParameters) not found!");
        }

        /// <summary>
        /// Called once a configurator has been loaded, with the current configurable component.
        /// runningInBatchMode is true while the run-subconfigurators function is running, so an
        /// override can tell a batch run apart from a single load.
        /// </summary>
        [ProgramEvent(ProgramEventTypes.ConfiguratorLoaded)]
        [ProgramEventCategory(ProgramEventCategory.ConfigurationLogic)]
        [ProgramEventFunctionDescription("Wird aufgerufen, sobald ein Konfigurator geladen wurde.")]
        [ProgramEventInputparameterDescriptions("configurationItem: aktuelle konfigurierbare Komponente",
                                                "runningInBatchMode: true, wenn die Funktion 'Subkonfiguratoren ausführen' läuft")]
        [ProgramEventScriptContextMustBeDisposedManually(false)]
        public virtual void ConfiguratorLoaded(ConfiguratorLoadedArgs inputParameters)
        {
            throw new ScriptNotImplementedException("Method ConfiguratorLoaded(ConfiguratorLoadedArgs inputParameters) not found!");
        }

        #endregion

        #region [Private Variables]

        /// <summary>
        /// Starts as null, so any code that uses it has to create it or check for null first.
        /// </summary>
        BackgroundWorkerForBusyIndicator _worker = null;
        /// <summary>
        /// Starts false and, like _worker, is per instance.
        /// </summary>
        bool _wokerHasFinished = false;

        #endregion

        #region [Public Variables]
        /// <summary>
        /// Static, so one value is shared by all instances and threads. It holds TimeSpan.Zero
        /// until something assigns it.
        /// </summary>
        public static TimeSpan ShowMessageBoxElapsed;
        #endregion
    }
}

/*
 * Declares the default hooks for proposal, component, user, document and application events that a
 * class deriving from ScriptEngineBase can override. Each hook is a public virtual void method
 * that takes one input args object and hands back one return args object through an out parameter.
 * Attributes on each hook record its event type and category, text descriptions of the hook and
 * its parameters, the source of an empty override, and whether the script context has to be
 * disposed manually. Every base body throws ScriptNotImplementedException, so a hook that is not
 * overridden produces that exception and no return args. The hooks share no state and do not
 * depend on being called in any order.
 */
using System;
using ScriptingToolsAndUtilities;
using ZENSANIA.EntityHelpers;
using ZENSANIA.EntityHelpers.Extensions;
// using EntityType = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.EntityType;
// using EntityTypeAttribute = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.EntityTypeAttribute;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Definitions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Scripting;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.Security;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.Entities;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine
{
    public partial class ScriptEngineBase : IDisposable
    {
        #region Eventhandlerdefinitionsmethoden

        /// <summary>
        /// Wird gefeuert, wenn ein neuer Beleg erstellt wurde
        /// </summary>
        /// <param name="inputParameters">Parameterklasse</param>
        /// <param name="proposalCreatedReturnArgs">Rückgabe Parameterklasse</param>
        [ProgramEvent(ProgramEventTypes.ProposalCreated)]
        [ProgramEventCategory(ProgramEventCategory.Beleg)]
        [ProgramEventFunctionDescription("Wird gefeuert, nachdem ein neuer Beleg erstellt wurde")]
        [ProgramEventInputparameterDescriptions("inputParameters: Parameterklasse")]
        [ProgramEventOutputparameterDescriptions("proposalCreatedReturnArgs: Rückgabe Parameterklasse")]
        [ProgramEventFunctionNoOperationSourceCode("proposalCreatedReturnArgs = new ProposalCreatedReturnArgs();")]
        [ProgramEventScriptContextMustBeDisposedManually(false)]
        public virtual void ProposalCreated(ProposalCreatedArgs inputParameters, out ProposalCreatedReturnArgs proposalCreatedReturnArgs)
        {
            // Throwing before the out parameter is assigned is legal in C#, so this base version
            // never produces proposalCreatedReturnArgs and the exception is its only outcome. The
            // message spells out the full signature by hand, so if the method or its parameter
            // types are renamed, this text has to be changed too. An override that wants to do
            // nothing follows the no-operation snippet above and returns a fresh
            // ProposalCreatedReturnArgs.
            throw new ScriptNotImplementedException("Method ProposalCreated(ProposalCreatedArgs inputParameters, out ProposalCreatedReturnArgs proposalCreatedReturnArgs) not found!");
        }

        /// <summary>
        /// Wird gefeuert, wenn ein Beleg geöffnet wird (Konfigeditor oder Konfigurator)
        /// </summary>
        /// <param name="inputParameters">Parameterklasse</param>
        /// <param name="proposalEnteredReturnArgs">Rückgabe Parameterklasse</param>
        [ProgramEvent(ProgramEventTypes.ProposalEntered)]
        [ProgramEventCategory(ProgramEventCategory.Beleg)]
        [ProgramEventFunctionDescription("Wird gefeuert, wenn ein Beleg geöffnet wird (Konfigeditor oder Konfigurator)")]
        [ProgramEventInputparameterDescriptions("inputParameters: Parameterklasse")]
        [ProgramEventOutputparameterDescriptions("proposalEnteredReturnArgs: Rückgabe Parameterklasse")]
        [ProgramEventFunctionNoOperationSourceCode("proposalEnteredReturnArgs = new ProposalEnteredReturnArgs();")]
        [ProgramEventScriptContextMustBeDisposedManually(false)]
        public virtual void ProposalEntered(ProposalEnteredArgs inputParameters, out ProposalEnteredReturnArgs proposalEnteredReturnArgs)
        {
            // By the attribute texts, ProposalEntering runs before a proposal is opened and this
            // hook runs when it is opened. Their empty overrides differ. This snippet returns a
            // new ProposalEnteredReturnArgs, while ProposalEntering's returns null, so code that
            // reads both results cannot treat them the same way.
            throw new ScriptNotImplementedException("Method ProposalEntered(ProposalEnteredArgs inputParameters, out ProposalEnteredReturnArgs proposalEnteredReturnArgs) not found!");
        }

        /// <summary>
        /// Wird gefeuert, bevor ein Beleg geöffnet wird (Konfigeditor oder Konfigurator)
        /// </summary>
        /// <param name="inputParameters">Parameterklasse</param>
        /// <param name="proposalEnteringReturnArgs">Rückgabe Parameterklasse</param>
        [ProgramEvent(ProgramEventTypes.ProposalEntering)]
        [ProgramEventCategory(ProgramEventCategory.Beleg)]
        [ProgramEventFunctionDescription("Wird gefeuert, bevor ein Beleg geöffnet wird (Konfigeditor oder Konfigurator)")]
        [ProgramEventInputparameterDescriptions("inputParameters: Parameterklasse")]
        [ProgramEventOutputparameterDescriptions("proposalEnteringReturnArgs: Rückgabe Parameterklasse")]
        [ProgramEventFunctionNoOperationSourceCode("proposalEnteringReturnArgs = null;")]
        [ProgramEventScriptContextMustBeDisposedManually(false)]
        public virtual void ProposalEntering(ProposalEnteringArgs inputParameters, out ProposalEnteringReturnArgs proposalEnteringReturnArgs)
        {
            // The no-operation snippet sets the return args to null. An empty override therefore
            // gives its caller null, not an object with default values, and code that reads this
            // hook's result has to handle null as an ordinary outcome. This hook,
            // ShowingConfiguratorAttributes and GenerateProposalInfoLine are the three whose empty
            // form returns null.
            throw new ScriptNotImplementedException("Method ProposalEntering(ProposalEnteringArgs inputParameters, out ProposalEnteringReturnArgs proposalEnteringReturnArgs) not found!");
        }

        /// <summary>
        /// Wird gefeuert, nachdem der EditStatus einer Komponente manuell geändert wurde
        /// </summary>
        /// <param name="inputParameters">Parameterklasse</param>
        /// <param name="componentEditStateChangedReturnArgs">Rückgabe Parameterklasse</param>
        [ProgramEvent(ProgramEventTypes.ComponentEditStatusChanged)]
        [ProgramEventCategory(ProgramEventCategory.Komponente)]
        [ProgramEventFunctionDescription("Wird gefeuert, nachdem der EditStatus einer Komponente manuell geändert wurde")]
        [ProgramEventInputparameterDescriptions("inputParameters: Parameterklasse")]
        [ProgramEventOutputparameterDescriptions("proposalEnteredReturnArgs: Rückgabe Parameterklasse")]
        [ProgramEventFunctionNoOperationSourceCode("componentEditStateChangedReturnArgs = new ComponentEditStateChangedReturnArgs();")]
        [ProgramEventScriptContextMustBeDisposedManually(false)]
        public virtual void ComponentEditStatusChanged(ComponentEditStateChangedArgs inputParameters, out ComponentEditStateChangedReturnArgs componentEditStateChangedReturnArgs)
        {
            // The method and event type say EditStatus, while the argument and return types say
            // EditState. The exception message repeats those exact type names, so renaming either
            // type means editing the string as well. By its description this hook runs after a
            // component's edit status has been changed manually, and it is the only hook here in
            // the Komponente category.
            throw new ScriptNotImplementedException("Method ComponentEditStatusChanged(ComponentEditStateChangedArgs inputParameters, out ComponentEditStateChangedReturnArgs componentEditStateChangedReturnArgs) not found!");
        }

        /// <summary>
        /// Wird gefeuert, wenn ein neuer Beleg mit einer Grundkonfiguration initialisiert wird
        /// </summary>
        /// <param name="inputParameters">Parameterklasse</param>
        /// <param name="initializingWithBasicConfigurationReturnArgs">Rückgabe Parameterklasse</param>
        [ProgramEvent(ProgramEventTypes.InitializingWithBasicConfiguration)]
        [ProgramEventCategory(ProgramEventCategory.Grundkonfiguration)]
        [ProgramEventFunctionDescription("Wird gefeuert, wenn ein neuer Beleg mit einer Grundkonfiguration initialisiert wird")]
        [ProgramEventInputparameterDescriptions("inputParameters: Parameterklasse")]
        [ProgramEventOutputparameterDescriptions("proposalEnteredReturnArgs: Rückgabe Parameterklasse")]
        [ProgramEventFunctionNoOperationSourceCode("initializingWithBasicConfigurationReturnArgs = new InitializingWithBasicConfigurationReturnArgs(null);")]
        [ProgramEventScriptContextMustBeDisposedManually(false)]
        public virtual void InitializingWithBasicConfiguration(InitializingWithBasicConfigurationArgs inputParameters, out InitializingWithBasicConfigurationReturnArgs initializingWithBasicConfigurationReturnArgs)
        {
            // The empty override passes null to the InitializingWithBasicConfigurationReturnArgs
            // constructor. The caller gets an object, but whatever that constructor argument holds
            // is null. This is the only hook in the file in the Grundkonfiguration category, and
            // by its description it runs while a new proposal is set up from a basic
            // configuration.
            throw new ScriptNotImplementedException("Method InitializingWithBasicConfiguration(InitializingWithBasicConfigurationArgs inputParameters, out InitializingWithBasicConfigurationReturnArgs initializingWithBasicConfigurationReturnArgs) not found!");
        }

        /// <summary>
        /// Wird gefeuert, wenn AOSelect-Items angezeigt werden sollen
        /// </summary>
        /// <param name="inputParameters">Parameterklasse</param>
        /// <param name="getAoSelectValuesReturnArgs">Rückgabe Parameterklasse</param>
        [ProgramEvent(ProgramEventTypes.GetAoSelectValues)]
        [ProgramEventCategory(ProgramEventCategory.AoSelect_JobCatalog)]
        [ProgramEventFunctionDescription("Wird gefeuert, wenn AOSelect-Items angezeigt werden sollen")]
        [ProgramEventInputparameterDescriptions("inputParameters: Parameterklasse")]
        [ProgramEventOutputparameterDescriptions("proposalEnteredReturnArgs: Rückgabe Parameterklasse")]
        [ProgramEventFunctionNoOperationSourceCode("getAoSelectValuesReturnArgs = new GetAoSelectValuesReturnArgs();")]
        [ProgramEventScriptContextMustBeDisposedManually(false)]
        public virtual void GetAoSelectValues(GetAoSelectValuesArgs inputParameters, out GetAoSelectValuesReturnArgs getAoSelectValuesReturnArgs)
        {
            // The empty override returns a new GetAoSelectValuesReturnArgs with nothing set on it,
            // which is the default that a script which supplies no AOSelect items falls back to.
            // The hook shares the AoSelect_JobCatalog category with ApplicationStarted,
            // ApplicationClosing and GenerateProposalInfoLine, so any grouping by category puts
            // these four together.
            throw new ScriptNotImplementedException("Method GetAoSelectValues(GetAoSelectValuesArgs inputParameters, out GetAoSelectValuesReturnArgs getAoSelectValuesReturnArgs) not found!");
        }

        /// <summary>
        /// Wird gefeuert, wenn ein Beleg verlassen wird
        /// </summary>
        /// <param name="inputParameters">Parameterklasse</param>
        /// <param name="proposalExitReturnArgs">Rückgabe Parameterklasse</param>
        [ProgramEvent(ProgramEventTypes.ProposalExit)]
        [ProgramEventCategory(ProgramEventCategory.Beleg)]
        [ProgramEventFunctionDescription("Wird gefeuert, wenn ein Beleg verlassen wird")]
        [ProgramEventInputparameterDescriptions("inputParameters: Parameterklasse")]
        [ProgramEventOutputparameterDescriptions("proposalExitReturnArgs: Rückgabe Parameterklasse")]
        [ProgramEventFunctionNoOperationSourceCode("proposalExitReturnArgs = new ProposalExitReturnArgs();")]
        [ProgramEventScriptContextMustBeDisposedManually(false)]
        public virtual void ProposalExit(ProposalExitArgs inputParameters, out ProposalExitReturnArgs proposalExitReturnArgs)
        {
            // By its description this hook runs when a proposal is left. The no-operation form
            // returns a new, empty ProposalExitReturnArgs. Like the other base hooks, it throws
            // and never assigns proposalExitReturnArgs.
            throw new ScriptNotImplementedException("Method ProposalExit(ProposalExitArgs inputParameters, out ProposalExitReturnArgs proposalExitReturnArgs) not found!");
        }

        /// <summary>
        /// Wird gefeuert, wenn ein Benutzer geändert wurde
        /// </summary>
        /// <param name="inputParameters">Parameterklasse</param>
        /// <param name="userChangedReturnArgs">Rückgabe Parameterklasse</param>
        [ProgramEvent(ProgramEventTypes.UserChanged)]
        [ProgramEventCategory(ProgramEventCategory.Benutzer)]
        [ProgramEventFunctionDescription("Wird gefeuert, wenn ein Benutzer geändert wurde")]
        [ProgramEventInputparameterDescriptions("inputParameters: Parameterklasse")]
        [ProgramEventOutputparameterDescriptions("userChangedReturnArgs: Rückgabe Parameterklasse")]
        [ProgramEventFunctionNoOperationSourceCode("userChangedReturnArgs = new UserChangedReturnArgs();")]
        [ProgramEventScriptContextMustBeDisposedManually(false)]
        public virtual void UserChanged(UserChangedArgs inputParameters, out UserChangedReturnArgs userChangedReturnArgs)
        {
            // This is the only hook in the Benutzer category, and it runs after a user has been
            // changed. The empty override returns a new UserChangedReturnArgs with no properties
            // set.
            throw new ScriptNotImplementedException("Method UserChanged(UserChangedArgs inputParameters, out UserChangedReturnArgs userChangedReturnArgs) not found!");
        }

        /// <summary>
        /// Wird gefeuert, wenn ein Dokument generiert wurde
        /// </summary>
        /// <param name="inputParameters">Parameterklasse</param>
        /// <param name="documentGeneratedReturnArgs">Rückgabe Parameterklasse</param>
        [ProgramEvent(ProgramEventTypes.DocumentGenerated)]
        [ProgramEventCategory(ProgramEventCategory.Dokumentengenerierung)]
        [ProgramEventFunctionDescription("Wird gefeuert, wenn ein Dokument generiert wurde")]
        [ProgramEventInputparameterDescriptions("inputParameters: Parameterklasse")]
        [ProgramEventOutputparameterDescriptions("documentGeneratedReturnArgs: Rückgabe Parameterklasse")]
        [ProgramEventFunctionNoOperationSourceCode("documentGeneratedReturnArgs = new DocumentGeneratedReturnArgs();")]
        [ProgramEventScriptContextMustBeDisposedManually(false)]
        public virtual void DocumentGenerated(DocumentGeneratedArgs inputParameters, out DocumentGeneratedReturnArgs documentGeneratedReturnArgs)
        {
            // This hook runs after a document has been generated and is the only one in the
            // Dokumentengenerierung category. Its empty override returns a new
            // DocumentGeneratedReturnArgs.
            throw new ScriptNotImplementedException("Method DocumentGenerated(DocumentGeneratedArgs inputParameters, out DocumentGeneratedReturnArgs documentGeneratedReturnArgs) not found!");
        }

        /// <summary>
        /// Wird gefeuert, wenn eine per Auswahllogik einzufügende Komponente mit der vorhandenen freigegebenen Komponente verglichen werden soll
        /// </summary>
        /// <param name="inputParameters">Parameterklasse</param>
        /// <param name="compareWithReleasedComponentReturnArgs">Rückgabe Parameterklasse</param>
        [ProgramEvent(ProgramEventTypes.CompareWithReleasedComponent)]
        [ProgramEventCategory(ProgramEventCategory.Auswahllogik)]
        [ProgramEventFunctionDescription("Wird gefeuert, wenn eine per Auswahllogik einzufügende Komponente mit der vorhandenen freigegebenen Komponente verglichen werden soll")]
        [ProgramEventInputparameterDescriptions("inputParameters: Parameterklasse")]
        [ProgramEventOutputparameterDescriptions("compareWithReleasedComponentReturnArgs: Rückgabe Parameterklasse")]
        [ProgramEventFunctionNoOperationSourceCode("compareWithReleasedComponentReturnArgs = new CompareWithReleasedComponentReturnArgs();",
            "compareWithReleasedComponentReturnArgs.IsEqual = Equals(inputParameters.ComponentToBeInserted.Quantity, inputParameters.ReleasedComponent.Quantity) ",
            "&& string.Equals(inputParameters.ComponentToBeInserted.ElementID, inputParameters.ReleasedComponent.ElementID);")]
        [ProgramEventScriptContextMustBeDisposedManually(false)]
        public virtual void CompareWithReleasedComponent(CompareWithReleasedComponentArgs inputParameters, out CompareWithReleasedComponentReturnArgs compareWithReleasedComponentReturnArgs)
        {
            // The no-operation source here is split over three strings. The first creates the
            // return args. The second and third make up the expression assigned to IsEqual, and
            // the space at the end of the second keeps the && operator apart from it. IsEqual is
            // true only when static object.Equals finds the two Quantity values equal (two nulls
            // count as equal) and string.Equals finds the two ElementIDs equal, which is an
            // ordinal, case-sensitive comparison. For example, ElementIDs "A1" and "a1" with equal
            // quantities give false, and "A1" and "A1" give true.
            throw new ScriptNotImplementedException("Method CompareWithReleasedComponent(CompareWithReleasedComponentArgs inputParameters, out CompareWithReleasedComponentReturnArgs compareWithReleasedComponentReturnArgs) not found!");
        }

        /// <summary>
        /// Wird gefeuert, bevor ein Beleg in ein anderes Projekt verschoben wird
        /// </summary>
        /// <param name="inputParameters">Parameterklasse</param>
        /// <param name="proposalMovingReturnArgs">Rückgabe Parameterklasse</param>
        [ProgramEvent(ProgramEventTypes.ProposalMoving)]
        [ProgramEventCategory(ProgramEventCategory.Beleg)]
        [ProgramEventFunctionDescription("Wird gefeuert, bevor ein Beleg in ein anderes Projekt verschoben wird")]
        [ProgramEventInputparameterDescriptions("inputParameters: Parameterklasse")]
        [ProgramEventOutputparameterDescriptions("proposalMovingReturnArgs: Rückgabe Parameterklasse")]
        [ProgramEventFunctionNoOperationSourceCode("proposalMovingReturnArgs = new ProposalMovingReturnArgs(true);")]
        [ProgramEventScriptContextMustBeDisposedManually(false)]
        public virtual void ProposalMoving(ProposalMovingArgs inputParameters, out ProposalMovingReturnArgs proposalMovingReturnArgs)
        {
            // This hook runs before a proposal is moved to another project, so an override's
            // result is available before the move happens. The empty override passes true to the
            // ProposalMovingReturnArgs constructor. ApplicationClosing is the only other hook
            // whose empty form passes true.
            throw new ScriptNotImplementedException("Method ProposalMoving(ProposalMovingArgs inputParameters, out ProposalMovingReturnArgs proposalMovingReturnArgs) not found!");
        }

        /// <summary>
        /// Wird aufgerufen bevor Konfiguratormerkmale angezeigt werden
        /// </summary>
        /// <param name="inputParameters">Parameterklasse</param>
        /// <param name="showingConfiguratorAttributesReturnArgs">Rückgabe Parameterklasse</param>
        [ProgramEvent(ProgramEventTypes.ShowingConfiguratorAttributes)]
        [ProgramEventCategory(ProgramEventCategory.Auswahllogik)]
        [ProgramEventFunctionDescription("Wird aufgerufen bevor Konfiguratormerkmale anzeigt werden")]
        [ProgramEventInputparameterDescriptions("inputParameters: Parameterklasse")]
        [ProgramEventOutputparameterDescriptions("showingConfiguratorAttributesReturnArgs: Rückgabe Parameterklasse")]
        [ProgramEventFunctionNoOperationSourceCode("showingConfiguratorAttributesReturnArgs = null;")]
        [ProgramEventScriptContextMustBeDisposedManually(true)]
        public virtual void ShowingConfiguratorAttributes(ShowingConfiguratorAttributesArgs inputParameters, out ShowingConfiguratorAttributesReturnArgs showingConfiguratorAttributesReturnArgs)
        {
            // This is the only hook in the file whose
            // ProgramEventScriptContextMustBeDisposedManually attribute is true. Whatever runs it
            // has to dispose the script context itself instead of relying on the automatic
            // handling the other hooks get. Its empty override returns null, so code that displays
            // configurator attributes must accept a null result.
            throw new ScriptNotImplementedException("Method ShowingConfiguratorAttributes(ShowingConfiguratorAttributesArgs inputParameters, out ShowingConfiguratorAttributesReturnArgs showingConfiguratorAttributesReturnArgs) not found!");
        }

        /// <summary>
        /// Wird gefeuert, nachdem LEEGOO BUILDER gestartet wurde
        /// </summary>
        /// <param name="inputParameters">Parameterklasse</param>
        /// <param name="applicationStartedReturnArgs">Rückgabe Parameterklasse</param>
        [ProgramEvent(ProgramEventTypes.ApplicationStarted)]
        [ProgramEventCategory(ProgramEventCategory.AoSelect_JobCatalog)]
        [ProgramEventFunctionDescription("Wird gefeuert, nachdem LEEGOO BUILDER gestartet wurde")]
        [ProgramEventInputparameterDescriptions("inputParameters: Parameterklasse")]
        [ProgramEventOutputparameterDescriptions("applicationStartedReturnArgs: Rückgabe Parameterklasse")]
        [ProgramEventFunctionNoOperationSourceCode("applicationStartedReturnArgs = new ApplicationStartedReturnArgs();")]
        [ProgramEventScriptContextMustBeDisposedManually(false)]
        public virtual void ApplicationStarted(ApplicationStartedArgs inputParameters, out ApplicationStartedReturnArgs applicationStartedReturnArgs)
        {
            // This hook runs after the application has started. The empty override returns a new
            // ApplicationStartedReturnArgs. Its category is AoSelect_JobCatalog, the same as
            // ApplicationClosing.
            throw new ScriptNotImplementedException("Method ApplicationStarted(ApplicationStartedArgs inputParameters, out ApplicationStartedReturnArgs applicationStartedReturnArgs) not found!");
        }

        /// <summary>
        /// Wird gefeuert, bevor LEEGOO BUILDER beendet wird
        /// </summary>
        /// <param name="inputParameters">Parameterklasse</param>
        /// <param name="applicationClosingReturnArgs">Rückgabe Parameterklasse</param>
        [ProgramEvent(ProgramEventTypes.ApplicationClosing)]
        [ProgramEventCategory(ProgramEventCategory.AoSelect_JobCatalog)]
        [ProgramEventFunctionDescription("Wird gefeuert, bevor LEEGOO BUILDER beendet wird")]
        [ProgramEventInputparameterDescriptions("inputParameters: Parameterklasse")]
        [ProgramEventOutputparameterDescriptions("applicationClosingReturnArgs: Rückgabe Parameterklasse")]
        [ProgramEventFunctionNoOperationSourceCode("applicationClosingReturnArgs = new ApplicationClosingReturnArgs(true);")]
        [ProgramEventScriptContextMustBeDisposedManually(false)]
        public virtual void ApplicationClosing(ApplicationClosingArgs inputParameters, out ApplicationClosingReturnArgs applicationClosingReturnArgs)
        {
            // This hook runs before the application closes, so an override can act before
            // shutdown. The empty override passes true to the ApplicationClosingReturnArgs
            // constructor, the same pattern that ProposalMoving's empty override uses.
            throw new ScriptNotImplementedException("Method ApplicationClosing(ApplicationClosingArgs inputParameters, out ApplicationClosingReturnArgs applicationClosingReturnArgs) not found!");
        }

        /// <summary>
        /// Wird gefeuert, wenn die ProposalInfoLine erstellt wird
        /// </summary>
        /// <param name="inputParameters">Parameterklasse</param>
        /// <param name="generateProposalInfoLineReturnArgs">Rückgabe Parameterklasse</param>
        [ProgramEvent(ProgramEventTypes.GenerateProposalInfoLine)]
        [ProgramEventCategory(ProgramEventCategory.AoSelect_JobCatalog)]
        [ProgramEventFunctionDescription("Wird gefeuert, wenn die ProposalInfoLine erstellt wird")]
        [ProgramEventInputparameterDescriptions("inputParameters: Parameterklasse")]
        [ProgramEventOutputparameterDescriptions("generateProposalInfoLineReturnArgs: Rückgabe Parameterklasse")]
        [ProgramEventFunctionNoOperationSourceCode("generateProposalInfoLineReturnArgs = null;")]
        [ProgramEventScriptContextMustBeDisposedManually(false)]
        public virtual void GenerateProposalInfoLine(GenerateProposalInfoLineArgs inputParameters, out GenerateProposalInfoLineReturnArgs generateProposalInfoLineReturnArgs)
        {
            // This hook runs while the proposal info line is being built, and its empty override
            // returns null. A caller that builds the line has to handle a null result as the case
            // where the script supplies nothing. Like every other hook here, the base version only
            // throws ScriptNotImplementedException.
            throw new ScriptNotImplementedException("Method GenerateProposalInfoLine(GenerateProposalInfoLineArgs inputParameters, out GenerateProposalInfoLineReturnArgs generateProposalInfoLineReturnArgs) not found!");
        }

        #endregion
    }
}

/*
 * Declares the script hooks for loading, configuring, document export and email, and travel-mode
 * events as overridable methods on the script engine base class. Each method is tied to an event
 * id and a category by attributes, which also carry its description, its parameter texts, a
 * default body for scripts that do nothing, and whether its script context must be disposed
 * manually. Every base body in this file throws ScriptNotImplementedException, so a working hook
 * comes only from an override. There are 16 methods for 14 event ids, because LoadProjects and
 * LoadProposals each have an older void overload and a Result-returning overload.
 */
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Definitions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Scripting;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine;

public partial class ScriptEngineBase : IDisposable
{
    #region Configuration Tree

    /// <summary>
    /// Hook for the first fill of a proposal's configuration tree. Unlike most hooks here, its
    /// default body builds an empty list rather than null, so the result has no components to
    /// expand.
    /// </summary>
    [ProgramEvent(ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants.ProgramEventTypes.ShowConfigurationTree)]
    [ProgramEventCategory(ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants.ProgramEventCategory.Configurator)]
    [ProgramEventFunctionDescription("Wird aufgerufen, wenn der Konfigurationsbaum zu einem Beleg zum ersten Mal im Konfigurator oder Konfigeditor gefüllt wird")]
    [ProgramEventInputparameterDescriptions("Inputparameter verpackt in eigener Klasse: Proposal, ConfigurationTreeContext")]
    [ProgramEventOutputparameterDescriptions("componentIDsToExpand: Liste von IDs der Komponenten, die im Baum aufgeklappt werden sollen")]
    [ProgramEventFunctionNoOperationSourceCode("componentIDsToExpand = new List<Guid>();")]
    [ProgramEventScriptContextMustBeDisposedManually(false)]
    public virtual void ShowConfigurationTree(ShowConfigurationTreeArgs inputParameters, out List<Guid> componentIDsToExpand)
    {
        // The base body throws instead of assigning the out list. C# accepts this because a method
        // that always throws never has to give its out parameter a value.
        throw new ScriptNotImplementedException("Method ShowConfigurationTree(ShowConfigurationTreeArgs inputParameters,  out List<Guid> componentIDsToExpand) not found!");
    }

    #endregion Configuration Tree

    #region Help

    /// <summary>
    /// This hook has no output parameter, so it has no output description and no default-body
    /// attribute. There is no out value that a default body would have to assign.
    /// </summary>
    [ProgramEvent(ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants.ProgramEventTypes.ShowHelpInformation)]
    [ProgramEventCategory(ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants.ProgramEventCategory.HelpWindow)]
    [ProgramEventFunctionDescription("Wird aufgerufen, wenn im Project bzw. Proposaldialog auf den Helpbutton geklickt wird")]
    [ProgramEventInputparameterDescriptions("Inputparameter verpackt in eigener Klasse: Proposal, ShowHelpInformation")]
    [ProgramEventScriptContextMustBeDisposedManually(false)]
    public virtual void ShowHelpInformation(ShowHelpInformationArgs inputParameters)
    {
        // This is the only input-only hook besides SetDivisionNumber. A do-nothing override can
        // simply be an empty body.
        throw new ScriptNotImplementedException("Method ShowHelpInformation(ShowHelpInformationArgs inputParameters) not found!");
    }

    #endregion Help

    #region Project Load

    /// <summary>
    /// Older LoadProjects signature. It returns nothing, and its result travels only through the
    /// out parameter, which is null in the no-operation body.
    /// </summary>
    [ProgramEvent(ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants.ProgramEventTypes.LoadProjects)]
    [ProgramEventCategory(ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants.ProgramEventCategory.ProjectDialog)]
    [ProgramEventFunctionDescription("Wird aufgerufen, wenn die Projekte geladen werden")]
    [ProgramEventInputparameterDescriptions("loadProjectsArgs: Parameterklasse")]
    [ProgramEventOutputparameterDescriptions("loadProjectsReturnArgs: Rückgabe Parameterklasse")]
    [ProgramEventFunctionNoOperationSourceCode("loadProjectsReturnArgs = null;")]
    [ProgramEventScriptContextMustBeDisposedManually(true)]
    public virtual void LoadProjects(LoadProjectsArgs loadProjectsArgs, out LoadProjectsReturnArgs loadProjectsReturnArgs)
    {
        // Reaching this line means no override exists for the void overload. The caller gets an
        // exception rather than a null loadProjectsReturnArgs.
        throw new ScriptNotImplementedException("Method LoadProjects(LoadProjectsArgs loadProjectsArgs, out LoadProjectsReturnArgs projectsReturnArgs) not found!");
    }

    /// <summary>
    /// Second overload for the same LoadProjects event, marked as supporting the new entity
    /// classes. It differs from the one above in its argument types and in returning a Result. Both
    /// overloads carry the same event id, so anything that looks hooks up by that id alone finds
    /// two methods and has to tell them apart by the SupportsNewEntityClasses flag or the
    /// signature.
    /// </summary>
    [ProgramEventSupportsNewEntityClasses(true)]
    [ProgramEvent(Common.CommonTypes.Constants.ProgramEventTypes.LoadProjects)]
    [ProgramEventCategory(ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants.ProgramEventCategory.ProjectDialog)]
    [ProgramEventFunctionDescription("Invoked when loading projects")]
    [ProgramEventInputparameterDescriptions("loadProjectsArgs: parameter class")]
    [ProgramEventOutputparameterDescriptions("returnArgs: parameter class")]
    [ProgramEventFunctionNoOperationSourceCode("returnArgs = null;", "return new Ok();")]
    [ProgramEventScriptContextMustBeDisposedManually(true)]
    public virtual Result LoadProjects(LoadProjectsEfArgs loadProjectsArgs, out LoadProjectsEfReturnArgs returnArgs)
    {
        // The default-body attribute lists two statements because this overload needs both an out
        // assignment and a return value. C# rejects a body that returns Ok before returnArgs is
        // definitely assigned, so the two must appear in that order.
        throw new ScriptNotImplementedException("Method LoadProjects(LoadProjectsEfArgs loadProjectsArgs, out LoadProjectsEfReturnArgs result) not found!");
    }

    #endregion Project Load

    #region Proposals Load

    /// <summary>
    /// Older LoadProposals signature, with the void return and the out parameter only.
    /// </summary>
    [ProgramEvent(ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants.ProgramEventTypes.LoadProposals)]
    [ProgramEventCategory(ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants.ProgramEventCategory.ProposalDialog)]
    [ProgramEventFunctionDescription("Wird aufgerufen, wenn die Belege geladen werden")]
    [ProgramEventInputparameterDescriptions("loadProposalsArgs: Parameterklasse")]
    [ProgramEventOutputparameterDescriptions("loadProposalsReturnArgs: Rückgabe Parameterklasse")]
    [ProgramEventFunctionNoOperationSourceCode("loadProposalsReturnArgs = null;")]
    [ProgramEventScriptContextMustBeDisposedManually(true)]
    public virtual void LoadProposals(LoadProposalsArgs loadProposalsArgs, out LoadProposalsReturnArgs loadProposalsReturnArgs)
    {
        // Same throwing pattern as the project overloads. The out parameter stays unassigned
        // because the method never returns normally.
        throw new ScriptNotImplementedException("Method LoadProposals(LoadProposalsArgs loadProposalsArgs, out LoadProposalsReturnArgs loadProposalsReturnArgs) not found!");
    }

    /// <summary>
    /// Entity-class counterpart of the LoadProposals hook above, with the same event id. Like
    /// the project overload, its no-operation body has to assign the out value and also return a
    /// Result.
    /// </summary>
    [ProgramEventSupportsNewEntityClasses(true)]
    [ProgramEvent(Common.CommonTypes.Constants.ProgramEventTypes.LoadProposals)]
    [ProgramEventCategory(ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants.ProgramEventCategory.ProposalDialog)]
    [ProgramEventFunctionDescription("Invoked when loading proposals")]
    [ProgramEventInputparameterDescriptions("loadProposalsArgs: parameter class")]
    [ProgramEventOutputparameterDescriptions("returnArgs: return parameter class")]
    [ProgramEventFunctionNoOperationSourceCode("returnArgs = null;", "return new Ok();")]
    [ProgramEventScriptContextMustBeDisposedManually(true)]
    public virtual Result LoadProposals(LoadProposalsEfArgs loadProposalsEfArgs, out LoadProposalsEfReturnArgs returnArgs)
    {
        // This throw covers only the Result overload. Overriding the void LoadProposals does not
        // replace it, because the two overloads are separate virtual methods.
        throw new ScriptNotImplementedException("Method LoadProposals(LoadIProposalsArgs loadProposalsEfArgs, out LoadIProposalsReturnEfArgs result) not found!");
    }

    #endregion Proposals Load

    #region Elements Load

    /// <summary>
    /// Hook for loading elements, placed under the ElementWindow category. It is the third load
    /// event in this file with the manual-dispose flag set to true. Only the five load methods have
    /// that flag set to true; the other eleven have it set to false.
    /// </summary>
    [ProgramEvent(ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants.ProgramEventTypes.LoadElements)]
    [ProgramEventCategory(ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants.ProgramEventCategory.ElementWindow)]
    [ProgramEventFunctionDescription("Wird aufgerufen, wenn die Belege geladen werden")]
    [ProgramEventInputparameterDescriptions("loadElementsArgs: Parameterklasse")]
    [ProgramEventOutputparameterDescriptions("elementsReturnArgs: Rückgabe Parameterklasse")]
    [ProgramEventFunctionNoOperationSourceCode("loadElementsReturnArgs = null;")]
    [ProgramEventScriptContextMustBeDisposedManually(true)]
    public virtual void LoadElements(LoadElementsArgs loadElementsArgs, out LoadElementsReturnArgs loadElementsReturnArgs)
    {
        // Like the other void hooks with an out parameter, the base version never reaches an
        // assignment of loadElementsReturnArgs.
        throw new ScriptNotImplementedException("Method LoadElements(LoadElementsArgs loadElementsArgs, out LoadElementsReturnArgs elementsReturnArgs) not found!");
    }

    #endregion Elements Load

    #region Proposal Creation

    /// <summary>
    /// Runs when the dialog for a new proposal is opened. Its default body is the only one here
    /// that passes an argument to a return-args constructor (false) instead of returning null. Code
    /// that reads the result after a no-op script therefore gets an object, not null.
    /// </summary>
    [ProgramEvent(ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants.ProgramEventTypes.OnOpenNewProposalDialog)]
    [ProgramEventCategory(ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants.ProgramEventCategory.ProposalDialog)]
    [ProgramEventFunctionDescription("Wird aufgerufen, wenn der Dialog zum Anlegen eines neuen Beleges geöffnet wird")]
    [ProgramEventInputparameterDescriptions("OpenNewProposalDialogArgs: Parameterklasse")]
    [ProgramEventOutputparameterDescriptions("OpenNewProposalDialogReturnArgs: Rückgabe Parameterklasse")]
    [ProgramEventFunctionNoOperationSourceCode("openNewProposalDialogReturnArgs = new OpenNewProposalDialogReturnArgs(false);")]
    [ProgramEventScriptContextMustBeDisposedManually(false)]
    public virtual void OpenNewProposalDialog(OpenNewProposalDialogArgs openNewProposalDialogArgs, out OpenNewProposalDialogReturnArgs openNewProposalDialogReturnArgs)
    {
        // An override must assign openNewProposalDialogReturnArgs on every path. Leaving it out is
        // a compile error, not a runtime one.
        throw new ScriptNotImplementedException("Method OpenNewProposalDialog(OpenNewProposalDialogArgs openNewProposalDialogArgs, out OpenNewProposalDialogReturnArgs openNewProposalDialogReturnArgs) not found!");
    }

    #endregion Proposal Creation

    #region Exporting Document

    /// <summary>
    /// Runs before a document is exported to a format such as PDF or Word. It shares the
    /// DocumentExporting category with the two email hooks below.
    /// </summary>
    [ProgramEvent(ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants.ProgramEventTypes.DocumentExporting)]
    [ProgramEventCategory(ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants.ProgramEventCategory.DocumentExporting)]
    [ProgramEventFunctionDescription("Wird aufgerufen bevor ein Dokument in ein bestimmtes Format (PDF, Word) exportiert wird")]
    [ProgramEventInputparameterDescriptions("documentExportingArgs: Parameterklasse")]
    [ProgramEventOutputparameterDescriptions("documentExportingReturnArgs: Rückgabe Parameterklasse")]
    [ProgramEventFunctionNoOperationSourceCode("documentExportingReturnArgs = null;")]
    [ProgramEventScriptContextMustBeDisposedManually(false)]              // false because the execution time of the functions which passing ScriptContextVariables to the arguments can be very big
    public virtual void DocumentExporting(DocumentExportingArgs documentExportingArgs, out DocumentExportingReturnArgs documentExportingReturnArgs)
    {
        // Overriding DocumentExporting does not implement the email hooks. Each of the three
        // document hooks in this category throws on its own until it is overridden.
        throw new ScriptNotImplementedException("Method DocumentExporting(DocumentExportingArgs documentExportingArgs, out DocumentExportingReturnArgs documentExportingReturnArgs) not found!");
    }

    #endregion Exporting Document

    #region Send Document By Email

    /// <summary>
    /// The "before sending" half of a pair with DocumentEmailSent below. Each half has its own
    /// event id and its own argument and return types.
    /// </summary>
    [ProgramEvent(ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants.ProgramEventTypes.DocumentEmailSending)]
    [ProgramEventCategory(ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants.ProgramEventCategory.DocumentExporting)]
    [ProgramEventFunctionDescription("Wird aufgerufen bevor ein Dokument als EMail gesendet wird")]
    [ProgramEventInputparameterDescriptions("documentEmailSendingArgs: Parameterklasse")]
    [ProgramEventOutputparameterDescriptions("documentEmailSendingReturnArgs: Rückgabe Parameterklasse")]
    [ProgramEventFunctionNoOperationSourceCode("documentEmailSendingReturnArgs = null;")]
    [ProgramEventScriptContextMustBeDisposedManually(false)]
    public virtual void DocumentEmailSending(DocumentEmailSendingArgs documentEmailSendingArgs, out DocumentEmailSendingReturnArgs documentEmailSendingReturnArgs)
    {
        // A script that handles only the sent event still reaches this throw if
        // DocumentEmailSending is raised.
        throw new ScriptNotImplementedException("Method DocumentEmailSending(DocumentEmailSendingArgs documentEmailSendingArgs, out DocumentEmailSendingReturnArgs documentEmailSendingReturnArgs) not found!");
    }

    /// <summary>
    /// The "after sending" counterpart, with the same category, the same dispose flag and the same
    /// null default body as the sending hook.
    /// </summary>
    [ProgramEvent(ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants.ProgramEventTypes.DocumentEmailSent)]
    [ProgramEventCategory(ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants.ProgramEventCategory.DocumentExporting)]
    [ProgramEventFunctionDescription("Wird aufgerufen nachdem ein Dokument als EMail gesendet wurde")]
    [ProgramEventInputparameterDescriptions("documentEmailSentArgs: Parameterklasse")]
    [ProgramEventOutputparameterDescriptions("documentEmailSentReturnArgs: Rückgabe Parameterklasse")]
    [ProgramEventFunctionNoOperationSourceCode("documentEmailSentReturnArgs = null;")]
    [ProgramEventScriptContextMustBeDisposedManually(false)]
    public virtual void DocumentEmailSent(DocumentEmailSentArgs documentEmailSentArgs, out DocumentEmailSentReturnArgs documentEmailSentReturnArgs)
    {
        // Throws until overridden, like every other base body in this partial class.
        throw new ScriptNotImplementedException("Method DocumentEmailSent(DocumentEmailSentArgs documentEmailSentArgs, out DocumentEmailSentReturnArgs documentEmailSentReturnArgs) not found!");
    }

    #endregion Send Document By Email

    #region Configuring of a Component

    /// <summary>
    /// Runs before a component is configured, in the BillOfElements category. Keep the override
    /// short, because the existing comment notes that it is called every time a configuration
    /// starts.
    /// </summary>
    [ProgramEvent(ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants.ProgramEventTypes.Configuring)]
    [ProgramEventCategory(ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants.ProgramEventCategory.BillOfElements)]
    [ProgramEventFunctionDescription("Wird aufgerufen bevor eine Komponente konfiguriert wird")]
    [ProgramEventInputparameterDescriptions("configuringArgs: Parameterklasse")]
    [ProgramEventOutputparameterDescriptions("configuringReturnArgs: Rückgabe Parameterklasse")]
    [ProgramEventFunctionNoOperationSourceCode("configuringReturnArgs = null;")]
    [ProgramEventScriptContextMustBeDisposedManually(false)]             // false because the programming event call each time a component configuration starts
    public virtual void Configuring(ConfiguringArgs configuringArgs, out ConfiguringReturnArgs configuringReturnArgs)
    {
        // As with the other out-parameter hooks, this throw means configuringReturnArgs is never
        // set by the base class.
        throw new ScriptNotImplementedException("Method Configuring(ConfiguringArgs configuringArgs, out ConfiguringReturnArgs configuringReturnArgs) not found!");
    }

    #endregion Configuring of a Component

    #region SetDivisionNumber

    /// <summary>
    /// Called after calculating to produce division numbers. It takes only an input object, so any
    /// numbering a script produces has to go through setDivisionNumberArgs, because there is no
    /// return value or out parameter.
    /// </summary>
    [ProgramEvent(ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants.ProgramEventTypes.SetDivisionNumber)]
    [ProgramEventCategory(ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants.ProgramEventCategory.Configurator)]
    [ProgramEventFunctionDescription("Wird aufgerufen zur Erzeugung von Gliederugsnummern nach dem Kalkulieren")]
    [ProgramEventInputparameterDescriptions("setDivisionNumberArgs: Parameterklasse")]
    [ProgramEventScriptContextMustBeDisposedManually(false)]
    public virtual void SetDivisionNumber(SetDivisionNumberArgs setDivisionNumberArgs)
    {
        // No default-body attribute is given, so a do-nothing override is just an empty method.
        throw new ScriptNotImplementedException("Method SetDivisionNumber(SetDivisionNumberArgs setDivisionNumberArgs) not found!");
    }
    #endregion SetDivisionNumber

    #region Changing to TravelMode

    /// <summary>
    /// First of three travel-mode hooks: before switching in, after switching in, and before
    /// returning. The event id constant is used as spelled, ChangingToTraveMode, and renaming it
    /// here alone would break the attribute reference.
    /// </summary>
    [ProgramEvent(ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants.ProgramEventTypes.ChangingToTraveMode)]
    [ProgramEventCategory(ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants.ProgramEventCategory.TravelMode)]
    [ProgramEventFunctionDescription("Wird aufgerufen, bevor in den TravelMode gewechselt wird")]
    [ProgramEventInputparameterDescriptions("changingToTravelModeArgs: Parameterklasse")]
    [ProgramEventOutputparameterDescriptions("changingToTravelModeReturnArgs: Rückgabe Parameterklasse")]
    [ProgramEventFunctionNoOperationSourceCode("changingToTravelModeReturnArgs = null;")]
    [ProgramEventScriptContextMustBeDisposedManually(false)]              // false because the execution time of the functions which passing ScriptContextVariables to the arguments can be very big
    public virtual void ChangingToTravelMode(ChangingToTravelModeArgs changingToTravelModeArgs, out ChangingToTravelModeReturnArgs changingToTravelModeReturnArgs)
    {
        // An override of only ChangedToTravelMode leaves this switch-in step throwing.
        throw new ScriptNotImplementedException("Method ChangingToTravelMode(ChangingToTravelModeArgs changingToTavelModeArgs, out ChangingToTravelModeReturnArgs changingToTravelModeReturnArgs) not found!");
    }

    /// <summary>
    /// Fires after the switch into travel mode, paired with ChangingToTravelMode above. Both share
    /// the TravelMode category and the dispose flag set to false.
    /// </summary>
    [ProgramEvent(ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants.ProgramEventTypes.ChangedToTravelMode)]
    [ProgramEventCategory(ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants.ProgramEventCategory.TravelMode)]
    [ProgramEventFunctionDescription("Wird aufgerufen, nachdem in den TravelMode gewechselt wurde")]
    [ProgramEventInputparameterDescriptions("changedToTravelModeArgs: Parameterklasse")]
    [ProgramEventOutputparameterDescriptions("changedToTravelModeReturnArgs: Rückgabe Parameterklasse")]
    [ProgramEventFunctionNoOperationSourceCode("changedToTravelModeReturnArgs = null;")]
    [ProgramEventScriptContextMustBeDisposedManually(false)]              // false because the execution time of the functions which passing ScriptContextVariables to the arguments can be very big
    public virtual void ChangedToTravelMode(ChangedToTravelModeArgs changedToTravelModeArgs, out ChangedToTravelModeReturnArgs changedToTravelModeReturnArgs)
    {
        // Throws until a script overrides it, so changedToTravelModeReturnArgs is unset on this
        // path.
        throw new ScriptNotImplementedException("Method ChangedToTravelMode(ChangedToTravelModeArgs changedToTavelModeArgs, out ChangedToTravelModeReturnArgs changedToTravelModeReturnArgs) not found!");
    }

    /// <summary>
    /// Fires before leaving travel mode. Unlike the two entry hooks, this one has no comment
    /// explaining its false dispose flag. Its parameter name is kept exactly as declared.
    /// </summary>
    [ProgramEvent(ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants.ProgramEventTypes.ReturningFromTravelMode)]
    [ProgramEventCategory(ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants.ProgramEventCategory.TravelMode)]
    [ProgramEventFunctionDescription("Wird gefeuert, bevor aus dem TravelMode zurückgekehrt wird")]
    [ProgramEventInputparameterDescriptions("returningFromTavelModeArgs: Parameterklasse")]
    [ProgramEventOutputparameterDescriptions("returningFromTravelModeReturnArgs: Rückgabe Parameterklasse")]
    [ProgramEventFunctionNoOperationSourceCode("returningFromTravelModeReturnArgs = null;")]
    [ProgramEventScriptContextMustBeDisposedManually(false)]
    public virtual void ReturningFromTravelMode(ReturningFromTravelModeArgs returningFromTavelModeArgs, out ReturningFromTravelModeReturnArgs returningFromTravelModeReturnArgs)
    {
        // The last travel-mode hook; the base version throws ScriptNotImplementedException like
        // the rest of this file.
        throw new ScriptNotImplementedException("Method ReturningFromTravelMode(ReturningFromTravelModeArgs returningFromTavelModeArgs, out ReturningFromTravelModeReturnArgs returningFromTravelModeReturnArgs) not found!");
    }

    #endregion Changing to TravelMode
}

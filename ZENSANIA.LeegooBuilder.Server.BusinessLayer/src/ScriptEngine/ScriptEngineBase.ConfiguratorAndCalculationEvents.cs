/*
 * Declares the partial ScriptEngineBase hooks for configurator loading, element prices, price
 * lists, proposal fields, new configuration items, new company and person ids, proposal export and
 * import, company changes, configuration, calculation and navigation. Each hook is a virtual
 * method marked with attributes that give its program event type, its category, German
 * descriptions of its parameters and a flag set to false for manual disposal of the script
 * context. Every base body throws ScriptNotImplementedException with a message naming the hook, so
 * a hook does work only when a derived class overrides it. The methods share no state and need no
 * call order. Every method with out parameters also carries output descriptions and a no-operation
 * source snippet that shows default assignments for those parameters.
 */
using System;
using System.Collections.Generic;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Definitions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Scripting;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ProposalHelper;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine;

public partial class ScriptEngineBase : IDisposable
{

    /// <summary>
    /// Runs before a configurator loads and returns its result through one out
    /// ConfiguratorLoadingReturnArgs, whose output description names an AbortLoading flag. The
    /// no-operation snippet assigns null instead of creating a return object with that flag
    /// cleared, so code following the snippet returns no object at all.
    /// </summary>
    [ProgramEvent(Common.CommonTypes.Constants.ProgramEventTypes.ConfiguratorLoading)]
    [ProgramEventCategory(Common.CommonTypes.Constants.ProgramEventCategory.ProductCatalogue)]
    [ProgramEventFunctionDescription("Wird aufgerufen, bevor ein Konfigurator geladen wird.")]
    [ProgramEventInputparameterDescriptions("configurationItem: aktuelle konfigurierbare Komponente", "runningInBatchMode: true, wenn die Funktion 'Subkonfiguratoren ausführen' läuft")]
    [ProgramEventOutputparameterDescriptions("AbortLoading: Kennung um Ladevorgang abzubrechen")]
    [ProgramEventFunctionNoOperationSourceCode("configuratorLoadingReturnArgs = null;")]
    [ProgramEventScriptContextMustBeDisposedManually(false)]
    public virtual void ConfiguratorLoading(ConfiguratorLoadingArgs inputParameters, out ConfiguratorLoadingReturnArgs configuratorLoadingReturnArgs)
    {
        // No path through the method returns normally, so the compiler accepts the out parameter
        // being left unassigned. A caller gets this exception instead of a return object.
        throw new ScriptNotImplementedException("Method ConfiguratorLoading(ConfiguratorLoadingArgs inputParameters, out ConfiguratorLoadingReturnArgs configuratorLoadingReturnArgs) not found!");
    }

    /// <summary>
    /// Has no out parameter and no no-operation snippet. Any prices an override works out must
    /// therefore go back through the passed args object, whose input description names a dictionary
    /// keyed by internal element ids, or through other side effects.
    /// </summary>
    [ProgramEvent(Common.CommonTypes.Constants.ProgramEventTypes.GetElementPrices)]
    [ProgramEventCategory(Common.CommonTypes.Constants.ProgramEventCategory.Prices)]
    [ProgramEventFunctionDescription("Wird aufgerufen, wenn Preise zu Bausteinen ermittelt werden sollen (z.B. im Preislistendialog).")]
    [ProgramEventInputparameterDescriptions("elementPriceInfos: Dictionary, dass die InternalElementIds von Bausteinen und die zu ermittelnden Preise enthält")]
    [ProgramEventScriptContextMustBeDisposedManually(false)]
    public virtual void GetElementPrices(GetElementPricesArgs inputParameters)
    {
        // Without an override, a price lookup that reaches this hook ends here with
        // ScriptNotImplementedException.
        throw new ScriptNotImplementedException("Method GetElementPrices(GetElementPricesArgs inputParameter) not found!");
    }

    /// <summary>
    /// Notification hook in the price-list category. Its single args object, by the input
    /// description, bundles the selected configuration item, the construction kit and the
    /// price-list item infos.
    /// </summary>
    [ProgramEvent(Common.CommonTypes.Constants.ProgramEventTypes.PriceListLoaded)]
    [ProgramEventCategory(Common.CommonTypes.Constants.ProgramEventCategory.PriceLists)]
    [ProgramEventFunctionDescription("Wird aufgerufen, sobald eine Preisliste geladen wurde.")]
    [ProgramEventInputparameterDescriptions("configurationItem: Aktuell angewählte Komponente in der Konfiguration", "constructionKit: Strukturbaukasten", "priceListItemInfos: Struktur der PriceListItemInfos")]
    [ProgramEventScriptContextMustBeDisposedManually(false)]
    public virtual void PriceListLoaded(PriceListLoadedArgs inputParameters)
    {
        // The message repeats the method's own signature, so a log line points straight at the
        // hook that has no override.
        throw new ScriptNotImplementedException("Method PriceListLoaded(PriceListLoadedArgs inputParameters) not found!");
    }

    /// <summary>
    /// Void notification hook in the product-catalogue category that fires when a special
    /// requirement on an attribute changes. It has no out parameter, so an override can only act
    /// through the args object it receives.
    /// </summary>
    [ProgramEvent(Common.CommonTypes.Constants.ProgramEventTypes.AttributeSpecialRequirementModified)]
    [ProgramEventCategory(Common.CommonTypes.Constants.ProgramEventCategory.ProductCatalogue)]
    [ProgramEventFunctionDescription("Wird aufgerufen, wenn die Sonderanforderung eines Merkmals geändert wurde.")]
    [ProgramEventInputparameterDescriptions("attribute: Merkmal, dessen Sonderanforderung geändert wurde.")]
    [ProgramEventScriptContextMustBeDisposedManually(false)]
    public virtual void AttributeSpecialRequirementModified(AttributeSpecialRequirementModifiedArgs inputParameters)
    {
        // Throws instead of returning silently, so a missing override is visible to the caller
        // rather than ignored.
        throw new ScriptNotImplementedException("Method AttributeSpecialRequirementModified(AttributeSpecialRequirementModifiedArgs inputParameters) not found!");
    }

    /// <summary>
    /// Returns two lists through out parameters. The no-operation snippet assigns a new empty list
    /// to each, so code following the snippet reports zero computed proposal fields and zero
    /// changed control-item infos. The input description adds that the args carry the proposal and
    /// the name of the property that just changed.
    /// </summary>
    [ProgramEvent(Common.CommonTypes.Constants.ProgramEventTypes.ComputeProposalFields)]
    [ProgramEventCategory(Common.CommonTypes.Constants.ProgramEventCategory.Proposal)]
    [ProgramEventFunctionDescription("Berechnet Eigenschaften eines Belegs.")]
    [ProgramEventInputparameterDescriptions("proposal: Beleg, zu dem Eigenschaften berechnet werden", "changedPropertyName: Name der aktuell geänderten Property")]
    [ProgramEventOutputparameterDescriptions("proposalControlItemInfos: Liste von Info-Objekten in dem Proposal-Dialog", "proposalComputedFields: Liste der berechneten Belegeigenschaften.")]
    [ProgramEventFunctionNoOperationSourceCode("proposalComputedFields = new List<ProposalComputedField>();", "proposalChangedControlItemInfos = new List<ProposalControlItemInfo>();")]
    [ProgramEventScriptContextMustBeDisposedManually(false)]
    public virtual void ComputeProposalFields(ComputeProposalFieldsArgs inputParameters, out List<ProposalComputedField> proposalComputedFields, out List<ProposalControlItemInfo> proposalChangedControlItemInfos)
    {
        // Both out lists stay unassigned because the throw ends the method. A caller therefore
        // receives neither list.
        throw new ScriptNotImplementedException("Method ComputeProposalFields(ComputeProposalFieldsArgs inputParameters, out List<ProposalComputedField> proposalComputedFields, out List<ProposalControlItemInfo> proposalChangedControlItemInfos) not found!");
    }

    /// <summary>
    /// Fires for a newly inserted configuration item. The args bundle the source item and the new
    /// item. The out flag decides, by its output description, whether further calls are fired for
    /// the inserted branch. The no-operation snippet sets handled to true.
    /// </summary>
    [ProgramEvent(Common.CommonTypes.Constants.ProgramEventTypes.InitializeNewConfigurationItem)]
    [ProgramEventCategory(Common.CommonTypes.Constants.ProgramEventCategory.Configuration)]
    [ProgramEventFunctionDescription("Initialisiert eine neu eingefügte Komponente.")]
    [ProgramEventInputparameterDescriptions("Inputparameter verpackt in eigener Klasse: sourceConfigurationItem, configurationItem")]
    [ProgramEventOutputparameterDescriptions("Gibt an, ob für den eingefügten Ast weiteren Aufrufe dieser Methode gefeuert werden sollen.")]
    [ProgramEventFunctionNoOperationSourceCode("handled = true;")]
    [ProgramEventScriptContextMustBeDisposedManually(false)]
    public virtual void InitializeNewConfigurationItem(InitializeNewConfigurationItemArgs inputParameters, out bool handled)
    {
        // The flag is never set here, and the exception replaces any value a caller might read.
        throw new ScriptNotImplementedException("Method InitializeNewConfigurationItem(InitializeNewConfigurationItemArgs inputParameters, out bool handled) not found!");
    }

    /// <summary>
    /// Produces a new company id through an out string in the master-data category. Unlike most
    /// snippets here, its no-operation snippet is itself a throw of ScriptNotImplementedException,
    /// so even the default text yields no id.
    /// </summary>
    [ProgramEvent(Common.CommonTypes.Constants.ProgramEventTypes.CreateNewCompanyId)]
    [ProgramEventCategory(Common.CommonTypes.Constants.ProgramEventCategory.MasterData)]
    [ProgramEventFunctionDescription("Erstellt eine neue Firma-Id.")]
    [ProgramEventInputparameterDescriptions("inputParameters: alle im Dialog angezeigten relevanten Daten")]
    [ProgramEventOutputparameterDescriptions("newCompanyId: die neu erstellte Firma-Id.")]
    [ProgramEventFunctionNoOperationSourceCode("throw new ScriptNotImplementedException();")]
    [ProgramEventScriptContextMustBeDisposedManually(false)]
    public virtual void CreateNewCompanyId(CreateNewCompanyIdArgs inputParameters, out string newCompanyId)
    {
        // With no override, the new company id is never assigned and creation stops with this
        // exception.
        throw new ScriptNotImplementedException("Method CreateNewCompanyId(CreateNewCompanyIdArgs inputParameters, out string newCompanyId) not found!");
    }

    /// <summary>
    /// Same shape as CreateNewCompanyId, but for a contact id and in the communication category.
    /// Its no-operation snippet also throws instead of producing a string.
    /// </summary>
    [ProgramEvent(Common.CommonTypes.Constants.ProgramEventTypes.CreateNewPersonId)]
    [ProgramEventCategory(Common.CommonTypes.Constants.ProgramEventCategory.Communication)]
    [ProgramEventFunctionDescription("Erstellt eine neue Kontakt-Id.")]
    [ProgramEventInputparameterDescriptions("inputParameters: alle im Dialog angezeigten relevanten Daten")]
    [ProgramEventOutputparameterDescriptions("newPersonId: die neu erstellte Kontakt-Id.")]
    [ProgramEventFunctionNoOperationSourceCode("throw new ScriptNotImplementedException();")]
    [ProgramEventScriptContextMustBeDisposedManually(false)]
    public virtual void CreateNewPersonId(CreateNewPersonIdArgs inputParameters, out string newPersonId)
    {
        // Leaves newPersonId unassigned. Only an override can supply a value.
        throw new ScriptNotImplementedException("Method CreateNewPersonId(CreateNewPersonIdArgs inputParameters, out string newPersonId) not found!");
    }

    /// <summary>
    /// Fires when a proposal is exported and returns an ExportProposalResultArgs. The no-operation
    /// snippet creates the result and sets ExportSuccessful to true, so the default text reports
    /// success. The output description says an unsuccessful result aborts the export, and that the
    /// exported data set is handed back to the import hook as a parameter.
    /// </summary>
    [ProgramEvent(Common.CommonTypes.Constants.ProgramEventTypes.ExportProposal)]
    [ProgramEventCategory(Common.CommonTypes.Constants.ProgramEventCategory.EventScripting)]
    [ProgramEventFunctionDescription("Wird aufgerufen, wenn ein Beleg exportiert wird")]
    [ProgramEventInputparameterDescriptions("proposalId: Beleg, welcher exportiert wird")]
    [ProgramEventOutputparameterDescriptions("exportSuccessful: Der Exportvorgang war erfolgreich, wenn nicht wird der Export des Belegs abgebrochen", "exportData: Dataset, in welches die Daten exportiert werden. Dieses wird in der OnImportProposal wieder als Parameter übergeben.")]
    [ProgramEventFunctionNoOperationSourceCode("exportProposalResultArgs = new ExportProposalResultArgs();", "exportProposalResultArgs.ExportSuccessful = true;")]
    [ProgramEventScriptContextMustBeDisposedManually(false)]
    public virtual void ExportProposal(ExportProposalArgs inputParameters, out ExportProposalResultArgs exportProposalResultArgs)
    {
        // Ends the method before exportProposalResultArgs is set, so no result object reaches the
        // caller.
        throw new ScriptNotImplementedException("Method ExportProposal(ExportProposalArgs inputParameters, out DataSet exportData) not found!");
    }

    /// <summary>
    /// Fires after an import is aborted. The parameter is named abortImportArgs, not
    /// inputParameters, and by its input description carries the proposal id and the project id.
    /// The method has no out parameter.
    /// </summary>
    [ProgramEvent(Common.CommonTypes.Constants.ProgramEventTypes.AbortImport)]
    [ProgramEventCategory(Common.CommonTypes.Constants.ProgramEventCategory.EventScripting)]
    [ProgramEventFunctionDescription("Wird aufgerufen, nachdem ein Import abgebrochen wurde")]
    [ProgramEventInputparameterDescriptions("abortImportArgs: ProposalId und ProjectId")]
    [ProgramEventFunctionNoOperationSourceCode("abortImportArgs = new AbortImportArgs();")]
    [ProgramEventScriptContextMustBeDisposedManually(false)]
    public virtual void AbortImport(AbortImportArgs abortImportArgs)
    {
        // Throws like every other hook here, so an override is needed even for a plain
        // notification.
        throw new ScriptNotImplementedException("Method AbortImport(AbortImportArgs abortImportArgs) not found!");
    }

    /// <summary>
    /// Import counterpart of ExportProposal. By the input description, the args hold the data set
    /// built on export, a new proposal id when the import becomes an appendix (null for a normal
    /// import), and a dictionary mapping old ids to new ids. The no-operation snippet creates a
    /// default ImportProposalResult.
    /// </summary>
    [ProgramEvent(Common.CommonTypes.Constants.ProgramEventTypes.ImportProposal)]
    [ProgramEventCategory(Common.CommonTypes.Constants.ProgramEventCategory.EventScripting)]
    [ProgramEventFunctionDescription("Wird aufgerufen, wenn ein Beleg importiert wird")]
    [ProgramEventInputparameterDescriptions("importData: Dataset, welches im OnExport Script erzeugt wurde", "newProposalId: Wenn der Import ein Appendix werden soll, wird die neue BelegId übergeben, bei normalem Import null", "konfigBaseChanges = Dictionary mit Änderungen in den KonfigBase einträgen. Key = Alte ID, Value = Neue ID")]
    [ProgramEventOutputparameterDescriptions("importSuccessful: Ob der Importvorgang erfolgreich war.")]
    [ProgramEventFunctionNoOperationSourceCode("importProposalResult = new ImportProposalResult();")]
    [ProgramEventScriptContextMustBeDisposedManually(false)]
    public virtual void ImportProposal(ImportProposalArgs importProposalArgs, out ImportProposalResult importProposalResult)
    {
        // Leaves importProposalResult unassigned, so without an override an import reaching this
        // hook ends in this exception.
        throw new ScriptNotImplementedException("Method ImportProposal(ImportProposalArgs inputParameters, out bool importSuccessful) not found!");
    }

    /// <summary>
    /// Void master-data hook that fires when the supplier or customer of a proposal changes. The
    /// args carry the relevant data shown in the dialog.
    /// </summary>
    [ProgramEvent(Common.CommonTypes.Constants.ProgramEventTypes.CompanyChanged)]
    [ProgramEventCategory(Common.CommonTypes.Constants.ProgramEventCategory.MasterData)]
    [ProgramEventFunctionDescription("Wird aufgerufen wenn Supplier bzw. Customer im Proposal geändert werden")]
    [ProgramEventInputparameterDescriptions("inputParameters: alle im Dialog angezeigten relevanten Daten")]
    [ProgramEventScriptContextMustBeDisposedManually(false)]
    public virtual void CompanyChanged(ChangeCompanyArgs inputParameters)
    {
        // Throws rather than ignoring the change, so a change of company that reaches this hook
        // without an override raises an exception.
        throw new ScriptNotImplementedException("Method CompanyChanged(ChangeCompanyArgs inputParameters) not found!");
    }

    /// <summary>
    /// Notification that a component has just been configured. The configuration item is read from
    /// the args object rather than passed separately.
    /// </summary>
    [ProgramEvent(Common.CommonTypes.Constants.ProgramEventTypes.Configured)]
    [ProgramEventCategory(Common.CommonTypes.Constants.ProgramEventCategory.ProductCatalogue)]
    [ProgramEventFunctionDescription("Wird aufgerufen, wenn die eine Komponente konfiguriert wurde.")]
    [ProgramEventInputparameterDescriptions("args.ConfigurationItem: Komponente, die gerade konfiguriert wurde.")]
    [ProgramEventScriptContextMustBeDisposedManually(false)]
    public virtual void Configured(ConfiguredArgs inputParameters)
    {
        // Throws so that a call to a missing override is raised to the caller rather than passing
        // unnoticed.
        throw new ScriptNotImplementedException("Method Configured(ConfiguredArgs inputParameters) not found!");
    }

    /// <summary>
    /// Fires once a subconfiguration has run, with the starting component in the args. The
    /// namespace-qualified type name fixes the args type to the one in EventTypes, whatever the
    /// other using directives bring into scope.
    /// </summary>
    [ProgramEvent(Common.CommonTypes.Constants.ProgramEventTypes.SubconfigurationFinished)]
    [ProgramEventCategory(Common.CommonTypes.Constants.ProgramEventCategory.ProductCatalogue)]
    [ProgramEventFunctionDescription("Wird aufgerufen, sobald eine Subkonfiguration durchgelaufen ist.")]
    [ProgramEventInputparameterDescriptions("configurationItem: Ausgangskomponente der Subkonfiguration")]
    [ProgramEventScriptContextMustBeDisposedManually(false)]
    public virtual void SubconfigurationFinished(Common.CommonTypes.EventTypes.SubconfigurationFinishedArgs inputParameters)
    {
        // Throws when no override handles the end of a subconfiguration.
        throw new ScriptNotImplementedException("Method SubconfigurationFinished(SubconfigurationFinishedArgs inputParameters) not found!");
    }

    /// <summary>
    /// One of the three calculation-category hooks. It fires when a calculation grid data source
    /// has been created, before Calculating and Calculated are involved, and its args bundle the
    /// project, the proposal and that data source.
    /// </summary>
    [ProgramEvent(Common.CommonTypes.Constants.ProgramEventTypes.CalculationViewInitialized)]
    [ProgramEventCategory(Common.CommonTypes.Constants.ProgramEventCategory.Kalkulation)]
    [ProgramEventFunctionDescription("Wird aufgerufen, sobald ein CalculationGridDataSource erstellt wurde.")]
    [ProgramEventInputparameterDescriptions("Inputparameter verpackt in eigener Klasse: Project, Proposal, CalculationGridDataSource")]
    [ProgramEventScriptContextMustBeDisposedManually(false)]
    public virtual void CalculationViewInitialized(CalculationViewInitializedArgs inputParameters)
    {
        // Throws so that a grid initialized without an override raises the exception instead of
        // going unreported.
        throw new ScriptNotImplementedException("Method OnCalculationViewInitialized(CalculationViewInitializedArgs inputParameters) not found!");
    }

    /// <summary>
    /// Fires after the calculation has run, paired with Calculating before it. The args carry the
    /// proposal, and the method returns nothing.
    /// </summary>
    [ProgramEvent(Common.CommonTypes.Constants.ProgramEventTypes.Calculated)]
    [ProgramEventCategory(Common.CommonTypes.Constants.ProgramEventCategory.Kalkulation)]
    [ProgramEventFunctionDescription("Wird aufgerufen, nachdem die Kalkulation durchgelaufen ist.")]
    [ProgramEventInputparameterDescriptions("Inputparameter verpackt in eigener Klasse: Proposal")]
    [ProgramEventScriptContextMustBeDisposedManually(false)]
    public virtual void Calculated(CalculatedArgs inputParameters)
    {
        // Throws like the other notification hooks when no override exists.
        throw new ScriptNotImplementedException("Method Calculated(CalculatedArgs inputParameters) not found!");
    }

    /// <summary>
    /// Fires before the calculation starts and can stop it through abortCalculation. The
    /// no-operation snippet sets the flag to false, which by the output description lets the
    /// calculation go ahead.
    /// </summary>
    [ProgramEvent(Common.CommonTypes.Constants.ProgramEventTypes.Calculating)]
    [ProgramEventCategory(Common.CommonTypes.Constants.ProgramEventCategory.Kalkulation)]
    [ProgramEventFunctionDescription("Wird aufgerufen, bevor die Kalkulation gestartet wird.")]
    [ProgramEventInputparameterDescriptions("Inputparameter verpackt in eigener Klasse: Proposal")]
    [ProgramEventOutputparameterDescriptions("abortCalculation: Gibt an, ob die Kalkulations abgebrochen werden soll.")]
    [ProgramEventFunctionNoOperationSourceCode("abortCalculation = false;")]
    [ProgramEventScriptContextMustBeDisposedManually(false)]
    public virtual void Calculating(CalculatingArgs inputParameters, out bool abortCalculation)
    {
        // The throw leaves abortCalculation unassigned, so the caller gets the exception and no
        // abort decision.
        throw new ScriptNotImplementedException("Method Calculating(CalculatingArgs inputParameters) not found!");
    }

    /// <summary>
    /// Frontend-category hook that fires when a module is chosen in the navigation bar. The args
    /// carry the navigation target.
    /// </summary>
    [ProgramEvent(Common.CommonTypes.Constants.ProgramEventTypes.NavigatedTo)]
    [ProgramEventCategory(Common.CommonTypes.Constants.ProgramEventCategory.Frontend)]
    [ProgramEventFunctionDescription("Wird aufgerufen, wenn der User links in der NavBar auf ein Modul geklickt hat.")]
    [ProgramEventInputparameterDescriptions("Inputparameter verpackt in eigener Klasse: navigationTarget")]
    [ProgramEventScriptContextMustBeDisposedManually(false)]
    public virtual void NavigatedTo(NavigatedToArgs inputParameters)
    {
        // Throws when no override exists, like every other hook in this class part.
        throw new ScriptNotImplementedException("Method NavigatedTo(NavigatedToArgs inputParameters) not found!");
    }
}

/*
 * Declares one slice of the scripting base class: overridable hooks for program events around
 * returning from travel mode, creating configurators, product groups, elements, element classes
 * and product construction kits, new element calculation data rows, CRM import and export,
 * translation manager import and export, and leaving a view. Every hook here does nothing but
 * throw ScriptNotImplementedException, so a hook has behaviour only when a derived script class
 * overrides it. Each hook carries the same set of attributes, which bind it to a ProgramEventTypes
 * value and a category, give German descriptions, and supply the source text for a no-op body. All
 * hooks share one shape: an args object goes in and a single return-args object comes out through
 * an out parameter.
 */
using System;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Definitions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Scripting;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
using static ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants.ProgramEventTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine
{
    #region Klasse ScriptEngineBase
    public partial class ScriptEngineBase : IDisposable
    {
        #region public virtual Methoden

        /// <summary>
        /// Hook declared as firing after the program returns from TravelMode. Its no-op source
        /// assigns null to the out parameter, so an override that only copies that body hands back
        /// no return args. Like every hook in this file, it sets
        /// ProgramEventScriptContextMustBeDisposedManually to false.
        /// </summary>
        [ProgramEvent(ProgramEventTypes.ReturnedFromTravelMode)]
        [ProgramEventCategory(ProgramEventCategory.Ablaufsteuerung)]
        [ProgramEventFunctionDescription("Wird gefeuert, nachdem aus dem TravelMode zurückgekehrt wurde")]
        [ProgramEventInputparameterDescriptions(@"returnedFromTavelModeArgs: Parameterklasse")]
        [ProgramEventOutputparameterDescriptions(@"returnedFromTravelModeReturnArgs: Rückgabe Parameterklasse")]
        [ProgramEventFunctionNoOperationSourceCode(@"returnedFromTravelModeReturnArgs = null;")]
        [ProgramEventScriptContextMustBeDisposedManually(false)]
        public virtual void ReturnedFromTravelMode(ReturnedFromTravelModeArgs returnedFromTavelModeArgs, out ReturnedFromTravelModeReturnArgs returnedFromTravelModeReturnArgs)
        {
            // The method exits by exception, so the out parameter is never assigned on this path,
            // which C# allows. An override must assign it on every normal return or it will not
            // compile.
            throw new ScriptNotImplementedException("Method ReturningFromTravelMode(ReturnedFromTravelModeArgs returnedFromTavelModeArgs, out ReturnedFromTravelModeReturnArgs returnedFromTravelModeReturnArgs) not found!");
        }

        /// <summary>
        /// Hook declared as firing before a new configurator is created. Unlike the null-returning
        /// hooks, its no-op source builds a CreateNewConfiguratorReturnArgs with true. A minimal
        /// override therefore still returns an object rather than null.
        /// </summary>
        [ProgramEvent(ProgramEventTypes.CreateNewConfigurator)]
        [ProgramEventCategory(ProgramEventCategory.Fensterbearbeitung)]
        [ProgramEventFunctionDescription("Wird gefeuert, bevor ein neuer Konfigurator erstellt wird")]
        [ProgramEventInputparameterDescriptions(@"inputParameters: Parameterklasse")]
        [ProgramEventOutputparameterDescriptions(@"createNewConfiguratorReturnArgs: Rückgabe Parameterklasse")]
        [ProgramEventFunctionNoOperationSourceCode(@"createNewConfiguratorReturnArgs = new CreateNewConfiguratorReturnArgs(true);")]
        [ProgramEventScriptContextMustBeDisposedManually(false)]
        public virtual void CreateNewConfigurator(CreateNewConfiguratorArgs inputParameters, out CreateNewConfiguratorReturnArgs createNewConfiguratorReturnArgs)
        {
            // Each hook's exception message spells out its own full signature, so the message
            // names the exact hook that had no override.
            throw new ScriptNotImplementedException("Method CreateNewConfigurator(CreateNewConfiguratorArgs inputParameters, out CreateNewConfiguratorReturnArgs createNewConfiguratorReturnArgs) not found!");
        }

        /// <summary>
        /// Hook declared as firing before a new product group is created. Its no-op source follows
        /// the configurator pattern and passes true to the CreateNewProductGroupReturnArgs
        /// constructor.
        /// </summary>
        [ProgramEvent(ProgramEventTypes.CreateNewProductGroup)]
        [ProgramEventCategory(ProgramEventCategory.Produktgruppenbearbeitung)]
        [ProgramEventFunctionDescription("Wird gefeuert, bevor eine neue Produktgruppe erstellt wird")]
        [ProgramEventInputparameterDescriptions(@"inputParameters: Parameterklasse")]
        [ProgramEventOutputparameterDescriptions(@"createNewConfiguratorReturnArgs: Rückgabe Parameterklasse")]
        [ProgramEventFunctionNoOperationSourceCode(@"createNewProductGroupReturnArgs = new CreateNewProductGroupReturnArgs(true);")]
        [ProgramEventScriptContextMustBeDisposedManually(false)]
        public virtual void CreateNewProductGroup(CreateNewProductGroupArgs inputParameters, out CreateNewProductGroupReturnArgs createNewProductGroupReturnArgs)
        {
            // Callers that reach this base body, rather than an override, get
            // ScriptNotImplementedException instead of a return-args object.
            throw new ScriptNotImplementedException("Method CreateNewProductGroup(CreateNewProductGroupArgs inputParameters, out CreateNewProductGroupReturnArgs createNewProductGroupReturnArgs) not found!");
        }

        /// <summary>
        /// Hook declared as firing before a new element (Baustein) is created. It shares the
        /// Bausteinbearbeitung category with InitializeNewElementCalculationData. Its no-op source
        /// builds CreateNewElementReturnArgs with true.
        /// </summary>
        [ProgramEvent(ProgramEventTypes.CreateNewElement)]
        [ProgramEventCategory(ProgramEventCategory.Bausteinbearbeitung)]
        [ProgramEventFunctionDescription("Wird gefeuert, bevor ein neuer Baustein erstellt wird")]
        [ProgramEventInputparameterDescriptions(@"inputParameters: Parameterklasse")]
        [ProgramEventOutputparameterDescriptions(@"createNewElementReturnArgs: Rückgabe Parameterklasse")]
        [ProgramEventFunctionNoOperationSourceCode(@"createNewElementReturnArgs = new CreateNewElementReturnArgs(true);")]
        [ProgramEventScriptContextMustBeDisposedManually(false)]
        public virtual void CreateNewElement(CreateNewElementArgs inputParameters, out CreateNewElementReturnArgs createNewElementReturnArgs)
        {
            // The thrown type is the same for every hook here; only the message text differs.
            throw new ScriptNotImplementedException("Method CreateNewElement(CreateNewElementArgs inputParameters, out CreateNewElementReturnArgs createNewElementReturnArgs) not found!");
        }

        /// <summary>
        /// Hook declared as firing before a new element class is created, in its own
        /// Bausteinklassenbearbeitung category. Its no-op source again constructs the return args
        /// with true rather than leaving them null.
        /// </summary>
        [ProgramEvent(ProgramEventTypes.CreateNewElementClass)]
        [ProgramEventCategory(ProgramEventCategory.Bausteinklassenbearbeitung)]
        [ProgramEventFunctionDescription("Wird gefeuert, bevor eine neue Bausteinklasse erstellt wird")]
        [ProgramEventInputparameterDescriptions(@"inputParameters: Parameterklasse")]
        [ProgramEventOutputparameterDescriptions(@"createNewElementClassReturnArgs: Rückgabe Parameterklasse")]
        [ProgramEventFunctionNoOperationSourceCode(@"createNewElementClassReturnArgs = new CreateNewElementClassReturnArgs(true);")]
        [ProgramEventScriptContextMustBeDisposedManually(false)]
        public virtual void CreateNewElementClass(CreateNewElementClassArgs inputParameters, out CreateNewElementClassReturnArgs createNewElementClassReturnArgs)
        {
            throw new ScriptNotImplementedException("Method CreateNewElementClass(CreateNewElementClassArgs inputParameters, out CreateNewElementClassReturnArgs createNewElementClassReturnArgs) not found!");
        }

        /// <summary>
        /// Hook declared as firing before a new product construction kit is created. It is the last
        /// of the creation hooks whose no-op source passes true to its return-args constructor.
        /// </summary>
        [ProgramEvent(ProgramEventTypes.CreateNewProductConstructionKit)]
        [ProgramEventCategory(ProgramEventCategory.Produktbaukastenbearbeitung)]
        [ProgramEventFunctionDescription("Wird gefeuert, bevor ein neuer Produktbaukasten erstellt wird")]
        [ProgramEventInputparameterDescriptions(@"inputParameters: Parameterklasse")]
        [ProgramEventOutputparameterDescriptions(@"createNewProductConstructionKitReturnArgs: Rückgabe Parameterklasse")]
        [ProgramEventFunctionNoOperationSourceCode(@"createNewProductConstructionKitReturnArgs = new CreateNewProductConstructionKitReturnArgs(true);")]
        [ProgramEventScriptContextMustBeDisposedManually(false)]
        public virtual void CreateNewProductConstructionKit(CreateNewProductConstructionKitArgs inputParameters, out CreateNewProductConstructionKitReturnArgs createNewProductConstructionKitReturnArgs)
        {
            // Without an override this throws ScriptNotImplementedException like the other hooks,
            // and the out parameter stays unassigned.
            throw new ScriptNotImplementedException("Method CreateNewProductConstructionKit(CreateNewProductConstructionKitArgs inputParameters, out CreateNewProductConstructionKitReturnArgs createNewProductConstructionKitReturnArgs) not found!");
        }

        /// <summary>
        /// Hook declared as firing when a new row is added to an element's calculation data. Its
        /// no-op source assigns null, unlike the creation hooks that share its category.
        /// </summary>
        [ProgramEvent(ProgramEventTypes.InitializeNewElementCalculationData)]
        [ProgramEventCategory(ProgramEventCategory.Bausteinbearbeitung)]
        [ProgramEventFunctionDescription("Wird gefeuert wenn ein neuer Satz zu den Kalkulationsdaten eines Bausteins hinzugefügt wird")]
        [ProgramEventInputparameterDescriptions(@"inputParameters: Parameterklasse")]
        [ProgramEventOutputparameterDescriptions(@"initializeNewElementCalculationDataReturnArgs: Rückgabe Parameterklasse")]
        [ProgramEventFunctionNoOperationSourceCode(@"initializeNewElementCalculationDataReturnArgs = null;")]
        [ProgramEventScriptContextMustBeDisposedManually(false)]
        public virtual void InitializeNewElementCalculationData(InitializeNewElementCalculationDataArgs inputParameters, out InitializeNewElementCalculationDataReturnArgs initializeNewElementCalculationDataReturnArgs)
        {
            // An override can return null here, as the no-op source does.
            throw new ScriptNotImplementedException("Method InitializeNewElementCalculationData(InitializeNewElementCalculationDataArgs inputParameters, out InitializeNewElementCalculationDataReturnArgs initializeNewElementCalculationDataReturnArgs) not found!");
        }

        /// <summary>
        /// Hook declared as firing before data is imported from the CRM system. It is the only hook
        /// here whose no-op source reads its input: it builds CrmDataImportingReturnArgs from
        /// inputParameters.RecommendedProject and inputParameters.RecommendedProposal. For example,
        /// if the input recommends project P and proposal Q, an override that only does this hands
        /// P and Q back unchanged.
        /// </summary>
        [ProgramEvent(ProgramEventTypes.CrmDataImporting)]
        [ProgramEventCategory(ProgramEventCategory.CrmDatenimportExport)]
        [ProgramEventFunctionDescription("Wird gefeuert bevor Daten aus dem CRM-System importiert werden")]
        [ProgramEventInputparameterDescriptions(@"inputParameters: Parameterklasse")]
        [ProgramEventOutputparameterDescriptions(@"crmDataImportingReturnArgs: Rückgabe Parameterklasse")]
        [ProgramEventFunctionNoOperationSourceCode(@"crmDataImportingReturnArgs = new CrmDataImportingReturnArgs(inputParameters.RecommendedProject, inputParameters.RecommendedProposal);")]
        [ProgramEventScriptContextMustBeDisposedManually(false)]
        public virtual void CrmDataImporting(CrmDataImportingArgs inputParameters, out CrmDataImportingReturnArgs crmDataImportingReturnArgs)
        {
            // An override that keeps the no-op behaviour needs a non-null inputParameters, since
            // the no-op source dereferences it for both recommendations.
            throw new ScriptNotImplementedException("Method CrmDataImporting(CrmDataImportingArgs inputParameters, out CrmDataImportingReturnArgs crmDataImportingReturnArgs) not found!");
        }

        /// <summary>
        /// Counterpart of CrmDataImporting, declared as firing after the CRM import has finished.
        /// Its no-op source assigns null.
        /// </summary>
        [ProgramEvent(ProgramEventTypes.CrmDataImported)]
        [ProgramEventCategory(ProgramEventCategory.CrmDatenimportExport)]
        [ProgramEventFunctionDescription("Wird gefeuert nachdem Daten aus dem CRM-System importiert wurden")]
        [ProgramEventInputparameterDescriptions(@"inputParameters: Parameterklasse")]
        [ProgramEventOutputparameterDescriptions(@"crmDataImportedReturnArgs: Rückgabe Parameterklasse")]
        [ProgramEventFunctionNoOperationSourceCode(@"crmDataImportedReturnArgs = null;")]
        [ProgramEventScriptContextMustBeDisposedManually(false)]
        public virtual void CrmDataImported(CrmDataImportedArgs inputParameters, out CrmDataImportedReturnArgs crmDataImportedReturnArgs)
        {
            // Same failure mode as the other hooks when no override is present.
            throw new ScriptNotImplementedException("Method CrmDataImported(CrmDataImportedArgs inputParameters, out CrmDataImportedReturnArgs crmDataImportedReturnArgs) not found!");
        }

        /// <summary>
        /// Hook declared as firing before data is exported to the CRM system. It belongs to the
        /// same CrmDatenimportExport category as the two import hooks. Its no-op source assigns
        /// null.
        /// </summary>
        [ProgramEvent(ProgramEventTypes.CrmDataExporting)]
        [ProgramEventCategory(ProgramEventCategory.CrmDatenimportExport)]
        [ProgramEventFunctionDescription("Wird gefeuert bevor Daten an das CRM-System exportiert werden")]
        [ProgramEventInputparameterDescriptions(@"inputParameters: Parameterklasse")]
        [ProgramEventOutputparameterDescriptions(@"crmDataExportingReturnArgs: Rückgabe Parameterklasse")]
        [ProgramEventFunctionNoOperationSourceCode(@"crmDataExportingReturnArgs = null;")]
        [ProgramEventScriptContextMustBeDisposedManually(false)]
        public virtual void CrmDataExporting(CrmDataExportingArgs inputParameters, out CrmDataExportingReturnArgs crmDataExportingReturnArgs)
        {
            // No default export behaviour lives here; only an override can supply a return-args
            // object.
            throw new ScriptNotImplementedException("Method CrmDataExporting(CrmDataExportingArgs inputParameters, out CrmDataExportingReturnArgs crmDataExportingReturnArgs) not found!");
        }

        /// <summary>
        /// Closes the export pair, declared as firing after the CRM export has finished. Its no-op
        /// source assigns null.
        /// </summary>
        [ProgramEvent(ProgramEventTypes.CrmDataExported)]
        [ProgramEventCategory(ProgramEventCategory.CrmDatenimportExport)]
        [ProgramEventFunctionDescription("Wird gefeuert nachdem Daten an das CRM-System exportiert wurden")]
        [ProgramEventInputparameterDescriptions(@"inputParameters: Parameterklasse")]
        [ProgramEventOutputparameterDescriptions(@"crmDataExportedReturnArgs: Rückgabe Parameterklasse")]
        [ProgramEventFunctionNoOperationSourceCode(@"crmDataExportedReturnArgs = null;")]
        [ProgramEventScriptContextMustBeDisposedManually(false)]
        public virtual void CrmDataExported(CrmDataExportedArgs inputParameters, out CrmDataExportedReturnArgs crmDataExportedReturnArgs)
        {
            // Like every hook here, this throws rather than returning a default, so the no-op
            // source is the only documented fallback.
            throw new ScriptNotImplementedException("Method CrmDataExported(CrmDataExportedArgs inputParameters, out CrmDataExportedReturnArgs crmDataExportedReturnArgs) not found!");
        }

        /// <summary>
        /// Hook declared as firing after manual edits in the calculation data editor. It is the
        /// only hook here in the Datenstatusereigniss category. Its no-op source assigns null.
        /// </summary>
        [ProgramEvent(ProgramEventTypes.CalculationDataChanged)]
        [ProgramEventCategory(ProgramEventCategory.Datenstatusereigniss)]
        [ProgramEventFunctionDescription("Wird gefeuert nachdem manuelle Änderungen im Kalkulationsdateneditor durchgeführt wurden")]
        [ProgramEventInputparameterDescriptions(@"inputParameters: Parameterklasse")]
        [ProgramEventOutputparameterDescriptions(@"calculationDataChangedReturnArgs: Rückgabe Parameterklasse")]
        [ProgramEventFunctionNoOperationSourceCode(@"calculationDataChangedReturnArgs = null;")]
        [ProgramEventScriptContextMustBeDisposedManually(false)]
        public virtual void CalculationDataChanged(CalculationDataChangedArgs inputParameters, out CalculationDataChangedReturnArgs calculationDataChangedReturnArgs)
        {
            // Throws ScriptNotImplementedException when not overridden.
            throw new ScriptNotImplementedException("Method CalculationDataChanged(CalculationDataChangedArgs inputParameters, out CalculationDataChangedReturnArgs calculationDataChangedReturnArgs) not found!");
        }

        /// <summary>
        /// Hook declared as firing when the TranslationManager exports. It is paired with
        /// ImportTranslationManager under the Übersetzungen category. Its no-op source assigns
        /// null.
        /// </summary>
        [ProgramEvent(ProgramEventTypes.ExportTranslationManager)]
        [ProgramEventCategory(ProgramEventCategory.Übersetzungen)]
        [ProgramEventFunctionDescription("Wird gefeuert wenn aus dem TranslationManager exportiert wird")]
        [ProgramEventInputparameterDescriptions(@"inputParameters: Parameterklasse")]
        [ProgramEventOutputparameterDescriptions(@"exportTranslationManagerReturnArgs: Rückgabe Parameterklasse")]
        [ProgramEventFunctionNoOperationSourceCode(@"exportTranslationManagerReturnArgs = null;")]
        [ProgramEventScriptContextMustBeDisposedManually(false)]
        public virtual void ExportTranslationManager(ExportTranslationManagerArgs inputParameters, out ExportTranslationManagerReturnArgs exportTranslationManagerReturnArgs)
        {
            // Same throw-only body as the other hooks.
            throw new ScriptNotImplementedException("Method ExportTranslationManager(ExportTranslationManagerArgs inputParameters, out ExportTranslationManagerReturnArgs exportTranslationManagerReturnArgs) not found!");
        }

        /// <summary>
        /// Hook declared as firing when the TranslationManager imports. Its no-op source assigns
        /// null, matching the export hook.
        /// </summary>
        [ProgramEvent(ProgramEventTypes.ImportTranslationManager)]
        [ProgramEventCategory(ProgramEventCategory.Übersetzungen)]
        [ProgramEventFunctionDescription("Wird gefeuert wenn aus dem TranslationManager importiert wird")]
        [ProgramEventInputparameterDescriptions(@"inputParameters: Parameterklasse")]
        [ProgramEventOutputparameterDescriptions(@"importTranslationManagerReturnArgs: Rückgabe Parameterklasse")]
        [ProgramEventFunctionNoOperationSourceCode(@"importTranslationManagerReturnArgs = null;")]
        [ProgramEventScriptContextMustBeDisposedManually(false)]
        public virtual void ImportTranslationManager(ImportTranslationManagerArgs inputParameters, out ImportTranslationManagerReturnArgs importTranslationManagerReturnArgs)
        {
            // Throws ScriptNotImplementedException when not overridden.
            throw new ScriptNotImplementedException("Method ImportTranslationManager(ImportTranslationManagerArgs inputParameters, out ImportTranslationManagerReturnArgs importTranslationManagerReturnArgs) not found!");
        }

        /// <summary>
        /// Hook declared as firing when a view is about to be left, in the
        /// SonstigesAblaufsteuerungen category. Its no-op source builds NavigatedFromReturnArgs
        /// with its parameterless constructor. That makes it the only hook here whose no-op returns
        /// an object without passing any arguments.
        /// </summary>
        [ProgramEvent(ProgramEventTypes.NavigatedFrom)]
        [ProgramEventCategory(ProgramEventCategory.SonstigesAblaufsteuerungen)]
        [ProgramEventFunctionDescription("Wird gefeuert, wenn ein View verlassen werden soll.")]
        [ProgramEventInputparameterDescriptions(@"inputParameters: Parameterklasse")]
        [ProgramEventOutputparameterDescriptions(@"configEditorClosingReturnArgs: Rückgabe Parameterklasse")]
        [ProgramEventFunctionNoOperationSourceCode(@"navigatedFromReturnArgs = new NavigatedFromReturnArgs();")]
        [ProgramEventScriptContextMustBeDisposedManually(false)]
        public virtual void NavigatedFrom(NavigatedFromArgs inputParameters, out NavigatedFromReturnArgs navigatedFromReturnArgs)
        {
            // Last hook of this slice. Like the others, this base body only throws, and a derived
            // script class supplies the real behaviour.
            throw new ScriptNotImplementedException("Method NavigatedFrom(NavigatedFromArgs inputParameters, out NavigatedFromReturnArgs navigatedFromReturnArgs) not found!");
        }
        #endregion
    }
    #endregion
}

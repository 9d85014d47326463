using System;
using System.Dynamic;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Scripting;
using ZENSANIA.DataTransfer;
using ZENSANIA.LeegooBuilder.Business.Contracts.Interfaces;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Definitions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums;
// using ZENSANIA.LeegooBuilder.Common.CommonTypes.Entities.ConfiguratorLogic;
// using ZENSANIA.LeegooBuilder.Common.CommonTypes.Entities.SystemDatabase;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
// using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Data;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Services;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Translation;
using ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.LeegooBuilder.Server.Security.TokenService;
using ZENSANIA.Licensing;
using ZENSANIA.MailSender;
using ScriptingToolsAndUtilities;
using Debug = System.Diagnostics.Debug;
using Exception = System.Exception;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions;
// using ZENSANIA.LeegooBuilder.Common.CommonTypes.Entities.SystemDatabase.Extensions;
using ZENSANIA.LeegooBuilder.Common.Security;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Security;
using Autofac;
using Autofac.Core;
// using HashHelper = ZENSANIA.LeegooBuilder.Common.Security.HashHelper;

#region Advanced Aliases

// using CalculatorFunctionExecutionResult = ZENSANIA.LeegooBuilder.Common.CommonTypes.Entities.ConfiguratorLogic.CalculatorFunctionExecutionResult;
// using CalculatorFunctionResult = ZENSANIA.LeegooBuilder.Common.CommonTypes.Entities.ConfiguratorLogic.CalculatorFunctionResult;
// using CalculatorInputParameterType = ZENSANIA.LeegooBuilder.Common.CommonTypes.Entities.ConfiguratorLogic.CalculatorInputParameterType;
// using CalculatorInputParameterTypeCollection = ZENSANIA.LeegooBuilder.Common.CommonTypes.Entities.ConfiguratorLogic.CalculatorInputParameterTypeCollection;
// using CalculatorInputParameterValueSetStatus = ZENSANIA.LeegooBuilder.Common.CommonTypes.Entities.ConfiguratorLogic.CalculatorInputParameterValueSetStatus;
// using PermissionResult = ZENSANIA.LeegooBuilder.Common.CommonTypes.Entities.SystemDatabase.PermissionResult;
// using PriceCalculationResult = ZENSANIA.LeegooBuilder.Common.CommonTypes.Entities.ConfiguratorLogic.PriceCalculationResult;
// using ProgramFunctionalityWithInformationPermissionKey = ZENSANIA.LeegooBuilder.Common.CommonTypes.Entities.SystemDatabase.Extensions.ProgramFunctionalityWithInformationPermissionKey;
// using SetValueWithMessageResult = ZENSANIA.LeegooBuilder.Common.CommonTypes.Entities.SystemDatabase.Extensions.SetValueWithMessageResult; 

#endregion

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine
{
    public partial class ScriptEngineBase : IDisposable
    {
        #region Programmereignis: Neue Firmenadresse initialisieren


        /// <summary>
        /// Initialisiert eine neu erstellte Firmenadresse.
        /// </summary>
        /// <param name="inputParameters">neu angelegte Firmenadresse, die initialiisert werden muss</param>
        /// <param name="initializeNewCompanyReturnArgs">Rückgabe Parameterklasse</param>
        /// <seealso cref="InitializeNewCompanyArgs"/>
        /// <seealso cref="InitializeNewCompanyReturnArgs"/>
        [ProgramEvent(ProgramEventTypes.InitializeNewCompany)]
        [ProgramEventCategory(ProgramEventCategory.PersonsCompaniesContactpersons)]
        [ProgramEventFunctionDescription("Initialisiert eine neu erstellte Firmenadresse.")]
        [ProgramEventInputparameterDescriptions("company: neu angelegte Firmenadresse, die initialiisert werden muss")]
        [ProgramEventOutputparameterDescriptions("initializeNewCompanyReturnArgs: Rückgabe Parameterklasse")]
        [ProgramEventFunctionNoOperationSourceCode("initializeNewCompanyReturnArgs = new InitializeNewCompanyReturnArgs();")]
        [ProgramEventScriptContextMustBeDisposedManually(false)]
        public virtual void InitializeNewCompany(InitializeNewCompanyArgs inputParameters, out InitializeNewCompanyReturnArgs initializeNewCompanyReturnArgs)
        {
            // Every hook in this class follows one pattern. The base body throws
            // ScriptNotImplementedException, and a customer script overrides the virtual method to
            // handle the event. Because the method throws, C# does not require the out parameter
            // to be assigned before leaving. The throw therefore stands in for any result, and no
            // partial or default value escapes. Deleting the throw without assigning
            // initializeNewCompanyReturnArgs will not compile. The attribute
            // ProgramEventFunctionNoOperationSourceCode holds, as text, the body an override uses
            // to do nothing. Here that body constructs an empty InitializeNewCompanyReturnArgs.
            throw new ScriptNotImplementedException("Method InitializeNewCompany(InitializeNewCompanyArgs inputParameters, out InitializeNewCompanyReturnArgs initializeNewCompanyReturnArgs) not found!");
        }
        #endregion

        #region Programmereignis: Neue Person initialisieren


        /// <summary>
        /// Initialisiert eine neu erstellte Person.
        /// </summary>
        /// <param name="inputParameters">neu angelegte Person, die initialisiert werden muss, und zugehörige Firmenadresse</param>
        /// <param name="initializeNewPersonReturnArgs">Rückgabe Parameterklasse</param>
        /// <seealso cref="InitializeNewPersonArgs"/>
        /// <seealso cref="InitializeNewPersonReturnArgs"/>
        [ProgramEvent(ProgramEventTypes.InitializeNewPerson)]
        [ProgramEventCategory(ProgramEventCategory.PersonForCompany)]
        [ProgramEventFunctionDescription("Initialisiert eine neu erstellte Person.")]
        [ProgramEventInputparameterDescriptions("person: neu angelegte Person, die initialisiert werden muss", "company: zugehörige Firmenadresse)")]
        [ProgramEventOutputparameterDescriptions("initializeNewPersonReturnArgs: Rückgabe Parameterklasse")]
        [ProgramEventFunctionNoOperationSourceCode("initializeNewPersonReturnArgs = new InitializeNewPersonReturnArgs();")]
        [ProgramEventScriptContextMustBeDisposedManually(false)]
        public virtual void InitializeNewPerson(InitializeNewPersonArgs inputParameters, out InitializeNewPersonReturnArgs initializeNewPersonReturnArgs)
        {
            // As with InitializeNewCompany, this base throws, and a script must override the
            // method to react to a new person. The declared do-nothing body creates an empty
            // InitializeNewPersonReturnArgs, so an override does not need to return null to stay
            // neutral. The input description lists both the person and its company, so both arrive
            // in inputParameters.
            throw new ScriptNotImplementedException("Method InitializeNewPerson(InitializeNewPersonArgs inputParameters, out InitializeNewPersonReturnArgs initializeNewPersonReturnArgs) not found!");
        }
        #endregion

        #region Programmereignis: Produktbaukasten bearbeitet

        /// <summary>
        /// Wird aufgerufen nachdem Komponenten in den Produktbaukasten eingefügt wurden
        /// </summary>
        /// <param name="productConstructionKitItemsInsertedArgs">Parameterklasse</param> 
        /// <param name="productConstructionKitItemsInsertedReturnArgs">Rückgabe Parameterklasse</param>
        /// <seealso cref="ProductConstructionKitItemsInsertedArgs"/>
        /// <seealso cref="ProductConstructionKitItemsInsertedReturnArgs"/>
        [ProgramEvent(ProgramEventTypes.ProductConstructionKitItemsInserted)]
        [ProgramEventCategory(ProgramEventCategory.ConstructionKit)]
        [ProgramEventFunctionDescription("Wird aufgerufen nachdem Komponenten in den Produktbaukasten eingefügt wurden")]
        [ProgramEventInputparameterDescriptions("productConstructionKitItemsInsertedArgs: Parameterklasse")]
        [ProgramEventOutputparameterDescriptions("productConstructionKitItemsInsertedReturnArgs: Rückgabe Parameterklasse")]
        [ProgramEventFunctionNoOperationSourceCode("productConstructionKitItemsInsertedReturnArgs = null;")]
        [ProgramEventScriptContextMustBeDisposedManually(false)]
        public virtual void ProductConstructionKitItemsInserted(ProductConstructionKitItemsInsertedArgs productConstructionKitItemsInsertedArgs, out ProductConstructionKitItemsInsertedReturnArgs productConstructionKitItemsInsertedReturnArgs)
        {
            // The no-operation source for this hook assigns null rather than a new return object.
            // Code reading the result of an override should allow for null, since that is the
            // declared default. The same applies to CheckCustomRights and
            // RefreshingConfigurationWithMasterData. Every other hook in this file declares a
            // constructed object as its default.
            throw new ScriptNotImplementedException("Method ProductConstructionKitItemsInserted(ProductConstructionKitItemsInsertedArgs productConstructionKitItemsInsertedArgs, out ProductConstructionKitItemsInsertedReturnArgs productConstructionKitItemsInsertedReturnArgs) not found!");
        }
        #endregion

        #region Programmereignis: Berechtigungen abfragen

        /// <summary>
        /// Wird aufgerufen zur Prüfung kundenspezifischer Berechtigungen
        /// </summary>
        /// <param name="checkCustomRightsBaseArgs">Parameterklasse</param>
        /// <param name="checkCustomRightsBaseReturnArgs">Rückgabe Parameterklasse</param>
        /// <seealso cref="CheckCustomRightsBaseArgs"/>
        /// <seealso cref="CheckCustomRightsBaseReturnArgs"/>
        [ProgramEvent(ProgramEventTypes.CheckCustomRights)]
        [ProgramEventCategory(ProgramEventCategory.CheckCustomRights)]
        [ProgramEventFunctionDescription("Wird aufgerufen zur Prüfung kundenspezifischer Berechtigungen")]
        [ProgramEventInputparameterDescriptions("checkCustomRightsBaseArgs: Parameterklasse")]
        [ProgramEventOutputparameterDescriptions("checkCustomRightsBaseReturnArgs: Rückgabe Parameterklasse")]
        [ProgramEventFunctionNoOperationSourceCode("checkCustomRightsBaseReturnArgs = null;")]
        [ProgramEventScriptContextMustBeDisposedManually(false)]
        public virtual void CheckCustomRights(CheckCustomRightsBaseArgs checkCustomRightsBaseArgs, out CheckCustomRightsBaseReturnArgs checkCustomRightsBaseReturnArgs)
        {
            // Like ProductConstructionKitItemsInserted, the declared default result here is null.
            // An override that only wants to do nothing may legitimately hand back null, so
            // anything consuming checkCustomRightsBaseReturnArgs must tolerate null. This base
            // body throws, so a script without an override produces no rights result of either
            // kind.
            throw new ScriptNotImplementedException("Method CheckCustomRights(CheckCustomRightsBaseArgs checkCustomRightsBaseArgs, out CheckCustomRightsBaseReturnArgs checkCustomRightsBaseReturnArgs) not found!");
        }

        #endregion

        #region Programmereignis: Stammdatenaktualisierung

        /// <summary>
        /// Wird aufgerufen vor Aktualisierung der Konfiguration durch Stammdaten
        /// </summary>
        /// <param name="refreshingConfigurationWithMasterDataArgs">Parameterklasse</param> 
        /// <param name="refreshingConfigurationWithMasterDataReturnArgs">Rückgabe Parameterklasse</param>
        /// <seealso cref="RefreshingConfigurationWithMasterDataArgs"/>
        /// <seealso cref="RefreshingConfigurationWithMasterDataReturnArgs"/>
        [ProgramEvent(ProgramEventTypes.RefreshingConfigurationWithMasterData)]
        [ProgramEventCategory(ProgramEventCategory.ConfigurationRefreshWithMasterData)]
        [ProgramEventFunctionDescription("Wird aufgerufen vor Aktualisierung der Konfiguration durch Stammdaten")]
        [ProgramEventInputparameterDescriptions("refreshingConfigurationWithMasterDataArgs: Parameterklasse")]
        [ProgramEventOutputparameterDescriptions("refreshingConfigurationWithMasterDataReturnArgs: Rückgabe Parameterklasse")]
        [ProgramEventFunctionNoOperationSourceCode("refreshingConfigurationWithMasterDataReturnArgs = null;")]
        [ProgramEventScriptContextMustBeDisposedManually(false)]
        public virtual void RefreshingConfigurationWithMasterData(RefreshingConfigurationWithMasterDataArgs refreshingConfigurationWithMasterDataArgs, out RefreshingConfigurationWithMasterDataReturnArgs refreshingConfigurationWithMasterDataReturnArgs)
        {
            // The declared default result for this hook is null, not a new object. The exception
            // message has a double space after "Method" and no space after the comma, unlike the
            // other hooks. Matching on the exact message text would therefore treat this hook
            // differently.
            throw new ScriptNotImplementedException("Method  RefreshingConfigurationWithMasterData(RefreshingConfigurationWithMasterDataArgs refreshingConfigurationWithMasterDataArgs,out RefreshingConfigurationWithMasterDataReturnArgs refreshingConfigurationWithMasterDataReturnArgs) not found!");
        }
        #endregion

        #region Dokumentengenerierung

        /// <summary>
        /// Wird gefeuert, bevor ein Dokument generiert wird
        /// </summary>
        /// <param name="args">Eingabeparameter</param>
        /// <param name="result">Rückgabewerte</param>
        [ProgramEvent(ProgramEventTypes.DocumentGenerating)]
        [ProgramEventCategory(ProgramEventCategory.DocumentGenerating)]
        [ProgramEventFunctionDescription("Wird gefeuert, bevor ein Dokument generiert wird")]
        [ProgramEventInputparameterDescriptions("args: Eingabeparameter")]
        [ProgramEventOutputparameterDescriptions("result: Rückgabewerte")]
        [ProgramEventFunctionNoOperationSourceCode("result = new DocumentGeneratingResult();")]
        [ProgramEventScriptContextMustBeDisposedManually(false)]
        public virtual void DocumentGenerating(DocumentGeneratingArgs args, out DocumentGeneratingResult result)
        {
            // This runs before a document is generated. The declared do-nothing body creates an
            // empty DocumentGeneratingResult rather than null. The throw means this base never
            // produces that empty result itself; only an override can.
            throw new ScriptNotImplementedException("Method DocumentGenerating(DocumentGeneratingArgs args, out DocumentGeneratingResult result) not found!");
        }
        #endregion

        #region Programmereignis: Seriendruck gestartet

        /// <summary>
        /// Wird gefeuert, bevor ein Seriendruck gestartet wird
        /// </summary>
        /// <param name="args">Eingabeparameter</param>
        /// <param name="result">Rückgabewerte</param>
        [ProgramEvent(ProgramEventTypes.SerialPrintStarting)]
        [ProgramEventCategory(ProgramEventCategory.DocumentGenerating)]
        [ProgramEventFunctionDescription("Wird gefeuert, bevor ein Seriendruck gestartet wird")]
        [ProgramEventInputparameterDescriptions("args: Eingabeparameter")]
        [ProgramEventOutputparameterDescriptions("result: Rückgabewerte")]
        [ProgramEventFunctionNoOperationSourceCode("result = new SerialPrintStartingResult();")]
        [ProgramEventScriptContextMustBeDisposedManually(false)]
        public virtual void SerialPrintStarting(SerialPrintStartingArgs args, out SerialPrintStartingResult result)
        {
            // This runs before a serial print starts. The declared neutral result is a new
            // SerialPrintStartingResult. Like the other hooks, the base throws instead of
            // assigning result, which the compiler accepts only because the method cannot return
            // normally.
            throw new ScriptNotImplementedException("Method SerialPrintStarting(SerialPrintStartingArgs args, out SerialPrintStartingResult result) not found!");
        }
        #endregion

        #region Programmereignis: Komponenten für Seriendruck ermitteln

        /// <summary>
        /// Wird gefeuert, wenn die Komponeneten für einen Seriendruck ausgewählt werden.
        /// </summary>
        /// <param name="args">Eingabeparameter</param>
        /// <param name="result">Rückgabewerte</param>
        [ProgramEvent(ProgramEventTypes.SerialPrintComponentFilter)]
        [ProgramEventCategory(ProgramEventCategory.DocumentGenerating)]
        [ProgramEventFunctionDescription("Wird gefeuert, wenn die Komponeneten für einen Seriendruck ausgewählt werden.")]
        [ProgramEventInputparameterDescriptions("args: Eingabeparameter")]
        [ProgramEventOutputparameterDescriptions("result: Rückgabewerte")]
        [ProgramEventFunctionNoOperationSourceCode("result = new SerialPrintComponentFilterResult();")]
        [ProgramEventScriptContextMustBeDisposedManually(false)]
        public virtual void SerialPrintComponentFilter(SerialPrintComponentFilterArgs args, out SerialPrintComponentFilterResult result)
        {
            // This runs when components are chosen for a serial print. The declared neutral result
            // is a new SerialPrintComponentFilterResult, not null.
            throw new ScriptNotImplementedException("Method SerialPrintComponentFilter(SerialPrintComponentFilterArgs args, out SerialPrintComponentFilterResult result) not found!");
        }
        #endregion

        #region Programmereignis: Prüfung neue BelegID

        /// <summary>
        /// Wird zusätzlich bei der Prüfung der Eindeutigkeit einer neuerstellten BelegID gefeuert.
        /// </summary>
        /// <param name="args">Eingabeparameter</param>
        /// <param name="result">Rückgabewerte</param>
        [ProgramEvent(ProgramEventTypes.ValidateNewProposalId)]
        [ProgramEventCategory(ProgramEventCategory.ProposalInfos)]
        [ProgramEventFunctionDescription("Wird zusätzlich bei der Prüfung der Eindeutigkeit einer neuerstellten BelegID gefeuert.")]
        [ProgramEventInputparameterDescriptions("args: Eingabeparameter")]
        [ProgramEventOutputparameterDescriptions("result: Rückgabewerte")]
        [ProgramEventFunctionNoOperationSourceCode("result = new ValidateNewProposalIdResult{ IsValid = true };")]
        [ProgramEventScriptContextMustBeDisposedManually(false)]
        public virtual void ValidateNewProposalId(ValidateNewProposalIdArgs args, out ValidateNewProposalIdResult result)
        {
            // The declared no-operation body sets IsValid to true, so an override that wants to
            // accept the new proposal ID must set it explicitly. According to the summary, this
            // runs in addition to the uniqueness check, so returning true here does not bypass
            // that other check. This base body throws rather than returning a result, so a script
            // without an override gives no validity verdict at all.
            throw new ScriptNotImplementedException("Method ValidateNewProposalId(ValidateNewProposalIdArgs args, out ValidateNewProposalIdResult result) not found!");
        }
        #endregion

        #region Programmereignis: Ersetzung

        /// <summary>
        /// Wird gefeuert, um einen Wert für die Ersetzung im Dokument zu ermitteln
        /// </summary>
        /// <param name="args">Eingabeparameter</param>
        /// <param name="result">Rückgabewerte</param>
        [ProgramEvent(ProgramEventTypes.SubstituteValue)]
        [ProgramEventCategory(ProgramEventCategory.DocumentGenerating)]
        [ProgramEventFunctionDescription("Wird gefeuert, um einen Wert für die Ersetzung im Dokument zu ermitteln")]
        [ProgramEventInputparameterDescriptions("args: Eingabeparameter")]
        [ProgramEventOutputparameterDescriptions("result: Rückgabewerte")]
        [ProgramEventFunctionNoOperationSourceCode("result = new SubstituteValueResult();")]
        [ProgramEventScriptContextMustBeDisposedManually(false)]
        public virtual void SubstituteValue(SubstituteValueArgs args, out SubstituteValueResult result)
        {
            // This runs to obtain a value for a substitution in a document. The declared
            // do-nothing body creates a new SubstituteValueResult. This base supplies no
            // substituted value of its own, so only an override provides one.
            throw new ScriptNotImplementedException("Method SubstituteValue(SubstituteValueArgs args, out SubstituteValueResult result) not found!");
        }
        #endregion

        #region Programmereignis: Konfiguratorversion aktualisieren

        /// <summary>
        /// Wird gefeuert beim Öffnen eines Konfigurators zu einer Komponente, falls eine höhere freigegebene Konfiguratorversion existiert
        /// </summary>
        /// <param name="args">Eingabeparameter</param>
        /// <param name="result">Rückgabewerte</param>
        [ProgramEvent(ProgramEventTypes.UpdatingComponentConfiguratorVersion)]
        [ProgramEventCategory(ProgramEventCategory.ConfigurationForComponent)]
        [ProgramEventFunctionDescription("Wird gefeuert beim Öffnen eines Konfigurators zu einer Komponente, falls eine höhere freigegebene Konfiguratorversion existiert")]
        [ProgramEventInputparameterDescriptions("args: Eingabeparameter")]
        [ProgramEventOutputparameterDescriptions("result: Rückgabewerte")]
        [ProgramEventFunctionNoOperationSourceCode("result = new UpdatingComponentConfiguratorVersionReturnArgs();")]
        [ProgramEventScriptContextMustBeDisposedManually(false)]
        public virtual void UpdatingComponentConfiguratorVersion(ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden.UpdatingComponentConfiguratorVersionArgs args, out UpdatingComponentConfiguratorVersionReturnArgs result)
        {
            // The parameter type is written fully qualified, unlike the other hooks. That selects
            // the UpdatingComponentConfiguratorVersionArgs from Programmereignismethoden even if
            // the many imported namespaces hold another type of that name. Keep the qualification
            // if the using list changes. According to the summary, this runs only when a higher
            // released configurator version exists.
            throw new ScriptNotImplementedException("Method UpdatingComponentConfiguratorVersion(UpdatingComponentConfiguratorVersionArgs args, out UpdatingComponentConfiguratorVersionReturnArgs result) not found!");
        }
        #endregion

        #region Programmereignis: Firmen laden

        /// <summary>
        /// Wird aufgerufen, wenn die Firmen geladen werden
        /// </summary>
        /// <param name="args">Eingabeparameter</param>
        /// <param name="result">Rückgabewerte</param>
        /// <remarks>Scriptinstanz muss manuell disposed werden!</remarks>
        [ProgramEvent(ProgramEventTypes.LoadCompanies)]
        [ProgramEventCategory(ProgramEventCategory.PersonsCompaniesContactpersons)]
        [ProgramEventFunctionDescription("Wird aufgerufen, wenn die Firmen geladen werden")]
        [ProgramEventInputparameterDescriptions("args: Eingabeparameter")]
        [ProgramEventOutputparameterDescriptions("result: Rückgabewerte")]
        [ProgramEventFunctionNoOperationSourceCode("result = new LoadCompaniesReturnArgs();")]
        [ProgramEventScriptContextMustBeDisposedManually(true)]
        public virtual void LoadCompanies(LoadCompaniesArgs args, out LoadCompaniesReturnArgs result)
        {
            // This is the only hook here whose ProgramEventScriptContextMustBeDisposedManually
            // attribute is true, matching the remarks that the script instance must be disposed
            // manually. A script overriding LoadCompanies therefore runs under different lifetime
            // rules from every other hook in this file. Results it hands back in
            // LoadCompaniesReturnArgs may still depend on the script context after the override
            // returns. Keep the attribute, the remarks and the base body in step if this changes.
            throw new ScriptNotImplementedException("Method LoadCompanies(LoadCompaniesArgs args, out LoadCompaniesReturnArgs result) not found!");
        }
        #endregion

        #region Programmereignis: Document merging

        /// <summary>
        /// Is called during document merging for each document to be merged into the final document
        /// </summary>
        /// <param name="args">Input parameters</param>
        /// <param name="result">Script results</param>
        [ProgramEvent(ProgramEventTypes.DocumentMerging)]
        [ProgramEventCategory(ProgramEventCategory.DocumentGenerating)]
        [ProgramEventFunctionDescription("Is called during document merging for each document to be merged into the final document")]
        [ProgramEventInputparameterDescriptions("args: Input parameters")]
        [ProgramEventOutputparameterDescriptions("result: Script results")]
        [ProgramEventFunctionNoOperationSourceCode("result = new DocumentMergingReturnArgs();")]
        [ProgramEventScriptContextMustBeDisposedManually(false)]
        public virtual void DocumentMerging(DocumentMergingArgs args, out DocumentMergingReturnArgs result)
        {
            // According to the summary, this runs once for each document merged into the final
            // document, so an override may be called several times per merge. The declared neutral
            // result is a new DocumentMergingReturnArgs. The exception text calls the out
            // parameter returnArgs, while the parameter is named result.
            throw new ScriptNotImplementedException("Method DocumentMerging(DocumentMergingArgs args, out DocumentMergingReturnArgs returnArgs) not found!");
        }
        #endregion
        #region Programmereignis: Preislistedialog geschlossen

        /// <summary>
        /// Is called when a price list dialog was closed in configurator or configuration editor.
        /// </summary>
        /// <param name="args">Input parameters</param>
        /// <param name="result">Script results</param>
        [ProgramEvent(ProgramEventTypes.PriceListClosed)]
        [ProgramEventCategory(ProgramEventCategory.Dialoge)]
        [ProgramEventFunctionDescription("Is called when a price list dialog was closed in configurator or configuration editor.")]
        [ProgramEventInputparameterDescriptions("args: Input parameters")]
        [ProgramEventOutputparameterDescriptions("result: Script results")]
        [ProgramEventFunctionNoOperationSourceCode("result = new PriceListClosedReturnArgs();")]
        [ProgramEventScriptContextMustBeDisposedManually(false)]
        public virtual void PriceListClosed(PriceListClosedArgs args, out PriceListClosedReturnArgs result)
        {
            // This runs after a price list dialog in the configurator or configuration editor has
            // closed, so it cannot stop the close. The declared neutral result is a new
            // PriceListClosedReturnArgs.
            throw new ScriptNotImplementedException("Method PriceListClosed(PriceListClosedArgs args, out PriceListClosedReturnArgs result) not found!");
        }
        #endregion

        #region Programmereignis: Freigabestatus ändert sich

        /// <summary>
        /// Is called before the release status (StatusFixed) of a proposal is changed
        /// </summary>
        /// <param name="args">Input parameters</param>
        /// <param name="result">Script results</param>
        [ProgramEvent(ProgramEventTypes.ReleaseStatusChanging)]
        [ProgramEventCategory(ProgramEventCategory.ProposalInfos)]
        [ProgramEventFunctionDescription("Is called before the release status (StatusFixed) of a proposal is changed")]
        [ProgramEventInputparameterDescriptions("args: Input parameters")]
        [ProgramEventOutputparameterDescriptions("result: Script results")]
        [ProgramEventFunctionNoOperationSourceCode("result = new ReleaseStatusChangingReturnArgs { CanChange = true };")]
        [ProgramEventScriptContextMustBeDisposedManually(false)]
        public virtual void ReleaseStatusChanging(ReleaseStatusChangingArgs args, out ReleaseStatusChangingReturnArgs result)
        {
            // The no-operation body declared for this hook sets CanChange to true. An empty
            // override that instead leaves the result null or default-constructed is not the same
            // as that declared default, so write CanChange explicitly. Otherwise the status change
            // may be refused where the declared default would have allowed it. This base body
            // throws instead of producing either value, so a script that does not override this
            // hook never supplies a CanChange value.
            throw new ScriptNotImplementedException("Method ReleaseStatusChanging(ReleaseStatusChangingArgs args, out ReleaseStatusChangingReturnArgs result) not found!");
        }
        #endregion



        /// <summary>
        /// Die interne Serviceinstanz des Clients
        /// </summary>
        /// <remarks>kann bei Eventaufrufen verwendet werden</remarks>
        public ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces.IClientCommunicationService Client { get; set; }

        /// <summary>
        /// Provides access to the current User. The property is only relevant when used within a processStep which is called
        /// by a CilConstruction.
        /// </summary>
        protected LBUser User { get; private set; }

        /// <summary>
        /// The private setter means only code inside ScriptEngineBase can assign Database; scripts
        /// deriving from it can read it but not replace it. Nothing in this part of the class
        /// assigns it, so a script should not assume it is non-null without checking how the engine
        /// is set up. The same holds for User, SysCodes, CustomCryptor, MailSender and
        /// ClientFileHandler. The service properties below are instead read from ScriptContext on
        /// every access, so they reflect whatever ScriptContext holds at the moment of the call.
        /// </summary>
        protected DirectDBAccess Database { get; private set; }

        /// <summary>
        /// Provides access to the user variables.
        /// </summary>
        protected UserVariables UserVariables { get; set; }

        /// <summary>
        /// Ermöglicht Zugriff auf die Systemvariablen und weitere SystemCode spezifische Funktionen.
        /// </summary>
        protected ISysCodesHelper SysCodes { get; private set; }

        /// <summary>
        /// Entschlüsseln/Verschlüsseln von Zeichenfolgen
        /// </summary>
        protected CustomCryptor.CustomCryptor CustomCryptor { get; private set; }

        /// <summary>
        /// Ermöglicht Zugriff auf das Mailversandmodul
        /// </summary>
        protected ZENSANIA.MailSender.MailSender MailSender { get; private set; }

        /// <summary>
        /// Ermöglicht Zugriff auf Methoden zur Prüfung des Clientbetriebssystems, Zugriff auf lokale Laufwerk ect.
        /// </summary>
        protected ClientFileHandler ClientFileHandler { get; private set; }

        /// <summary>
        /// Business Service zur Abfrage und Speicherung von Informationen aus den Konfigurationsdatenbanken.
        /// </summary>
        /// <seealso cref="IConfigurationService"/>
        protected IConfigurationService ConfigurationService => ScriptContext.ConfigurationService;

        /// <summary>
        /// Business Service, der im Handling mit Firmenstammdaten und Ansprechpartnern mitwirkt.
        /// </summary>
        protected ICompaniesAndPersonsService CompaniesAndPersonsService => ScriptContext.CompaniesAndPersonsService;

        /// <summary>
        /// Business Service, der im Handling mit Konfigurationen, Positionen und Optionen während der Konfigurationspflege mitwirkt.
        /// </summary>
        /// <seealso cref="IConfiguratorMaintenanceService"/>
        protected IConfiguratorMaintenanceService ConfiguratorMaintenanceService => ScriptContext.ConfiguratorMaintenanceService;

        /// <summary>
        /// Business Service, der im Handling mit Konfiguration und Preisberechnung im Konfigurator wirkt.
        /// </summary>
        /// <seealso cref="IConfiguratorLogicService"/>
        protected IConfiguratorLogicService ConfiguratorLogicService => ScriptContext.ConfiguratorLogicService;

        /// <summary>
        /// Business Service, der im Handling mit Konfiguration und Preisberechnung im Konfigurator wirkt.
        /// </summary>
        /// <seealso cref="IConfiguratorLogicServiceForSubConfigurations"/>
        protected IConfiguratorLogicServiceForSubConfigurations ConfiguratorLogicServiceForSubConfigurations => ScriptContext.ConfiguratorLogicServiceForSubConfigurations;

        /// <summary>
        /// Business Service, der im Handling mit Grunddaten und Stammdaten wirkt.
        /// </summary>
        /// <seealso cref="IConstructionKitService"/>
        protected IConstructionKitService ConstructionKitService => ScriptContext.ConstructionKitService;

        /// <summary>
        /// Business Service, der im Handling mit Währungen wirkt.
        /// </summary>
        /// <seealso cref="ICurrencyService"/>
        protected ICurrencyService CurrencyService => ScriptContext.CurrencyService;
    }
}

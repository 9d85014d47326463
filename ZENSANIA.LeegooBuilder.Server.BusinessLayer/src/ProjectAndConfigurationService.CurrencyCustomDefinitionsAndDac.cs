/*
 * Serves as a facade that takes CRM gateway, currency, custom definition, localisation, custom
 * table, custom tool, locking, dictionary and document generation requests and hands each one to a
 * dedicated service object held by this class. Most public methods pass their arguments through
 * unchanged and return the service's result as is, so behaviour on null, empty or invalid input is
 * decided by those services. A few calls add context first: locking calls attach the logged-in
 * user ID, or Guid.Empty when there is none, and a "processId|hostName" string;
 * ExecuteCustomSqlQuery adds IdentityService; document generation adds CurrentProposal.
 * CustomToolsService is built on first use and reused afterwards.
 * LoadIndexFragmentationInformations is the only method that computes its own result, turning
 * maintenance fragmentation figures into maintenance advice.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Reflection.Emit;
using System.Threading.Tasks;
using ZENSANIA.DataTransfer.DTO.Common;
// using ZENSANIA.DataTransfer.DTO.Common.ExecutionResult;
// using ZENSANIA.LeegooBuilder.Attributes;
// using ZENSANIA.LeegooBuilder.BusinessLayer;
// using ZENSANIA.LeegooBuilder.BusinessLayer.Validator;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
// using ZENSANIA.LeegooBuilder.Common.CommonTypes.Communication;
// using ZENSANIA.LeegooBuilder.Common.CommonTypes.CustomPersistence.Entities;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions;
// using ZENSANIA.LeegooBuilder.Common.CommonTypes.FileRights;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
// using ZENSANIA.LeegooBuilder.Common.CommonTypes.Math;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.MaintenanceServiceClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
// using ZENSANIA.LeegooBuilder.Common.CommonTypes.UserManagement;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomLocalisation;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Licensing.Interfaces;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Licensing.QuotaTracking;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Licensing.Quotas;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Math;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.PriceList.Search;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.SelectionForPriceDeterminiation;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.WebService;
// using ZENSANIA.LeegooBuilder.Common.PriceDetermination;
using ZENSANIA.LeegooBuilder.Common.Security.Definitions;
// using ZENSANIA.LeegooBuilder.Common.Security.SecurityTokens;
// using ZENSANIA.LeegooBuilder.Common.SourceVersioningClasses;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Claims;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.CrmGateway;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.CustomLocalisation;
// using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Dispatcher;
// using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Tracing;
// using ZENSANIA.LeegooBuilder.Server.Core.Enterprise.Interfaces;
// using ZENSANIA.LeegooBuilder.Server.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.FileRights;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Generated.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global.Settings.System;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global.Settings.User;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ProjectInfo;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Queries;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Queries.ViewInfoDefinitions;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Rules;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CredentialVault;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomTables;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.WorkingData;
// using ZENSANIA.LeegooBuilder.Server.DataTransferObjects.Licensing;
// using ZENSANIA.LeegooBuilder.Server.DataTransferObjects.Licensing.Quotas;
using Microsoft.Data.SqlClient;
using Mc = ZENSANIA.LeegooBuilder.Common.CommonTypes.MaintenanceServiceClasses;
// using ZENSANIA.LeegooBuilder.BusinessLayer.Validator.ConfigurationValidations;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.CustomTools;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.CustomTools;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.DocumentGenerator;
// using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses.NodeHandlerInterface;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.HelperClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ClosedXML.Excel;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Datatypes;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.ModifierDefinition;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.TranslationObjectDefinition;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Containers;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.HelperClasses.TableCommentHandler;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Queries.InfoDefinitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient;
// using ZENSANIA.LeegooBuilder.Server.Services;
using ZENSANIA.SqlDataStructureHelper;
using ZENSANIA.SqlServerAndDatabaseHelper;
using ZENSANIA.SqlServerAndDatabaseHelper.SqlClient;
using Z.EntityFramework.Extensions;
// using ZENSANIA.LeegooBuilder.Common.Helpers.PrettyPrint;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence;
// using ZENSANIA.LeegooBuilder.Server.Update;
using ZENSANIA.LeegooBuilder.Server.Security.TokenService;
// using ZENSANIA.LeegooBuilder.Server.BusinessLayer.CustomPersistence;
// using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.OperationResult.Detail;
// using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.OperationResult.ProposalGeneration;
// using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.OperationResult.ServiceFacade;
// using ZENSANIA.LeegooBuilder.Common.CommonTypes.GlobalConstants;
// using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers.FileRightCheck;
// using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers.PrettyPrint;
// using ZENSANIA.LeegooBuilder.Common.CommonTypes.MaintenanceServiceClasses.CustomWorkflow;
// using ZENSANIA.LeegooBuilder.Common.CommonTypes.MaintenanceServiceClasses.Partners;
// using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses.ProjectAndConfigurationService;
// using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses.ProjectAndConfigurationService.Preferences;
// using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses.ProjectAndConfigurationService.SystemSetting;
// using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses.ProjectAndConfigurationService.System;
// using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses.ProjectAndConfigurationService.UserSetting;
// using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses.Queries.Preferences;
// using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses.System.GeneratePdf;
// using ZENSANIA.LeegooBuilder.Common.CommonTypes.SourceVersioningClasses.Git;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Apl;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Apl.ProjectAndConfigurationService;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Configuration.ConfigurationProvider;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway.Outlook;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Licensing;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Licensing.Interfaces.Quotas;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Licensing.Quotas;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Licensing.Quotas.TrackerResult;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.ModifierDefinition.ModifierDefinitionInfo;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.PriceDetermination;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.References.ElementRangesHelper;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.References.ReferenceObjectsInfos;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.SelectionForPriceDeterminiation.Historical;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Taxes;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Unsorted;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.WebService.WorkAreaTypes;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.WebService.WorkAreaTypes.Queries;
// using ZENSANIA.LeegooBuilder.Common.Interfaces;
// using ZENSANIA.LeegooBuilder.Common.Security.SecurityTokens.Impersonation;
// using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Numbering;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Defaults;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Generated.Interfaces.Collections.ElementsInterface;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.HelperClasses.FileRightCheck;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Interfaces;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Queries.Layouts;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.Licensing;
using Microsoft.IdentityModel.Tokens;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer
{
    /// <summary>
    /// Core Service Interface as Business Layer entry point
    /// </summary>
    public partial class ProjectAndConfigurationService : ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck.ServiceBase, ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces.IProjectAndConfigurationService, ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces.ISecureHostableService, ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces.IHostableService, System.IDisposable
    {
        #region PRIVATE SECTION

        #endregion PRIVATE SECTION

        #region PUBLIC SECTION


        #region CrmGateway

        /// <summary>
        /// Passes both arguments straight to CrmGatewayService; when assignedDataItems is omitted,
        /// null is forwarded as is, so the service decides what an absent item list means.
        /// </summary>
        public ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses.ImportCrmDataResultParameters ImportCrmData(ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses.ImportCrmDataParameters importCrmDataParameters, System.Collections.Generic.IEnumerable<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway.CrmGatewayAssignedDataItem> assignedDataItems = null)
        {
            // The ImportCrmDataResultParameters object comes back from the gateway service without
            // being checked or changed here.
            return CrmGatewayService.ImportCrmData(importCrmDataParameters, assignedDataItems);
        }

        /// <summary>
        /// The public name ExportCrmData maps onto the gateway's ExportData method, so a search for
        /// the service side must use the shorter name.
        /// </summary>
        public ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses.ExportCrmDataResultParameters ExportCrmData(ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses.ExportCrmDataParameters inputParameters)
        {
            // The inputParameters object is handed over by reference, unchanged.
            return CrmGatewayService.ExportData(inputParameters);
        }

        /// <summary>
        /// Mirrors ImportCrmData, including the optional assignedDataItems list that defaults to
        /// null, but calls the gateway's TestImportData instead.
        /// </summary>
        public ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses.TestImportCrmDataResultParameters TestImportCrmData(ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses.TestImportCrmDataParameters testImportCrmDataParameters, System.Collections.Generic.IEnumerable<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway.CrmGatewayAssignedDataItem> assignedDataItems = null)
        {
            // The test result type is distinct from the import result type, so callers cannot
            // reuse ImportCrmData result handling here.
            return CrmGatewayService.TestImportData(testImportCrmDataParameters, assignedDataItems);
        }

        /// <summary>
        /// Word order differs from TestImportCrmData (TestCrmExportData, not TestExportCrmData);
        /// the call goes to the gateway's TestExportData.
        /// </summary>
        public ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses.TestExportCrmDataResultParameters TestCrmExportData(ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses.TestExportCrmDataParameters inputParameters)
        {
            return CrmGatewayService.TestExportData(inputParameters);
        }

        /// <summary>
        /// Takes no input, so the list of assembly file names depends entirely on how the gateway
        /// service finds them.
        /// </summary>
        public ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses.GetPossibleCrmGatewayClientAssemblyFileNamesReturnParameter GetPossibleCrmGatewayClientAssemblyFileNames()
        {
            return CrmGatewayService.GetPossibleCrmGatewayClientAssemblyFileNames();
        }

        /// <summary>
        /// Both out values are nullable Guids set by the gateway service; a caller must allow for
        /// either one to have no value after the call.
        /// </summary>
        public void GetCrmRelatedProjectAndProposal(string startId, out System.Guid? relatedProjectId, out System.Guid? relatedProposalId)
        {
            // The out arguments are passed straight through, so whatever the service assigns
            // reaches the caller unchanged.
            CrmGatewayService.GetCrmRelatedProjectAndProposal(startId, out relatedProjectId, out relatedProposalId);
        }

        /// <summary>
        /// Returns the gateway's answer directly; this method does nothing extra when no CRM system
        /// is in use.
        /// </summary>
        public ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway.CrmSystem CrmGetFirstUsedCrmSystem()
        {
            return CrmGatewayService.GetFirstUsedCrmSystem();
        }
        #endregion CrmGateway

        #region Currency


        /// <summary>
        /// Read-only accessor over the currencyService field. Unlike CustomToolsService it never
        /// creates the service on demand, so the field must be set before any currency method here
        /// is called.
        /// </summary>
        public ZENSANIA.LeegooBuilder.Business.Contracts.Services.ICurrencyService CurrencyService
        {
            get
            {
                return currencyService;
            }
        }

        /// <summary>
        /// Gets about all given ranges some status info against the asked timespan.
        /// </summary>
        /// <returns>The period of validity list.</returns>
        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.ExchangeRates GetPeriodOfValidityList()
        {
            // Goes through the CurrencyService property rather than the field, so every currency
            // call in this region shares one access point.
            return CurrencyService.GetPeriodOfValidityList();
        }

        /// <summary>
        /// Returns all currency rates implictly, if dateFrom and dateTo less or equals min iff max or invalid, otherwise all the others
        /// </summary>
        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.ExchangeRates GetExchangeRates(string sourceCurrency, System.DateTime? dateFrom, System.DateTime? dateTo)
        {
            // Null dateFrom or dateTo values are forwarded unchanged; how open-ended ranges are
            // resolved is up to the currency service.
            return CurrencyService.GetExchangeRates(sourceCurrency, dateFrom, dateTo);
        }

        /// <summary>
        /// Creates new currency range
        /// </summary>
        /// <param name="sourceCurrency">The current source currency of the range</param>
        /// <returns>The new range of the item</returns>
        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.ExchangeRateItem NewExchangeRateRange(string sourceCurrency)
        {
            // The source currency code is passed verbatim; the returned ExchangeRateItem is built
            // by the currency service, not here.
            return CurrencyService.NewExchangeRateRange(sourceCurrency);
        }

        /// <summary>
        /// Saves exchange rate range in repository
        /// </summary>
        /// <param name="ranges">Ranges to be saved in repository</param>
        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreErrorInfo SaveExchangeRateRange(System.Collections.Generic.IList<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.ExchangeRateItem> ranges)
        {
            // The whole list is saved in one call, and the CoreErrorInfo from the currency service
            // is the only outcome the caller sees.
            return CurrencyService.SaveExchangeRateRange(ranges);
        }

        /// <summary>
        /// Returns a nullable double; a null from the currency service reaches the caller as null,
        /// so callers must handle it and not assume that a rate exists.
        /// </summary>
        public double? GetExchangeRateValue(string sourceCurrency, string targetCurrency, System.DateTime? referenceDate)
        {
            // A null referenceDate is forwarded as is, with no default date filled in at this
            // level.
            return CurrencyService.GetExchangeRateValue(sourceCurrency, targetCurrency, referenceDate);
        }

        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreErrorInfo AddCopyRangeAll(string mode)
        {
            // The mode string is sent verbatim; which values are accepted is decided entirely by
            // CurrencyService.AddCopyRangeAll.
            return CurrencyService.AddCopyRangeAll(mode);
        }

        public ZENSANIA.DataTransfer.DTO.Common.OperationResult ImportExchangeRates(ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses.ImportExchangeRatesArgs args)
        {
            // Unlike the other currency calls, this one reports its outcome as an OperationResult
            // rather than a CoreErrorInfo.
            return CurrencyService.ImportExchangeRates(args);
        }

        #endregion Currency
        #region Custom Definitions

        /// <summary>
        /// Read-only accessor over _customDefinitionsService; like CurrencyService it does not
        /// create the service on demand, so the field must be set before use.
        /// </summary>
        public ZENSANIA.LeegooBuilder.Business.Contracts.Services.ICustomDefinitionsService CustomDefinitionsService
        {
            get
            {
                return _customDefinitionsService;
            }
        }


        /// <summary>
        /// updateTableTypeInCache defaults to false and is passed through, so the service's cache
        /// is refreshed only when a caller asks for it.
        /// </summary>
        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions.CustomDefinitionInfos GetCustomDefinitionsInfos(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CustomDefinitionTableType tableType, bool updateTableTypeInCache = false)
        {
            // The table type selects which set of custom definitions the service returns.
            return CustomDefinitionsService.GetCustomDefinitionsInfos(tableType, updateTableTypeInCache);
        }

        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions.BaseCustomDefinitionInfo NewCustomDefinitionsInfos(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CustomDefinitionTableType tableType)
        {
            // Creates a blank definition for the given table type; nothing is saved until
            // SaveCustomDefinitionsInfos is called with it.
            return CustomDefinitionsService.NewCustomDefinitionsInfos(tableType);
        }

        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreErrorInfo SaveCustomDefinitionsInfos(System.Collections.Generic.IList<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions.BaseCustomDefinitionInfo> items)
        {
            // Calls the Save overload that takes a list; SaveCustomDefinitionValueInfos below
            // calls a different Save overload, and C# overload resolution picks between them by
            // argument type.
            return CustomDefinitionsService.Save(items);
        }

        public bool CustomDefinitionValueExists(System.Guid id, ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CustomDefinitionTableType tableType)
        {
            // Both the id and the table type are needed, because the same Guid is looked up within
            // the table chosen by tableType.
            return CustomDefinitionsService.CustomDefinitionValueExists(id, tableType);
        }

        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions.CustomDefinitionValueInfos GetCustomDefinitionValuesInfos(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CustomDefinitionTableType tableType, System.Guid id, string language)
        {
            // The language string is forwarded verbatim, so any language fallback happens inside
            // the custom definitions service.
            return CustomDefinitionsService.GetCustomDefinitionValuesInfos(tableType, id, language);
        }

        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreErrorInfo SaveCustomDefinitionValueInfos(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions.BaseCustomDefinitionValueInfo item)
        {
            // Here a single BaseCustomDefinitionValueInfo selects the single-item Save overload,
            // not the list overload used for definitions.
            return CustomDefinitionsService.Save(item);
        }

        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions.IComponentCustomValues GetComponentCustomValues(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.ConfigurationItem configurationItem)
        {
            // The configuration item is handed over by reference; the custom values are resolved
            // by the custom definitions service.
            return CustomDefinitionsService.GetComponentCustomValues(configurationItem);
        }

        public bool CustomDefinitionExists(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CustomDefinitionTableType tableType)
        {
            // Returns the service's yes/no answer for the whole table type, with no id involved.
            return CustomDefinitionsService.CustomDefinitionExists(tableType);
        }

        #endregion Custom Definitions
        #region CustomLocalisation


        /// <summary>
        /// Get all Loclisations
        /// </summary>
        public ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomLocalisation.CustomLocalisationInfos GetAllLocalisations(string language)
        {
            // Reads the _customLocalisationService field directly, since this region has no
            // accessor property.
            return _customLocalisationService.GetAllLocalisations(language);
        }

        /// <summary>
        /// Get all Plugin Localisations
        /// </summary>
        public ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomLocalisation.CustomLocalisationInfos GetPluginLocalisations(string language)
        {
            // Same shape as GetAllLocalisations, but returns plugin localisations only.
            return _customLocalisationService.GetPluginLocalisations(language);
        }

        /// <summary>
        /// Get all Plugin Localisation Prefixes
        /// </summary>
        public System.Threading.Tasks.Task<System.Collections.Generic.List<string>> GetPluginLocalisationPrefixes()
        {
            // The Task is returned without being awaited; if the service throws before it returns
            // a Task, the exception leaves this call at once instead of surfacing when the caller
            // awaits.
            return _customLocalisationService.GetPluginLocalisationPrefixes();
        }

        /// <summary>
        /// Get all Localisations for TermId
        /// </summary>
        public ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomLocalisation.CustomLocalisationInfos GetLocalisation(string termId)
        {
            // Looks up every localisation for one term ID, so no language argument is taken.
            return _customLocalisationService.GetLocalisation(termId);
        }

        /// <summary>
        /// Set Localisation for TermId
        /// </summary>
        public ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomLocalisation.CustomLocalisationInfos SetLocalisation(ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomLocalisation.CustomLocalisationInfo customLocalisationInfo)
        {
            // The result is a full CustomLocalisationInfos collection rather than a single entry,
            // so callers get the term's state after the change.
            return _customLocalisationService.SetLocalisation(customLocalisationInfo);
        }

        public ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomLocalisation.CustomLocalisationInfos SetPluginLocalisation(ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomLocalisation.CustomLocalisationInfo info)
        {
            // Plugin counterpart of SetLocalisation; the info object is forwarded unchanged.
            return _customLocalisationService.SetPluginLocalisation(info);
        }

        /// <summary>
        /// Delete Localisations for TermId with Prefix
        /// </summary>
        public System.Threading.Tasks.Task<ZENSANIA.DataTransfer.DTO.Common.Result> DeletePluginLocalisations(ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses.DeletePluginLocalisationArgs args)
        {
            // Returns the service's Task directly; deletion completes only when that Task does, so
            // callers must await it before relying on the result.
            return _customLocalisationService.DeletePluginLocalisations(args);
        }

        /// <summary>
        /// Delete Localisations for TermId with Prefix
        /// </summary>
        public System.Threading.Tasks.Task<ZENSANIA.DataTransfer.DTO.Common.Result> DeletePluginLocalisationTerm(ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomLocalisation.CustomLocalisationInfo customLocalisationInfo)
        {
            // Removes a single plugin term identified by the passed info, unlike
            // DeletePluginLocalisations, which takes an args object.
            return _customLocalisationService.DeletePluginLocalisationTerm(customLocalisationInfo);
        }

        /// <summary>
        /// Import Localisation from File
        /// </summary>
        public System.Threading.Tasks.Task<ZENSANIA.DataTransfer.DTO.Common.Result> ImportPluginLocalisations(ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses.ImportPluginLocaltisationsArgs arg)
        {
            // Task-based like the other plugin calls; a failure is reported through the returned
            // Result once the Task completes, as far as the service does so.
            return _customLocalisationService.ImportPluginLocalisations(arg);
        }

        /// <summary>
        /// Export Localisation to File
        /// </summary>
        public System.Threading.Tasks.Task<ZENSANIA.DataTransfer.DTO.Common.Result<string>> ExportPluginLocaltisations(ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses.ExportPluginLocaltisationsArgs arg)
        {
            // The Result carries a string payload, produced by the service; this method does not
            // touch it.
            return _customLocalisationService.ExportPluginLocaltisations(arg);
        }

        #endregion CustomLocalisation
        #region CustomTable


        /// <summary>
        /// The filter string is forwarded verbatim; how it matches table names is up to
        /// CustomTablesService.
        /// </summary>
        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomTables.Tables GetCustomTables(string filter)
        {
            return CustomTablesService.GetCustomTables(filter);
        }

        /// <summary>
        /// Returns the columns of the named table as the service reports them.
        /// </summary>
        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomTables.Columns GetCustomTableColumns(string tableName)
        {
            return CustomTablesService.GetCustomTableColumns(tableName);
        }

        /// <summary>
        /// Index list for the named table, read through CustomTablesService.
        /// </summary>
        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomTables.Indexes GetCustomTableIndexes(string tableName)
        {
            return CustomTablesService.GetCustomTableIndexes(tableName);
        }

        /// <summary>
        /// The out DataTable is assigned by the service; callers should check the returned
        /// CoreErrorInfo before trusting its contents.
        /// </summary>
        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreErrorInfo ExecuteCustomTableQuery(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomTables.TableQuery query, out System.Data.DataTable dataTable)
        {
            return CustomTablesService.ExecuteCustomTableQuery(query, out dataTable);
        }

        /// <summary>
        /// When purgeTableBeforeSave is true the service is told to clear the table first, so
        /// existing rows may be replaced rather than added to.
        /// </summary>
        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreErrorInfo SaveCustomTableResultData(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomTables.ResultData data, bool purgeTableBeforeSave)
        {
            return CustomTablesService.SaveCustomTableResultData(data, purgeTableBeforeSave);
        }

        /// <summary>
        /// Saves the table design, as opposed to SaveCustomTableResultData, which saves row data.
        /// </summary>
        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreErrorInfo SaveCustomTableDesign(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomTables.Table table)
        {
            return CustomTablesService.SaveCustomTableDesign(table);
        }

        /// <summary>
        /// All names go to the service in one call, and only a single CoreErrorInfo comes back for
        /// the whole list.
        /// </summary>
        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreErrorInfo DeleteCustomTables(System.Collections.Generic.IList<string> tableNames)
        {
            return CustomTablesService.DeleteCustomTables(tableNames);
        }

        /// <summary>
        /// The only custom table call that adds IdentityService, handing the current identity to
        /// the service alongside the query and the clientCommunication flag.
        /// </summary>
        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreErrorInfo ExecuteCustomSqlQuery(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomTables.SqlQuery query, out System.Data.DataTable dataTable, bool clientCommunication)
        {
            // The out DataTable is filled by the service; the returned CoreErrorInfo tells whether
            // it holds usable data.
            return CustomTablesService.ExecuteCustomSqlQuery(query, out dataTable, clientCommunication, IdentityService);
        }

        /// <summary>
        /// Returns the SQL text the service builds for a query without running it.
        /// </summary>
        public string GetTableQuerySql(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomTables.TableQuery query)
        {
            return CustomTablesService.GetTableQuerySql(query);
        }

        /// <summary>
        /// Rights for one table, keyed by its ID, wrapped in a Result.
        /// </summary>
        public ZENSANIA.DataTransfer.DTO.Common.Result<ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.CustomTableRightInfos> GetCustomTableRights(System.Guid customTableID)
        {
            return CustomTablesService.GetCustomTableRights(customTableID);
        }

        /// <summary>
        /// Same result type as GetCustomTableRights, but keyed by a user ID instead of a table ID.
        /// </summary>
        public ZENSANIA.DataTransfer.DTO.Common.Result<ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.CustomTableRightInfos> GetCustomTableRightsForUser(System.Guid userId)
        {
            return CustomTablesService.GetCustomTableRightsForUser(userId);
        }

        /// <summary>
        /// customTableIdForEntriesToRemove defaults to null and is passed through; which entries
        /// are removed when it is set is decided by the service.
        /// </summary>
        public ZENSANIA.DataTransfer.DTO.Common.Result SaveCustomTableRights(ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.CustomTableRightInfos customTableRightInfos, System.Guid? customTableIdForEntriesToRemove = null)
        {
            return CustomTablesService.SaveCustomTableRights(customTableRightInfos, customTableIdForEntriesToRemove);
        }

        /// <summary>
        /// The public name LoadCustomTables maps onto the service's LoadCustomTableList.
        /// </summary>
        public ZENSANIA.DataTransfer.DTO.Common.Result<ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.CustomTableInfos> LoadCustomTables()
        {
            return CustomTablesService.LoadCustomTableList();
        }

        /// <summary>
        /// Maps onto the service's CreateCustomTableInList; setIsDynamicEntityRelevant is forwarded
        /// unchanged.
        /// </summary>
        public ZENSANIA.DataTransfer.DTO.Common.Result<ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.CustomTableInfo> CreateCustomTable(string tableName, bool setIsDynamicEntityRelevant)
        {
            return CustomTablesService.CreateCustomTableInList(tableName, setIsDynamicEntityRelevant);
        }

        /// <summary>
        /// Saves the info record of one table, wrapped in a plain Result.
        /// </summary>
        public ZENSANIA.DataTransfer.DTO.Common.Result SaveCustomTableInfo(ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.CustomTableInfo customTableInfo)
        {
            return CustomTablesService.SaveCustomTableInfo(customTableInfo);
        }

        /// <summary>
        /// Filter string passed as is; the result lists tables with their custom infos.
        /// </summary>
        public ZENSANIA.DataTransfer.DTO.Common.Result<ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.TablesWithCustomInfos> GetTablesWithCustomInfos(string filter)
        {
            return CustomTablesService.GetTablesWithCustomInfos(filter);
        }


        #endregion CustomTable
        #region CustomTools

        /// <summary>
        /// Lazily creates the custom tools service on first read and reuses it afterwards.
        /// </summary>
        public ZENSANIA.LeegooBuilder.Server.BusinessLayer.CustomTools.CustomToolsService CustomToolsService
        {
            get
            {
                // The six dependencies are read when the service is first built; the instance
                // keeps those references, so later changes to the class's fields are not seen by
                // it.
                if (_customToolsService == null)
                    _customToolsService = new CustomToolsService(ServerValidator, _sysCodesService, LBUsersService, CachingService, IdentityService, _checksumValidator);
                // Returns the cached instance on every later read.
                return _customToolsService;
            }
        }
        /// <summary>
        /// forceReload defaults to false and is forwarded, so callers request a fresh load only on
        /// purpose.
        /// </summary>
        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.TreeStructure<ZENSANIA.LeegooBuilder.Common.CommonTypes.CustomTools.CustomToolInfo> GetCustomToolInfos(bool forceReload = false) => CustomToolsService.GetCustomToolInfos(forceReload);

        /// <summary>
        /// Creates a tool under the given parent with the chosen program, tool type and
        /// description.
        /// </summary>
        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.TreeStructureItem<ZENSANIA.LeegooBuilder.Common.CommonTypes.CustomTools.CustomToolInfo> CreateCustomTool(System.Guid parentCustomToolId, ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.ProgramId programId, ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.ToolType tooltype, string description)
        {
            // The fifth argument is always true here, so callers of this method cannot choose its
            // value.
            return CustomToolsService.CreateCustomToolInfo(parentCustomToolId, programId, tooltype, description, true);
        }

        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreErrorInfo DeleteCustomTool(System.Guid customToolId)
        {
            // Deletion by ID; the outcome is the service's CoreErrorInfo.
            return CustomToolsService.DeleteCustomTool(customToolId);
        }

        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreErrorInfo SaveCustomTool(ZENSANIA.LeegooBuilder.Common.CommonTypes.CustomTools.CustomToolInfo customToolInfo)
        {
            // Saves the passed info object; validation, if any, happens in the tools service.
            return CustomToolsService.SaveCustomTool(customToolInfo);
        }

        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.CustomToolsDictionary GetCustomToolDictionary(System.Guid customToolId)
        {
            // Dictionary for one tool, selected by its ID, in contrast to GetCustomToolsDictionary
            // below.
            return CustomToolsService.GetCustomToolDictionary(customToolId);
        }

        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomToolRights GetCustomToolRights()
        {
            // Public name GetCustomToolRights maps onto the service's GetToolRights.
            return CustomToolsService.GetToolRights();
        }

        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.CustomToolsDictionary GetCustomToolsDictionary()
        {
            // Takes no ID and maps onto GetDictionary, returning the dictionary not tied to one
            // tool.
            return CustomToolsService.GetDictionary();
        }
        /// <summary>
        /// Returns nothing, so callers learn of failures only through exceptions thrown by the
        /// service.
        /// </summary>
        public void UpdateCustomTools(System.Collections.Generic.List<ZENSANIA.LeegooBuilder.Common.CommonTypes.CustomTools.CustomToolInfo> customToolInfos)
        {
            // The list is passed by reference and is not copied here.
            CustomToolsService.UpdateCustomTools(customToolInfos);
        }

        #endregion CustomTools
        #region DAC
        // declared in another part: private ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces.IMaintenanceService MaintenanceService { get; }

        // declared in another part: private int ProcessId { get; }

        // declared in another part: private string HostName { get; }

        public System.Guid GetNewGuid()
        {
            // Single new Guid from the DAC service instance.
            return _dacService.GetNewGuid();
        }

        public System.Collections.Generic.IList<System.Guid> GetNewGuids(int number)
        {
            // number is passed through unchecked; how zero or negative counts are treated is up to
            // the DAC service.
            return _dacService.GetNewGuids(number);
        }

        /// <summary>
        /// Releases a lock for the current user; forceUnlock changes which locking string is sent.
        /// </summary>
        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreErrorInfo UnlockSection(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.LockSectionType lockSectionType, System.Guid lockDataID, bool forceUnlock)
        {
            // Calls the static DACService method; a missing LoginUserID becomes Guid.Empty, and
            // forceUnlock true sends null instead of the "processId|hostName" string.
            return ZENSANIA.LeegooBuilder.Server.BusinessLayer.DAC.DACService.UnlockSection(IdentityService, lockSectionType, lockDataID, IdentityService.LoginUserID ?? System.Guid.Empty, forceUnlock ? null : AdditionalLockingInformation);
        }

        /// <summary>
        /// Status check on a lock for the given section type and data ID.
        /// </summary>
        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreErrorInfo IsLockSection(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.LockSectionType lockSectionType, System.Guid lockDataID)
        {
            // Uses the DAC service instance and sends the process/host string but no user ID,
            // unlike LockSection and UnlockSection.
            return _dacService.IsLockSection(lockSectionType, lockDataID, AdditionalLockingInformation);
        }

        /// <summary>
        /// validates whether the lock exists and lockDateID is not the same as on the client
        /// </summary>
        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreErrorInfo LockSection(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.LockSectionType lockSectionType, System.Guid lockDataID)
        {
            // Sends the process/host string, the user ID (Guid.Empty when nobody is logged in) and
            // the IgnoreLockForSameUserOnDifferentHost flag, which is read from the system
            // settings on every call.
            return ZENSANIA.LeegooBuilder.Server.BusinessLayer.DAC.DACService.LockSection(IdentityService, lockSectionType, lockDataID, AdditionalLockingInformation, IdentityService.LoginUserID ?? System.Guid.Empty,
                IgnoreLockForSameUserOnDifferentHost);
        }

        /// <summary>
        /// force defaults to false; both the force flag and the process/host string reach the
        /// static DACService method.
        /// </summary>
        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreErrorInfo DeleteLockSectionEntry(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.LockSectionType lockSectionType, System.Guid lockDataID, bool force = false)
        {
            // As in LockSection, a missing LoginUserID is replaced by Guid.Empty.
            return ZENSANIA.LeegooBuilder.Server.BusinessLayer.DAC.DACService.DeleteLockSectionEntry(IdentityService, lockSectionType, lockDataID, AdditionalLockingInformation, IdentityService.LoginUserID ?? System.Guid.Empty, force);
        }

        /// <summary>
        /// Returns the ID of the user holding the lock, or null when the service finds none.
        /// </summary>
        public System.Guid? LockSectionUser(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.LockSectionType lockSectionType, System.Guid lockDataID)
        {
            // Passes null where IsLockSection passes the process/host string, so this lookup is
            // not narrowed to the current process and host.
            return _dacService.LockSectionUser(lockSectionType, lockDataID, null);
        }

        /// <summary>
        /// The out values are set by the service; processId is nullable, so callers must allow for
        /// a lock with no recorded process.
        /// </summary>
        public bool GetLockSectionDetails(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.LockSectionType lockSectionType, System.Guid lockDataId, out int? processId, out string hostName)
        {
            // The bool result is the service's answer, and the out values should only be used in
            // line with it.
            return _dacService.GetLockSectionDetails(lockSectionType, lockDataId, out processId, out hostName);
        }

        /// <summary>
        /// The dictionary maps Guid to Guid for every lock of the given section type, as loaded by
        /// the static DACService method.
        /// </summary>
        public System.Collections.Generic.Dictionary<System.Guid, System.Guid> LoadLocksBySectionType(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.LockSectionType lockSectionType)
        {
            // Passes IdentityService so the static method works under the current identity.
            return ZENSANIA.LeegooBuilder.Server.BusinessLayer.DAC.DACService.LoadLocksBySectionType(IdentityService, lockSectionType);
        }

        /// <summary>
        /// Both version strings come back through out parameters set by the DAC service.
        /// </summary>
        public void GetHighestUsedVersion(out string currentVersion, out string minimalVersion)
        {
            // The out arguments are forwarded directly to the DAC service.
            _dacService.GetHighestUsedVersion(out currentVersion, out minimalVersion);
        }

        /// <summary>
        /// Both strings are forwarded as is; no format check happens here.
        /// </summary>
        public void SetHighestUsedVersion(string currentVersion, string minimalVersion)
        {
            _dacService.SetHighestUsedVersion(currentVersion, minimalVersion);
        }

        /// <summary>
        /// Imports the language table from the file directory through the DAC service.
        /// </summary>
        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreErrorInfo ImportLanguageTableFromFileDirectory()
        {
            return _dacService.ImportLanguageTableFromFileDirectory();
        }

        /// <summary>
        /// Alternative import source to ImportLanguageTableFromFileDirectory, using the same result
        /// type.
        /// </summary>
        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreErrorInfo ImportLanguageTableFromEsp()
        {
            return _dacService.ImportLanguageTableFromEsp();
        }

        /// <summary>
        /// Returns the DAC service's encrypted connection string without further processing.
        /// </summary>
        public string GetEncryptedConnectionString()
        {
            return _dacService.GetEncryptedConnectionString();
        }

        /// <summary>
        /// Builds the locking string from the process ID and host name; for ProcessId 4711 and
        /// HostName "SRV01" the result is "4711|SRV01". It is rebuilt on every read.
        /// </summary>
        private string AdditionalLockingInformation
        {
            get
            {
                return $"{ProcessId}|{HostName}";
            }
        }

        /// <summary>
        /// True only when the setting value equals exactly "1"; "0", "true", " 1", an empty string
        /// or null all give false. The setting is read on every access.
        /// </summary>
        private bool IgnoreLockForSameUserOnDifferentHost
        {
            get { return GetSysSettingsParameterValue(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global.SysSettingsParameter.IgnoreLockForSameUserOnDifferentHost) == "1"; }
        }

        /// <summary>
        /// Static DACService call with no identity passed.
        /// </summary>
        public System.Collections.Generic.IEnumerable<ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.DatabaseTableInfo> LoadDatabaseTableInformations()
        {
            return ZENSANIA.LeegooBuilder.Server.BusinessLayer.DAC.DACService.LoadDatabaseTableInformations();
        }

        /// <summary>
        /// Builds its result from maintenance data instead of forwarding a single call.
        /// </summary>
        public System.Collections.Generic.IEnumerable<ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.IndexFragmentationInfo> LoadIndexFragmentationInformations()
        {
            // Starts from an empty list, so the method returns an empty sequence rather than null
            // when no data comes back.
            System.Collections.Generic.List<ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.IndexFragmentationInfo> fragmentationInfos = new System.Collections.Generic.List<ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.IndexFragmentationInfo>();

            // A default parameters object is passed, and the results arrive through the out
            // variable.
            MaintenanceService.GetIndexFragmentation(new ZENSANIA.LeegooBuilder.Common.CommonTypes.MaintenanceServiceClasses.GetIndexFragmentationParameters(), out ZENSANIA.LeegooBuilder.Common.CommonTypes.MaintenanceServiceClasses.GetIndexFragmentationResults getIndexFragmenationResultsParameter);

            // The null-conditional operators skip the loop when the result object or its list is
            // null, leaving the list empty.
            getIndexFragmenationResultsParameter?.IndexFragmentaton?.ForEach(item =>
            {
                // Copies table, schema, index name and fragmentation value into the info type that
                // is handed back to callers.
                ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.IndexFragmentationInfo fragmentationInfo = new ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.IndexFragmentationInfo()
                {
                    TableName = item.TableName,
                    SchemaName = item.SchemaName,
                    IndexName = item.IndexName,
                    Fragmentation = item.Fragmentation
                };

                // Thresholds are strict: 31 gives "RebuildIndex", 30 or 6 gives "ReorgIndex", and
                // 5 or less leaves Advice at its default.
                if (fragmentationInfo.Fragmentation > 30)
                    fragmentationInfo.Advice = "RebuildIndex";
                else if (fragmentationInfo.Fragmentation > 5)
                    fragmentationInfo.Advice = "ReorgIndex";

                // Every index is added, including those without advice, so the result has one
                // entry per index the maintenance service reported.
                fragmentationInfos.Add(fragmentationInfo);
            });

            // The List is returned as an IEnumerable, so callers can enumerate the result but
            // cannot add to it without a cast.
            return fragmentationInfos;
        }

        /// <summary>
        /// Returns Guid pairs for the given user as reported by the DAC service.
        /// </summary>
        public System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<System.Guid, System.Guid>> CheckCorruptProposals(System.Guid userId)
        {
            // The userId comes from the caller rather than from IdentityService.
            return _dacService.CheckCorruptProposals(userId);
        }

        /// <summary>
        /// Unlike the other lock methods, the caller supplies both additionalData and the user ID
        /// instead of AdditionalLockingInformation and LoginUserID.
        /// </summary>
        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreErrorInfo UnLockAllSectionsForCurrentUser(string additionalData, System.Guid currentUserId)
        {
            // Static DACService call; IdentityService is passed alongside the caller's values.
            return ZENSANIA.LeegooBuilder.Server.BusinessLayer.DAC.DACService.UnLockAllSectionsForCurrentUser(IdentityService, additionalData, currentUserId);
        }

        #endregion DAC
        #region Dictionaries

        /// <summary>
        /// Read-only accessor over the dictionaryService field with no lazy creation, so the field
        /// must be set before any dictionary call.
        /// </summary>
        public ZENSANIA.LeegooBuilder.Business.Contracts.Services.IDictionaryService DictionaryService
        {
            get
            {
                return dictionaryService;
            }
        }

        /// <summary>
        /// Creates new Dictionary entry for class definitions
        /// </summary>
        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.ElementClassDictionaryEntry NewElementClassDictionaryEntry(System.Guid internalClassificationID)
        {
            // The classification ID is forwarded; the entry is built by the dictionary service.
            return DictionaryService.NewElementClassDictionaryEntry(internalClassificationID);
        }

        /// <summary>
        /// Creates new Dictionary entry for attribute definitions
        /// </summary>
        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.AttributeDictionaryEntry NewAttributeDictionaryEntry(System.Guid localAttributeID)
        {
            // Takes a local attribute ID and returns an attribute entry.
            return DictionaryService.NewAttributeDictionaryEntry(localAttributeID);
        }

        /// <summary>
        /// Creates new Dictionary entry for element definitions
        /// </summary>
        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.ElementDictionaryEntry NewElementDictionaryEntry(System.Guid internalElementID)
        {
            // Takes an internal element ID and returns an element entry.
            return DictionaryService.NewElementDictionaryEntry(internalElementID);
        }

        /// <summary>
        /// Creates new Dictionary entry for attribute range value entry
        /// </summary>
        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.AttributeRangeValueDictionaryEntry NewAttributeRangeValueDictionaryEntry(System.Guid attributeRangeValueID)
        {
            // Takes a range value ID and returns a range value entry.
            return DictionaryService.NewAttributeRangeValueDictionaryEntry(attributeRangeValueID);
        }

        /// <summary>
        /// Creates new Dictionary entry for data group entry
        /// </summary>
        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.DataGroupDictionaryEntry NewDataGroupDictionaryEntry(System.Guid dataGroupID)
        {
            // Takes a data group ID and returns a data group entry.
            return DictionaryService.NewDataGroupDictionaryEntry(dataGroupID);
        }
        #endregion Dictionaries
        #region DocumentGeneratorDocument

        /// <summary>
        /// Adds a document to a Proposal or updates it.
        /// If documentInfo.InternalDocumentID is an empty Guid: The DocumentInfo will be added to InternalProposalID.
        /// If documentInfo.InternalDocumentID is not an empty guid: The DocumentInfo will be updated
        /// </summary>
        public System.Guid AddOrUpdateDocument(ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.DocumentInfo documentInfo)
        {
            // Returns the Guid from the document generator service, which identifies the added or
            // updated document.
            return DocumentGeneratorService.AddOrUpdateDocument(documentInfo);
        }

        /// <summary>
        /// Applys all tracked changes of any documents in the proposal.
        /// </summary>
        /// <param name="internalProposalID">Guid of the proposal</param>
        public void ApplyAllTrackedChanges(System.Guid internalProposalID)
        {
            // Returns nothing; only the proposal ID selects which documents are processed.
            DocumentGeneratorService.ApplyAllTrackedChanges(internalProposalID);
        }

        /// <summary>
        /// The bool result from the document generator service is the only sign of success.
        /// </summary>
        public bool DeleteComponentDocument(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.ComponentDocument componentDocument)
        {
            return DocumentGeneratorService.DeleteComponentDocument(componentDocument);
        }

        /// <summary>
        /// Element-document counterpart of DeleteComponentDocument.
        /// </summary>
        public bool DeleteElementDocument(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.ElementDocumentItem elementDocumentItem)
        {
            return DocumentGeneratorService.DeleteElementDocument(elementDocumentItem);
        }

        /// <summary>
        /// Project-document counterpart of DeleteComponentDocument.
        /// </summary>
        public bool DeleteProjectDocument(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.ProjectDocument projectDocument)
        {
            return DocumentGeneratorService.DeleteProjectDocument(projectDocument);
        }

        /// <summary>
        /// Proposal-document counterpart of DeleteComponentDocument.
        /// </summary>
        public bool DeleteProposalDocument(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.ProposalDocument proposalDocument)
        {
            return DocumentGeneratorService.DeleteProposalDocument(proposalDocument);
        }

        /// <summary>
        /// When the result is false, errorMessage carries the service's explanation.
        /// </summary>
        public bool DeleteRepetitionAreaItem(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.TextRepetitionAreaItem textRepetitionAreaItem, out string errorMessage)
        {
            return DocumentGeneratorService.DeleteRepetitionAreaItem(textRepetitionAreaItem, out errorMessage);
        }

        /// <summary>
        /// Same pattern as DeleteRepetitionAreaItem: a bool result plus an out error message.
        /// </summary>
        public bool DeleteTextModuleItem(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.TextModulItemInfo textModulItem, out string errorMessage)
        {
            return DocumentGeneratorService.DeleteTextModuleItem(textModulItem, out errorMessage);
        }

        /// <summary>
        /// Raises the generated-document notification through the document generator service,
        /// passing the control data along.
        /// </summary>
        public void FireOnDocumentGenerated(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.ProposalDocument proposalDocument, ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses.DocumentGeneratorTaskControlData documentGeneratorTaskControlData)
        {
            DocumentGeneratorService.FireOnDocumentGenerated(proposalDocument, documentGeneratorTaskControlData);
        }

        /// <summary>
        /// Generates one document for the current proposal and returns its bytes.
        /// </summary>
        public byte[] GenerateServerDocument(
            ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses.DocumentSetTreeListHelperClass templateSetItem,
            string textModulItemDescription,
            System.Guid textModulItemTextModuleID,
            string firstLanguage,
            string secondLanguage,
            int ofDetailShowDocmentGeneratorMessages,
            string cultureProfile,
            out string errorMessage,
            ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.ConfigurationItem previewConfigItem,
            int documentBinaryStreamType)
        {
            // Inserts CurrentProposal first, passes documentBinaryStreamType before
            // previewConfigItem (the reverse of this method's parameter order) and adds null as
            // the final argument.
            return DocumentGeneratorService.GenerateServerDocument(CurrentProposal, templateSetItem, textModulItemDescription, textModulItemTextModuleID, firstLanguage, secondLanguage, ofDetailShowDocmentGeneratorMessages, cultureProfile, out errorMessage, documentBinaryStreamType, previewConfigItem, null);
        }

        /// <summary>
        /// Generates a whole template set for the current proposal rather than one text module.
        /// </summary>
        public ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses.DocumentGeneratingResultClass GenerateServerSetDocument(
           ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses.DocumentSetTreeListHelperClass templateSetItem,
           string firstLanguage,
           string secondLanguage,
           int ofDetailShowDocmentGeneratorMessages,
           string cultureSetProfile,
           out string errorMessage,
           int documentBinaryStreamType,
           ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses.DocumentGeneratorTaskControlData documentGeneratorTaskControlData)
        {
            // Inserts CurrentProposal first, then string.Empty and null ahead of the task control
            // data.
            return DocumentGeneratorService.GenerateServerSetDocument(CurrentProposal, templateSetItem, firstLanguage, secondLanguage, ofDetailShowDocmentGeneratorMessages, cultureSetProfile, out errorMessage, documentBinaryStreamType, string.Empty, null, documentGeneratorTaskControlData);
        }

        /// <summary>
        /// Gets the template set tree without any parents from parent elements. Only parents from childs remains (for tree structure building).
        /// SetClasses with DocumentTemplateType "Template" are excluded
        /// </summary>
        public System.Collections.Generic.IEnumerable<ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses.DocumentSetTreeListHelperClass> GetAllDGTemplateHeaders(string language)
        {
            // The language string is forwarded; filtering and tree shaping are done by the
            // document generator service.
            return DocumentGeneratorService.GetAllDGTemplateHeaders(language);
        }

        #endregion DocumentGeneratorDocument

        #endregion PUBLIC SECTION
    }
}

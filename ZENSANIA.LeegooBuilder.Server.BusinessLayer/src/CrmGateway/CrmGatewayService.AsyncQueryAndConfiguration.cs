/*
 * Carries CRM values into internal data: each assigned data item links a CRM property to an
 * internal property, and its value is fetched, passed through an optional value converter, written
 * to the internal side, and any touched company or person is queued and saved. Link resolution
 * refreshes every project assignment the resolver ties to a property, recursing through chains of
 * links, and needs Assignment.Project and the default configuration set first. Shared lists
 * collect changed internal items and pending companies and persons until SaveCompanies and
 * SavePersons flush them. Other members load raw CRM data, compile script converters and load or
 * save the configuration.
 */
using Autofac;
using ZENSANIA.DataTransfer;
using ZENSANIA.EntityHelpers;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Global;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.TokenService;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway.ValueConverter;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.CrmGateway.CommonHelper;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Extensions;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Validation;
using ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Queries;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Global;
using Microsoft.Data.SqlClient;
using Microsoft.IdentityModel.Tokens;
using NLog;
using PrismCompatibility;
using ScriptingToolsAndUtilities;
using ScriptingToolsAndUtilities.Models.CompilerMessages;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Security.Claims;
using System.Text;
using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.CrmGateway
{
    public partial class CrmGatewayService : ServiceBase, ICrmGatewayService
    {
        /// <summary>
        /// Builds the index list of an item relative to its parent's value, so the item must have a
        /// parent; a root item has no Parent to read.
        /// </summary>
        private static List<(string index, int fpNum)> ToIndex(TreeStructureItem<CrmGatewayImportDataItem> item)
        {
            return item.Value.GetIndexList(item.Parent.Value);
        }
        /// <summary>
        /// Asks the link resolver, using the current configuration's System and Schema, which link
        /// names belong to this property; every matching assignment of Assignment.Project gets
        /// fresh external and internal items, and the method recurses on each, so links of links
        /// are refreshed depth-first.
        /// </summary>
        private void ResolveIfNeccessessary(string fullyQualifiedPropertyName)
        {
            var result = _crmGatewayLinkResolverService.Resolve(fullyQualifiedPropertyName, CurrentConfiguration.System, CurrentConfiguration.Schema);

            if (result.Resolved)
            {
                var assignements = Assignment.Project.CrmGatewayAssignedLeegooBuilderDataItems.Where(p => result.LinkNames.Contains(p.ExternalItemFullyQualifiedPropertyName)).ToList();

                foreach (var item in assignements)
                {
                    item.ExternalItem = GetCrmProperty(item.ExternalItemFullyQualifiedPropertyName);
                    item.InternalItem = GetInternalProperty(item.InternalItemFullyQualifiedPropertyName);
                    ResolveIfNeccessessary(item.ExternalItemFullyQualifiedPropertyName);
                }
            }
        }

        /// <summary>
        /// Single-item pass that reuses the shared change and save lists: when the CRM has no
        /// property for the item it returns with the item untouched, otherwise it converts the
        /// value and writes it as the public update method below does.
        /// </summary>
        private void ResolveIfNeccessessary(CrmGatewayAssignedDataItem item)
        {
            var import = GetCrmProperty(item.ExternalItemFullyQualifiedPropertyName);
            if (import == null)
            {
                return;
            }

            item.ExternalItem = import;
            var internalItem = GetInternalProperty(item.InternalItemFullyQualifiedPropertyName);
            item.InternalItem = internalItem;

            string compileError = null;

            var valueConverters = CurrentConfiguration?.Settings?.DataValueConverters;
            // No converter is used when the configuration, its settings or a converter with this
            // id is missing; the raw CRM value then passes through unchanged.
            var valueConverter = valueConverters?.FirstOrDefault(x => x.Id.Equals(item.ValueConverterId));
            var customScriptOneToOneValueConverter = valueConverter as CustomScriptOneToOneValueConverter;
            if (customScriptOneToOneValueConverter != null)
            {
                // Custom script converters are compiled each time an item is processed; the text
                // of the first compiler error, if any, is kept.
                var result = CompileCustomScriptOneToOneValueConverter(customScriptOneToOneValueConverter);

                if (result.CompilerMessages.Errors().Messages.Any())
                {
                    compileError = result.CompilerMessages.Errors().Messages.First().MessageText;
                }
            }

            var resultValue = valueConverter != null ? valueConverter.Convert(import.DataValue) : import.DataValue;

            // Null or empty results are skipped entirely, so the internal property keeps its
            // current value and nothing is queued or recorded as a change.
            if (String.IsNullOrEmpty(resultValue) == false)
            {
                // The returned object is the one the value was written into; only persons and
                // companies are queued for saving.
                var assignedObjectsContainedInIndex = SetInternalPropertyValue(item, resultValue);

                if (assignedObjectsContainedInIndex is PersonItem personItem)
                {
                    personItemsToBeSaved.AddIfNotContains(personItem);
                }

                if (assignedObjectsContainedInIndex is CompanyItem companyItem)
                {
                    companyItemsToBeSaved.AddIfNotContains(companyItem);
                }

                if (internalItem != null)
                {
                    changes.Add(internalItem);
                }
            }
        }

        private void SaveCompanies()
        {
            // Distinct with the comparer means two separate instances the comparer sees as equal
            // are saved once, the first in list order winning; clearing afterwards lets the next
            // batch start empty.
            var companies = companyItemsToBeSaved.Distinct(new CompanyItemEqualityComparer()).ToList();
            companies.ForEach(item => _companiesAndPersonsService.SaveCompany(item));

            companyItemsToBeSaved.Clear();
        }

        private void SavePersons()
        {
            // Same pattern as SaveCompanies: persons the comparer treats as equal are saved once,
            // and the queue is emptied afterwards.
            var persons = personItemsToBeSaved.Distinct(new PersonItemEqualityComparer()).ToList();
            persons.ForEach(item => _companiesAndPersonsService.SavePerson(item));

            personItemsToBeSaved.Clear();
        }

        #region Implementation of ICrmGatewayService

        #region Query programmatically

        /// <summary>
        /// Refreshes every item in assignedDataItemsToBeProcessed and resolves their links, then
        /// converts and writes the value of assignedDataItem alone and saves the companies and
        /// persons it touched; the same instance is returned, changed in place.
        /// </summary>
        public async Task<CrmGatewayAssignedDataItem> UpdateAssignedDataItemWithoutQueryConfigurationId(
            CrmGatewayAssignedDataItem assignedDataItem,
            Project project,
            Proposal proposal,
            List<CrmGatewayAssignedDataItem> assignedDataItemsToBeProcessed,
            List<Assignment> assignments,
            bool autoCompleteDataValues)
        {
            // Set before the loop below because link resolution reads Assignment.Project to find
            // assignments.
            Assignment.Project = project;
            Assignment.Proposal = proposal;
            this.assignedDataItemsToBeProcessed = assignedDataItemsToBeProcessed;
            // These locals hide the fields of the same name, so items gathered here are saved at
            // the end of this method and never reach SaveCompanies or SavePersons.
            var companyItemsToBeSaved = new Companies();
            var personItemsToBeSaved = new Persons();

            // Loaded before any link resolution, which reads the configuration's System and
            // Schema.
            _currentConfiguration = ConfigurationsManager.SingleInstance.GetConfiguration(ConfigurationIds.Default);

            var assignments2 = assignments.OrderBy(p => p.Index).ToList();

            List<CrmGatewayLeegooBuilderDataItem> changes = [];

            // Every item is refreshed first so that links between items are resolved before the
            // single value is written.
            foreach (var item in assignedDataItemsToBeProcessed)
            {
                item.ExternalItem = GetCrmProperty(item.ExternalItemFullyQualifiedPropertyName);
                item.InternalItem = GetInternalProperty(item.InternalItemFullyQualifiedPropertyName);
                ResolveIfNeccessessary(item.ExternalItemFullyQualifiedPropertyName);
            }

            TraceFlowLogger.Instance.Log("----UpdateAssignedDataItem------post ResolveLink--------------------------------");
            TraceFlowLogger.Instance.Log(assignedDataItem.AssignmentToString());

            var import = GetCrmProperty(assignedDataItem.ExternalItemFullyQualifiedPropertyName);
            if (import != null)
            {
                assignedDataItem.ExternalItem = import;
                var internalItem = GetInternalProperty(assignedDataItem.InternalItemFullyQualifiedPropertyName);
                assignedDataItem.InternalItem = internalItem;

                string compileError = null;

                var valueConverters = CurrentConfiguration?.Settings?.DataValueConverters;
                var valueConverter = valueConverters?.FirstOrDefault(x => x.Id.Equals(assignedDataItem.ValueConverterId));
                var customScriptOneToOneValueConverter = valueConverter as CustomScriptOneToOneValueConverter;
                if (customScriptOneToOneValueConverter != null)
                {
                    var result = CompileCustomScriptOneToOneValueConverter(customScriptOneToOneValueConverter);

                    if (result.CompilerMessages.Errors().Messages.Any())
                    {
                        compileError = result.CompilerMessages.Errors().Messages.First().MessageText;
                    }
                }

                var resultValue = valueConverter != null ? valueConverter.Convert(import.DataValue) : import.DataValue;

                if (String.IsNullOrEmpty(resultValue) == false)
                {
                    // This overload also receives the project, proposal and full item list, and
                    // reports through internalValue what ended up on the internal side.
                    var assignedObjectsContainedInIndex = SetInternalPropertyValue(assignedDataItem, resultValue, project, proposal, assignedDataItemsToBeProcessed, out var internalValue);

                    // When the write produces no internal value, the internal item's DataValue is
                    // cleared so it does not keep its previous value.
                    if (internalValue == null && internalItem != null)
                    {
                        internalItem.DataValue = null;
                    }

                    if (assignedObjectsContainedInIndex is PersonItem personItem)
                    {
                        personItemsToBeSaved.AddIfNotContains(personItem);
                    }

                    if (assignedObjectsContainedInIndex is CompanyItem companyItem)
                    {
                        companyItemsToBeSaved.AddIfNotContains(companyItem);
                    }

                    if (internalItem != null)
                    {
                        changes.Add(internalItem);
                    }
                }
            }

            // Companies are saved before persons, each once per entry kept in its local list; no
            // equality comparer is applied here.
            companyItemsToBeSaved.ToList().ForEach(item => _companiesAndPersonsService.SaveCompany(item));
            personItemsToBeSaved.ToList().ForEach(item => _companiesAndPersonsService.SavePerson(item));

            return assignedDataItem;
        }

        /// <summary>
        /// Only refreshes one item's external and internal properties and resolves its links,
        /// tracing its state before and after; no value is converted or written, and
        /// Assignment.Project is read as it already stands.
        /// </summary>
        public async Task<CrmGatewayAssignedDataItem> UpdateAssignedDataItemWithoutQueryConfigurationIdOld(CrmGatewayAssignedDataItem item, Project project, Proposal proposal, List<CrmGatewayAssignedDataItem> assignedDataItemsToBeProcessed, List<Assignment> assignments)
        {
            _currentConfiguration = ConfigurationsManager.SingleInstance.GetConfiguration(ConfigurationIds.Default);

            TraceFlowLogger.Instance.Log("-------------------------------------------------------------------------");
            TraceFlowLogger.Instance.Log(DateTime.Now.ToString(CultureInfo.InvariantCulture));
            TraceFlowLogger.Instance.Log("----CrmGatewayService-------UpdateAssignedDataItem-------------------------");
            TraceFlowLogger.Instance.Log(item.AssignmentToString());

            item.ExternalItem = GetCrmProperty(item.ExternalItemFullyQualifiedPropertyName);
            item.InternalItem = GetInternalProperty(item.InternalItemFullyQualifiedPropertyName);

            TraceFlowLogger.Instance.Log("----UpdateAssignedDataItem------pre ResolveLink--------------------------------");
            TraceFlowLogger.Instance.Log(item.AssignmentToString());

            ResolveIfNeccessessary(item.ExternalItemFullyQualifiedPropertyName);

            TraceFlowLogger.Instance.Log("----UpdateAssignedDataItem------post ResolveLink--------------------------------");
            TraceFlowLogger.Instance.Log(item.AssignmentToString());

            return item;
        }

        #endregion

        #region Misc

        /// <summary>
        /// For Dynamics parameters with supplied login properties, those properties replace the
        /// ones on the parameters and each null field is filled from the configured login; other
        /// parameter types pass through as given.
        /// </summary>
        public async Task<List<CrmGatewayImportDataItem>> LoadCrmRawData(DataReaderService.DataReaderServiceParameters crmQueryParameters, CrmLoginProperties loginProperties)
        {
            if (crmQueryParameters is CrmDynamicsDataReaderServiceParameters crmDynamicsDataReaderServiceParameters)
            {
                if (loginProperties != null)
                {
                    // CrmLoginProperties is a reference type, since its properties are set through
                    // a property getter, so the caller's loginProperties object receives the
                    // defaults too.
                    crmDynamicsDataReaderServiceParameters.LoginProperties = loginProperties;
                    // Only null is replaced: an empty Username stays empty, while a null one takes
                    // the configured Username.
                    crmDynamicsDataReaderServiceParameters.LoginProperties.Username = crmDynamicsDataReaderServiceParameters.LoginProperties.Username ?? CurrentConfiguration.Parameters.LoginProperties.Username;
                    crmDynamicsDataReaderServiceParameters.LoginProperties.Email = crmDynamicsDataReaderServiceParameters.LoginProperties.Email ?? CurrentConfiguration.Parameters.LoginProperties.Email;
                    crmDynamicsDataReaderServiceParameters.LoginProperties.DomainName = crmDynamicsDataReaderServiceParameters.LoginProperties.DomainName ?? CurrentConfiguration.Parameters.LoginProperties.DomainName;
                    crmDynamicsDataReaderServiceParameters.LoginProperties.FullName = crmDynamicsDataReaderServiceParameters.LoginProperties.FullName ?? CurrentConfiguration.Parameters.LoginProperties.FullName;
                    crmDynamicsDataReaderServiceParameters.LoginProperties.Password = crmDynamicsDataReaderServiceParameters.LoginProperties.Password ?? CurrentConfiguration.Parameters.LoginProperties.Password;
                    crmDynamicsDataReaderServiceParameters.LoginProperties.Address = crmDynamicsDataReaderServiceParameters.LoginProperties.Address ?? CurrentConfiguration.Parameters.LoginProperties.Address;
                    crmDynamicsDataReaderServiceParameters.LoginProperties.OrganizationName = crmDynamicsDataReaderServiceParameters.LoginProperties.OrganizationName ?? CurrentConfiguration.Parameters.LoginProperties.OrganizationName;
                    crmDynamicsDataReaderServiceParameters.LoginProperties.OrganizationUri = crmDynamicsDataReaderServiceParameters.LoginProperties.OrganizationUri ?? CurrentConfiguration.Parameters.LoginProperties.OrganizationUri;
                }
            }

            // All parameter types end in the same raw loader once login defaults are applied.
            return await LoadCrmRawZData(crmQueryParameters);
        }

        /// <summary>
        /// Compiles and runs the converter's script through CompilerServicesHelper; callers read
        /// the compiler messages on the result to detect errors.
        /// </summary>
        public CompileCustomScriptOneToOneValueConverterResult CompileCustomScriptOneToOneValueConverter(CustomScriptOneToOneValueConverter customScriptOneToOneValueConverter)
        {
            return CompilerServicesHelper.CompileAndRunCSharpCode<CompileCustomScriptOneToOneValueConverterResult>(customScriptOneToOneValueConverter.Script);
        }

        public async Task<CompileCrmGatewayOneToOneValueConvertersResult> CompileCrmGatewayOneToOneValueConverters()
        {
            return new CompileCrmGatewayOneToOneValueConvertersResult();
        }

        public async Task<CrmConfiguration> LoadConfiguration()
        {
            // The default configuration is fetched again on each call and stored in the field
            // before being returned.
            _currentConfiguration = ConfigurationsManager.SingleInstance.GetConfiguration(ConfigurationIds.Default);

            return _currentConfiguration;
        }

        public async Task SaveConfiguration()
        {
            // The manager's default configuration is fetched again just before saving, so that is
            // what gets persisted under the current user's id; the as cast yields null for any
            // CrmConfiguration that is not a CrmGatewayConfiguration.
            _currentConfiguration = ConfigurationsManager.SingleInstance.GetConfiguration(ConfigurationIds.Default);
            await _databaseService.SaveCrmGatewayConfiguration(_currentConfiguration as CrmGatewayConfiguration, _userSessionService.UserId);
        }

        #endregion

        #endregion
    }
}

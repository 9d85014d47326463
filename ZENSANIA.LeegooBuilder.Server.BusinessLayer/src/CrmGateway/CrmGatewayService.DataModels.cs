/*
 * Builds the two tree models the CRM gateway maps between. One comes from the CRM client's data
 * model for a start object; the other comes from the local Project and Proposal types, filled with
 * one project's and proposal's values. Each node in both trees carries a dotted path from its top
 * item. Both trees are stored on CurrentConfiguration, and the local tree is reused while it still
 * holds the requested IDs. ClearLinkedObjects uses the same dotted paths to empty mapped fields
 * and to null out linked objects whose key item has no CRM counterpart.
 */
#region Usings

#region System

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Autofac;
using ZENSANIA.BasicHelpers.Extensions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Proposals;
using NLog;
#endregion

using Microsoft.Extensions.Configuration;

#endregion

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.CrmGateway
{
    public partial class CrmGatewayService : ServiceBase, ICrmGatewayService
    {
        /// <summary>
        /// Makes sure the project's companies, persons and owners are loaded, then loads a
        /// company's representative person when only its ID is known. A missing Company1 or
        /// Company2 makes both null-conditional checks fail, so nothing is loaded for it.
        /// </summary>
        private void LoadAdditionalData(Project project)
        {
            this._projectService.LoadCompaniesPersonsAndOwners(project);

            if (project.Company1?.RepresentativePerson is null && project.Company1?.RepresentativePersonID != null)
            {
                CompanyItemHelper.LoadRepresentativeperson(project.Company1, this.IdentityService.ToCoreStartupInfo());
            }
            
            if (project.Company2?.RepresentativePerson is null && project.Company2?.RepresentativePersonID != null)
            {
                CompanyItemHelper.LoadRepresentativeperson(project.Company2, this.IdentityService.ToCoreStartupInfo());
            }
        }

        /// <summary>
        /// Source-generated regex whose group 1 captures a run of digits, such as "12" in
        /// "System12".
        /// </summary>
        [GeneratedRegex("(\\d+)")]
        private static partial Regex SettingsCrmSystemAsIntegerRegex();

        /// <summary>
        /// Builds the CRM-side tree: a "CrmDataModel" item, then a node named after the start class
        /// that holds startId, then the client's inserted items sorted by name. For start class
        /// "Account" and item "Name", the item's path is "CrmDataModel.Account.Name". With no
        /// configuration or client, only the first two levels are built, yet a configuration and
        /// settings are still created, filled and saved.
        /// </summary>
        public TreeStructure<CrmGatewayImportDataItem> GetCrmGatewayCrmDataModel(string startObjectClassName, string startId = null)
        {
            TreeStructure<CrmGatewayImportDataItem> dataModel = new();

            dataModel.BeginInit();

            TreeStructureItem<CrmGatewayImportDataItem> crmDataModelTreeItem = dataModel.Root.RootTreeItem.Children.Add(new CrmGatewayImportDataItem { PropertyName = "CrmDataModel" });
            crmDataModelTreeItem.Value.FullyQualifiedPropertyName = crmDataModelTreeItem.Value.PropertyName;

            TreeStructureItem<CrmGatewayImportDataItem> startObjectTreeItem = crmDataModelTreeItem.Children.Add(new CrmGatewayImportDataItem { PropertyName = startObjectClassName, DataValue = startId });
            startObjectTreeItem.Value.FullyQualifiedPropertyName = $"{crmDataModelTreeItem.Value.FullyQualifiedPropertyName}.{startObjectTreeItem.Value.PropertyName}";

            ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes.ParameterClasses.GetDataModelResult getDataModelResult = CurrentConfiguration?.Client?.GetDataModel(startObjectClassName, startId);

            List<CrmGatewayImportDataItem> insertedDataItems = getDataModelResult?.InsertedItems;
            insertedDataItems?
                .OrderBy(item => item.PropertyName)
                .ForEach(item =>
                {
                    startObjectTreeItem.Children.Add(item);
                    item.FullyQualifiedPropertyName = $"{startObjectTreeItem.Value.FullyQualifiedPropertyName}.{item.PropertyName}";
                });

            RemoveFullyQualifiedPropertyNameWhereNeccessary(dataModel);

            (CurrentConfiguration ??= new CrmConfiguration(this._cachingService)).CrmGatewayCrmDataModel = dataModel;

            // Only assignments whose external path contains "->" are resolved, and each distinct
            // path only once. This runs after the new tree is stored on the configuration and
            // before EndInit closes it.
            CurrentConfiguration?
                .Settings?.AssignedDataItems?
                .ToList()
                .Where(item => item.ExternalItemFullyQualifiedPropertyName.Contains("->"))
                .DistinctBy(item => item.ExternalItemFullyQualifiedPropertyName)
                .ForEach(item =>
                {
                    this.ResolveIfNeccessessary(item.ExternalItemFullyQualifiedPropertyName);
                });

                dataModel.EndInit();
            
            (CurrentConfiguration ?? (CurrentConfiguration = new CrmConfiguration(_cachingService))).Settings ??= new CrmGatewaySettings();
            // Records which start class and ID produced this tree before saving the settings.
            CurrentConfiguration.Settings.StartId = startId;
            CurrentConfiguration.Settings.StartObjectClassName = startObjectClassName;
            CurrentConfiguration.Settings.Save();

            return dataModel;
        }

        /// <summary>
        /// Returns the local tree of Project and Proposal properties filled for the given IDs, or
        /// null when there is no configuration. After paths are built, every node under the top
        /// item whose path contains ".Person.Company" or ".Person1.Company" through
        /// ".Person4.Company" is marked HideInEditor. For example,
        /// "LeegooBuilderDataModel.Project.Person1.Company.Name" is hidden.
        /// </summary>
        public TreeStructure<CrmGatewayLeegooBuilderDataItem> GetCrmGatewayLocalDataModel(
            Guid internalProjectId, Guid? internalProposalId
        )
        {
            if (CurrentConfiguration == null)
            {
                return null;
            }

            // We can't simply return the cached local data model here if the internalProjectId
            // or internalProposalId changes, so we need to check if the cached local data model
            // is for the same project and proposal.
            if (CurrentConfiguration?.LocalGatewayCrmDataModel != null)
            {
                string cachedInternalProjectId = CurrentConfiguration
                    ?.LocalGatewayCrmDataModel
                    ?.FindInBreadth(item => item.Value.FullyQualifiedPropertyName.
                                            Equals("LeegooBuilderDataModel.Project.InternalProjectID", StringComparison.InvariantCultureIgnoreCase))
                    ?.Value?.DataValue;

                string cachedInternalProposalId = CurrentConfiguration
                    ?.LocalGatewayCrmDataModel
                    ?.FindInBreadth(item => item.Value.FullyQualifiedPropertyName.
                                            Equals("LeegooBuilderDataModel.Proposal.InternalProposalID", StringComparison.InvariantCultureIgnoreCase))
                    ?.Value?.DataValue;

                // Both IDs are compared as strings with the DataValue found by a case-insensitive,
                // breadth-first path search in the cached tree. If either value differs or is not
                // found, the tree is rebuilt.
                if (cachedInternalProjectId == internalProjectId.ToString() &&
                    cachedInternalProposalId == internalProposalId.ToString()
                    )
                {
                    return CurrentConfiguration?.LocalGatewayCrmDataModel;
                }
            }

            TreeStructure<CrmGatewayLeegooBuilderDataItem> dataModel = new();
            dataModel.BeginInit();

            var crmDataModelTreeItem = dataModel.Root.RootTreeItem.Children.Add(new CrmGatewayLeegooBuilderDataItem { PropertyName = "LeegooBuilderDataModel" });
            crmDataModelTreeItem.Value.FullyQualifiedPropertyName = crmDataModelTreeItem.Value.PropertyName;

            // Each subtree is generated from the type's properties under the top item. A null
            // result leaves that branch out and also skips loading its values below.
            var projectTreeItem = GetClassPropertyTreeItems(typeof(Project), "Project", crmDataModelTreeItem);
            if (projectTreeItem != null)
            {
                projectTreeItem.Value.FullyQualifiedPropertyName = $"{crmDataModelTreeItem.Value.FullyQualifiedPropertyName}.{projectTreeItem.Value.PropertyName}";
            }

            var proposalTreeItem = GetClassPropertyTreeItems(typeof(Proposal), "Proposal", crmDataModelTreeItem);
            if (proposalTreeItem != null)
            {
                proposalTreeItem.Value.FullyQualifiedPropertyName = $"{crmDataModelTreeItem.Value.FullyQualifiedPropertyName}.{proposalTreeItem.Value.PropertyName}";
            }

            // Set FullyQualifiedPropertyName
            dataModel.ToList().Skip(1).ToList().ForEach(item =>
            {
                // Each item is found by reference to its value, and its path becomes its parent's
                // path plus its own name, for example "LeegooBuilderDataModel.Project" plus
                // "Company1". The first enumerated item is skipped. A child visited before its
                // parent would take the parent's path as it stood at that moment.
                var treeItem = dataModel.FindInBreadth(x => x.Value == item);
                treeItem.Value.FullyQualifiedPropertyName = $"{treeItem.Parent.Value.FullyQualifiedPropertyName}.{treeItem.Value.PropertyName}";
            });

            //Hide all the Account classes and properties
            dataModel.Root?.RootTreeItem?.Children.First()?.GetFlatList()
                .Where(item => item.Value.FullyQualifiedPropertyName.ContainsAny(new[] {
                    ".Person.Company", ".Person1.Company", ".Person2.Company", ".Person3.Company", ".Person4.Company" }))
                .Reverse()
                .ForEach(item => { item.Value.HideInEditor = true; });

            if (projectTreeItem != null)
            {
                // Values are loaded only after all paths exist. Proposal values need both a
                // proposal ID and a proposal subtree, and neither project nor proposal values load
                // without a project subtree.
                this.GetProjectValues(projectTreeItem, internalProjectId);

                if (internalProposalId != null && proposalTreeItem != null)
                {
                    this.GetProposalValues(proposalTreeItem, internalProposalId.Value);
                }
            }

            RemoveFullyQualifiedPropertyNameWhereNeccessary(dataModel);

            dataModel.EndInit();

            (CurrentConfiguration ?? (CurrentConfiguration = new CrmConfiguration(_cachingService))).LocalGatewayCrmDataModel = dataModel;

            return dataModel;
        }

        /// <summary>
        /// Handles each key assignment whose CRM property can't be found. ExternalItem and
        /// InternalItem are looked up lazily and cached on the assignment. Because of the
        /// short-circuit, non-key assignments never trigger the CRM lookup.
        /// </summary>
        private void ClearLinkedObjects(List<CrmGatewayAssignedDataItem> assignedDataItems, Project project, Proposal proposal)
        {
            assignedDataItems
                .Where(item => item.IsKeyItem && (item.ExternalItem ??= this.GetCrmProperty(item.ExternalItemFullyQualifiedPropertyName)) == null)
                .ForEach(assignedDataItem =>
                {
                    CrmGatewayLeegooBuilderDataItem linkedobject = assignedDataItem.InternalItem ?? (assignedDataItem.InternalItem = this.GetInternalProperty(assignedDataItem.InternalItemFullyQualifiedPropertyName));
                    var propertyNames = linkedobject?.FullyQualifiedPropertyName?.Split(".");

                    // The prefix is the key's path minus its last segment, keeping the trailing
                    // dot. "LeegooBuilderDataModel.Project.Company1.CrmId" gives
                    // "LeegooBuilderDataModel.Project.Company1.", so every assignment below
                    // Company1 has its internal DataValue set to null.
                    if (propertyNames?.HasItems() == true)
                    {
                        // Clear the fields
                        assignedDataItems
                            .Where(item => item.InternalItemFullyQualifiedPropertyName
                                .StartsWith(assignedDataItem.InternalItemFullyQualifiedPropertyName
                                    .Substring(0, assignedDataItem.InternalItemFullyQualifiedPropertyName.Length - propertyNames.Last().Length)))
                            .ForEach(item => (item.InternalItem ?? (item.InternalItem = this.GetInternalProperty(item.InternalItemFullyQualifiedPropertyName))).DataValue = null);

                // remove "LeegooBuilderDataModel" / first and 'external-property'-name  / last
                var subPropertyNames = new List<string>(propertyNames.Skip(1).Take(propertyNames.Length - 2));

                // Dropping the first and last segments leaves ["Project", "Company1"] in that
                // example. The first segment picks the project or proposal, and the last names the
                // property set to null by reflection, which is skipped when the type has no such
                // property. Any other first segment throws NotSupportedException.
                if (subPropertyNames.First().Equals("Proposal", StringComparison.InvariantCultureIgnoreCase))
                {
                    typeof(Proposal).GetTypeInfo().GetProperty(subPropertyNames.Last())?.SetValue(proposal, null);
                }
                else if (subPropertyNames.First().Equals("Project", StringComparison.InvariantCultureIgnoreCase))
                {
                    typeof(Project).GetTypeInfo().GetProperty(subPropertyNames.Last())?.SetValue(project, null);
                }
                else
                {
                    throw new NotSupportedException($"Object '{subPropertyNames.First()}' is not supported");
                }
            }
                });
        }
    }
}

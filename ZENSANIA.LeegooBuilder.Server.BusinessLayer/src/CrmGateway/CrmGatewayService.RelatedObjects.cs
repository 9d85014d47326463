/*
 * Supports CRM gateway imports: it finds the key assignment for a mapped path, looks up CRM-linked
 * persons and companies by external id or creates and saves them, loads or creates custom
 * definition values, reads proposal values through reflection, and resolves "->" segments in CRM
 * paths. Shared state lives in lazily filled fields backed by the caching service. Configurations
 * is held in global data, while CurrentConfiguration and LatestImportedProposal are held in
 * session data. CurrentClient, and everything that uses it, needs a configuration with a client to
 * be in place first.
 */
using Autofac;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway.ValueConverter;
using ZENSANIA.LeegooBuilder.Common.Security;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Interfaces;
using ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.AddressData;
using MoreLinq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security.Principal;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.CrmGateway
{
    public partial class CrmGatewayService : ServiceBase, ICrmGatewayService
    {
        #region Private Methods

        /// <summary>
        /// Returns the assignment flagged IsKeyItem among those whose external path has the same
        /// parent path as startItem. For example, "Crm.Account.Name" groups with "Crm.Account.Id"
        /// under "Crm.Account". It returns null when there is no configuration or no key item, and
        /// SingleOrDefault throws if a group holds more than one key item.
        /// </summary>
        private CrmGatewayAssignedDataItem FindKeyItem(CrmGatewayAssignedDataItem startItem)
        {
            var fq = RemoveLastItem(startItem.ExternalItemFullyQualifiedPropertyName);

            var result = CurrentConfiguration?.Settings?.AssignedDataItems?.Where(item => RemoveLastItem(item.ExternalItemFullyQualifiedPropertyName).Equals(fq));
            return result?.SingleOrDefault(item => item.IsKeyItem);
        }

        /// <summary>
        /// Dispatches on the requested type. Persons and companies are looked up by external id and
        /// created and saved when missing. Custom definition values are loaded from the parent, or
        /// created empty. An unknown type, or a parent of the wrong type, ends in the
        /// ArgumentException below.
        /// </summary>
        private object GetRelatedObjectOrCreateIt(IEnumerable<CrmGatewayAssignedDataItem> assignedDataItems, Type type, string externalId, object parentObject = null)
        {
            if (type == typeof(PersonItem))
            {
                var result = IdentityService.Repository<IPersonsRepository>().GetPersonByExternalID(externalId);
                if (result == null)
                {

                    // A company parent supplies the person's company directly; a Proposal parent
                    // makes the code derive the company from the assignments instead.
                    CompanyItem companyItem = parentObject as CompanyItem;

                    if (parentObject is Proposal proposal)
                    {
                        var assignedItems = assignedDataItems?.ToList();
                        // Picks the first assignment whose external data value matches externalId,
                        // ignoring case; that assignment is then used to find the company it
                        // belongs to.
                        var externalIdItem = assignedItems?.FirstOrDefault(item => ((CrmGatewayDataItemBase)item.ExternalItem)?.DataValue.Equals(externalId, StringComparison.InvariantCultureIgnoreCase) ?? false);

                        var companyProperty = externalIdItem?.InternalItem.FullyQualifiedPropertyName.Split(".", StringSplitOptions.RemoveEmptyEntries);

                        companyItem = assignedDataItems != null && externalIdItem != null && assignedItems != null
                            ? GetRelatedCompany(assignedItems, externalIdItem)
                            : null;
                    }

                    // Without a company no person is created, so a person unknown to the
                    // repository and without a resolvable company yields null.
                    result = companyItem != null
                        ? _companiesAndPersonsService.NewPerson(companyItem.InternalCompanyID)
                        : null;

                    if (result != null)
                    {
                        // The id comes from the program event service and must be set before
                        // saving, and the external id is stored too, so the next
                        // GetPersonByExternalID call finds this person instead of creating
                        // another.
                        result.PersonID = _programEventService.GenerateNewPersonId(new CreateNewPersonIdArgs
                        {
                            Company = companyItem,
                            Instance = result
                        });

                        result.Company = companyItem;
                        result.ExternalId = externalId;
                        _companiesAndPersonsService.SavePerson(result);
                    }


                }
                return result;
            }
            if (type == typeof(CompanyItem))
            {
                var result = IdentityService.Repository<ICompaniesRepository>().GetCompanyByExternalID(externalId);


                if (result == null)
                {
                    // A missing company is always created, unlike a person, because it needs no
                    // parent; it gets a generated id and the external id before being saved.
                    result = _companiesAndPersonsService.NewCompany();

                    result.CompanyID = _programEventService.GenerateNewCompanyId(new CreateNewCompanyIdArgs
                    {
                        Instance = result
                    });

                    result.ExternalId = externalId;
                    _companiesAndPersonsService.SaveCompany(result);
                }
                return result;
            }
            if (type == typeof(ProposalCustomDefinitionValues))
            {
                if (parentObject is Proposal proposalParent)
                {

                    // Loads the values only when the proposal does not carry them yet, so values
                    // already changed in memory are not overwritten.
                    if (proposalParent.ProposalCustomDefinitionValues == null)
                    {
                        _proposalService.LoadCustomDefinitionValues(proposalParent);

                    }

                    // This returns ProposalCustomDefinitionValues when set. Only when that is null does it
                    // create a fresh ProposalCustomDefinitionValues.
                    return proposalParent.ProposalCustomDefinitionValues ?? (proposalParent.ProposalCustomDefinitionValues = new ProposalCustomDefinitionValues());
                }
            }
            if (type == typeof(ProjectCustomDefinitionValues))
            {
                if (parentObject is Project projectParent)
                {
                    if (projectParent.ProjectCustomDefinitionValues == null)
                    {
                        // Takes the values from a freshly fetched copy of the project; if that
                        // copy has none either, the line below attaches an empty instance.
                        projectParent.ProjectCustomDefinitionValues = _projectService.GetProject(projectParent.InternalProjectID).ProjectCustomDefinitionValues;
                    }

                    return projectParent.ProjectCustomDefinitionValues ?? (projectParent.ProjectCustomDefinitionValues = new ProjectCustomDefinitionValues());
                }


            }

            throw new ArgumentException($"GetRelatedObjectOrCreateIt() called with unknown type '{type.Name}'");
        }


        /// <summary>
        /// Returns the internal id of a person or company; propertyName and inputValue are not
        /// read. Any other instance type throws NotSupportedException.
        /// </summary>
        private Guid? UpdateRelatedObject(object relatedInstance, string propertyName, string inputValue)
        {
            switch (relatedInstance)
            {
                case PersonItem personItem:
                    {
                        return personItem.InternalPersonID;
                    }


                case CompanyItem companyItem:
                    {
                        return companyItem.InternalCompanyID;
                    }


                default:
                    {
                        throw new NotSupportedException($"Type '{relatedInstance.GetType()}' not supported");
                    }

            }

        }



        /// <summary>
        /// Both services are resolved from the Autofac component context on first use and then
        /// reused from their fields.
        /// </summary>
        private IScriptingService ResolvedScriptingService => _scriptingService ??= _componentContext.Resolve<IScriptingService>();
        private IScriptContextBaseFactory ResolvedScriptContextBaseFactory => _scriptContextBaseFactory ??= _componentContext.Resolve<IScriptContextBaseFactory>();

        /// <summary>
        /// The getter tries the field, then the global cache key "Configurations", and otherwise
        /// falls back to a new empty collection that is not stored in the cache.
        /// </summary>
        private CrmGatewayClientConfigurations Configurations
        {
            get => _configurations ??= _cachingService.GlobalData.Get<CrmGatewayClientConfigurations>("Configurations") ?? new CrmGatewayClientConfigurations();
            // Only a non-empty collection is written to the global cache; assigning null or an
            // empty collection changes just this instance's field.
            set
            {
                _configurations = value;
                if (_configurations?.Any() ?? false)
                {
                    _cachingService.GlobalData.Store("Configurations", _configurations);
                }

            }
        }

        private CrmConfiguration CurrentConfiguration
        {
            // The value lives in session data, so it is shared by service instances that use the
            // same session.
            get => _currentConfiguration ??= _cachingService.SessionData.Get<CrmConfiguration>("CurrentConfiguration");
            set
            {
                // Assigning null clears only the field and leaves the session entry in place, so
                // the next read brings the cached configuration back.
                _currentConfiguration = value;
                if (_currentConfiguration != null)
                    _cachingService.SessionData.Store("CurrentConfiguration", _currentConfiguration);
            }
        }

        private ICrmGatewayClient CurrentClient
        {
            // Throws InstanceNotFoundException when there is no current configuration or it has no
            // client.
            get => CurrentConfiguration?.Client ?? throw new InstanceNotFoundException("Client not initialized. SetCrmGatewayClient() was not invoked.");
        }

        private Proposal LatestImportedProposal
        {
            get => _latestImportedProposal ??= _cachingService.SessionData.Get<Proposal>("LatestImportedProposal");
            set
            {
                // Like CurrentConfiguration, null is not written through, so a later read returns
                // the proposal still held in the session.
                _latestImportedProposal = value;
                if (_latestImportedProposal != null)
                    _cachingService.SessionData.Store("LatestImportedProposal", _latestImportedProposal);
            }
        }

        /// <summary>
        /// Walks the path from the proposal through reflection and returns the final property as a
        /// string. For example, with "Proposal.Company1.Name" and skipLevel 1, the middle part is
        /// [Company1, Name]. Company1 is read from the proposal, and then Name is read from that
        /// company. With a two-segment path, the property is read directly on the proposal.
        /// </summary>
        private object ReadDeeperValue(Proposal proposal, string path, int skipLevel = 1)
        {
            var items = path.Split(".");
            var middlePart = new List<string>(items.Skip(skipLevel).Take(items.Length - 1));
            var lastName = items.Last();

            var parentTypeInfo = typeof(Proposal).GetTypeInfo();
            object currentInstance = proposal;

            if (middlePart.Count > 1)
            {
                // Every middle segment except the last is followed. A missing property makes
                // propInfo null and thus currentInstance null, which ends in an empty string
                // below.
                middlePart.SkipLast(1).ForEach(o =>
                {
                    var propInfo = parentTypeInfo?.GetProperty(o);
                    parentTypeInfo = propInfo?.PropertyType.GetTypeInfo();
                    if (currentInstance != null)
                    {
                        currentInstance = propInfo?.GetValue(currentInstance);
                    }
                });
            }

            if (currentInstance == null) return string.Empty;

            // An empty collection yields an empty string; for a non-empty one, the last name is
            // looked up on the collection type itself.
            if (currentInstance is ICollection c && c.Count == 0)
            {
                return string.Empty;
            }


            var typeInfoOfCurrentInstance = currentInstance.GetType().GetTypeInfo();

            var result = typeInfoOfCurrentInstance.GetProperty(lastName)?.GetValue(currentInstance);

            // A missing property or a null value also gives an empty string, so callers never
            // receive null.
            return result?.ToString() ?? string.Empty;
        }

        /// <summary>
        /// After loading the companies, persons and owners, it loads the representative person of
        /// Company1 to Company4 and of the representative company. This is done only where an id is
        /// set but the person object is not yet loaded, so loaded persons are not fetched again.
        /// </summary>
        private void LoadAdditionalData(Proposal proposal)
        {
            _proposalService.LoadCompaniesPersonsAndOwners(proposal);

            if (proposal.Company1?.RepresentativePerson == null && proposal.Company1?.RepresentativePersonID != null)
            {
                CompanyItemHelper.LoadRepresentativeperson(proposal.Company1, IdentityService.ToCoreStartupInfo());
            }
            if (proposal.Company2?.RepresentativePerson == null && proposal.Company2?.RepresentativePersonID != null)
            {
                CompanyItemHelper.LoadRepresentativeperson(proposal.Company2, IdentityService.ToCoreStartupInfo());
            }

            if (proposal.Company3?.RepresentativePerson == null && proposal.Company3?.RepresentativePersonID != null)
            {
                CompanyItemHelper.LoadRepresentativeperson(proposal.Company3, IdentityService.ToCoreStartupInfo());
            }

            if (proposal.Company4?.RepresentativePerson == null && proposal.Company4?.RepresentativePersonID != null)
            {
                CompanyItemHelper.LoadRepresentativeperson(proposal.Company4, IdentityService.ToCoreStartupInfo());
            }
            if (proposal.RepresentativeCompany?.RepresentativePerson == null && proposal.RepresentativeCompany?.RepresentativePersonID != null)
            {
                CompanyItemHelper.LoadRepresentativeperson(proposal.RepresentativeCompany, IdentityService.ToCoreStartupInfo());
            }



        }

        /// <summary>
        /// Clears the path of every node that has children, so only leaf nodes keep a fully
        /// qualified property name. The tree is copied to a list first, and each value is then
        /// mapped back to its node.
        /// </summary>
        private void RemoveFullyQualifiedPropertyNameWhereNeccessary(TreeStructure<CrmGatewayLeegooBuilderDataItem> dataModel)
        {
            dataModel.ToList().ForEach(item =>
            {
                var ti = dataModel.FindInBreadth(x => x.Value == item);
                if (ti.HasChildren)
                {
                    ti.Value.FullyQualifiedPropertyName = string.Empty;
                }
            });
        }

        /// <summary>
        /// Same rule as the overload above, applied to import data items.
        /// </summary>
        private void RemoveFullyQualifiedPropertyNameWhereNeccessary(TreeStructure<CrmGatewayImportDataItem> dataModel)
        {
            dataModel.ToList().ForEach(item =>
            {
                var ti = dataModel.FindInBreadth(x => x.Value == item);
                if (ti.HasChildren)
                {
                    ti.Value.FullyQualifiedPropertyName = string.Empty;
                }
            });
        }

        /// <summary>
        /// For each segment starting with "-&gt;", it builds the path of the segments before it and
        /// finds the node with that path in the CRM data model, ignoring case. It then asks
        /// ResolveCrmGatewayStructureItem to resolve the named property from that node's data
        /// value.
        /// </summary>
        private void ResolveIfNeccessessary(string fullyQualifiedPropertyName)
        {
            var parts = fullyQualifiedPropertyName.Split('.');

            parts.ForEach(part =>
            {
                // A segment like "-> Account" asks to resolve the path before it. Slicing from
                // index 3 drops the two arrow characters and the space after them.
                if (part.StartsWith("->"))
                {
                    // For "Opportunity.-> Account.Name", pathSoFar becomes "Opportunity", because
                    // appending stops at the first segment equal to the arrow segment.
                    var pathSoFar = string.Empty;
                    var append = true;
                    parts.ForEach(p =>
                    {
                        if (p.Equals(part))
                        {
                            append = false;
                        }

                        if (append)
                        {
                            pathSoFar +=
                                (!string.IsNullOrEmpty(pathSoFar)
                                    ? "."
                                    : string.Empty) + p;
                        }

                    });

                    var propName = part[3..];

                    var item = CurrentConfiguration?.CrmGatewayCrmDataModel?.FindInBreadth(ti => ti.Value.FullyQualifiedPropertyName.Equals(pathSoFar, StringComparison.InvariantCultureIgnoreCase));

                    // A path with no matching node in the CRM data model is silently left
                    // unresolved.
                    if (item != null)
                    {
                        var val = item.Value.DataValue;
                        ResolveCrmGatewayStructureItem(val, propName, pathSoFar);
                    }
                }
            });
        }



        /// <summary>
        /// Looks up a proposal by the start id only when the assignments contain a key item mapped
        /// to Proposal.ExternalId. Otherwise it returns null, and SingleOrDefault throws if more
        /// than one such key item exists.
        /// </summary>
        private Proposal TryToGetRecommendedProposal(string startId, IEnumerable<CrmGatewayAssignedDataItem> assignedDataItems)
        {
            if (assignedDataItems.SingleOrDefault(item => item.IsKeyItem && item.InternalItemFullyQualifiedPropertyName.Equals("LeegooBuilderDataModel.Proposal.ExternalId", StringComparison.InvariantCultureIgnoreCase)) == null)
            {
                return null;
            }

            return IdentityService.Repository<IProposalsRepository>().GetProposalByExternalID(startId);
        }

        /// <summary>
        /// Returns the project the proposal belongs to, or null when there is no proposal or it has
        /// no project id.
        /// </summary>
        private Project TryToGetRecommendedProject(Proposal recommendedProposal)
        {
            if (recommendedProposal is null || !recommendedProposal.InternalProjectID.HasValue)
            {
                return default;
            }

            return _projectService.GetProject(recommendedProposal.InternalProjectID.Value);
        }

        /// <summary>
        /// Same rule as the proposal variant, but the key item must map to Project.ExternalId.
        /// </summary>
        private Project TryToGetRecommendedProject(string startId, IEnumerable<CrmGatewayAssignedDataItem> assignedDataItems)
        {
            if (assignedDataItems.SingleOrDefault(item => item.IsKeyItem && item.InternalItemFullyQualifiedPropertyName.Equals("LeegooBuilderDataModel.Project.ExternalId", StringComparison.InvariantCultureIgnoreCase)) == null)
            {
                return null;
            }

            return IdentityService.Repository<IProjectsRepository>().GetProjectByExternalID(startId);
        }

        /// <summary>
        /// Returns the proposal's external id only when a key item maps to Proposal.ExternalId.
        /// Null assignments and assignments with an empty internal path give null rather than
        /// throwing.
        /// </summary>
        private string TryToGetRecommendedStartId(Proposal proposal, IEnumerable<CrmGatewayAssignedDataItem> assignedDataItems)
        {
            if (assignedDataItems?.SingleOrDefault(item => item.IsKeyItem && !string.IsNullOrEmpty(item.InternalItemFullyQualifiedPropertyName) && item.InternalItemFullyQualifiedPropertyName.Equals("LeegooBuilderDataModel.Proposal.ExternalId", StringComparison.InvariantCultureIgnoreCase)) == null)
            {
                return null;
            }
            return proposal?.ExternalId;
        }

        /// <summary>
        /// Attaches the converter whose id matches, or null when none does. It reads
        /// CurrentConfiguration.Settings without null checks, so both must be present.
        /// </summary>
        private void AssignValueConverter(CrmGatewayAssignedDataItem assignedItem)
        {
            assignedItem.ValueConverter = CurrentConfiguration.Settings.DataValueConverters?.SingleOrDefault(item => item.Id.Equals(assignedItem.ValueConverterId));
        }

        private bool IsCurrentCrmSystem(LoginCredential item)
        {
            // Reading CurrentClient throws when no client is set, so this check cannot run before
            // a configuration with a client exists.
            return item.CrmSystem == CurrentClient.CrmSystem;
        }

        /// <summary>
        /// Drops the final segment of a dotted path, so
        /// "LeegooBuilderDataModel.Proposal.ExternalId" becomes "LeegooBuilderDataModel.Proposal".
        /// Empty segments are discarded by the split.
        /// </summary>
        internal static string RemoveLastItem(string fullyQualiviedPropertyName)
        {
            var pathItems = fullyQualiviedPropertyName.Split(".", StringSplitOptions.RemoveEmptyEntries).ToList();
            pathItems.RemoveWhere(item => item == pathItems.Last());
            return string.Join(".", pathItems);
        }

        #endregion
    }
}

/*
 * Moves proposals into a target project, and builds product descriptions with attribute details
 * for chosen configuration elements. Both MoveProposalsToProject overloads ask the ProposalMoving
 * program event about each proposal before saving it with the new project ID. They return the IDs
 * whose project actually changed, and pass out the refusal reasons separately.
 * LoadProductInfosWithGlobalAttributes loads a proposal's configuration and, for items that have a
 * configurator version, joins that configurator's data cards with the component's global
 * attributes through BuildContainerProductAttributeInfos. The remaining members expose filter
 * state and turn the current principal's proposal permissions into load-right flags.
 */
using ZENSANIA.DataTransfer;
using ZENSANIA.EntityHelpers;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
using ZENSANIA.LeegooBuilder.Common.Security.Definitions;
using ZENSANIA.LeegooBuilder.Common.Security.SecurityActions;
using ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient;
using ZENSANIA.LeegooBuilder.Server.Security.TokenService;
using ZENSANIA.SqlDataStructureHelper;
using ZENSANIA.SqlServerAndDatabaseHelper;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime;
using Proposal = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.Proposal;
using Project = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects.Project;
using ConfigurationItem = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.ConfigurationItem;
using GlobalAttribute = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes.GlobalAttribute;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Proposals
{
	public partial class ProposalService
	{
		/// <summary>
		/// Proposals are handled one at a time and saved at once, so if the event reports errors
		/// and the exception is thrown, the proposals processed before it stay saved under the
		/// target project.
		/// </summary>
		public List<Guid> MoveProposalsToProject(List<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Proposal> proposalsToBeMoved, ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Project targetProject, out List<string> reasons)
		{
			List<Guid> movedProposalIds = new List<Guid>();
			List<string> scriptResultReasons = new List<string>();
			proposalsToBeMoved.ForEach(delegate(ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Proposal proposal)
			{
				ProposalMovingReturnArgs result;
				// The event call fills result, whose AllowMoving and Reason decide the branch
				// below.
				if (ProgramEventService.ProposalMoving(new ProposalMovingArgs(proposal, targetProject), out result).HasErrors)
				{
					throw new Exception("Error executing program event script 'OnProposalMoving'.");
				}
				if (result.AllowMoving)
				{
					// The comparison is taken before the ID is overwritten. For example, a
					// proposal already in the target project is still saved but is not reported as
					// moved.
					bool projectChanged = proposal.InternalProjectID != targetProject.InternalProjectID;
					proposal.InternalProjectID = targetProject.InternalProjectID;
					// Saving happens for every allowed proposal, even when its project did not
					// change.
					SaveProposal(proposal);
					if (projectChanged)
					{
						movedProposalIds.Add(proposal.InternalProposalID);
					}
				}
				else
				{
					// Reasons are collected only for refused proposals, so the two lists are not
					// index-aligned.
					scriptResultReasons.Add(result.Reason);
				}
			});
			reasons = scriptResultReasons;
			return movedProposalIds;
		}

		/// <summary>
		/// Unlike the overload above, this one loads each proposal by ID and never throws on event
		/// errors; an errored proposal is treated as refused.
		/// </summary>
		public List<Guid> MoveProposalsToProject(ProposalInfos proposalsToBeMoved, Project targetProject, out List<string> reasons)
		{
			List<Guid> movedProposalIds = new List<Guid>();
			List<string> scriptResultReasons = new List<string>();
			proposalsToBeMoved.ForEach(delegate(ProposalInfo item)
			{
				Proposal proposal = GetProposal(item.InternalProposalID);
				ProposalMovingReturnArgs result;
				if (ProgramEventService.ProposalMoving(new ProposalMovingArgs(proposal, targetProject), out result).HasErrors)
				{
					// After this, the else branch below also appends the replacement result's
					// Reason, so an errored proposal adds two entries to reasons.
					scriptResultReasons.Add("Error executing program event script 'OnProposalMoving'.");
					result = new ProposalMovingReturnArgs
					{
						AllowMoving = false
					};
				}
				if (result.AllowMoving)
				{
					Guid? internalProjectID = proposal.InternalProjectID;
					Guid targetProjectID = targetProject.InternalProjectID;
					int projectChanged;
					// A proposal with no project counts as changed. For example, null to project X
					// gives projectChanged 1, while X to X gives 0.
					if (internalProjectID.HasValue)
					{
						Guid currentProjectID = internalProjectID.GetValueOrDefault();
						projectChanged = ((currentProjectID != targetProjectID) ? 1 : 0);
					}
					else
					{
						projectChanged = 1;
					}
					proposal.InternalProjectID = targetProject.InternalProjectID;
					Save(proposal);
					if (projectChanged != 0)
					{
						movedProposalIds.Add(proposal.InternalProposalID);
					}
				}
				else
				{
					scriptResultReasons.Add(result.Reason);
				}
			});
			reasons = scriptResultReasons;
			return movedProposalIds;
		}

		public void MakeProposalVisible(Proposal proposal)
		{
			// Visibility handling is delegated entirely to _client.
			_client.MakeProposalVisible(proposal);
		}

		/// <summary>
		/// Output follows the order of internalElementIDs. Each ID yields one entry per matching
		/// configuration item, an ID with no items yields none, and a repeated ID yields its items
		/// again.
		/// </summary>
		public List<ContainerProductInfo> LoadProductInfosWithGlobalAttributes(Guid internalProposalId, List<Guid> internalElementIDs)
		{
			Proposal proposal = GetProposal(internalProposalId);
			Configuration configuration = IdentityService.Repository<IConfigurationRepository>().LoadConfiguration(internalProposalId, proposal);
			// The configuration is materialised once so the per-element filter below scans a list
			// instead of re-enumerating the configuration.
			IList<ConfigurationItem> configurationItems = configuration.ToList();
			configurationService.LoadConfiguratorHeaders(configuration);
			List<ContainerProductInfo> productInfos = new List<ContainerProductInfo>();
			// Data cards are cached per configurator, so items sharing a configurator trigger only
			// one repository load.
			Dictionary<Guid, ConfiguratorDataCards> dataCardsByConfigurator = new Dictionary<Guid, ConfiguratorDataCards>();
			foreach (Guid internalElementID in internalElementIDs)
			{
				foreach (ConfigurationItem item in from configurationItem in configurationItems
					where configurationItem.InternalElementID == internalElementID
					select configurationItem)
				{
					// Substitution runs on the configuration loaded above, and its result is read
					// from SubstitutedDescription just below.
					configurationService.SubstituteConfigurationItemDescription(configuration, item);
					ContainerProductInfo containerProductInfo = new ContainerProductInfo
					{
						InternalElementID = item.InternalElementID,
						ComponentID = item.ComponentID,
						Description = item.SubstitutedDescription,
						CatalogueID = item.CatalogueID,
						ConfiguratorVersionID = item.ConfiguratorVersionID
					};
					// Items without a configurator version are added with only the basic fields
					// and no attribute list.
					if (item.ConfiguratorVersionID.HasValue)
					{
						Guid? configuratorIDForComponent = GetConfiguratorIDForComponent(item);
						if (configuratorIDForComponent.HasValue)
						{
							if (!dataCardsByConfigurator.TryGetValue(configuratorIDForComponent.Value, out var dataCards))
							{
								dataCards = IdentityService.Repository<IConfiguratorDataCardsRepository>().Load(configuratorIDForComponent.Value);
								dataCardsByConfigurator.Add(configuratorIDForComponent.Value, dataCards);
							}
							// Global attributes are loaded per item by component ID and are not
							// cached; they are fetched only when the configurator has data cards.
							if (dataCards.Any())
							{
								GlobalAttributes globalAttributes = IdentityService.Repository<IGlobalAttributesRepository>().LoadGlobalAttributes(item.ComponentID);
								// If either collection is empty, ContainerProductAttributeInfos is
								// left unset rather than set to an empty list.
								if (globalAttributes.Any())
								{
									containerProductInfo.ContainerProductAttributeInfos = BuildContainerProductAttributeInfos(dataCards, globalAttributes);
								}
							}
						}
					}
					productInfos.Add(containerProductInfo);
				}
			}
			return productInfos;
		}

		/// <summary>
		/// Returns null when the item is null, has no configurator version, or the version row is
		/// not found.
		/// </summary>
		private Guid? GetConfiguratorIDForComponent(ConfigurationItem configurationItem)
		{
			if (configurationItem != null && configurationItem.ConfiguratorVersionID.HasValue)
			{
				return IdentityService.Repository<IConfiguratorVersionsRepository>().LoadByPrimaryKey(configurationItem.ConfiguratorVersionID.Value)?.ConfiguratorID;
			}
			return null;
		}

		/// <summary>
		/// Produces one entry per data card that has a sequential number, in data-card order,
		/// enriched from the global attributes that share the card's configurator attribute ID.
		/// </summary>
		private List<ContainerProductAttributeInfo> BuildContainerProductAttributeInfos(ConfiguratorDataCards configuratorDataCards, GlobalAttributes globalAttributes)
		{
			List<ContainerProductAttributeInfo> attributeInfos = new List<ContainerProductAttributeInfo>();
			foreach (ConfiguratorDataCard dataCard in configuratorDataCards)
			{
				// Cards without a sequential number are skipped entirely.
				if (!dataCard.SequentialNumber.HasValue)
				{
					continue;
				}
				ContainerProductAttributeInfo containerProductAttributeInfo = new ContainerProductAttributeInfo
				{
					SequentialNumber = dataCard.SequentialNumber.Value,
					Description = dataCard.Description
				};
				// Cards without an attribute ID keep only their sequential number and description.
				if (dataCard.ConfiguratorAttributeID.HasValue)
				{
					// All matching values are joined with a pipe. For example, matches "red" and
					// "blue" give "red|blue", and no match gives an empty string.
					containerProductAttributeInfo.LocalizedAttributeValue = string.Join("|", from item in globalAttributes
						where item.ConfiguratorAttributeID == dataCard.ConfiguratorAttributeID
						select item.LocalizedAttributeValue);
					// Only the first matching global attribute supplies type, unit and the
					// description fallback.
					GlobalAttribute globalAttribute = globalAttributes.FirstOrDefault((GlobalAttribute item) => item.ConfiguratorAttributeID == dataCard.ConfiguratorAttributeID);
					if (globalAttribute != null)
					{
						if (!string.IsNullOrEmpty(globalAttribute.VariableDataType))
						{
							// The first character's code is cast straight to LogicAttributeType,
							// so only the leading character of VariableDataType matters. A
							// character that matches no defined member still produces an unnamed
							// enum value.
							containerProductAttributeInfo.AttributeType = (LogicAttributeType)globalAttribute.VariableDataType[0];
						}
						else
						{
							containerProductAttributeInfo.AttributeType = LogicAttributeType.Char;
						}
						containerProductAttributeInfo.Unit = globalAttribute.Unit;
						// The card's own description wins; the global attribute's description is
						// used only when the card's is null or empty.
						if (string.IsNullOrEmpty(containerProductAttributeInfo.Description))
						{
							containerProductAttributeInfo.Description = globalAttribute.Description;
						}
					}
				}
				attributeInfos.Add(containerProductAttributeInfo);
			}
			return attributeInfos;
		}

		public Dictionary<string, object> GetCurrentProposalFilterValues()
		{
			// Returns the ProposalFilterValues property's dictionary as is.
			return ProposalFilterValues;
		}

		public bool RepresentsBooleanValue(string fieldName)
		{
			// True only if the field name is a member of _booleanRepresentatingProperties.
			return _booleanRepresentatingProperties.Contains(fieldName);
		}

		/// <summary>
		/// Builds the load rights in a fixed order. Each Manage/View pair maps to one flag, and the
		/// else-if stops a user who holds both from getting the flag twice. OwnProposals is granted
		/// only through ManageOwn. A user holding only ManageOwn and ViewOwnBusifield gets
		/// [OwnProposals, OwnBusifieldProposals]. A user with none of these rights gets an empty
		/// list.
		/// </summary>
		private List<LoadProposalUserRightEnums> GetListOfProposalUserRightEnums()
		{
			List<LoadProposalUserRightEnums> userRights = new List<LoadProposalUserRightEnums>();
			if (LeegooBuilderPrincipalPermission.CheckAccess(IdentityService.ClaimsPrincipal, () => SecurityAction.Proposal.ManageAll))
			{
				userRights.Add(LoadProposalUserRightEnums.AllProposals);
			}
			else if (LeegooBuilderPrincipalPermission.CheckAccess(IdentityService.ClaimsPrincipal, () => SecurityAction.Proposal.ViewAll))
			{
				userRights.Add(LoadProposalUserRightEnums.AllProposals);
			}
			if (LeegooBuilderPrincipalPermission.CheckAccess(IdentityService.ClaimsPrincipal, () => SecurityAction.Proposal.ManageOwn))
			{
				userRights.Add(LoadProposalUserRightEnums.OwnProposals);
			}
			if (LeegooBuilderPrincipalPermission.CheckAccess(IdentityService.ClaimsPrincipal, () => SecurityAction.Proposal.ManageOwnBusifield))
			{
				userRights.Add(LoadProposalUserRightEnums.OwnBusifieldProposals);
			}
			else if (LeegooBuilderPrincipalPermission.CheckAccess(IdentityService.ClaimsPrincipal, () => SecurityAction.Proposal.ViewOwnBusifield))
			{
				userRights.Add(LoadProposalUserRightEnums.OwnBusifieldProposals);
			}
			if (LeegooBuilderPrincipalPermission.CheckAccess(IdentityService.ClaimsPrincipal, () => SecurityAction.Proposal.ManageOwnSupplier))
			{
				userRights.Add(LoadProposalUserRightEnums.OwnSupplierProposals);
			}
			else if (LeegooBuilderPrincipalPermission.CheckAccess(IdentityService.ClaimsPrincipal, () => SecurityAction.Proposal.ViewOwnSupplier))
			{
				userRights.Add(LoadProposalUserRightEnums.OwnSupplierProposals);
			}
			if (LeegooBuilderPrincipalPermission.CheckAccess(IdentityService.ClaimsPrincipal, () => SecurityAction.Proposal.ManageOwnUsergroup))
			{
				userRights.Add(LoadProposalUserRightEnums.OwnUserGroupProposals);
			}
			else if (LeegooBuilderPrincipalPermission.CheckAccess(IdentityService.ClaimsPrincipal, () => SecurityAction.Proposal.ViewOwnUserGroup))
			{
				userRights.Add(LoadProposalUserRightEnums.OwnUserGroupProposals);
			}
			if (LeegooBuilderPrincipalPermission.CheckAccess(IdentityService.ClaimsPrincipal, () => SecurityAction.Proposal.ManageOwnUsergroupOwner1))
			{
				userRights.Add(LoadProposalUserRightEnums.OwnUserGroupProposalsRegardingOwner1);
			}
			else if (LeegooBuilderPrincipalPermission.CheckAccess(IdentityService.ClaimsPrincipal, () => SecurityAction.Proposal.ViewOwnUserGroupOwner1))
			{
				userRights.Add(LoadProposalUserRightEnums.OwnUserGroupProposalsRegardingOwner1);
			}
			if (LeegooBuilderPrincipalPermission.CheckAccess(IdentityService.ClaimsPrincipal, () => SecurityAction.Proposal.ManageOwnUsergroupOwner2))
			{
				userRights.Add(LoadProposalUserRightEnums.OwnUserGroupProposalsRegardingOwner2);
			}
			else if (LeegooBuilderPrincipalPermission.CheckAccess(IdentityService.ClaimsPrincipal, () => SecurityAction.Proposal.ViewOwnUserGroupOwner2))
			{
				userRights.Add(LoadProposalUserRightEnums.OwnUserGroupProposalsRegardingOwner2);
			}
			if (LeegooBuilderPrincipalPermission.CheckAccess(IdentityService.ClaimsPrincipal, () => SecurityAction.Proposal.ManageOwnUsergroupOwner3))
			{
				userRights.Add(LoadProposalUserRightEnums.OwnUserGroupProposalsRegardingOwner3);
			}
			else if (LeegooBuilderPrincipalPermission.CheckAccess(IdentityService.ClaimsPrincipal, () => SecurityAction.Proposal.ViewOwnUserGroupOwner3))
			{
				userRights.Add(LoadProposalUserRightEnums.OwnUserGroupProposalsRegardingOwner3);
			}
			return userRights;
		}
	}
}

/*
 * Restricts a proposal query to the rows the logged-in user may see under their proposal user
 * rights. An empty rights list gives a query that matches nothing, and AllProposals returns the
 * query unchanged. For any other rights it collects the user's company, company type and business
 * field. When a group right is present, it also loads the IDs of every user who shares a user
 * group with the login user. It builds one predicate per right, joins them with Or, and logs any
 * exception and returns it as an Error result.
 */
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.MailSender;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Syncfusion.Licensing;
using TXTextControl.DocumentServer;
using Entity = ZENSANIA.LeegooBuilder.Server.Entities.Entity;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Proposals
{
	using System.Data;
	using System.Runtime.CompilerServices;
	using System.Linq.Expressions;
	using DataTransfer.DTO;
	using DataTransfer.DTO.Common;
	using ZENSANIA.DataTransfer.DTO.DynamicQuery;
	using ZENSANIA.BasicHelpers.Extensions;
	using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
	using AutoMapper;
	using AutoMapper.QueryableExtensions;
	using ZENSANIA.SerializeHelper;
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient;
	using System.Net.Mail;
	using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
	using System.Collections.Concurrent;
	using System.Transactions;
	using static ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreHelper;
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
	using System.IO.Compression;
	using ZENSANIA.SqlDataStructureHelper;
	using ZENSANIA.LeegooBuilder.Common.Security;
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
	using Proposal = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Proposal;

	public partial class ProposalService : ServiceBase, IProposalService
	{
		/// <summary>
		/// The context is used only for the company-type and group-member lookups. The proposal
		/// query itself is not run here but comes back with the filter attached.
		/// </summary>
		private Result<IQueryable<Proposal>> ApplyUserRightsFilter(Entity context, IQueryable<Proposal> queryable)
		{
			try
			{
				var listOfProposalUserRightEnums = GetListOfProposalUserRightEnums();
				if (!listOfProposalUserRightEnums.HasItems())
				{
					// Where(p => false) keeps the result a composable query that yields no rows.
					return new Ok<IQueryable<Proposal>>(queryable.Where(p => false));
				}

				if (listOfProposalUserRightEnums.Contains(LoadProposalUserRightEnums.AllProposals))
				{
					return new Ok<IQueryable<Proposal>>(queryable);
				}

				// With no login user this falls back to Guid.Empty, so OwnProposals then matches
				// only proposals whose CreatorID is Guid.Empty.
				var loginUserId = IdentityService.LoginUserID ?? Guid.Empty;

				var user = CurrentLBUser;

				// The ID of the linked company comes first, and the person's own InternalCompanyID
				// is the fallback.
				var userCompanyId = user.Person?.Company?.InternalCompanyID ?? user.Person?.InternalCompanyID;

				// Type 1 is the default whenever no company type is available from the loaded user
				// or the lookup below.
				var companyType = user.Person?.Company?.CompanyType ?? 1;
				var businessField = user.Person?.BusinessField;

				if (userCompanyId.HasValue)
				{
					// The database is queried only when the loaded person has no company or that
					// company has no type. If the row is missing or its type is null, companyType
					// stays 1.
					if (user.Person?.Company?.CompanyType == null)
					{
						var userCompany = context.CompanyItem.AsNoTracking()
							.Where(c => c.InternalCompanyID == userCompanyId)
							.Select(c => new
							{
								CompanyType = c.CompanyType,
							})
							.FirstOrDefault();

						if (userCompany != null && userCompany.CompanyType.HasValue)
						{
							companyType = userCompany.CompanyType.Value;
						}
					}
				}

				// The two group queries below run only if at least one group-based right is
				// present.
				var needUserGroupsAndAssignments = listOfProposalUserRightEnums.Any(r =>
					r == LoadProposalUserRightEnums.OwnUserGroupProposalsRegardingOwner1 ||
					r == LoadProposalUserRightEnums.OwnUserGroupProposalsRegardingOwner2 ||
					r == LoadProposalUserRightEnums.OwnUserGroupProposalsRegardingOwner3 ||
					r == LoadProposalUserRightEnums.OwnUserGroupProposals
				);

				var relevantIds = new List<Guid>();

				if (needUserGroupsAndAssignments)
				{
					// These are groups of type UserGroups that the login user is assigned to.
					var userGroupIds = context.LBUsergroup
						.Where(ug => ug.GroupType == (int)LBUserGroupType.UserGroups &&
									 ug.UserGroupAssignments.Any(m => m.UserID == loginUserId))
						.Select(ug => ug.GroupID)
						.ToList();

					if (userGroupIds.HasItems())
					{
						var userAssignmentsQuery = context.LBUsergroupAssignment
							.Where(m => m.GroupID.HasValue && userGroupIds.Contains(m.GroupID.Value))
							.Where(m => m.UserID.HasValue);

						// The login user is a member of these groups, so their own ID is in this
						// list as well. Distinct removes repeats for users who share several
						// groups.
						relevantIds = userAssignmentsQuery
							.Select(m => m.UserID.Value)
							.Distinct()
							.ToList();
					}
				}

				Expression<Func<Proposal, bool>> compiledFilter = null;

				foreach (var userRight in listOfProposalUserRightEnums)
				{
					Expression<Func<Proposal, bool>> filterExpression = null;

					switch (userRight)
					{
						case LoadProposalUserRightEnums.OwnProposals:
							filterExpression = p => p.CreatorID == loginUserId;
							break;

						case LoadProposalUserRightEnums.OwnBusifieldProposals:
							if (businessField != null)
							{
								// Copying the value into a local lets the expression capture a
								// plain Guid-free value instead of reading the nullable field.
								var businessFieldValue = businessField.Value;
								filterExpression = p => p.BusinessField == businessFieldValue;
							}
							break;

						case LoadProposalUserRightEnums.OwnSupplierProposals:
							if (userCompanyId != null)
							{
								var supplierId = userCompanyId.Value;

								// Type 1 matches on Company1ID and type 2 on Company2ID. Any other
								// type, for example 3, matches a proposal listing the company in
								// either slot.
								switch (companyType)
								{
									case 1:
										filterExpression = p => p.Company1ID == supplierId;
										break;
									case 2:
										filterExpression = p => p.Company2ID == supplierId;
										break;
									default:
										filterExpression = p => p.Company1ID == supplierId || p.Company2ID == supplierId;
										break;
								}
							}
							break;

						case LoadProposalUserRightEnums.OwnUserGroupProposals:
							// With no group members this right adds no predicate. The same holds
							// for the three owner variants.
							if (relevantIds.HasItems())
							{
								var groupUsers = relevantIds;
								filterExpression = p =>
									p.CreatorID != null &&
									groupUsers.Contains(p.CreatorID.Value);
							}
							break;

						case LoadProposalUserRightEnums.OwnUserGroupProposalsRegardingOwner1:
							if (relevantIds.HasItems())
							{
								var owner1Users = relevantIds;
								filterExpression = p =>
									p.Owner1ID != null &&
									owner1Users.Contains(p.Owner1ID.Value);
							}
							break;

						case LoadProposalUserRightEnums.OwnUserGroupProposalsRegardingOwner2:
							if (relevantIds.HasItems())
							{
								var owner2Users = relevantIds;
								filterExpression = p =>
									p.Owner2ID != null &&
									owner2Users.Contains(p.Owner2ID.Value);
							}
							break;

						case LoadProposalUserRightEnums.OwnUserGroupProposalsRegardingOwner3:
							if (relevantIds.HasItems())
							{
								var owner3Users = relevantIds;
								filterExpression = p =>
									p.Owner3ID != null &&
									owner3Users.Contains(p.Owner3ID.Value);
							}
							break;
					}

					if (filterExpression != null)
					{
						// The first predicate seeds the filter and later ones are joined with Or.
						// For example, OwnProposals plus OwnBusifieldProposals matches proposals
						// created by the user or in their business field.
						compiledFilter = compiledFilter == null ? filterExpression : compiledFilter.Or(filterExpression);
					}
				}

				// This is reached when rights exist but none produced a predicate, for example
				// only OwnSupplierProposals for a user without a company.
				if (compiledFilter == null)
				{
					return new Ok<IQueryable<Proposal>>(queryable.Where(p => false));
				}

				return new Ok<IQueryable<Proposal>>(queryable.Where(compiledFilter));
			}
			catch (Exception e)
			{
				_logger.Error(e, "Error applying user rights filter to proposals");
				return new Error<IQueryable<Proposal>>(e, false);
			}
		}
	}
}

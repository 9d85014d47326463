/*
 * Turns each entry of the query's simple-filter dictionary into a restriction on the proposal
 * query. Special keys are applied at once as Where clauses on the queryable passed by ref. These
 * are favorites, custom properties, the maximum version and a raw attribute condition. Other
 * entries are only recorded as QueryWhere items in querySettings.Where, with the operator chosen
 * from the runtime type of the value.
 */
using ZENSANIA.BasicHelpers.Extensions;
using ZENSANIA.DataTransfer.DTO.DynamicCollection;
using ZENSANIA.DataTransfer.DTO.DynamicQuery;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using static ZENSANIA.DataTransfer.DTO.DynamicQuery.QueryWhere;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Proposals
{
	[IsScriptRelevant]
	public partial class ProposalService : ServiceBase, IProposalService
	{
		private void AddSimple(QueryList querySettings, ZENSANIA.LeegooBuilder.Server.Entities.Entity context, ref IQueryable<Proposal> preparedQueryable)
		{
			foreach (KeyValuePair<string, object> items in querySettings.WhereSimple)
			{
				string key = items.Key;
				object value = items.Value;
				if (key == null)
				{
					continue;
				}
				// Keys with the component filter prefix get no handling here.
				if (key.StartsWith(ComponentFilterPrefix, StringComparison.Ordinal))
				{
					continue;
				}
				if (key.Equals("Proposal.IsFavorite"))
				{
					// Keeps only proposals the logged-in user has in FavoriteProposal. The entry's
					// value is never read, so a false value still filters to favorites.
					preparedQueryable = preparedQueryable.Where((Proposal p) => context.FavoriteProposal.Any((FavoriteProposal fp) => fp.UserID == IdentityService.LoginUserID && fp.InternalProposalID == (Guid?)p.InternalProposalID));
					continue;
				}
				string customDefPropName = null;
				if (key.StartsWith(CustomValueBreadCrumb) || key.StartsWith(CustomDefinitionBreadCrumb))
				{
					// Removes every occurrence of both prefixes to get the custom property name,
					// so a key of either prefix followed by "Color" yields "Color".
					customDefPropName = key.Replace(CustomValueBreadCrumb, "").Replace(CustomDefinitionBreadCrumb, "");
					string effectiveFilterValue = value as string;
					if (effectiveFilterValue != null)
					{
						// Substring match on the stored text of that custom property. Rows whose
						// StringValue is null never match.
						Expression<Func<Proposal, bool>> exp =
							p => context.ProposalCustomValues.Any(pc =>
							pc.InternalProposalID == p.InternalProposalID
							&& pc.ProposalCustomDefinition.CustomPropertyName == customDefPropName
							&& pc.StringValue != null
							&& pc.StringValue.Contains(effectiveFilterValue));

						preparedQueryable = preparedQueryable.Where(exp);
						continue;
					}

					List<int> effectiveFilterIds = value as List<int>;
					if (effectiveFilterIds != null)
					{
						// IDs are compared as text, so 5 matches a stored "5" but not "05".
						List<string> effectiveFilterValues = effectiveFilterIds.Select((int x) => x.ToString()).ToList();
						Expression<Func<Proposal, bool>> exp =
							p => context.ProposalCustomValues.Any(pc =>
							pc.InternalProposalID == p.InternalProposalID
							&& pc.ProposalCustomDefinition.CustomPropertyName == customDefPropName
							&& pc.StringValue != null
							&& effectiveFilterValues.Contains(pc.StringValue));
						preparedQueryable = preparedQueryable.Where(exp);
						continue;
					}

					if (value is bool)
					{
						bool effectiveFilterFlag = (bool)value;
						if (!effectiveFilterFlag)
						{
							// False keeps proposals with no "1" or "True" value for the property,
							// including proposals with no value row at all.
							Expression<Func<Proposal, bool>> exp =
								p =>
								!context.ProposalCustomValues.Any(pc => pc.InternalProposalID == p.InternalProposalID
															   && pc.ProposalCustomDefinition.CustomPropertyName == customDefPropName
															   && (pc.StringValue == "1" || pc.StringValue == "True"));
							preparedQueryable = preparedQueryable.Where(exp);
						}
						else
						{
							Expression<Func<Proposal, bool>> exp =
								p =>
								context.ProposalCustomValues.Any(pc => pc.InternalProposalID == p.InternalProposalID
																   && pc.ProposalCustomDefinition.CustomPropertyName == customDefPropName
																   && (pc.StringValue == "1" || pc.StringValue == "True"));
							preparedQueryable = preparedQueryable.Where(exp);
						}
					}
					// A custom key whose value is not a string, List<int> or bool adds no filter.
					continue;
				}

				ReplaceInKey(ref key, ".LoginName", "ID");
				ReplaceInKey(ref key, ".FullName", "ID");

				if (key.Equals(ShowMaximumVersionOfProposalOnlyName))
				{
					// For each ProposalIDMainNumber group, keeps the largest ProposalID, compared
					// as a string.
					IQueryable<string> maxBelegIds = context.Proposal.GroupBy((Proposal k) => k.ProposalIDMainNumber).Select((IGrouping<string, Proposal> g) => g.Max((Proposal k) => k.ProposalID));
					preparedQueryable = preparedQueryable.Where((Proposal p) => maxBelegIds.Contains(p.ProposalID));
					continue;
				}
				if (key.Equals("AttributesWhere"))
				{
					IQueryable<string> attributeMatchingProposals = context.Proposal.FromSqlRaw($"SELECT * from KONFIG_BELEG WHERE {value}").Select((Proposal p) => p.ProposalID);
					preparedQueryable = preparedQueryable.Where((Proposal p) => attributeMatchingProposals.Contains(p.ProposalID));
					continue;
				}
				List<QueryWhere> predicateList = null;
				QueryWhere.PredicateOperator op;
				if (value is string)
				{
					op = PredicateOperator.Contains;
				}
				else if (value is DateTime)
				{
					// A key ending in DateFrom gives GreaterThan. Any other date key, such as
					// DateUntil, gives LessThan, and both are strict.
					op = key.EndsWith("DateFrom") ? PredicateOperator.GreaterThan : PredicateOperator.LessThan;
				}
				else if (value is List<int> ids)
				{
					op = PredicateOperator.Equal;
					// Builds one Or-joined Equal subpredicate per id. An empty list leaves
					// predicateList empty, so the item below is And, not complex, and holds the
					// list itself as its value.
					predicateList = new List<QueryWhere>();
					foreach (int id in ids)
					{
						QueryWhere x = new QueryWhere
						{
							Condition = QueryWhere.PredicateCondition.Or,
							Value = new SerializableObject(id),
							Field = (key.StartsWith("Proposal.") ? key.Substring("Proposal.".Length) : key),
							Operator = PredicateOperator.Equal
						};
						predicateList.Add(x);
					}
				}
				else if (value is bool)
				{
					op = PredicateOperator.Equal;
					if (key.EndsWith("StatusFixed"))
					{
						// StatusFixed flags compare against StatusFixed.Buchbar: true gives Equal,
						// false gives NotEqual.
						op = (value.Equals(true) ? PredicateOperator.Equal : PredicateOperator.NotEqual);
						value = StatusFixed.Buchbar;
					}
					else if (value.Equals(false))
					{
						// A false flag is stored as NotEqual true instead of Equal false.
						op = PredicateOperator.NotEqual;
						value = true;
					}
				}
				else
				{
					op = PredicateOperator.Equal;
				}
				// Runs after the operator is chosen, so DateFrom and DateUntil both become two
				// items on the same Date field, e.g. a range yields GreaterThan and LessThan on
				// one field.
				ReplaceInKey(ref key, "DateFrom", "Date");
				ReplaceInKey(ref key, "DateUntil", "Date");
				// Strips a leading "Proposal.", so "Proposal.StatusID" becomes field "StatusID".
				QueryWhere item = new QueryWhere
				{
					Condition = ((predicateList != null && predicateList.HasItems()) ? QueryWhere.PredicateCondition.Or : QueryWhere.PredicateCondition.And),
					Value = new SerializableObject(value),
					Field = (key.StartsWith("Proposal.") ? key.Substring("Proposal.".Length) : key),
					Operator = op,
					Predicate = predicateList,
					IsComplex = ((predicateList != null) ? predicateList.HasItems() : false)

				};
				querySettings.Where.Add(item);
			}
		}
	}
}

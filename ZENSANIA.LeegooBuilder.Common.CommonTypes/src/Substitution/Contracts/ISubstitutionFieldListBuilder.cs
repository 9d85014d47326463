/*
 * Declares how substitution field maps are built: each method returns string keys mapped to string
 * values, drawn from a custom definitions container, a proposal, or only a lookup flag.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

using System.Collections.Generic; 

using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;

 
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution.Contracts;

public interface ISubstitutionFieldListBuilder
{
	Dictionary<string, string> GenerateCheckFields(ICustomDefinitionsContainer customDefinitionsContainer);
	/// <summary>
	/// Sorted by key, unlike the other maps.
	/// </summary>
	SortedDictionary<string, string> GenerateSubstituteFields(ICustomDefinitionsContainer customDefinitions);
	Dictionary<string, string> GenerateAttributeProperties();
	Dictionary<string, string> GenerateQueryConditionFields(ICustomDefinitionsContainer customDefinitionsContainer);
	Dictionary<string, string> GetAttributeSubstList(Proposal docuProposal);
	Dictionary<string, string> GenerateConfiguratorSystemVariables(bool isLookupSubstitution);
}

/*
 * Declares the queries behind configurator maintenance: which configurators, attributes,
 * conditions, rule assignments, global attributes and proposals depend on an attribute definition,
 * configurator or script; clearing configurator assignments in proposals; and saving a batch of
 * configurator objects. Results come back as ids, name pairs, dictionaries or name strings.
 */
using global::System.Collections.Generic;
using global::System.Data.Common;
using global::System.Data;
using global::System.Linq;
using global::System.Text;
using global::System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core
{
	/// <summary>
	/// The repository that SqlConfiguratorMaintenanceRepository implements.
	/// </summary>
	public interface IConfiguratorMaintenanceRepository
	{
		List<Guid> LoadDependendConfiguratorIDs(Guid attributeDefinitionID);
		/// <summary>
		/// Takes configurator ids to exclude, and a caller can get such ids from
		/// LoadDependendConfiguratorIDs for the same definition.
		/// </summary>
		List<KeyValuePair<string, Guid>> LoadDependendAttributeNamesFromOtherDefinition(Guid attributeDefinitionID,List<Guid> configuratorIDsToExclude);
		List<KeyValuePair<string, string>> LoadAttributesWithValuesOnlyInConfigurators(Guid attributeDefinitionID);
		List<KeyValuePair<string, string>> LoadAttributesWithValuesOnlyInAttributeDefinition(Guid attributeDefinitionID);
		/// <summary>
		/// The next three look up the ids of conditions, rule assignments and global attributes for
		/// one configurator and a set of attribute names, each paired with a string key.
		/// </summary>
		List<KeyValuePair<string, Guid>> LoadConditionIDsWithChangedAttributeValues(Guid configuratorID, IEnumerable<string> attributeNames);
		List<KeyValuePair<string, Guid>> LoadRuleAssignmentIDsWithChangedAttributeValues(Guid configuratorID, IEnumerable<string> attributeNames);
		List<KeyValuePair<string, Guid>> LoadGlobalAttributeIDsWithChangedAttributeValues(Guid configuratorID, IEnumerable<string> attributeNames);
		IEnumerable<Guid> LoadProposalIDsContainingConfigurator(Guid configuratorID);
		IEnumerable<Guid> LoadProposalIDsContainingConfiguratorVersion(Guid configuratorVersionID);
		/// <summary>
		/// Returns nothing, unlike SaveConfiguratorObjects, so it gives no error info to its
		/// caller.
		/// </summary>
		void ClearConfiguratorAssignmentsInProposals(Guid configuratorID);
		List<KeyValuePair<string, string>> LoadConfiguratorsAndAttributesUsingScript(string scriptName);
		Dictionary<Guid, string> LoadElementCustomDefinitionValuesForConstructionKit(Guid masterStructureID, string customDefinitionFieldName);
		/// <summary>
		/// Takes untyped objects, so one call can save configurator items of different types and
		/// report a single CoreErrorInfo.
		/// </summary>
		CoreErrorInfo SaveConfiguratorObjects(IList<object> configuratorObjects);
		Dictionary<Guid, Guid> LoadRootInternalElementIDsForConfigurators();
		List<Guid> LoadConfiguratorAttributeIDsOnlyExistingInAttributeDefinition(Guid configuratorID);
		IEnumerable<string> GetDependendConfiguratorsWithAttributeGroup(Guid attributeDefinitionID, string groupName);
		IEnumerable<string> GetDependendConfiguratorsWithAttribute(Guid attributeDefinitionID, string attributeName);
		IEnumerable<string> GetDependendConfiguratorsWithAttributeValues(Guid attributeDefinitionID, string attributeName, string attributeValue);
	}
}

/*
 * Contract for reading and writing component dictionary entries, both as whole dictionaries tied
 * to a configuration item or a proposal and as single entries keyed by Guid.
 */
using System;
using System.Collections.Generic;
using DT=ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using REA=ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary
{
    public interface IComponentDictionaryRepository : IBaseRepository
    {
        void LoadComponentDictionaryToConfigurationItem(REA.ConfigurationItem confItem);
        /// <summary>
        /// Unlike LoadComponentDictionaryToConfigurationItem, this returns the dictionary instead
        /// of working on an object the caller passes in.
        /// </summary>
        ComponentDictionary LoadComponentDictionaryToProposal(Guid proposalGuid, string firstLanguage, string secondLanguage);

		ComponentDictionaryEntry LoadByPrimaryKey(Guid primaryKey);
		ComponentDictionaryEntry LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);

		CoreErrorInfo Save(ComponentDictionaryEntry componentDictionaryEntry);
		CoreErrorInfo Save(IList<ComponentDictionaryEntry> componentDictionaryEntry);
	}
}

/*
 * Collects custom definition infos, grouped by entity kind, into five dictionaries. Each entry is
 * keyed by a dotted path prefix plus the definition's CustomPropertyName. The constructor creates
 * the dictionaries once, and AddingCustomDefinitionsToDictionary fills them from an input keyed by
 * the kind names "ConfigurationItem", "Element", "Project", "Proposal" and "Company"; kinds
 * missing from the input are skipped. Company definitions are registered four times, once under
 * each of Company1 to Company4.
 */
using System.Collections.Generic;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution
{
    public class CustomDefinitionsContainer : ICustomDefinitionsContainer
    {
        /// <summary>
        /// The property is get-only, so the dictionary reference cannot be replaced, but its
        /// contents still grow with each call to the adding method.
        /// </summary>
        public Dictionary<string, BaseCustomDefinitionInfo> ProjectCustomDefinitions { get; }

        public Dictionary<string, BaseCustomDefinitionInfo> ProposalCustomDefinitions { get; }

        public Dictionary<string, BaseCustomDefinitionInfo> ElementCustomDefinitions { get; }

        public Dictionary<string, BaseCustomDefinitionInfo> ConfigurationItemCustomDefinitions { get; }

        public Dictionary<string, BaseCustomDefinitionInfo> CompanyCustomDefinitions { get; }

        public CustomDefinitionsContainer()
        {
            this.ProjectCustomDefinitions = new Dictionary<string, BaseCustomDefinitionInfo>();
            this.ProposalCustomDefinitions = new Dictionary<string, BaseCustomDefinitionInfo>();
            this.ElementCustomDefinitions = new Dictionary<string, BaseCustomDefinitionInfo>();
            this.ConfigurationItemCustomDefinitions = new Dictionary<string, BaseCustomDefinitionInfo>();
            this.CompanyCustomDefinitions = new Dictionary<string, BaseCustomDefinitionInfo>();

        }

        /// <summary>
        /// Example: a "Project" info with CustomPropertyName "Budget" is stored in
        /// ProjectCustomDefinitions under "Project.Budget". Dictionary.Add throws ArgumentException
        /// on a duplicate key, so calling this method twice with overlapping input, or passing two
        /// infos with the same name in one kind, throws partway through. Any entries added before
        /// the throw stay in place.
        /// </summary>
        public void AddingCustomDefinitionsToDictionary(
            Dictionary<string, CustomDefinitionInfos> customDefinitionsInfoDictionary)
        {
            // TryGetValue leaves a dictionary empty when its kind is absent. A null argument
            // throws NullReferenceException here, before anything is added.
            if (customDefinitionsInfoDictionary.TryGetValue("ConfigurationItem", out var customDefinitionInfos))
            {
                foreach (var customDefinitionInfo in customDefinitionInfos)
                {
                    this.ConfigurationItemCustomDefinitions.Add(
                        "ConfigurationItem." + customDefinitionInfo.CustomPropertyName, customDefinitionInfo);
                }
            }

            if (customDefinitionsInfoDictionary.TryGetValue("Element", out var elementCustomDefinitionInfos))
            {
                foreach (var customDefinitionInfo in elementCustomDefinitionInfos)
                {
                    // Element definitions are nested under the configuration item path, not under
                    // a bare "Element." prefix.
                    this.ElementCustomDefinitions.Add(
                        "ConfigurationItem.Element." + customDefinitionInfo.CustomPropertyName,
                        customDefinitionInfo);
                }
            }

            if (customDefinitionsInfoDictionary.TryGetValue("Project", out var projectCustomDefinitionInfos))
            {
                foreach (var customDefinitionInfo in projectCustomDefinitionInfos)
                {
                    this.ProjectCustomDefinitions.Add(
                        "Project." + customDefinitionInfo.CustomPropertyName, customDefinitionInfo);
                }
            }

            if (customDefinitionsInfoDictionary.TryGetValue("Proposal", out var proposalCustomDefinitionInfos))
            {
                foreach (var customDefinitionInfo in proposalCustomDefinitionInfos)
                {
                    this.ProposalCustomDefinitions.Add(
                        "Proposal." + customDefinitionInfo.CustomPropertyName, customDefinitionInfo);
                }
            }

            if (customDefinitionsInfoDictionary.TryGetValue("Company", out var companyCustomDefinitionInfos))
            {
                foreach (var customDefinitionInfo in companyCustomDefinitionInfos)
                {
                    // All four keys point to the same info object. For example, "Rating" yields
                    // "Proposal.Company1.Rating" through "Proposal.Company4.Rating".
                    this.CompanyCustomDefinitions.Add(
                        "Proposal.Company1." + customDefinitionInfo.CustomPropertyName, customDefinitionInfo);
                    this.CompanyCustomDefinitions.Add(
                        "Proposal.Company2." + customDefinitionInfo.CustomPropertyName, customDefinitionInfo);
                    this.CompanyCustomDefinitions.Add(
                        "Proposal.Company3." + customDefinitionInfo.CustomPropertyName, customDefinitionInfo);
                    this.CompanyCustomDefinitions.Add(
                        "Proposal.Company4." + customDefinitionInfo.CustomPropertyName, customDefinitionInfo);
                }
            }
        }
    }
}

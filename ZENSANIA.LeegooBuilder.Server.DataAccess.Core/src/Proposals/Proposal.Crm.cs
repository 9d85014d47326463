using System.Text.Json.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals
{
    /// <summary>
    /// Members the CRM import uses.
    /// </summary>
    public partial class Proposal
    {
        /// <summary>
        /// The proposal's technologies (not stored with the proposal row).
        /// </summary>
        public ProposalTechnologies ProposalTechnologies { get; set; }

        /// <summary>
        /// All items of the loaded configuration (empty when none is loaded).
        /// </summary>
        [JsonIgnore]
        public List<ConfigurationItem> ConfigurationItemList =>
            Configuration?.InDepth.Where(item => item != null).ToList() ?? new List<ConfigurationItem>();

        /// <summary>
        /// The top-level items of the configuration, which is created when none is loaded.
        /// </summary>
        [JsonIgnore]
        public TreeStructureItemCollection<ConfigurationItem> ConfigurationItemCollection =>
            (Configuration ??= new Core.Configuration.Configuration()).Root.RootTreeItem.Children;

        /// <summary>
        /// The proposal's properties by their path in the CRM gateway's local data model, with one entry per loaded
        /// custom value ("LeegooBuilderDataModel.Proposal.ProposalCustomDefinitionValues.Name").
        /// </summary>
        [JsonIgnore]
        public Dictionary<string, CrmGatewayPropertyInfo> PropertyCache
        {
            get
            {
                var result = CrmPropertyCache.Get(typeof(Proposal));
                if (ProposalCustomDefinitionValues != null)
                {
                    foreach (var item in ProposalCustomDefinitionValues.Where(item => !string.IsNullOrEmpty(item?.CustomPropertyName)))
                    {
                        var name = item.CustomPropertyName;
                        var entry = CrmPropertyCache.CustomDefinitionEntry($"LeegooBuilderDataModel.Proposal.{nameof(ProposalCustomDefinitionValues)}",
                            nameof(ProposalCustomDefinitionValueItem), name, item.CustomDataType, false, (root, value) =>
                            {
                                var valueItem = ((Proposal)root).ProposalCustomDefinitionValues?[name];
                                if (valueItem != null)
                                    valueItem.StringValue = value;
                            });
                        result[entry.FullyQualifiedPropertyName] = entry;
                    }
                }
                return result;
            }
        }
    }
}

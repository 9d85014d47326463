/*
 * Keeps custom-definition value items in a LeegooBuilderContainer and adds lookup by custom
 * property name. The constructors pass a list or sequence straight to the base container.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using System.Collections.Generic;
using System.Linq;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals
{
    [IsScriptRelevant]
    public class ProposalCustomDefinitionValues : LeegooBuilderContainer<ProposalCustomDefinitionValueItem>
    {
        /// <summary>
        /// Gets the Value by its PropertyName
        /// </summary>
        /// <param name="propertyName">name of property to get</param>
        /// <returns></returns>
        public ProposalCustomDefinitionValueItem this[string propertyName]
        {
            get
            {
                // Returns the first item whose definition's CustomPropertyName matches, ignoring
                // case under the current culture, so "color" finds "Color". Items without a
                // definition are skipped, and no match gives null.
                return this.FirstOrDefault(item => { return item.ProposalCustomDefinitionItem != null && item.ProposalCustomDefinitionItem.CustomPropertyName.Equals(propertyName, global::System.StringComparison.CurrentCultureIgnoreCase); });
            }
        }

        public ProposalCustomDefinitionValues()
        { }
        public ProposalCustomDefinitionValues(List<ProposalCustomDefinitionValueItem> list)
            : base(list)
        { }
        public ProposalCustomDefinitionValues(IEnumerable<ProposalCustomDefinitionValueItem> collection)
            : base(collection)
        { }
    }
}

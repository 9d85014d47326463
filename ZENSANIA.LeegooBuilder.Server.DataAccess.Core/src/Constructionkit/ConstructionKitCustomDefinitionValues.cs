/*
 * Holds a container of construction-kit custom values built on LeegooBuilderContainer and adds a
 * lookup by property name through the linked definitions.
 */
using System.Collections.Generic;
using System.Linq;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit
{
    [IsScriptRelevant]
    public class ConstructionKitCustomDefinitionValues : LeegooBuilderContainer<ConstructionKitCustomDefinitionValueItem>
    {
        /// <summary>
        /// Returns the first item whose definition's CustomPropertyName matches, ignoring case
        /// under the current culture, e.g. "color" finds "Color". Items without a definition are
        /// skipped, and null is returned when nothing matches.
        /// </summary>
        public ConstructionKitCustomDefinitionValueItem this[string propertyName]
        {
            get
            {
                return this.FirstOrDefault(item => item.ConstructionKitCustomDefinitionItem != null 
                    && item.ConstructionKitCustomDefinitionItem.CustomPropertyName.Equals(propertyName, global::System.StringComparison.CurrentCultureIgnoreCase));
            }
        }

        public ConstructionKitCustomDefinitionValues() : base()
        { }

        public ConstructionKitCustomDefinitionValues(List<ConstructionKitCustomDefinitionValueItem> list) : base(list)
        {
        }

        public ConstructionKitCustomDefinitionValues(IEnumerable<ConstructionKitCustomDefinitionValueItem> collection) : base(collection)
        {
        }
    }
}

/*
 * Collection of custom field value items built on LeegooBuilderContainer, adding lookup by
 * technical property name.
 */
#region Using_directives

using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using System.Linq;
using System.Collections.Generic;

#endregion

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration
{
    [IsScriptRelevant]
    public class ComponentCustomDefinitionValues : LeegooBuilderContainer<ComponentCustomDefinitionValueItem>
    {
        /// <summary>
        /// Returns the first item whose attached definition has the given CustomPropertyName,
        /// compared case-insensitively in the current culture; items without a definition are
        /// skipped, and null is returned when nothing matches.
        /// </summary>
        public ComponentCustomDefinitionValueItem this[string propertyName]
        {
            get
            {
                return this.FirstOrDefault(item => item.ComponentCustomDefinitionItem != null && item.ComponentCustomDefinitionItem.CustomPropertyName.Equals(propertyName, global::System.StringComparison.CurrentCultureIgnoreCase));
            }
        }

        public ComponentCustomDefinitionValues() : base() { }

        public ComponentCustomDefinitionValues(List<ComponentCustomDefinitionValueItem> list) : base(list) { }

        public ComponentCustomDefinitionValues(IEnumerable<ComponentCustomDefinitionValueItem> collection) : base(collection) { }
    }
}

/*
 * Holds an element's custom values and adds a lookup by custom property name on top of the base
 * container.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;


namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements
{
    [IsScriptRelevant]
    public class ElementCustomDefinitionValues : LeegooBuilderContainer<ElementCustomDefinitionValueItem>
    {        
        /// <summary>
        /// Returns the first item whose loaded definition's property name matches, ignoring case
        /// under the current culture, or null when none matches. Items without a loaded definition
        /// or without a name are never matched.
        /// </summary>
        public new ElementCustomDefinitionValueItem this[string propertyName] => this.FirstOrDefault(item => item.ElementCustomDefinitionItem != null && item.ElementCustomDefinitionItem.CustomPropertyName != null && item.ElementCustomDefinitionItem.CustomPropertyName.Equals(propertyName, StringComparison.CurrentCultureIgnoreCase));

        public ElementCustomDefinitionValues() : base()
        {
        }

        public ElementCustomDefinitionValues(List<ElementCustomDefinitionValueItem> list) : base(list)
        {
        }

        public ElementCustomDefinitionValues(IEnumerable<ElementCustomDefinitionValueItem> collection) : base(collection)
        {
        }
    }
}

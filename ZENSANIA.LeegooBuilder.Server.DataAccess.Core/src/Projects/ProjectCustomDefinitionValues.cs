/*
 * Collection of a project's custom values that adds lookup by custom property name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects
{
    [IsScriptRelevant]
	public partial class ProjectCustomDefinitionValues : LeegooBuilderContainer<ProjectCustomDefinitionValueItem>
	{
        public ProjectCustomDefinitionValueItem this[string propertyName]
        {
            get
            {
                // Matching ignores case in the current culture and returns the first hit; values
                // without a definition are skipped, and null means no match, e.g. this["color"]
                // finds the item for "Color".
                return this.FirstOrDefault(item => item.ProjectCustomDefinitionItem != null && item.ProjectCustomDefinitionItem.CustomPropertyName.Equals(propertyName, StringComparison.CurrentCultureIgnoreCase)); ;
            }
            
        }
		public ProjectCustomDefinitionValues()
		{
		}
		
		public ProjectCustomDefinitionValues(List<ProjectCustomDefinitionValueItem> list) : base(list)
		{
		}
		
		public ProjectCustomDefinitionValues(IEnumerable<ProjectCustomDefinitionValueItem> collection) : base(collection)
		{
		}			
	}
}

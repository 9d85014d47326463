/*
 * Declares data access for component custom definition values, mirroring the company values
 * contract: load one component's values in a given language, create a value bound to a component,
 * load one by primary key, and save one value or a list.
 */
using System;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration
{
	public interface IComponentCustomDefinitionValuesRepository : IBaseRepository
	{
		#region Methods

		ComponentCustomDefinitionValues LoadByComponentID(Guid componentID, string language);

		ComponentCustomDefinitionValueItem NewComponentCustomDefinitionValueItem(Guid componentID);

		#region BusinessObject

		ComponentCustomDefinitionValueItem? LoadByPrimaryKey(Guid primaryKey);
	
		ComponentCustomDefinitionValueItem? LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);

		CoreErrorInfo Save(ComponentCustomDefinitionValueItem componentCustomDefinitionValueItem);
		
		CoreErrorInfo Save(IList<ComponentCustomDefinitionValueItem> componentCustomDefinitionValueItem);

		#endregion

		#endregion
	}
}

/*
 * Declares a custom definition value entry with a settable Guid ID and string value, plus
 * read-only field metadata, and inherits change tracking and property change notifications.
 */
using System;
using System.ComponentModel;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions
{
	public interface IBaseCustomDefinitionValueInfo : IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields
	{
		Guid ID { get; set; }

		string Description { get; }
		string StringValue { get; set; }
		
		BaseCustomDefinitionValueInfo ValueInfo { get; }
		
		string CustomFieldName { get; }
		string CustomDataType { get; }
		string DataGroup { get; }
		int? CustomFieldLength { get; }
		int? CustomFieldScale { get; }
		
		string CustomPropertyName { get; }

	}
}

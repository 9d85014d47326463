using System;
using System.ComponentModel;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core
{
	/// <summary>
	/// Represents the custom definition info which means the properties and the custom table column of the custom definition source table.
	/// </summary>
	public interface IBaseCustomDefinitionInfo : IObjectWithChangeTracker, IControlFields, INotifyPropertyChanged, INotifyPropertyChanging
	{
		#region Properties

		/// <summary>
		/// Gets or sets the data type of the custom definition column in the custom definition source table.
		/// </summary>
		string CustomDataType { get; set; }

		/// <summary>
		/// Gets or sets the description of the custom definition column in the custom definition source table.
		/// </summary>
		string CustomFieldDescription { get; set; }

		/// <summary>
		/// Gets or sets the length of the custom definition column (SQL nvarchar) in the custom definition source table.
		/// </summary>
		int? CustomFieldLength { get; set; }

		/// <summary>
		/// Gets or sets the name of the custom definition column in the custom definition source table.
		/// </summary>
		string CustomFieldName { get; set; }

		/// <summary>
		/// Gets or sets the scale of the custom definition column (SQL float) in the custom definition source table.
		/// </summary>
		int? CustomFieldScale { get; set; }

		/// <summary>
		/// Gets or sets the name of the custom property.
		/// </summary>
		string CustomPropertyName { get; set; }

		/// <summary>
		/// Gets or sets the data group.
		/// </summary>
		string DataGroup { get; set; }

		/// <summary>
		/// Gets or sets the ID.
		/// </summary>
		Guid ID { get; set; }

		/// <summary>
		/// Gets or sets the sequential number.
		/// </summary>
		int? SequentialNumber { get; set; }

		/// <summary>
		/// Gets or sets the unit.
		/// </summary>
		int? Unit { get; set; }

		#endregion
	}
}

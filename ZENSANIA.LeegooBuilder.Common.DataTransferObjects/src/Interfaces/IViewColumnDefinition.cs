namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces
{
	using System;
	using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;

	/// <summary>
	/// provides the metadata of table columns
	/// </summary>
	public interface IViewColumnDefinition
	{
		/// <summary>
		/// the field description/comment for tooltipps
		/// </summary>
		string Comment { get; set; }
		/// <summary>
		/// number of digits (relevant only for some datataypes)
		/// </summary>
		int? Digits { get; set; }
		/// <summary>
		/// the kind of field(data-category), must be filled !
		/// <remarks>
		/// the must field is not checked for the usage-scenarios: 
		/// - the column fill process
		/// - updating filtering-meta-definitions
		/// </remarks>
		/// </summary>
		FieldCategory FieldCategory { get; set; }
		/// <summary>
		/// the fields datatype
		/// </summary>
		FieldDataType? FieldDataType { get; set; }
		/// <summary>
		/// database field name (as found in SQL)
		/// </summary>
		string FieldName { get; set; }
		/// <summary>
		/// defines the column regarding to the view (the left positioned, ..) 
		/// </summary>
		ColumnFixation? Fixed { get; set; }
		/// <summary>
		/// the column-name to display in the user-interface
		/// </summary>
		string HeaderText { get; set; }
		/// <summary>
		/// the Identifier for TableItem in TableItem[]
		/// </summary>
		Guid Id { get; set; }
		/// <summary>
		/// the column is view only
		/// </summary>
		bool IsViewOnly { get; set; }
		/// <summary>
		/// not used yet
		/// </summary>
		string Rule { get; set; }
		/// <summary>
		/// the statvar to be shown in the Status-column of the table, same as "ExtraInformation"
		/// </summary>
		string Status { get; set; }
		/// <summary>
		/// the specific function to be used on database
		/// </summary>
		SysCodeFunctionsType SysCodeFunction { get; set; }
		/// <summary>
		/// the tooltip for showing at hint at the column header
		/// </summary>
		string ToolTip { get; set; }
		/// <summary>
		/// the .Net .Net-DataType of the column-field
		/// </summary>
		Type DataType { get; set; }
		/// <summary>
		/// the max defined string length of the fielp
		/// </summary>
		int MaxLength { get; set; }
		/// <summary>
		/// user defined group name (LegacyDynamic)
		/// </summary>
		string DataGrp { get; set; }
		/// <summary>
		/// user defined DataGrid-Attribute (LegacyDynamic)
		/// </summary>
		string FontAttributes { get; set; }
		/// <summary>
		/// user defined fontsize (LegacyDynamic)
		/// </summary>
		double FontSize { get; set; }
		/// <summary>
		/// user defined column-font bold (LegacyDynamic)
		/// </summary>
		bool IsFontBold { get; set; }
		/// <summary>
		///  user defined column-font italic (LegacyDynamic)
		/// </summary>
		bool IsFontItalic { get; set; }
		/// <summary>
		/// user defined column-font underlined (LegacyDynamic)
		/// </summary>
		bool IsFontUnderline { get; set; }
		/// <summary>
		/// user defined column-width (LegacyDynamic)
		/// </summary>
		double Width { get; set; }
	}
}

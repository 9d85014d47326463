using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core
{
	/// <summary>
	/// Common interface for objects which can have data in CustomParams which will be saved to SQL.
	/// </summary>
	public interface ICustomizableObjectWithChangeTracker : IObjectWithChangeTracker
	{
		#region Properties

		/// <summary>
		/// List of custom parameters for use with insert/delete SQL statements for custom columns.
		/// Used to support additional data columns for the same table.
		/// WARNING: Do not allow users to alter these parameters because code will use them unchecked for SQL db!
		/// </summary>
		IList<CustomParam>? CustomSqlInsertParams { get; set; }

		/// <summary>
		/// List of custom parameters for use with custom update SQL statements for custom columns.
		/// Used to support additional data columns for the same table.
		/// WARNING: Do not allow users to alter these parameters because code will use them unchecked for SQL db!
		/// </summary>
		IList<CustomParam>? CustomSqlUpdateParams { get; set; }

		#endregion
	}
}

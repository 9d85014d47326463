/*
 * Sort direction for a custom table column; Ascending is value 0, the default.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomTables
{
	public enum ColumnSortMode
	{
		Ascending,
		Descending,
	}
}

using System;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core
{
	/// <summary>
	/// Maps a property or field to a column of the entity's table.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
	public class DatabaseFieldMappingAttribute : Attribute
	{
		/// <summary>
		/// The column name.
		/// </summary>
		public string DbField { get; set; }

		/// <summary>
		/// True when the column is (part of) the table's primary key.
		/// </summary>
		public bool IsPrimaryKey { get; set; }
	}
}

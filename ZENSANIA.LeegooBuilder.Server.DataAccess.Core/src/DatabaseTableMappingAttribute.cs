using System;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core
{
	/// <summary>
	/// Maps an entity class to its table.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	public class DatabaseTableMappingAttribute : Attribute
	{
		public DatabaseTableMappingAttribute(string tableName)
		{
			TableName = tableName;
		}

		public string TableName { get; }
	}
}

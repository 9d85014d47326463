using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ComplementTables
{
	/// <summary>
	/// Cache of table field names.
	/// </summary>
	internal class FieldNamesCache
	{
		#region private properties
		/// <summary>
		/// Keys compare with the default ordinal, case-sensitive string comparer, so table names
		/// differing only in case are cached separately. Not synchronized; concurrent Add calls
		/// need outside locking.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, string> Cache { get; set; }
		#endregion

		#region ctor
		/// <summary>
		/// Constructor.
		/// </summary>
		public FieldNamesCache()
		{
			Cache = new System.Collections.Generic.Dictionary<string, string>();
		}
		#endregion

		#region public methods
		/// <summary>
		/// Adds a table field names to the cache.
		/// </summary>
		/// <param name="tableName">
		/// Table name.
		/// </param>
		/// <param name="fieldNamesAsCommaSeperatedString">
		/// Field names as comma separated string.
		/// </param>
		public void Add(string tableName, string fieldNamesAsCommaSeperatedString)
		{
			// Indexer assignment overwrites an existing entry, so re-adding a table replaces its
			// field names instead of throwing on a duplicate key. A null table name throws
			// ArgumentNullException.
			Cache[tableName] = fieldNamesAsCommaSeperatedString;
		}

		/// <summary>
		/// Read a cached table field names.
		/// </summary>
		/// <param name="tableName">
		/// Table name.
		/// </param>
		/// <param name="fieldNamesAsCommaSeperatedString">
		/// Field names as comma separated string.
		/// </param>
		/// <returns>
		/// <c>true</c> if the table's field names is read; otherwise, <c>false</c>.
		/// </returns>
		public bool Read(string tableName, out string fieldNamesAsCommaSeperatedString)
		{
			// On a miss this returns false and sets the out value to null, so callers must check
			// the result before using the string.
			return Cache.TryGetValue(tableName, out fieldNamesAsCommaSeperatedString);
		}
		#endregion
	}

	/// <summary>
	/// The table entries are left unassigned by the constructor and stay null until set; only the
	/// field names cache is created here.
	/// </summary>
	internal class ComplementTablesSettings
	{
		// configurable complement table entries
		internal ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.ComplementTables ComplementTables;
		internal ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.ComplementTables ComplementTablesToProject;
		internal ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.ComplementTables ComplementTablesToProposal;
		internal ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.ComplementTables ComplementTablesToConfigurationItem;
		internal ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.ComplementTables ComplementTablesToUserTable;

		// cache
		internal FieldNamesCache FieldNamesCache;

		#region ctor
		/// <summary>
		/// Constructor.
		/// </summary>
		public ComplementTablesSettings()
		{
			// Created eagerly so the cache can be used without a null check even before any table
			// entry is set.
			FieldNamesCache = new FieldNamesCache();
		}
		#endregion		
	}
}

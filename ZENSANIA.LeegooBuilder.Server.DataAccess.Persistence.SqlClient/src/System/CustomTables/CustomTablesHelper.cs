/*
 * Reads SQL Server table metadata (columns, primary keys, base tables and indexes) from
 * INFORMATION_SCHEMA and the sys catalog views into the CustomTables model, and builds T-SQL
 * scripts that create, alter, rebuild, index or drop those tables. Each reader opens its own
 * connection through DataRepository.Provider and binds @p1, plus @p2 when a schema is given,
 * through a one- or two-parameter mapper. Each reader calls AcceptChanges on what it loads, so the
 * loaded state becomes the baseline. GetAlterTableSql compares a table against that baseline
 * through State() and GetOriginalValue, and it falls back to GetRecreateTableSql, which calls
 * GetCreateTableSql and then GetAlterTableSql again. Scripts separate their batches with
 * SqlScriptDelimiter lines, which RegexSqlScriptDelimiter matches.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System.CustomTables
{
	using global::System;
	using global::System.Collections.Generic;
	using global::System.ComponentModel;
	using global::System.Data;
	using global::System.Data.Common;
	using global::System.Diagnostics;
	using global::System.Globalization;
	using global::System.IO;
	using global::System.Linq;
	using global::System.Runtime.Serialization;
	using global::System.Text;
	using global::System.Text.RegularExpressions;

	using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomTables;
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;

	using Microsoft.Practices.EnterpriseLibrary.Data;

	using CustomTables = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomTables;
	using MapBuilder = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;

	public static class CustomTablesHelper
	{
		/// <summary>
		/// Returns the columns of tableName in ordinal order and marks a column as a primary key
		/// when its name is among the table's PRIMARY KEY constraint columns; an unknown table
		/// yields an empty collection.
		/// </summary>
		public static CustomTables.Columns GetColumns(String tableName, String schema = null)
		{
			var filter = new CustomTables.Columns();
			// The batch returns two result sets, the primary key column names first and the column
			// rows appended below, and both read @p1.
			var sql = @"
select c.COLUMN_NAME, COLUMNPROPERTY(OBJECT_ID(c.TABLE_SCHEMA + '.' + c.TABLE_NAME), c.COLUMN_NAME, 'IsIdentity')
from INFORMATION_SCHEMA.KEY_COLUMN_USAGE c
join INFORMATION_SCHEMA.TABLE_CONSTRAINTS p on p.CONSTRAINT_NAME = c.CONSTRAINT_NAME
where c.TABLE_NAME = @p1 and p.CONSTRAINT_TYPE = 'PRIMARY KEY'
";


			IParameterMapper parametersMap;
			Object[] parameters;

			if (String.IsNullOrEmpty(schema))
			{
				sql += @"select COLUMN_NAME, ORDINAL_POSITION, IS_NULLABLE, DATA_TYPE, CHARACTER_MAXIMUM_LENGTH, NUMERIC_PRECISION, NUMERIC_SCALE, DATETIME_PRECISION
                        from INFORMATION_SCHEMA.COLUMNS where TABLE_NAME = @p1 ORDER BY ORDINAL_POSITION";

				parametersMap = new OneParameterMapper();
				parameters = new Object[] {tableName};
			}
			else
			{
				sql += @"select COLUMN_NAME, ORDINAL_POSITION, IS_NULLABLE, DATA_TYPE, CHARACTER_MAXIMUM_LENGTH, NUMERIC_PRECISION, NUMERIC_SCALE, DATETIME_PRECISION
                        from INFORMATION_SCHEMA.COLUMNS where TABLE_NAME = @p1 and TABLE_SCHEMA = @p2 ORDER BY ORDINAL_POSITION";

				parametersMap = new TwoParameterMapper();
				parameters = new Object[] {tableName, schema};
			}


			using (var database = DataRepository.Provider.CreateTransaction())
			{
				using (var command = database.Database.GetSqlStringCommand(sql))
				{
					command.CommandTimeout = DataRepository.Provider.DefaultCommandTimeout;

					// Null parameter values are bound as DBNull.Value.
					parametersMap.AssignParameters(command, parameters.Select(x => x ?? DBNull.Value).ToArray());


					var rowMapper = MapBuilder<ColumnInfo>.MapAllProperties()
						.MapByName(x => x.COLUMN_NAME)
						.MapByName(x => x.ORDINAL_POSITION)
						.MapByName(x => x.IS_NULLABLE)
						.MapByName(x => x.DATA_TYPE)
						.MapByName(x => x.CHARACTER_MAXIMUM_LENGTH)
						.MapByName(x => x.NUMERIC_PRECISION)
						.MapByName(x => x.NUMERIC_SCALE)


						.Build();

					using (var reader = new NullableDataReader(database.Database.ExecuteReader(command)))
					{
						var pKeys = new List<String>();

						// Only column 0, the key column name, is read from the first result set.
						while (reader.Read())
						{
							pKeys.Add((String)reader[0]);
						}

						// Moves to the second result set, which holds the column rows.
						if (reader.NextResult())
						{
							while (reader.Read())
							{
								var c = rowMapper.MapRow(reader);
								var column = new CustomTables.Column();
								// Copies the mapped row into a model column; AcceptChanges then
								// records the loaded values as the originals that GetAlterTableSql
								// later compares against.
								c.Assign(column);
								column._IsPrimaryKey = pKeys.Contains(column.ColumnName);
								column.AcceptChanges();

								filter.Add(column);
							}
						}
					}
				}
			}

			return filter;
		}


		/// <summary>
		/// likeTableName is a LIKE pattern, so the default "%" lists every base table; the
		/// TABLE_TYPE filter leaves out views.
		/// </summary>
		public static Tables GetTables(String likeTableName = "%", String schema = null)
		{
			var tables = new Tables();

			String sql;
			IParameterMapper parametersMap;
			Object[] parameters;

			if (String.IsNullOrEmpty(schema))
			{
				sql = "select TABLE_NAME from INFORMATION_SCHEMA.TABLES where TABLE_NAME like @p1 and TABLE_TYPE = 'BASE TABLE'";

				parametersMap = new OneParameterMapper();
				parameters = new Object[] {likeTableName};
			}
			else
			{
				sql = "select TABLE_NAME from INFORMATION_SCHEMA.TABLES where TABLE_NAME like @p1 and TABLE_SCHEMA = @p2 and TABLE_TYPE = 'BASE TABLE'";

				parametersMap = new TwoParameterMapper();
				parameters = new Object[] {likeTableName, schema};
			}

			using (var database = DataRepository.Provider.CreateTransaction())
			{
				using (var command = database.Database.GetSqlStringCommand(sql))
				{
					command.CommandTimeout = DataRepository.Provider.DefaultCommandTimeout;

					if (parametersMap != null) parametersMap.AssignParameters(command, parameters.Select(x => x ?? DBNull.Value).ToArray());

					var rowMapper = MapBuilder.FieldMapBuilder<Table>.MapAllFields()
						.Map(x => x._TableName).ToColumn("TABLE_NAME")
						.Build();

					using (var reader = new NullableDataReader(database.Database.ExecuteReader(command)))
					{
						while (reader.Read())
						{
							var t = rowMapper.MapRow(reader);
							t.AcceptChanges();

							tables.Add(t);
						}
					}
				}
			}

			return tables;
		}

		public static Indexes GetIndexes(String tableName, String schema = null)
		{
			var dbIndexes = new Indexes();

			String sql;
			IParameterMapper parametersMap;
			Object[] parameters;

			if (String.IsNullOrEmpty(schema))
			{
				// "i.name is not null" skips heap entries, and "key_ordinal > 0" keeps only key
				// columns, which leaves out included columns.
				sql = @"select i.name as index_name, c.name as column_name, i.is_unique, ic.is_descending_key, i.is_primary_key, i.type_desc, ic.index_column_id from sys.objects t
join sys.indexes i on t.object_id = i.object_id
join sys.index_columns ic on ic.index_id = i.index_id and ic.object_id = t.object_id
join sys.columns c on c.column_id = ic.column_id and c.object_id = t.object_id
where t.name=@p1 and i.name is not null and ic.key_ordinal > 0
order by i.name, ic.key_ordinal";

				parametersMap = new OneParameterMapper();
				parameters = new Object[] {tableName};
			}
			else
			{
				sql = @"select i.name as index_name, c.name as column_name, i.is_unique, ic.is_descending_key, i.is_primary_key, i.type_desc, ic.index_column_id from sys.objects t
join sys.indexes i on t.object_id = i.object_id
join sys.index_columns ic on ic.index_id = i.index_id and ic.object_id = t.object_id
join sys.columns c on c.column_id = ic.column_id and c.object_id = t.object_id
join sys.schemas s on s.schema_id = t.schema_id
where t.name=@p1 and s.name = @p2 and i.name is not null and ic.key_ordinal > 0
order by i.name, ic.key_ordinal";

				parametersMap = new TwoParameterMapper();
				parameters = new Object[] { tableName, schema };
			}

			// Holds one flat row per index key column; the rows are grouped into indexes below.
			var indexDictionary = new List<IndexInfo>();

			using (var database = DataRepository.Provider.CreateTransaction())
			{
				using (var command = database.Database.GetSqlStringCommand(sql))
				{
					command.CommandTimeout = DataRepository.Provider.DefaultCommandTimeout;

					parametersMap.AssignParameters(command, parameters.Select(x => x ?? DBNull.Value).ToArray());


					var rowMapper = MapBuilder<IndexInfo>.MapAllProperties()
						.MapByName(x => x.index_name)
						.MapByName(x => x.column_name)
						.MapByName(x => x.is_descending_key)
						.MapByName(x => x.is_primary_key)
						.MapByName(x => x.is_unique)
						.Build();

					using (var reader = new NullableDataReader(database.Database.ExecuteReader(command)))
					{
						

						while (reader.Read())
						{
							var index = rowMapper.MapRow(reader);
							indexDictionary.Add(index);
						}
					}
				}
			}


			// Rows of one index share its name, uniqueness, type and primary key flag, so each
			// group becomes one Index. For example, rows (IX_A, Col1, 1) and (IX_A, Col2, 2)
			// become index IX_A on Col1 then Col2. The index is clustered when type_desc is
			// "CLUSTERED".
			foreach (var t in indexDictionary.GroupBy(i => new { i.index_name, i.is_unique, i.type_desc, i.is_primary_key })
								.Select(g => new { g.Key.index_name, IsUnique = g.Key.is_unique == 1, IsClustered = g.Key.type_desc == "CLUSTERED", IsPrimaryKey = g.Key.is_primary_key == 1, Columns = g.OrderBy(x => x.index_column_id) }))
			{
				var index = new CustomTables.Index();
				index.Name = t.index_name;
				index.IsUnique = t.IsUnique;
				index.IsClustered = t.IsClustered;
				index.IsPrimaryKey = t.IsPrimaryKey;

				foreach (var c in t.Columns)
				{
					// A descending key maps to Descending and any other key maps to Ascending;
					// SequentialNumber keeps the catalog's index_column_id.
					var column = new IndexColumn(c.column_name) {SortMode = c.is_descending_key == 1 ? ColumnSortMode.Descending : ColumnSortMode.Ascending, SequentialNumber = c.index_column_id};
					index.Columns.Add(column);
				}

				index.AcceptChanges();

				dbIndexes.Add(index);
			}

			return dbIndexes;
		}

		/// <summary>
		/// Writes one line per column. If any column is a primary key, it adds a clustered
		/// PK_&lt;table&gt; constraint over those columns in collection order, then a
		/// newsequentialid() default for each Guid key column. GetAlterTableSql relies on these
		/// constraint names when it renames them.
		/// </summary>
		public static String GetCreateTableSql(CustomTables.Table table, String schema = "dbo")
		{
			var sql = new StringBuilder();

			sql.AppendLine("CREATE TABLE[" + EscapeIdentifier(schema) + "].[" + EscapeIdentifier(table.TableName) + "](");
			
			foreach (Column column in table.Columns)
			{
				sql.AppendLine("[" + EscapeIdentifier(column.ColumnName) + "] " + column.ColumnDataTypeSql() + " " + (column.AllowNulls ? "NULL" : "NOT NULL") + ",");
			}

			var pKeyArray = table.Columns.Where(x => x.IsPrimaryKey).ToArray();
			if (pKeyArray.Length > 0)
			{
				sql.AppendLine("CONSTRAINT [PK_" + EscapeIdentifier(table.TableName) + "] PRIMARY KEY CLUSTERED");
				sql.AppendLine("(");
				for (var i = 0; i < pKeyArray.Length; i++)
				{
					sql.AppendLine("[" + EscapeIdentifier(pKeyArray[i].ColumnName) + "] ASC" + (i < pKeyArray.Length - 1 ? "," : ""));
				}
				sql.AppendLine(")");


				// Closes the column list after the constraint block; without key columns the list
				// is closed just below instead.
				sql.AppendLine(") ON[PRIMARY]");
			}
			else
			{
				sql.AppendLine(")");
			}

			sql.AppendLine(SqlScriptDelimiter);

			if (pKeyArray.Length > 0)
			{
				for (var i = 0; i < pKeyArray.Length; i++)
				{
					// i counts all key columns, so the number in the default's name follows the
					// column's place among the keys. With Guid keys Id and Sub on table Orders,
					// the defaults are DF_Orders_GUID and DF1_Orders_GUID, because a null format
					// argument prints as nothing.
					if (pKeyArray[i].DataType == typeof(Guid))
					{
						sql.AppendLine(String.Format(@"ALTER TABLE [{0}].[{1}] ADD  CONSTRAINT [DF{2}_{3}_GUID]  DEFAULT (newsequentialid()) FOR [{4}]", EscapeIdentifier(schema), EscapeIdentifier(table.TableName), (i > 0 ? (Int32?)i : null), EscapeIdentifier(table.TableName), EscapeIdentifier(pKeyArray[i].ColumnName)));
						
					}
				}

				sql.AppendLine(SqlScriptDelimiter);
			}

			return sql.ToString();
		}

		/// <summary>
		/// Runs the DROP in an explicit transaction: it commits after the statement succeeds, and
		/// otherwise rolls back and rethrows. Names are bracket-escaped the same way
		/// EscapeIdentifier does it.
		/// </summary>
		public static void DropTable(String tableName, String schema = "dbo")
		{
			using (var mgr = DataRepository.Provider.CreateTransaction())
			{
				mgr.BeginTransaction();

				using (var command = mgr.Database.GetSqlStringCommand(@"DROP TABLE [" + schema?.Replace("]", "]]") + "].[" + tableName?.Replace("]", "]]") + "]"))
				{
					command.CommandTimeout = DataRepository.Provider.DefaultCommandTimeout;

					try
					{
						Utility.ExecuteNonQuery(mgr, command);

						mgr.Commit();
					}
					catch
					{
						mgr.Rollback();
						throw;
					}
				}
			}
		}

		public static String ColumnDataTypeSql(this CustomTables.Column column)
		{
			if (column.ColumnDataType == CustomTableColumnDataType.Char ||
				column.ColumnDataType == CustomTableColumnDataType.NChar ||
				column.ColumnDataType == CustomTableColumnDataType.VarChar ||
				column.ColumnDataType == CustomTableColumnDataType.NVarChar ||
				column.ColumnDataType == CustomTableColumnDataType.VarBinary ||
				column.ColumnDataType == CustomTableColumnDataType.Binary)
			{
				// Character and binary types take their length in parentheses. A length of -1
				// prints as MAX, so length 50 gives [type](50) and length -1 gives [type](MAX).
				return String.Format(CultureInfo.InvariantCulture, "[{0}]({1})", EscapeIdentifier(column.ColumnDataTypeString), column.ColumnLength == -1 ? "MAX" : column.ColumnLength.ToString());
			}
			if (column.ColumnDataType == CustomTableColumnDataType.DateTime2 ||
				column.ColumnDataType == CustomTableColumnDataType.Datetimeoffset ||
				column.ColumnDataType == CustomTableColumnDataType.Time)
			{
				// For these types ColumnLength holds the fractional-second precision, which
				// GetColumnsBySchema fills from NumericScale.
				return String.Format(CultureInfo.InvariantCulture, "[{0}]({1})", EscapeIdentifier(column.ColumnDataTypeString), column.ColumnLength);
			}
			if (column.ColumnDataType == CustomTableColumnDataType.Numeric)
			{
				// ColumnLength is the precision and ColumnScale is the scale, so 18 and 2 give
				// [type](18,2).
				return String.Format(CultureInfo.InvariantCulture, "[{0}]({1},{2})", EscapeIdentifier(column.ColumnDataTypeString), column.ColumnLength, column.ColumnScale);
			}

			return String.Format(CultureInfo.InvariantCulture, "[{0}]", EscapeIdentifier(column.ColumnDataTypeString));
		}

		/// <summary>
		/// A null value, or any value that has no case in the switch, falls through to the
		/// exception.
		/// </summary>
		public static SqlDbType GetSqlDbType(this CustomTableColumnDataType? dataType)
		{
			if (dataType.HasValue)
			{
				switch (dataType.Value)
				{
					case CustomTableColumnDataType.Uniqueidentifier:
						return SqlDbType.UniqueIdentifier;
					case CustomTableColumnDataType.Integer:
						return SqlDbType.Int;
					case CustomTableColumnDataType.Float:
						return SqlDbType.Float;
					case CustomTableColumnDataType.Numeric:
						return SqlDbType.Decimal;
					case CustomTableColumnDataType.NVarChar:
						return SqlDbType.NVarChar;
					case CustomTableColumnDataType.NChar:
						return SqlDbType.NChar;
					case CustomTableColumnDataType.DateTime:
						return SqlDbType.DateTime;
					case CustomTableColumnDataType.Real:
						return SqlDbType.Real;
					case CustomTableColumnDataType.VarChar:
						return SqlDbType.VarChar;
					case CustomTableColumnDataType.Char:
						return SqlDbType.Char;
					case CustomTableColumnDataType.DateTime2:
						return SqlDbType.DateTime2;
					case CustomTableColumnDataType.Datetimeoffset:
						return SqlDbType.DateTimeOffset;
					case CustomTableColumnDataType.Date:
						return SqlDbType.Date;
					case CustomTableColumnDataType.Time:
						return SqlDbType.Time;
					case CustomTableColumnDataType.Binary:
						return SqlDbType.Binary;
					case CustomTableColumnDataType.VarBinary:
						return SqlDbType.VarBinary;
					case CustomTableColumnDataType.Image:
						return SqlDbType.Image;
					case CustomTableColumnDataType.Boolean:
						return SqlDbType.Bit;
					default:
						break;
				}
			}
			throw new Exception($"Type {dataType} can not be maped to the SqlDbType");
		}

		/// <summary>
		/// Builds the script in this order: table rename, column drops, column adds, column
		/// renames, and finally a full rebuild when a column change can't be done in place. Later
		/// statements use the new table name because the rename comes first.
		/// </summary>
		public static String GetAlterTableSql(CustomTables.Table table, String schema = "dbo")
		{
			var alterTableSql = new StringBuilder();

			Object originalValue;

			var pKeyColumns = table.Columns.Where(x => x.IsPrimaryKey).ToArray();

			// The rename runs only for a modified table whose recorded original name differs from
			// the current one.
			if (table.State() == ObjectState.Modified && table.GetOriginalValue("TableName", out originalValue) && table.TableName != (String)originalValue)
			{
				// Names inside the bracketed object path sit in brackets within an N'...' literal,
				// so they get both escapes. The new name is not bracketed, so it only gets
				// quote-escaped.
				var schemaLiteral = EscapeLiteral(EscapeIdentifier(schema));
				var originalNameLiteral = EscapeLiteral(EscapeIdentifier((String)originalValue));
				var newNameLiteral = EscapeLiteral(table.TableName);

				alterTableSql.AppendLine($"EXEC sp_rename N'[{schemaLiteral}].[{originalNameLiteral}]', N'{newNameLiteral}'");
				alterTableSql.AppendLine(SqlScriptDelimiter);

				if (pKeyColumns.Length > 0)
				{
					// Renames the PK and Guid default constraints using GetCreateTableSql's
					// naming, with the same numbering over all key columns.
					alterTableSql.AppendLine($"EXEC sp_rename N'[{schemaLiteral}].[PK_{originalNameLiteral}]', N'PK_{newNameLiteral}', 'OBJECT'");
					alterTableSql.AppendLine(SqlScriptDelimiter);

					for (var i = 0; i < pKeyColumns.Length; i++)
					{
						if (pKeyColumns[i].DataType == typeof(Guid))
						{
							alterTableSql.AppendLine(String.Format(@"EXEC sp_rename N'[{0}].[DF{1}_{2}_GUID]', N'DF{3}_{4}_GUID', 'OBJECT'", schemaLiteral, i > 0 ? (Int32?)i : null, originalNameLiteral, i > 0 ? (Int32?)i : null, newNameLiteral));
							alterTableSql.AppendLine(SqlScriptDelimiter);
						}
					}
				}
			}
			// columns to delete
			foreach (var column in table.Columns.DeletedItems)
			{
				alterTableSql.AppendLine("ALTER TABLE [" + EscapeIdentifier(schema) + "].[" + EscapeIdentifier(table.TableName) + "] DROP COLUMN [" + EscapeIdentifier(column.ColumnName) + "]");
				alterTableSql.AppendLine(SqlScriptDelimiter);
			}

			// columns to add
			foreach (var column in table.Columns.Where(x => x.State() == ObjectState.Added))
			{
				alterTableSql.Append("ALTER TABLE [" + EscapeIdentifier(schema) + "].[" + EscapeIdentifier(table.TableName) + "] ADD ");
				column.WriteSql(alterTableSql);
				alterTableSql.AppendLine();
				alterTableSql.AppendLine(SqlScriptDelimiter);
			}
			
			// Becomes true at the first modified column whose change needs a rebuild; once it is
			// true, later columns are only checked for renames.
			var recreateTable = false;

			// columns to alter
			foreach (var column in table.Columns.Where(x => x.State() == ObjectState.Modified))
			{
				// A pure rename is done with sp_rename and does not force a rebuild on its own.
				if (column.GetOriginalValue("ColumnName", out originalValue))
				{
					if (column.ColumnName != (String)originalValue)
					{
						alterTableSql.AppendLine(String.Format("EXECUTE sp_rename N'[{0}].[{1}].[{2}]', N'{3}', 'COLUMN'", EscapeLiteral(EscapeIdentifier(schema)), EscapeLiteral(EscapeIdentifier(table.TableName)), EscapeLiteral(EscapeIdentifier((String)originalValue)), EscapeLiteral(column.ColumnName)));
						alterTableSql.AppendLine(SqlScriptDelimiter);
					}
				}

				if (!recreateTable)
				{
					// A change to order, data type, nullability, length or scale forces a rebuild.
					// For example, an NVarChar length going from 50 to 100 sets this flag.
					recreateTable =
						(column.GetOriginalValue("SequentialNumber", out originalValue) && column.SequentialNumber != (Int32)originalValue) ||
						(column.GetOriginalValue("ColumnDataType", out originalValue) && column.ColumnDataType != originalValue as CustomTableColumnDataType?) ||
						(column.GetOriginalValue("AllowNulls", out originalValue) && column.AllowNulls != (Boolean)originalValue) ||
						(column.GetOriginalValue("ColumnLength", out originalValue) && column.ColumnLength != (Int32)originalValue) ||
						(column.GetOriginalValue("ColumnScale", out originalValue) && column.ColumnScale != (Int32)originalValue);
				}

			}

			// The rebuild is appended last, so it copies from a table that already has the drops,
			// adds and renames above, and its column list matches the current columns.
			if (recreateTable)
			{
				var sqlRecreateTable = GetRecreateTableSql(table, schema);
				alterTableSql.AppendLine(sqlRecreateTable);
			}

			return alterTableSql.ToString();
		}

		/// <summary>
		/// Creates tmp_&lt;name&gt; with the current column definitions, copies the rows across,
		/// drops the original, and then renames tmp_&lt;name&gt; back through GetAlterTableSql.
		/// </summary>
		public static String GetRecreateTableSql(CustomTables.Table table, String schema = "dbo")
		{
			var tmpTable = table.Clone() as CustomTables.Table;
			tmpTable.Columns = table.Columns.Clone() as CustomTables.Columns;
			tmpTable.TableName = "tmp_" + table.TableName;
			tmpTable.AcceptChanges();

			var sql = GetCreateTableSql(tmpTable, schema);
			var sqlBulder = new StringBuilder();
			sqlBulder.AppendLine(sql);

			


			sqlBulder.AppendLine("INSERT INTO [" + EscapeIdentifier(schema) + "].[" + EscapeIdentifier(tmpTable.TableName) + "] (" + String.Join(",", table.Columns.Select(x => "[" + EscapeIdentifier(x.ColumnName) + "]")) + ")");
			// getColumnExpr wraps NOT NULL columns in ISNULL, so rows holding NULL in a column
			// that is now NOT NULL can still be copied.
			sqlBulder.Append("SELECT " + String.Join(",", table.Columns.Select(x => getColumnExpr(x))) + " FROM [" + EscapeIdentifier(schema) + "].[" + EscapeIdentifier(table.TableName) + "]\r\n");

			sqlBulder.AppendLine(SqlScriptDelimiter);

			// Dropping the original frees its name for the rename back.
			sqlBulder.AppendLine("DROP TABLE [" + EscapeIdentifier(schema) + "].[" + EscapeIdentifier(table.TableName) + "]");
			sqlBulder.AppendLine(SqlScriptDelimiter);

			// Setting the name back after AcceptChanges makes tmpTable differ from its accepted
			// tmp_ name. GetAlterTableSql then emits the sp_rename calls for the table, its PK and
			// its Guid defaults.
			tmpTable.TableName = table.TableName;
			var alterSql = GetAlterTableSql(tmpTable, schema);
			sqlBulder.AppendLine(alterSql);
			
			return sqlBulder.ToString();
		}

		/// <summary>
		/// Returns the SELECT expression used to copy one column into the rebuilt table.
		/// </summary>
		private static String getColumnExpr(CustomTables.Column column)
		{
			var columnName = "[" + EscapeIdentifier(column.ColumnName) + "]";

			// Predefined and nullable columns are copied unchanged.
			if (column.Predefined || column.AllowNulls)return columnName;

			switch (column.ColumnDataType)
			{
				case CustomTableColumnDataType.Uniqueidentifier:
					// NULL identifiers become the empty Guid.
					return String.Format("ISNULL({0}, '{1}')", columnName, Guid.Empty);
				case CustomTableColumnDataType.Integer:
				case CustomTableColumnDataType.Numeric:
				case CustomTableColumnDataType.Real:
				case CustomTableColumnDataType.Float:
					return "ISNULL(" + columnName + ", 0)";
				case CustomTableColumnDataType.Char:
				case CustomTableColumnDataType.NChar:
				case CustomTableColumnDataType.VarChar:
				case CustomTableColumnDataType.NVarChar:
					return "ISNULL(" + columnName + ", '')";
				case CustomTableColumnDataType.DateTime:
					// cast(0 as datetime) is 1900-01-01; the date and time cases below convert
					// that same value.
					return "ISNULL(" + columnName + ", cast(0 as datetime))";
				case CustomTableColumnDataType.Date:
					return "ISNULL(" + columnName + ", CONVERT(DATE, cast(0 as datetime)))";
				case CustomTableColumnDataType.DateTime2:
					return "ISNULL(" + columnName + ", CONVERT(DATETIME2, cast(0 as datetime)))";
				case CustomTableColumnDataType.Datetimeoffset:
					return "ISNULL(" + columnName + ", CONVERT(DATETIMEOFFSET, cast(0 as datetime)))";
				case CustomTableColumnDataType.Time:
					return "ISNULL(" + columnName + ", CONVERT(TIME, cast(0 as datetime)))";
				case CustomTableColumnDataType.Boolean:
					return "ISNULL(" + columnName + ", CONVERT(BIT, 0))";
				default:
					break;
			}
			// Types without a case, such as Binary, VarBinary and Image, are copied unchanged.
			return columnName;
		}

		/// <summary>
		/// Doubles every ] so a name can sit inside [...]: a]b becomes a]]b. Null stays null.
		/// </summary>
		private static String EscapeIdentifier(String name)
		{
			return name?.Replace("]", "]]");
		}

		/// <summary>
		/// Doubles every ' so a value can sit inside an N'...' literal. Null stays null.
		/// </summary>
		private static String EscapeLiteral(String value)
		{
			return value?.Replace("'", "''");
		}

		/// <summary>
		/// Drops each deleted index, then writes CREATE for each added or modified index; a table
		/// with no Indexes collection yields an empty string.
		/// </summary>
		public static String GetCreateIndexesSql(CustomTables.Table table, String schema = "dbo")
		{
			if (table.Indexes == null) return string.Empty;

			var createIndexSql = new StringBuilder();

			// remove indexes
			foreach (var index in table.Indexes.DeletedItems)
			{
				createIndexSql.AppendLine("DROP INDEX [" + EscapeIdentifier(index.Name) + "] ON  [" + EscapeIdentifier(schema) + "].[" + EscapeIdentifier(table.TableName) + "]");
				createIndexSql.AppendLine(SqlScriptDelimiter);
			}

			foreach (var index in table.Indexes.Where(x => x.State() == ObjectState.Added || x.State() == ObjectState.Modified))
			{
				// Every index created here is NONCLUSTERED, and UNIQUE is added only when the
				// index is unique.
				createIndexSql.AppendLine("CREATE " + (index.IsUnique ? "UNIQUE" : "") + " NONCLUSTERED INDEX [" + EscapeIdentifier(index.Name) + "] ON [" + EscapeIdentifier(schema) + "].[" + EscapeIdentifier(table.TableName) + "]");
				createIndexSql.AppendLine("(");
				// Columns are listed in collection order with ASC or DESC taken from SortMode.
				createIndexSql.Append(String.Join(",", index.Columns.Select(x => "[" + EscapeIdentifier(Convert.ToString(x.Column)) + "] " + (x.SortMode == ColumnSortMode.Ascending ? "ASC" : "DESC"))) + "\r\n");
				createIndexSql.AppendLine(")");
				// DROP_EXISTING = ON lets a modified index replace the existing one of the same
				// name in one statement; an added index uses OFF because no index exists yet.
				createIndexSql.AppendLine("WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = OFF, DROP_EXISTING = " + (index.State() == ObjectState.Added ? "OFF" : "ON") + ", ONLINE = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]");
			}

			return createIndexSql.ToString();
		}

		/// <summary>
		/// Turns a schema table, laid out like DbDataReader.GetSchemaTable output, into model
		/// columns; a null schema returns null.
		/// </summary>
		public static CustomTables.Columns GetColumnsBySchema(DataTable schema)
		{
			if (schema == null)return null;

			var columns = new CustomTables.Columns();

			foreach (var dataRow in schema.Rows.OfType<DataRow>())
			{
				var column = new CustomTables.Column {
					SequentialNumber = dataRow.Field<int>("ColumnOrdinal"),
					ColumnName = dataRow.Field<String>("ColumnName"), 
					ColumnDataTypeString = dataRow.Field<String>("DataTypeName"), 
					AllowNulls = dataRow.Field<Boolean>("AllowDBNull")
				};

				switch (column.ColumnDataTypeString)
				{
					case "nchar":
					case "nvarchar":
					case "char":
					case "varchar":
					case "varbinary":
					case "binary":
						{
							// A size of int.MaxValue, which marks max-length types, is stored as
							// -1 so that ColumnDataTypeSql writes MAX.
							column.ColumnLength = dataRow.Field<int>("ColumnSize");
							if (column.ColumnLength == int.MaxValue)
								column.ColumnLength = -1;
						}
						break;
					case "datetime":
						{
							column.ColumnLength = dataRow.Field<Int16>("NumericPrecision");
						}
						break;
					case "datetime2":
					case "time":
					case "datetimeoffset":
						{
							// Stores the fractional-second precision, which these types report as
							// NumericScale, in ColumnLength to match ColumnDataTypeSql.
							column.ColumnLength = dataRow.Field<Int16>("NumericScale");
						}
						break;
                    default:
						{
							// Other types store precision in ColumnLength and scale in
							// ColumnScale, as the Numeric case of ColumnDataTypeSql expects.
							column.ColumnLength = dataRow.Field<Int16>("NumericPrecision");
							column.ColumnScale = dataRow.Field<Int16>("NumericScale");
						}
						break;
				}

				columns.Add(column);
			}

			return columns;
		}

		/// <summary>
		/// Matches any line that holds only GO, in any case, with optional whitespace around it;
		/// each call builds a new Regex.
		/// </summary>
		public static Func<Regex> RegexSqlScriptDelimiter = () => new Regex(@"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase);
		
		/// <summary>
		/// Each batch separator is written on a line of its own.
		/// </summary>
		public const String SqlScriptDelimiter = "GO";
	}
}

/*
 * Loads, counts and saves element custom definition items in the table whose name and key column
 * are resolved once from ElementCustomDefinitionItem metadata. Every select overload funnels into
 * one method that splices the caller's where and order-by text into SQL, binds parameters through
 * an optional mapper and maps each row. When control fields are requested, user names are joined
 * in from SYS_BENUTZER. Saving wraps a list in a transaction and hands it to DataHelper.Save with
 * hooks. Before a deletion the hook clears language custom entries, and after a modification it
 * propagates a changed CustomPropertyName into system views.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using Microsoft.Practices.EnterpriseLibrary.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System.CustomDefinitions;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Elements {
	public class SqlElementCustomDefinitionsRepository : IElementCustomDefinitionsRepository {
		/// <summary>
		/// The sequential number is the current maximum of LFD plus one. For an empty table isNULL
		/// yields 0, giving 1; with a maximum of 7 it gives 8. The new item also gets a fresh GUID
		/// and the NVarChar data type.
		/// </summary>
		public ElementCustomDefinitionItem NewElementCustomDefinitionItem()
		{
			ElementCustomDefinitionItem item = new ElementCustomDefinitionItem();

			item.ElementCustomDefinitionID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid();
			item.CustomDataType = CommonUtils.EnumToString(CustomDefinitionFieldDataType.NVarChar);
			item.SequentialNumber = (int)DataRepository.Provider.ExecuteScalar(CommandType.Text, "SELECT isNULL(MAX([LFD]), 0) FROM STAMM_BASE_CUSTOMDEFINITION") + 1;
			_CoreStartupInfo.AssignRecControlFields(item);

			return item;
		}

		/// <summary>
		/// Resolves the database column name behind the SequentialNumber property through
		/// DataHelper's type metadata.
		/// </summary>
		internal static string dbElementSequentialNumber = DataHelper.GetFieldName(typeof(ElementCustomDefinitionItem), @"SequentialNumber");

		#region Constructors

		public SqlElementCustomDefinitionsRepository() {
		}

		/// <summary>
		/// The startup info is used to assign record control fields, is passed to DataHelper.Save
		/// and is used when renaming view fields.
		/// </summary>
		public SqlElementCustomDefinitionsRepository(ICoreStartupInfo coreStartupInfo) {
			_CoreStartupInfo = coreStartupInfo;
		}
		private ICoreStartupInfo _CoreStartupInfo;

		#endregion

		public ILeegooBuilderProvider CurrentProvider {
			get { return DataRepository.Provider; }
		}

		public ElementCustomDefinitionItem LoadByPrimaryKey(Guid primaryKeyValue)
		{
			// The key is bound to @p1 by PrimaryKeyParameterMapper. SingleOrDefault returns null
			// when no row matches.
			return SelectElementCustomDefinitions(string.Format(@"{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null).SingleOrDefault();
		}

		/// <summary>
		/// These overloads only fill in defaults: -1 means no Top clause, and a missing
		/// control-field flag means false.
		/// </summary>
		public ElementCustomDefinitions SelectElementCustomDefinitions(string where, string orderby, Action<ElementCustomDefinitionItem> doForAll)
		{
			return SelectElementCustomDefinitions(	where, orderby, null, null, doForAll);
		}

		public ElementCustomDefinitionItem LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
		{
			return SelectElementCustomDefinitions(string.Format(@"{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null, isQueryControlFields).SingleOrDefault();
		}

		public ElementCustomDefinitions SelectElementCustomDefinitions(string where, string orderby, Action<ElementCustomDefinitionItem> doForAll, bool isQueryControlFields)
		{
			return SelectElementCustomDefinitions(where, orderby, null, null, doForAll, isQueryControlFields);
		}

		public ElementCustomDefinitions SelectElementCustomDefinitions(FilterQueryBuilder fqb, Action<ElementCustomDefinitionItem> doForAll, bool isQueryControlFields)
		{
			// The unlimited flag maps to the -1 sentinel, which the main method turns into no Top
			// clause.
			long maxRows = fqb.MaxRowNumberUnlimited ? (long)-1 : fqb.MaxRowNumber;
			return SelectElementCustomDefinitions(maxRows, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
		}

		public ElementCustomDefinitions SelectElementCustomDefinitions(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ElementCustomDefinitionItem> doForAll, bool isQueryControlFields)
		{
			return SelectElementCustomDefinitions(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
		}

		public ElementCustomDefinitions SelectElementCustomDefinitions(FilterQueryBuilder fqb, Action<ElementCustomDefinitionItem> doForAll)
		{
			long maxRows = fqb.MaxRowNumberUnlimited ? (long)-1 : fqb.MaxRowNumber;
			return SelectElementCustomDefinitions(maxRows, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
		}

		public ElementCustomDefinitions SelectElementCustomDefinitions(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ElementCustomDefinitionItem> doForAll)
		{
			return SelectElementCustomDefinitions(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
		}

		public ElementCustomDefinitions SelectElementCustomDefinitions(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ElementCustomDefinitionItem> doForAll, bool isQueryControlFields)
		{
			// The mapper must match the query shape. GetFullMap1 expects the ModifierName and
			// CreatorName columns, which only the joined query below produces.
			var mapper = isQueryControlFields ? ElementCustomDefinitionItemHelper.GetFullMap1() : ElementCustomDefinitionItemHelper.GetFullMap();

			ElementCustomDefinitions elementCustomDefinitions = new ElementCustomDefinitions();
			var dbProvider = DataRepository.Provider;
			// BeginTransaction is not called here, unlike in Save. The manager is used only for
			// its Database.
			using (var trm = dbProvider.CreateTransaction()) {
				// The where and order-by strings are inserted as raw SQL text. Values belong in
				// parameterValues, bound by parameterMapper.
				string whereClause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
				string orderBy = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);
				string queryText;
				if (isQueryControlFields) {
					// With MaxRowNumber 10 this yields "Select Top 10 T.*, b.USERNAME As
					// ModifierName, c.USERNAME As CreatorName from dbo.T Left Outer Join ...". The
					// left joins keep rows whose user IDs have no match and leave their names
					// null.
					queryText = string.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}",
					   MaxRowNumber == -1 ? string.Empty : @"Top " + MaxRowNumber.ToString(), dbTableName, whereClause, orderBy);

				} else {
					queryText = string.Format(@"Select {0} * from dbo.{1}{2}{3}",
					MaxRowNumber == -1 ? string.Empty : @"Top " + MaxRowNumber.ToString(), dbTableName, whereClause, orderBy);
				}
				using (DbCommand cmd = trm.Database.GetSqlStringCommand(queryText)) {
					cmd.CommandTimeout = dbProvider.DefaultCommandTimeout;

					if (parameterMapper != null) {
						// Null entries become DBNull.Value so they are sent as SQL NULL.
						// parameterValues must be non-null whenever a mapper is given.
						parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x ?? (object)DBNull.Value).ToArray<object>());
					}

					using (NullableDataReader reader = new NullableDataReader(trm.Database.ExecuteReader(cmd))) {
						while (reader.Read()) {
							ElementCustomDefinitionItem entity = mapper.MapRow(reader);
							// The callback runs before AcceptChanges, so edits it makes to the
							// entity are covered by that call.
							if(doForAll != null) {
								doForAll(entity);
							}
							{
								entity.AcceptChanges();
								elementCustomDefinitions.Add(entity);
							}
						}
					}
				}
			}
			return elementCustomDefinitions;
		}

		#region Save
		/// <summary>
		/// Wraps the single item in a list so it follows the same transactional path as a batch.
		/// </summary>
		public CoreErrorInfo Save(ElementCustomDefinitionItem elementCustomDefinitionItem) {
			var list = new List<ElementCustomDefinitionItem>();
			list.Add(elementCustomDefinitionItem);
			return Save(list);
		}

		/// <summary>
		/// Returns null on success. Any exception rolls back the whole list and is returned as a
		/// CoreErrorInfo instead of being thrown.
		/// </summary>
		public CoreErrorInfo Save(IList<ElementCustomDefinitionItem> elementCustomDefinitions) {
			CoreErrorInfo result = null;

			using (TransactionManager trm = DataRepository.Provider.CreateTransaction()) {
				trm.BeginTransaction();
				try {
					Save(trm, elementCustomDefinitions);
					trm.Commit();
				} catch (Exception ex) {
					trm.Rollback();
					result = new CoreErrorInfo(ex);
				}
			}
			return result;
		}

		/// <summary>
		/// The internal overloads work inside a transaction the caller owns. They neither begin nor
		/// commit it.
		/// </summary>
		internal void Save(TransactionManager trm, ElementCustomDefinitionItem elementCustomDefinitionItem) {
			var list = new List<ElementCustomDefinitionItem>();
			list.Add(elementCustomDefinitionItem);
			Save(trm, list);
		}

		internal void Save(TransactionManager trm, IList<ElementCustomDefinitionItem> elementCustomDefinitions) {
			// BeforeSave and AfterSave are the hooks. The third callback is an empty action.
			DataHelper.Save(trm, elementCustomDefinitions, BeforeSave, AfterSave, p => { }, _CoreStartupInfo);
		}

		void BeforeSave(TransactionManager tm, ElementCustomDefinitionItem elementCustomDefinitionItem) {
			// For an item in the Deleted state, language custom entries keyed by its definition ID
			// are removed within the same transaction.
			if(elementCustomDefinitionItem.State() == ObjectState.Deleted) {
				CommonSqlQueries.DeleteLanguageCustomEntriesByCustomDefinitionId(tm, elementCustomDefinitionItem.ElementCustomDefinitionID);
			}
		}

		void AfterSave(TransactionManager tm, ElementCustomDefinitionItem elementCustomDefinitionItem) {
			if(elementCustomDefinitionItem.State() == ObjectState.Modified) {
				object oldCustomPropertyName;
				// Only when the change tracker holds an original CustomPropertyName is the rename
				// from the old name to the new one pushed into system views under
				// "Element.CustomDefinition".
				if(elementCustomDefinitionItem.ChangeTracker.OriginalValues.TryGetValue("CustomPropertyName", out oldCustomPropertyName)) {
					SqlSystemViewsRepository.ReplaceFieldName(tm, "Element.CustomDefinition", elementCustomDefinitionItem.CustomPropertyName, (string)oldCustomPropertyName, _CoreStartupInfo);
				}
			}
		}

		#endregion

		#region Count Query

		public int CountElementCustomDefinitions(FilterQueryBuilder fqb)
		{
			return CountElementCustomDefinitions(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
		}

		public int CountElementCustomDefinitions(string where)
		{
			return CountElementCustomDefinitions(where, null, null);
		}

		public int CountElementCustomDefinitions(string where, IParameterMapper parameterMapper, object[] parameterValues)
		{
			// -1 is only an initial value. ExecuteScalar overwrites it, or an exception leaves the
			// method.
			int results = -1;
			var dbProvider = DataRepository.Provider;
			using (TransactionManager trm = dbProvider.CreateTransaction()) {
				string whereClause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
				// The inner select is aliased _main, so a where clause can refer to _main. For
				// example, "LFD > 3" gives "select count(0) from (Select * from dbo.T as _main
				// Where LFD > 3) as _sq_".
				string queryText = string.Format(@"select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, whereClause);
				using (DbCommand cmd = trm.Database.GetSqlStringCommand(queryText)) {
					cmd.CommandTimeout = dbProvider.DefaultCommandTimeout;
					// Parameters are bound only when values are supplied, with null entries turned
					// into DBNull.Value.
					if (parameterValues != null)
						parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x ?? (object)DBNull.Value).ToArray<object>());
					results = (int)trm.Database.ExecuteScalar(cmd);
				}
			}
			return results;
		}
		#endregion

		#region Fields Strings

		/// <summary>
		/// Single requires exactly one key property on ElementCustomDefinitionItem. Otherwise type
		/// initialization fails.
		/// </summary>
		private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(ElementCustomDefinitionItem), DataHelper.KeyPropertiesCache(typeof(ElementCustomDefinitionItem)).Single().Name);
		/// <summary>
		/// The table name comes from type metadata and is used in every query text in this class.
		/// </summary>
		private static string dbTableName = DataHelper.GetTableName(typeof(ElementCustomDefinitionItem));

		#endregion
	}
}

using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Attributes
{

	/// <summary>
	/// SqlLocalAttributesRepository
	/// </summary>
	public class SqlLocalAttributesRepository : ILocalAttributesRepository
	{
		#region 设置属性
		private static string dbFieldNameComponentID = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataHelper.GetFieldName(typeof(GlobalAttribute), "ComponentID");
		/// <summary>
		/// Single() requires LocalAttribute to have exactly one key property. With none or with a
		/// composite key, the static initializer throws and the whole type becomes unusable.
		/// </summary>
		private static string dbFieldNamePrimaryKey = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataHelper.GetFieldName(typeof(LocalAttribute), ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataHelper.KeyPropertiesCache(typeof(LocalAttribute)).Single().Name);
		private static string dbTableName = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataHelper.GetTableName(typeof(LocalAttribute));
		#endregion

		int CommandTimeout;

		private ICoreStartupInfo _CoreStartupInfo;


		#region BlgVariant相关

		/// <summary>
		/// 读取ConfigurationItem.ComponentID对应的LocalAttributes，并且设置ConfigurationItem.LocalAttributes对应的值
		/// </summary>
		/// <param name="confItem">需要加载内容的ConfigurationItem实例项</param>
		public void LoadLocalAttributesToConfigurationitem(ConfigurationItem confItem)
		{
			// This replaces the whole LocalAttributes collection on the item. If no rows match,
			// the item gets an empty collection.
			confItem.LocalAttributes = LoadLocalAttributes(confItem.ComponentID, confItem);
		}

		/// <summary>
		/// 加载ConfigurationItem的指定matarialCategoryIDs组件LocalAttribute
		/// </summary>
		/// <returns>LocalAttribute</returns>
		public LocalAttributes LoadLocalAttributes(Guid componentID)
		{
			return LoadLocalAttributes(componentID, null);
		}

		/// <summary>
		/// 加载ConfigurationItem的指定matarialCategoryIDs组件LocalAttribute
		/// </summary>
		/// <param name="componentID">ComponentId</param>
		/// <param name="confItem">ConfigurationItem</param>
		/// <returns>LocalAttribute</returns>
		public LocalAttributes LoadLocalAttributes(Guid componentID, ConfigurationItem confItem)
		{
			return
				SelectLocalAttributes(string.Format("{0}=@p1", dbFieldNameComponentID), null,
									  new OneParameterMapper(),
									  new Object[] { componentID },
									  (l) =>
									  {
										  // The confItem assignment is wrapped in
										  // BeginUpdate/EndUpdate, and the caller runs
										  // AcceptChanges after this callback. So the attribute is
										  // never reported as modified just because it was linked
										  // to its item.
										  l.BeginUpdate();
										  l.ConfigurationItem = confItem;
										  l.EndUpdate();                                      
									  });
		}
		#endregion


		/// <summary>
		/// LoadLocalAttributes for multiple items
		/// </summary>
		/// <param name="componentIDs">list of component ids</param>
		/// <returns>l.CoreAttributes</returns>
		public LocalAttributesDictionary GetLocalAttributes(IList<Guid> componentIDs)
		{
			// The SQL below reads each /Values node's first Value child as a uniqueidentifier, so
			// the fragment built here must keep that element naming.
			string xmlString = CoreHelper.GetXMLFragment(componentIDs, false, "Value", "a");
			var db = (SqlDatabase)DataRepository.Provider.CurrentDatabase;
			var connection = db.CreateConnection();
			connection.Open();
			var sql =
				@"BEGIN

  declare  @KONFIG_BASE_ID uniqueidentifier

-- insert input local attribute Ids from xml string to temporary table
  IF OBJECT_ID('tempdb..#AttrTempTable') IS NOT NULL DROP TABLE #AttrTempTable

  CREATE TABLE #AttrTempTable(
             [KONFIG_BASE_ID] [uniqueidentifier] PRIMARY KEY
        ) ON [PRIMARY]

  INSERT INTO #AttrTempTable(KONFIG_BASE_ID)
            SELECT [R].[nref].value('Value[1]', 'uniqueidentifier') KONFIG_BASE_ID
            FROM  @XML_ITEMS.nodes('/Values') AS R(nref) OPTION (OPTIMIZE FOR ( @XML_ITEMS = NULL ))
-- get local attributes
        Select * From KONFIG_DATALOCAL f, #AttrTempTable tt Where f.KONFIG_BASE_ID = tt.KONFIG_BASE_ID

END";
			var result = new LocalAttributesDictionary();
			using (var dbCommand = db.GetSqlStringCommand(sql))
			{
				// The command runs on the connection opened above, not through the transaction
				// manager, so it uses the CommandTimeout captured at construction.
				dbCommand.Connection = connection;
				dbCommand.CommandTimeout = CommandTimeout;

				DbParameter p1 = dbCommand.CreateParameter();
				p1.DbType = global::System.Data.DbType.Xml;
				p1.Direction = global::System.Data.ParameterDirection.Input;
				p1.ParameterName = "@XML_ITEMS";
				p1.Value = xmlString;
				dbCommand.Parameters.Add(p1);
				// Each row's ComponentID must be non-null, because .Value is read without a check
				// below.
				using (var rdr = new NullableDataReader(dbCommand.ExecuteReader()))
				{
					while (rdr.Read())
					{
						var coreAttr = new LocalAttribute();
						LocalAttributeHelper.FullMap(coreAttr, rdr);
						coreAttr.AcceptChanges();
						var componentId = coreAttr.ComponentID.Value;

						LocalAttributes attrs;
						if (!result.TryGetValue(componentId, out attrs))
						{
							attrs = new LocalAttributes();
						}
						attrs.Add(coreAttr);
						// Writing back on every row is harmless for an existing entry and is what
						// inserts a new one. Rows end up grouped per component, and components
						// with no rows get no key.
						result[componentId] = attrs;
					}
				}
			}

			connection.Close();
			connection.Dispose();
			return result;
		}


		/// <summary>
		/// LoadAllLocalAttributes
		/// </summary>
		/// <param name="internalProposalId">internal proposal Id</param>
		/// <returns>l.CoreAttributes</returns>
		public LocalAttributesDictionary LoadAllLocalAttributes(Guid internalProposalId)
		{
			var db = (SqlDatabase)DataRepository.Provider.CurrentDatabase;
			var connection = db.CreateConnection();
			connection.Open();
			var sql = @"Select * From KONFIG_DATALOCAL Where KONFIG_BELEG_ID = @KONFIG_BELEG_ID";
			var result = new LocalAttributesDictionary();
			using (var dbCommand = db.GetSqlStringCommand(sql))
			{
				dbCommand.Connection = connection;
				dbCommand.CommandTimeout = CommandTimeout;

				DbParameter p1 = dbCommand.CreateParameter();
				p1.DbType = global::System.Data.DbType.Guid;
				p1.Direction = global::System.Data.ParameterDirection.Input;
				p1.ParameterName = "@KONFIG_BELEG_ID";
				p1.Value = internalProposalId;
				dbCommand.Parameters.Add(p1);
				using (var rdr = new NullableDataReader(dbCommand.ExecuteReader()))
				{
					while (rdr.Read())
					{
						var coreAttr = new LocalAttribute();
						LocalAttributeHelper.FullMap(coreAttr, rdr);
						coreAttr.AcceptChanges();
						var componentId = coreAttr.ComponentID.Value;

						LocalAttributes attrs;
						if (!result.TryGetValue(componentId, out attrs))
						{
							attrs = new LocalAttributes();
						}
						attrs.Add(coreAttr);
						result[componentId] = attrs;
					}
				}
			}

			connection.Close();
			connection.Dispose();
			return result;
		}


		#region Constructors

		#region OnCreated
		private void OnCreated()
		{
			// The value is read once, when the object is created. Later changes to the provider
			// default do not reach GetLocalAttributes or LoadAllLocalAttributes.
			CommandTimeout = DataRepository.Provider.DefaultCommandTimeout;
		}
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="SqlLocalAttributesRepository" /> class.
		/// </summary>
		public SqlLocalAttributesRepository()
		{
			OnCreated();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SqlLocalAttributesRepository" /> class.
		/// </summary>
		/// <param name="coreStartupInfo">Instance of ICoreStartupInfo, it can get startup info</param>
		public SqlLocalAttributesRepository(ICoreStartupInfo coreStartupInfo)
		{
			_CoreStartupInfo = coreStartupInfo;
			OnCreated();
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the current provider
		/// </summary>
		/// <value>The current LeegooBuilderProvider provider</value>
		public ILeegooBuilderProvider CurrentProvider
		{
			get { return DataRepository.Provider; }
		}

		#endregion

		#region 增删改查相关的方法

		#region 增加/删除/查找/更改

		/// <summary>
		/// Loads a LocalAttribute objects from the datasource.
		/// </summary>
		/// <param name="primaryKeyValue">The primary key of the LocalAttribute.</param>
		/// <returns>A LocalAttribute object.</returns>
		public LocalAttribute LoadByPrimaryKey(global::System.Guid primaryKeyValue)
		{
			// SingleOrDefault returns null when no row matches and throws if the key ever matched
			// more than one row.
			return SelectLocalAttributes(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null).SingleOrDefault();
		}

		/// <summary>
		/// Selects some LocalAttributes from the datasource using dynamic sql.
		/// </summary>
		/// <param name="where">The condition for retrieving records, exclude the "where" keyword.</param>
		/// <param name="orderby">The sort expression.</param>
		/// <param name="doForAll"></param>
		/// <returns>A collection of LocalAttributes.</returns>
		public LocalAttributes SelectLocalAttributes(string where, string orderby, Action<LocalAttribute> doForAll)
		{
			return SelectLocalAttributes(where, orderby, null, null, doForAll);
		}

		/// <summary>
		/// Loads a LocalAttribute objects from the datasource.
		/// </summary>
		/// <param name="primaryKeyValue">The primary key of the LocalAttribute.</param>
		/// <param name="isQueryControlFields">if query control fields.</param>
		/// <returns>A LocalAttribute object.</returns>
		public LocalAttribute LoadByPrimaryKey(global::System.Guid primaryKeyValue, bool isQueryControlFields)
		{
			return SelectLocalAttributes(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null, isQueryControlFields).SingleOrDefault();
		}

		/// <summary>
		/// Selects some LocalAttributes from the datasource using dynamic sql.
		/// </summary>
		/// <param name="where">The condition for retrieving records, exclude the "where" keyword.</param>
		/// <param name="orderby">The sort expression.</param>
		/// <param name="doForAll"></param>
		/// <param name="isQueryControlFields">if query control fields.</param>
		/// <returns>A collection of LocalAttributes.</returns>
		public LocalAttributes SelectLocalAttributes(string where, string orderby, Action<LocalAttribute> doForAll, bool isQueryControlFields)
		{
			return SelectLocalAttributes(where, orderby, null, null, doForAll, isQueryControlFields);
		}

		/// <summary>
		/// Selects some LocalAttributes from the datasource using dynamic sql.
		/// </summary>
		/// <param name="fqb">The object of FilterQueryBuilder.</param>
		/// <param name="doForAll"></param>
		/// <param name="isQueryControlFields">if query control fields.</param>
		/// <returns>A collection of LocalAttributes.</returns>
		public LocalAttributes SelectLocalAttributes(DataAccess.Persistence.Data.FilterQueryBuilder fqb, Action<LocalAttribute> doForAll, bool isQueryControlFields)
		{
			// -1 is the sentinel for "no TOP clause"; any other value is emitted literally.
			var maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
			return SelectLocalAttributes(maxRowNumber, (fqb.WhereClause), fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
		}

		/// <summary>
		/// Selects some LocalAttributes from the datasource using dynamic sql.
		/// </summary>
		/// <param name="where">The condition for retrieving records, exclude the "where" keyword.</param>
		/// <param name="orderby">The sort expression.</param>
		/// <param name="parameterMapper"></param>
		/// <param name="parameterValues"></param>
		/// <param name="doForAll"></param>
		/// <param name="isQueryControlFields">if query control fields.</param>
		/// <returns>A collection of LocalAttributes.</returns>
		public LocalAttributes SelectLocalAttributes(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<LocalAttribute> doForAll, bool isQueryControlFields)
		{
			return SelectLocalAttributes(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
		}

		/// <summary>
		/// Selects some LocalAttributes from the datasource using dynamic sql.
		/// </summary>
		/// <param name="fqb">The object of FilterQueryBuilder.</param>
		/// <param name="doForAll"></param>
		/// <returns>A collection of LocalAttributes.</returns>
		public LocalAttributes SelectLocalAttributes(DataAccess.Persistence.Data.FilterQueryBuilder fqb, Action<LocalAttribute> doForAll)
		{
			var maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
			return SelectLocalAttributes(maxRowNumber, (fqb.WhereClause), fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
		}

		/// <summary>
		/// Selects some LocalAttributes from the datasource using dynamic sql.
		/// </summary>
		/// <param name="where">The condition for retrieving records, exclude the "where" keyword.</param>
		/// <param name="orderby">The sort expression.</param>
		/// <param name="parameterMapper"></param>
		/// <param name="parameterValues"></param>
		/// <param name="doForAll"></param>
		/// <returns>A collection of LocalAttributes.</returns>
		public LocalAttributes SelectLocalAttributes(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<LocalAttribute> doForAll)
		{
			return SelectLocalAttributes(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
		}

		/// <summary>
		/// Selects some LocalAttributes from the datasource using dynamic sql.
		/// </summary>
		/// <param name="MaxRowNumber">最大选择行数</param>
		/// <param name="where">The condition for retrieving records, exclude the "where" keyword.</param>
		/// <param name="orderby">The sort expression.</param>
		/// <param name="parameterMapper"></param>
		/// <param name="parameterValues"></param>
		/// <param name="doForAll"></param>
		/// <param name="isQueryControlFields">if query control fields.</param>
		/// <returns>A collection of LocalAttributes.</returns>
		public LocalAttributes SelectLocalAttributes(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<LocalAttribute> doForAll, bool isQueryControlFields)
		{
			// The two row mappers match the two SELECT shapes below. GetFullMap1 is the one used
			// with the extra ModifierName and CreatorName columns.
			var rowMapper = isQueryControlFields ? LocalAttributeHelper.GetFullMap1() : LocalAttributeHelper.GetFullMap();

			var result = new LocalAttributes();

			var provider = DataRepository.Provider;
			using (var trm = provider.CreateTransaction())
			{
				// The where and orderby text is inserted into the SQL as written, so it must use
				// the table's column names and the @p-style parameters bound below.
				var strWhere = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
				var strOrderBy = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);
				// For example, MaxRowNumber 50 with where "X=@p1" builds "Select Top 50 * from
				// dbo.<table> Where X=@p1". The user joins are LEFT OUTER, so rows whose CHG_USER
				// or REC_USER has no SYS_BENUTZER match are still returned, with null names.
				var strSql0 = isQueryControlFields ? string.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}", MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, strWhere, strOrderBy) : string.Format("Select {0} * from dbo.{1}{2}{3}", MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, strWhere, strOrderBy);
				using (DbCommand dbCommand = trm.Database.GetSqlStringCommand(strSql0))
				{
					// This uses the provider's current default, not the CommandTimeout field.
					dbCommand.CommandTimeout = provider.DefaultCommandTimeout;

					// When a mapper is given, parameterValues must be non-null. Nulls are swapped
					// for DBNull.Value so that they are sent as SQL NULL.
					if (parameterMapper != null)
						parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => x ?? DBNull.Value).ToArray());

					using (var rdr = new NullableDataReader(trm.Database.ExecuteReader(dbCommand)))
					{
						while (rdr.Read())
						{
							var localAttribute = rowMapper.MapRow(rdr);
							if (doForAll != null)
							{
								doForAll(localAttribute);
							}
							// AcceptChanges runs after doForAll, so edits made by the callback
							// count as the loaded state rather than as pending changes.
							localAttribute.AcceptChanges();

							result.Add(localAttribute);
						}
					}
				}
			}

			return result;
		}


		/// <summary>
		/// Saves the specified local attribute.
		/// </summary>
		/// <param name="localAttribute">The LocalAttribute object.</param>
		/// <returns>return the CoreErrorInfo</returns>
		public CoreErrorInfo Save(LocalAttribute localAttribute)
		{
			var list = new List<LocalAttribute>();
			list.Add(localAttribute);
			return Save(list);
		}

		/// <summary>
		/// Saves the specified local attributes.
		/// </summary>
		/// <param name="localAttributes">The LocalAttribute list.</param>
		/// <returns>return the CoreErrorInfo</returns>
		public CoreErrorInfo Save(IList<LocalAttribute> localAttributes)
		{
			// A null return means the save committed. Any exception is rolled back and returned as
			// a CoreErrorInfo instead of being thrown.
			CoreErrorInfo errorInfo = null;
			using (var trm = DataRepository.Provider.CreateTransaction())
			{
				// The single-item and list overloads both end here, so a batch commits or rolls
				// back as one unit.
				trm.BeginTransaction();
				try
				{
					Save(trm, localAttributes);
					trm.Commit();
				}
				catch (Exception ex)
				{
					trm.Rollback();
					errorInfo = new CoreErrorInfo(ex);
				}
			}
			return errorInfo;
		}

		/// <summary>
		/// The internal overloads do not commit. The caller that owns trm decides when to commit or
		/// roll back.
		/// </summary>
		internal void Save(Data.TransactionManager trm, LocalAttribute localAttribute)
		{
			var list = new List<LocalAttribute>();
			list.Add(localAttribute);
			Save(trm, list);
		}

		internal void Save(Data.TransactionManager trm, IList<LocalAttribute> localAttributes)
		{
			// The validation and pre- and post-update hooks are deliberately empty, so all insert,
			// update and delete handling comes from DataHelper.Save.
			Data.DataHelper.Save(trm, localAttributes,
				(m, l) => { },  //检查简单必要条件，让上级知道是否要继续
				(m, l) => { }, //update before
				l => { }, //update, update之后不需要执行什么
				_CoreStartupInfo);
		}

		/// <summary>
		/// Counts the LocalAttributes from the datasource via FilterQueryBuilder.
		/// </summary>
		/// <param name="fqb">The object of FilterQueryBuilder.</param>
		/// <returns>A count of LocalAttributes.</returns>
		public int CountLocalAttributes(DataAccess.Persistence.Data.FilterQueryBuilder fqb)
		{
			return CountLocalAttributes((fqb.WhereClause), fqb.ParamsMapper, fqb.ParamsValue);
		}

		/// <summary>
		/// Counts the LocalAttributes from the datasource via a dynamic sql.
		/// </summary>
		/// <param name="where">The condition for retrieving records, exclude the "where" keyword.</param>
		/// <returns>A count of LocalAttributes.</returns>
		public int CountLocalAttributes(string where)
		{
			return CountLocalAttributes(where, null, null);
		}

		/// <summary>
		/// Counts the LocalAttributes from the datasource via a dynamic sql.
		/// </summary>
		/// <param name="where">The condition for retrieving records, exclude the "where" keyword.</param>
		/// <param name="parameterMapper"></param>
		/// <param name="parameterValues"></param>
		/// <returns>A count of LocalAttributes.</returns>
		public int CountLocalAttributes(string where, IParameterMapper parameterMapper, object[] parameterValues)
		{
			// The value stays -1 only if ExecuteScalar does not complete.
			var ret = -1;
			var provider = DataRepository.Provider;
			using (var trm = provider.CreateTransaction())
			{
				var strWhere = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
				// The _main alias lets a where clause qualify columns. count(0) yields an int,
				// which the cast below depends on.
				var strSql = string.Format(@"select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, strWhere);
				using (DbCommand dbCommand = trm.Database.GetSqlStringCommand(strSql))
				{
					dbCommand.CommandTimeout = provider.DefaultCommandTimeout;
					// Parameters are bound whenever values are supplied, so a non-null
					// parameterValues also requires a non-null parameterMapper.
					if (parameterValues != null)
					{
						parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
					}
					ret = (int)trm.Database.ExecuteScalar(dbCommand);
				}
			}
			return ret;
		}
		#endregion
		#endregion
	}
}

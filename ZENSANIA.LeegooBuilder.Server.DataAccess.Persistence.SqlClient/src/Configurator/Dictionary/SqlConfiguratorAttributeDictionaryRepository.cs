/*
 * Loads, counts and saves configurator attribute dictionary entries with hand-built SQL against a
 * table whose name, key column and attribute column are resolved once from entity metadata into
 * static fields. Every select overload ends in the seven-argument
 * SelectConfiguratorAttributeDictionary, where a MaxRowNumber of -1 means no TOP limit and
 * isQueryControlFields switches both the SQL and the row mapper to a form that joins user names.
 * Where and order-by fragments are inserted into the SQL as given, while values go through an
 * IParameterMapper. The public saves wrap DataHelper.Save in their own transaction and report
 * failure as a returned CoreErrorInfo; the internal saves run inside a caller's transaction.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configurator.Dictionary
{
	#pragma warning disable

	public class SqlConfiguratorAttributeDictionaryRepository : IConfiguratorAttributeDictionaryRepository
	{
		static string dbTableName = DataHelper.GetTableName(typeof(ConfiguratorAttributeDictionaryEntry));
		/// <summary>
		/// Single requires the entity to have exactly one key property; any other count throws
		/// while the type is initialised, so the whole repository becomes unusable.
		/// </summary>
		static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(ConfiguratorAttributeDictionaryEntry), DataHelper.KeyPropertiesCache(typeof(ConfiguratorAttributeDictionaryEntry)).Single().Name);
		static string dbFieldNameAttributeID = DataHelper.GetFieldName(typeof(ConfiguratorAttributeDictionaryEntry), "ConfiguratorAttributeID");
		/// <summary>
		/// Only the second constructor sets this, so with the parameterless constructor
		/// DataHelper.Save receives null.
		/// </summary>
		private ICoreStartupInfo _CoreStartupInfo;

		public ConfiguratorAttributeDictionary Load(Guid configuratorAttributeID)
		{
			// Filters on the attribute column with @p1 bound by OneParameterMapper, and returns
			// the whole dictionary, which is empty when nothing matches.
			return SelectConfiguratorAttributeDictionary(
				string.Format("{0}=@p1", dbFieldNameAttributeID),
				null,
				new OneParameterMapper(),
				new object[] { configuratorAttributeID },
				null);
		}

		public SqlConfiguratorAttributeDictionaryRepository()
		{	
		}


		public SqlConfiguratorAttributeDictionaryRepository(ICoreStartupInfo coreStartupInfo)
		{
			_CoreStartupInfo = coreStartupInfo;
		}

		public ILeegooBuilderProvider CurrentProvider
		{
			get { return DataRepository.Provider; }
		}
	
		public ConfiguratorAttributeDictionaryEntry LoadByPrimaryKey(Guid primaryKeyValue)
		{
			// The key column is qualified with the table name so the same filter stays unambiguous
			// in the joined query, where SYS_BENUTZER columns are also in scope.
			var entityList = SelectConfiguratorAttributeDictionary(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null);
			// SingleOrDefault yields null when no row matches and throws if more than one row
			// comes back.
			return entityList.SingleOrDefault();
		}		
		
		public ConfiguratorAttributeDictionary SelectConfiguratorAttributeDictionary(string where, string orderby, Action<ConfiguratorAttributeDictionaryEntry> doForAll)
		{
			return SelectConfiguratorAttributeDictionary(where, orderby, null, null, doForAll
				);
		}
		
		public ConfiguratorAttributeDictionaryEntry LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
		{
			var entityList = SelectConfiguratorAttributeDictionary(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null, isQueryControlFields);
			return entityList.SingleOrDefault();
		}
		
		public ConfiguratorAttributeDictionary SelectConfiguratorAttributeDictionary(string where, string orderby, Action<ConfiguratorAttributeDictionaryEntry> doForAll, bool isQueryControlFields)
		{
			return SelectConfiguratorAttributeDictionary(where, orderby, null, null, doForAll
				, isQueryControlFields);
		}

	
		public ConfiguratorAttributeDictionary SelectConfiguratorAttributeDictionary(FilterQueryBuilder fqb, Action<ConfiguratorAttributeDictionaryEntry> doForAll, bool isQueryControlFields)
		{
			// The unlimited flag is turned into -1, the sentinel that suppresses TOP; for example
			// MaxRowNumber 50 produces "Select Top 50 * from dbo.<table>".
			var maxrowceunt = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
			return SelectConfiguratorAttributeDictionary(maxrowceunt, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, (object[])fqb.ParamsValue, doForAll, isQueryControlFields);
		}

		public ConfiguratorAttributeDictionary SelectConfiguratorAttributeDictionary(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ConfiguratorAttributeDictionaryEntry> doForAll, bool isQueryControlFields)
		{
			return SelectConfiguratorAttributeDictionary(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
		}

		public ConfiguratorAttributeDictionary SelectConfiguratorAttributeDictionary(FilterQueryBuilder fqb, Action<ConfiguratorAttributeDictionaryEntry> doForAll)
		{
			var maxrowceunt = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
			return SelectConfiguratorAttributeDictionary(maxrowceunt, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, (object[])fqb.ParamsValue, doForAll, false);
		}
		
		public ConfiguratorAttributeDictionary SelectConfiguratorAttributeDictionary(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ConfiguratorAttributeDictionaryEntry> doForAll)
		{		
			return SelectConfiguratorAttributeDictionary(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
		}
		
		
		/// <summary>
		/// Selects ConfiguratorAttributeDictionary rows .
		/// </summary>
		/// <param name="MaxRowNumber">Maximal row number to select with sql query top [MaxRowNumber] construction.</param>
		/// <param name="where">string for where sql clause. Exclude the WHERE key word.</param>
		/// <param name="orderby">string for order by sql clause. Exclude the ORDER BY key word.</param>
		/// <param name="parameterMapper">Mapper for parameter values assignements.</param>		
		public ConfiguratorAttributeDictionary SelectConfiguratorAttributeDictionary(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ConfiguratorAttributeDictionaryEntry> doForAll, bool isQueryControlFields)
		{
		    // The mapper has to match the SQL chosen below: the control-fields mapper expects the
		    // CreatorName and ModifierName columns that only the joined query provides.
		    var mapper = isQueryControlFields ? ConfiguratorAttributeDictionaryEntryHelper.GetFullMap1() : ConfiguratorAttributeDictionaryEntryHelper.GetFullMap();
			var entityList = new ConfiguratorAttributeDictionary();
			LeegooBuilderProvider provider = DataRepository.Provider;
			// Only trm.Database is used here and no transaction is begun, so the read runs without
			// an explicit transaction.
			using (TransactionManager trm = provider.CreateTransaction())
			{
				// A null or empty filter adds no clause and every row is returned; a filter such
				// as "X=@p1" becomes " Where X=@p1".
				string whereClause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
				string orderByClause = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);
				// In the joined form, b is joined on CHG_USER to give ModifierName and c on
				// REC_USER to give CreatorName; the outer joins keep rows whose user ids have no
				// match, and their names then come back null.
				string sql = isQueryControlFields ? string.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}", MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber, dbTableName, whereClause, orderByClause)
			                                 : string.Format("Select {0} * from dbo.{1}{2}{3}", MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber, dbTableName, whereClause, orderByClause);
			                                 
				using (DbCommand cmd = trm.Database.GetSqlStringCommand(sql))
				{
					cmd.CommandTimeout = provider.DefaultCommandTimeout;
					// Without a mapper the values are ignored; with one, parameterValues must be
					// non-null because Select is called on it.
					if (parameterMapper != null)
					{
						// Null values are replaced by DBNull.Value so that they bind as SQL NULL.
						parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
					}
					using (NullableDataReader rdr = new NullableDataReader(trm.Database.ExecuteReader(cmd)))
					{
						while (rdr.Read())
						{
							var entity = mapper.MapRow(rdr);
							if (doForAll != null)
							{
								// The callback sees each entity before AcceptChanges is called on
								// it and before it is added to the result.
								doForAll(entity);
							}
							entity.AcceptChanges();
							entityList.Add(entity);
						}
					}
				}
			}
			return entityList;
		}
		
		
		/// <summary>
		/// Saves the ConfiguratorAttributeDictionary to database. Insert, update and delete methods are applied to changed entities.
		/// </summary>		
		public CoreErrorInfo Save(ConfiguratorAttributeDictionaryEntry configuratorAttributeDictionaryEntry)
		{
			// A single entry is wrapped in a one-element list so that both public saves share the
			// same transactional path.
			var sq = new List<ConfiguratorAttributeDictionaryEntry>();
			sq.Add(configuratorAttributeDictionaryEntry);
			return Save(sq);
		}

		/// <summary>
		/// Saves the ConfiguratorAttributeDictionary to database. Insert, update and delete methods are applied to changed entities.
		/// </summary>		
		public CoreErrorInfo Save(IList<ConfiguratorAttributeDictionaryEntry> configuratorAttributeDictionary)
		{
			CoreErrorInfo errorInfo = null;
			using (TransactionManager trm = DataRepository.Provider.CreateTransaction())
			{
				// The public save owns this transaction: it begins it here and commits only after
				// the whole list has been saved.
				trm.BeginTransaction();
			    try
			    {
					Save(trm, configuratorAttributeDictionary);
					trm.Commit();
			    }
			    catch (Exception e)
			    {
					// Any exception rolls back the entire batch and is returned rather than
					// rethrown, so a null return means success.
					trm.Rollback();
					errorInfo = new CoreErrorInfo(e);
			    }
			}
			return errorInfo;
		}
	

		/// <summary>
		/// This method is for package level use only! Use the <see cref="Save(ConfiguratorAttributeDictionaryEntry)"/> method where possible.
		/// Saves the ConfiguratorAttributeDictionary to database. Insert, update and delete methods are applied to changed entities.
		/// </summary>		
		internal void Save(TransactionManager trm, ConfiguratorAttributeDictionaryEntry configuratorAttributeDictionaryEntry)
		{
			// This overload neither commits nor rolls back, so the caller's transaction decides
			// the outcome.
			var sq = new List<ConfiguratorAttributeDictionaryEntry>();
			sq.Add(configuratorAttributeDictionaryEntry);
			Save(trm, sq);
		}

		/// <summary>
		/// This method is for package level use only! Use the <see cref="Save(IList&lt;ConfiguratorAttributeDictionaryEntry&gt; configuratorAttributeDictionary)"/> method where possible.
		/// Saves the ConfiguratorAttributeDictionary to database. Insert, update and delete methods are applied to changed entities.
		/// </summary>		
		internal void Save(TransactionManager trm, IList<ConfiguratorAttributeDictionaryEntry> configuratorAttributeDictionary)
		{
			// The three no-op delegates attach no extra work to DataHelper.Save, and
			// _CoreStartupInfo is passed as is, possibly null.
			DataHelper.Save(trm, configuratorAttributeDictionary,
				(tm, p) => { }, 
				(tm, p) => { },
				p => { }, _CoreStartupInfo);
		}

		public int CountConfiguratorAttributeDictionary(FilterQueryBuilder fqb)
		{
			// Only the filter and its parameters are used; the builder's row limit and ordering
			// have no effect on a count.
			return CountConfiguratorAttributeDictionary(fqb.WhereClause, fqb.ParamsMapper, (object[])fqb.ParamsValue);
		}
	
		public int CountConfiguratorAttributeDictionary(string where)
		{
			return CountConfiguratorAttributeDictionary(where, null, null);
		}

		public int CountConfiguratorAttributeDictionary(string where, IParameterMapper parameterMapper, object[] parameterValues)
		{
			int res = -1;
			LeegooBuilderProvider provider = DataRepository.Provider;
			using (TransactionManager trm = provider.CreateTransaction())
			{
				string whereClause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
				// The filtered select is wrapped in a subquery aliased _main, so a filter can
				// refer to _main; for example "X=1" gives "select count(0) from (Select * from
				// dbo.<table> as _main Where X=1) as _sq_".
				string sql = string.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, whereClause);
				using (DbCommand cmd = trm.Database.GetSqlStringCommand(sql))
				{
                    cmd.CommandTimeout = provider.DefaultCommandTimeout;                    
					// Unlike the select, binding here is triggered by the values, so non-null
					// parameterValues require a non-null parameterMapper.
					if (parameterValues != null)
					{
						parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
					}
					// The cast assumes that the scalar returned by count(0) is an int.
					res = (int)trm.Database.ExecuteScalar(cmd);
				}
			}
			return res;
		}
	}
}
#pragma warning restore

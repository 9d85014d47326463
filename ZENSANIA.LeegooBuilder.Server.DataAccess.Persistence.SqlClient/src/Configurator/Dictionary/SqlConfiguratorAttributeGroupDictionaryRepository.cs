/*
 * Reads, counts and saves ConfiguratorAttributeGroupDictionaryEntry rows of one table through the
 * shared DataRepository provider. Every select overload ends in the seven-argument
 * SelectConfiguratorAttributeGroupDictionary. That method builds a SQL string from an optional row
 * limit and where and order-by fragments, binds parameters, maps each row, runs an optional
 * callback and adds the entry to the result. The Save overloads wrap entries in a list and pass
 * them to DataHelper.Save inside a transaction. Table and key column names are resolved once in
 * static fields.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using NullableReader = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configurator.Dictionary
{
    public class SqlConfiguratorAttributeGroupDictionaryRepository : IConfiguratorAttributeGroupDictionaryRepository, IBaseRepository
    {
        /// <summary>
        /// Stays null when the parameterless constructor is used; its only use is being forwarded
        /// to DataHelper.Save.
        /// </summary>
        private ICoreStartupInfo _CoreStartupInfo ;
        /// <summary>
        /// Column name mapped from the AttributeGroupID property, used by Load to filter by group.
        /// </summary>
        private static string dbFieldNameAttributeGroupID = DataHelper.GetFieldName(typeof(ConfiguratorAttributeGroupDictionaryEntry), "AttributeGroupID");
        public ConfiguratorAttributeGroupDictionary Load(Guid attributeGroupID)
        {
            // Returns every entry of the group, with the id bound as @p1 by OneParameterMapper,
            // with no row limit, ordering or callback, and using the plain row map.
            return SelectConfiguratorAttributeGroupDictionary(string.Format("{0}=@p1", dbFieldNameAttributeGroupID), null, new OneParameterMapper(), new Object[] { attributeGroupID }, null);
        }
        public SqlConfiguratorAttributeGroupDictionaryRepository() {}
        public SqlConfiguratorAttributeGroupDictionaryRepository(ICoreStartupInfo coreStartupInfo)
        {
            _CoreStartupInfo = coreStartupInfo;
        }
        public ILeegooBuilderProvider CurrentProvider
        {
            // Returns the static provider, the same one the queries below use, independent of any
            // constructor argument.
            get { return DataRepository.Provider; }
        }
        public ConfiguratorAttributeGroupDictionaryEntry LoadByPrimaryKey(Guid primaryKeyValue)
        {
            // The column is qualified with the table name so the condition stays unambiguous when
            // isQueryControlFields adds the joins. SingleOrDefault gives null for no row and
            // throws if more than one matches.
            return SelectConfiguratorAttributeGroupDictionary(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null).SingleOrDefault();
        }
	    public ConfiguratorAttributeGroupDictionary SelectConfiguratorAttributeGroupDictionary(string where, string orderby, Action<ConfiguratorAttributeGroupDictionaryEntry> doForAll)
	    {
	        return SelectConfiguratorAttributeGroupDictionary(where, orderby, null, null, doForAll);
	    }
        public ConfiguratorAttributeGroupDictionaryEntry LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
        {
            return SelectConfiguratorAttributeGroupDictionary(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null, isQueryControlFields).SingleOrDefault();
        }
	    public ConfiguratorAttributeGroupDictionary SelectConfiguratorAttributeGroupDictionary(string where, string orderby, Action<ConfiguratorAttributeGroupDictionaryEntry> doForAll, bool isQueryControlFields)
	    {
	        return SelectConfiguratorAttributeGroupDictionary(where, orderby, null, null, doForAll, isQueryControlFields);
	    }
        public ConfiguratorAttributeGroupDictionary SelectConfiguratorAttributeGroupDictionary(FilterQueryBuilder fqb,Action<ConfiguratorAttributeGroupDictionaryEntry> doForAll, bool isQueryControlFields)
        {
            // -1 is the sentinel the core select reads as "no Top clause"; for example
            // MaxRowNumber 50 becomes "Select Top 50 ...".
            long MaxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return SelectConfiguratorAttributeGroupDictionary(MaxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
        }
	    public ConfiguratorAttributeGroupDictionary SelectConfiguratorAttributeGroupDictionary(string where, string orderby, IParameterMapper parameterMapper, Object[] parameterValues, Action<ConfiguratorAttributeGroupDictionaryEntry> doForAll, bool isQueryControlFields)
	    {
	        return SelectConfiguratorAttributeGroupDictionary(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
	    }
        public ConfiguratorAttributeGroupDictionary SelectConfiguratorAttributeGroupDictionary(FilterQueryBuilder fqb, Action<ConfiguratorAttributeGroupDictionaryEntry> doForAll)
        {
            long MaxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return SelectConfiguratorAttributeGroupDictionary(MaxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
        }
        public ConfiguratorAttributeGroupDictionary SelectConfiguratorAttributeGroupDictionary(string where, string orderby, IParameterMapper parameterMapper, Object[] parameterValues, Action<ConfiguratorAttributeGroupDictionaryEntry> doForAll)
        {
            return SelectConfiguratorAttributeGroupDictionary(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
        }
        public ConfiguratorAttributeGroupDictionary SelectConfiguratorAttributeGroupDictionary(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, Object[] parameterValues, Action<ConfiguratorAttributeGroupDictionaryEntry> doForAll, bool isQueryControlFields)
	    {
            // The mapper must match the column set of the query chosen below, so both choices hang
            // on the same flag.
            IRowMapper<ConfiguratorAttributeGroupDictionaryEntry> rowMapper = isQueryControlFields ? ConfiguratorAttributeGroupDictionaryEntryHelper.GetFullMap1() : ConfiguratorAttributeGroupDictionaryEntryHelper.GetFullMap();
			ConfiguratorAttributeGroupDictionary configuratorAttributeGroupDictionary = new ConfiguratorAttributeGroupDictionary();
			
			var provider = DataRepository.Provider;
			// No BeginTransaction is called, so the read runs without an explicitly started
			// transaction.
			using(TransactionManager trm = provider.CreateTransaction())
			{
                // Null or empty fragments add nothing; non-empty ones are inserted verbatim, so
                // callers pass valid SQL and bind values through parameters.
                var whereClause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
                var orderByClause = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);
                // For example, with MaxRowNumber 10, where "X=@p1" and no order, the plain form is
                // "Select Top 10 * from dbo.<table> Where X=@p1". The control-field form
                // left-joins SYS_BENUTZER twice to add the user names for CHG_USER and REC_USER.
                var sqlCommand = isQueryControlFields ? string.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}", MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, whereClause, orderByClause) : string.Format(@"Select {0} * from dbo.{1}{2}{3}", MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, whereClause, orderByClause);
			    using (var command = trm.Database.GetSqlStringCommand(sqlCommand))
				{
					command.CommandTimeout = provider.DefaultCommandTimeout;
					// parameterValues must be non-null whenever a mapper is given; null values are
					// replaced by DBNull.Value so they reach the database as SQL NULL.
					if(parameterMapper != null)
						parameterMapper.AssignParameters(command, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
					
                    // The wrapper owns the reader, and disposing it ends the read before the
                    // transaction manager is disposed.
                    using (NullableReader.NullableDataReader rdr = new NullableReader.NullableDataReader(trm.Database.ExecuteReader(command)))
					{
						while (rdr.Read())
						{
                            ConfiguratorAttributeGroupDictionaryEntry tmp = rowMapper.MapRow(rdr);
							// The callback runs before AcceptChanges, so whatever it sets becomes
							// part of the accepted state rather than a pending change.
							if (null != doForAll)
							{
								doForAll(tmp);
							}
		                    tmp.AcceptChanges();
                            configuratorAttributeGroupDictionary.Add(tmp);
						}
					}
				}				
			}
			// When no row matches, an empty dictionary is returned, not null.
			return configuratorAttributeGroupDictionary;
	    }

		#region Save methods

        public CoreErrorInfo Save(ConfiguratorAttributeGroupDictionaryEntry configuratorAttributeGroupDictionaryEntry)
		{
            // Wrapping the single entry lets it go through the same transactional list path.
            List<ConfiguratorAttributeGroupDictionaryEntry> tmp = new List<ConfiguratorAttributeGroupDictionaryEntry>();
            tmp.Add(configuratorAttributeGroupDictionaryEntry);
            return Save(tmp);
		}

        /// <summary>
        /// Returns null on success; any exception rolls back the whole batch and comes back as a
        /// CoreErrorInfo instead of being thrown.
        /// </summary>
        public CoreErrorInfo Save(IList<ConfiguratorAttributeGroupDictionaryEntry> configuratorAttributeGroupDictionary)
		{
            CoreErrorInfo errorinfo = null;
            using (var trm = DataRepository.Provider.CreateTransaction())
            {
                trm.BeginTransaction();
                try
                {
                    Save(trm, configuratorAttributeGroupDictionary);
                    trm.Commit();
                }
                catch(Exception ex)
                {
                    trm.Rollback();
                    errorinfo = new CoreErrorInfo(ex);
                }
            }
            return errorinfo;
		}

        /// <summary>
        /// Neither internal overload begins, commits or rolls back, so callers can enlist them in
        /// their own transaction; exceptions propagate to that caller.
        /// </summary>
        internal void Save(TransactionManager trm, ConfiguratorAttributeGroupDictionaryEntry configuratorAttributeGroupDictionaryEntry)
		{
            List<ConfiguratorAttributeGroupDictionaryEntry> tmp = new List<ConfiguratorAttributeGroupDictionaryEntry>();
            tmp.Add(configuratorAttributeGroupDictionaryEntry);
            Save(trm, tmp);
		}
		
        internal void Save(TransactionManager trm, IList<ConfiguratorAttributeGroupDictionaryEntry> configuratorAttributeGroupDictionary)
		{
            // The three empty lambdas are passed to DataHelper.Save as no-op hooks.
            DataHelper.Save(trm, configuratorAttributeGroupDictionary, (tm, p) => {}, (tm, p) => {}, p => {}, _CoreStartupInfo);
        }

		#endregion Save methods

        /// <summary>
        /// Resolved once per type, used both in select text and in the primary-key condition.
        /// </summary>
        private static string dbTableName = DataHelper.GetTableName(typeof(ConfiguratorAttributeGroupDictionaryEntry));
        /// <summary>
        /// Single() throws during type initialization unless the entry type has exactly one key
        /// property.
        /// </summary>
        private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(ConfiguratorAttributeGroupDictionaryEntry), DataHelper.KeyPropertiesCache(typeof(ConfiguratorAttributeGroupDictionaryEntry)).Single().Name); 

        public int CountConfiguratorAttributeGroupDictionary(FilterQueryBuilder fqb)
        {
            // The row limit and order of the builder are ignored, since they do not change a
            // count.
            return CountConfiguratorAttributeGroupDictionary(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
        }
        public int CountConfiguratorAttributeGroupDictionary(string where)
        {
            return CountConfiguratorAttributeGroupDictionary(where, null, null);
        }
        public int CountConfiguratorAttributeGroupDictionary(string where, IParameterMapper parameterMapper, Object[] parameterValues)
        {
            // -1 is only returned if nothing overwrites it; a failed query throws instead.
            int count = -1;
            var provider = DataRepository.Provider;
            using (var trm = provider.CreateTransaction())
            {
                var whereClause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}",where);
                // For example, "select count(0) from (Select * from dbo.<table> as _main Where
                // X=@p1) as _sq_"; the _main alias lets where fragments name the table.
                var sqlCommand = string.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, whereClause);
                using (var command = trm.Database.GetSqlStringCommand(sqlCommand))
                {
                    command.CommandTimeout = provider.DefaultCommandTimeout;
                    // Unlike the select, this checks the values rather than the mapper, so a
                    // mapper must be supplied whenever values are.
                    if (parameterValues != null)
                        parameterMapper.AssignParameters(command, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
                    count = (int)trm.Database.ExecuteScalar(command);
                }
            }
            return count;
        }
    }
}

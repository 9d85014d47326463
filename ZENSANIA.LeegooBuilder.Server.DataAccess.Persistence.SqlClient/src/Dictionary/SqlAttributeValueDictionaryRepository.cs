/*
 * Reads, counts and saves attribute value dictionary entries in SQL Server through the provider
 * from DataRepository.Provider. Every select overload ends in the seven-argument
 * SelectAttributeValueDictionary, which builds a SELECT string from the static table and key
 * names, binds values through an IParameterMapper, maps each row, runs an optional callback,
 * accepts the entry's changes and adds it to the result. The public Save methods open a
 * transaction, hand the list to DataHelper.Save, and turn any exception into a returned
 * CoreErrorInfo after rolling back. Counting wraps the filtered select in a count subquery.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.NullableReader;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using System;
using System.Data;
using System.Linq;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Dictionary
{
    public class SqlAttributeValueDictionaryRepository : IAttributeValueDictionaryRepository
    {
        /// <summary>
        /// Stays null when the parameterless constructor is used; it is only forwarded to
        /// DataHelper.Save.
        /// </summary>
        private ICoreStartupInfo _CoreStartupInfo;

        public SqlAttributeValueDictionaryRepository()
        { }

        public SqlAttributeValueDictionaryRepository(ICoreStartupInfo coreStartupInfo)
        {
            this._CoreStartupInfo = coreStartupInfo;
        }

        /// <summary>
        /// Returns the default data provider for the project. 
        /// </summary>
        /// <value>
        /// The current provider.
        /// </value>
        public ILeegooBuilderProvider CurrentProvider
        {
            get { return DataRepository.Provider; }
        }

        /// <summary>
        /// Computed once per type from the mapping of AttributeValueDictionaryEntry and shared by
        /// all instances.
        /// </summary>
        private static string dbTableName = DataHelper.GetTableName(typeof(AttributeValueDictionaryEntry));
        /// <summary>
        /// Single() throws during type initialization unless the entity has exactly one key
        /// property.
        /// </summary>
        private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(AttributeValueDictionaryEntry), DataHelper.KeyPropertiesCache(typeof(AttributeValueDictionaryEntry)).Single().Name);

        public AttributeValueDictionaryEntry LoadByPrimaryKey(global::System.Guid primaryKeyValue)
        {
            // Builds the filter "table.key=@p1" and lets PrimaryKeyParameterMapper bind the Guid;
            // SingleOrDefault gives null when no row matches and throws if several do.
            return SelectAttributeValueDictionary(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new Persistence.Data.PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null).SingleOrDefault();
        }

        public AttributeValueDictionary SelectAttributeValueDictionary(string where, string orderby, Action<AttributeValueDictionaryEntry> doForAll)
        {
            // With a null mapper no parameters are bound, so the where text must not use
            // placeholders.
            return SelectAttributeValueDictionary(where, orderby, null, null, doForAll);
        }

        public AttributeValueDictionaryEntry LoadByPrimaryKey(global::System.Guid primaryKeyValue, bool isQueryControlFields)
        {
            // Same lookup as the other LoadByPrimaryKey, but can request the query that also
            // returns modifier and creator names.
            return SelectAttributeValueDictionary(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new Persistence.Data.PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null, isQueryControlFields).SingleOrDefault();
        }

        public AttributeValueDictionary SelectAttributeValueDictionary(string where, string orderby, Action<AttributeValueDictionaryEntry> doForAll, bool isQueryControlFields)
        {
            return SelectAttributeValueDictionary(where, orderby, null, null, doForAll, isQueryControlFields);
        }

        /// <summary>
        /// Reads all records from the SYS.ATTRIBUTWERTE_VERZEICHNIS table based on the
        /// FilterQueryBuilder object parameter.
        /// </summary>
        /// <param name="fqb">The fqb.</param>
        /// <param name="doForAll">The do for all.</param>
        /// <returns><see cref="AttributeValueDictionary" />.</returns>
        public AttributeValueDictionary SelectAttributeValueDictionary(FilterQueryBuilder fqb, Action<AttributeValueDictionaryEntry> doForAll, bool isQueryControlFields)
        {
            // An unlimited builder maps to -1, which the core select treats as "no TOP clause".
            long lMaxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            // The builder supplies only the where, order by and parameter parts; the SQL frame is
            // built by the core select.
            return SelectAttributeValueDictionary(lMaxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
        }

        public AttributeValueDictionary SelectAttributeValueDictionary(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<AttributeValueDictionaryEntry> doForAll, bool isQueryControlFields)
        {
            return SelectAttributeValueDictionary(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
        }

        /// <summary>
        /// Reads all records from the SYS.ATTRIBUTWERTE_VERZEICHNIS table based on the
        /// FilterQueryBuilder object parameter.
        /// </summary>
        /// <param name="fqb">The fqb.</param>
        /// <param name="doForAll">The do for all.</param>
        /// <returns><see cref="AttributeValueDictionary" />.</returns>
        public AttributeValueDictionary SelectAttributeValueDictionary(FilterQueryBuilder fqb, Action<AttributeValueDictionaryEntry> doForAll)
        {
            long lMaxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            // Same as the overload above with control fields switched off.
            return SelectAttributeValueDictionary(lMaxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
        }

        public AttributeValueDictionary SelectAttributeValueDictionary(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<AttributeValueDictionaryEntry> doForAll)
        {
            return SelectAttributeValueDictionary(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
        }

        public AttributeValueDictionary SelectAttributeValueDictionary(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<AttributeValueDictionaryEntry> doForAll, bool isQueryControlFields)
        {
            // The control-field query adds ModifierName and CreatorName columns, so it is paired
            // with GetFullMap1; the plain query uses GetFullMap.
            IRowMapper<AttributeValueDictionaryEntry> rowMapper = isQueryControlFields ? AttributeValueDictionaryEntryHelper.GetFullMap1() : AttributeValueDictionaryEntryHelper.GetFullMap();
            AttributeValueDictionary tc = new AttributeValueDictionary();

            LeegooBuilderProvider provider = DataRepository.Provider;
            // Reads use the transaction manager's database without calling BeginTransaction.
            using (TransactionManager trm = provider.CreateTransaction())
            {
                // where and orderby are inserted into the SQL text as given; only values travel as
                // parameters.
                string wherePart = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
                string orderByPart = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);
                // Example: MaxRowNumber 10 and where "X=@p1" give "Select Top 10 * from
                // dbo.<table> Where X=@p1". The control-field variant left-joins SYS_BENUTZER
                // twice, on CHG_USER for the modifier and REC_USER for the creator, so rows
                // without a matching user are still returned.
                string sql = isQueryControlFields ? string.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}", MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, wherePart, orderByPart) : string.Format("Select {0} * from dbo.{1}{2}{3}", MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, wherePart, orderByPart);
                using (global::System.Data.Common.DbCommand cmd = trm.Database.GetSqlStringCommand(sql))
                {
                    cmd.CommandTimeout = provider.DefaultCommandTimeout;

                    // Null values become DBNull.Value so they are sent as SQL NULL. A null mapper
                    // skips binding entirely; a mapper with null values throws
                    // ArgumentNullException from Select.
                    parameterMapper?.AssignParameters(cmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());

                    using (NullableDataReader rdr = new NullableDataReader(trm.Database.ExecuteReader(cmd)))
                    {
                        while (rdr.Read())
                        {
                            AttributeValueDictionaryEntry entity = rowMapper.MapRow(rdr);
                            // The callback runs before AcceptChanges, so any edits it makes are
                            // accepted together with the loaded values.
                            doForAll?.Invoke(entity);
                            entity.AcceptChanges();
                            tc.Add(entity);
                        }
                    }
                }
            }
            // An empty collection is returned when no rows match.
            return tc;
        }

        public CoreErrorInfo Save(AttributeValueDictionaryEntry attributeValueDictionaryEntry)
        {
            // Wraps the single entry in a list so that both overloads share the list-based save.
            var lc = new global::System.Collections.Generic.List<AttributeValueDictionaryEntry>();
            lc.Add(attributeValueDictionaryEntry);
            return Save(lc);
        }

        /// <summary>
        /// Saves all modified entries.
        /// </summary>
        /// <param name="attributeValueDictionary">A collection of data objects.</param>
        /// <returns><see cref="CoreErrorInfo" />.</returns>
        public CoreErrorInfo Save(global::System.Collections.Generic.IList<AttributeValueDictionaryEntry> attributeValueDictionary)
        {
            // Remains null on success, so callers test the result for null to detect an error.
            CoreErrorInfo lsai = null;
            using (TransactionManager trm = DataRepository.Provider.CreateTransaction())
            {
                // All entries in the list are written in one transaction; a failure on any entry
                // rolls back the whole batch.
                trm.BeginTransaction();

                try
                {
                    Save(trm, attributeValueDictionary);
                    trm.Commit();
                }
                catch (Exception e)
                {
                    // Rolls back before building the error info; the exception is not rethrown.
                    trm.Rollback();
                    lsai = new CoreErrorInfo(e);
                }
            }
            return lsai;
        }

        /// <summary>
        /// Internal overloads take the caller's transaction and neither commit nor roll back, so
        /// they can join a larger unit of work.
        /// </summary>
        internal void Save(TransactionManager trm, AttributeValueDictionaryEntry attributeValueDictionaryEntry)
        {
            var lc = new global::System.Collections.Generic.List<AttributeValueDictionaryEntry>();
            lc.Add(attributeValueDictionaryEntry);
            Save(trm, lc);
        }

        internal void Save(TransactionManager trm, global::System.Collections.Generic.IList<AttributeValueDictionaryEntry> attributeValueDictionary)
        {
            // The three empty lambdas mean no extra work before or after deletes or after adds.
            DataHelper.Save(trm, attributeValueDictionary
                , (tm, p) => { } //predelete,
                , (tm, p) => { } //postdelete,
                , p => { } //postadd
                , _CoreStartupInfo);
        }

        /// <summary>
        /// Counts the SYS.ATTRIBUTWERTE_VERZEICHNIS records from the FilterQueryBuilder
        /// parameter object.
        /// </summary>
        /// <param name="fqb">The fqb.</param>
        /// <returns><see cref="System.Int32" />.</returns>
        public int CountAttributeValueDictionary(FilterQueryBuilder fqb)
        {
            // Only the filter and parameters are used; the builder's row limit and ordering do not
            // affect the count.
            return CountAttributeValueDictionary(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
        }

        public int CountAttributeValueDictionary(string where)
        {
            // Both mapper and values are null, so the parameter block below is skipped.
            return CountAttributeValueDictionary(where, null, null);
        }

        public int CountAttributeValueDictionary(string where, IParameterMapper parameterMapper, object[] parameterValues)
        {
            int count = -1;
            LeegooBuilderProvider provider = DataRepository.Provider;
            using (TransactionManager trm = provider.CreateTransaction())
            {
                string wherePart = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
                // Example: where "A=@p1" gives "select count(0) from (Select * from dbo.<table> as
                // _main Where A=@p1) as _sq_"; the alias _main lets a where clause qualify
                // columns.
                string sql = string.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, wherePart);

                using (global::System.Data.Common.DbCommand cmd = trm.Database.GetSqlStringCommand(sql))
                {
                    cmd.CommandTimeout = provider.DefaultCommandTimeout;

                    // Unlike the select path, this checks the values rather than the mapper, so
                    // values with a null mapper throw NullReferenceException.
                    if (parameterValues != null)
                    {
                        parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
                    }

                    // count(0) yields an int on SQL Server, so the cast holds; a failed query
                    // throws instead of returning -1.
                    count = (int)trm.Database.ExecuteScalar(cmd);
                }
            }
            return count;
        }
    }
}

/*
 * Reads, counts and saves MappingDatagroup rows in one SQL table through the shared provider from
 * DataRepository.Provider. Every select overload ends in the seven-argument
 * SelectMappingDatagroups. It builds a "Select [Top n]" statement from caller-supplied where and
 * order-by text, binds values through an optional IParameterMapper, and maps each row into a
 * MappingDatagroup that is added to the result in reader order. Saves run DataHelper.Save inside a
 * transaction and return failures as a CoreErrorInfo instead of throwing. Counting wraps the same
 * filtered select in a count subquery.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Global
{
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using global::System;
    using global::System.Collections;
    using global::System.Collections.Generic;
    using global::System.Data;
    using global::System.Data.Common;
    using global::System.Linq;

    public class SqlMappingDatagroupsRepository: IMappingDatagroupsRepository
    {
        /// <summary>
        /// Resolved once, when the type is initialized, from MappingDatagroup's key properties;
        /// Single throws unless exactly one key property exists, so a composite key makes the class
        /// unusable.
        /// </summary>
        private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(MappingDatagroup),DataHelper.KeyPropertiesCache(typeof(MappingDatagroup)).Single().Name);
        private static string dbTableName = DataHelper.GetTableName(typeof(MappingDatagroup));

        /// <summary>
        /// Set only by the one-argument constructor and handed on to DataHelper.Save; with the
        /// parameterless constructor it stays null.
        /// </summary>
        private ICoreStartupInfo _CoreStartupInfo;

    #region ACTIONS
        
        /// <summary>
        /// Null for every argument selects all rows, with no Top limit and the plain row map
        /// without control fields.
        /// </summary>
        public MappingDatagroups GetMappingDatagroups()
        {
            return SelectMappingDatagroups(null, null, null, null, null);
        }
    #endregion

        public SqlMappingDatagroupsRepository() : base()
        {
        }
        public SqlMappingDatagroupsRepository(ICoreStartupInfo coreStartupInfo)
        {
            this._CoreStartupInfo = coreStartupInfo;
        }

        #region BASIC METHODS
        
        /// <summary>
        /// The same provider that the queries and saves below obtain directly from
        /// DataRepository.Provider.
        /// </summary>
        public ILeegooBuilderProvider CurrentProvider
        {
            get { return DataRepository.Provider; }
        }

        public MappingDatagroup LoadByPrimaryKey(Guid primaryKeyValue)
        {
            // PrimaryKeyParameterMapper binds the key to @p1; SingleOrDefault returns null when no
            // row matches and throws if several do.
            return SelectMappingDatagroups(String.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(),new object[] { primaryKeyValue}, null).SingleOrDefault();
        }
        
        public MappingDatagroups SelectMappingDatagroups(string where, string orderby,
                                                    Action<MappingDatagroup> doForAll)
        {
            return SelectMappingDatagroups(where, orderby, null, null, doForAll);
        }
        
        public MappingDatagroup LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
        {
            return SelectMappingDatagroups(String.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(),new object[] { primaryKeyValue}, null,isQueryControlFields).SingleOrDefault();
        }
        
        public MappingDatagroups SelectMappingDatagroups(string where, string orderby,
                                                    Action<MappingDatagroup> doForAll, bool isQueryControlFields)
        {
            return SelectMappingDatagroups(where, orderby, null, null, doForAll, isQueryControlFields);
        }
        
        public MappingDatagroups SelectMappingDatagroups(FilterQueryBuilder fqb,
                                                    Action<MappingDatagroup> doForAll, bool isQueryControlFields)
        {
            // The builder's unlimited flag is turned into the -1 sentinel, which the core select
            // reads as "no Top clause".
            return SelectMappingDatagroups(fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, (object[])fqb.ParamsValue, doForAll, isQueryControlFields);
        }

        public MappingDatagroups SelectMappingDatagroups(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues,
                                                    Action<MappingDatagroup> doForAll, bool isQueryControlFields)
        {
            return SelectMappingDatagroups(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
        }

        public MappingDatagroups SelectMappingDatagroups(FilterQueryBuilder fqb,
                                                    Action<MappingDatagroup> doForAll)
        {
            return SelectMappingDatagroups(fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, (object[])fqb.ParamsValue, doForAll, false);
        }
        
        public MappingDatagroups SelectMappingDatagroups(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues,
                                                    Action<MappingDatagroup> doForAll)
        {
            return SelectMappingDatagroups(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
        }
        
         public MappingDatagroups SelectMappingDatagroups(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues,
                                                    Action<MappingDatagroup> doForAll, bool isQueryControlFields)
        {
            // With control fields the SQL joins SYS_BENUTZER twice and adds ModifierName and
            // CreatorName, so GetFullMap1 is used; each map has to match its SQL shape below.
            IRowMapper<MappingDatagroup> rowMapper = isQueryControlFields ? MappingDatagroupHelper.GetFullMap1() : MappingDatagroupHelper.GetFullMap();
            
            MappingDatagroups objs = new MappingDatagroups();

            LeegooBuilderProvider p = DataRepository.Provider;
            // BeginTransaction is not called here, unlike in Save; the manager only supplies the
            // Database that runs the command.
            using (TransactionManager tm = p.CreateTransaction())
            {
                // The where and orderby strings are inserted as SQL text as given; only values
                // passed through parameterMapper are bound as parameters, e.g. where "X=@p1"
                // becomes " Where X=@p1".
                string whereStatement = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}",where);
                string orderByStatement = string.IsNullOrEmpty(orderby) ? string.Empty : String.Format(" Order By {0}", orderby);

                // Example: MaxRowNumber 10, no filter, no control fields gives "Select Top 10 *
                // from dbo.<table>"; with -1 the Top part is an empty string.
                string sql = isQueryControlFields ?
                    string.Format("Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER\r\n    \t\t   \t\tLeft Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}",
                                   (MaxRowNumber == -1) ? string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, whereStatement, orderByStatement) :
                    string.Format("Select {0} * from dbo.{1}{2}{3}",
                                   (MaxRowNumber == -1) ? string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, whereStatement, orderByStatement);
                using (DbCommand dbCommand = tm.Database.GetSqlStringCommand(sql))
                {
                    dbCommand.CommandTimeout = p.DefaultCommandTimeout;

                    if (parameterMapper != null)
                    {
                         // Null values are replaced by DBNull.Value before binding;
                         // parameterValues must not be null whenever a mapper is given, or the
                         // Select call throws.
                         parameterMapper.AssignParameters(dbCommand,parameterValues.Select(x => x??DBNull.Value).ToArray());
                    }

                    using (NullableDataReader reader = new NullableDataReader(tm.Database.ExecuteReader(dbCommand)))
                    {
                        while (reader.Read())
                        {
                            // doForAll sees each entity right after mapping and before
                            // AcceptChanges is called on it.
                            MappingDatagroup entity = rowMapper.MapRow(reader);

                            if (doForAll != null)
                            {
                                doForAll(entity);
                            }

                            entity.AcceptChanges();
                            objs.Add(entity);
                        }
                    }
                }
            }

            return objs;
        }
        
        #endregion

        #region SAVE METHODS

        public CoreErrorInfo Save(MappingDatagroup mappingDatagroup)
        {
            var p = new List<MappingDatagroup> (){mappingDatagroup};
            return Save(p);
        }

        /// <summary>
        /// Returns null on success; any exception rolls back the whole list in one step and is
        /// returned wrapped, so callers must check the result rather than catch.
        /// </summary>
        public CoreErrorInfo Save(IList<MappingDatagroup> mappingDatagroups)
        {
            CoreErrorInfo coreError = null;

            using (TransactionManager tm = DataRepository.Provider.CreateTransaction())
            {
                // All entities share this one transaction, so a failure on any of them undoes the
                // others too.
                tm.BeginTransaction();
                try
                {
                    this.Save(tm, mappingDatagroups);

                    tm.Commit();
                }
                catch (Exception ex)
                {
                    tm.Rollback();

                    coreError = new CoreErrorInfo(ex);
                }
            }

            return coreError;
        }

        /// <summary>
        /// These internal overloads join a transaction the caller already owns; they neither begin,
        /// commit nor roll back.
        /// </summary>
        internal void Save(TransactionManager trm, MappingDatagroup mappingDatagroup)
        {
            var p = new List<MappingDatagroup> () { mappingDatagroup };
            Save(trm, p);
        }
        
        internal void Save(TransactionManager trm, IList<MappingDatagroup> mappingDatagroups)
        {
            // Only the first callback does work, running BeforeSave per entity; the other two
            // callbacks are empty.
            DataHelper.Save<MappingDatagroup>(trm, mappingDatagroups,
                                              (tm, p) => { this.BeforeSave(tm, p); },(tm, p) => {},
                                              p => {}, this._CoreStartupInfo);
        }
        private void BeforeSave(TransactionManager tm, MappingDatagroup mappingDatagroup)
        {
            // Only entities in the Deleted state without a RefCode value get MarkAsDeleted called
            // again; all others pass through unchanged.
            if (mappingDatagroup.State() == ObjectState.Deleted)
            {
                if (!mappingDatagroup.RefCode.HasValue)
                {
                    mappingDatagroup.MarkAsDeleted();
                }
            }
        }
        #endregion

        #region COUNT METHODS

        
        public int CountMappingDatagroups(FilterQueryBuilder fqb)
        {
            // The builder's MaxRowNumber is ignored here; counts always cover every matching row.
            return CountMappingDatagroups(fqb.WhereClause, fqb.ParamsMapper, (object[])fqb.ParamsValue);
        }
        
        public int CountMappingDatagroups(string where)
        {
            return CountMappingDatagroups(where, null, null);
        }

        public int CountMappingDatagroups(string where, IParameterMapper parameterMapper, object[] parameterValues)
        {
            int count = -1;

            LeegooBuilderProvider p = DataRepository.Provider;
            using (TransactionManager tm = p.CreateTransaction())
            {
                string whereStatement = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}",where);
                // Example: where "A=1" gives "select count(0) from (Select * from dbo.<table> as
                // _main Where A=1) as _sq_", so a where clause can refer to the table as _main.
                string sql = string.Format(@"select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_" ,dbTableName, whereStatement);
                using (DbCommand dbCommand = tm.Database.GetSqlStringCommand(sql))
                {
                    dbCommand.CommandTimeout = p.DefaultCommandTimeout;

                    // Unlike the select, this tests the values array rather than the mapper, so
                    // non-null values also require a non-null mapper.
                    if (parameterValues != null)
                    {
                        parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
                    }
                    // The scalar is cast straight to int, so the count query's result must arrive
                    // as an int.
                    count = (int)tm.Database.ExecuteScalar(dbCommand);
                }
            }

            return count;
        }
        #endregion

    }
}

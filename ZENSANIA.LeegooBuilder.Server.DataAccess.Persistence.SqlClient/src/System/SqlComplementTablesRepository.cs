/*
 * Reads and writes rows of the table mapped to ComplementTableItem, using the provider and
 * transaction manager held by DataRepository. Every read overload ends in the seven-argument
 * SelectComplementTables, which builds the SQL text, binds the parameters and maps each row into a
 * ComplementTables collection. The public Save overloads open and commit their own transaction and
 * pass the list to the internal overloads, which take a caller's TransactionManager and hand the
 * work to DataHelper.Save. Counting wraps the same filtered select in a subquery. The table and
 * key column names are static and are resolved once from the item type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using System.Diagnostics.CodeAnalysis;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System
{
    /// <summary>
    /// SqlComplementTablesRepository
    /// </summary>
    public  class SqlComplementTablesRepository : IComplementTablesRepository
    {
        
        
        
        /// <summary>
        /// Set only by the constructor that takes startup info, so it stays null after the
        /// parameterless constructor; it is passed on to DataHelper.Save.
        /// </summary>
        private ICoreStartupInfo _CoreStartupInfo;
        /// <summary>
        /// Provider
        /// </summary>
        public ILeegooBuilderProvider CurrentProvider
        {
            // Reads the shared DataRepository provider on each call rather than storing one per
            // instance.
            get { return DataRepository.Provider; }
        }
        
        /// <summary>
        /// LoadAll
        /// </summary>
        /// <returns></returns>
        public ComplementTables LoadAllComplementTables()
        {
            // With no filter, ordering or callback, the query has no Where, Order By or Top clause
            // and returns every row with the plain mapper.
            return this.SelectComplementTables(null,null,null);
        }
        
        
        #region Constructors
        
        public SqlComplementTablesRepository()
        {
        }

        public SqlComplementTablesRepository(ICoreStartupInfo coreStartupInfo)
        {
            _CoreStartupInfo = coreStartupInfo;
        }
        #endregion
        
        
        #region Find By primary key Methods
        
        public ComplementTableItem LoadByPrimaryKey(Guid primaryKeyValue )
        {
            return
                this.SelectComplementTables(string.Format("{0}.{1}=@p1",
                                                          dbTableName,
                                                          dbFieldNamePrimaryKey),
                                            null,
                                            new PrimaryKeyParameterMapper(),
                                            new object[] { primaryKeyValue },
                                            null).SingleOrDefault();
        }

        public ComplementTables SelectComplementTables(string @where, string orderby, Action<ComplementTableItem> doForAll)
        {
            return this.SelectComplementTables(@where, orderby, null, null, doForAll);
        }

        #region Select Methods
        /// <summary>
        /// The condition is qualified with the table name because the control-field query also
        /// joins SYS_BENUTZER twice, and the key column name alone could then be ambiguous.
        /// </summary>
        public ComplementTableItem LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
        {
            return
                this.SelectComplementTables(string.Format("{0}.{1}=@p1",
                                                          dbTableName,
                                                          dbFieldNamePrimaryKey),
                                            null,
                                            new PrimaryKeyParameterMapper(),
                                            new object[] { primaryKeyValue },
                                            null, isQueryControlFields).SingleOrDefault();
        }
        #endregion

        public ComplementTables SelectComplementTables(string @where, string orderby, Action<ComplementTableItem> doForAll, bool isQueryControlFields)
        {
            return this.SelectComplementTables(@where, orderby, null, null, doForAll, isQueryControlFields);
        }
        

        /// <summary>
        /// An unlimited builder is turned into -1, which the core select reads as "no Top clause".
        /// </summary>
        public ComplementTables SelectComplementTables(FilterQueryBuilder fqb, Action<ComplementTableItem> doForAll, bool isQueryControlFields)
        {
            var maxRowNumber= fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return this.SelectComplementTables(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll,isQueryControlFields);
        }
        

        public ComplementTables SelectComplementTables(string @where,string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ComplementTableItem> doForAll, bool isQueryControlFields)
        {
            return SelectComplementTables(-1, @where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
        }
        
        public ComplementTables SelectComplementTables(FilterQueryBuilder fqb, Action<ComplementTableItem> doForAll)
        {
            var maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return this.SelectComplementTables(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
        }

        public ComplementTables SelectComplementTables(string @where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ComplementTableItem> doForAll)
        {
            return SelectComplementTables(-1, @where, orderby, parameterMapper, parameterValues, doForAll, false);
        }

        /// <summary>
        /// Selects rows, optionally capped, filtered and ordered, maps each through the mapper
        /// chosen by isQueryControlFields and returns them in a new collection, empty when nothing
        /// matches.
        /// </summary>
        public ComplementTables SelectComplementTables(long MaxRowNumber, string @where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ComplementTableItem> doForAll, bool isQueryControlFields)
        {
            // Create record mapper
            var rowMapper = isQueryControlFields ? ComplementTableItemHelper.GetFullMap1() : ComplementTableItemHelper.GetFullMap();
                // Create collection
                ComplementTables tmp = new ComplementTables();
                // Provider
                var provider = DataRepository.Provider;
                // Only its Database is used for reading; unlike Save, no BeginTransaction is
                // called here.
                using (var trm = provider.CreateTransaction())
                {
                    // The where and orderby strings are inserted as raw SQL text; values should
                    // reach the query as @p parameters through the mapper.
                    var whereFinal=string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
                    var orderbyFinal = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);
                    // Only -1 drops the cap; any other value, including 0, becomes "Top n".
                    // Example: MaxRowNumber 50, where "A=@p1", no order, plain query gives "Select
                    // Top 50 * from dbo.<table> Where A=@p1". The control-field form selects
                    // <table>.* plus the user names joined on CHG_USER and REC_USER as
                    // ModifierName and CreatorName, which GetFullMap1 expects.
                    var newSql = isQueryControlFields ? string.Format("Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER\r\n    \t\t   \t\tLeft Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}", MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, whereFinal, orderbyFinal) : string.Format("Select {0} * from dbo.{1}{2}{3}", MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, whereFinal, orderbyFinal);
                    using (var _cmm = trm.Database.GetSqlStringCommand(newSql))
                    {
                        _cmm.CommandTimeout = provider.DefaultCommandTimeout;
                        if (parameterMapper != null)
                        {
                            // Null entries become DBNull.Value so they bind as SQL NULL; when a
                            // mapper is given, parameterValues must not be null or Select throws.
                            parameterMapper.AssignParameters(_cmm, parameterValues.Select(x => x==null? DBNull.Value : x).ToArray());
                        }
                        using (var _dtReader = new NullableDataReader(trm.Database.ExecuteReader(_cmm)))
                        {
                            while(_dtReader.Read())
                            {
                                ComplementTableItem tmp0 = rowMapper.MapRow(_dtReader);
                                // The callback runs before AcceptChanges, so any edits it makes
                                // count as the item's accepted state and not as pending changes.
                                if (doForAll != null)
                                {
                                    doForAll(tmp0);
                                }
                                tmp0.AcceptChanges();
                                tmp.Add(tmp0);
                            }
                        }
                    }
                }
                return tmp;
        }
        
        /// <summary>
        /// Wraps the single item in a list so that it takes the same transactional path as a batch.
        /// </summary>
        public CoreErrorInfo Save(ComplementTableItem complementTableItem)
        {
            var saveList = new List<ComplementTableItem>();
            saveList.Add(complementTableItem);
            return Save(saveList);
        }

        /// <summary>
        /// Returns null on success; any exception is caught, the transaction is rolled back and the
        /// exception is returned inside a CoreErrorInfo instead of being thrown.
        /// </summary>
        public CoreErrorInfo Save(IList<ComplementTableItem> complementTables)
        {
            CoreErrorInfo cei = null;
            using (var trm = DataRepository.Provider.CreateTransaction())
            {
                trm.BeginTransaction();
                try
                {
                    Save(trm, complementTables);
                    trm.Commit();
                }
                catch (Exception ex)
                {
                    trm.Rollback();
                    cei = new CoreErrorInfo(ex);
                }
            }
            return cei;
        }
        #endregion
        
        #region Save Methods
        /// <summary>
        /// For callers that already own a transaction; neither internal overload commits or rolls
        /// back.
        /// </summary>
        internal void Save(TransactionManager trm, ComplementTableItem complementTableItem)
        {
            var saveList = new List<ComplementTableItem>();
            saveList.Add(complementTableItem);
            Save(trm, saveList);
        }

        internal void Save(TransactionManager trm, IList<ComplementTableItem> complementTables)
        {
            // All three callbacks passed here are empty, so DataHelper.Save runs with no extra
            // per-item work from this repository.
            DataHelper.Save(trm,
                complementTables,
                (_1, _2) =>
                {
                },
                (_1, _2) =>
                {
                },
                (_1) =>
                {
                },
                _CoreStartupInfo);
        }
        #endregion
        
        #region CountAll Method
        
        public int CountComplementTables(FilterQueryBuilder fqb)
        {
            return this.CountComplementTables(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
        }

        public int CountComplementTables(string @where)
        {
            return this.CountComplementTables(@where, null, null);
        }
        
        /// <summary>
        /// Returns the number of rows matching the filter; the -1 start value is replaced by the
        /// scalar result unless the query throws.
        /// </summary>
        public int CountComplementTables(string @where,  IParameterMapper parameterMapper, object[] parameterValues)
        {
          var returnValue = -1;
          
          using (var trm = DataRepository.Provider.CreateTransaction())
            {   
                string whereFinal=string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}",where);
                // The filter sits inside a subquery aliased _main, so conditions may use the _main
                // prefix. Example: where "_main.X=@p1" gives "select count(0) from (Select * from
                // dbo.<table> as _main Where _main.X=@p1) as _sq_".
                string newSql = string.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_",dbTableName,whereFinal);
                using (var _cmm = trm.Database.GetSqlStringCommand(newSql))
                {
                    _cmm.CommandTimeout = DataRepository.Provider.DefaultCommandTimeout;
                    // The check is on the values rather than on the mapper, so passing values
                    // without a mapper fails when AssignParameters is called.
                    if (parameterValues != null)
                    {
                        parameterMapper.AssignParameters(_cmm, parameterValues.Select(x => x == null ? DBNull.Value : x).ToArray());
                    }
                    returnValue = (int)trm.Database.ExecuteScalar(_cmm);
                }
            }
            return returnValue;
        }
        #endregion
        
        #region Private Members
        /// <summary>
        /// Static fields are initialised once per type when the class is first used; a failure here
        /// surfaces as a type initialisation error on first use.
        /// </summary>
        private static string dbTableName = DataHelper.GetTableName(typeof(ComplementTableItem));

        /// <summary>
        /// Single() requires exactly one key property on ComplementTableItem; none or a composite
        /// key throws.
        /// </summary>
        private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(ComplementTableItem), DataHelper.KeyPropertiesCache(typeof(ComplementTableItem)).Single().Name);
        
        #endregion
        
    }
}

/*
 * Reads, counts and saves ConfiguratorExcelFile rows in a single SQL Server table. Every select
 * overload ends in the seven-argument SelectConfiguratorExcelFiles. That method builds a SQL
 * string from an optional row limit and raw where and order-by fragments, binds parameters through
 * an IParameterMapper, and maps each row to an entity. The save methods pass entity lists to
 * DataHelper.Save inside one transaction; the public ones commit or roll back and return failures
 * as CoreErrorInfo instead of throwing. Table and column names are resolved once from entity
 * metadata and kept in static fields.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.SqlClient;

using Microsoft.Practices.EnterpriseLibrary.Data;

using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Core;
// using ZENSANIA.LeegooBuilder.Common.CommonTypes.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CompanyOrganizer;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.General;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Schedule;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Security;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AMVentex;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Common;
using ZENSANIA.LeegooBuilder.Server.Entities;


namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configurator
{
    public class SqlConfiguratorExcelFilesRepository : IConfiguratorExcelFilesRepository
    {
    
		public SqlConfiguratorExcelFilesRepository()
		{
		}

        #region internal variables

        /// <summary>
        /// Single() throws during type initialization unless ConfiguratorExcelFile has exactly one
        /// key property, which makes the whole class unusable.
        /// </summary>
        private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(ConfiguratorExcelFile), DataHelper.KeyPropertiesCache(typeof(ConfiguratorExcelFile)).Single().Name);
        private static string dbTableName = DataHelper.GetTableName(typeof(ConfiguratorExcelFile));
        /// <summary>
        /// Resolved from ConfiguratorAttribute's mapping, not ConfiguratorExcelFile's, and used
        /// unqualified by Load.
        /// </summary>
        private static string dbFieldNameConfiguratorID = DataHelper.GetFieldName(typeof(ConfiguratorAttribute), "ConfiguratorID");

      


        #endregion

        public ILeegooBuilderProvider CurrentProvider
        {
            get { return DataRepository.Provider; }
        }

        /// <summary>
        /// 	Loads a an enity using its primary key.
        /// </summary>
        public ConfiguratorExcelFile LoadByPrimaryKey(Guid primaryKeyValue)
        {

            // The filter is qualified with the table name, and PrimaryKeyParameterMapper binds
            // @p1. SingleOrDefault gives null when no row matches and throws if more than one
            // does.
            return SelectConfiguratorExcelFiles(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null).SingleOrDefault();
        }

        /// <summary>
        /// 	Return a list of all entities ordered by the optional order by clause
        /// </summary>
        public ConfiguratorExcelFiles SelectConfiguratorExcelFiles(string where, string orderby, Action<ConfiguratorExcelFile> doForAll)
        {
            // Without a mapper or values, any literals must already be inside the where text,
            // which is inserted into the SQL as written.
            return SelectConfiguratorExcelFiles(where, orderby, null, null, doForAll);
        }

        #region isQueryControlFields
        /// <summary>
        /// 	Loads a an enity using its primary key.
        /// </summary>
        public ConfiguratorExcelFile LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
        {

            // With isQueryControlFields true, the entity is mapped from the joined query that also
            // returns ModifierName and CreatorName.
            return SelectConfiguratorExcelFiles(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null, isQueryControlFields).SingleOrDefault();
        }

        /// <summary>
        /// 	Return a list of all entities ordered by the optional order by clause
        /// </summary>
        public ConfiguratorExcelFiles SelectConfiguratorExcelFiles(string where, string orderby, Action<ConfiguratorExcelFile> doForAll, bool isQueryControlFields)
        {
            return SelectConfiguratorExcelFiles(where, orderby, null, null, doForAll, isQueryControlFields);
        }

        public ConfiguratorExcelFiles SelectConfiguratorExcelFiles(FilterQueryBuilder fqb, Action<ConfiguratorExcelFile> doForAll, bool isQueryControlFields)
        {
            // -1 is the sentinel that suppresses the Top clause.
            long MaxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;

            return SelectConfiguratorExcelFiles(MaxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
        }

        /// <summary>
        /// 	Return a list of all entities ordered by the optional order by clause
        /// </summary>
        public ConfiguratorExcelFiles SelectConfiguratorExcelFiles(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ConfiguratorExcelFile> doForAll, bool isQueryControlFields)
        {
            return SelectConfiguratorExcelFiles(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
        }
        #endregion isQueryControlFields
        public ConfiguratorExcelFiles SelectConfiguratorExcelFiles(FilterQueryBuilder fqb, Action<ConfiguratorExcelFile> doForAll)
        {
            long MaxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;

            // Same as the overload above, but always without control fields.
            return SelectConfiguratorExcelFiles(MaxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
        }

        /// <summary>
        /// 	Return a list of all entities ordered by the optional order by clause
        /// </summary>
        public ConfiguratorExcelFiles SelectConfiguratorExcelFiles(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ConfiguratorExcelFile> doForAll)
        {
            return SelectConfiguratorExcelFiles(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
        }


        public ConfiguratorExcelFiles SelectConfiguratorExcelFiles(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ConfiguratorExcelFile> doForAll, bool isQueryControlFields)
        {
            // GetFullMap1 goes with the joined query, GetFullMap with the plain one, so each map
            // matches the columns its query returns.
            IRowMapper<ConfiguratorExcelFile> mymap = isQueryControlFields ? ConfiguratorExcelFileHelper.GetFullMap1() : ConfiguratorExcelFileHelper.GetFullMap();
            ConfiguratorExcelFiles val = new ConfiguratorExcelFiles();

            // BeginTransaction is not called here; transMngr only supplies the Database that
            // creates and runs the command.
            using (TransactionManager transMngr = DataRepository.Provider.CreateTransaction())
            {

                // The leading spaces keep the fragments apart when they are concatenated.
                string w = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
                string o = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);
                // For MaxRowNumber 10, where "X=@p1" and no order, the plain form gives "Select
                // Top 10 * from dbo.<table> Where X=@p1". The control-field form joins
                // SYS_BENUTZER twice, as b on CHG_USER and c on REC_USER. The outer joins keep
                // rows that have no matching user, with NULL names.
                string sql = isQueryControlFields ? 
					string.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    	   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}",
                                 (MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString()), dbTableName, w, o) :
                    string.Format("Select {0} * from dbo.{1}{2}{3}", (MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString()), dbTableName, w, o);

                using (DbCommand dbc = transMngr.Database.GetSqlStringCommand(sql))
                {
                    // When a mapper is given, parameterValues must be non-null, or the Select call
                    // throws. Null elements are sent as DBNull.Value.
                    if (parameterMapper != null)
                    {
                        parameterMapper.AssignParameters(dbc, parameterValues.Select(x => x ?? global::System.DBNull.Value).ToArray());
                    }

                    using (NullableDataReader reader = new NullableDataReader(transMngr.Database.ExecuteReader(dbc)))
                    {
                        while (reader.Read())
                        {
                            // doForAll runs before AcceptChanges, so any edits it makes are in
                            // place when AcceptChanges is called.
                            ConfiguratorExcelFile tmp = mymap.MapRow(reader);
                            if (doForAll != null)
                            {
                                doForAll(tmp);
                            }
                            tmp.AcceptChanges();
                            val.Add(tmp);
                        }
                    }
                }
            }
            return val;
        }



        #region Save

        public CoreErrorInfo Save(ConfiguratorExcelFile configuratorExcelFile)
        {
            List<ConfiguratorExcelFile> tmp = new List<ConfiguratorExcelFile>();
            tmp.Add(configuratorExcelFile);
            // A single entity is wrapped in a list so that it follows the same transactional path
            // as a batch.
            return Save(tmp);
        }

        public CoreErrorInfo Save(IList<ConfiguratorExcelFile> configuratorExcelFiles)
        {
            // Stays null on success, so a null return means the save committed.
            CoreErrorInfo cei = null;
            using (TransactionManager trm = DataRepository.Provider.CreateTransaction())
            {
                trm.BeginTransaction();
                try
                {
                    Save(trm, configuratorExcelFiles);
                    trm.Commit();
                }
                catch (Exception ex)
                {
                    // Any exception rolls back the whole batch; none of the entities is kept and
                    // the error is returned, not rethrown.
                    trm.Rollback();
                    cei = new CoreErrorInfo(ex);
                }
            }
            return cei;
        }

        /// <summary>
        /// The internal overloads use the caller's transaction and neither commit nor roll back it;
        /// the caller owns that step.
        /// </summary>
        internal void Save(TransactionManager trm, ConfiguratorExcelFile configuratorExcelFile)
        {
            List<ConfiguratorExcelFile> tmp = new List<ConfiguratorExcelFile>();
            tmp.Add(configuratorExcelFile);
            Save(trm, tmp);
        }

        internal void Save(TransactionManager trm, IList<ConfiguratorExcelFile> configuratorExcelFiles)
        {

            // Three empty delegates are passed, so these hooks add no per-entity work to
            // DataHelper.Save.
            DataHelper.Save(trm, configuratorExcelFiles, (TransactionManager tm, ConfiguratorExcelFile p) => { }, (TransactionManager tm, ConfiguratorExcelFile p) => { }, (ConfiguratorExcelFile p) => { });
        }

        #endregion

        #region Count

        /// <summary>
        /// The row limit and order-by in the builder are ignored, since only a count is returned.
        /// </summary>
        public int CountConfiguratorExcelFiles(FilterQueryBuilder fqb)
        {
            return CountConfiguratorExcelFiles(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
        }

        public int CountConfiguratorExcelFiles(string where)
        {
            return CountConfiguratorExcelFiles(where, null, null);
        }

        public int CountConfiguratorExcelFiles(string where, IParameterMapper parameterMapper, object[] parameterValues)
        {
            // -1 is always overwritten by the scalar result, unless execution throws.
            int val = -1;
            using (TransactionManager transMngr = DataRepository.Provider.CreateTransaction())
            {
                string w = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
                // Inside the subquery the table is aliased _main, so a where clause can refer to
                // _main. For where "A=@p1" this gives "select count(0) from (Select * from
                // dbo.<table> as _main Where A=@p1) as _sq_".
                string sql = string.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, w);
                using (DbCommand dbc = transMngr.Database.GetSqlStringCommand(sql))
                {
                    // This checks the values, not the mapper, so a mapper must be given whenever
                    // values are passed.
                    if (parameterValues != null)
                    {
                        parameterMapper.AssignParameters(dbc, parameterValues.Select(x => x ?? global::System.DBNull.Value).ToArray());
                    }
                    // count returns int in SQL Server, which matches the direct cast.
                    val = (int)transMngr.Database.ExecuteScalar(dbc);
                }
            }
            return val;
        }

        #endregion

        #region Load By From

        public ConfiguratorExcelFiles Load(Guid ConfiguratorID)
        {
            // OneParameterMapper binds the ConfiguratorID to @p1. The empty order-by adds no Order
            // By clause, and -1 means no row limit.
            return SelectConfiguratorExcelFiles(string.Format("{0}=@p1", dbFieldNameConfiguratorID), string.Empty, new OneParameterMapper(), new object[] { ConfiguratorID }, null);
        }
        #endregion

    }
}

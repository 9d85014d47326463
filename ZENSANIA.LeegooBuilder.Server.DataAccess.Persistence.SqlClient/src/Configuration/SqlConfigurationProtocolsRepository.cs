/*
 * Loads, saves, counts and deletes ConfigurationProtocol rows in SQL Server through the shared
 * DataRepository.Provider. Every load funnels into the seven-argument
 * SelectConfigurationProtocols, which builds the SQL text, binds parameters, maps each row and
 * collects the results. The other select and load overloads only fill in defaults such as no row
 * limit or the plain row map. Saves go through a transaction that wraps DataHelper.Save, and the
 * count method mirrors the select's query building. Static fields hold the table, key and column
 * names, resolved once from the ConfigurationProtocol type.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configuration
{
    using global::System;
    using global::System.Data;
    using global::System.Linq;
    using global::System.Data.Common;
    using global::System.Collections.Generic;

    using ZENSANIA.DataTransfer;
    // using ZENSANIA.DataTransfer.DataRequest;
    
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient;

    // using ZENSANIA.LeegooBuilder.Common.ValueTypes;
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

    using Microsoft.Practices.EnterpriseLibrary.Data;

    /// <summary>
    /// This class contains methods to persist and load ConfigurationProtocol objects on SQL database.
    /// </summary>
    public class SqlConfigurationProtocolsRepository : IConfigurationProtocolsRepository, IBaseRepository
    {
        #region Fields
        /// <summary>
        /// Set only by the second constructor and passed on to DataHelper.Save; it stays null when
        /// the parameterless constructor is used.
        /// </summary>
        ICoreStartupInfo _CoreStartupInfo;

        /// <summary>
        /// Column names are resolved from the ConfigurationProtocol type when the class is first
        /// used, so the SQL text here holds no literal column names for these properties.
        /// </summary>
        static readonly string dbFieldNameReferenceID = DataHelper.GetFieldName(typeof(ConfigurationProtocol), "ReferenceID");
        static readonly string dbFieldNameCreateDate = DataHelper.GetFieldName(typeof(ConfigurationProtocol), "CreateDate");
        #endregion

        #region Public generic methods

        public IEnumerable<ConfigurationProtocol> LoadByProposal(Guid internalProposalID)
        {
            return this.SelectConfigurationProtocols(
                string.Format("{0}=@p1 or {0} in (Select KONFIG_BASE_ID from KONFIG_BASE where KONFIG_BELEG_ID=@p1)",
                dbFieldNameReferenceID),
                dbFieldNameCreateDate,
                new OneParameterMapper(),
                new object[] { internalProposalID },
                null);
        }

        /// <summary>
        /// Returns null on success; otherwise returns the exception wrapped in a CoreErrorInfo
        /// instead of throwing it.
        /// </summary>
        public CoreErrorInfo DeleteByReferenceID(Guid referenceID)
        {
            CoreErrorInfo err = null;

            try
            {
                using (TransactionManager tm = DataRepository.Provider.CreateTransaction())
                {
                    tm.BeginTransaction();
                    using (DbCommand cmd = tm.Database.GetSqlStringCommand(string.Format("Delete From {0} Where {1}=@REFERENCE_ID", dbTableName, dbFieldNameReferenceID)))
                    {
                        tm.Database.AddInParameter(cmd, "@REFERENCE_ID", DbType.Guid, referenceID);

                        try
                        {
                            // If the delete fails, the inner catch rolls back and rethrows, and
                            // the outer catch turns the exception into the returned CoreErrorInfo,
                            // so the rollback always happens before the error is reported.
                            Utility.ExecuteNonQuery(tm, cmd);
                            tm.Commit();
                        }
                        catch (Exception)
                        {
                            tm.Rollback();
                            throw;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                err = new CoreErrorInfo(ex);
            }

            return err;
        }
        

        #endregion


        #region Constructors

        public SqlConfigurationProtocolsRepository()
        {
        }

        /// <summary>
        /// Chains to the parameterless constructor, which does nothing, and then keeps the startup
        /// info for later saves.
        /// </summary>
        public SqlConfigurationProtocolsRepository(ICoreStartupInfo coreStartupInfo)
            :this()
        {
            this._CoreStartupInfo = coreStartupInfo;
        }
        #endregion

        #region IBaseRepository Members

        /// <summary>
        /// Returns the same shared provider that every query and save in this class uses.
        /// </summary>
        public ILeegooBuilderProvider CurrentProvider
        {
            get
            {
                return DataRepository.Provider;
            }
        }

        #endregion

        #region IDalRepository Members

        public ConfigurationProtocol LoadByPrimaryKey(Guid primaryKeyValue)
        {
            // SingleOrDefault gives null when no row matches and throws if more than one row comes
            // back.
            return SelectConfigurationProtocols(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null,
                new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null).SingleOrDefault();
        }

        /// <summary>
        /// Same as the overload above, but when isQueryControlFields is true the query also joins
        /// in the creator and modifier user names.
        /// </summary>
        public ConfigurationProtocol LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
        {
            return SelectConfigurationProtocols(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null,
                new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null, isQueryControlFields).SingleOrDefault();
        }

        #endregion


        #region Public select methods


        /// <summary>
        /// Single() requires ConfigurationProtocol to have exactly one key property; with none or
        /// several, initializing the class throws. Static initializers run in textual order, and
        /// the earlier fields do not depend on these two.
        /// </summary>
        static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(ConfigurationProtocol), DataHelper.KeyPropertiesCache(typeof(ConfigurationProtocol)).Single().Name);
        static string dbTableName = DataHelper.GetTableName(typeof(ConfigurationProtocol));
        /// <summary>
        /// Forwards with no parameter mapper and no values, so the where text must not contain
        /// parameters.
        /// </summary>
        public ConfigurationProtocols SelectConfigurationProtocols(string where, string orderby, Action<ConfigurationProtocol> doForAll)
        {
            return SelectConfigurationProtocols(
                where, orderby,
                null, null, doForAll);
        }

        public ConfigurationProtocols SelectConfigurationProtocols(string where, string orderby, 
            Action<ConfigurationProtocol> doForAll, bool isQueryControlFields)
        {
            return SelectConfigurationProtocols(
                where, orderby,
                null, null, doForAll, isQueryControlFields);
        }

        public ConfigurationProtocols SelectConfigurationProtocols(FilterQueryBuilder fqb, Action<ConfigurationProtocol> doForAll, bool isQueryControlFields)
        {
            // An unlimited builder is turned into -1, the value the core select reads as no row
            // limit.
            long maxRows = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return SelectConfigurationProtocols(maxRows, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
        }

        public ConfigurationProtocols SelectConfigurationProtocols(string where, string orderby,
            IParameterMapper parameterMapper, object[] parameterValues, Action<ConfigurationProtocol> doForAll, bool isQueryControlFields)
        {
            return SelectConfigurationProtocols(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
        }

        /// <summary>
        /// Same as the builder overload above, but always uses the plain row map without user
        /// names.
        /// </summary>
        public ConfigurationProtocols SelectConfigurationProtocols(FilterQueryBuilder fqb, Action<ConfigurationProtocol> doForAll)
        {
            long maxRows = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return SelectConfigurationProtocols(maxRows, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
        }
        
        public ConfigurationProtocols SelectConfigurationProtocols(string where, string orderby,
            IParameterMapper parameterMapper, object[] parameterValues, Action<ConfigurationProtocol> doForAll)
        {
            return SelectConfigurationProtocols(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
        }

        /// <summary>
        /// A MaxRowNumber of -1 means no limit; any other value becomes a Top clause, e.g. 50 gives
        /// "Select Top 50 * from dbo.&lt;table&gt; Where ...".
        /// </summary>
        public ConfigurationProtocols SelectConfigurationProtocols(long MaxRowNumber, string where, string orderby, 
            IParameterMapper parameterMapper, object[] parameterValues, Action<ConfigurationProtocol> doForAll, bool isQueryControlFields)
        {
            // The control-field query returns the extra ModifierName and CreatorName columns, so
            // it needs the row map from GetFullMap1 instead of GetFullMap.
            IRowMapper<ConfigurationProtocol> mf = isQueryControlFields ?
                ConfigurationProtocolHelper.GetFullMap1()
                : ConfigurationProtocolHelper.GetFullMap();
            ConfigurationProtocols _configurationProtocolCollection = new ConfigurationProtocols();

            LeegooBuilderProvider conProvider = DataRepository.Provider;

            // No transaction is begun here; the manager only supplies the Database used to run the
            // command.
            using (TransactionManager trm = conProvider.CreateTransaction())
            {
                // An empty or null filter or sort adds nothing, so the query selects every row in
                // table order.
                string whereClause = (string.IsNullOrEmpty(where))?string.Empty
                    :string.Format(" Where {0}", where);

                string orderbyClause = (string.IsNullOrEmpty(orderby))?string.Empty
                    :string.Format(" Order By {0}", orderby);

                // Build query pagination information.
                string query = isQueryControlFields ?
                string.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    				        Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}",
                    (MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString()), dbTableName, whereClause, orderbyClause)
                    :string.Format("Select {3} * from dbo.{0}{1}{2}",
                    dbTableName, whereClause, orderbyClause, (MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString()));

                // In the control-field form, CHG_USER and REC_USER are left-joined to
                // SYS_BENUTZER, so rows whose user is missing still come back, with a null name.
                using (DbCommand dbCommand = trm.Database.GetSqlStringCommand(query))
                {
                    dbCommand.CommandTimeout = conProvider.DefaultCommandTimeout;
                    if (parameterMapper != null)
                    {
                        // Null values are replaced by DBNull.Value before binding; parameterValues
                        // must not be null whenever a mapper is given.
                        parameterMapper.AssignParameters(dbCommand, (parameterValues.Select(x => x ?? global::System.DBNull.Value)).ToArray());
                    }

                    using (NullableDataReader rdr = new NullableDataReader(trm.Database.ExecuteReader(dbCommand)))
                    {
                        while (rdr.Read())
                        {
                            // Each row is mapped, handed to the optional callback, accepted, and
                            // only then added, so the callback runs before AcceptChanges is called
                            // on the object.
                            ConfigurationProtocol sampleTypeObj = mf.MapRow(rdr);
                            if (doForAll != null)
                            {
                                doForAll(sampleTypeObj);
                            }
                            sampleTypeObj.AcceptChanges();
                            _configurationProtocolCollection.Add(sampleTypeObj);
                        }//while
                    }//using rdr
                }//using dbCommand
            }//using trm

            // An empty collection, never null, is returned when nothing matches.
            return _configurationProtocolCollection;
        }

        #endregion


        #region Public save methods
        /// <summary>
        /// Wraps the single object in a list so that one code path handles every save.
        /// </summary>
        public CoreErrorInfo Save(ConfigurationProtocol configurationProtocol)
        {
            // Wrap into a single object collection.
            List<ConfigurationProtocol> configurationProtocolCollection = new List<ConfigurationProtocol>();
            configurationProtocolCollection.Add(configurationProtocol);

            // Save the collection with a single object.
            return Save(configurationProtocolCollection);
        }

        /// <summary>
        /// Returns null when the whole list is saved and committed; on any exception everything is
        /// rolled back and the error comes back as a CoreErrorInfo.
        /// </summary>
        public CoreErrorInfo Save(IList<ConfigurationProtocol> configurationProtocols)
        {
            CoreErrorInfo coreErrorInfo = null;

            // For robustness use transactions.
            using (TransactionManager trm = DataRepository.Provider.CreateTransaction())
            {
                // Begin new transaction.
                trm.BeginTransaction();

                try
                {
                    // Transactional save.
                    Save(trm, configurationProtocols);

                    // Commit transaction.
                    trm.Commit();
                }
                catch (Exception ex)
                {
                    // Some error occurred while trying to save.
                    trm.Rollback();
                    coreErrorInfo = new CoreErrorInfo(ex);
                }
            }

            return coreErrorInfo;
        }
        #endregion

        #region Internal save methods
        /// <summary>
        /// Saves within a transaction the caller already owns; beginning, committing and rolling
        /// back are left to that caller.
        /// </summary>
        internal void Save(TransactionManager trm, ConfigurationProtocol configurationProtocol)
        {
            // Wrap into a single object collection.
            List<ConfigurationProtocol> configurationProtocolCollection = new List<ConfigurationProtocol>();
            configurationProtocolCollection.Add(configurationProtocol);

            // Save the collection with a single object.
            Save(trm, configurationProtocolCollection);
        }

        internal void Save(TransactionManager trm, IList<ConfigurationProtocol> configurationProtocols)
        {
            // The three callbacks passed here are empty, so no extra work runs around each save;
            // _CoreStartupInfo is passed through as is.
            DataHelper.Save<ConfigurationProtocol>(trm, configurationProtocols,
                (tm, p) => { }, (tm, p) => { }, (p) => { }, _CoreStartupInfo);
        }
        #endregion

        #region Count methods

        /// <summary>
        /// Counts with the builder's filter and parameters; its row limit and sort are not used.
        /// </summary>
        public int CountConfigurationProtocols(FilterQueryBuilder fqb)
        {
            return CountConfigurationProtocols(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
        }

        public int CountConfigurationProtocols(string where)
        {
            // Passes no parameters, so the where text must be complete on its own.
            return CountConfigurationProtocols(where, null, null);
        }

        public int CountConfigurationProtocols(string where, IParameterMapper parameterMapper, object[] parameterValues)
        {
            // The initial -1 is never returned, because a failing query throws before the return.
            int ret = -1;
            LeegooBuilderProvider conProvider = DataRepository.Provider;

            using (TransactionManager trm = conProvider.CreateTransaction())
            {
                string whereClause = (string.IsNullOrEmpty(where))?string.Empty
                    :string.Format(" Where {0}", where);

                // The table carries the alias _main, so a where clause may refer to its columns as
                // _main.<column>.
                string query = string.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName,
                    whereClause);
                using (DbCommand dbCommand = trm.Database.GetSqlStringCommand(query))
                {
                    dbCommand.CommandTimeout = conProvider.DefaultCommandTimeout;
                    
                    // The test is on the values rather than the mapper, so a mapper must come with
                    // any non-null values.
                    if (parameterValues != null)
                    {
                        parameterMapper.AssignParameters(dbCommand, (parameterValues.Select(x => x ?? global::System.DBNull.Value)).ToArray());
                    }
                    // COUNT returns an int in SQL Server, which is what makes the direct cast
                    // work.
                    ret = (int)trm.Database.ExecuteScalar(dbCommand);
                }//using dbCommand
            }//using trm

            return ret;
        }
        #endregion
    }
}

/*
 * Reads and writes configurator attribute value dictionary entries in a SQL Server table through
 * the provider held by DataRepository. Every read overload ends in the
 * SelectConfiguratorAttributeValueDictionary overload that takes a row limit. That overload builds
 * SELECT text from table and column names resolved once from the entry type, binds positional
 * parameters through an IParameterMapper, maps each row and gathers the entries into a
 * ConfiguratorAttributeValueDictionary. Save overloads wrap single entries in lists and pass them,
 * inside a transaction, to DataHelper.Save together with the startup info given to the
 * constructor. Count overloads put the same kind of where clause inside a subquery and read back
 * one scalar.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.NullableConvert;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configurator.Dictionary {
    public class SqlConfiguratorAttributeValueDictionaryRepository : IConfiguratorAttributeValueDictionaryRepository, IBaseRepository {
        /// <summary>
        /// Set only by the constructor that takes an ICoreStartupInfo; after the parameterless
        /// constructor it stays null, and that null is what the transactional Save passes on to
        /// DataHelper.Save.
        /// </summary>
        private ICoreStartupInfo _CoreStartupInfo;
        /// <summary>
        /// Column name of the AttributeValueID property, resolved once for the whole type; Load
        /// filters on it to fetch every entry of one attribute value.
        /// </summary>
        private static string dbFieldNameAttributeValueID = DataHelper.GetFieldName(typeof(ConfiguratorAttributeValueDictionaryEntry), "AttributeValueID");
        #region ${CS_ConfiguratorAttributeValueDictionaryRepositoryName} IDataLoad Implementation

        /// <summary>
        /// Loads the dictionary entries of the specified configurator attribute value.
        /// </summary>
        public ConfiguratorAttributeValueDictionary Load(Guid configuratorAttributeValueID) {
            // The filter is the bare column name without a table prefix, and OneParameterMapper
            // binds the single Guid to @p1; no ordering, no row limit and no control fields are
            // requested.
            return SelectConfiguratorAttributeValueDictionary(string.Format("{0}=@p1", dbFieldNameAttributeValueID),null,new OneParameterMapper(),
                                                                new object[] {configuratorAttributeValueID},null);
        }
        #endregion

        #region ${CS_ConfiguratorAttributeValueDictionaryRepositoryName} Default Constructor
        public SqlConfiguratorAttributeValueDictionaryRepository() {
        }

        public SqlConfiguratorAttributeValueDictionaryRepository(ICoreStartupInfo coreStartupInfo) {
            _CoreStartupInfo = coreStartupInfo;
        }
        #endregion
        #region ${CS_ConfiguratorAttributeValueDictionaryRepositoryName} Methods Support
        /// <summary>
        /// Exposes the shared provider through its interface type, while the select and count
        /// methods read DataRepository.Provider directly as a LeegooBuilderProvider.
        /// </summary>
        public ILeegooBuilderProvider CurrentProvider {
            get { return DataRepository.Provider; }
        }

        private static string dbTableName = DataHelper.GetTableName(typeof(ConfiguratorAttributeValueDictionaryEntry));

        /// <summary>
        /// Single() throws while the type is being initialised if the entry type has no key
        /// property or more than one, so this repository works only with a one-column primary key.
        /// </summary>
        private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(ConfiguratorAttributeValueDictionaryEntry), DataHelper.KeyPropertiesCache(typeof(ConfiguratorAttributeValueDictionaryEntry)).Single().Name);

        #endregion
        #region ${CS_ConfiguratorAttributeValueDictionaryRepositoryName} Methods

        /// <summary>
        /// Returns an instance of the ConfiguratorAttributeValueDictionaryEntry class using the specified primary key.
        /// </summary>
        public ConfiguratorAttributeValueDictionaryEntry LoadByPrimaryKey(Guid primaryKeyValue) {
            // The key column is qualified with the table name so the same filter text also fits
            // the control-field query, which joins SYS_BENUTZER twice; SingleOrDefault gives null
            // when no row matches and throws if more than one does.
            return (SelectConfiguratorAttributeValueDictionary(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey),
                                                              null, new PrimaryKeyParameterMapper(), new object[] {primaryKeyValue},null).SingleOrDefault());
        }

        /// <summary>
        ///	Search records by 'where' clause... 
        /// </summary>
        public ConfiguratorAttributeValueDictionary SelectConfiguratorAttributeValueDictionary(string where, string orderby,
                                                             Action<ConfiguratorAttributeValueDictionaryEntry> doForAll) {
            // No mapper or values are passed, so the where text must be complete SQL with no @
            // placeholders to bind.
            return SelectConfiguratorAttributeValueDictionary(where, orderby, null, null, doForAll);
        }

        /// <summary>
        /// Returns an instance of the ConfiguratorAttributeValueDictionaryEntry class using the specified primary key.
        /// </summary>
        public ConfiguratorAttributeValueDictionaryEntry LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields) {
            // Same lookup as the overload above; when isQueryControlFields is true the entry is
            // read with the joined ModifierName and CreatorName columns.
            return (SelectConfiguratorAttributeValueDictionary(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey),
                                                              null, new PrimaryKeyParameterMapper(), new object[] {primaryKeyValue},null,isQueryControlFields).SingleOrDefault());
        }

        /// <summary>
        ///	Search records by 'where' clause... 
        /// </summary>
        public ConfiguratorAttributeValueDictionary SelectConfiguratorAttributeValueDictionary(string where, string orderby,
                                                             Action<ConfiguratorAttributeValueDictionaryEntry> doForAll,bool isQueryControlFields) {
            return SelectConfiguratorAttributeValueDictionary(where, orderby, null, null, doForAll,isQueryControlFields);
        }

        /// <summary>
        ///	Search records by 'where' clause... 
        /// </summary>
        public ConfiguratorAttributeValueDictionary SelectConfiguratorAttributeValueDictionary(FilterQueryBuilder fqb,Action<ConfiguratorAttributeValueDictionaryEntry> doForAll,bool isQueryControlFields) {
            // An unlimited builder becomes -1, the value the core overload reads as no TOP clause;
            // for example MaxRowNumber 50 with the unlimited flag off produces "Top 50".
            long maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return SelectConfiguratorAttributeValueDictionary(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, (object[])fqb.ParamsValue, doForAll,isQueryControlFields);
        }

        /// <summary>
        ///	Search records by 'where' clause... 
        /// </summary>
        public ConfiguratorAttributeValueDictionary SelectConfiguratorAttributeValueDictionary(string where, string orderby, 
                                        IParameterMapper parameterMapper, object[] parameterValues,
                                        Action<ConfiguratorAttributeValueDictionaryEntry> doForAll,bool isQueryControlFields) {
            // -1 asks for all matching rows.
            return SelectConfiguratorAttributeValueDictionary(-1, where, orderby, parameterMapper, parameterValues, doForAll,isQueryControlFields);
        }

        /// <summary>
        ///	Search records by 'where' clause... 
        /// </summary>
        public ConfiguratorAttributeValueDictionary SelectConfiguratorAttributeValueDictionary(FilterQueryBuilder fqb,Action<ConfiguratorAttributeValueDictionaryEntry> doForAll) {
            long maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            // Control fields are not queried on this path, so the plain row mapper is used.
            return SelectConfiguratorAttributeValueDictionary(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, (object[])fqb.ParamsValue, doForAll,false);
        }

        /// <summary>
        ///	Search records by 'where' clause... 
        /// </summary>
        public ConfiguratorAttributeValueDictionary SelectConfiguratorAttributeValueDictionary(string where, string orderby, 
                                        IParameterMapper parameterMapper, object[] parameterValues,
                                        Action<ConfiguratorAttributeValueDictionaryEntry> doForAll) {
            // No row limit and no control fields.
            return SelectConfiguratorAttributeValueDictionary(-1, where, orderby, parameterMapper, parameterValues, doForAll,false);
        }

        /// <summary>
        /// Core query. MaxRowNumber -1 means no limit, and any other value is written into the SQL
        /// after Top exactly as given; where and orderby are inserted as raw SQL text.
        /// </summary>
        public ConfiguratorAttributeValueDictionary SelectConfiguratorAttributeValueDictionary(long MaxRowNumber, string where, string orderby, 
                                        IParameterMapper parameterMapper, object[] parameterValues,
                                        Action<ConfiguratorAttributeValueDictionaryEntry> doForAll,bool isQueryControlFields) {
            // The control-field query returns the extra ModifierName and CreatorName columns, so
            // it is read with the separate mapper GetFullMap1.
            IRowMapper<ConfiguratorAttributeValueDictionaryEntry> rowMap = isQueryControlFields ? ConfiguratorAttributeValueDictionaryEntryHelper.GetFullMap1() : ConfiguratorAttributeValueDictionaryEntryHelper.GetFullMap();
            ConfiguratorAttributeValueDictionary configuratorAttributeValueDictionaryCollection = new ConfiguratorAttributeValueDictionary();
            LeegooBuilderProvider provider = DataRepository.Provider;
            // Only the manager's Database is used here to build and run the command;
            // BeginTransaction is not called on this path.
            using(var transaction = provider.CreateTransaction()) {
                // A null or empty where adds nothing; otherwise the text follows " Where "
                // unchanged. Order By below follows the same rule.
                string whereClause = (string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where));
                string orderbyClause = (string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby));
                // Example: MaxRowNumber 10, table T, where "x=@p1", no order gives "Select Top 10
                // * from dbo.T Where x=@p1". With control fields, T.* is returned with the
                // USERNAME of the SYS_BENUTZER rows matching CHG_USER and REC_USER; the left outer
                // joins keep entries that have no matching user, and those get null names.
                string selectSql=!isQueryControlFields ? String.Format(@"Select {0} * from dbo.{1}{2}{3}", (MaxRowNumber == -1) ? string.Empty : "Top " + MaxRowNumber, dbTableName, whereClause, orderbyClause) :
                                                        String.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}", (MaxRowNumber == -1) ? string.Empty : "Top " + MaxRowNumber, dbTableName, whereClause, orderbyClause);
                using(DbCommand dbCommand = transaction.Database.GetSqlStringCommand(selectSql)) {
                    // Each command uses the provider's default timeout.
                    dbCommand.CommandTimeout = provider.DefaultCommandTimeout;

                    if(parameterMapper != null) {
                        // Each null value becomes DBNull.Value, which ADO.NET needs in order to
                        // send SQL NULL; when a mapper is given, parameterValues must not be null,
                        // because Select throws on a null array.
                        parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => {
                                return (x == null) ? (object)DBNull.Value : (object)(x);
                            }).ToArray());
                    }

                    using(NullableDataReader reader = new NullableDataReader(transaction.Database.ExecuteReader(dbCommand))) {
                        while(reader.Read()) {
                            ConfiguratorAttributeValueDictionaryEntry configuratorAttributeValueDictionary = rowMap.MapRow(reader);
                            // The callback runs on each entry before AcceptChanges is called on it
                            // and before it is added to the result.
                            if(doForAll != null)
                                doForAll.Invoke(configuratorAttributeValueDictionary);
                            configuratorAttributeValueDictionary.AcceptChanges();
                            configuratorAttributeValueDictionaryCollection.Add(configuratorAttributeValueDictionary);
                        }
                    }
                }
            }

            // Empty, never null, when no row matches.
            return configuratorAttributeValueDictionaryCollection;
        }

        /// <summary>
        /// Save
        /// </summary>
        public CoreErrorInfo Save(ConfiguratorAttributeValueDictionaryEntry configuratorAttributeValueDictionaryEntry) {
            // Wraps the single entry so that it goes through the list overload and its transaction
            // and error handling.
            List<ConfiguratorAttributeValueDictionaryEntry> configuratorAttributeValueDictionary = new List<ConfiguratorAttributeValueDictionaryEntry>();
            configuratorAttributeValueDictionary.Add(configuratorAttributeValueDictionaryEntry);
            return Save(configuratorAttributeValueDictionary);
        }

        /// <summary>
        /// Returns null on success; if saving or committing throws, the transaction is rolled back
        /// and the exception is returned wrapped in a CoreErrorInfo instead of being thrown.
        /// </summary>
        public CoreErrorInfo Save(IList<ConfiguratorAttributeValueDictionaryEntry> configuratorAttributeValueDictionary) {
            CoreErrorInfo ret = null;
            using(var trm = DataRepository.Provider.CreateTransaction()) {
                // Begins outside the try, so a failure here propagates to the caller rather than
                // being returned.
                trm.BeginTransaction();
                try {
                    Save(trm, configuratorAttributeValueDictionary);
                    trm.Commit();
                }
                catch(Exception e) {
                    trm.Rollback();
                    ret = new CoreErrorInfo(e);
                }
            }
            return ret;
        }

        /// <summary>
        /// Save within the given transaction.
        /// </summary>
        internal void Save(TransactionManager trm, ConfiguratorAttributeValueDictionaryEntry configuratorAttributeValueDictionaryEntry) {
            // The internal overloads join the caller's transaction and neither commit nor roll
            // back; that is left to the owner of trm.
            List<ConfiguratorAttributeValueDictionaryEntry> configuratorAttributeValueDictionary = new List<ConfiguratorAttributeValueDictionaryEntry>();
            configuratorAttributeValueDictionary.Add(configuratorAttributeValueDictionaryEntry);
            Save(trm, configuratorAttributeValueDictionary);
        }

        /// <summary>
        /// Save within the given transaction.
        /// </summary>
        internal void Save(TransactionManager trm, IList<ConfiguratorAttributeValueDictionaryEntry> configuratorAttributeValueDictionary) {
            // The three callbacks given to DataHelper.Save are empty, so this repository adds no
            // work of its own around the save.
            DataHelper.Save(trm, configuratorAttributeValueDictionary,
                            (trm1, p) => {},
                            (trm2, p) => {},
                            (p) => {}
                            , _CoreStartupInfo);
        }

        public int CountConfiguratorAttributeValueDictionary(FilterQueryBuilder fqb) {
            // Only the filter and its parameters are used; the builder's row limit and OrderBy
            // have no effect on the count.
            return (CountConfiguratorAttributeValueDictionary(fqb.WhereClause, fqb.ParamsMapper, (object[])fqb.ParamsValue));
        }

        public int CountConfiguratorAttributeValueDictionary(string where) {
            // No parameters are bound, so the where text must not contain placeholders.
            return CountConfiguratorAttributeValueDictionary(where, null, null);
        }

        /// <summary>
        /// Return the count of records using the conditions of the filter.
        /// </summary>
        /// <param name="where">where clause</param>
        /// <param name="parameterMapper">Parameters mapping delegate.</param>
        /// <param name="parameterValues">Values of parameters.</param>
        /// <returns>the number of records matching the filter conditions.</returns>
        public int CountConfiguratorAttributeValueDictionary(string where, IParameterMapper parameterMapper, object[] parameterValues) {
            int count;
            LeegooBuilderProvider provider = DataRepository.Provider;

            using(TransactionManager transactionManager = provider.CreateTransaction()) {
                string whereClause = (string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where));

                // Example: table T and where "x=@p1" give "select count(0) from (Select * from
                // dbo.T as _main Where x=@p1) as _sq_"; the _main alias lets the filter refer to
                // columns as _main.column.
                string selectSql = string.Format(@"select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, whereClause);

                using(DbCommand dbCommand = transactionManager.Database.GetSqlStringCommand(selectSql)) {
                    dbCommand.CommandTimeout = provider.DefaultCommandTimeout;

                    // Parameters are bound only when values are supplied, and in that case
                    // parameterMapper must be non-null; nulls are turned into DBNull.Value as in
                    // the select method.
                    if(parameterValues != null) {
                        parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => {
                                return (x == null) ? (object)DBNull.Value : (object)(x);
                            }).ToArray());
                    }

                    // The scalar is unboxed straight to int, which matches the int that SQL Server
                    // returns for count.
                    count = (int)(transactionManager.Database.ExecuteScalar(dbCommand));
                }
            }

            return count;
        }
        #endregion

    }
}

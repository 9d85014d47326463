/*
 * Reads and writes configurator rows through a single database table whose table, key and column
 * names come from the ConfiguratorItem metadata. Nearly every load funnels into the seven-argument
 * SelectConfigurator, which builds the SQL text, binds parameters through an IParameterMapper,
 * maps each reader row to a ConfiguratorItem, runs an optional per-row callback and accepts its
 * changes. Saves wrap single items in a list, run DataHelper.Save inside a transaction with
 * BeforeSave as the hook that clears references of deleted items, and report failures as a
 * returned CoreErrorInfo. Loads that fetch related data read the login language and startup info
 * from _CoreStartupInfo, so they rely on the constructor that sets it.
 */
using ZENSANIA.DataTransfer;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Utils;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Transactions;
using TransactionManager = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.TransactionManager;


namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configurator
{
    /// <summary>
    ///	This class is the Repository object for the Configurator business object. All data persistence stuff goes thru here. 
    /// </summary>
    public class SqlConfiguratorRepository : IConfiguratorRepository
    {
        /// <summary>
        /// Only set by the one-argument constructor; passed to
        /// ConfiguratorItemHelper.LoadRelatedData and DataHelper.Save, and its LoginLanguage is the
        /// fallback language.
        /// </summary>
        private ICoreStartupInfo _CoreStartupInfo;

        /// <summary>
        /// Column names are resolved once, at type initialization, from the ConfiguratorItem
        /// property mapping so the SQL text follows the mapped schema.
        /// </summary>
        private readonly static string dbFieldNameIsAttributeDefinition = DataHelper.GetFieldName(typeof(ConfiguratorItem), "IsAttributeDefinition");
        private readonly static string dbFieldNameConfiguratorName = DataHelper.GetFieldName(typeof(ConfiguratorItem), "Name");
        /// <summary>
        /// Single() throws unless the key-property list has exactly one entry, which would fail
        /// type initialization of this repository.
        /// </summary>
        private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(ConfiguratorItem), DataHelper.KeyPropertiesCache(typeof(ConfiguratorItem)).Single().Name);
        private static string dbTableName = DataHelper.GetTableName(typeof(ConfiguratorItem));


        public Core.Configurator.Configurator Load()
        {
            return this.SelectConfigurator(null, null, (Action<ConfiguratorItem>)null);
        }

        public Core.Configurator.Configurator LoadByType(bool isAttributeDefinition)
        {
            // The flag is bound as 1 or 0, so true yields the filter "<IsAttributeDefinition
            // column>=@p1" with @p1 = 1, sorted by the name column.
            return this.SelectConfigurator($"{dbFieldNameIsAttributeDefinition}=@p1", dbFieldNameConfiguratorName, new OneParameterMapper(), new object[] { isAttributeDefinition ? 1 : 0 }, null);
        }

        public List<Guid?> LoadAllConfiguratorVersionGuids(Guid configuratorId)
        {
            List<Guid?> allConfigIds = new List<Guid?>();
            // Matches version rows by their parent key, so configuratorId here is the
            // FO_CONFIGURATORKP_ID value, not a version id; the result has one entry per version
            // row.
            string commandString = "Select FO_CONFIGURATOR_ID from dbo.FO_CONFIGURATOR Where FO_CONFIGURATORKP_ID = @FO_CONFIGURATORKP_ID";

            string procedureText = string.Format(commandString, Array.Empty<object>());

            LeegooBuilderProvider dataProvider = DataRepository.Provider;
            using (TransactionManager mgr = DataRepository.Provider.CreateTransaction())
            {
                using (DbCommand dbCommand = mgr.Database.GetSqlStringCommand(procedureText))
                {
                    dbCommand.CommandTimeout = dataProvider.DefaultCommandTimeout;
                    dbCommand.CommandText = procedureText;
                    mgr.Database.AddInParameter(dbCommand, "@FO_CONFIGURATORKP_ID", DbType.Guid, configuratorId);
                    // create the DataReader and fill the collection
                    using (NullableDataReader reader = new NullableDataReader(mgr.Database.ExecuteReader(dbCommand)))
                    {
                        while (reader.Read())
                        {
                            allConfigIds.Add((Guid?)reader["FO_CONFIGURATOR_ID"]);
                        }
                    }
                }
                // Returning inside the using still disposes the transaction manager after the list
                // is built.
                return allConfigIds;
            }
        }

        public ConfiguratorItem Load(Guid configuratorID, string language, LoadConfiguratorMode loadConfiguratorMode)
        {
            // A null or empty language falls back to the login language; SingleOrDefault gives
            // null when no row matches and throws if more than one does.
            return this.SelectConfigurator($"{dbFieldNamePrimaryKey}=@p1", null, new OneParameterMapper(), new object[] { configuratorID }
            , x => ConfiguratorItemHelper.LoadRelatedData(x, _CoreStartupInfo, string.IsNullOrEmpty(language) ? _CoreStartupInfo.LoginLanguage : language, null, loadConfiguratorMode)
            )
            .SingleOrDefault();
        }

        public ConfiguratorItem Load(string configuratorName)
        {
            // The subquery turns the KFCODE name into the matching FO_CONFIGURATORKP_ID values,
            // which are compared with this table's key column.
            return this.SelectConfigurator($"{dbFieldNamePrimaryKey} in (select FO_CONFIGURATORKP_ID from dbo.FO_CONFIGURATORKP where KFCODE=@p1)"
                , null, new OneParameterMapper(), new object[] { configuratorName }, null
            )
            .SingleOrDefault();
        }

        public ConfiguratorItem LoadVersion(Guid configuratorVersionID, string language, LoadConfiguratorMode loadConfiguratorMode)
        {
            // Stays null when no version row matches or VERSION is not a string, because of the
            // "as string" cast below.
            string version = null;

            using (TransactionUtils.CreateTransactionScopeWrapper())
            {
                // The cast throws InvalidCastException if the current database is not a
                // SqlDatabase.
                SqlDatabase db = (SqlDatabase)DataRepository.Provider.CurrentDatabase;
                using (DbCommand command = db.GetSqlStringCommand(@"Select VERSION from dbo.FO_CONFIGURATOR
                                        Where FO_CONFIGURATOR_ID = @FO_CONFIGURATOR_ID"))
                {
                    db.AddInParameter(command, "@FO_CONFIGURATOR_ID", DbType.Guid, configuratorVersionID);

                    version = db.ExecuteScalar(command) as string;
                }

                // Loads the parent configurator of this version and passes the version string read
                // above to LoadRelatedData, so both steps run under the same transaction scope
                // wrapper.
                return LoadByVersion(configuratorVersionID, x => ConfiguratorItemHelper.LoadRelatedData(x, _CoreStartupInfo, string.IsNullOrEmpty(language) ? _CoreStartupInfo.LoginLanguage : language, version, loadConfiguratorMode));
            }
        }

        public void DeleteFromDatabase(ConfiguratorItem item)
        {
            // Marking the item deleted makes Save take the delete path, so BeforeSave removes its
            // references first.
            item.MarkAsDeleted();
            try
            {
                // Save reports failure by returning error info rather than throwing, so it is
                // converted into an exception here.
                CoreErrorInfo errorInfo = Save(item);
                if (!(errorInfo is null))
                {
                    throw new InvalidOperationException("The configurator item could not be deleted: " + errorInfo.Message);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        private ConfiguratorItem LoadByVersion(Guid ConfiguratorVersionID, Action<ConfiguratorItem> doForAll)
        {
            // The subquery maps a version id to its FO_CONFIGURATORKP_ID, so the result is the
            // parent configurator of that version.
            return this.SelectConfigurator($"{dbFieldNamePrimaryKey} in (select FO_CONFIGURATORKP_ID from dbo.FO_CONFIGURATOR where FO_CONFIGURATOR_ID=@p1)"
                 , null, new OneParameterMapper(), new object[] { ConfiguratorVersionID }, doForAll)
             .SingleOrDefault();
        }

        public SqlConfiguratorRepository()
        {
        } 

        public SqlConfiguratorRepository(ICoreStartupInfo coreStartupInfo)
        {
            this._CoreStartupInfo = coreStartupInfo;
        }

        public ILeegooBuilderProvider CurrentProvider => DataRepository.Provider;


        public ConfiguratorItem LoadByPrimaryKey(global::System.Guid primaryKeyValue)
        {
            // The column is qualified with the table name, which matters when the control-field
            // query joins other tables.
            return this.SelectConfigurator($"{dbTableName}.{dbFieldNamePrimaryKey}=@p1"
                , null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null )
                .SingleOrDefault();
        }

        public Core.Configurator.Configurator SelectConfigurator(string where, string orderby, Action<ConfiguratorItem> doForAll)
        {
            return this.SelectConfigurator(where, orderby, null, null, doForAll);
        }

        public ConfiguratorItem LoadByPrimaryKey(global::System.Guid primaryKeyValue, bool isQueryControlFields)
        {
            // With control fields the query joins SYS_BENUTZER twice, so the unqualified key name
            // could collide; the table prefix keeps the filter unambiguous.
            return this.SelectConfigurator($"{dbTableName}.{dbFieldNamePrimaryKey}=@p1"
                        , null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null, isQueryControlFields)
                        .SingleOrDefault();
        }

        public Core.Configurator.Configurator SelectConfigurator(string where, string orderby, Action<ConfiguratorItem> doForAll, bool isQueryControlFields)
        {
            return this.SelectConfigurator(where, orderby, null, null, doForAll, isQueryControlFields);
        }

        public Core.Configurator.Configurator SelectConfigurator(FilterQueryBuilder fqb, Action<ConfiguratorItem> doForAll, bool isQueryControlFields)
        {
            // -1 is the sentinel that the main overload reads as "no TOP clause".
            long maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return this.SelectConfigurator(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, (object[])fqb.ParamsValue, doForAll, isQueryControlFields);
        }

        public Core.Configurator.Configurator SelectConfigurator(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ConfiguratorItem> doForAll, bool isQueryControlFields)
        {
            return this.SelectConfigurator(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
        }

        public Core.Configurator.Configurator SelectConfigurator(FilterQueryBuilder fqb, Action<ConfiguratorItem> doForAll)
        {
            long maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return this.SelectConfigurator(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, (object[])fqb.ParamsValue, doForAll, false);
        }

        public Core.Configurator.Configurator SelectConfigurator(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ConfiguratorItem> doForAll)
        {
            return this.SelectConfigurator(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
        }

        public Core.Configurator.Configurator SelectConfigurator(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ConfiguratorItem> doForAll, bool isQueryControlFields)
        {
            //Create Instance of the mapper
            IRowMapper<ConfiguratorItem> mapper =
                isQueryControlFields ? ConfiguratorItemHelper.GetFullMap1() : ConfiguratorItemHelper.GetFullMap();
            Core.Configurator.Configurator rows = new Core.Configurator.Configurator();

            //Create an instance of the LeegooBuilder Data Provider 
            LeegooBuilderProvider dataProvider = DataRepository.Provider;

            //Create Instance of TransactionManager using Connection Name
            using (TransactionManager mgr = dataProvider.CreateTransaction())
            {
                // For where "X=@p1" and orderby "NAME" the two clauses become " Where X=@p1" and "
                // Order By NAME"; null or empty inputs add nothing.
                string whereClause = string.IsNullOrEmpty(where) ? string.Empty : $" Where {where}";
                string orderByClause = string.IsNullOrEmpty(orderby) ? string.Empty : $" Order By {orderby}";
                string commandText = ""; 

                if (isQueryControlFields)
                {
                    // For MaxRowNumber 50 this starts "Select Top 50 <table>.*"; the left outer
                    // joins keep rows whose CHG_USER or REC_USER match no user, and the user names
                    // then come back as NULL.
                    commandText = $@"Select {(MaxRowNumber == -1 ? string.Empty : ("Top " + MaxRowNumber.ToString()))} {dbTableName}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{dbTableName} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={dbTableName}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={dbTableName}.REC_USER {whereClause}{orderByClause}";
                }
                else
                {
                    // With -1 no TOP is emitted, leaving a harmless extra space before "*".
                    commandText = $"Select {(MaxRowNumber == -1 ? string.Empty : ("Top " + MaxRowNumber.ToString()))} * from dbo.{dbTableName}{whereClause}{orderByClause}";
                }

                // Create Dbcommand by calling GetSqlStringCommand of Database Object ordering method
                using (DbCommand dbCommand = mgr.Database.GetSqlStringCommand(commandText))
                {
                    dbCommand.CommandTimeout = dataProvider.DefaultCommandTimeout;
                    if (!(parameterMapper is null))
                    {
                        // Null values are replaced with DBNull.Value so ADO.NET sends SQL NULL;
                        // parameterValues must not be null whenever a mapper is given.
                        parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
                    }
                    // create the DataReader and fill the collection
                    using (NullableDataReader reader = new NullableDataReader(mgr.Database.ExecuteReader(dbCommand)))
                    {
                        while (reader.Read())
                        {
                            ConfiguratorItem row = mapper.MapRow(reader);

                            // The callback runs before AcceptChanges, so whatever it loads onto
                            // the row becomes part of the accepted state rather than a pending
                            // change.
                            doForAll?.Invoke(row);

                            row.AcceptChanges();
                            rows.Add(row);
                        }
                    }
                }
            }
            return rows;
        }

        /// <summary>
        /// Persists Modified objects to the database
        /// </summary>
        public CoreErrorInfo Save(ConfiguratorItem configuratorItem)
        {
            // A single item is wrapped in a list so both Save paths share the list overload.
            List<ConfiguratorItem> configurator = new List<ConfiguratorItem>();
            configurator.Add(configuratorItem);
            return this.Save(configurator);
        }

        public CoreErrorInfo Save(IList<ConfiguratorItem> configurator)
        {
            CoreErrorInfo errorInfo = null;

            using (TransactionManager mgr = DataRepository.Provider.CreateTransaction())
            {
                // Everything in the list is saved in one transaction, so a failure on any item
                // rolls back all of them.
                mgr.BeginTransaction();
                try
                {
                    this.Save(mgr, configurator);
                    mgr.Commit();
                }
                catch (Exception x)
                {
                    // The exception is swallowed after rollback; callers learn of the failure only
                    // through the returned CoreErrorInfo, which is null on success.
                    mgr.Rollback();
                    errorInfo = new CoreErrorInfo(x);
                }
            }

            return errorInfo;
        }

        internal void Save(TransactionManager trm, ConfiguratorItem configuratorItem)
        {
            List<ConfiguratorItem> configurator = new List<ConfiguratorItem>();
            configurator.Add(configuratorItem);
            this.Save(trm, configurator);
        }

        internal void Save(TransactionManager trm, IList<ConfiguratorItem> configurator)
        {
            // BeforeSave is the only hook with behavior; the other two callbacks are empty.
            DataHelper.Save<ConfiguratorItem>(trm, configurator, (tm, p) => BeforeSave(tm, p), (tm, p) =>
            {
            }, p =>
            {
            }, this._CoreStartupInfo);
        }

        void BeforeSave(TransactionManager tm, ConfiguratorItem configuratorItem)
        {
            // Only deleted items need work here; items in any other state pass through unchanged.
            if (configuratorItem.State() == ObjectState.Deleted)
            {
                //Remove reference "Uses Construction from Library"
                using (DbCommand dbCommandSet = tm.Database.GetSqlStringCommand("DELETE FROM FO_MERKMALDEF WHERE FO_CONFIGURATORKP_ID=@p1\n"))
                {
                    // Deletes the FO_MERKMALDEF rows owned by this configurator through the same
                    // transaction manager, so they are rolled back together with the save.
                    tm.Database.AddInParameter(dbCommandSet, "@p1", DbType.Guid, configuratorItem.ConfiguratorID);
                    Utility.ExecuteNonQuery(tm, dbCommandSet);
                }

                //Remove reference "Construction using this configurator"
                using (DbCommand dbCommandSet = tm.Database.GetSqlStringCommand("UPDATE FO_MERKMALDEF SET FREMDTOPFID=NULL WHERE FREMDTOPFID=@p1\n"))
                {
                    // Other FO_MERKMALDEF rows that point at this configurator through FREMDTOPFID
                    // keep existing but lose that reference.
                    tm.Database.AddInParameter(dbCommandSet, "@p1", DbType.Guid, configuratorItem.ConfiguratorID);
                    Utility.ExecuteNonQuery(tm, dbCommandSet);
                }
                return;
            }            
        }

        public int CountConfigurator(FilterQueryBuilder fqb)
        {
            return this.CountConfigurator(fqb.WhereClause, fqb.ParamsMapper, (object[])fqb.ParamsValue);
        }

        public int CountConfigurator(string where)
        {
            return CountConfigurator(where, null, (object[])null);
        }

        public int CountConfigurator(string where, IParameterMapper parameterMapper, object[] parameterValues)
        {
            int count = -1;
            LeegooBuilderProvider dataProvider = DataRepository.Provider;

            using (TransactionManager mgr = dataProvider.CreateTransaction())
            {
                string whereClause = string.IsNullOrEmpty(where) ? string.Empty : $" Where {where}";

                // The filter runs inside a subquery aliased _main, so where clauses may reference
                // _main; for where "NAME=@p1" the text is "select count(0) from (Select * from
                // dbo.<table> as _main Where NAME=@p1) as _sq_".
                string commandText = $"select count(0) from (Select * from dbo.{dbTableName} as _main{whereClause}) as _sq_";

                using (DbCommand command = mgr.Database.GetSqlStringCommand(commandText))
                {
                    command.CommandTimeout = dataProvider.DefaultCommandTimeout;

                    // Parameters are bound only when values are given; with values present, a
                    // mapper is also required.
                    if (!(parameterValues is null))
                    {
                        parameterMapper.AssignParameters(command, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
                    }
                    // The cast to int fits COUNT, which returns a SQL int that ADO.NET boxes as
                    // Int32.
                    count = (int)mgr.Database.ExecuteScalar(command);
                }
            }
            return count;
        }
    }
}

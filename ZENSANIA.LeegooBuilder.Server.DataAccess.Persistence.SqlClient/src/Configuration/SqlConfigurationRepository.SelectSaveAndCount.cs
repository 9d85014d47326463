/*
 * Builds and runs SQL against the table mapped to ConfigurationItem to select, count and save
 * configuration items. Select and count compose their statements from caller-supplied where and
 * order-by text plus optional parameters. Each selected item is passed to an optional callback
 * before it is accepted. Saving walks a configuration tree twice: it first writes the items not
 * marked Discard from parents down, then handles the Discard items in reverse order. AfterSave
 * runs for each item to persist its dependent collections with the same transaction manager, and
 * the public Save methods return exceptions as a CoreErrorInfo instead of throwing.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Attributes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Dictionary;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Z.ExtensionMethods;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configuration
{
    public partial class SqlConfigurationRepository : IConfigurationRepository, IBaseRepository
    {
        /// <summary>
        /// Null when the parameterless constructor is used; it is handed on to the calculation data
        /// repository and to the save helpers.
        /// </summary>
        private ICoreStartupInfo _CoreStartupInfo;

        /// <summary>
        /// Column names are resolved once from ConfigurationItem's mapping metadata and reused in
        /// every generated statement.
        /// </summary>
        private static string dbFieldNameParent = DataHelper.GetFieldName(typeof(ConfigurationItem), "ParentID");
        private static string dbFieldNamePosi = DataHelper.GetFieldName(typeof(ConfigurationItem), "Posi");
        private static string dbFieldNameInternalProposalID = DataHelper.GetFieldName(typeof(ConfigurationItem), "InternalProposalID");
        private static string moduleName = CommonUtils.EnumToString(ModuleName.ConfigurationEditor);
        /// <summary>
        /// Single() requires ConfigurationItem to have exactly one key property; otherwise the type
        /// initializer throws.
        /// </summary>
        private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(ConfigurationItem), DataHelper.KeyPropertiesCache(typeof(ConfigurationItem)).Single().Name);
        private static string dbTableName = DataHelper.GetTableName(typeof(ConfigurationItem));

        #region Constructors

        public SqlConfigurationRepository()
        {
            OnCreated();
        }

        public SqlConfigurationRepository(ICoreStartupInfo coreStartupInfo)
        {
            // Assigned before OnCreated so that the calculation data repository created there
            // receives it.
            _CoreStartupInfo = coreStartupInfo;
            OnCreated();
        }

        private void OnCreated()
        {
            // The provider's default timeout is copied once, so a later change to that default
            // does not reach an existing instance.
            _commandTimeout = DataRepository.Provider.DefaultCommandTimeout;
            ConfigCalculationDataRepository = new SqlConfigCalculationDataRepository(_CoreStartupInfo);
        }

        #endregion Constructors

        public ILeegooBuilderProvider CurrentProvider
        {
            get { return DataRepository.Provider; }
        }

        #region Persistence Methods
        public ConfigurationItem LoadByPrimaryKey(Guid primaryKeyValue)
        {
            // The where text becomes "Table.Key=@p1", bound by PrimaryKeyParameterMapper.
            // SingleOrDefault yields null when no row matches and throws if more than one does.
            return SelectConfiguration(
                 string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey),
                 null,
                 new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null).SingleOrDefault();
        }

        public TrackableCollection<ConfigurationItem> SelectConfiguration(string where, string orderby, Action<ConfigurationItem> doForAll)
        {
            return SelectConfiguration(where, orderby, null, null, doForAll);
        }

        public ConfigurationItem LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
        {
            return SelectConfiguration(
                 string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey),
                 null,
                 new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null, isQueryControlFields).SingleOrDefault();
        }

        public TrackableCollection<ConfigurationItem> SelectConfiguration(string where, string orderby, Action<ConfigurationItem> doForAll, bool isQueryControlFields)
        {
            return SelectConfiguration(where, orderby, null, null, doForAll, isQueryControlFields);
        }

        public TrackableCollection<ConfigurationItem> SelectConfiguration(FilterQueryBuilder fqb, Action<ConfigurationItem> doForAll, bool isQueryControlFields)
        {
            // -1 is the sentinel for no row limit, so MaxRowNumberUnlimited overrides whatever
            // MaxRowNumber holds.
            var maxrows = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return SelectConfiguration(maxrows, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
        }

        public TrackableCollection<ConfigurationItem> SelectConfiguration(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ConfigurationItem> doForAll, bool isQueryControlFields)
        {
            return SelectConfiguration(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
        }

        public TrackableCollection<ConfigurationItem> SelectConfiguration(FilterQueryBuilder fqb, Action<ConfigurationItem> doForAll)
        {
            var maxrows = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return SelectConfiguration(maxrows, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
        }

        public TrackableCollection<ConfigurationItem> SelectConfiguration(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ConfigurationItem> doForAll)
        {
            return SelectConfiguration(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
        }

        public TrackableCollection<ConfigurationItem> SelectConfiguration(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ConfigurationItem> doForAll, bool isQueryControlFields)
        {
            // The control-field query adds ModifierName and CreatorName columns, so it needs the
            // other row map.
            IRowMapper<ConfigurationItem> rowMapper =
                isQueryControlFields ? ConfigurationItemHelper.GetFullMap1() : ConfigurationItemHelper.GetFullMap();

            TrackableCollection<ConfigurationItem> result = new TrackableCollection<ConfigurationItem>();
            var provider = DataRepository.Provider;
            using (var transactionManager = provider.CreateTransaction())
            {
                // where and orderby are inserted as given, without their keyword; null or empty
                // text drops the clause entirely.
                var whereClause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
                var orderClause = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);

                string sql;
                if (isQueryControlFields)
                {
                    // Two left outer joins on SYS_BENUTZER fetch the user names for CHG_USER and
                    // REC_USER. Rows without a matching user are still returned, with null names.
                    sql = string.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		   Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}", ((MaxRowNumber == -1) ? string.Empty : "Top " + MaxRowNumber.ToString()), dbTableName, whereClause, orderClause);
                }
                else
                {
                    // Example: MaxRowNumber 50, table T, where "A=1" and no order give "Select Top
                    // 50 * from dbo.T Where A=1"; a limit of -1 leaves out the Top part.
                    sql = string.Format("Select {0} * from dbo.{1}{2}{3}", ((MaxRowNumber == -1) ? string.Empty : "Top " + MaxRowNumber.ToString()), dbTableName, whereClause, orderClause);

                }
                using (var cmd = transactionManager.Database.GetSqlStringCommand(sql))
                {
                    cmd.CommandTimeout = provider.DefaultCommandTimeout;
                    // Without a mapper, parameterValues are ignored, so the where text must not
                    // contain placeholders.
                    if (parameterMapper != null)
                    {
                        // The database framework does not handle null values because it thinks, that every null value is a
                        // missing parameter. Workaround: convert every null value into a DBNull value here
                        parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
                    }

                    using (var nullReader = new NullableDataReader(transactionManager.Database.ExecuteReader(cmd)))
                    {
                        while (nullReader.Read())
                        {
                            // The callback sees each item before AcceptChanges, so its edits
                            // become part of the accepted state; items are returned in reader
                            // order.
                            var data = rowMapper.MapRow(nullReader);
                            if (doForAll != null)
                            {
                                doForAll(data);
                            }
                            data.AcceptChanges();
                            result.Add(data);
                        }
                    }
                }
            }
            return result;
        }
        #endregion Public Methods
        #region VKK-Specific Repository Methods

        public CoreErrorInfo Save(ConfigurationItem configurationItem)
        {
            CoreErrorInfo result = null;
            try
            {
                // Any exception from either save pass becomes the returned CoreErrorInfo; null
                // means both passes finished.
                save(configurationItem);
            }
            catch (Exception e)
            {
                result = new CoreErrorInfo(e);
            }
            return result;
        }

        private void save(ConfigurationItem configurationItem)
        {
            var treeConf = configurationItem.TreeItem;
            // Depth-first order writes a parent before its children, and this pass covers every
            // item not marked Discard.
            var coll = treeConf.DepthFirstEnumerator
                .Where(x => x.State() != ObjectState.Discard);
            coll.Save(null, AfterSave, AfterAcceptChanges, _CoreStartupInfo);

            // Reversing the depth-first order handles children before their parents, and these
            // deletions run only after all writes are done.
            coll = treeConf.DepthFirstEnumerator
                .Where(x => x.State() == ObjectState.Discard)
                .Reverse();
            coll.Save(null, AfterSave, AfterAcceptChanges, _CoreStartupInfo);
        }

        public CoreErrorInfo Save(Core.Configuration.Configuration configuration)
        {
            CoreErrorInfo result = null;
            using (var tm = DataRepository.Provider.CreateTransaction())
            {
                // Both save passes run inside this one transaction. A failure in any item or in
                // AfterSave rolls everything back and is returned rather than thrown.
                tm.BeginTransaction();

                try
                {
                    Save(tm, configuration);

                    tm.Commit();
                }
                catch (Exception e)
                {
                    tm.Rollback();
                    result = new CoreErrorInfo(e);
                }
            }
            return result;
        }

        /// <summary>
        /// Called by the save helpers for each configuration item with the active transaction
        /// manager, so dependent rows are written in the same transaction.
        /// </summary>
        private void AfterSave(TransactionManager tm, ConfigurationItem configurationItem)
        {
            // ComponentVarFields
            configurationItem.ComponentVarfields.ForEach(x =>
            {
                // Only new entries with an empty ID get a Guid from the transaction manager; an ID
                // set by the caller is kept.
                if (x.State() == ObjectState.Add && x.ComponentVarfieldID == Guid.Empty)
                {
                    x.ComponentVarfieldID = tm.GetNewGuid();
                }
            });

            // LocalAttributes
            configurationItem.LocalAttributes?.ForEach(x =>
            {
                if (x.State() == ObjectState.Add && x.LocalConfigurationAttributeID == Guid.Empty)
                {
                    x.LocalConfigurationAttributeID = tm.GetNewGuid();
                }
            });

            // Dependencies
            tm.Save(configurationItem.ComponentVarfields, null, null, null, _CoreStartupInfo);
            tm.Save(configurationItem.LocalAttributes, null, null, null, _CoreStartupInfo);


            // 4. Custom Definitions
            if (configurationItem.ComponentCustomDefinitionValues != null)
            {
                // Only entries with pending changes are saved. A newly added entry whose
                // StringValue is null is dropped, so an empty new value is never inserted.
                var allCustomDefinitionValues = configurationItem.ComponentCustomDefinitionValues
                              .Where(x => x.State() != ObjectState.Unchanged)
                              .Where(xx => xx.State() != ObjectState.Add || xx.StringValue != null)
                              .ToList();

                // Discarded entries are captured before saving so they can be removed from the
                // in-memory collection afterwards, keeping it in step with the database.
                var toDelete = allCustomDefinitionValues.Where(item => item.State() == ObjectState.Discard).ToList();

                tm.Save(allCustomDefinitionValues, null, null, null, _CoreStartupInfo);

                foreach (var item in toDelete)
                {
                    configurationItem.ComponentCustomDefinitionValues.Remove(item);
                }
            }

            // 5. Save calc data
            var calcForDeleting = new List<ConfigCalculationDataItem>();
            if (configurationItem.ConfigCalculationData != null)
            {
                foreach (var item in configurationItem.ConfigCalculationData)
                {
                    // All() is true for an empty CalculationFields set, so an item with no fields
                    // counts as empty as well; an item whose CalculationFields is null is kept.
                    if ((item.CalculationFields != null) && item.CalculationFields.All(x => x.Value == null))
                    {
                        calcForDeleting.Add(item);
                    }
                }

                // Items are marked deleted before the save so the repository removes their rows;
                // they leave the in-memory collection only after it.
                calcForDeleting.ForEach(x => x.MarkAsDeleted());
            }
            ConfigCalculationDataRepository.Save(tm, configurationItem.ConfigCalculationData);
            // When ConfigCalculationData is null, calcForDeleting stays empty and nothing is
            // removed.
            calcForDeleting.ForEach(x => configurationItem.ConfigCalculationData.Remove(x));
        }

        private void AfterAcceptChanges(ConfigurationItem configurationItem)
        {
        }

        public void Save(TransactionManager trm, Core.Configuration.Configuration configuration)
        {
            // Unlike save(ConfigurationItem), this skips the root and uses the caller's
            // transaction manager, so committing or rolling back is up to the caller.
            var treeConf = configuration.Root.RootTreeItem;
            var coll = treeConf.DepthFirstEnumerator
                .Skip(1)
                .Where(x => x.State() != ObjectState.Discard);
            DataHelper.Save(trm, coll, null, AfterSave, AfterAcceptChanges, _CoreStartupInfo);

            coll = treeConf.DepthFirstEnumerator
                .Skip(1)
                .Where(x => x.State() == ObjectState.Discard)
                .Reverse();
            DataHelper.Save(trm, coll, null, AfterSave, AfterAcceptChanges, _CoreStartupInfo);
        }

        #endregion VKK-Specific Repository Methods

        #region Persistence Methods

        public int CountConfiguration(FilterQueryBuilder fqb)
        {
            // The builder's row limit and order play no part in counting.
            return CountConfiguration(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
        }

        public int CountConfiguration(string where)
        {
            return CountConfiguration(where, null, null);
        }

        public int CountConfiguration(string where, IParameterMapper parameterMapper, object[] parameterValues)
        {
            int result = -1;
            var provider = DataRepository.Provider;
            using (var transactionManager = provider.CreateTransaction())
            {
                var whereClause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);

                // Example: where "_main.A=@p1" gives "select count(0) from (Select * from dbo.T as
                // _main Where _main.A=@p1) as _sq_"; the _main alias lets a where clause qualify
                // its columns.
                string sql =
                    string.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, whereClause);

                using (var cmd = transactionManager.Database.GetSqlStringCommand(sql))
                {
                    cmd.CommandTimeout = provider.DefaultCommandTimeout;

                    if (parameterValues != null)
                    {
                        // The database framework does not handle null values because it thinks, that every null value is a
                        // missing parameter. Workaround: convert every null value into a DBNull value here
                        parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
                    }

                    // The scalar is cast straight to int, matching the int that count returns.
                    result = (int)transactionManager.Database.ExecuteScalar(cmd);
                }
            }
            return result;
        }

        #endregion
    }
}

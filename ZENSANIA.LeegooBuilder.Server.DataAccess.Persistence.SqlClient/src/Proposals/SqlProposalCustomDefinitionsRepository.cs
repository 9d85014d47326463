/*
 * Reads, counts and saves proposal custom definition items in one database table, and creates new
 * unsaved items. Every Select overload ends in the seven-argument one, which builds the SQL text,
 * binds parameters, maps each row and hands it to an optional callback. The Save overloads end in
 * the overload that takes a transaction, which passes the items to DataHelper.Save with hooks for
 * before and after each item. The table and key column names are static and computed once from
 * DataHelper mappings. The startup info is set only by the constructor that takes it, and is
 * passed on by item creation, Save and AfterSave.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Proposals
{
    public class SqlProposalCustomDefinitionsRepository : IProposalCustomDefinitionsRepository
    {
        /// <summary>
        /// Holds the database column name that DataHelper maps to SequentialNumber, resolved once
        /// when the type is initialized.
        /// </summary>
        internal static string dbProposalSequentialNumber = DataHelper.GetFieldName(typeof(ProposalCustomDefinitionItem), nameof(ProposalCustomDefinitionItem.SequentialNumber));
        /// <summary>
        /// Assigned only by the constructor with a parameter and never replaced; the parameterless
        /// constructor leaves it null.
        /// </summary>
        ICoreStartupInfo _CoreStartupInfo;

        /// <summary>
        /// Returns an unsaved item with a fresh Guid key, NVarChar as the default data type and the
        /// next sequential number; for example, a highest LFD of 7 gives 8.
        /// </summary>
        public ProposalCustomDefinitionItem NewProposalCustomDefinitionItem()
        {
            ProposalCustomDefinitionItem retrievedProposalCustomDefinitionItem = new ProposalCustomDefinitionItem();
            retrievedProposalCustomDefinitionItem.ProposalCustomDefinitionID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid();
            retrievedProposalCustomDefinitionItem.CustomDataType = CommonUtils.EnumToString(CustomDefinitionFieldDataType.NVarChar);
            // ISNULL turns the MAX over an empty table into 0 instead of NULL, so the cast to int
            // succeeds and the first item gets 1.
            retrievedProposalCustomDefinitionItem.SequentialNumber = (int)DataRepository.Provider.ExecuteScalar(CommandType.Text, "SELECT isNULL(MAX([LFD]), 0) FROM KONFIG_BELEG_CUSTOMDEFINITION") + 1;
            _CoreStartupInfo.AssignRecControlFields(retrievedProposalCustomDefinitionItem);
            return retrievedProposalCustomDefinitionItem;
        }

        public SqlProposalCustomDefinitionsRepository()
        {
        }

        public SqlProposalCustomDefinitionsRepository(ICoreStartupInfo coreStartupInfo)
        {
            _CoreStartupInfo = coreStartupInfo;
        }

        public ILeegooBuilderProvider CurrentProvider
        {
            get { return DataRepository.Provider; }
        }

        public ProposalCustomDefinitionItem LoadByPrimaryKey(Guid primaryKeyValue)
        {
            return this.SelectProposalCustomDefinitions(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null).SingleOrDefault();
        }

        public ProposalCustomDefinitions SelectProposalCustomDefinitions(string where, string orderby, Action<ProposalCustomDefinitionItem> doForAll)
        {
            return SelectProposalCustomDefinitions(where, orderby, null, null, doForAll);
        }

        /// <summary>
        /// Same lookup, but the flag selects the query that also joins the creator and modifier
        /// user names.
        /// </summary>
        public ProposalCustomDefinitionItem LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
        {
            return this.SelectProposalCustomDefinitions(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null, isQueryControlFields).SingleOrDefault();
        }

        public ProposalCustomDefinitions SelectProposalCustomDefinitions(string where, string orderby, Action<ProposalCustomDefinitionItem> doForAll, bool isQueryControlFields)
        {
            return SelectProposalCustomDefinitions(where, orderby, null, null, doForAll, isQueryControlFields);
        }

        /// <summary>
        /// An unlimited builder becomes -1, which the core method reads as "no TOP clause"; a limit
        /// of 50 becomes "Top 50".
        /// </summary>
        public ProposalCustomDefinitions SelectProposalCustomDefinitions(FilterQueryBuilder fqb, Action<ProposalCustomDefinitionItem> doForAll, bool isQueryControlFields)
        {
            var lim = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return SelectProposalCustomDefinitions(lim, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
        }


        public ProposalCustomDefinitions SelectProposalCustomDefinitions(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ProposalCustomDefinitionItem> doForAll, bool isQueryControlFields)
        {
            return SelectProposalCustomDefinitions(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
        }

        public ProposalCustomDefinitions SelectProposalCustomDefinitions(FilterQueryBuilder fqb, Action<ProposalCustomDefinitionItem> doForAll)
        {
            var lim = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return SelectProposalCustomDefinitions(lim, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
        }

        public ProposalCustomDefinitions SelectProposalCustomDefinitions(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ProposalCustomDefinitionItem> doForAll)
        {
            return SelectProposalCustomDefinitions(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
        }

        /// <summary>
        /// Core query. A row limit of -1 means all rows, and where and orderby are raw SQL
        /// fragments given without their keywords. Each mapped item goes to doForAll, then has its
        /// changes accepted, then is added to the result.
        /// </summary>
        public ProposalCustomDefinitions SelectProposalCustomDefinitions(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ProposalCustomDefinitionItem> doForAll, bool isQueryControlFields)
        {
            // GetFullMap1 is paired with the joined query that adds ModifierName and CreatorName
            // columns; GetFullMap is paired with the plain query.
            IRowMapper<ProposalCustomDefinitionItem> rowMapper = isQueryControlFields ? ProposalCustomDefinitionItemHelper.GetFullMap1() : ProposalCustomDefinitionItemHelper.GetFullMap();
            ProposalCustomDefinitions retrievedProposalCustomDefinitions = new ProposalCustomDefinitions();
            LeegooBuilderProvider currentProvider = DataRepository.Provider;
            // No transaction is begun here; the manager only supplies the Database object and is
            // disposed with the block.
            using (TransactionManager tm = currentProvider.CreateTransaction())
            {

                string strWhereClause = string.IsNullOrEmpty(where) ? string.Empty : $" Where {where}";
                string orderByClause = string.IsNullOrEmpty(orderby) ? string.Empty : $" Order By {orderby}";
                // Example: limit 10 and where "X=@p1" give "Select Top 10 * from dbo.<table> Where
                // X=@p1". With the flag set, SYS_BENUTZER is left-joined twice, on CHG_USER and
                // REC_USER, so rows without a matching user are still returned with null names.
                string strCmbCommandText = isQueryControlFields ? $@"Select {(MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString())} {dbTableName}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{dbTableName} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={dbTableName}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={dbTableName}.REC_USER {strWhereClause}{orderByClause}" :
                     $"Select {(MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString())} * from dbo.{dbTableName}{strWhereClause}{orderByClause}";
                using (var cmd = tm.Database.GetSqlStringCommand(strCmbCommandText))
                {
                    cmd.CommandTimeout = currentProvider.DefaultCommandTimeout;
                    // Parameters are bound only when a mapper is given, and then parameterValues
                    // must not be null. Null values become DBNull.Value so they reach SQL as NULL.
                    if (null != parameterMapper)
                        parameterMapper.AssignParameters(cmd, parameterValues.Select(x => (object)(x ?? DBNull.Value)).ToArray());
                    using (NullableDataReader reader = new NullableDataReader(tm.Database.ExecuteReader(cmd)))
                    {
                        while (reader.Read())
                        {
                            ProposalCustomDefinitionItem item = rowMapper.MapRow(reader);
                            // The callback runs before AcceptChanges, so any values it sets count
                            // as the item's original state and are not seen as pending changes.
                            if (doForAll != null)
                                doForAll(item);
                            item.AcceptChanges();
                            retrievedProposalCustomDefinitions.Add(item);
                        }
                    }
                }
            }

            return retrievedProposalCustomDefinitions;
        }

        /// <summary>
        /// Wraps the single item in a list so it takes the same transactional path as a batch.
        /// </summary>
        public CoreErrorInfo Save(ProposalCustomDefinitionItem proposalCustomDefinitionItem)
        {
            List<ProposalCustomDefinitionItem> proposalCustomDefinitions = new List<ProposalCustomDefinitionItem>();
            proposalCustomDefinitions.Add(proposalCustomDefinitionItem);
            return Save(proposalCustomDefinitions);
        }

        /// <summary>
        /// Runs the batch in its own transaction. Any exception rolls back every item and is
        /// returned as CoreErrorInfo instead of being thrown; null means all items were saved and
        /// committed.
        /// </summary>
        public CoreErrorInfo Save(IList<ProposalCustomDefinitionItem> proposalCustomDefinitions)
        {
            CoreErrorInfo result = null;
            using (TransactionManager tm = DataRepository.Provider.CreateTransaction())
            {
                tm.BeginTransaction();
                try
                {
                    Save(tm, proposalCustomDefinitions);
                    tm.Commit();
                }
                catch (Exception x)
                {
                    tm.Rollback();
                    result = new CoreErrorInfo(x);
                }
            }

            return result;
        }

        internal void Save(TransactionManager trm, ProposalCustomDefinitionItem proposalCustomDefinitionItem)
        {
            List<ProposalCustomDefinitionItem> proposalCustomDefinitions = new List<ProposalCustomDefinitionItem>();
            proposalCustomDefinitions.Add(proposalCustomDefinitionItem);
            Save(trm, proposalCustomDefinitions);
        }

        /// <summary>
        /// Works inside the caller's transaction and does not commit or roll back; the caller owns
        /// the outcome. The third callback does nothing.
        /// </summary>
        internal void Save(TransactionManager trm, IList<ProposalCustomDefinitionItem> proposalCustomDefinitions)
        {
            DataHelper.Save<ProposalCustomDefinitionItem>(
                trm,
                proposalCustomDefinitions,
                (TransactionManager tm, ProposalCustomDefinitionItem p) => { BeforeSave(tm, p); },
                (TransactionManager tm, ProposalCustomDefinitionItem p) => { AfterSave(tm, p); },
                (ProposalCustomDefinitionItem p) => { },
                _CoreStartupInfo);
        }

        /// <summary>
        /// For a deleted item, its language custom entries are removed first in the same
        /// transaction, so they are gone before the definition row itself.
        /// </summary>
        void BeforeSave(TransactionManager tm, ProposalCustomDefinitionItem proposalCustomDefinitionItem)
        {
            if (proposalCustomDefinitionItem.State() == ObjectState.Deleted)
            {
                DataAccess.Persistence.SqlClient.System.CustomDefinitions.CommonSqlQueries.DeleteLanguageCustomEntriesByCustomDefinitionId(tm, proposalCustomDefinitionItem.ProposalCustomDefinitionID);
            }
        }

        /// <summary>
        /// After an update that changed CustomPropertyName, references stored under
        /// "Proposal.CustomDefinition" in system views are renamed from the old name to the new
        /// one. The original value is read from the change tracker and cast to string.
        /// </summary>
        void AfterSave(TransactionManager tm, ProposalCustomDefinitionItem proposalCustomDefinitionItem)
        {
            if (proposalCustomDefinitionItem.State() == ObjectState.Updated)
            {
                object oldFieldValue;
                if (proposalCustomDefinitionItem.ChangeTracker.OriginalValues.TryGetValue(nameof(ProposalCustomDefinitionItem.CustomPropertyName), out oldFieldValue))
                {
                    DataAccess.Persistence.SqlClient.System.SqlSystemViewsRepository.ReplaceFieldName(tm, "Proposal.CustomDefinition", proposalCustomDefinitionItem.CustomPropertyName, (string)oldFieldValue, _CoreStartupInfo);
                }
            }
        }

        public int CountProposalCustomDefinitions(FilterQueryBuilder fqb)
        {
            return CountProposalCustomDefinitions(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
        }

        public int CountProposalCustomDefinitions(string where)
        {
            return CountProposalCustomDefinitions(where, null, null);
        }

        /// <summary>
        /// The filter is applied inside a subquery aliased _main, so where can refer to columns as
        /// _main.X, and the outer count(0) counts the rows it returns. The -1 start value is always
        /// overwritten unless the query throws.
        /// </summary>
        public int CountProposalCustomDefinitions(string where, IParameterMapper parameterMapper, object[] parameterValues)
        {
            int retrievedCount = -1;
            LeegooBuilderProvider currentProvider = DataRepository.Provider;
            using (TransactionManager tm = currentProvider.CreateTransaction())
            {
                string strWhereClause = string.IsNullOrEmpty(where) ? string.Empty : $" Where {where}";
                string strCmbCommandText =
                     $"select count(0) from (Select * from dbo.{dbTableName} as _main{strWhereClause}) as _sq_";
                using (var cmd = tm.Database.GetSqlStringCommand(strCmbCommandText))
                {
                    cmd.CommandTimeout = currentProvider.DefaultCommandTimeout;
                    // Binding depends on parameterValues, not on the mapper, so a caller that
                    // passes values must also pass a mapper.
                    if (null != parameterValues)
                        parameterMapper.AssignParameters(cmd, parameterValues.Select(x => (object)(x ?? DBNull.Value)).ToArray());
                    retrievedCount = (int)tm.Database.ExecuteScalar(cmd);
                }
            }

            return retrievedCount;
        }

        /// <summary>
        /// Single requires exactly one key property on the item type; zero or several would make
        /// type initialization throw.
        /// </summary>
        private static string dbFieldNamePrimaryKey =
            DataHelper.GetFieldName(
            typeof(ProposalCustomDefinitionItem),
            DataHelper.KeyPropertiesCache(typeof(ProposalCustomDefinitionItem)).Single().Name);
        /// <summary>
        /// Table name used in every query in this class, resolved once from the item type's
        /// mapping.
        /// </summary>
        private static string dbTableName = DataHelper.GetTableName(typeof(ProposalCustomDefinitionItem));
    }
}

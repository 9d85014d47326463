/*
 * Reads and writes component dictionary entries through the provider exposed by DataRepository.
 * Every read overload ends in the seven-argument SelectComponentDictionary. It builds a SELECT
 * from an optional row limit and optional where and order-by text, binds parameters through a
 * mapper, then maps each row to an entry, runs an optional callback, accepts changes and adds the
 * entry to a ComponentDictionary. Writes end in the internal Save overload, which hands the list
 * to DataHelper.Save and, through AfterSave, sets the owning configuration item's
 * HasSpecializedDescription flag. Table and column names come from static fields resolved once
 * through DataHelper's reflection helpers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using Microsoft.Practices.EnterpriseLibrary.Data;

using T = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.ComponentDictionaryEntry;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Dictionary
{
    public class SqlComponentDictionaryRepository: IComponentDictionaryRepository
    {
        /// <summary>
        /// Set only by the second constructor and passed on to DataHelper.Save; the parameterless
        /// constructor leaves it null.
        /// </summary>
        private ICoreStartupInfo _CoreStartupInfo;

        #region Public Methods

        public void LoadComponentDictionaryToConfigurationItem(ConfigurationItem confItem)
        {
            // The callback links each loaded entry back to confItem inside a BeginUpdate/EndUpdate
            // pair, and the select loop calls it before AcceptChanges on that entry.
            confItem.Dictionary = SelectComponentDictionary(
                $"{dbFieldNameComponentID}=@p1", null, new OneParameterMapper(), new object[] { confItem.ComponentID },
                ce => { ce.BeginUpdate(); ce.ConfigurationItem = confItem; ce.EndUpdate(); });
        }

        public ComponentDictionary LoadComponentDictionaryToProposal(Guid proposalGuid, string firstLanguage, string secondLanguage)
        {
            // Keeps entries whose KONFIG_BASE_ID belongs to the proposal and whose language
            // matches either argument. No callback is passed, so ConfigurationItem is not set on
            // these entries.
            return SelectComponentDictionary(
                $"KONFIG_BASE_ID in (Select distinct(KONFIG_BASE_ID) from KONFIG_BASE WHERE {dbFieldNameKonfigBelegID}=@p1) and ({dbFieldNameLanguage}=@p2 or {dbFieldNameLanguage}=@p3)",
                null, new ThreeParameterMapper(), new object[] { proposalGuid, firstLanguage, secondLanguage }, null);
        }
        #endregion
        #region Constructors

        public SqlComponentDictionaryRepository() { }

        public SqlComponentDictionaryRepository(ICoreStartupInfo coreStartupInfo)
        {
            _CoreStartupInfo = coreStartupInfo;
        }
        /// <summary>
        /// Reads DataRepository.Provider on every access rather than holding a copy.
        /// </summary>
        public ILeegooBuilderProvider CurrentProvider => DataRepository.Provider;

        #endregion

        #region T Methods

        public T LoadByPrimaryKey(Guid primaryKeyValue)
        {
            // The key column is qualified with the table name. SingleOrDefault returns null when
            // no row matches and throws if more than one does.
            return SelectComponentDictionary($"{dbTableName}.{dbFieldNamePrimaryKey}=@p1", null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null).SingleOrDefault();
        }

        public ComponentDictionary SelectComponentDictionary(string where, string orderby, Action<T> doForAll)
        {
            return SelectComponentDictionary(where, orderby, null, null, doForAll);
        }

        public T LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
        {
            return SelectComponentDictionary($"{dbTableName}.{dbFieldNamePrimaryKey}=@p1", null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null, isQueryControlFields).SingleOrDefault();
        }

        public ComponentDictionary SelectComponentDictionary(string where, string orderby, Action<T> doForAll, bool isQueryControlFields)
        {
            return SelectComponentDictionary(where, orderby, null, null, doForAll, isQueryControlFields);
        }

        public ComponentDictionary SelectComponentDictionary(FilterQueryBuilder fqb, Action<T> doForAll, bool isQueryControlFields)
        {
            // A row number of -1 means no TOP clause; for example, MaxRowNumber 50 with no
            // unlimited flag yields "Select Top 50 ...".
            long rowNbr = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return SelectComponentDictionary(rowNbr, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
        }

        public ComponentDictionary SelectComponentDictionary(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<T> doForAll, bool isQueryControlFields)
        {
            return SelectComponentDictionary(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
        }

        public ComponentDictionary SelectComponentDictionary(FilterQueryBuilder fqb, Action<T> doForAll)
        {
            long rowNbr = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return SelectComponentDictionary(rowNbr, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
        }

        public ComponentDictionary SelectComponentDictionary(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<T> doForAll)
        {
            return SelectComponentDictionary(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
        }
        public ComponentDictionary SelectComponentDictionary(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<T> doForAll, bool isQueryControlFields)
        {
            // GetFullMap1 is chosen when control fields are queried, because that SQL form also
            // returns the joined ModifierName and CreatorName columns.
            IRowMapper<T> rm = isQueryControlFields ? ComponentDictionaryEntryHelper.GetFullMap1() : ComponentDictionaryEntryHelper.GetFullMap();
            ComponentDictionary ret = new ComponentDictionary();
            LeegooBuilderProvider provider = DataRepository.Provider;
            // The transaction manager is used here only for its Database; no transaction is begun
            // for reads.
            using (var trm = provider.CreateTransaction())
            {
                // The where and order-by text is inserted into the SQL as is; only values bound
                // through the parameter mapper travel as parameters.
                string wherePart = string.IsNullOrEmpty(where) ? string.Empty : $" Where {where}";
                string orderPart = string.IsNullOrEmpty(orderby) ? string.Empty : $" Order By {orderby}";
                // The control-field form left-joins SYS_BENUTZER twice, on CHG_USER for
                // ModifierName and on REC_USER for CreatorName, so rows whose users are missing
                // still come back with null names.
                string sql = isQueryControlFields ? $@"Select {(MaxRowNumber == -1 ? string.Empty : $"Top {MaxRowNumber.ToString()}")} {dbTableName}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{dbTableName} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={dbTableName}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={dbTableName}.REC_USER {wherePart}{orderPart}"
                    : $"Select {(MaxRowNumber == -1 ? string.Empty : $"Top {MaxRowNumber.ToString()}")} * from dbo.{dbTableName}{wherePart}{orderPart}";
                using (DbCommand dbCommand = trm.Database.GetSqlStringCommand(sql))
                {
                    dbCommand.CommandTimeout = provider.DefaultCommandTimeout;
                    // Null values are replaced with DBNull.Value before binding.
                    if (parameterMapper != null)
                        parameterMapper.AssignParameters(dbCommand, parameterValues.Select((x) => x ?? DBNull.Value).ToArray());
                    using (IDataReader reader = new NullableDataReader(trm.Database.ExecuteReader(dbCommand)))
                    {
                        while (reader.Read())
                        {

                            T c = rm.MapRow(reader);
                            // The callback runs before AcceptChanges, so any changes it makes to
                            // the entry are accepted along with the loaded values.
                            doForAll?.Invoke(c);
                            c.AcceptChanges();
                            ret.Add(c);
                        }
                    }
                }
            }
            return ret;
        }

        public CoreErrorInfo Save(T componentDictionaryEntry)
        {
            // Wrapping the entry in a one-element list lets single and list saves share one path
            // and one transaction.
            List<T> lst = new List<T> {componentDictionaryEntry};
            return Save(lst);
        }

        public CoreErrorInfo Save(IList<T> componentDictionary)
        {
            CoreErrorInfo errInfo = null;
             // All entries are saved in one transaction. On any exception the whole list is rolled
             // back and the error is returned, not rethrown; on success the result is null.
             using (TransactionManager trm = DataRepository.Provider.CreateTransaction())
             {
                 trm.BeginTransaction();
                 try
                 {
                     Save(trm, componentDictionary);
                     trm.Commit();
                 }
                 catch (Exception ex)
                 {
                     trm.Rollback();
                     errInfo = new CoreErrorInfo(ex);
                 }
             }
            return errInfo;
        }

        /// <summary>
        /// Takes the caller's transaction manager, so the caller decides when to commit or roll
        /// back.
        /// </summary>
        internal void Save(TransactionManager trm, T componentDictionaryEntry)
        {
            List<T> lst = new List<T> { componentDictionaryEntry };
            Save(trm, lst);
        }
        internal void Save(TransactionManager trm, IList<T> componentDictionary)
        {
            // Empty lambdas fill the other hook slots; only AfterSave does work, and
            // _CoreStartupInfo is passed through.
            DataHelper.Save(trm, componentDictionary, (tm, p) => {}, AfterSave, p => {},_CoreStartupInfo);
        }

        private void AfterSave(TransactionManager tm, T componentDictionaryEntry)
        {
            // Reads the owning item's dictionary, so ConfigurationItem and its Dictionary must be
            // set. For example, an item with 3 entries gets 1, and an empty one gets 0.
            if (componentDictionaryEntry.ConfigurationItem.Dictionary.Count > 0)
            {
                componentDictionaryEntry.ConfigurationItem.HasSpecializedDescription = 1;
            }
            else
            {
                componentDictionaryEntry.ConfigurationItem.HasSpecializedDescription = 0;
            }
        }


        #endregion

        public int CountComponentDictionary(FilterQueryBuilder fqb)
        {
            return CountComponentDictionary(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
        }
        public int CountComponentDictionary(string where)
        {
            return CountComponentDictionary(where, null, null);
        }
        /// <summary>
        /// Returns the number of matching rows; -1 stays in place only until the scalar is read.
        /// </summary>
        public int CountComponentDictionary(string where, IParameterMapper parameterMapper, object[] parameterValues)
        {
            int ret = -1;
            LeegooBuilderProvider provider = DataRepository.Provider;
            using (var trm = provider.CreateTransaction())
            {
                string wherePart = string.IsNullOrEmpty(where) ? string.Empty : $" Where {where}";
                // The filtered select is wrapped in a subquery aliased _main inside, so where text
                // for counts may refer to _main.
                string sql = $"select count(0) from (Select * from dbo.{dbTableName} as _main{wherePart}) as _sq_";
                using (DbCommand dbCommand = trm.Database.GetSqlStringCommand(sql))
                {
                    dbCommand.CommandTimeout = provider.DefaultCommandTimeout;
                    // Unlike the select path, binding depends on parameterValues being non-null.
                    // When values are given, parameterMapper must not be null.
                    if (parameterValues != null)
                        parameterMapper.AssignParameters(dbCommand, parameterValues.Select((x) => x ?? DBNull.Value).ToArray());
                    // COUNT returns an int, which the cast relies on.
                    ret = (int)trm.Database.ExecuteScalar(dbCommand);
                }
            }
            return ret;
        }
        #region private Constants

        /// <summary>
        /// The static name fields are resolved once when the type is initialised; the proposal and
        /// language columns are looked up on ConfigurationItem and ElementDictionaryEntry.
        /// </summary>
        private static string dbFieldNameComponentID = DataHelper.GetFieldName(typeof(T), nameof(ComponentDictionaryEntry.ComponentID));
        private static string dbFieldNameKonfigBelegID = DataHelper.GetFieldName(typeof(ConfigurationItem), nameof(ConfigurationItem.InternalProposalID));
        private static string dbFieldNameLanguage = DataHelper.GetFieldName(typeof(ElementDictionaryEntry), nameof(ElementDictionaryEntry.Language));

        /// <summary>
        /// Single requires exactly one key property on the entry type, otherwise type
        /// initialisation throws.
        /// </summary>
        private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(T), DataHelper.KeyPropertiesCache(typeof(T)).Single().Name);
        private static string dbTableName = DataHelper.GetTableName(typeof(T));
        #endregion
    }
}

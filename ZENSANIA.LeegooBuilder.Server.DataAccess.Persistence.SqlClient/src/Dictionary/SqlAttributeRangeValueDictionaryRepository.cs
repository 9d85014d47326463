/*
 * Loads, counts and saves attribute range value dictionary entries in one SQL table. Each load
 * overload passes its arguments to the seven-argument SelectAttributeRangeValueDictionary, which
 * builds the SELECT text, binds parameters and maps each row into an
 * AttributeRangeValueDictionary. The table and key column names come from the entry type's
 * metadata and are stored once in static fields. The Save overloads put entries into a list for
 * DataHelper.Save, and the public ones wrap that call in their own transaction. NewDictionaryEntry
 * and Save both use the startup info that only the parameterized constructor stores.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Dictionary
{
	public class SqlAttributeRangeValueDictionaryRepository : IAttributeRangeValueDictionaryRepository
	{
        /// <summary>
        /// Single() requires the entry type to have exactly one key property; with zero or several
        /// it throws while the static fields are initialized, so the class cannot be used at all.
        /// </summary>
        private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(AttributeRangeValueDictionaryEntry), DataHelper.KeyPropertiesCache(typeof(AttributeRangeValueDictionaryEntry)).Single().Name);
        private static string dbTableName = DataHelper.GetTableName(typeof(AttributeRangeValueDictionaryEntry));
        /// <summary>
        /// Set only by the constructor that takes an ICoreStartupInfo; NewDictionaryEntry and the
        /// list-based Save read it.
        /// </summary>
        private ICoreStartupInfo _CoreStartupInfo;
        /// <summary>
        /// Builds an entry in memory only: a fresh ID from the core utils repository, the given
        /// range value ID, and record control fields filled by the startup info. Nothing is written
        /// until Save is called.
        /// </summary>
        public AttributeRangeValueDictionaryEntry NewDictionaryEntry(Guid attributeRangeValueID)
        {
            AttributeRangeValueDictionaryEntry attributeRangeValueDictionaryEntry = new AttributeRangeValueDictionaryEntry();
            attributeRangeValueDictionaryEntry.AttributeRangeValueDictionaryID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid();
            attributeRangeValueDictionaryEntry.AttributeRangeValueID = attributeRangeValueID;
            _CoreStartupInfo.AssignRecControlFields(attributeRangeValueDictionaryEntry);
            return attributeRangeValueDictionaryEntry;
        }
        /// <summary>
        /// Leaves _CoreStartupInfo unset; only the other constructor supplies it.
        /// </summary>
        public SqlAttributeRangeValueDictionaryRepository() { }
        public SqlAttributeRangeValueDictionaryRepository(ICoreStartupInfo coreStartupInfo)
        {
            _CoreStartupInfo = coreStartupInfo;
        }
        public ILeegooBuilderProvider CurrentProvider
        {
            get { return DataRepository.Provider; }
        }
        public AttributeRangeValueDictionaryEntry LoadByPrimaryKey(Guid primaryKeyValue)
        {
            AttributeRangeValueDictionaryEntry result = null;

	        result = this.SelectAttributeRangeValueDictionary(String.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey),
                                          null,
                                          new PrimaryKeyParameterMapper(),
                                          new object[] { primaryKeyValue }, null).SingleOrDefault();
            return result;
        }
        public AttributeRangeValueDictionary SelectAttributeRangeValueDictionary(string where,
            string orderby,
            Action<AttributeRangeValueDictionaryEntry> doForAll)
        {
            return this.SelectAttributeRangeValueDictionary(where,
                orderby,
                null,
                null,
                doForAll);
        }
        /// <summary>
        /// With isQueryControlFields true, the loaded entry also gets the creator and modifier user
        /// names from the joined query.
        /// </summary>
        public AttributeRangeValueDictionaryEntry LoadByPrimaryKey(Guid primaryKeyValue,
            bool isQueryControlFields)
        {
            AttributeRangeValueDictionaryEntry result = null;

            result = this.SelectAttributeRangeValueDictionary(String.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey),
                                          null,
                                          new PrimaryKeyParameterMapper(),
                                          new object[] { primaryKeyValue },
                                          null,
                                          isQueryControlFields).
                                          SingleOrDefault();
            return result;
        }
        public AttributeRangeValueDictionary SelectAttributeRangeValueDictionary(string where,
            string orderby,
            Action<AttributeRangeValueDictionaryEntry> doForAll,
            bool isQueryControlFields)
        {
            return this.SelectAttributeRangeValueDictionary(where,
                orderby,
                null,
                null,
                doForAll,
                isQueryControlFields);
        }
        /// <summary>
        /// An unlimited builder maps to -1, which the core overload reads as no TOP clause; a limit
        /// of 50 gives "Select Top 50 ...".
        /// </summary>
        public AttributeRangeValueDictionary SelectAttributeRangeValueDictionary(FilterQueryBuilder fqb,
            Action<AttributeRangeValueDictionaryEntry> doForAll,
            bool isQueryControlFields)
        {
            long maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return SelectAttributeRangeValueDictionary(maxRowNumber,
                            fqb.WhereClause,
                            fqb.OrderBy,
                            fqb.ParamsMapper,
                            (object[])fqb.ParamsValue,
                            doForAll,
                            isQueryControlFields);
        }
        /// <summary>
        /// Passes -1, so every matching row is returned.
        /// </summary>
        public AttributeRangeValueDictionary SelectAttributeRangeValueDictionary(string where,
            string orderby,
            IParameterMapper parameterMapper,
            object[] parameterValues,
            Action<AttributeRangeValueDictionaryEntry> doForAll,
            bool isQueryControlFields)
        {
            return this.SelectAttributeRangeValueDictionary(-1, where,
                orderby,
                parameterMapper,
                parameterValues,
                doForAll,
                isQueryControlFields);
        }
        /// <summary>
        /// Same as the builder overload above, but always runs the plain query without user names.
        /// </summary>
        public AttributeRangeValueDictionary SelectAttributeRangeValueDictionary(FilterQueryBuilder fqb,
            Action<AttributeRangeValueDictionaryEntry> doForAll)
        {
            long maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return SelectAttributeRangeValueDictionary(maxRowNumber,
                fqb.WhereClause,
                fqb.OrderBy,
                fqb.ParamsMapper,
                (object[])fqb.ParamsValue,
                doForAll,
                false);
        }
        /// <summary>
        /// Passes -1 for no row limit and false for the plain query.
        /// </summary>
        public AttributeRangeValueDictionary SelectAttributeRangeValueDictionary(string where,
            string orderby,
            IParameterMapper parameterMapper,
            object[] parameterValues,
            Action<AttributeRangeValueDictionaryEntry> doForAll)
        {
            return this.SelectAttributeRangeValueDictionary(-1, where,
                orderby,
                parameterMapper,
                parameterValues,
                doForAll,
                false);
        }
        
        /// <summary>
        /// The where and orderby strings go into the SQL text as given; values belong in
        /// parameterValues with a mapper. MaxRowNumber -1 means no limit.
        /// </summary>
        public AttributeRangeValueDictionary SelectAttributeRangeValueDictionary(long MaxRowNumber, string where,
            string orderby,
            IParameterMapper parameterMapper,
            object[] parameterValues,
            Action<AttributeRangeValueDictionaryEntry> doForAll,
            bool isQueryControlFields)
        {
            // The two row maps match the two query shapes: GetFullMap1 goes with the joined query
            // that adds the ModifierName and CreatorName columns.
            var rowMapper = !isQueryControlFields ? AttributeRangeValueDictionaryEntryHelper.GetFullMap() : AttributeRangeValueDictionaryEntryHelper.GetFullMap1();

            AttributeRangeValueDictionary attributeRangeValueDictionary = new AttributeRangeValueDictionary();

            // The transaction manager only supplies the Database here; no transaction is begun,
            // unlike in Save.
            var provider = DataRepository.Provider;
                using (TransactionManager transactionManager = provider.CreateTransaction())
                {
                    // For where "X=@p1" and orderby "Y", the clauses become " Where X=@p1 Order By
                    // Y"; empty or null inputs add nothing.
                    string whereClause = String.IsNullOrEmpty(where) ? String.Empty : String.Format(" Where {0}", where);
                    string orderByClause = String.IsNullOrEmpty(orderby) ? String.Empty : String.Format(" Order By {0}", orderby);
                    // Plain form for limit 10 on table T without filter: "Select Top 10 * from
                    // dbo.T". The joined form left-joins SYS_BENUTZER twice (b on CHG_USER, c on
                    // REC_USER), so rows without a matching user are kept with null names. Because
                    // b and c are in scope, where and order by columns that share a name with a
                    // user table column need the table name as qualifier.
                    string query = !isQueryControlFields ? String.Format(@"Select {0} * from dbo.{1}{2}{3}", MaxRowNumber == -1 ? String.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, whereClause, orderByClause)
                    : String.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}", MaxRowNumber == -1 ? String.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, whereClause, orderByClause);
                    using (DbCommand dbCommand = transactionManager.Database.GetSqlStringCommand(query))
                    {
                        // Uses the provider-wide timeout instead of the ADO.NET default.
                        dbCommand.CommandTimeout = provider.DefaultCommandTimeout;
                        // Parameters are bound only when a mapper is given; null values become
                        // DBNull.Value so they are sent as SQL NULL.
                        if (parameterMapper != null)
                            parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => x ?? DBNull.Value).ToArray<object>());

                        using (NullableDataReader dr = new NullableDataReader(transactionManager.Database.ExecuteReader(dbCommand)))
                        {
                            while (dr.Read())
                            {
                                // doForAll runs before AcceptChanges, so anything it sets on the
                                // entity is already in place when the changes are accepted.
                                var entity = rowMapper.MapRow(dr);
                                if (doForAll != null)
                                {
                                    doForAll(entity);
                                }
                                entity.AcceptChanges();
                                attributeRangeValueDictionary.Add(entity);
                            }
                        }
                    }
                }
            // Empty dictionary, never null, when no row matches.
            return attributeRangeValueDictionary;
        }
        /// <summary>
        /// Wraps the single entry in a list so it goes through the same transactional path as a
        /// batch.
        /// </summary>
        public CoreErrorInfo Save(AttributeRangeValueDictionaryEntry attributeRangeValueDictionaryEntry)
        {
            IList<AttributeRangeValueDictionaryEntry> attributeRangeValueDictionary = new List<AttributeRangeValueDictionaryEntry>();
            attributeRangeValueDictionary.Add(attributeRangeValueDictionaryEntry);
            return this.Save(attributeRangeValueDictionary);
        }
        /// <summary>
        /// All entries share one transaction: any exception rolls back the whole batch and is
        /// returned as CoreErrorInfo rather than thrown. A null result means the commit succeeded,
        /// so callers must check the return value.
        /// </summary>
        public CoreErrorInfo Save(IList<AttributeRangeValueDictionaryEntry> attributeRangeValueDictionary)
        {
            CoreErrorInfo operationErrorInfo = null;
            using (TransactionManager tm = DataRepository.Provider.CreateTransaction())
            {
                tm.BeginTransaction();
                try
                {
                    Save(tm, attributeRangeValueDictionary);
                    tm.Commit();
                }
                catch (Exception exc)
                {
                    tm.Rollback();
                    operationErrorInfo = new CoreErrorInfo(exc);
                }
            }
            return operationErrorInfo;
        }
        /// <summary>
        /// Runs inside the caller's transaction and neither commits nor rolls back; exceptions
        /// reach the caller.
        /// </summary>
        internal void Save(TransactionManager trm, 
            AttributeRangeValueDictionaryEntry attributeRangeValueDictionaryEntry)
        {
            IList<AttributeRangeValueDictionaryEntry> attributeRangeValueDictionary = new List<AttributeRangeValueDictionaryEntry>();
            attributeRangeValueDictionary.Add(attributeRangeValueDictionaryEntry);
            this.Save(trm, attributeRangeValueDictionary);
        }
        internal void Save(TransactionManager trm,
            IList<AttributeRangeValueDictionaryEntry> attributeRangeValueDictionary)
        {
            // The three callbacks are no-ops, so nothing beyond DataHelper.Save's own handling
            // runs for these entries.
            DataHelper.Save<AttributeRangeValueDictionaryEntry>(trm,
                attributeRangeValueDictionary,
                (tm, p) => { },
                (tm, p) => { },
                p => { },
                _CoreStartupInfo);
        }
        /// <summary>
        /// Only the builder's where clause and parameters are used; its row limit and ordering do
        /// not affect the count.
        /// </summary>
        public Int32 CountAttributeRangeValueDictionary(FilterQueryBuilder fqb)
        {
            return this.CountAttributeRangeValueDictionary(fqb.WhereClause,
                fqb.ParamsMapper,
                (object[])fqb.ParamsValue);
        }
        /// <summary>
        /// Unparameterized count; the where text must contain no parameter placeholders.
        /// </summary>
        public Int32 CountAttributeRangeValueDictionary(string where)
        {
            return this.CountAttributeRangeValueDictionary(where,
                null,
                null);
        }
        /// <summary>
        /// Returns the number of rows matching the optional where clause; -1 is replaced by the
        /// scalar result once the query runs.
        /// </summary>
        public Int32 CountAttributeRangeValueDictionary(string where,
            IParameterMapper parameterMapper,
            object[] parameterValues)
        {
            int result = -1;
            var provider = DataRepository.Provider;
            using (TransactionManager transactionManager = provider.CreateTransaction())
            {
                string whereClause = String.IsNullOrEmpty(where) ? String.Empty : String.Format(" Where {0}", where);
                // The filter is wrapped in a subquery over the unaliased table, so a where clause
                // written for this count may use the table name as qualifier, as the load methods do.
                string query = String.Format("select count(0) from (Select * from dbo.{0}{1}) as _sq_", dbTableName, whereClause);
                using (DbCommand dbCommand = transactionManager.Database.GetSqlStringCommand(query))
                {
                    dbCommand.CommandTimeout = provider.DefaultCommandTimeout;
                    // Binding depends on parameterValues rather than on the mapper, so callers
                    // that pass values must also pass a mapper.
                    if (parameterValues != null)
                    {
                        parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => x ?? DBNull.Value).ToArray<object>());
                    }
                    // COUNT returns a SQL int, which arrives boxed and is unboxed with the cast.
                    result = (int)transactionManager.Database.ExecuteScalar(dbCommand);
                }
            }
            return result;
        }
    }
}

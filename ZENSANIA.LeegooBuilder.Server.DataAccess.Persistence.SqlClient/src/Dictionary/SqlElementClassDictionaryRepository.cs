#pragma warning disable 1591 // Ignore "Missing XML Comment"
#region using modify
using System;
using System.Collections.Generic;
using System.Linq;

using System.Data;
using System.Data.Common;

using Microsoft.Practices.EnterpriseLibrary.Data;

using Z.ExtensionMethods;
using Z.ExtensionMethods.Object;

using ZENSANIA.Linq;
using ZENSANIA.ComponentModel;
// using ZENSANIA.Transactions;
using ZENSANIA.Data.Access;
using ZENSANIA.Data.ORMapping;
using ZENSANIA.Data.ORMapping.Genericized;
using ZENSANIA.Data.ORMapping.Genericized.Batch;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;

using NullableDataReader = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.NullableDataReader;
#endregion

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Dictionary
{
    //=========================================================
    /// <summary> 
    /// This class is the Repository class for <see cref="ElementClassDictionary">ElementClassDictionary</see> objects.
    /// </summary> 
    /// <remarks>
    /// This SQL 2000/2005/2008/2012 ElementClassDictionary repository provider uses MS Patterns and Practices Data Access Application Block to provide data access logic.
    /// This ElementClassDictionary repository provider supports optimistic concurrency based on ObjectChangeTracker help class. 
    /// </remarks>   
    //=========================================================
    public class SqlElementClassDictionaryRepository : IElementClassDictionaryRepository
    {
        /// <summary>
        /// Set only by the ICoreStartupInfo constructor; new entries and saves depend on it.
        /// </summary>
        private ICoreStartupInfo _CoreStartupInfo;

        /// <summary>
        /// New a <see cref="ElementClassDictionaryEntry"/> instance with a new Guid primary key value.
        /// </summary>
        /// <param name="internalClassificationID">The classification the new entry belongs to.</param>  
        /// <returns>
        /// Created new instance.
        /// </returns>           
        public ElementClassDictionaryEntry NewDictionaryEntry(Guid internalClassificationID)
        {
            ElementClassDictionaryEntry newEntry = new ElementClassDictionaryEntry();
            // The primary key is taken from the core utilities repository before insert, so the
            // entry has its identity before it is ever saved.
            newEntry.StammClassDictionaryID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid();

            // The entry is tied to its classification before control fields are assigned.
            newEntry.InternalClassificationID = internalClassificationID;

            //Assign Insert Control Fields.
            _CoreStartupInfo.AssignRecControlFields(newEntry);

            return newEntry;
        }

        /// <summary>
        /// Load a <see cref="ElementClassDictionaryEntry"/> instance by classification and language.
        /// </summary>
        /// <param name="primaryKeyValue">Specified classification id value.</param>
        /// <param name="language">Specified language. (eg. ENG)</param>
        /// <returns>
        /// Loaded instance.
        /// </returns>           
        public ElementClassDictionaryEntry LoadByPrimaryKey(Guid primaryKeyValue, string language)
        {
            // With table T, e.g. "T.ClassCol=@p1 and T.LangCol=@p2", with @p1 the classification
            // id and @p2 the language. SingleOrDefault returns null when nothing matches and
            // throws if the pair matches more than one row.
            return SelectElementClassDictionary(string.Format("{0}.{1}=@p1 and {0}.{2}=@p2", dbTableName, dbFieldNameClassificationID, dbFieldNameLanguage), null,
                    new TwoParameterMapper(), new object[] { primaryKeyValue, language }, null).SingleOrDefault();
        }

        public SqlElementClassDictionaryRepository()
        {
        }

        public SqlElementClassDictionaryRepository(ICoreStartupInfo coreStartupInfo)
        {
            _CoreStartupInfo = coreStartupInfo;
        }

        /// <summary>
        /// Read through the shared DataRepository on every call, so it reflects the provider
        /// configured at that time.
        /// </summary>
        public ILeegooBuilderProvider CurrentProvider
        {
            get { return DataRepository.Provider; }
        }

        /// <summary>
        /// Load a <see cref="ElementClassDictionaryEntry"/> instance by primary key.
        /// </summary>
        /// <param name="primaryKeyValue">Specified primary key value.</param>
        /// <returns>
        /// Loaded instance.
        /// </returns>           
        public ElementClassDictionaryEntry LoadByPrimaryKey(Guid primaryKeyValue)
        {
            // SingleOrDefault returns null for an unknown key. The key is unique, so more than one
            // row cannot match.
            return SelectElementClassDictionary(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null,
                new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null).SingleOrDefault();
        }

        /// <summary>
        /// Retrieve all ElementClassDictionary objects fitted on a specified condition.
        /// </summary>          
        /// <param name="where">A strings containing the WHERE clause. Do not include the word 'WHERE' in your string.</param>
        /// <param name="orderby">A strings containing the ORDER BY clause.. Do not include the words 'ORDER BY' in your string.</param>
        /// <param name="doForAll">A delegate to do something for all retrieved <see cref="ElementClassDictionaryEntry"/> entities at once.</param>
        /// <returns>
        /// A ElementClassDictionary object
        /// that contains zero or more ElementClassDictionary objects returned by the ExecuteReader.
        /// </returns>
        public ElementClassDictionary SelectElementClassDictionary(string where, string orderby,
            Action<ElementClassDictionaryEntry> doForAll)
        {
            // No parameter mapper, so where must be complete SQL with no @p placeholders.
            return SelectElementClassDictionary(where, orderby, null, null, doForAll);
        }

        /// <summary>
        /// Retrieve one ElementClassDictionaryEntry objects fitted primary key.
        /// </summary>          
        /// <param name="primaryKeyValue">A strings containing the searched primary key.</param>
        /// <param name="isQueryControlFields">A bool indicating isQueryControlFields.</param>
        /// <returns>
        /// Retrieved ElementClassDictionary objects.
        /// that contains zero or one ElementClassDictionary objects returned by the ExecuteReader.
        /// </returns>
        /// <remarks> IsDqlControlFields includes control fields: ChangeCount,ChangeDtmUtc,ChangeTs,RecDtmUtc 
        /// </remarks>
        public ElementClassDictionaryEntry LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
        {
            // Same lookup as above, but can include the control fields and the modifier and
            // creator names.
            return SelectElementClassDictionary(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null,
                new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null, isQueryControlFields).SingleOrDefault();
        }

        /// <summary>
        /// Retrieve all ElementClassDictionary objects fitted on a specified condition.
        /// </summary>          
        /// <param name="where">A strings containing the WHERE clause. Do not include the word 'WHERE' in your string.</param>
        /// <param name="orderby">A strings containing the ORDER BY clause.. Do not include the words 'ORDER BY' in your string.</param>
        /// <param name="doForAll">A delegate to do something for all retrieved <see cref="ElementClassDictionaryEntry"/> entities at once.</param>
        /// <param name="isQueryControlFields">A bool indicating isQueryControlFields.</param>
        /// <returns>
        /// Retrieved ElementClassDictionary objects.
        /// that contains zero or more ElementClassDictionary objects returned by the ExecuteReader.
        /// </returns>
        /// <remarks> IsDqlControlFields includes control fields: ChangeCount,ChangeDtmUtc,ChangeTs,RecDtmUtc 
        /// </remarks>
        public ElementClassDictionary SelectElementClassDictionary(string where, string orderby,
            Action<ElementClassDictionaryEntry> doForAll, bool isQueryControlFields)
        {
            // No parameter mapper, so where must be complete SQL with no @p placeholders.
            return SelectElementClassDictionary(where, orderby, null, null, doForAll, isQueryControlFields);
        }

        /// <summary>
        /// Retrieve all ElementClassDictionary objects fitted on a specified condition.
        /// </summary>          
        /// <param name="fqb">A <see cref="FilterQueryBuilder"/> containing the filter, sort order and row limit.</param>
        /// <param name="doForAll">A delegate to do something for all retrieved <see cref="ElementClassDictionaryEntry"/> entities at once.</param>
        /// <param name="isQueryControlFields">A bool indicating isQueryControlFields.</param>
        /// <returns>
        /// Retrieved ElementClassDictionary objects.
        /// </returns>
        public ElementClassDictionary SelectElementClassDictionary(FilterQueryBuilder fqb,
            Action<ElementClassDictionaryEntry> doForAll, bool isQueryControlFields)
        {
            // An unlimited builder is turned into -1, the value the core select treats as "no Top
            // clause"; otherwise its MaxRowNumber is used.
            long maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;

            // ParamsValue is cast to object[], so the builder must hold an object array there or
            // the cast throws.
            return SelectElementClassDictionary(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, (object[])fqb.ParamsValue, doForAll, isQueryControlFields);
        }

        /// <summary>
        /// Retrieve all ElementClassDictionary objects fitted on a specified condition.
        /// </summary>          
        /// <param name="where">A strings containing the WHERE clause. Do not include the word 'WHERE' in your string.</param>
        /// <param name="orderby">A strings containing the ORDER BY clause.. Do not include the words 'ORDER BY' in your string.</param>
        /// <param name="doForAll">A delegate to do something for all retrieved <see cref="ElementClassDictionaryEntry"/> entities at once.</param>
        /// <param name="isQueryControlFields">A bool indicating isQueryControlFields.</param>
        /// <returns>
        /// Retrieved ElementClassDictionary objects.
        /// that contains zero or more ElementClassDictionary objects returned by the ExecuteReader.
        /// </returns>
        /// <remarks> IsDqlControlFields includes control fields: ChangeCount,ChangeDtmUtc,ChangeTs,RecDtmUtc 
        /// </remarks>
        public ElementClassDictionary SelectElementClassDictionary(string where, string orderby,
            IParameterMapper parameterMapper, object[] parameterValues,
            Action<ElementClassDictionaryEntry> doForAll, bool isQueryControlFields)
        {
            // -1 means no row limit.
            return SelectElementClassDictionary(-1, where, orderby,
                parameterMapper, parameterValues, doForAll, isQueryControlFields);
        }

        /// <summary>
        /// Retrieve all ElementClassDictionary objects fitted on a specified condition.
        /// </summary>          
        /// <param name="fqb">A <see cref="FilterQueryBuilder"/> containing the filter, sort order and row limit.</param>
        /// <param name="doForAll">A delegate to do something for all retrieved <see cref="ElementClassDictionaryEntry"/> entities at once.</param>
        /// <returns>
        /// Retrieved ElementClassDictionary objects.
        /// </returns>
        public ElementClassDictionary SelectElementClassDictionary(FilterQueryBuilder fqb,
            Action<ElementClassDictionaryEntry> doForAll)
        {
            // Same row-limit mapping as above; control fields are not queried on this path.
            long maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;

            return SelectElementClassDictionary(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, (object[])fqb.ParamsValue, doForAll, false);
        }

        /// <summary>
        /// Retrieve all ElementClassDictionary objects fitted on a specified condition.
        /// </summary>          
        /// <param name="where">A strings containing the WHERE clause. Do not include the word 'WHERE' in your string.</param>
        /// <param name="orderby">A strings containing the ORDER BY clause.. Do not include the words 'ORDER BY' in your string.</param>
        /// <param name="doForAll">A delegate to do something for all retrieved <see cref="ElementClassDictionaryEntry"/> entities at once.</param>
        /// <returns>
        /// Retrieved ElementClassDictionary objects.
        /// that contains zero or more ElementClassDictionary objects returned by the ExecuteReader.
        /// </returns>
        public ElementClassDictionary SelectElementClassDictionary(string where, string orderby,
            IParameterMapper parameterMapper, object[] parameterValues,
            Action<ElementClassDictionaryEntry> doForAll)
        {
            // -1 means no row limit and false means the plain column list without user names.
            return SelectElementClassDictionary(-1, where, orderby,
                parameterMapper, parameterValues, doForAll, false);
        }

        /// <summary>
        /// Retrieve all ElementClassDictionary objects fitted on a specified condition. 
        /// </summary>
        /// <param name="MaxRowNumber">
        /// A strings containing top expression of select.
        /// 1-999999: top expression
        /// -1: unlimited
        /// </param>        
        /// <param name="where">A strings containing the WHERE clause. Do not include the word 'WHERE' in your string.</param>
        /// <param name="orderby">A strings containing the ORDER BY clause.. Do not include the words 'ORDER BY' in your string.</param>
        /// <param name="doForAll">A delegate to do something for all retrieved <see cref="ElementClassDictionaryEntry"/> entities at once.</param> 
        /// <param name="isQueryControlFields">A bool indicating isQueryControlFields.</param>
        /// <returns>
        /// Retrieved ElementClassDictionary objects.
        /// that contains zero or more ElementClassDictionary objects returned by the ExecuteReader.
        /// </returns>
        /// <remarks> IsDqlControlFields includes control fields: ChangeCount,ChangeDtmUtc,ChangeTs,RecDtmUtc 
        /// </remarks>
        public ElementClassDictionary SelectElementClassDictionary(Int64 MaxRowNumber,
            string where, string orderby,
            IParameterMapper parameterMapper, object[] parameterValues, Action<ElementClassDictionaryEntry> doForAll,
            bool isQueryControlFields = false)
        {
            // The row mapper must match the column set chosen below. GetFullMap1 reads the extra
            // joined user-name columns.
            IRowMapper<ElementClassDictionaryEntry> rm = isQueryControlFields ? ElementClassDictionaryEntryHelper.GetFullMap1() :
                                                                         ElementClassDictionaryEntryHelper.GetFullMap();
            var rt = new ElementClassDictionary();

            var lotm = DataRepository.Provider;

            // The transaction object is only used here to reach its Database for a read.
            // BeginTransaction is never called, so nothing is committed or rolled back.
            using (var trans = lotm.CreateTransaction())
            {
                string whereClause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
                string orderbyClause = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);

                // Builds either "Select Top n table.*, modifier and creator names..." or "Select
                // Top n * ...", and leaves out "Top" when MaxRowNumber is -1. The control-field
                // form left-joins SYS_BENUTZER twice, once on CHG_USER for ModifierName and once
                // on REC_USER for CreatorName. The left joins keep rows whose user ids match no
                // user, with those names null. Only GetFullMap1 is chosen for this form, so the
                // two column lists must stay in step with their row mappers.
                string sqlCmd = isQueryControlFields ? string.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}",
                         MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber,
                         dbTableName, whereClause, orderbyClause) : string.Format(@"Select {0} * from dbo.{1}{2}{3}",
                         MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber,
                         dbTableName, whereClause, orderbyClause);

                using (DbCommand dbCommand = trans.Database.GetSqlStringCommand(sqlCmd))
                {
                    // Every command uses the provider's default timeout rather than the ADO.NET
                    // default.
                    dbCommand.CommandTimeout = lotm.DefaultCommandTimeout;

                    if (parameterMapper != null)
                    {
                        // Null parameter values are swapped for DBNull.Value, because ADO.NET
                        // parameters need DBNull to send SQL NULL. The array is copied, so the
                        // caller's array is left as it was.
                        parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => x == null ? (object)DBNull.Value : x).ToArray());
                    }

                    // NullableDataReader wraps the raw reader so that mappers can read nullable
                    // columns. Disposing it closes the reader before the command is disposed.
                    using (var dataReader = new NullableDataReader(trans.Database.ExecuteReader(dbCommand)))
                    {
                        while (dataReader.Read())
                        {
                            var tEntity = rm.MapRow(dataReader);

                            if (doForAll != null) doForAll(tEntity);
                            // AcceptChanges runs after doForAll, so any values the delegate sets
                            // become the unchanged baseline. A later Save does not see them as
                            // modifications. Moving it before the delegate would make the
                            // delegate's edits count as pending changes.
                            tEntity.AcceptChanges();
                            rt.Add(tEntity);
                        }
                    }
                }
            }

            // Returns an empty collection, never null, when no row matches.
            return rt;
        }

        /// <summary>
        /// Save a <see cref="ElementClassDictionaryEntry"/> instance into database.
        /// </summary> 
        /// <param name="elementClassDictionaryEntry">A <see cref="ElementClassDictionaryEntry"/> instance being saved into database. 
        /// </param>
        /// <remarks> 
        /// Each instance will be added / replaced / updated smartly, regarding its primary key value.
        /// See CheckState and ModifiedProperties of <see cref="ElementClassDictionaryEntry"/>.
        /// </remarks>
        public CoreErrorInfo Save(ElementClassDictionaryEntry elementClassDictionaryEntry)
        {
            var cddList = new List<ElementClassDictionaryEntry>();
            cddList.Add(elementClassDictionaryEntry);
            // A single entry is wrapped in a list so that it follows the same transactional batch
            // path as a collection.
            return Save(cddList);
        }

        /// <summary>
        /// Save a collection of <see cref="ElementClassDictionaryEntry"/> instances into database.
        /// </summary> 
        /// <param name="elementClassDictionary">A collection of <see cref="ElementClassDictionaryEntry"/> instances being saved into database. 
        /// </param>
        /// <returns> CoreErrorInfo object caught in operation.</returns>
        /// <remarks> 
        /// Each instance will be added / replaced / updated smartly, regarding its primary key value.
        /// See CheckState and ModifiedProperties of <see cref="ElementClassDictionaryEntry"/>.
        /// </remarks>
        public CoreErrorInfo Save(IList<ElementClassDictionaryEntry> elementClassDictionary)
        {
            CoreErrorInfo coreErrorInfo = null;

            using (var trans = DataRepository.Provider.CreateTransaction())
            {
                // The batch save runs inside one explicit transaction, so either every entry in
                // the list is written or none is.
                trans.BeginTransaction();

                try
                {
                    // The internal overload writes through the given transaction, so other
                    // repositories can include these entries in a larger unit of work.
                    Save(trans, elementClassDictionary);

                    trans.Commit();
                }
                catch (Exception ex)
                {
                    // Any exception rolls back the whole batch and is returned as a CoreErrorInfo
                    // rather than thrown. Callers must check the result, which is null only on
                    // success.
                    trans.Rollback();

                    coreErrorInfo = new CoreErrorInfo(ex);
                }
            }
            return coreErrorInfo;
        }
        internal void Save(TransactionManager trm, ElementClassDictionaryEntry elementClassDictionaryEntry)
        {
            var cddList = new List<ElementClassDictionaryEntry>();
            cddList.Add(elementClassDictionaryEntry);
            // Uses the caller's transaction; committing or rolling back is up to the caller.
            Save(trm, cddList);
        }
        internal void Save(TransactionManager trm, IList<ElementClassDictionaryEntry> elementClassDictionary)
        {
            // The three empty delegates mean this entity needs no extra per-item work around the
            // generic save. State checks and control fields are handled inside DataHelper.Save
            // using _CoreStartupInfo.
            DataHelper.Save(trm, elementClassDictionary, (tm, p) => { }, (tm, p) => { }, p => { }, _CoreStartupInfo);
        }

        /// <summary>
        /// Retrieve the count of the ElementClassDictionary objects that match the specified filter.
        /// </summary>          
        /// <param name="fqb">A <see cref="FilterQueryBuilder"/> contains a strings containing the WHERE clause.
        /// </param>
        /// <returns>
        /// An int contains the count of the ElementClassDictionary objects
        /// that match the specified filter.
        /// </returns>
        public int CountElementClassDictionary(FilterQueryBuilder fqb)
        {
            // The builder's sort order and row limit are ignored here, because a count depends
            // only on the filter.
            return CountElementClassDictionary(fqb.WhereClause, fqb.ParamsMapper, (object[])fqb.ParamsValue);
        }

        /// <summary>
        /// Retrieve the count of the ElementClassDictionary objects that match the specified filter.
        /// </summary>          
        /// <param name="where">A strings containing the WHERE clause.  Do not include the word 'WHERE' in your string.
        /// </param>
        /// <returns>
        /// An int contains the count of the ElementClassDictionary objects
        /// that match the specified filter.
        /// </returns>
        public int CountElementClassDictionary(string where)
        {
            // A null mapper and values mean the where text must hold no placeholders.
            return CountElementClassDictionary(where, null, null);
        }

        /// <summary>
        /// Retrieve the count of the ElementClassDictionary objects that match the specified filter.
        /// </summary>          
        /// <param name="where">A strings containing the WHERE clause.  Do not include the word 'WHERE' in your string.
        /// </param>
        /// <returns>
        /// An int contains the count of the ElementClassDictionary objects
        /// that match the specified filter.
        /// </returns>
        public int CountElementClassDictionary(string where,
            IParameterMapper parameterMapper, object[] parameterValues)
        {
            // this feature is only available on MS SQL 2000, MS SQL 2005, MS SQL 2008 and later system
            // count(0) wil keep the count result number consistent with field names of all tables

            var rt = -1;
            var lotm = DataRepository.Provider;

            using (var trans = lotm.CreateTransaction())
            {
                string whereClause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);

                // The filtered rows are counted from a derived table, so whereClause is applied
                // exactly as it is written in the select, e.g. "select count(0) from (Select *
                // from dbo.T Where X=@p1) as _sq_".
                string sqlCmd = string.Format(@"select count(0) from (Select * from dbo.{0}{1}) as _sq_",
                    dbTableName, whereClause);

                using (DbCommand dbCommand = trans.Database.GetSqlStringCommand(sqlCmd))
                {
                    dbCommand.CommandTimeout = lotm.DefaultCommandTimeout;

                    // Parameters are assigned only when values are given; a plain where string
                    // with no placeholders passes null for both.
                    if (parameterValues != null)
                    {
                        parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => x == null ? (object)DBNull.Value : x).ToArray());
                    }

                    // SQL Server returns COUNT as int, so the scalar unboxes straight to int. rt
                    // only stays -1 if the command is never run.
                    rt = (int)trans.Database.ExecuteScalar(dbCommand);
                }
            }

            return rt;
        }

        /// <summary>
        /// Column and table names are read once from the entity mapping and cached in static
        /// fields, so the SQL text follows the mapping and not hard-coded names.
        /// </summary>
        private static string dbFieldNameClassificationID = DataHelper.GetFieldName(typeof(ElementClassDictionaryEntry), "InternalClassificationID");
        private static string dbFieldNameLanguage = DataHelper.GetFieldName(typeof(ElementClassDictionaryEntry), "Language");
        /// <summary>
        /// Single() requires the entry type to declare exactly one key property. A composite or
        /// missing key throws when the type is first initialized.
        /// </summary>
        private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(ElementClassDictionaryEntry), DataHelper.KeyPropertiesCache(typeof(ElementClassDictionaryEntry)).Single().Name);
        private static string dbTableName = DataHelper.GetTableName(typeof(ElementClassDictionaryEntry));
    }
}
#pragma warning restore 1591 // Restore "Missing XML Comment"

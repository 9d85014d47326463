/*
 * Loads, counts, copies and saves attribute definitions stored in STAMM_ATTRDEF, together with
 * their per-language dictionary texts and range values, through the shared DataRepository provider
 * on SQL Server. Most read methods send several SELECTs in one command and walk the result sets in
 * order. They group child rows into Hashtables keyed by parent ID, so each parent row, read last,
 * can pick up its children. Every SelectAttributeDefinitions overload funnels into one SQL builder
 * that combines where/order fragments with a parameter mapper, and every CountAttributeDefinitions
 * overload funnels into another. Writes go through DataHelper.Save inside a TransactionManager,
 * where AfterSave stores the child collections and renames references when an attribute name
 * changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using ZENSANIA.DataTransfer;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Daal;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeDefinitions;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Dictionary;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.IntendedUses;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.AttributeDefinitions
{
    using AttributeDefinitions = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeDefinitions.AttributeDefinitions;

    /// <summary>
    /// Repository for attribute definitions; the login user and login language used when writing
    /// come from the ICoreStartupInfo passed to the second constructor.
    /// </summary>
    public class SqlAttributeDefinitionsRepository : IAttributeDefinitionsRepository
    {

#region Constructors
        /// <summary>
        /// Without startup info, rec_chg_user becomes DBNull.Value, and the methods that read
        /// _CoreStartupInfo directly (NewAttributeDefinitionItem, Copy, and saving through
        /// DataHelper) receive a null reference.
        /// </summary>
        public SqlAttributeDefinitionsRepository()
        {
            OnCreated();
        }

        /// <summary>
        /// Shared by both constructors, so it must run after _CoreStartupInfo is assigned;
        /// otherwise the login user would always fall back to DBNull.Value.
        /// </summary>
        private void OnCreated()
        {

            // Only the classification query and Copy use this cached timeout; the generic select
            // and count methods read the provider's DefaultCommandTimeout on every call instead.
            CommandTimeout = DataRepository.Provider.DefaultCommandTimeout;
            var coreStartupInfo = _CoreStartupInfo;
            // The ID is boxed into object so that the next line can swap a missing value for
            // DBNull.Value, which is what ADO.NET expects for a SQL NULL parameter.
            rec_chg_user = coreStartupInfo == null ? null : (object)coreStartupInfo.LoginUserID;
            rec_chg_user = rec_chg_user == null ? DBNull.Value : rec_chg_user;

        }

        /// <summary>
        /// Preferred constructor: the startup info supplies the login user for REC_USER/CHG_USER
        /// and the login language used by Copy.
        /// </summary>
        public SqlAttributeDefinitionsRepository(ICoreStartupInfo coreStartupInfo)
        {
            _CoreStartupInfo = coreStartupInfo;
            OnCreated();
        }

#endregion

#region ILeegooBuilderRepository Members

        /// <summary>
        /// Returns the process-wide provider rather than a per-instance one, so every repository
        /// built on DataRepository shares the same database.
        /// </summary>
        public ILeegooBuilderProvider CurrentProvider
        {
            get { return DataRepository.Provider; }
        }

#endregion

        #region Queries
        /// <summary>
        /// Column names are resolved once, at type initialisation, from the mapping metadata of
        /// AttributeDefinitionItem, so the SQL below follows whatever column each property is
        /// mapped to.
        /// </summary>
        private static String dbFieldNameElementID = (DataHelper.GetFieldName(typeof(AttributeDefinitionItem), "LocalAttributeID"));
        private static String dbFieldAttributeName = (DataHelper.GetFieldName(typeof(AttributeDefinitionItem), "AttributeName"));
        private static String dbFieldInternalClassificationID = (DataHelper.GetFieldName(typeof(AttributeDefinitionItem), "InternalClassificationID"));
        /// <summary>
        /// Single() requires AttributeDefinitionItem to have exactly one key property; zero or
        /// several keys make it throw during static initialisation, and the whole class then
        /// becomes unusable.
        /// </summary>
        private static String dbFieldNamePrimaryKey = (DataHelper.GetFieldName(typeof(AttributeDefinitionItem), DataHelper.KeyPropertiesCache(typeof(AttributeDefinitionItem)).Single().Name));
        private static String dbTableName = (DataHelper.GetTableName(typeof(AttributeDefinitionItem)));
        #region Unique/Mixed Selects

        /// <summary>
        /// The name comparison uppercases both sides, so it ignores case: with "Color" stored,
        /// checking "COLOR" in the same classification returns true. The same name in another
        /// classification does not count.
        /// </summary>
        public bool AttributeNameExists(String attributeName, Guid internalClassificationID)
        {
            // TwoParameterMapper binds the two array values in order to @p1 and @p2 of the where
            // fragment.
            int count = CountAttributeDefinitions(String.Format("Upper({0})=Upper(@p1) and {1}= @p2", dbFieldAttributeName, dbFieldInternalClassificationID), new TwoParameterMapper(), new object[] { attributeName, internalClassificationID });
            return count > 0;
        }


        /// <summary>
        /// Does nothing when the value item has no LocalAttributeID. Otherwise it loads the
        /// definition by primary key and attaches it, which is null if no row matches.
        /// </summary>
        public void LoadAttributeDefinitionToAttributeDefinitionValueItem(AttributeDefinitionValueItem attrDefValue)
        {
            if (attrDefValue.LocalAttributeID.HasValue)
            {
                // The assignment is bracketed by BeginUpdate/EndUpdate so the value item handles
                // it as one update.
                attrDefValue.BeginUpdate();
                attrDefValue.AttributeDefinitionItem = this.LoadByPrimaryKey((Guid)attrDefValue.LocalAttributeID);
                attrDefValue.EndUpdate();
            }

        }

        /// <summary>
        /// Returns two flags for one definition: index 0 is true when KONFIG_DATALOCAL references
        /// it, and index 1 is true when STAMM_ATTRVAL references it. If the ID does not exist, no
        /// row is read and both stay false.
        /// </summary>
        public bool[] GetExists(Guid primaryKey)
        {
            bool[] exitsFlags = new bool[2];
            String cmdText = @"Select
                case when exists(select STAMM_ATTRDEF_ID from KONFIG_DATALOCAL where STAMM_ATTRDEF_ID=a.STAMM_ATTRDEF_ID) then 1 else 0 end as LocalAttributeExists,
                case when exists(select STAMM_ATTRDEF_ID from STAMM_ATTRVAL where STAMM_ATTRDEF_ID=a.STAMM_ATTRDEF_ID) then 1 else 0 end as AttributeDefinitionValueExists
                from STAMM_ATTRDEF a where a.STAMM_ATTRDEF_ID=@P1";
            // The TransactionManager is used here only to reach its Database; BeginTransaction is
            // never called, so the SELECT does not run inside an explicit transaction.
            using (var tm = DataRepository.Provider.CreateTransaction())
            {
                using (DbCommand command = tm.Database.GetSqlStringCommand(cmdText))
                {
                    var primaryKeyMapper = new PrimaryKeyParameterMapper();
                    // PrimaryKeyParameterMapper binds the single key value to the @P1 placeholder
                    // of the query text.
                    primaryKeyMapper.AssignParameters(command, new object[] { primaryKey });
                    using (var reader = new NullableDataReader(tm.Database.ExecuteReader(command)))
                    {
                        if (reader.Read())
                        {
                            // The CASE expressions yield exactly 0 or 1, so comparing with 1 turns
                            // them into booleans.
                            exitsFlags[0] = (reader.GetInt32(0) == 1);
                            exitsFlags[1] = (reader.GetInt32(1) == 1);
                        }
                    }
                }
            }

            return exitsFlags;
        }

        /// <summary>
        /// Returns the definitions of one classification, ordered by LFD, each with its dictionary
        /// entries but without range values. One explicitly opened connection runs a batch of two
        /// SELECTs.
        /// </summary>
        public AttributeDefinitions GetAttributeDefinitionByClassificationID(Guid classificationID)
        {
            // use one database connection - one command executes two selects
            var tmpDB = DataRepository.Provider.CurrentDatabase as SqlDatabase;

            // The connection is opened here and attached to the command below, so both result sets
            // are read from that connection; it is closed and disposed at the end of the method.
            var connection = tmpDB.CreateConnection();
            connection.Open();

            // The dictionary SELECT comes first because the reader is forward-only: all dictionary
            // rows must be buffered before the definition rows that need them are read.
            string tmpCommandText = @"
                Select * from dbo.STAMM_ATTRDEFDICTIONARY Where STAMM_ATTRDEF_ID in
                    (Select STAMM_ATTRDEF_ID From STAMM_ATTRDEF Where STAMM_CLASSIFICATION_ID = @STAMM_CLASSIFICATION_ID)

                Select a.*, 
                case when exists(select STAMM_ATTRDEF_ID from KONFIG_DATALOCAL where STAMM_ATTRDEF_ID=a.STAMM_ATTRDEF_ID) then 1 else 0 end as LocalAttributeExists,
                case when exists(select STAMM_ATTRDEF_ID from STAMM_ATTRVAL where STAMM_ATTRDEF_ID=a.STAMM_ATTRDEF_ID) then 1 else 0 end as AttributeDefinitionValueExists
                from STAMM_ATTRDEF a where a.STAMM_CLASSIFICATION_ID=@STAMM_CLASSIFICATION_ID ORDER BY a.LFD
                ";

            var tmpAttributeDefinitions = new AttributeDefinitions();

            using (var command = tmpDB.GetSqlStringCommand(tmpCommandText))
            {
                command.Connection = connection;
                command.CommandTimeout = CommandTimeout;
                // The classification ID is bound once as @STAMM_CLASSIFICATION_ID and used by both
                // SELECT statements in the batch.
                DbParameter parameter = command.CreateParameter();
                {
                    parameter.DbType = DbType.Guid;
                    parameter.Direction = ParameterDirection.Input;
                    parameter.ParameterName = "@STAMM_CLASSIFICATION_ID";
                    parameter.Value = classificationID;
                }
                command.Parameters.Add(parameter);

                // Maps each STAMM_ATTRDEF_ID value to the list of its dictionary entries. A
                // Hashtable indexer returns null for a missing key, and the lookup below relies on
                // that.
                var dictionaryItems = new Hashtable();

                using (var objResult = tmpDB.ExecuteReader(command))
                using (var objResult1 = new NullableDataReader(objResult))
                {
                    #region Dictionaries
                    while (objResult1.Read())
                    {
                        List<AttributeDictionaryEntry> tmpAttrDefDictionaryEntry = dictionaryItems[objResult1["STAMM_ATTRDEF_ID"]]
                            as List<AttributeDictionaryEntry>;
                        // The first row seen for a definition creates its list; later rows for the
                        // same definition append to it.
                        if (tmpAttrDefDictionaryEntry == null)
                        {
                            tmpAttrDefDictionaryEntry = new List<AttributeDictionaryEntry>();
                            dictionaryItems.Add(objResult1["STAMM_ATTRDEF_ID"], tmpAttrDefDictionaryEntry);
                        }

                        AttributeDictionaryEntry tmpObj1 = new AttributeDictionaryEntry();
                        AttributeDictionaryEntryHelper.FullMap(tmpObj1, objResult1);
                        // AcceptChanges is called on each entry as it is loaded from the database.
                        tmpObj1.AcceptChanges();
                        tmpAttrDefDictionaryEntry.Add(tmpObj1);
                    }
                    #endregion

                    #region Attribute definitions
                    // Moves to the second SELECT, the definitions with their two existence flags.
                    // If that result set is missing, the empty collection is returned.
                    if (objResult1.NextResult())
                    {
                        while (objResult1.Read())
                        {
                            AttributeDefinitionItem tmpObj = new AttributeDefinitionItem();
                            // FullMap2 is used here rather than FullMap; this is the only row set
                            // in the file that carries the LocalAttributeExists and
                            // AttributeDefinitionValueExists columns.
                            AttributeDefinitionItemHelper.FullMap2(tmpObj, objResult1);

                            // Every definition gets a non-null Dictionary, even when no text rows
                            // exist for it.
                            tmpObj.Dictionary = new AttributeDictionary();

                            // assign disctionary items 
                            List<AttributeDictionaryEntry> tmpDictionaryItems = dictionaryItems[tmpObj.LocalAttributeID]
                                as List<AttributeDictionaryEntry>;

                            // A lookup on the item's LocalAttributeID only finds a list when that
                            // property's value equals the STAMM_ATTRDEF_ID key stored from the
                            // first result set.
                            if (tmpDictionaryItems != null)
                            {
                                foreach (var dictionaryItem in tmpDictionaryItems)
                                {
                                    tmpObj.Dictionary.Add(dictionaryItem);
                                    // Links each entry back to its parent, so entry and definition
                                    // point at each other.
                                    dictionaryItem.AttributeDefinitionItem = tmpObj;
                                }
                            }

                            // AcceptChanges is called only after the dictionary has been attached,
                            // so attaching it is part of the loaded state.
                            tmpObj.AcceptChanges();

                            tmpAttributeDefinitions.Add(tmpObj);
                        }
                    }
                    #endregion

                }
                dictionaryItems = null;
            }

            connection.Close();
            connection.Dispose();

            return tmpAttributeDefinitions;

        }

        /// <summary>
        /// Builds an unsaved definition in memory only: a fresh ID from ICoreUtilsRepository,
        /// output level 0, type FreeText, an empty dictionary and the record control fields taken
        /// from the startup info.
        /// </summary>
        public AttributeDefinitionItem NewAttributeDefinitionItem()
        {
            var attribDefItem = new AttributeDefinitionItem();
            attribDefItem.LocalAttributeID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid();
            attribDefItem.OutputLevel = 0;
            attribDefItem.AttributeType = CoreConstants.AttributeTypeValue(AttributeType.FreeText);

            attribDefItem.Dictionary = new AttributeDictionary();
            _CoreStartupInfo.AssignRecControlFields(attribDefItem);

            return attribDefItem;

        }

        /// <summary>
        /// Copies an existing definition, with its range values and their texts, into a
        /// classification under a new name. It returns null on success, or a CoreErrorInfo wrapping
        /// any exception, because the outer catch swallows it.
        /// </summary>
        public CoreErrorInfo Copy(Guid copyFromLocalAttributeID, Guid internalClassificationID, String attributeName)
        {
            CoreErrorInfo tmpCoreError = null;

            using (var ts = TransactionUtils.CreateTransactionScopeWrapper())
            {
                try
                {
                    // LoginLanguage becomes @LOGLANGUAGE, the language of the one dictionary entry
                    // created for the copy.
                    string loginLanguage = _CoreStartupInfo.LoginLanguage;

                    using (var tm = DataRepository.Provider.CreateTransaction())
                    {
                        // Unlike the read methods, this one starts an explicit transaction, so all
                        // inserts in the batch commit or roll back together.
                        tm.BeginTransaction();

                        #region string tmpCommandText (SQL SERVER VERSION)

                        // The batch sets the new LFD to the classification's max LFD + 1, or 0
                        // when it is empty: with max 4 the copy gets 5. It copies the source row
                        // under @NAME and @newID, and writes a single dictionary entry whose text
                        // is the new name; the source's own dictionary texts are not copied.
                        // #GUID_SEQ gives each source range value a sequential new ID, and the
                        // cursor walks the (new, old) pairs copying each range value and its
                        // texts.
                        String tmpCommandText =
@"BEGIN

    DECLARE @oldRangeID uniqueidentifier, @newRangeID uniqueidentifier, @newLFD int
    IF OBJECT_ID('tempdb..#GUID_SEQ') IS NOT NULL DROP TABLE #GUID_SEQ   
    CREATE TABLE #GUID_SEQ(
         [id] [uniqueidentifier] NULL DEFAULT (newsequentialid()),
         [old_id] [uniqueidentifier] NULL)

    SELECT @newLFD=max(LFD)+1 FROM STAMM_ATTRDEF WHERE STAMM_CLASSIFICATION_ID=@STAMM_CLASSIFICATION_ID

    INSERT INTO STAMM_ATTRDEF (STAMM_ATTRDEF_ID,STAMM_CLASSIFICATION_ID,LFD,NAME,SYSEINH,DATTYP,RANGEVON,RANGEBIS,FORMAT,AUSGLEV,VIEWONLY,REC_USER,CHG_USER)
    SELECT @newID,@STAMM_CLASSIFICATION_ID,isNULL(@newLFD,0),@NAME,SYSEINH,DATTYP,RANGEVON,RANGEBIS,FORMAT,AUSGLEV,VIEWONLY,@LOGUSER,@LOGUSER
    FROM STAMM_ATTRDEF WHERE STAMM_ATTRDEF_ID=@oldID

    INSERT INTO STAMM_ATTRDEFDICTIONARY (STAMM_ATTRDEF_ID,SPRACHE,OBJTEXT,REC_USER,CHG_USER)
     VALUES (@newID,@LOGLANGUAGE,@NAME,@LOGUSER,@LOGUSER)

    INSERT INTO #GUID_SEQ(old_id) SELECT STAMM_ATTRRANGEVAL_ID FROM STAMM_ATTRRANGEVAL WHERE STAMM_ATTRDEF_ID=@oldID
      DECLARE rang CURSOR FOR SELECT id,old_id from #GUID_SEQ
      OPEN rang
      FETCH NEXT FROM rang INTO @newRangeID, @oldRangeID
      WHILE @@FETCH_STATUS=0
      BEGIN
            INSERT INTO dbo.STAMM_ATTRRANGEVAL (STAMM_ATTRRANGEVAL_ID,STAMM_ATTRDEF_ID,LFD,MWERT,REC_USER,CHG_USER)
            SELECT @newRangeID, @newID,LFD,MWERT,@LOGUSER,@LOGUSER FROM STAMM_ATTRRANGEVAL WHERE STAMM_ATTRRANGEVAL_ID=@oldRangeID

            INSERT INTO dbo.STAMM_ATTRRANGEVALDICTIONARY (STAMM_ATTRRANGEVAL_ID,SPRACHE,OBJTEXT,REC_USER,CHG_USER)
            SELECT @newRangeID, SPRACHE,OBJTEXT,@LOGUSER,@LOGUSER FROM STAMM_ATTRRANGEVALDICTIONARY WHERE STAMM_ATTRRANGEVAL_ID=@oldRangeID       
            FETCH NEXT FROM rang INTO @newRangeID, @oldRangeID
      END
      CLOSE rang
      DEALLOCATE rang
END";
                        #endregion

                        DbCommand command = tm.Database.GetSqlStringCommand(tmpCommandText);
                        command.CommandTimeout = CommandTimeout;
                        // The new definition ID is produced through the transaction manager before
                        // the parameters are bound, so @newID is known on the client side.
                        Guid newID = DataHelper.GetNewGuid(tm);

                        try
                        {
                            try
                            {
                                // Insert
                                tm.Database.AddInParameter(command, "@newID", DbType.Guid, newID);
                                tm.Database.AddInParameter(command, "@oldID", DbType.Guid, copyFromLocalAttributeID);
                                tm.Database.AddInParameter(command, "@STAMM_CLASSIFICATION_ID", DbType.Guid, internalClassificationID);
                                tm.Database.AddInParameter(command, "@NAME", DbType.String, attributeName);
                                // rec_chg_user is either the login user ID or DBNull.Value, and it
                                // fills both REC_USER and CHG_USER of every copied row.
                                tm.Database.AddInParameter(command, "@LOGUSER", DbType.Guid, rec_chg_user);
                                tm.Database.AddInParameter(command, "@LOGLANGUAGE", DbType.String, loginLanguage);

                                Utility.ExecuteNonQuery(tm, command);
                                // The scope wrapper is completed only after the inner transaction
                                // commits, so a failure in either step skips ts.Complete().
                                tm.Commit();
                                ts.Complete();
                            }
                            catch (Exception)
                            {
                                // The inner transaction is rolled back and the exception is
                                // rethrown, so the outer catch can turn it into the returned
                                // CoreErrorInfo.
                                tm.Rollback();
                                throw;
                            }
                        }
                        finally
                        {

                            command.Dispose();
                            command = null;
                        }

                    }
                }
                catch (Exception ex)
                {
                    tmpCoreError = new CoreErrorInfo(ex);
                }
            }

            return tmpCoreError;

        }

        #endregion

        #region Update Routines

        /// <summary>
        /// Shifts LFD by the same increment for every definition in the classification given as id;
        /// an increment of 0 returns at once without touching the database.
        /// </summary>
        private static void UpdateSeqNumber(TransactionManager tm, Guid id, int increment)
        {
            if (increment == 0) { return; }

            String tmpCommandText =
                                    @"UPDATE STAMM_ATTRDEF SET LFD = LFD + @INCREMENT WHERE STAMM_CLASSIFICATION_ID=@STAMM_CLASSIFICATION_ID";

            // The command runs on the caller's TransactionManager, so the shift commits or rolls
            // back with the caller's work.
            DbCommand command = tm.Database.GetSqlStringCommand(tmpCommandText);
            tm.Database.AddInParameter(command, "@STAMM_CLASSIFICATION_ID", DbType.Guid, id);
            tm.Database.AddInParameter(command, "@INCREMENT", DbType.Int32, increment);
            Utility.ExecuteNonQuery(tm, command);

        }

        #endregion
        #endregion

        #region Methods




        /// <summary>
        /// With extenedLoading the result covers every definition, with dictionaries and range
        /// values (each with its own texts) attached; without it, a plain SELECT of STAMM_ATTRDEF
        /// returns bare rows mapped by GetFullMap.
        /// </summary>
        public AttributeDefinitions LoadAllAttributeDefinitions(bool extenedLoading = false)
        {
            if (extenedLoading)
                return GetAttributeDefinition();
            return SelectAttributeDefinitions(null, null, null);
        }

        /// <summary>
        /// Loads four whole tables in one batch. The order runs from leaf to root (range value
        /// texts, range values, definition texts, definitions), so each level is buffered before
        /// the level that needs it is read from the forward-only reader.
        /// </summary>
        AttributeDefinitions GetAttributeDefinition()
        {
            
            // Definition texts, keyed by STAMM_ATTRDEF_ID.
            Hashtable tmpAttrDictionaries = new Hashtable();
            // Lists of range values, keyed by the STAMM_ATTRDEF_ID they belong to.
            Hashtable tmpAttrRangeValues = new Hashtable();
            // Range value texts, keyed by STAMM_ATTRRANGEVAL_ID.
            Hashtable tmpAttrRangeValuesDictionaties = new Hashtable();

            var tmpAttributeDefinitions = new AttributeDefinitions();
            var sqldb = DataRepository.Provider.CurrentDatabase as SqlDatabase;
            using (var command = sqldb.GetSqlStringCommand(@"

    SELECT * FROM STAMM_ATTRRANGEVALDICTIONARY

    SELECT * FROM STAMM_ATTRRANGEVAL;

    SELECT * FROM STAMM_ATTRDEFDICTIONARY;

    SELECT * FROM STAMM_ATTRDEF;

"))
            {

                using (var objResult = sqldb.ExecuteReader(command))
                using (var objResult1 = new NullableDataReader(objResult))
                {

                    #region AttributeRangeValueDictionary
                    while (objResult1.Read())
                    {
                        AttributeRangeValueDictionary tmpAttrRangeValueDictonaryItem = tmpAttrRangeValuesDictionaties[objResult1["STAMM_ATTRRANGEVAL_ID"]]
                            as AttributeRangeValueDictionary;
                        if (tmpAttrRangeValueDictonaryItem == null)
                        {
                            tmpAttrRangeValueDictonaryItem = new AttributeRangeValueDictionary();
                            tmpAttrRangeValuesDictionaties.Add(objResult1["STAMM_ATTRRANGEVAL_ID"], tmpAttrRangeValueDictonaryItem);
                        }

                        AttributeRangeValueDictionaryEntry tmpAttrRangeValueDictonary = new AttributeRangeValueDictionaryEntry();
                        AttributeRangeValueDictionaryEntryHelper.FullMap(tmpAttrRangeValueDictonary, objResult1);
                        tmpAttrRangeValueDictonary.AcceptChanges();
                        tmpAttrRangeValueDictonaryItem.Add(tmpAttrRangeValueDictonary);
                    }
                    #endregion

                    #region AttributeRangeValue

                    // Each later section runs only if NextResult finds its result set; a missing
                    // set leaves the maps empty, and parents then get empty collections.
                    if (objResult1.NextResult())
                        while (objResult1.Read())
                        {
                            AttributeRangeValues tmpAttrRangeValueItem = tmpAttrRangeValues[objResult1["STAMM_ATTRDEF_ID"]]
                                as AttributeRangeValues;
                            if (tmpAttrRangeValueItem == null)
                            {
                                tmpAttrRangeValueItem = new AttributeRangeValues();
                                tmpAttrRangeValues.Add(objResult1["STAMM_ATTRDEF_ID"], tmpAttrRangeValueItem);
                            }

                            AttributeRangeValue tmpAttRangeValue = new AttributeRangeValue();
                            AttributeRangeValueHelper.FullMap(tmpAttRangeValue, objResult1);

                            // assign dictionary
                            tmpAttRangeValue.Dictionary = (AttributeRangeValueDictionary)(tmpAttrRangeValuesDictionaties[objResult1["STAMM_ATTRRANGEVAL_ID"]]) ?? new AttributeRangeValueDictionary();

                            tmpAttRangeValue.AcceptChanges();

                            tmpAttrRangeValueItem.Add(tmpAttRangeValue);
                        }

                    #endregion

                    #region AttributeDictionary
                    if (objResult1.NextResult())
                        while (objResult1.Read())
                        {
                            AttributeDictionary tmpAttDictionaryEntry = tmpAttrDictionaries[objResult1["STAMM_ATTRDEF_ID"]]
                                as AttributeDictionary;
                            if (tmpAttDictionaryEntry == null)
                            {
                                tmpAttDictionaryEntry = new AttributeDictionary();
                                tmpAttrDictionaries.Add(objResult1["STAMM_ATTRDEF_ID"], tmpAttDictionaryEntry);
                            }

                            AttributeDictionaryEntry tmpAttribDict = new AttributeDictionaryEntry();
                            AttributeDictionaryEntryHelper.FullMap(tmpAttribDict, objResult1);
                            tmpAttribDict.AcceptChanges();
                            tmpAttDictionaryEntry.Add(tmpAttribDict);
                        }
                    #endregion


                    #region AttributeDefinitionItems
                    // Definitions come last, so the maps filled by the three earlier result sets
                    // are complete when each definition looks up its children.
                    if (objResult1.NextResult())
                        while (objResult1.Read())
                        {
                            AttributeDefinitionItem tmpAttributeDefinition = new AttributeDefinitionItem();
                            AttributeDefinitionItemHelper.FullMap(tmpAttributeDefinition, objResult1);

                            // assign dictionary (can be missing)
                            tmpAttributeDefinition.Dictionary = (AttributeDictionary)(tmpAttrDictionaries[objResult1["STAMM_ATTRDEF_ID"]]) ?? new AttributeDictionary();

                            // assign range values (can be missing)
                            tmpAttributeDefinition.AttributeRangeValues = (AttributeRangeValues)(tmpAttrRangeValues[objResult1["STAMM_ATTRDEF_ID"]]) ?? new AttributeRangeValues();

                            tmpAttributeDefinition.AcceptChanges();

                            tmpAttributeDefinitions.Add(tmpAttributeDefinition);
                        }
                    #endregion
                } // using

            } // end of using command...

            return tmpAttributeDefinitions;
        }


        /// <summary>
        /// Same four-level load as GetAttributeDefinition, limited to definitions whose NAME is in
        /// the given list; child rows are limited through nested IN subqueries on the same names.
        /// </summary>
        public AttributeDefinitions GetAttributeDefinitionsByAttributeNames(IEnumerable<string> attributeDefinitionItemNames)
        {

            #region attribute ranges dictionaries

            Hashtable tmpAttrDictionaries = new Hashtable();
            Hashtable tmpAttrRangeValues = new Hashtable();
            Hashtable tmpAttrRangeValuesDictionaties = new Hashtable();

            #endregion

            AttributeDefinitions attributeDefinitionItems = new AttributeDefinitions();

            var sqldb = DataRepository.Provider.CurrentDatabase as SqlDatabase;
            var listOfNames = attributeDefinitionItemNames.ToList();
            // One named parameter per name: ["Size","Color"] gives @STAMM_ATTRDEF_NAME0 and
            // @STAMM_ATTRDEF_NAME1, which are joined with commas and put in place of the
            // @STAMM_ATTRDEF_IDS placeholder in all four SELECTs.
            var parameterNames = listOfNames.Select((item, index) => "@STAMM_ATTRDEF_NAME" + index).ToList();
            // With no names the list becomes NULL, and NAME in (NULL) matches no row, so an empty
            // input yields an empty collection instead of invalid SQL.
            string namesInList = parameterNames.Count == 0 ? "NULL" : string.Join(",", parameterNames);
            using (var command = sqldb
                .GetSqlStringCommand(@"
                        SELECT * FROM STAMM_ATTRRANGEVALDICTIONARY where STAMM_ATTRRANGEVAL_ID in (SELECT STAMM_ATTRRANGEVAL_ID FROM STAMM_ATTRRANGEVAL where STAMM_ATTRDEF_ID in (SELECT STAMM_ATTRDEF_ID FROM STAMM_ATTRDEF where NAME in (@STAMM_ATTRDEF_IDS)));
                        SELECT * FROM STAMM_ATTRRANGEVAL where STAMM_ATTRDEF_ID in (SELECT STAMM_ATTRDEF_ID FROM STAMM_ATTRDEF where NAME in (@STAMM_ATTRDEF_IDS));
                        SELECT * FROM STAMM_ATTRDEFDICTIONARY where STAMM_ATTRDEF_ID in (SELECT STAMM_ATTRDEF_ID FROM STAMM_ATTRDEF where NAME in (@STAMM_ATTRDEF_IDS));
                        SELECT * FROM STAMM_ATTRDEF where NAME in (@STAMM_ATTRDEF_IDS);".Replace("@STAMM_ATTRDEF_IDS", namesInList)))
            {
                for (int index = 0; index < listOfNames.Count; index++)
                {
                    DbParameter parameter = command.CreateParameter();
                    {
                        parameter.DbType = DbType.String;
                        parameter.Direction = ParameterDirection.Input;
                        parameter.ParameterName = parameterNames[index];
                        // A null name is sent as DBNull.Value; since IN never matches NULL, it
                        // contributes no rows.
                        parameter.Value = (object)listOfNames[index] ?? DBNull.Value;
                    }
                    command.Parameters.Add(parameter);
                }

                using (var objResult = sqldb.ExecuteReader(command))
                using (var objResult1 = new NullableDataReader(objResult))
                {
                    #region AttributeRangeValueDictionary
                    while (objResult1.Read())
                    {
                        AttributeRangeValueDictionary tmpAttrRangeValueDictonaryItem = tmpAttrRangeValuesDictionaties[objResult1["STAMM_ATTRRANGEVAL_ID"]]
                            as AttributeRangeValueDictionary;
                        if (tmpAttrRangeValueDictonaryItem == null)
                        {
                            tmpAttrRangeValueDictonaryItem = new AttributeRangeValueDictionary();
                            tmpAttrRangeValuesDictionaties.Add(objResult1["STAMM_ATTRRANGEVAL_ID"], tmpAttrRangeValueDictonaryItem);
                        }

                        AttributeRangeValueDictionaryEntry tmpAttrRangeValueDictonary = new AttributeRangeValueDictionaryEntry();
                        AttributeRangeValueDictionaryEntryHelper.FullMap(tmpAttrRangeValueDictonary, objResult1);
                        tmpAttrRangeValueDictonary.AcceptChanges();
                        tmpAttrRangeValueDictonaryItem.Add(tmpAttrRangeValueDictonary);
                    }
                    #endregion

                    #region AttributeRangeValue
                    if (objResult1.NextResult())
                        while (objResult1.Read())
                        {
                            AttributeRangeValues tmpAttrRangeValueItem = tmpAttrRangeValues[objResult1["STAMM_ATTRDEF_ID"]]
                                as AttributeRangeValues;
                            if (tmpAttrRangeValueItem == null)
                            {
                                tmpAttrRangeValueItem = new AttributeRangeValues();
                                tmpAttrRangeValues.Add(objResult1["STAMM_ATTRDEF_ID"], tmpAttrRangeValueItem);
                            }

                            AttributeRangeValue tmpAttRangeValue = new AttributeRangeValue();
                            AttributeRangeValueHelper.FullMap(tmpAttRangeValue, objResult1);

                            // assign dictionary
                            tmpAttRangeValue.Dictionary = (AttributeRangeValueDictionary)(tmpAttrRangeValuesDictionaties[objResult1["STAMM_ATTRRANGEVAL_ID"]]) ?? new AttributeRangeValueDictionary();

                            tmpAttRangeValue.AcceptChanges();
                            tmpAttrRangeValueItem.Add(tmpAttRangeValue);
                        }
                    #endregion

                    #region AttributeDictionary
                    if (objResult1.NextResult())
                        while (objResult1.Read())
                        {
                            AttributeDictionary tmpAttDictionaryEntry = tmpAttrDictionaries[objResult1["STAMM_ATTRDEF_ID"]]
                                as AttributeDictionary;
                            if (tmpAttDictionaryEntry == null)
                            {
                                tmpAttDictionaryEntry = new AttributeDictionary();
                                tmpAttrDictionaries.Add(objResult1["STAMM_ATTRDEF_ID"], tmpAttDictionaryEntry);
                            }

                            AttributeDictionaryEntry tmpAttribDict = new AttributeDictionaryEntry();
                            AttributeDictionaryEntryHelper.FullMap(tmpAttribDict, objResult1);
                            tmpAttribDict.AcceptChanges();
                            tmpAttDictionaryEntry.Add(tmpAttribDict);
                        }
                    #endregion

                    #region AttributeDefinitionItems
                    if (objResult1.NextResult())
                        while (objResult1.Read())
                        {
                            AttributeDefinitionItem tmpAttributeDefinition = new AttributeDefinitionItem();
                            AttributeDefinitionItemHelper.FullMap(tmpAttributeDefinition, objResult1);

                            // assign dictionary (can be missing)
                            tmpAttributeDefinition.Dictionary = (AttributeDictionary)(tmpAttrDictionaries[objResult1["STAMM_ATTRDEF_ID"]]) ?? new AttributeDictionary();

                            // assign range values (can be missing)
                            tmpAttributeDefinition.AttributeRangeValues = (AttributeRangeValues)(tmpAttrRangeValues[objResult1["STAMM_ATTRDEF_ID"]]) ?? new AttributeRangeValues();

                            tmpAttributeDefinition.AcceptChanges();

                            attributeDefinitionItems.Add(tmpAttributeDefinition);
                        }
                    #endregion
                };
            }; // end of using command...


            return attributeDefinitionItems;
        }

        #endregion

        #region Repository Custom Access Methods

        public AttributeDefinitionItem LoadByPrimaryKey(Guid primaryKeyValue)
        {
            return (this.SelectAttributeDefinitions(String.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, (Action<AttributeDefinitionItem>)null)).SingleOrDefault();
        }

        public AttributeDefinitions SelectAttributeDefinitions(String where, String orderby, Action<AttributeDefinitionItem> doForAll)
        {
            return SelectAttributeDefinitions(where, orderby, null, null, doForAll);
        }

        /// <summary>
        /// Same as the other key lookup, but with isQueryControlFields set the row also carries the
        /// creator and modifier user names from SYS_BENUTZER.
        /// </summary>
        public AttributeDefinitionItem LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
        {
            return (this.SelectAttributeDefinitions(String.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, (Action<AttributeDefinitionItem>)null, isQueryControlFields)).SingleOrDefault();
        }
        /// <summary>
        /// Method responsible for the control fileds in order do create LEFT OUTER JOIN
        /// </summary>
        /// <param name="where"></param>
        /// <param name="orderby"></param>
        /// <param name="doForAll"></param>
        /// <param name="isQueryControlFields"></param>
        /// <returns></returns>
        public AttributeDefinitions SelectAttributeDefinitions(String where, String orderby, Action<AttributeDefinitionItem> doForAll, bool isQueryControlFields)
        {
            return SelectAttributeDefinitions(where, orderby, null, null, doForAll, isQueryControlFields);
        }

        /// <summary>
        /// A FilterQueryBuilder marked unlimited maps to -1, the value the SQL builder reads as no
        /// TOP clause.
        /// </summary>
        public AttributeDefinitions SelectAttributeDefinitions(FilterQueryBuilder fqb, Action<AttributeDefinitionItem> doForAll, bool isQueryControlFields)
        {
            long maxRowNumber = fqb.MaxRowNumberUnlimited ? -1L : fqb.MaxRowNumber;
            return SelectAttributeDefinitions(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
        }

        public AttributeDefinitions SelectAttributeDefinitions(String where, String orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<AttributeDefinitionItem> doForAll, bool isQueryControlFields)
        {
            return SelectAttributeDefinitions(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
        }

        public AttributeDefinitions SelectAttributeDefinitions(FilterQueryBuilder fqb, Action<AttributeDefinitionItem> doForAll)
        {
            long maxRowNumber = fqb.MaxRowNumberUnlimited ? -1L : fqb.MaxRowNumber;
            return SelectAttributeDefinitions(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
        }

        public AttributeDefinitions SelectAttributeDefinitions(String where, String orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<AttributeDefinitionItem> doForAll)
        {
            return SelectAttributeDefinitions(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
        }

        /// <summary>
        /// Central select that all overloads reach. MaxRowNumber -1 omits TOP; 50 gives "Select Top
        /// 50 ...". The where and orderby fragments are inserted verbatim after " Where " and "
        /// Order By ", and only the values go through parameterMapper. isQueryControlFields adds
        /// two LEFT OUTER JOINs to SYS_BENUTZER (CHG_USER as ModifierName, REC_USER as CreatorName)
        /// and switches to the GetFullMap1 row mapper.
        /// </summary>
        public AttributeDefinitions SelectAttributeDefinitions(long MaxRowNumber, String where, String orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<AttributeDefinitionItem> doForAll, bool isQueryControlFields)
        {
            var rowMapper = isQueryControlFields ? AttributeDefinitionItemHelper.GetFullMap1() : AttributeDefinitionItemHelper.GetFullMap();

            var col = new AttributeDefinitions();
            var p_db = DataRepository.Provider;
            using (var tm = p_db.CreateTransaction())
            {
                // An empty or null where adds nothing, so every row of the table is selected.
                string parametrizedWhere = String.IsNullOrEmpty(where) ? String.Empty : String.Format(" Where {0}", where);
                string parametrizedOrderby = String.IsNullOrEmpty(orderby) ? String.Empty : String.Format(" Order By {0}", orderby);

                // The control-field variant selects dbo.T.* explicitly, so the joined user columns
                // are added next to the table's own columns.
                string parametrizedSql = isQueryControlFields ?
                    String.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}",
                                                                MaxRowNumber == -1 ? String.Empty : "Top " + MaxRowNumber.ToString(),
                                                                dbTableName,
                                                                parametrizedWhere,
                                                                parametrizedOrderby) :
                                                                String.Format(@"Select {0} * from dbo.{1}{2}{3}",
                                                                              MaxRowNumber == -1 ? String.Empty : "Top " + MaxRowNumber.ToString(),
                                                                              dbTableName,
                                                                              parametrizedWhere,
                                                                              parametrizedOrderby);

                using (DbCommand command = tm.Database.GetSqlStringCommand(parametrizedSql))
                {
                    command.CommandTimeout = p_db.DefaultCommandTimeout;
                    if (parameterMapper != null)
                    {
                        // Null values are sent as DBNull.Value before binding; parameterValues is
                        // dereferenced whenever a mapper is given.
                        parameterMapper.AssignParameters(command, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
                    }

                    using (var reader = new NullableDataReader(tm.Database.ExecuteReader(command)))
                        while (reader.Read())
                        {
                            var item = rowMapper.MapRow(reader);
                            // The optional callback sees each mapped item before AcceptChanges is
                            // called on it and before it is added to the result.
                            if (doForAll != null)
                                doForAll(item);
                            item.AcceptChanges();
                            col.Add(item);
                        }
                }
            };

            return col;
        }


        /// <summary>
        /// Wraps the single item in a list so that one- and many-item saves share one transactional
        /// path.
        /// </summary>
        public CoreErrorInfo Save(AttributeDefinitionItem attributeDefinitionItem)
        {
            var attributeDefinitions = new List<AttributeDefinitionItem>();
            attributeDefinitions.Add(attributeDefinitionItem);
            return Save(attributeDefinitions);
        }

        /// <summary>
        /// Saves all items in one new transaction: any exception rolls back every item and is
        /// returned as a CoreErrorInfo, and success returns null.
        /// </summary>
        public CoreErrorInfo Save(IList<AttributeDefinitionItem> attributeDefinitions)
        {
            CoreErrorInfo tmpCoreError = null;
            using (var tm = DataRepository.Provider.CreateTransaction())
            {
                tm.BeginTransaction();
                try
                {
                    Save(tm, attributeDefinitions);
                    tm.Commit();

                }
                catch (Exception ex)
                {
                    tm.Rollback();
                    tmpCoreError = new CoreErrorInfo(ex);
                }
            };
            return tmpCoreError;
        }

        /// <summary>
        /// Transaction-sharing variants for callers that already hold a TransactionManager; they
        /// neither commit nor roll back, which is left to the caller.
        /// </summary>
        internal void Save(TransactionManager trm, AttributeDefinitionItem attributeDefinitionItem)
        {
            var attributeDefinitions = new List<AttributeDefinitionItem>();
            attributeDefinitions.Add(attributeDefinitionItem);
            Save(trm, attributeDefinitions);
        }

        internal void Save(TransactionManager trm, IList<AttributeDefinitionItem> attributeDefinitions)
        {
            // DataHelper.Save gets three callbacks; only the second does work, running AfterSave
            // for each item with the same transaction, while the other two return at once.
            DataHelper.Save(trm, attributeDefinitions, (tm, p) => { return; }, (tm, p) => { AfterSave(tm, p); return; }, p => { return; }, _CoreStartupInfo);
        }

        /// <summary>
        /// Runs inside the save transaction, so the child dictionary, the range values and the view
        /// rename commit or roll back together with the definition.
        /// </summary>
        private void AfterSave(TransactionManager tm, AttributeDefinitionItem attributeDefinitionItem)
        {
            DataHelper.Save(tm, attributeDefinitionItem.Dictionary, null, null, null, _CoreStartupInfo);
            DataHelper.Save(tm, attributeDefinitionItem.AttributeRangeValues, null, null, null, _CoreStartupInfo);

            // A rename is detected only for Modified items whose change tracker kept an original
            // AttributeName; that old name is then replaced by the new one through
            // SqlSystemViewsRepository under the "LocalAttribute" field kind.
            if (attributeDefinitionItem.State() == ObjectState.Modified)
            {
                object oldValue = null;
                if (attributeDefinitionItem.ChangeTracker.OriginalValues.TryGetValue("AttributeName", out oldValue))
                {

                    SqlSystemViewsRepository.ReplaceFieldName(tm, "LocalAttribute",
                        attributeDefinitionItem.AttributeName, (String)oldValue, _CoreStartupInfo);

                }
            }
        }

        /// <summary>
        /// Only the where clause and its parameters of the builder are used; order and row limits
        /// do not change a count.
        /// </summary>
        public int CountAttributeDefinitions(FilterQueryBuilder fqb)
        {
            return CountAttributeDefinitions(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
        }

        public int CountAttributeDefinitions(String where)
        {
            return CountAttributeDefinitions(where, null, null);
        }

        /// <summary>
        /// The table is wrapped as a subquery aliased _main, so a where fragment may refer to _main
        /// columns, and the outer count(0) counts the filtered rows. The -1 start value is replaced
        /// by the scalar result when the query succeeds.
        /// </summary>
        public int CountAttributeDefinitions(String where, IParameterMapper parameterMapper, object[] parameterValues)
        {
            int result = -1;
            var p_db = DataRepository.Provider;
            using (var tm = p_db.CreateTransaction())
            {
                string parametrizedWhere = String.IsNullOrEmpty(where) ? String.Empty : String.Format(" Where {0}", where);
                var parametrizedSql = string.Format(@"select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, parametrizedWhere);

                using (DbCommand command = tm.Database.GetSqlStringCommand(parametrizedSql))
                {
                    command.CommandTimeout = p_db.DefaultCommandTimeout;
                    // Binding depends on parameterValues being non-null; when values are given,
                    // the mapper is used to bind them.
                    if (parameterValues != null)
                    {
                        parameterMapper.AssignParameters(command, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
                    }
                    // SQL Server's count returns an int, so the scalar is unboxed straight to int.
                    result = (int)tm.Database.ExecuteScalar(command);
                }
            };

            return result;
        }


        #endregion

        /// <summary>
        /// Login user ID for REC_USER/CHG_USER, or DBNull.Value when none is known; it is set once
        /// in OnCreated.
        /// </summary>
        private Object rec_chg_user;
        /// <summary>
        /// Timeout copied from the provider at construction and used by
        /// GetAttributeDefinitionByClassificationID and Copy.
        /// </summary>
        private Int32 CommandTimeout;

        /// <summary>
        /// Set only by the second constructor; it supplies LoginUserID, LoginLanguage and the
        /// record control fields used when creating and saving items.
        /// </summary>
        private ICoreStartupInfo _CoreStartupInfo;
    }
}

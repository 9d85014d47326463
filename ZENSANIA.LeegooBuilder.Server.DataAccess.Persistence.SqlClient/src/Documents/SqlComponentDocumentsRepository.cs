/*
 * Reads and writes component document rows and the KONFIG_TEXT file data that belongs to them,
 * through the shared DataRepository.Provider. Each read opens its own TransactionManager, builds a
 * SQL string, binds values through a parameter mapper, and maps rows read through a
 * NullableDataReader. The many SelectComponentDocuments overloads all funnel into the
 * seven-argument version, which adds optional Top, Where and Order By clauses and calls
 * AcceptChanges on every mapped entity. When a system setting is "1", file data is LZ4-compressed
 * on save and a COMPRESSED flag is stored with it; the loader reads that flag back to decide
 * whether to decompress. Entity saves go through DataHelper.Save inside a transaction, and errors
 * are returned rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Documents
{
    /// <summary>
    /// Keeps no query state of its own; every query reads DataRepository.Provider at call time, so
    /// all instances share one provider.
    /// </summary>
    public class SqlComponentDocumentsRepository : IComponentDocumentsRepository
    {


        #region custom functions
        /// <summary>
        /// Matches rows whose language equals the given one or the wildcard '*', so
        /// language-neutral documents come back for every language. For example, "DE" returns both
        /// the "DE" rows and the "*" rows. The language field is used twice in the format, once for
        /// each alternative.
        /// </summary>
        public ComponentDocuments Load(Guid ComponentID, string Language)
        {
            return SelectComponentDocuments(string.Format("{0}=@p1 AND ({1}=@p2 OR {1}='*')",
                                                            dbFieldNameComponentID,
                                                            dbFieldNameLanguage),
                                                            null, new TwoParameterMapper(), new object[] { ComponentID, Language},
                                                            null);
            
        }
		
		public ComponentDocuments Load(Guid ComponentID, string Language, int DocumentType)
        {
            return SelectComponentDocuments(string.Format("{0}=@p1 AND ({1}=@p2 OR {1}='*') AND {2}=@p3",
                                                            dbFieldNameComponentID,
                                                            dbFieldNameLanguage,
                                                            dbFieldNameDocumentType),
                                                            null, new ThreeParameterMapper(), new object[] { ComponentID, Language, DocumentType},
                                                            null);
            
        }

         /// <summary>
         /// Returns every document of the component, whatever its language or type.
         /// </summary>
         public ComponentDocuments Load(Guid componentId)
        {
            return SelectComponentDocuments(string.Format("{0}=@p1", dbFieldNameComponentID),
                                                            null, new OneParameterMapper(), new object[] {componentId },
                                                            null);
        }

         /// <summary>
         /// Dictionary keys are KONFIG_TEXT_ID values as strings and the values are raw file bytes.
         /// Every update runs in one transaction, and Commit is reached only if no update throws. A
         /// key that matches no row updates nothing and raises no error.
         /// </summary>
         public void SaveAllFileDataFromDictionary(Dictionary<string, byte[]> resultDictionary)
         {
             string sysParameter = CommonUtils.EnumToString(SysSettingsParameter.CompressKonfigLongtext);
             // Compression is on only when the setting's value is exactly "1". The setting is read
             // once, before the loop, not once per row.
             bool lz4Enabled = DataRepository.Provider.CreateRepository<ISysSettingsRepository>().GetValueByParameterName(sysParameter) == "1";

             byte[] currentFileData;
             int compressed;
             // Receives the compressor's output for the current entry.
             byte[] decompressedData = null;

             using (TransactionManager trm = DataRepository.Provider.CreateTransaction())
             {
                 trm.BeginTransaction();

                 foreach (KeyValuePair<string, byte[]> fileData in resultDictionary)
                 {
                     // A fresh command is created for each entry, so the three parameters added
                     // below never pile up on a shared command.
                     using (DbCommand updateCommand = trm.Connection.CreateCommand())
                     {
                         updateCommand.CommandTimeout = DataRepository.Provider.DefaultCommandTimeout;
                         updateCommand.CommandText = @"UPDATE dbo.KONFIG_TEXT set FILEDATA=@DATA, COMPRESSED=@COMPRESSED WHERE KONFIG_TEXT_ID=@ID";
                         currentFileData = fileData.Value;
                         // The flag is reset for each entry so that one entry's compression result
                         // never carries over to the next.
                         compressed = 0;
                         if (lz4Enabled)
                         {
                             // If compression reports failure, the raw bytes are stored instead
                             // and COMPRESSED stays 0, so the loader will not try to decompress
                             // them.
                             if (CoreCompressionUtils.LZ4Pickler_Compress(null, currentFileData, out decompressedData))
                             {
                                 currentFileData = decompressedData;
                                 compressed = 1;
                             }
                         }

                         trm.Database.AddInParameter(updateCommand, "@DATA", DbType.Binary, currentFileData);
                         // The key is bound as a string and compared to the KONFIG_TEXT_ID column
                         // by the database.
                         trm.Database.AddInParameter(updateCommand, "@ID", DbType.String, fileData.Key);
                         trm.Database.AddInParameter(updateCommand, "@COMPRESSED", DbType.Int32, compressed);

                         Utility.ExecuteNonQuery(trm, updateCommand);
                     }
                 }
                 trm.Commit();
             }
         }


         /// <summary>
         /// Joins KONFIG_TEXT to KONFIG_BASE and returns the file data of every text whose base row
         /// belongs to the given proposal (KONFIG_BELEG_ID). Keys are formatted so they can be
         /// handed back to SaveAllFileDataFromDictionary. The transaction manager is only used for
         /// its database here; BeginTransaction is never called.
         /// </summary>
         public Dictionary<string, byte[]> LoadAllFileDataInDictionary(Guid internalProposalID)
        {
            Dictionary<string, byte[]> dictionaryResult = new Dictionary<string, byte[]>();
             using (TransactionManager trm = DataRepository.Provider.CreateTransaction())
             {
                  string sqlInstance = @"select dbo.KONFIG_TEXT.KONFIG_TEXT_ID, dbo.KONFIG_TEXT.FILEDATA, dbo.KONFIG_TEXT.COMPRESSED
                  from dbo.KONFIG_TEXT, dbo.KONFIG_BASE WHERE (KONFIG_TEXT.KONFIG_BASE_ID=KONFIG_BASE.KONFIG_BASE_ID)  AND 
                 (KONFIG_BASE.KONFIG_BELEG_ID = @p1)";
                 using (DbCommand cmd = trm.Database.GetSqlStringCommand(sqlInstance))
                 {
                     OneParameterMapper paramMapper = new OneParameterMapper();
                     paramMapper.AssignParameters(cmd, new Object[] { internalProposalID });                     
                     using (NullableDataReader reader = new NullableDataReader(trm.Database.ExecuteReader(cmd)))
                        {
                            while (reader.Read())
                            {
                                byte[] fileData = null;
                                // Formats the Guid in its default hyphenated form, which is the
                                // same key form SaveAllFileDataFromDictionary binds back as @ID.
                                string konfigTextKey = string.Format("{0}", (Guid)reader[0]);
                                fileData = (byte[])reader[1];
                                // A NULL COMPRESSED column counts as 0, so such rows are returned
                                // as stored. The value is never null after this line, so HasValue
                                // is always true below.
                                int? compressed = reader.IsDBNull(2) ? 0 : reader.GetInt32(2);
                                if (compressed.HasValue && compressed.Value == 1)
                                {
                                    byte[] decompressedData = null;
                                    // If decompression reports failure, the stored bytes are
                                    // returned unchanged.
                                    if (CoreCompressionUtils.LZ4Pickler_Decompress(compressed, fileData, out decompressedData))
                                    {
                                        fileData = decompressedData;
                                    } 
                                }
                                // If the same text id shows up more than once, the first row wins
                                // and later ones are skipped.
                                if (!dictionaryResult.ContainsKey(konfigTextKey))
                                {
                                    dictionaryResult.Add(konfigTextKey, fileData);
                                }
                            }
                   }
                }
            }             
            return dictionaryResult;
        }

         /// <summary>
         /// Uses the same component and language filter as the two-argument Load, but with an
         /// explicit column list that leaves out FILEDATA, so the file bytes are not read. Both
         /// outer joins to SYS_BENUTZER supply the modifier and creator user names, mapped by
         /// GetFullMap2.
         /// </summary>
         public ComponentDocuments LazyLoad(Guid componentID, string language)
         {
             IRowMapper<ComponentDocument> componentDocumentMap = ComponentDocumentHelper.GetFullMap2();
             
             // Not in a using block; it is disposed explicitly once the results have been
             // enumerated.
             var trm = DataRepository.Provider.CreateTransaction();
             // Column names are bracketed and qualified with the table name because the joined
             // SYS_BENUTZER aliases are in scope too.
             string where = string.Format("[{2}].[{0}]=@p1 AND ([{2}].[{1}]=@p2 OR [{2}].[{1}]='*')",
                                                            dbFieldNameComponentID,
                                                            dbFieldNameLanguage,
                                                            dbTableName);
             // The filter text here is never empty, so the clause always becomes " Where ...".
             string whereClause = string.IsNullOrEmpty(@where) ? string.Empty : string.Format(" Where {0}", @where);
             string orderClause = string.Empty;
             // Slot {0} is filled with an empty string; in the general select it takes the Top
             // clause.
             string query = string.Format(@"Select {0} [{1}].[KONFIG_TEXT_ID], [{1}].[KONFIG_BASE_ID], [{1}].[SPRACHE], [{1}].[TBSART]
                                            ,[{1}].[BENENNUNG], [{1}].[REC_DATE], [{1}].[CHG_DATE],[{1}].[REC_USER], [{1}].[CHG_USER], [{1}].[COMPRESSED],
                    b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    			Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}", string.Empty, dbTableName, whereClause, orderClause);

             
             TwoParameterMapper paramMapper = new TwoParameterMapper();
             paramMapper.CommandTimeout = DataRepository.Provider.DefaultCommandTimeout;
             var da = trm.Database.CreateSqlStringAccessor(query, paramMapper, componentDocumentMap);
             object[] parameterValues = new object[] { componentID, language};
             ComponentDocuments tmp = new ComponentDocuments();
             // Null values become DBNull.Value so they are sent as SQL NULL.
             foreach (var x in da.Execute((parameterValues).Select(x => x ?? DBNull.Value).ToArray()))
             {
                 // Marks each freshly loaded entity as unchanged before it goes into the
                 // collection.
                 x.AcceptChanges();
                 tmp.Add(x);
             }
             trm.Dispose();
             return tmp;
         }

      

        /// <summary>
        /// Maps "baseId|documentType|language" to KONFIG_TEXT_ID for the proposal's texts in either
        /// of two languages. For example, base g, TBSART 3 and SPRACHE "DE" give the key "g|3|DE".
        /// Because SortedDictionary orders keys as strings, entries of the same base id sit next to
        /// each other. If a key repeats, the first row wins. Passing the same language twice is
        /// fine, since the OR only matches it once.
        /// </summary>
        public SortedDictionary<String,Guid> GetExistingKonfigLongtext(Guid internalProposalID, String firstLanguage, String secondLanguage)
        {
            SortedDictionary<String, Guid> sortKonfigLongtextKeys = new SortedDictionary<String, Guid>();

            using (TransactionManager trm = DataRepository.Provider.CreateTransaction())
            {
                string sqlInstance = @"select dbo.KONFIG_BASE.KONFIG_BASE_ID, dbo.KONFIG_TEXT.KONFIG_TEXT_ID, dbo.KONFIG_TEXT.SPRACHE, dbo.KONFIG_TEXT.TBSART 
                  from dbo.KONFIG_TEXT, dbo.KONFIG_BASE WHERE (KONFIG_TEXT.KONFIG_BASE_ID=KONFIG_BASE.KONFIG_BASE_ID)  AND 
                 (KONFIG_BASE.KONFIG_BELEG_ID = @p1) AND ((SPRACHE = @p2) OR (SPRACHE = @p3))";
                using (DbCommand cmd = trm.Database.GetSqlStringCommand(sqlInstance))
                {
                    ThreeParameterMapper paramMapper = new ThreeParameterMapper();
                    paramMapper.AssignParameters(cmd, new Object[] { internalProposalID, firstLanguage, secondLanguage });
                    using (NullableDataReader reader = new NullableDataReader(trm.Database.ExecuteReader(cmd)))
                    {
                        while (reader.Read())
                        {
                           string konfigTextKey =  string.Format("{0}|{1}|{2}", (Guid)reader[0], (Int32)reader[3], (string)reader[2]);
                           if (!sortKonfigLongtextKeys.ContainsKey(konfigTextKey))
                           {
                               sortKonfigLongtextKeys.Add(konfigTextKey, (Guid)reader[1]);
                           }
                        }
                    }
                }
            }
            return sortKonfigLongtextKeys;
            
        }

        /// <summary>
        /// Returns one entry per KONFIG_BASE_ID belonging to the proposal, with the value
        /// "textId|documentType|language". The query has no ORDER BY, so when a base has several
        /// texts, the one kept is simply the first the database returns.
        /// </summary>
        public SortedDictionary<String, String> GetAnyExistingKonfigLongtext(Guid internalProposalID)
        {
            SortedDictionary<String, String> sortKonfigLongtextKeys = new SortedDictionary<String, String>();

            using (TransactionManager trm = DataRepository.Provider.CreateTransaction())
            {
                string sqlInstance = @"select dbo.KONFIG_BASE.KONFIG_BASE_ID, dbo.KONFIG_TEXT.KONFIG_TEXT_ID, dbo.KONFIG_TEXT.SPRACHE, dbo.KONFIG_TEXT.TBSART 
                  from dbo.KONFIG_TEXT, dbo.KONFIG_BASE WHERE (KONFIG_TEXT.KONFIG_BASE_ID=KONFIG_BASE.KONFIG_BASE_ID)  AND 
                 (KONFIG_BASE.KONFIG_BELEG_ID = @p1)";
                using (DbCommand cmd = trm.Database.GetSqlStringCommand(sqlInstance))
                {
                    cmd.CommandTimeout = DataRepository.Provider.DefaultCommandTimeout;
                    OneParameterMapper paramMapper = new OneParameterMapper();
                    paramMapper.AssignParameters(cmd, new Object[] { internalProposalID });
                    using (NullableDataReader reader = new NullableDataReader(trm.Database.ExecuteReader(cmd)))
                    {
                        while (reader.Read())
                        {
                            String konfigTextKey = string.Empty;
                            string konfigTextBaseKey = string.Format("{0}", (Guid)reader[0]);
                            konfigTextKey = string.Format("{0}|{1}|{2}", (Guid)reader[1], (Int32)reader[3], (string)reader[2]);
                            if (!sortKonfigLongtextKeys.ContainsKey(konfigTextBaseKey))
                            {                                
                                sortKonfigLongtextKeys.Add(konfigTextBaseKey, konfigTextKey);
                            }
                        }
                    }
                }
            }
            return sortKonfigLongtextKeys;
      
        }

        #endregion

        /// <summary>
        /// Handed to DataHelper.Save; it stays null when the parameterless constructor is used.
        /// </summary>
        private ICoreStartupInfo _CoreStartupInfo;
        
        public SqlComponentDocumentsRepository()
        { 
        }
        
        public SqlComponentDocumentsRepository(ICoreStartupInfo coreStartupInfo)
        {
            _CoreStartupInfo = coreStartupInfo;
        }

        /// <summary>
        /// Returns the shared static provider, not anything held by this instance.
        /// </summary>
        public ILeegooBuilderProvider CurrentProvider
        {
            get
            {
                return DataRepository.Provider;
            }
        }

        /// <summary>
        /// Qualifies the key column with the table name. SingleOrDefault returns null when no row
        /// matches and throws if more than one does.
        /// </summary>
        public ComponentDocument LoadByPrimaryKey(Guid primaryKeyValue)
        {
            return SelectComponentDocuments(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey),
                                                            null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue },
                                                            null).SingleOrDefault();
        }


        public ComponentDocuments SelectComponentDocuments(string @where, string orderby, Action<ComponentDocument> doForAll)
        {
            return SelectComponentDocuments(@where, orderby, null, null, doForAll);
        }

        /// <summary>
        /// With isQueryControlFields set, the query also joins the creator and modifier user names.
        /// </summary>
        public ComponentDocument LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
        {
            return SelectComponentDocuments(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey),
                                                            null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue },
                                                            null, isQueryControlFields).SingleOrDefault();
        }

        public ComponentDocuments SelectComponentDocuments(string @where, string orderby, Action<ComponentDocument> doForAll, bool isQueryControlFields)
        {
            return SelectComponentDocuments(@where, orderby, null, null, doForAll, isQueryControlFields);
        }

        /// <summary>
        /// An unlimited builder is turned into the -1 sentinel, which means no Top clause.
        /// </summary>
        public ComponentDocuments SelectComponentDocuments(FilterQueryBuilder fqb, Action<ComponentDocument> doForAll, bool isQueryControlFields)
        {
            long maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return SelectComponentDocuments(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);                                                             
        }

        public ComponentDocuments SelectComponentDocuments(string @where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ComponentDocument> doForAll, bool isQueryControlFields)
        {
            return SelectComponentDocuments(-1, @where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
        }

        public ComponentDocuments SelectComponentDocuments(FilterQueryBuilder fqb, Action<ComponentDocument> doForAll)
        {
            long maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            // Always uses the plain query without the user-name joins.
            return SelectComponentDocuments(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
        }

        public ComponentDocuments SelectComponentDocuments(string @where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ComponentDocument> doForAll)
        {
            return SelectComponentDocuments(-1, @where, orderby, parameterMapper, parameterValues, doForAll, false);
        }

        public ComponentDocuments SelectComponentDocuments(long MaxRowNumber, string @where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ComponentDocument> doForAll, bool isQueryControlFields)
        {
            IRowMapper<ComponentDocument> componentDocumentMap = isQueryControlFields ?
                                                                                          ComponentDocumentHelper.GetFullMap1() :
                                                                                          ComponentDocumentHelper.GetFullMap();

            ComponentDocuments tmpCollection = new ComponentDocuments();

            // Cast to the concrete provider type; any other provider type makes this throw
            // InvalidCastException.
            var _provider = (LeegooBuilderProvider)DataRepository.Provider;
            using (TransactionManager trm = _provider.CreateTransaction())
            {
                
                
                string whereClause = string.IsNullOrEmpty(@where) ? string.Empty : string.Format(" Where {0}", @where);
                string orderClause = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);
                string query = isQueryControlFields
                                 ? string.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    			Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}",
                                                 MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString(),
                                     dbTableName, whereClause, orderClause)
                                 : string.Format("Select {0} * from dbo.{1}{2}{3}",
                                                 MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString(),
                                     dbTableName, whereClause, orderClause);

                using (DbCommand cmd = trm.Database.GetSqlStringCommand(query))
                {
                    cmd.CommandTimeout = _provider.DefaultCommandTimeout;
                    // Without a mapper nothing is bound. When a mapper is given, parameterValues
                    // must not be null, because Select is called on it.
                    if (parameterMapper != null)
                    {
                        parameterMapper.AssignParameters(cmd, (parameterValues).Select(x => x ?? DBNull.Value).ToArray());
                    }
                    using (NullableDataReader reader = new NullableDataReader(trm.Database.ExecuteReader(cmd)))
                    {
                        while (reader.Read())
                        {
                            ComponentDocument ent = componentDocumentMap.MapRow(reader);
                            if (doForAll != null)
                            {
                                // The callback runs before AcceptChanges, so any change it makes
                                // to the entity is accepted along with the loaded values and not
                                // left pending.
                                doForAll(ent);
                            }
                            ent.AcceptChanges();
                            tmpCollection.Add(ent);
                        }
                    }
                }
            }
            return tmpCollection;
        }

        /// <summary>
        /// Wraps the single entity in a list so both public overloads share one transaction path.
        /// </summary>
        public CoreErrorInfo Save(ComponentDocument componentDocument)
        {
            IList<ComponentDocument> componentDocuments = new List<ComponentDocument>();
            componentDocuments.Add(componentDocument);
            return Save(componentDocuments) ;
        }

        /// <summary>
        /// Returns null on success. On any exception it rolls back and returns the error wrapped in
        /// CoreErrorInfo, so callers must check the result instead of catching.
        /// </summary>
        public CoreErrorInfo Save(IList<ComponentDocument> componentDocuments)
        {
            CoreErrorInfo retError = null;
            using (TransactionManager trm = DataRepository.Provider.CreateTransaction())
            {
                trm.BeginTransaction();
                try
                {
                    Save(trm, componentDocuments);
                    trm.Commit();
                }
                catch (Exception exc)
                {
                    trm.Rollback();
                    retError = new CoreErrorInfo(exc);
                }
            }
            return retError;
        }

        /// <summary>
        /// The internal overloads run inside a transaction the caller owns; they neither commit nor
        /// roll back.
        /// </summary>
        internal void Save(TransactionManager trm, ComponentDocument componentDocument)
        {
            IList<ComponentDocument> componentDocuments = new List<ComponentDocument>();
            componentDocuments.Add(componentDocument);
            Save(trm, componentDocuments);
        }

        internal void Save(TransactionManager trm, IList<ComponentDocument> componentDocuments)
        {
            // All persistence work is done by DataHelper.Save. The three callbacks passed here do
            // nothing.
            DataHelper.Save(trm, componentDocuments,
                            (tm, p) =>
                            {
                            },
                            (tm, p) =>
                            {
                            },
                            p =>
                            {
                            },
                            _CoreStartupInfo);
        }



        /// <summary>
        /// Uses the builder's where clause and parameters, but ignores its row limit and ordering.
        /// </summary>
        public int CountComponentDocuments(FilterQueryBuilder fqb)
        {
            return CountComponentDocuments(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
        }

        /// <summary>
        /// No parameters are bound, so the where text must be self-contained.
        /// </summary>
        public int CountComponentDocuments(string @where)
        {
            return CountComponentDocuments(@where, null, null);
        }

        /// <summary>
        /// Wraps the filtered select in a subquery and counts its rows; the inner table is aliased
        /// _main, so a where clause can refer to it. Values are bound only when parameterValues is
        /// not null, and a mapper must then be given. The -1 start value is always replaced by the
        /// scalar result unless execution throws.
        /// </summary>
        public int CountComponentDocuments(string @where, IParameterMapper parameterMapper, object[] parameterValues)
        {
            int retInt = -1;
            var _provider = (LeegooBuilderProvider)DataRepository.Provider;
            using (TransactionManager trm = _provider.CreateTransaction())
            {
                string whereClause = string.IsNullOrEmpty(@where) ? string.Empty : string.Format(" Where {0}", @where);
                string query = string.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, whereClause);

                using (DbCommand cmd = trm.Database.GetSqlStringCommand(query))
                {
                    cmd.CommandTimeout = _provider.DefaultCommandTimeout;
                    if (parameterValues != null)
                    {
                        parameterMapper.AssignParameters(cmd, (parameterValues).Select(x => x ?? DBNull.Value).ToArray());
                    }
                    
                    retInt = (int)trm.Database.ExecuteScalar(cmd);
                    
                }
            }
            return retInt;
        }


        #region Cached Strings
		/// <summary>
		/// Resolved once, when the type is initialised, from ComponentDocument property names
		/// through DataHelper's field mapping.
		/// </summary>
		private static string dbFieldNameComponentID = DataHelper.GetFieldName(typeof(ComponentDocument), "ComponentID");
		private static string dbFieldNameLanguage = DataHelper.GetFieldName(typeof(ComponentDocument), "Language");
		private static string dbFieldNameDocumentType = DataHelper.GetFieldName(typeof(ComponentDocument), "DocumentType");

        /// <summary>
        /// Single() requires exactly one key property; with none or several, the type initialiser
        /// throws and the class cannot be used.
        /// </summary>
        private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(ComponentDocument), DataHelper.KeyPropertiesCache(typeof(ComponentDocument)).Single().Name);
        private static string dbTableName = DataHelper.GetTableName(typeof(ComponentDocument));
        #endregion

    }
}

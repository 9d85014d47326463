/*
 * Reads and writes element document rows in one database table through the shared DataRepository
 * provider. Each read builds a SQL string, binds positional @pN values through a parameter mapper,
 * and turns reader rows into ElementDocumentItem objects. The Load and Select overloads all end in
 * the seven-argument SelectElementDocuments, which can add a TOP limit and joins that fetch user
 * names. File content is read separately: GetFileData and GetUnformattedTextPreserve read the
 * FILEDATA and COMPRESSED columns and unpack LZ4 data when the flag is 1. Save hands item lists to
 * DataHelper.Save inside a transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using static ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreCompressionUtils;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Documents
{
    /// <summary>
    /// Every method gets its connection and transaction manager from the static
    /// DataRepository.Provider, never from a constructor argument.
    /// </summary>
    public class SqlElementDocumentsRepository : IElementDocumentsRepository, IBaseRepository
    {
        /// <summary>
        /// Passed to DataHelper.Save. It stays null when the parameterless constructor is used.
        /// </summary>
        ICoreStartupInfo _CoreStartupInfo;

        /// <summary>
        /// Column names are resolved once, when the type is initialized, from the
        /// ElementDocumentItem mapping metadata. The query strings then use the real column names.
        /// </summary>
        static String dbFieldNameInternalElementID = DataHelper.GetFieldName(typeof(ElementDocumentItem), nameof(ElementDocumentItem.InternalElementID));
              

        static string dbFieldNameLanguage = DataHelper.GetFieldName(typeof(ElementDocumentItem), nameof(ElementDocumentItem.Language));



        static string dbFieldNameDocumentType= DataHelper.GetFieldName(typeof(ElementDocumentItem), nameof(ElementDocumentItem.DocumentType));


        static string dbFieldNameTxtStat = DataHelper.GetFieldName(typeof(ElementDocumentItem), nameof(ElementDocumentItem.TextStatus));


        static string dbFieldNameFileData = DataHelper.GetFieldName(typeof(ElementDocumentItem), nameof(ElementDocumentItem.FileData));


        /// <summary>
        /// Single() requires exactly one key property on ElementDocumentItem. With none, or with
        /// several, the static initializer throws and the class cannot be used.
        /// </summary>
        static String dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(ElementDocumentItem), DataHelper.KeyPropertiesCache(typeof(ElementDocumentItem)).Single().Name);
        static String dbTableName = DataHelper.GetTableName(typeof(ElementDocumentItem));

       

        /// <summary>
        /// Returns only rows that carry file content. Rows whose file data column is NULL are
        /// skipped.
        /// </summary>
        public ElementDocuments LoadAll()
        {
            return this.SelectElementDocuments(String.Format("not({0} is null)", dbFieldNameFileData), null, null, null, null);
        }

        /// <summary>
        /// The language test also accepts rows whose language is '*'. Asking for element E in "DE"
        /// returns the DE rows of E plus the '*' rows of E.
        /// </summary>
        public ElementDocuments Load(Guid elementID, String language)
        {
            return this.SelectElementDocuments(String.Format("{0}=@p1 AND ({1}=@p2 OR {1}='*')", dbFieldNameInternalElementID, dbFieldNameLanguage), null, new TwoParameterMapper(), new object[] { elementID, language }, null);
        }

        public ElementDocuments Load(Guid elementID, String language, int documentType)
        {
            return this.SelectElementDocuments(String.Format("{0}=@p1 AND ({1}=@p2 OR {1}='*') AND {2}=@p3", dbFieldNameInternalElementID, dbFieldNameLanguage, dbFieldNameDocumentType), null, new ThreeParameterMapper(), new object[] { elementID, language, documentType }, null);

        }



        /// <summary>
        /// Builds an explicit column list that leaves out FILEDATA and COMPRESSED, plus the two
        /// user-name joins, so items load without their binary content. GetFileData fetches that
        /// content later by primary key.
        /// </summary>
        public ElementDocuments LazyLoad(Guid elementID, String language)
        {
         

            var ret = new ElementDocuments();

            var map = ElementDocumentItemHelper.GetFullMap2();

            var trm = DataRepository.Provider.CreateTransaction();

            


            // Column names are qualified with the table name because the joined SYS_BENUTZER
            // aliases are in scope too.
            var eqb = string.Format("[{2}].[{0}]=@p1 AND ([{2}].[{1}]=@p2 OR [{2}].[{1}]='*')", dbFieldNameInternalElementID, dbFieldNameLanguage, dbTableName);
            var wc = string.IsNullOrEmpty(eqb) ? string.Empty : string.Format(" Where {0}", eqb);

            string PrimKey = string.Empty;
            
           
            // Both {0} and {3} receive empty strings, so the command has no TOP and no trailing
            // clause.
            var query = String.Format("Select {0} [{1}].[STAMM_TEXT_ID], [{1}].[STAMM_BASE_ID], [{1}].[SPRACHE], [{1}].[TBSART]\r\n" +
                                            "                                            ,[{1}].[BENENNUNG], [{1}].[TXTAUS], [{1}].[TXTSTAT], [{1}].[TXTIDX],[{1}].[DATE_TRANSLATOR]\r\n" +
                                            "                                            ,[{1}].[TRANSLATOR], [{1}].[DATE_CREATOR], [{1}].[CREATOR], [{1}].[REC_DATE], [{1}].[CHG_DATE]\r\n" +
                                            "                                            ,[{1}].[REC_USER], [{1}].[CHG_USER],\r\n" +
                    "                    b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER\r\n    \t\t\t\t" +
                    "Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}", String.Empty, dbTableName, wc, PrimKey);

            
            DataAccessor<ElementDocumentItem> db = trm.Database.CreateSqlStringAccessor(query, new TwoParameterMapper(), map);

            var par = new object[] { elementID, language };

            // Null arguments are replaced by DBNull.Value so the mapper binds SQL NULL instead of
            // a missing value.
            var vs = from x in par select x ?? DBNull.Value;

            
            foreach (var item in db.Execute(vs.ToArray()))
            {
                // Each item's AcceptChanges is called before it is added to the result.
                item.AcceptChanges();
                ret.Add(item);
                
            }

            trm.Dispose();
            return ret;
        }


        /// <summary>
        /// Looks up one row by primary key and returns its file bytes, or null when no row matches.
        /// </summary>
        public byte[] GetFileData(Guid stammTextID)
        {

            var map = ElementDocumentItemHelper.GetFullMap2();

            var trm = DataRepository.Provider.CreateTransaction();




            var eqb = string.Format("{0}=@p1", dbFieldNamePrimaryKey);
            var wc = string.IsNullOrEmpty(eqb) ? string.Empty : string.Format(" Where {0}", eqb);

           

            var query = String.Format("select FILEDATA, COMPRESSED from dbo.{0}{1}", 
                           dbTableName, wc);


            DbCommand cmd = trm.Database.GetSqlStringCommand(query);

            var par = new object[] { stammTextID };

            var vs = from x in par select x ?? DBNull.Value;


            new OneParameterMapper().AssignParameters(cmd, vs.ToArray());

            byte[] fileData = null;

            
           
            using (var dbReader = new NullableDataReader(trm.Database.ExecuteReader(cmd)))
            {


                while (dbReader.Read())
                {
                    // If several rows came back, the last one read would win, because each pass
                    // overwrites fileData.
                    fileData = (byte[])dbReader[0];

                    // A NULL COMPRESSED value is read as 0, which leaves the bytes as stored.
                    int? compressionMethod = (int?)(dbReader.IsDBNull(1) ? 0 : dbReader.GetInt32(1)); 
                
                    

                    if (compressionMethod == 1) 
                    {

                       

                        byte[] fileDataDecompressed = null;

                        // If LZ4Pickler_Decompress reports failure, fileData keeps the raw column
                        // bytes.
                        if (LZ4Pickler_Decompress(compressionMethod, fileData, out fileDataDecompressed))
                        {
                            fileData = fileDataDecompressed;
                        }
                        
                    }



                }

             
            }

            cmd.Dispose();

            trm.Dispose();

            return fileData;
        }



        /// <summary>
        /// Joins text rows to KONFIG_BASE entries of one proposal and keeps only the two requested
        /// languages. Keys have the form "KONFIG_BASE_ID|TBSART|SPRACHE", and each key maps to its
        /// STAMM_TEXT_ID. The dictionary keeps its keys in sorted string order.
        /// </summary>
        public SortedDictionary<string, Guid> GetExistingStammLongtext(Guid internalProposalID, string firstLanguage, string secondLanguage)
        {
            SortedDictionary<string, Guid> returnListMatching = new SortedDictionary<string, Guid>();

            using (var trm = DataRepository.Provider.CreateTransaction())
            {
                


                string query = "select dbo.KONFIG_BASE.KONFIG_BASE_ID, dbo.STAMM_TEXT.STAMM_TEXT_ID, dbo.STAMM_TEXT.SPRACHE, dbo.STAMM_TEXT.TBSART \r\n" +
                                    "                    from dbo.STAMM_TEXT, dbo.KONFIG_BASE WHERE (STAMM_TEXT.STAMM_BASE_ID=KONFIG_BASE.STAMM_BASE_ID)  AND \r\n" +
                                    "                    (KONFIG_BASE.KONFIG_BELEG_ID = @p1) AND ((SPRACHE = @p2) OR (SPRACHE = @p3))";




                using (var cmd = trm.Database.GetSqlStringCommand(query))
                {
                    new ThreeParameterMapper().AssignParameters(cmd, internalProposalID, firstLanguage, secondLanguage);

                    using (var dbReader = new NullableDataReader(trm.Database.ExecuteReader(cmd)))
                    {


                        while (dbReader.Read())
                        {


                            // Example key: a KONFIG_BASE row g whose text has TBSART 3 in language
                            // "EN" gives "g|3|EN".
                            string identifier = string.Format("{0}|{1}|{2}", (Guid)dbReader[0], (int)dbReader[3], (string)dbReader[2]);

                            // When two text rows produce the same key, only the first row read is
                            // kept.
                            if (!returnListMatching.ContainsKey(identifier))
                            {
                                returnListMatching.Add(identifier, (Guid)dbReader[1]);
                            }


                        }
                    }
                }

               
            }

            return returnListMatching;
        }



        /// <summary>
        /// Works in two steps. First it maps each KONFIG_BASE_ID of the proposal to the
        /// REFERENZTEXT of its STAMM_BASE. Then, for each of those entries, it finds the texts of
        /// the STAMM_BASE whose MATNR equals that reference text. Results are keyed like
        /// GetExistingStammLongtext, but under the referring KONFIG_BASE_ID.
        /// </summary>
        public SortedDictionary<string, Guid> GetExistingReferenceLongtext(Guid internalProposalID, string firstLanguage, string secondLanguage)
        {
            SortedDictionary<string, Guid> returnListMatching = new SortedDictionary<string, Guid>();

            using (var trm = DataRepository.Provider.CreateTransaction())
            {

               
                // Holds one reference text per configuration entry, ordered by Guid. It drives the
                // per-entry queries below.
                SortedDictionary<Guid, string> konfigMatnrList = new SortedDictionary<Guid, string>();


                string query = "select konfig_base.KONFIG_BASE_ID, STAMM_BASE.REFERENZTEXT \r\n" +
                    "                    from dbo.KONFIG_BASE, dbo.STAMM_BASE WHERE \r\n" +
                   "                   (not(STAMM_BASE.REFERENZTEXT='') and not(STAMM_BASE.REFERENZTEXT is null)) and \r\n" +
                   "                   (STAMM_BASE.STAMM_BASE_ID=KONFIG_BASE.STAMM_BASE_ID) and (KONFIG_BASE.KONFIG_BELEG_ID = @p1)";

                using (var cmd = trm.Database.GetSqlStringCommand(query))
                {
                    new OneParameterMapper().AssignParameters(cmd, internalProposalID);

                    using (var dbReader = new NullableDataReader(trm.Database.ExecuteReader(cmd)))
                    {


                        while (dbReader.Read())
                        {


                            // A KONFIG_BASE_ID that appears twice keeps its first reference text.
                            if (!konfigMatnrList.ContainsKey(dbReader.GetGuid(0)))
                            {
                                konfigMatnrList.Add(dbReader.GetGuid(0), dbReader.GetNullableString(1));
                            }
                        }
                    }
                }

                // Runs one query per collected entry, all inside the same transaction manager.
                foreach (var kvp in konfigMatnrList)
                {
                    query = "select stamm_text.STAMM_TEXT_ID, dbo.STAMM_TEXT.SPRACHE, dbo.STAMM_TEXT.TBSART \r\n" +
                    "                    from dbo.STAMM_TEXT, dbo.STAMM_BASE WHERE (STAMM_TEXT.STAMM_BASE_ID=STAMM_BASE.STAMM_BASE_ID)  AND \r\n" +
                    "                    (STAMM_BASE.MATNR = @p1) AND ((dbo.STAMM_TEXT.SPRACHE = @p2) OR (dbo.STAMM_TEXT.SPRACHE = @p3))";



                    using (var cmd = trm.Database.GetSqlStringCommand(query))
                    {
                        // The reference text is bound as @p1 and compared with STAMM_BASE.MATNR.
                        new ThreeParameterMapper().AssignParameters(cmd, kvp.Value, firstLanguage, secondLanguage);

                        using (var dbReader = new NullableDataReader(trm.Database.ExecuteReader(cmd)))
                        {


                            while (dbReader.Read())
                            {


                                // The key takes the referring KONFIG_BASE_ID from kvp.Key, not the
                                // ID of the referenced base. The mapped value is the referenced
                                // text's STAMM_TEXT_ID.
                                string identifier = string.Format("{0}|{1}|{2}", kvp.Key, (int)dbReader[2], (string)dbReader[1]);

                                if (!returnListMatching.ContainsKey(identifier))
                                {
                                    returnListMatching.Add(identifier, (Guid)dbReader[0]);
                                }


                            }
                        }
                    }
                }

               
            }

            return returnListMatching;
        }





        /// <summary>
        /// Finds the text of one type and language for the STAMM_BASE whose BGRNR equals catalogId.
        /// Returns its bytes, decompressed when COMPRESSED is 1, or null when nothing matches.
        /// </summary>
        public byte[] GetUnformattedTextPreserve(string catalogId, int textElementType, string textLanguage)
        {

            byte[] returnValue = null;


            using (var trm = DataRepository.Provider.CreateTransaction())
            {



                // The subquery takes TOP 1 without an ORDER BY. When several bases share a BGRNR,
                // the one used is whichever row the server returns first.
                string query = "select FILEDATA, COMPRESSED from dbo.STAMM_TEXT WHERE \r\n" +
                        "STAMM_BASE_ID=(select TOP 1 STAMM_BASE_ID from dbo.STAMM_BASE WHERE (BGRNR = @p1)) AND TBSART = @p2 AND SPRACHE = @p3";


                using (var cmd = trm.Database.GetSqlStringCommand(query))
                {
                    new ThreeParameterMapper().AssignParameters(cmd, catalogId, textElementType, textLanguage);
                    using (var dbReader = new NullableDataReader(trm.Database.ExecuteReader(cmd)))
                    {


                        while (dbReader.Read())
                        {
                            // With several matching text rows, the last one read is returned.
                            returnValue = (byte[])dbReader[0];


                            int? compressionMethod = (int?)(dbReader.IsDBNull(1) ? 0 : dbReader.GetInt32(1));
                            if (compressionMethod == 1)
                            {
                                byte[] fileDataDecompressed = null;

                                // If decompression fails, the stored bytes are returned as they
                                // are.
                                if (LZ4Pickler_Decompress(compressionMethod, returnValue, out fileDataDecompressed))
                                {
                                    returnValue = fileDataDecompressed;
                                }
                            }


                        }
                    }
                }

            }

            return returnValue;
        }



        /// <summary>
        /// Selects rows in either language that have the given document type. groupCharacteristics
        /// and maxRows take no part in the query.
        /// </summary>
        public ElementDocuments LoadElementDocumentForTranslationManager(string sourceLanguage, string targetLanguage, string groupCharacteristics, int documentType, int maxRows) 
        {
            return this.SelectElementDocuments(String.Format("({0}=@p1 OR ({1}=@p2)) AND {2}=@p3", dbFieldNameLanguage, dbFieldNameLanguage, dbFieldNameDocumentType), null, new ThreeParameterMapper(), new object[] { sourceLanguage, targetLanguage, documentType }, null);
        }

        public ElementDocuments LoadElementDocumentForTranslationManager(string sourceLanguage, string targetLanguage, string groupCharacteristics, int documentType, int textStatus, int maxRows)
        {

            // Only when textStatus is 1 is the status filter added. It applies to source-language
            // rows alone, and target-language rows pass whatever their status. Example: source
            // "DE", target "EN", status 1 returns DE rows with status 1 plus all EN rows of that
            // type.
            if(textStatus == 1)
            {
                // The placeholders are numbered in argument order: @p1 source, @p2 target, @p3
                // type, @p4 status.
                return this.SelectElementDocuments(String.Format("(({0}=@p1 AND {3}= @p4) OR ({1}=@p2)) AND {2}=@p3", 
                    dbFieldNameLanguage, dbFieldNameLanguage, 
                    dbFieldNameDocumentType, dbFieldNameTxtStat), null, new FourParameterMapper(), 
                    new object[] { sourceLanguage, targetLanguage, documentType, textStatus }, null);
            }
            else
            {
                return this.SelectElementDocuments(String.Format("(({0}=@p1) OR ({1}=@p2)) AND {2}=@p3",
                    dbFieldNameLanguage, dbFieldNameLanguage,
                    dbFieldNameDocumentType), null, new ThreeParameterMapper(),
                    new object[] { sourceLanguage, targetLanguage, documentType }, null);
            }

           
        }

        #region "Constructors"

        public SqlElementDocumentsRepository()
        {
        }

        public SqlElementDocumentsRepository(ICoreStartupInfo coreStartupInfo)
        {
            this._CoreStartupInfo = coreStartupInfo;
        }

        #endregion

        #region IBaseRepository Members

        /// <summary>
        /// Exposes the same static provider that every query in this class uses.
        /// </summary>
        public ILeegooBuilderProvider CurrentProvider
        {
            get
            {
                return DataRepository.Provider;
            }
        }



        /// <summary>
        /// The key column is qualified with the table name. SingleOrDefault returns null when no
        /// row matches and throws when more than one does.
        /// </summary>
        public ElementDocumentItem LoadByPrimaryKey(Guid primaryKeyValue)
        {
            return this.SelectElementDocuments(String.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null).SingleOrDefault();
        }

        public ElementDocuments SelectElementDocuments(string where, string orderby, Action<ElementDocumentItem> doForAll)
        {
            return this.SelectElementDocuments(where, orderby, null, null, doForAll);
        }

        #endregion

        #region IBaseRepository Members

        #region PrimaryKey
        /// <summary>
        /// With isQueryControlFields true, the query joins SYS_BENUTZER twice. That is why the key
        /// column must carry the table name.
        /// </summary>
        public ElementDocumentItem LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
        {
            return this.SelectElementDocuments(String.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null, isQueryControlFields).SingleOrDefault();
        }

        public ElementDocuments SelectElementDocuments(string where, string orderby, Action<ElementDocumentItem> doForAll, bool isQueryControlFields)
        {
            return this.SelectElementDocuments(where, orderby, null, null, doForAll, isQueryControlFields);
        }
        #endregion


        /// <summary>
        /// When the builder marks the row count as unlimited, -1 is passed, and the query then gets
        /// no TOP clause.
        /// </summary>
        public ElementDocuments SelectElementDocuments(FilterQueryBuilder fqb, Action<ElementDocumentItem> doForAll, bool isQueryControlFields)
        {
            long maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return this.SelectElementDocuments(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
        }

        public ElementDocuments SelectElementDocuments(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ElementDocumentItem> doForAll, bool isQueryControlFields)
        {
            return this.SelectElementDocuments(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
        }

        public ElementDocuments SelectElementDocuments(FilterQueryBuilder fqb, Action<ElementDocumentItem> doForAll)
        {
            long maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return this.SelectElementDocuments(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
        }

        public ElementDocuments SelectElementDocuments(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ElementDocumentItem> doForAll)
        {
            return this.SelectElementDocuments(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
        }

        public ElementDocuments SelectElementDocuments(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ElementDocumentItem> doForAll, bool isQueryControlFields)
        {
            // The two maps differ in the columns they expect. GetFullMap1 goes with the query that
            // also returns ModifierName and CreatorName.
            var map = isQueryControlFields ? ElementDocumentItemHelper.GetFullMap1()
                                           : ElementDocumentItemHelper.GetFullMap();
            var ret = new ElementDocuments();

            var sdp = DataRepository.Provider;

            using (var trm = sdp.CreateTransaction())
            {
                var wc = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
                var obc = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);


                // The control-field form adds the user names of CHG_USER and REC_USER through left
                // joins, so rows without a matching user still come back, with NULL names.
                var query2 = isQueryControlFields ? string.Format("Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER\r\n    \t\t   \t\tLeft Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}", MaxRowNumber == -1 ? string.Empty : "Top "+ MaxRowNumber.ToString(), dbTableName, wc, obc) :
                                                         string.Format("Select {0} * from dbo.{1}{2}{3}", MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, wc, obc);

                using (var sc = trm.Database.GetSqlStringCommand(query2))
                {
                    sc.CommandTimeout = sdp.DefaultCommandTimeout;
                    // Without a mapper, parameterValues are not read, and any @pN in the where
                    // text stays unbound.
                    if (parameterMapper != null)
                    {
                        var par = from x in parameterValues select x ?? DBNull.Value;

                        parameterMapper.AssignParameters(sc, par.ToArray());
                    }
                    using (var dbReader = new NullableDataReader(trm.Database.ExecuteReader(sc)))
                    {


                        while (dbReader.Read())
                        {
                            // doForAll sees each mapped item before AcceptChanges is called on it
                            // and before it joins the result.
                            var coll = (ElementDocumentItem)map.MapRow(dbReader);

                            if (doForAll != null)
                                doForAll(coll);

                            coll.AcceptChanges();
                            ret.Add(coll);
                        }
                    }
                }
            }

            return ret;
        }
        #endregion

        #region Save
        /// <summary>
        /// Wraps the single item in a list so it takes the same transactional path as a batch.
        /// </summary>
        public CoreErrorInfo Save(ElementDocumentItem elementDocumentItem)
        {
            var coll = new List<ElementDocumentItem>();
            coll.Add(elementDocumentItem);

            return Save(coll);
        }

        /// <summary>
        /// Returns null on success. On any exception, the transaction is rolled back and the
        /// exception comes back wrapped in a CoreErrorInfo instead of being thrown.
        /// </summary>
        public CoreErrorInfo Save(IList<ElementDocumentItem> elementDocuments)
        {
            CoreErrorInfo ret = null;
            using (TransactionManager trm = DataRepository.Provider.CreateTransaction())
            {

                // The transaction must begin before the internal Save runs, so all items are
                // committed or rolled back together.
                trm.BeginTransaction();
                try
                {
                    Save(trm, elementDocuments);
                    trm.Commit();
                    
                }
                catch (Exception ex)
                {
                    trm.Rollback();
                    ret = new CoreErrorInfo(ex);
                    
                }
            }
            return ret;

        }

        /// <summary>
        /// Internal overloads use the caller's transaction manager and do not commit. Committing is
        /// left to the caller.
        /// </summary>
        internal void Save(TransactionManager trm, ElementDocumentItem elementDocumentItem)
        {
            var coll = new List<ElementDocumentItem>();
            coll.Add(elementDocumentItem);

            Save(trm, coll);
        }

        internal void Save(TransactionManager trm, IList<ElementDocumentItem> elementDocuments)
        {
            // The three callbacks passed to DataHelper.Save are empty, so only DataHelper's own
            // save logic runs for these items.
            DataHelper.Save(trm, elementDocuments, (tm, p) =>
            {
                return;

            }, (tm, p) =>
            {
                return;

            }, p => { return; }, _CoreStartupInfo);



        }


        #endregion

        #region Count
       
        public int CountElementDocuments(FilterQueryBuilder fqb)
        {
            return this.CountElementDocuments(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
        }

        public int CountElementDocuments(string where)
        {
            return this.CountElementDocuments(where, null, null);
        }

        /// <summary>
        /// The inner select aliases the table as _main, so a where clause can qualify columns as
        /// _main.&lt;column&gt;.
        /// </summary>
        public int CountElementDocuments(string where, IParameterMapper parameterMapper, object[] parameterValues)
        {
            int ret = -1;
            LeegooBuilderProvider sdp = DataRepository.Provider;
            using (var trm = sdp.CreateTransaction())
            {
                var wc = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
                var query = string.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, wc);

                using (DbCommand sc = trm.Database.GetSqlStringCommand(query))
                {
                    sc.CommandTimeout = sdp.DefaultCommandTimeout;

                    // Parameters are bound whenever values are given, through parameterMapper.
                    if (parameterValues != null)
                    {
                        var par = from x in parameterValues select x ?? DBNull.Value;
                        parameterMapper.AssignParameters(sc, par.ToArray());
                    }

                    // The scalar result of count(0) is cast straight to int and becomes the return
                    // value.
                    ret = (int)trm.Database.ExecuteScalar(sc);
                }







            }

            return ret;
        }
        #endregion
    }
}

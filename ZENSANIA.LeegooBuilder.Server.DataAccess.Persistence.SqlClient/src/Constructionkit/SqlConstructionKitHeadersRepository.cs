/*
 * Reads, copies, saves and deletes construction kit headers, and builds the full construction kit
 * tree for one header, all through SQL text run against the provider's current SqlDatabase. Header
 * queries end up in the longest SelectConstructionKitHeaders overload, which builds a SELECT from
 * a where clause, an order clause and an optional row limit, then maps each row into a
 * ConstructionKitHeader. LoadConstructionKit makes several batched round trips that fill private
 * Hashtable caches keyed by row IDs, and then builds the tree from STAMM_BAUKASTEN rows. Each tree
 * item goes through DoForAll, which reads those caches, so the caches must be filled before the
 * tree is built; they are cleared afterwards. The public write methods run inside a transaction
 * and return failures as CoreErrorInfo. Copy and the option-based Save stamp the rows they touch
 * with the user ID captured when the repository is constructed.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.GenericDataPaging;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Elements;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;



namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Constructionkit
{
    /// <summary>
    ///		Repository for ConstructionKitHeader table.
    ///		Supports both property (camel-case) and original database column names (e.g. for results of special select clauses)
    ///		in rowfilters and sorting information (only one of these, you can not mix).
    ///		Queries (methods select..By... and methods starting with get) are not using an active transaction
    ///		of CreateTransaction of class TransactionManager returned from DataRepository.Provider.CreateTransaction, but creating a
    ///     temporary transaction.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class SqlConstructionKitHeadersRepository : IConstructionKitHeadersRepository
    {
        #region "TableSchema"

        /// <summary>
        /// Column name mapped to the Name property. IsNameExists uses it in its case-insensitive
        /// duplicate check.
        /// </summary>
        static string dbFieldNameName = DataHelper.GetFieldName(typeof(ConstructionKitHeader), nameof(ConstructionKitHeader.Name));


        /// <summary>
        /// Primary key column, resolved from the key properties of ConstructionKitHeader. Single()
        /// throws during type initialization unless exactly one key property exists.
        /// </summary>
        static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(ConstructionKitHeader), DataHelper.KeyPropertiesCache(typeof(ConstructionKitHeader)).Single().Name);
        /// <summary>
        /// Table name that every generic SELECT and COUNT statement below inserts after "dbo.".
        /// </summary>
        static string dbTableName = DataHelper.GetTableName(typeof(ConstructionKitHeader));
        #endregion

        #region "Declarations"
        object rec_chg_user = null;
        /// <summary>
        /// Timeout set from the provider default in OnCreated. GetHeadersWithFilter,
        /// LoadConstructionKit, Copy and Save use this field; the Select and Count methods read the
        /// provider default directly instead.
        /// </summary>
        int CommandTimeout;
        #endregion
        #region Load Menthods
        /// <summary>
        /// Loads every header with no where clause, no ordering and no callback. The chained
        /// overloads pass -1, so no TOP limit is applied.
        /// </summary>
        public ConstructionKitHeaders Load()
        {
            ConstructionKitHeaders kitHeaders = this.SelectConstructionKitHeaders(null, null, null);

            return kitHeaders;
        }
        /// <summary>
        /// Returns null at once when no ID is given. Otherwise it selects the header by key and
        /// attaches its full kit in the requested language. A null language falls back to the login
        /// language inside LoadConstructionKit.
        /// </summary>
        public ConstructionKitHeader Load(Guid? masterStructureID, string language)
        {
            if (!masterStructureID.HasValue)
                return null;
            // This where clause uses the bare key column, while LoadByPrimaryKey prefixes it with
            // the table name. SingleOrDefault returns null when no row matches.
            var item = this.SelectConstructionKitHeaders(dbFieldNamePrimaryKey + "=@p1", null,
                new PrimaryKeyParameterMapper(), new object[] { masterStructureID }, null).SingleOrDefault();
            // The kit is loaded only when the header was found, so a missing header costs a single
            // query.
            if (item != null)
                item.ConstructionKit = LoadConstructionKit(item.MasterStructureID, item, language);
            return item;
        }
        /// <summary>
        /// Wraps the language in a FilterConstructionKitHeader and leaves its other fields at their
        /// defaults. The grid query then returns every header matched by that filter.
        /// </summary>
        public ConstructionKitHeaders Load(string language)
        {
            FilterConstructionKitHeader fltr = new FilterConstructionKitHeader();
            fltr.Language = language;

            ConstructionKitHeaders kitHeaders = GetHeadersWithFilter(fltr);

            return kitHeaders;
        }
        /// <summary>
        /// Returns ConstructionKitHeaders with Filter. Query for Grid
        /// </summary>
        /// <param name="filter">-</param>
        /// <returns>the existing ConstructionKitHeaders</returns>
        public ConstructionKitHeaders GetHeadersWithFilter(FilterQuery filter)
        {
            // The filter must derive from FilterConstructionKitHeaderBase. The as-cast gives null
            // for any other filter type, and reading Language from null throws
            // NullReferenceException.
            string language = (filter as FilterConstructionKitHeaderBase).Language;

            // The builder turns the filter into a where clause, a parameter mapper with its
            // values, and an order clause. All four are used in the statement below.
            FilterQueryBuilder fqb = new FilterQueryBuilder(filter);
            string whereClause = fqb.WhereClause;
            IParameterMapper map = fqb.ParamsMapper;
            object[] values = fqb.ParamsValue;
            // The SQL below appends this value after ORDER BY with no emptiness check, so the
            // builder has to produce a non-empty ordering.
            string orderby = fqb.OrderBy;

            SqlDatabase db = (SqlDatabase)DataRepository.Provider.CurrentDatabase;
            ConstructionKitHeaders ckList = new ConstructionKitHeaders();

            // Every join is a LEFT OUTER JOIN, so a header without a root row, root element, text
            // in this language, configurator or user still comes back with NULLs in those columns.
            // The root row is the STAMM_BAUKASTEN row of this header whose PAREN IS NULL.
            // SYS_BENUTZER is joined twice, once through REC_USER and once through CHG_USER, to
            // get the two user names.
            using (DbCommand cmd = db.GetSqlStringCommand(@"SELECT _main.*, STAMM_BASE.MATNR AS RootElementID, STAMM_DICTIONARY.OBJTEXT AS RootDescription, vkp.KFBENENN as ConfiguratorName, v.VERSION as ConfiguratorVersion,
  rec.USERNAME AS CreatorName, chg.USERNAME AS ModifierName, STAMM_BASE.STAMM_PRODGRP_ID AS RootProductGroupID FROM STAMM_BAUKASTENKP as _main  LEFT OUTER JOIN
  STAMM_BAUKASTEN ON STAMM_BAUKASTEN.STAMM_BAUKASTENKP_ID = _main.STAMM_BAUKASTENKP_ID AND STAMM_BAUKASTEN.PAREN IS NULL
  LEFT OUTER JOIN  STAMM_BASE ON STAMM_BASE.STAMM_BASE_ID= STAMM_BAUKASTEN.STAMM_BASE_ID
  LEFT OUTER JOIN STAMM_DICTIONARY ON STAMM_DICTIONARY.STAMM_BASE_ID=STAMM_BASE.STAMM_BASE_ID AND STAMM_DICTIONARY.SPRACHE = @SPRACHE
  LEFT OUTER JOIN FO_CONFIGURATOR as v ON v.FO_CONFIGURATOR_ID=STAMM_BASE.FO_CONFIGURATOR_ID --26.01.2021
  LEFT OUTER JOIN FO_CONFIGURATORKP vkp ON vkp.FO_CONFIGURATORKP_ID=v.FO_CONFIGURATORKP_ID   --26.01.2021
  LEFT OUTER JOIN SYS_BENUTZER as rec ON _main.REC_USER=rec.SYS_BENUTZER_ID
  LEFT OUTER JOIN SYS_BENUTZER as chg ON _main.CHG_USER=chg.SYS_BENUTZER_ID 
  " + (string.IsNullOrEmpty(whereClause) ? "" : "WHERE " + whereClause) + " ORDER BY " + orderby))
            {
                // @SPRACHE is bound here, separately from the builder's parameters, because the
                // dictionary join refers to it whether or not there is a where clause.
                db.AddInParameter(cmd, "@SPRACHE", DbType.String, language);
                map.AssignParameters(cmd, values);
                // Uses the instance timeout rather than the provider default that the Select
                // methods use.
                cmd.CommandTimeout = CommandTimeout;
                using (IDataReader rdr0 = db.ExecuteReader(cmd))
                {
                    // The nullable wrapper is disposed before the raw reader, because the using
                    // blocks are nested.
                    using (NullableDataReader rdr = new NullableDataReader(rdr0))
                    {
                        while (rdr.Read())
                        {
                            ConstructionKitHeader ck = new ConstructionKitHeader();
                            // The row holds the header's own columns plus the aliased joined
                            // columns: root element, description, configurator, creator and
                            // modifier names, and root product group.
                            ConstructionKitHeaderHelper.FullMap2(ck, rdr);
                            // Marks the freshly read header as unchanged, so a later Save sees
                            // state Added or Modified only after the caller actually edits it.
                            ck.AcceptChanges();
                            ckList.Add(ck);
                        }
                    }
                } // close using IDataReader or NullableDataReader
            }
            return ckList;
        }
       
     
        /// <summary>
        /// Replaces the header's kit with one loaded in the login language, because no language is
        /// passed down.
        /// </summary>
        public void  LoadConstructionKit(ConstructionKitHeader kitHeader)
        {
            kitHeader.ConstructionKit = this.LoadConstructionKit(kitHeader.MasterStructureID, kitHeader);
        }
        #endregion

        /// <summary>
        /// Reports whether another header already uses this name. Upper() on both sides makes the
        /// comparison ignore case, and the key condition keeps the header being edited from
        /// matching itself. Example: a stored "KIT A" with key K1, checked with name "Kit a" and
        /// exclude key K2, gives count 1, so the result is true.
        /// </summary>
        public bool IsNameExists(string name, Guid primaryKeyExclude)
        {
            // TwoParameterMapper binds the array in order: name to @p1 and the excluded key to
            // @p2.
            int count = this.CountConstructionKitHeaders(string.Format("Upper({0})=Upper(@p1) and {1} <> @p2", dbFieldNameName, dbFieldNamePrimaryKey),
                new TwoParameterMapper(), new object[] { name, primaryKeyExclude });

            return (count > 0);
        }

        #region delete, save
        /// <summary>
        /// Deletes a header unless a fo_configuratorkp row still references it. Before the delete,
        /// every STAMM_BASE row pointing at the header is detached. Returns null on success; any
        /// failure, including that refusal, comes back as CoreErrorInfo.
        /// </summary>
        public CoreErrorInfo DeleteByPrimaryKey(Guid primaryKeyValue)
        {
            CoreErrorInfo errorInfo = null;
            try
            {
                SqlDatabase db = (SqlDatabase)DataRepository.Provider.CurrentDatabase;
                using (DbCommand cmd = db.GetSqlStringCommand(@"
select count(*) from fo_configuratorkp where STAMM_BAUKASTENKP_ID = @STAMM_BAUKASTENKP_ID
"))
                {
                    db.AddInParameter(cmd, "@STAMM_BAUKASTENKP_ID", DbType.Guid, primaryKeyValue);
                    // The count check runs first, so the refusal exception leaves the data
                    // untouched and is caught below.
                    if ((int)db.ExecuteScalar(cmd) > 0)
                        throw CanNotDeleteBecauseExistsConfigurator.Create();

                    // A dedicated connection is opened here to carry the delete transaction,
                    // instead of a TransactionManager.
                    var con = db.CreateConnection();
                    con.Open();

                    // The same command and its bound @STAMM_BAUKASTENKP_ID are reused. The UPDATE
                    // runs before the DELETE, so no STAMM_BASE row keeps pointing at the removed
                    // header; those rows also get TYPFLAG '0'.
                    cmd.CommandText = @"
BEGIN
 UPDATE STAMM_BASE SET STAMM_BAUKASTENKP_ID = NULL, TYPFLAG='0'  WHERE STAMM_BAUKASTENKP_ID = @STAMM_BAUKASTENKP_ID;
 DELETE FROM STAMM_BAUKASTENKP WHERE STAMM_BAUKASTENKP_ID = @STAMM_BAUKASTENKP_ID;
END
";
                    global::System.Data.Common.DbTransaction dbTransaction = con.BeginTransaction();
                    try
                    {
                        // Both statements run as one batch on the transaction, so either both take
                        // effect or, after a rollback, neither does.
                        db.ExecuteNonQuery(cmd, dbTransaction);
                        dbTransaction.Commit();
                    }
                    catch (Exception)
                    {
                        // The rollback undoes the partial batch, and the rethrown exception is
                        // turned into CoreErrorInfo by the outer catch.
                        dbTransaction.Rollback();
                        throw;
                    }
                    finally
                    {
                        // The transaction and connection are released on both success and failure.
                        dbTransaction.Dispose();
                        con.Close();
                        con.Dispose();
                    }
                }
            }
            catch (global::System.Exception ex)
            {
                errorInfo = new CoreErrorInfo(ex);
            }

            return errorInfo;
        }




        /// <summary>
        /// Builds an unsaved header whose key comes from ICoreUtilsRepository and whose record
        /// control fields come from the startup info. Nothing is written to the database until Save
        /// is called.
        /// </summary>
        public ConstructionKitHeader NewConstructionKitHeader()
        {
            ConstructionKitHeader constructionKitHeader = new ConstructionKitHeader();

            constructionKitHeader.MasterStructureID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid();
            _CoreStartupInfo.AssignRecControlFields(constructionKitHeader);

            return constructionKitHeader;
        }

        #endregion
        #region extract entire kit
        /// <summary>
        /// Load construction kit (production)
        /// </summary>
        private ConstructionKit LoadConstructionKit(Guid masterStructureID, ConstructionKitHeader kitHeader, string language = null)
        {
            // Builds the kit in five steps: dictionary texts, then a four-result batch for element
            // data, then a two-result batch for kit custom data, then the STAMM_BAUKASTEN rows,
            // then the tree. Each step fills Hashtable fields that the later steps and DoForAll
            // read, so the steps must keep this order.
            if (language == null)
                language = this._CoreStartupInfo.LoginLanguage;

            SqlDatabase db = (SqlDatabase)DataRepository.Provider.CurrentDatabase;

            //Load ElementDictionary
            h_tableElementsDic = new Hashtable();
            // Reads the dictionary rows, in one language, of every STAMM_BASE row referenced by
            // this kit's STAMM_BAUKASTEN rows.
            using (DbCommand cmdx = db.GetSqlStringCommand(@"Select * from dbo.STAMM_DICTIONARY
                                        Where STAMM_BASE_ID in (SELECT STAMM_BASE_ID FROM STAMM_BAUKASTEN sb where STAMM_BAUKASTENKP_ID=@STAMM_BAUKASTENKP_ID) AND SPRACHE=@SPRACHE"))
            {
                db.AddInParameter(cmdx, "@STAMM_BAUKASTENKP_ID", DbType.Guid, masterStructureID);
                db.AddInParameter(cmdx, "@SPRACHE", DbType.String, language);

                cmdx.CommandTimeout = this.CommandTimeout;
                using (IDataReader rdr0 = db.ExecuteReader(cmdx))
                {
                    using (NullableDataReader rdr = new NullableDataReader(rdr0))
                    {
                        while (rdr.Read())
                        {
                            // The Hashtable indexer returns null for a missing key, so the first
                            // row of a STAMM_BASE_ID creates its list. Example: three text rows
                            // for one element end up as one list holding three entries.
                            var dictionary = h_tableElementsDic[rdr["STAMM_BASE_ID"]] as List<ElementDictionaryEntry>;
                            if (dictionary == null)
                            {
                                dictionary = new List<ElementDictionaryEntry>();
                                h_tableElementsDic.Add(rdr["STAMM_BASE_ID"], dictionary);
                            }

                            var dictionaryEntry = new ElementDictionaryEntry();
                            ElementDictionaryEntryHelper.FullMap(dictionaryEntry, rdr);
                            // Loaded entries are marked unchanged before they are attached to
                            // elements in DoForAll.
                            dictionaryEntry.AcceptChanges();
                            dictionary.Add(dictionaryEntry);
                        }
                    }
                } // close using IDataReader or NullableDataReader
            }


            //Load Elements
            h_tableConfElementsDic = new Hashtable();
            // These two caches are reset before the four-result batch. The value and element
            // caches are created inside it.
            h_tableElementCustDef = new Hashtable();
            // The four SELECTs must stay in this order, because the reader walks them with
            // NextResult: configurator name and version, element custom definitions, element
            // custom values, then elements with the kit name and type joined in.
            using (DbCommand cmd = db.GetSqlStringCommand($@"
                            -- Load Element Configurator Data 17.01.2020
                select s.STAMM_BASE_ID, k.KFBENENN as Name, v.VERSION as Version
                    FROM dbo.FO_CONFIGURATORKP k, dbo.FO_CONFIGURATOR v, dbo.STAMM_BASE s 
                    WHERE S.STAMM_BASE_ID in (SELECT STAMM_BASE_ID FROM STAMM_BAUKASTEN sb where STAMM_BAUKASTENKP_ID=@STAMM_BAUKASTENKP_ID)
	                    AND s.FO_CONFIGURATOR_ID is not null and s.FO_CONFIGURATOR_ID=v.FO_CONFIGURATOR_ID
	                    AND k.FO_CONFIGURATORKP_ID=v.FO_CONFIGURATORKP_ID

                            -- Load Table Element Custom Definition Item
                            Select * From STAMM_BASE_CUSTOMDEFINITION cd
                                Where cd.STAMM_BASE_CUSTOMDEFINITION_ID In (Select cv.STAMM_BASE_CUSTOMDEFINITION_ID 
                                    From STAMM_BASE_CUSTOMVALUE cv Where cv.STAMM_BASE_ID in (SELECT STAMM_BASE_ID FROM STAMM_BAUKASTEN sb where STAMM_BAUKASTENKP_ID=@STAMM_BAUKASTENKP_ID))

                            -- Load Element Custom Definition Values
                            Select * From STAMM_BASE_CUSTOMVALUE cv Where cv.STAMM_BASE_ID in 
                                (SELECT STAMM_BASE_ID FROM STAMM_BAUKASTEN sb where STAMM_BAUKASTENKP_ID=@STAMM_BAUKASTENKP_ID)

                            -- Load Elements
                            -- 17.01.2020 
                            --Select * from dbo.STAMM_BASE
                              --          Where STAMM_BASE_ID in (SELECT STAMM_BASE_ID FROM STAMM_BAUKASTEN sb where STAMM_BAUKASTENKP_ID=@STAMM_BAUKASTENKP_ID)
                            Select *, bk.NAME as ConstructionKitName, bk.TYP as TypeOfMasterStructure from dbo.STAMM_BASE _main
                              left outer join STAMM_BAUKASTENKP bk on bk.STAMM_BAUKASTENKP_ID=_main.STAMM_BAUKASTENKP_ID
                            Where _main.STAMM_BASE_ID in (SELECT STAMM_BASE_ID FROM STAMM_BAUKASTEN sb where sb.STAMM_BAUKASTENKP_ID=@STAMM_BAUKASTENKP_ID)"))
            {
                db.AddInParameter(cmd, "@STAMM_BAUKASTENKP_ID", DbType.Guid, masterStructureID);
                cmd.CommandTimeout = this.CommandTimeout;
                using (IDataReader rdr0 = db.ExecuteReader(cmd))
                {
                    using (NullableDataReader rdr = new NullableDataReader(rdr0))
                    {
                        while (rdr.Read())
                        {
                            // First result: configurator name and version per element. Either
                            // value may be null.
                            Tuple<string, string> confItem = new Tuple<string, string>(rdr.GetNullableString("Name"), rdr.GetNullableString("Version"));

                            // Hashtable.Add throws on a duplicate key, so each STAMM_BASE_ID must
                            // appear at most once in this result.
                            this.h_tableConfElementsDic.Add(rdr["STAMM_BASE_ID"], confItem);
                 
                        }

                        // Load ElementCustomDefinitions
                        if (rdr.NextResult())
                        {
                            while (rdr.Read())
                            {
                                // A definition is stored once per ID; later rows with the same ID
                                // are skipped.
                                var e = h_tableElementCustDef[rdr["STAMM_BASE_CUSTOMDEFINITION_ID"]] as ElementCustomDefinitionItem;

                                if (e == null)
                                {
                                    e = new ElementCustomDefinitionItem();
                                    ElementCustomDefinitionItemHelper.FullMap(e, rdr);
                                    e.AcceptChanges();
                                    h_tableElementCustDef.Add(rdr["STAMM_BASE_CUSTOMDEFINITION_ID"], e);
                                }
                            }
                        }

                        // Load ElementCustomDefinitionValues
                        if (rdr.NextResult())
                        {
                            // Values are grouped into one collection per STAMM_BASE_ID.
                            h_tableElementCustDefVals = new Hashtable();

                            while (rdr.Read())
                            {
                                ElementCustomDefinitionValues ecv = h_tableElementCustDefVals[rdr["STAMM_BASE_ID"]] as ElementCustomDefinitionValues;
                                if (ecv == null)
                                {
                                    ecv = new ElementCustomDefinitionValues();
                                    h_tableElementCustDefVals.Add(rdr["STAMM_BASE_ID"], ecv);
                                }

                                var e = new ElementCustomDefinitionValueItem();
                                ElementCustomDefinitionValueItemHelper.FullMap(e, rdr);
                                // The definition has to be in the cache already. The second result
                                // selects exactly the definitions used by these values, so each
                                // lookup finds one.
                                e.ElementCustomDefinitionItem = h_tableElementCustDef[e.ElementCustomDefinitionID] as ElementCustomDefinitionItem;
                                // The definition's back-reference is overwritten by each element
                                // that uses it. Example: if definition D is used by elements A and
                                // then B, D ends up pointing at B's collection.
                                e.ElementCustomDefinitionItem.ElementCustomDefinitionValues = ecv;
                                e.AcceptChanges();
                                ecv.Add(e);
                            }
                        }

                        // Load Elements
                        if (rdr.NextResult())
                        {
                            // Element lists are keyed by STAMM_BASE_ID, the same key as the value
                            // cache.
                            h_tableElements = new Hashtable();

                            // The row mapper is built once and reused for every row.
                            var mapper = ElementHelper.GetFullMap2();

                            while (rdr.Read())
                            {
                                var it = h_tableElements[rdr["STAMM_BASE_ID"]] as List<Element>;
                                ElementCustomDefinitionValues ecvs = null;
                                // Custom values are looked up only when an ID's list is first
                                // created. Any later row with the same ID gets an empty value
                                // collection.
                                if (it == null)
                                {
                                    it = new List<Element>();
                                    this.h_tableElements.Add(rdr["STAMM_BASE_ID"], it);
                                    ecvs = this.h_tableElementCustDefVals[rdr["STAMM_BASE_ID"]] as ElementCustomDefinitionValues;

                                }

                                Element e = mapper.MapRow(rdr);
                                // Each element gets its own collection, but the items added to it
                                // are the objects held in the value cache.
                                e.ElementCustomDefinitionValues = new ElementCustomDefinitionValues();
                                if (ecvs != null)
                                {
                                    foreach (ElementCustomDefinitionValueItem item in ecvs)
                                    {
                                        e.ElementCustomDefinitionValues.Add(item);
                                    }

                                }
                                // Configurator data is looked up by the element's
                                // InternalElementID in the table keyed by STAMM_BASE_ID. Without a
                                // match, the element keeps its mapped values.
                                var x = this.h_tableConfElementsDic[e.InternalElementID] as Tuple<string, string>;

                                if (x != null)
                                {
                                    e.ConfiguratorName = x.Item1;
                                    e.ConfiguratorVersion = x.Item2;
                                }

                                e.AcceptChanges();
                                it.Add(e);
                            }
                        }

                    }
                } // close using IDataReader or NullableDataReader
            }

            //Load customDefinition
            h_tableCustomDef = new Hashtable();
            // Two results in order: kit custom definitions, then kit custom values for this
            // header's STAMM_BAUKASTEN rows.
            using (DbCommand cmdz = db.GetSqlStringCommand($@"                            
                            -- Load ConstructionKit Custom Definition
                            Select * From STAMM_BAUKASTEN_CUSTOMDEFINITION cd
                                    Where cd.STAMM_BAUKASTEN_CUSTOMDEFINITION_ID In (Select cv.STAMM_BAUKASTEN_CUSTOMDEFINITION_ID 
                                        From STAMM_BAUKASTEN_CUSTOMVALUE cv Where cv.STAMM_BAUKASTEN_ID in (SELECT STAMM_BAUKASTEN_ID FROM dbo.STAMM_BAUKASTEN
                                            Where STAMM_BAUKASTENKP_ID=@STAMM_BAUKASTENKP_ID))

                            -- Load ConstructionKit Custom Definition Values
                            Select * from dbo.STAMM_BAUKASTEN_CUSTOMVALUE
                                    Where STAMM_BAUKASTEN_ID in (SELECT STAMM_BAUKASTEN_ID FROM STAMM_BAUKASTEN sb where sb.STAMM_BAUKASTENKP_ID=@STAMM_BAUKASTENKP_ID)"))
            {
                db.AddInParameter(cmdz, "@STAMM_BAUKASTENKP_ID", DbType.Guid, masterStructureID);
                cmdz.CommandTimeout = this.CommandTimeout;
                using (IDataReader rdr0 = db.ExecuteReader(cmdz))
                {
                    using (NullableDataReader rdr = new NullableDataReader(rdr0))
                    {
                        while (rdr.Read())
                        {
                            // The same deduplication as for element definitions: the first row per
                            // ID wins.
                            ConstructionKitCustomDefinitionItem e = h_tableCustomDef[rdr["STAMM_BAUKASTEN_CUSTOMDEFINITION_ID"]] as ConstructionKitCustomDefinitionItem;

                            if (e == null)
                            {
                                e = new ConstructionKitCustomDefinitionItem();
                                ConstructionKitCustomDefinitionItemHelper.FullMap(e, rdr);
                                e.AcceptChanges();
                                h_tableCustomDef.Add(rdr["STAMM_BAUKASTEN_CUSTOMDEFINITION_ID"], e);
                            }
                        }

                        // Load ConstructionKitCustomDefinitionValues
                        if (rdr.NextResult())
                        {
                            // Values are grouped per STAMM_BAUKASTEN_ID, which DoForAll later
                            // matches against MasterStructureItemID.
                            h_tableCustomValues = new Hashtable();

                            while (rdr.Read())
                            {
                                ConstructionKitCustomDefinitionValues ecv = h_tableCustomValues[rdr["STAMM_BAUKASTEN_ID"]] as ConstructionKitCustomDefinitionValues;
                                if (ecv == null)
                                {
                                    ecv = new ConstructionKitCustomDefinitionValues();
                                    h_tableCustomValues.Add(rdr["STAMM_BAUKASTEN_ID"], ecv);
                                }

                                ConstructionKitCustomDefinitionValueItem e = new ConstructionKitCustomDefinitionValueItem();
                                ConstructionKitCustomDefinitionValueItemHelper.FullMap(e, rdr);
                                // This follows the element pattern: the definition must be in the
                                // cache, and its back-reference ends at the last value collection
                                // read.
                                e.ConstructionKitCustomDefinitionItem = h_tableCustomDef[e.ConstructionKitCustomDefinitionID] as ConstructionKitCustomDefinitionItem;
                                e.ConstructionKitCustomDefinitionItem.ConstructionKitCustomDefinitionValues = ecv;
                                e.AcceptChanges();
                                ecv.Add(e);
                            }
                        }
                    }
                }
            }

            //Extract all data
            DataSet ds;
            // Ordering by PAREN and then POSI gives TreeStructureCreator the rows grouped by PAREN
            // and sorted by POSI within each group.
            using (DbCommand cmdt = db.GetSqlStringCommand(@"Select * from dbo.STAMM_BAUKASTEN 
                                                            Where STAMM_BAUKASTENKP_ID=@STAMM_BAUKASTENKP_ID Order By PAREN, POSI"))
            {
                cmdt.CommandTimeout = this.CommandTimeout;
                db.AddInParameter(cmdt, "@STAMM_BAUKASTENKP_ID", DbType.Guid, masterStructureID);
                // The whole structure is loaded into memory as a DataSet before the tree is built.
                ds = db.ExecuteDataSet(cmdt);
            }
            DataTable dt = ds.Tables[0];

            ConstructionKit ck = new ConstructionKit();
            // BeginInit and EndInit bracket the bulk construction of items.
            ck.BeginInit();

            // The creator is given the row ID column and the PAREN column, which it uses to link
            // items.
            TreeStructureCreator tsc = new TreeStructureCreator("STAMM_BAUKASTEN_ID", "PAREN");
            // The callback runs for each created item while the caches are still filled. It sets
            // the header back-reference first, then DoForAll maps the row and attaches the cached
            // data.
            tsc.CreateAllTreeStructureItems<ConstructionKitItem>(ck, dt, (kitItem, dataRow) =>
            {
                kitItem.ConstructionKitHeader = kitHeader;
                DoForAll(kitItem, dataRow);
            });
            
            // After the tree is complete, each item's element chooses its dictionary entry for the
            // language. Items without an element are skipped by the null-conditional call.
            foreach (var constructionKitItem in ck.InDepth)
            {
                constructionKitItem.Element?.SetCurrentDictionaryEntry(language);
            }

            ck.EndInit();

            // Once the tree is built, the DataSet and all caches are released, so the caches hold
            // data only during this call.
            dt.Dispose();
            ds.Dispose();
            this.h_tableElementsDic = null;
            this.h_tableElements = null;
            this.h_tableElementCustDef = null;
            this.h_tableElementCustDefVals = null;
            this.h_tableCustomDef = null;
            this.h_tableCustomValues = null;
            this.h_tableConfElementsDic = null;

            return ck;
        }


        /// <summary>
        /// Element dictionary entry lists, keyed by STAMM_BASE_ID. Like the other caches below, it
        /// is filled by LoadConstructionKit and set back to null at its end.
        /// </summary>
        private Hashtable h_tableElementsDic;
        /// <summary>
        /// Element lists keyed by STAMM_BASE_ID, read by DoForAll.
        /// </summary>
        private Hashtable h_tableElements;
        /// <summary>
        /// Kit custom value collections keyed by STAMM_BAUKASTEN_ID.
        /// </summary>
        private Hashtable h_tableCustomValues;
        /// <summary>
        /// Element custom definitions keyed by definition ID.
        /// </summary>
        private Hashtable h_tableElementCustDef;
        /// <summary>
        /// Element custom value collections keyed by STAMM_BASE_ID.
        /// </summary>
        private Hashtable h_tableElementCustDefVals;
        /// <summary>
        /// Kit custom definitions keyed by definition ID.
        /// </summary>
        private Hashtable h_tableCustomDef;
        /// <summary>
        /// Configurator name and version tuples keyed by STAMM_BASE_ID.
        /// </summary>
        private Hashtable h_tableConfElementsDic;

        /// <summary>
        /// Maps one STAMM_BAUKASTEN row into a kit item, then attaches its element with dictionary
        /// texts and its kit custom values from the caches. It only works during
        /// LoadConstructionKit, while the caches are filled.
        /// </summary>
        private void DoForAll(ConstructionKitItem kitItem, DataRow dataRow)
        {
            ConstructionKitItemHelper.FullMap(kitItem, dataRow);

            // The type test is false for a null InternalElementID, so items without an element
            // skip this part.
            if (kitItem.InternalElementID is Guid)
            {
                // When one element is referenced by several items, each item gets the same Element
                // object, and that object's Dictionary is rebuilt on each visit. If a list held
                // several elements, the item would keep the last one.
                var es = h_tableElements[kitItem.InternalElementID] as List<Element>;
                if (es != null)
                    foreach (var e in es)
                    {
                        e.Dictionary = new ElementDictionaryEntries();
                        var des = h_tableElementsDic[e.InternalElementID] as List<ElementDictionaryEntry>;
    
                        if (des != null)
                            foreach (var de in des)
                            {
                                e.Dictionary.Add(de);
                                // Entries are linked back to their element and marked unchanged
                                // after the link is set.
                                de.Element = e;
                                de.AcceptChanges();
                            }

                        kitItem.Element = e;
                        e.AcceptChanges();
                    }
            }   

            // Every item gets a collection, which stays empty when the cache has no values for it.
            kitItem.ConstructionKitCustomDefinitionValues = new ConstructionKitCustomDefinitionValues();
            
            var cops = h_tableCustomValues[kitItem.MasterStructureItemID] as ConstructionKitCustomDefinitionValues;
            if (cops != null)
                foreach (ConstructionKitCustomDefinitionValueItem item in cops)
                {
                    kitItem.ConstructionKitCustomDefinitionValues.Add(item);
                    // The back-reference is set before AcceptChanges, so the linked value counts
                    // as unchanged.
                    item.ConstructionKitItem = kitItem;
                    item.AcceptChanges();
                }
        }
        #endregion

        #region Copy and Save
        /// <summary>
        /// Copies a header and its whole structure under a new name and root element in one SQL
        /// batch. It returns the reloaded copy, or ErrorInfo on any failure, including a refusal by
        /// the batch.
        /// </summary>
        public ConstructionKitHeadersResponse Copy(Guid copyFromMasterStructureID, string newName, int newTypeOfMasterStructure, Guid newRootInternalElementID)
        {
            ConstructionKitHeadersResponse response = new ConstructionKitHeadersResponse();

            try
            {
                using (TransactionManager tm = DataRepository.Provider.CreateTransaction())
                {
                    tm.BeginTransaction();
                    // The batch returns 1 when the name already exists; this check is an exact
                    // match, unlike the Upper() check in IsNameExists. It returns 2 when the new
                    // root element has a non-zero GEPREIST or already has a STAMM_BAUKASTENKP_ID.
                    // Otherwise #tbl maps each old row ID to a new sequential ID, the rows are
                    // copied, the cursor rewires PAREN and ALTERN through that map, the new root
                    // element goes onto the row whose PAREN is NULL, and custom values are copied.
                    // The batch then returns 0.
                    using (DbCommand dbCommand = tm.Database.GetSqlStringCommand(@"
begin
DECLARE @error int;
DECLARE @cnt int, @BAUK uniqueidentifier, @PAR uniqueidentifier, @ALTER uniqueidentifier

      set @error = 0;

      -- check data
      SELECT  @cnt = COUNT(*) FROM STAMM_BAUKASTENKP WHERE isNULL(NAME, '') = @NAME_NEW
      IF @cnt>0
            BEGIN
                set @error = 1;
                select @error;
                RETURN
            END 

      SELECT  @cnt = COUNT(*) FROM STAMM_BASE WHERE STAMM_BASE_ID=@STAMM_BASE_ID_NEW and isNULL(GEPREIST,0)=0 and STAMM_BAUKASTENKP_ID is NULL
      IF @cnt=0 
            BEGIN
                set @error = 2;
                select @error;
                RETURN
            END 

      CREATE table #tbl(ID uniqueidentifier DEFAULT newsequentialid(), FROM_ID uniqueidentifier, PAREN uniqueidentifier, ALTERN uniqueidentifier)

      INSERT INTO STAMM_BAUKASTENKP (STAMM_BAUKASTENKP_ID,NAME,FREIG,TYP,/*BUSIFIELD,*/CUSTOMERCONFIGURATOR,CHG_USER,REC_USER)  --abc-xyz. 26.08.2020. T3213 Remove obsolete ConstructionKitHeader.BusinessField
            SELECT @CONSTRKP_NEW,@NAME_NEW,FREIG,@TYP_NEW,/*BUSIFIELD,*/CUSTOMERCONFIGURATOR,@LOGUSER,@LOGUSER
            FROM dbo.STAMM_BAUKASTENKP WHERE STAMM_BAUKASTENKP_ID=@CONSTRKP_OLD 

      INSERT INTO #tbl (FROM_ID,PAREN,ALTERN) SELECT  STAMM_BAUKASTEN_ID,PAREN, ALTERN 
            FROM dbo.STAMM_BAUKASTEN WHERE STAMM_BAUKASTENKP_ID=@CONSTRKP_OLD   

      INSERT INTO dbo.STAMM_BAUKASTEN (STAMM_BAUKASTEN_ID, BGRNR,POSI,MENGE,STAMM_BASE_ID,STAMM_BAUKASTENKP_ID,GUEVON,GUEBIS,ALWAYS,CONFIR_,RULETXT,MENGEHERKUNFT,
            ISTITLE,RELEVANTTYP,NOCOHERENCE,SOURCING,STATUS,CHG_USER,REC_USER)
            SELECT t.ID,BGRNR,POSI,MENGE,STAMM_BASE_ID,@CONSTRKP_NEW,GUEVON,GUEBIS,ALWAYS,CONFIR_,RULETXT,MENGEHERKUNFT,
            ISTITLE,RELEVANTTYP,NOCOHERENCE,SOURCING,STATUS,@LOGUSER,@LOGUSER FROM dbo.STAMM_BAUKASTEN b, #tbl t 
            WHERE STAMM_BAUKASTENKP_ID=@CONSTRKP_OLD and t.FROM_ID=b.STAMM_BAUKASTEN_ID

      --PAREN     

      DECLARE n CURSOR FOR SELECT ID, PAREN, ALTERN FROM #tbl
      OPEN n
      FETCH NEXT FROM n INTO @BAUK,@PAR,@ALTER
      WHILE @@FETCH_STATUS=0
            begin 
             IF @PAR is not NULL
                  UPDATE b SET b.PAREN=t.ID 
                        FROM STAMM_BAUKASTEN b, #tbl t WHERE b.STAMM_BAUKASTEN_ID=@BAUK and t.FROM_ID=@PAR

            IF @ALTER is not NULL
                  UPDATE b SET b.ALTERN=t.ID 
                        FROM STAMM_BAUKASTEN b, #tbl t WHERE b.STAMM_BAUKASTEN_ID=@BAUK and t.FROM_ID=@ALTER

             FETCH NEXT FROM n INTO @BAUK,@PAR,@ALTER
            end
            CLOSE n
            deallocate n 

      --ROOT

      UPDATE k SET k.STAMM_BASE_ID=@STAMM_BASE_ID_NEW 
       FROM STAMM_BAUKASTEN k
      WHERE k.STAMM_BAUKASTENKP_ID=@CONSTRKP_NEW AND k.PAREN is NULL
     

      --Set in root Element (for ProductPriceList or other Types of master structure)
    IF @TYP_NEW=1
         UPDATE STAMM_BASE SET STAMM_BAUKASTENKP_ID=@CONSTRKP_NEW, TYPFLAG='6', CHG_USER=@LOGUSER WHERE STAMM_BASE_ID=@STAMM_BASE_ID_NEW
    ELSE 
         UPDATE STAMM_BASE SET STAMM_BAUKASTENKP_ID= NULL, TYPFLAG='0', CHG_USER=@LOGUSER WHERE STAMM_BASE_ID=@STAMM_BASE_ID_NEW

      -- copy Custom Values
      INSERT INTO [dbo].[STAMM_BAUKASTEN_CUSTOMVALUE] 
      ([STAMM_BAUKASTEN_CUSTOMDEFINITION_ID], [STAMM_BAUKASTEN_ID], [CUSTOM_VALUE], [CHG_USER], [REC_USER])
      select [STAMM_BAUKASTEN_CUSTOMDEFINITION_ID], [ID], [CUSTOM_VALUE], @LOGUSER, @LOGUSER
      from [dbo].[STAMM_BAUKASTEN_CUSTOMVALUE] cv, #tbl t where cv.[STAMM_BAUKASTEN_ID] = t.FROM_ID

      DROP TABLE #tbl

      select @error;

end
"))
                    {
                        // The copy can touch many rows, so the batch uses the instance timeout.
                        dbCommand.CommandTimeout = this.CommandTimeout;
                        // The new key is generated in advance so the copy can be reloaded by key
                        // after the commit.
                        Guid newConstKpId = DataHelper.GetNewGuid(tm);
                        tm.Database.AddInParameter(dbCommand, "@CONSTRKP_OLD", DbType.Guid, copyFromMasterStructureID);
                        tm.Database.AddInParameter(dbCommand, "@CONSTRKP_NEW", DbType.Guid, newConstKpId);
                        tm.Database.AddInParameter(dbCommand, "@NAME_NEW", DbType.String, newName);
                        tm.Database.AddInParameter(dbCommand, "@TYP_NEW", DbType.Int32, newTypeOfMasterStructure);
                        tm.Database.AddInParameter(dbCommand, "@STAMM_BASE_ID_NEW", DbType.Guid, newRootInternalElementID);
                        // DBNull.Value when no user was known at construction.
                        tm.Database.AddInParameter(dbCommand, "@LOGUSER", DbType.Guid, this.rec_chg_user);


                        try
                        {
                            // Both refusal checks run before any insert, so an early RETURN with 1
                            // or 2 has written nothing, and the thrown exception still triggers
                            // the rollback below.
                            if ((int)Utility.ExecuteScalar(tm, dbCommand) > 0)
                                throw CanNotCopyConstructionKitHeader.Create();

                            // The commit comes before the reload, which runs through
                            // LoadByPrimaryKey and its own TransactionManager.
                            tm.Commit();

                            ConstructionKitHeaders resultList = new ConstructionKitHeaders();
                            resultList.Add(this.LoadByPrimaryKey(newConstKpId));
                            response.ObjectData = resultList;
                        }
                        catch (Exception)
                        {
                            // Rolls back, then rethrows so the outer catch turns the exception
                            // into the response's ErrorInfo.
                            tm.Rollback();
                            throw;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                response.ErrorInfo = new CoreErrorInfo(ex);
            }

            return response;
        }

        /// <summary>
        /// Performs an Save operation
        /// </summary>
        /// <returns>An instance of CoreErrorInfo, indicates success or containing information about an localized error.</returns>
        public CoreErrorInfo Save(ConstructionKitHeader kitHeader, SaveConstructionKitHeaderSettings options)
        {
            CoreErrorInfo errorInfo = null;

            using (TransactionManager tm = DataRepository.Provider.CreateTransaction())
            {
                tm.BeginTransaction();
                try
                {
                    // Both flags are read before the header is written, and they decide which
                    // follow-up statements run in the same transaction.
                    bool isRowNew = kitHeader.State() == ObjectState.Added;
                    bool isRowModified = kitHeader.State() == ObjectState.Modified;
                    bool isRootStructIDChanged = false;
                    if (isRowModified)
                        isRootStructIDChanged = kitHeader.GetOriginalValue(nameof(ConstructionKitHeader.TypeOfMasterStructure), out object a);

                    // The header row is written first, so the statements below can reference its
                    // key.
                    this.Save(tm, kitHeader);

                    // A new header with a root element also gets its root STAMM_BAUKASTEN row
                    // (PAREN NULL, POSI 0, MENGE 1, STATUS 'M'), and the root element is tagged
                    // according to the header type.
                    if (isRowNew && options.NewRootInternalElementID != null)
                    {
                        using (DbCommand cmd = tm.Database.GetSqlStringCommand(@"
            begin
-- create root new construction kit item
                insert into STAMM_BAUKASTEN ([STAMM_BAUKASTEN_ID], [BGRNR], [POSI], [PAREN], [ALTERN], [MENGE], [STAMM_BASE_ID], [STAMM_BAUKASTENKP_ID], 
[GUEVON], [GUEBIS], [ALWAYS], [CONFIR_], [RULETXT], [MENGEHERKUNFT], [ISTITLE], [RELEVANTTYP], [NOCOHERENCE], 
[SOURCING], [LFDNR],  [REC_USER], [CHG_USER], [STATUS]) 
values (@STAMM_BAUKASTEN_ID, @BGRNR, @POSI, @PAREN, @ALTERN, @MENGE, @STAMM_BASE_ID_NEW, @STAMM_BAUKASTENKP_ID, 
@GUEVON, @GUEBIS, @ALWAYS, @CONFIR_, @RULETXT, @MENGEHERKUNFT, @ISTITLE, @RELEVANTTYP, @NOCOHERENCE, @SOURCING, 
@LFDNR, @REC_USER, @CHG_USER, @STATUS) 

                  --Set in root Element (for ProductPriceList or other Types of master structure)
                IF @TYP_NEW=1
                     UPDATE STAMM_BASE SET STAMM_BAUKASTENKP_ID=@CONSTRKP_NEW, TYPFLAG='6', CHG_USER=@LOGUSER WHERE STAMM_BASE_ID=@STAMM_BASE_ID_NEW
                ELSE 
                     UPDATE STAMM_BASE SET STAMM_BAUKASTENKP_ID= NULL, TYPFLAG='0', CHG_USER=@LOGUSER WHERE STAMM_BASE_ID=@STAMM_BASE_ID_NEW
            end
            "))
                        {
                            cmd.CommandTimeout = this.CommandTimeout;
                            // The root row's ID is generated through the same transaction.
                            tm.Database.AddInParameter(cmd, "@STAMM_BAUKASTEN_ID", DbType.Guid, DataHelper.GetNewGuid(tm));
                            tm.Database.AddInParameter(cmd, "@STAMM_BAUKASTENKP_ID", DbType.Guid, kitHeader.MasterStructureID);
                            tm.Database.AddInParameter(cmd, "@BGRNR", DbType.String, DBNull.Value);
                            tm.Database.AddInParameter(cmd, "@POSI", DbType.Int32, 0);
                            tm.Database.AddInParameter(cmd, "@PAREN", DbType.Guid, DBNull.Value);
                            tm.Database.AddInParameter(cmd, "@ALTERN", DbType.Guid, DBNull.Value);
                            tm.Database.AddInParameter(cmd, "@MENGE", DbType.Double, 1);
                            tm.Database.AddInParameter(cmd, "@GUEVON", DbType.DateTime, DBNull.Value);
                            tm.Database.AddInParameter(cmd, "@GUEBIS", DbType.DateTime, DBNull.Value);
                            // ALWAYS is 0 for a ProductPriceList header and 1 for every other
                            // type. The same rule is applied when the type changes.
                            tm.Database.AddInParameter(cmd, "@ALWAYS", DbType.Int32, kitHeader.MasterStructureType == MasterStructureType.ProductPriceList ? 0 : 1);
                            tm.Database.AddInParameter(cmd, "@CONFIR_", DbType.Int32, DBNull.Value);
                            tm.Database.AddInParameter(cmd, "@RULETXT", DbType.String, DBNull.Value);
                            tm.Database.AddInParameter(cmd, "@MENGEHERKUNFT", DbType.Int32, DBNull.Value);
                            tm.Database.AddInParameter(cmd, "@ISTITLE", DbType.Int32, DBNull.Value);
                            tm.Database.AddInParameter(cmd, "@RELEVANTTYP", DbType.Int32, 0);
                            tm.Database.AddInParameter(cmd, "@NOCOHERENCE", DbType.Int32, 0);
                            tm.Database.AddInParameter(cmd, "@SOURCING", DbType.Int32, DBNull.Value);
                            tm.Database.AddInParameter(cmd, "@LFDNR", DbType.String, DBNull.Value);
                            tm.Database.AddInParameter(cmd, "@STATUS", DbType.String, 'M'.ToString());
                            tm.Database.AddInParameter(cmd, "@REC_USER", DbType.Guid, this.rec_chg_user);
                            tm.Database.AddInParameter(cmd, "@CHG_USER", DbType.Guid, this.rec_chg_user);
                            // @CONSTRKP_NEW and @STAMM_BAUKASTEN_ID both carry the header key; the
                            // batch needs both names.
                            tm.Database.AddInParameter(cmd, "@CONSTRKP_NEW", DbType.Guid, kitHeader.MasterStructureID);
                            // @TYP_NEW = 1 sets TYPFLAG '6' and the header key on the element. Any
                            // other type clears the link and sets TYPFLAG '0'.
                            tm.Database.AddInParameter(cmd, "@TYP_NEW", DbType.Int32, kitHeader.TypeOfMasterStructure);
                            tm.Database.AddInParameter(cmd, "@STAMM_BASE_ID_NEW", DbType.Guid, options.NewRootInternalElementID);
                            tm.Database.AddInParameter(cmd, "@LOGUSER", DbType.Guid, this.rec_chg_user);
                            Utility.ExecuteNonQuery(tm, cmd);

                        }
                    }

                    // The root row's ALWAYS follows the current type, using the same
                    // ProductPriceList rule as on insert.
                    if (isRootStructIDChanged)
                    {

                        using (DbCommand cmd = tm.Database.GetSqlStringCommand(@"
                -- update root
                UPDATE STAMM_BAUKASTEN SET ALWAYS=@ALWAYS, CHG_USER=@LOGUSER WHERE STAMM_BAUKASTENKP_ID=@CONSTRKP_NEW and PAREN is NULL
            "))
                        {
                            cmd.CommandTimeout = this.CommandTimeout;
                            tm.Database.AddInParameter(cmd, "@ALWAYS", DbType.Int32, kitHeader.MasterStructureType == MasterStructureType.ProductPriceList ? 0 : 1);
                            tm.Database.AddInParameter(cmd, "@LOGUSER", DbType.Guid, this.rec_chg_user);
                            tm.Database.AddInParameter(cmd, "@CONSTRKP_NEW", DbType.Guid, kitHeader.MasterStructureID);
                            Utility.ExecuteNonQuery(tm, cmd);
                        }
                    }


                    if (isRowModified)
                    {

                        // A Guid? comparison treats two nulls as equal. Example: old X and new Y
                        // detaches X and attaches Y; old null and new Y only attaches Y; old X and
                        // new null only detaches X, and the root row keeps STAMM_BASE_ID X.
                        if (options.NewRootInternalElementID != options.OldRootInternalElementID)
                        {
                            if (options.OldRootInternalElementID != null)
                            {
                                // The old root element loses its header link and gets TYPFLAG '0'.
                                using (DbCommand cmd = tm.Database.GetSqlStringCommand(@"
                     UPDATE STAMM_BASE SET STAMM_BAUKASTENKP_ID= NULL, TYPFLAG='0', CHG_USER=@LOGUSER WHERE STAMM_BASE_ID=@STAMM_BASE_ID_OLD"))
                                {
                                    cmd.CommandTimeout = this.CommandTimeout;
                                    tm.Database.AddInParameter(cmd, "@STAMM_BASE_ID_OLD", DbType.Guid, options.OldRootInternalElementID);
                                    tm.Database.AddInParameter(cmd, "@LOGUSER", DbType.Guid, this.rec_chg_user);
                                    Utility.ExecuteNonQuery(tm, cmd);
                                }
                            }

                            if (options.NewRootInternalElementID != null)
                            {
                                // Points the root row at the new element and tags that element
                                // according to the header type.
                                using (DbCommand cmd = tm.Database.GetSqlStringCommand(@"
            begin
                -- update root
                UPDATE STAMM_BAUKASTEN SET STAMM_BASE_ID=@STAMM_BASE_ID_NEW
                    WHERE STAMM_BAUKASTENKP_ID=@CONSTRKP_NEW and PAREN is NULL
                  --Set in root Element (for ProductPriceList or other Types of master structure)
                IF @TYP_NEW=1
                     UPDATE STAMM_BASE SET STAMM_BAUKASTENKP_ID=@CONSTRKP_NEW, TYPFLAG='6', CHG_USER=@LOGUSER WHERE STAMM_BASE_ID=@STAMM_BASE_ID_NEW
                ELSE 
                     UPDATE STAMM_BASE SET STAMM_BAUKASTENKP_ID= NULL, TYPFLAG='0', CHG_USER=@LOGUSER WHERE STAMM_BASE_ID=@STAMM_BASE_ID_NEW
            end
            "))
                                {
                                    cmd.CommandTimeout = this.CommandTimeout;
                                    tm.Database.AddInParameter(cmd, "@CONSTRKP_NEW", DbType.Guid, kitHeader.MasterStructureID);
                                    tm.Database.AddInParameter(cmd, "@TYP_NEW", DbType.Int32, kitHeader.TypeOfMasterStructure);
                                    tm.Database.AddInParameter(cmd, "@STAMM_BASE_ID_NEW", DbType.Guid, options.NewRootInternalElementID);
                                    tm.Database.AddInParameter(cmd, "@LOGUSER", DbType.Guid, this.rec_chg_user);
                                    Utility.ExecuteNonQuery(tm, cmd);
                                }
                            }
                        }
                    }


                    // The commit runs only after every step has succeeded. Any failure rolls back
                    // the whole save and is returned rather than thrown.
                    tm.Commit();
                }
                catch (Exception e)
                {
                    tm.Rollback();
                    errorInfo = new CoreErrorInfo(e);
                }
            }

            return errorInfo;
        }
        #endregion

        #region ctr
        /// <summary>
        /// Without startup info, rec_chg_user becomes DBNull.Value, and LoadConstructionKit needs
        /// an explicit language because the login language cannot be read.
        /// </summary>
        public SqlConstructionKitHeadersRepository()
        {
            this.OnCreated();
        }
        /// <summary>
        /// Sets the timeout and user ID once per instance. Both constructors call it, the second
        /// one after assigning the startup info.
        /// </summary>
        private void OnCreated()
        {
            this.CommandTimeout = DataRepository.Provider.DefaultCommandTimeout;
            this.rec_chg_user = this._CoreStartupInfo?.LoginUserID;
            this.rec_chg_user = this.rec_chg_user ?? DBNull.Value;
        }
        /// <summary>
        /// Startup info supplies the user ID, the login language and the record control fields used
        /// by NewConstructionKitHeader and Save.
        /// </summary>
        public SqlConstructionKitHeadersRepository(ICoreStartupInfo coreStartupInfo)
        {
            _CoreStartupInfo = coreStartupInfo;
            this.OnCreated();
        }

        public ILeegooBuilderProvider CurrentProvider
        {
            get { return DataRepository.Provider; }
        }

        private ICoreStartupInfo _CoreStartupInfo;
        #endregion

        #region LoadByPrimaryKey Methods
        /// <summary>
        /// The key column is qualified with the table name. No control fields are queried, and null
        /// is returned when no row matches.
        /// </summary>
        public ConstructionKitHeader LoadByPrimaryKey(Guid primaryKeyValue)
        {
            return SelectConstructionKitHeaders(dbTableName + "." + dbFieldNamePrimaryKey + "=@p1", null,
                new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null).SingleOrDefault();
        }
        #endregion

        #region Select Methods
        /// <summary>
        /// All Select overloads forward to the seven-argument version, with -1 for no row limit and
        /// false for control fields unless they are given.
        /// </summary>
        public ConstructionKitHeaders SelectConstructionKitHeaders(string where, string orderby, Action<ConstructionKitHeader> doForAll)
        {
            return this.SelectConstructionKitHeaders(where, orderby, null, null, doForAll);
        }

        /// <summary>
        /// Loads a ConstructionKitHeader by its primary key
        /// </summary>
        /// <returns></returns>
        public ConstructionKitHeader LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
        {
            // With isQueryControlFields true, the row also carries the creator and modifier user
            // names.
            return this.SelectConstructionKitHeaders(dbTableName + "." + dbFieldNamePrimaryKey + "=@p1", null,
                new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null, isQueryControlFields).SingleOrDefault();
        }

        /// <summary>
        /// Selects a set of ConstructionKitHeader instances by a SQL where clause
        /// </summary>
        /// <param name="where">SQL where clause</param>
        /// <param name="orderby">SQL orderby clause</param>
        /// <param name="doForAll">Callback when constuciton kit header raised</param>
        /// <param name="isQueryControlFields">If true, Control fields are queried</param>
        /// <returns>a list of items</returns>
        public ConstructionKitHeaders SelectConstructionKitHeaders(string where, string orderby, Action<ConstructionKitHeader> doForAll, bool isQueryControlFields)
        {
            return this.SelectConstructionKitHeaders(where, orderby, null, null, doForAll, isQueryControlFields);
        }

        /// <summary>
        /// An unlimited builder maps to -1, so no TOP clause is emitted.
        /// </summary>
        public ConstructionKitHeaders SelectConstructionKitHeaders(FilterQueryBuilder fqb, Action<ConstructionKitHeader> doForAll, bool isQueryControlFields)
        {
            long maxRows = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return this.SelectConstructionKitHeaders(maxRows, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
        }

        /// <summary>
        /// Selects a set of ConstructionKitHeader instances by a SQL where clause
        /// </summary>
        /// <param name="where">SQL where clause</param>
        /// <param name="orderby">SQL orderby clause</param>
        /// <param name="parameterMapper">IParameterMapper for specified parameterValues</param>
        /// <param name="parameterValues">array of values which fit to the "where" param with the "@pn" templates</param>
        /// <param name="doForAll">Callback when constuciton kit header raised</param>
        /// <param name="isQueryControlFields">If true, Control fields are queried</param>
        /// <returns>the list of selected ConstructionKitHeaders</returns>
        public ConstructionKitHeaders SelectConstructionKitHeaders(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ConstructionKitHeader> doForAll, bool isQueryControlFields)
        {
            return this.SelectConstructionKitHeaders(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
        }

        /// <summary>
        /// Selects a set of ConstructionKitHeader instances by a filter query builder
        /// </summary>
        /// <param name="fqb">filter query builder with where clause, order and parameters</param>
        /// <param name="doForAll">Callback when constuciton kit header raised</param>
        /// <returns>the list of selected ConstructionKitHeaders</returns>
        public ConstructionKitHeaders SelectConstructionKitHeaders(FilterQueryBuilder fqb, Action<ConstructionKitHeader> doForAll)
        {
            long maxRows = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return this.SelectConstructionKitHeaders(maxRows, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
        }

        /// <summary>
        /// Selects a set of ConstructionKitHeader instances by a SQL where clause
        /// </summary>
        /// <param name="where">SQL where clause</param>
        /// <param name="orderby">SQL orderby clause</param>
        /// <param name="parameterMapper">IParameterMapper for specified parameterValues</param>
        /// <param name="parameterValues">array of values which fit to the "where" param with the "@pn" templates</param>
        /// <param name="doForAll">Callback when constuciton kit header raised</param>
        /// <returns>the list of selected ConstructionKitHeaders</returns>
        public ConstructionKitHeaders SelectConstructionKitHeaders(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ConstructionKitHeader> doForAll)
        {
            return this.SelectConstructionKitHeaders(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
        }

        /// <summary>
        /// Selects a set of ConstructionKitHeader instances by a SQL where clause
        /// </summary>
        /// <param name="MaxRowNumber">Maximum number of rows. Pass -1 for unlimited rows</param>
        /// <param name="where">SQL where clause</param>
        /// <param name="orderby">SQL orderby clause</param>
        /// <param name="parameterMapper">IParameterMapper for specified parameterValues</param>
        /// <param name="parameterValues">array of values which fit to the "where" param with the "@pn" templates</param>
        /// <param name="doForAll">Callback when constuciton kit header raised</param>
        /// <param name="isQueryControlFields">If true, Control fields are queried</param>
        /// <returns>the list of selected ConstructionKitHeaders</returns>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "object", Justification = "This is by design, object is also an ADO Constant and is misplaced")]
        public ConstructionKitHeaders SelectConstructionKitHeaders(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ConstructionKitHeader> doForAll, bool isQueryControlFields)
        {
            // The control-field mapper reads the joined user name columns; the plain mapper reads
            // only the table's columns.
            IRowMapper<ConstructionKitHeader> mapper = isQueryControlFields
                ? ConstructionKitHeaderHelper.GetFullMap1()
                : ConstructionKitHeaderHelper.GetFullMap();

            ConstructionKitHeaders resultList = new ConstructionKitHeaders();

            var provider = DataRepository.Provider;

            // Only tm.Database is used here; no BeginTransaction is called for the query.
            using (TransactionManager tm = provider.CreateTransaction())
            {
                // The where and order strings are inserted verbatim, so they must already be valid
                // SQL for this table.
                string sqlWhere = string.IsNullOrEmpty(where)
                    ? string.Empty
                    : string.Format(" Where {0}", where);
                string sqlOrderBy = string.IsNullOrEmpty(orderby)
                    ? string.Empty
                    : string.Format(" Order By {0}", orderby);
                string sqlCmd;

                if (isQueryControlFields)
                {
                    // Example: MaxRowNumber 50 gives "Select Top 50 ConstructionKit….*"; -1 leaves
                    // the TOP part empty. The users are joined through CHG_USER and REC_USER.
                    sqlCmd = string.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}", 
                        MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString(),
                        dbTableName, sqlWhere, sqlOrderBy);
                }
                else
                {
                    sqlCmd = string.Format("Select {0} * from dbo.{1}{2}{3}",
                        MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString(),
                        dbTableName, sqlWhere, sqlOrderBy);
                }

                using (DbCommand dbCommand = tm.Database.GetSqlStringCommand(sqlCmd))
                {
                    dbCommand.CommandTimeout = provider.DefaultCommandTimeout;
                    if (parameterMapper != null)
                    {
                        // Null values become DBNull.Value so they bind as SQL NULL. When a mapper
                        // is given, parameterValues must not be null.
                        parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
                    }
                    using (NullableDataReader rdr = new NullableDataReader(tm.Database.ExecuteReader(dbCommand)))
                    {
                        while (rdr.Read())
                        {
                            ConstructionKitHeader obj = mapper.MapRow(rdr);
                            // The callback runs before AcceptChanges, so any change it makes
                            // counts as part of the loaded state.
                            doForAll?.Invoke(obj);
                            obj.AcceptChanges();
                            resultList.Add(obj);
                        }
                    }
                }
            }

            return resultList;
        }
        #endregion

        #region Save Methods

        /// <summary>
        /// Wraps the header in a one-item list and uses the transactional list save.
        /// </summary>
        public CoreErrorInfo Save(ConstructionKitHeader constructionKitHeader)
        {
            List<ConstructionKitHeader> tmpList = new List<ConstructionKitHeader>();
            tmpList.Add(constructionKitHeader);
            return this.Save(tmpList);
        }

        /// <summary>
        /// Saves all headers in one transaction. Any exception rolls back every header and is
        /// returned as CoreErrorInfo; null means success.
        /// </summary>
        public CoreErrorInfo Save(IList<ConstructionKitHeader> constructionKitHeaders)
        {
            CoreErrorInfo errInfo = null;
            using (TransactionManager tm = DataRepository.Provider.CreateTransaction())
            {
                tm.BeginTransaction();

                try
                {
                    this.Save(tm, constructionKitHeaders);
                    tm.Commit();
                }
                catch (Exception ex)
                {
                    tm.Rollback();
                    errInfo = new CoreErrorInfo(ex);
                }
            }

            return errInfo;
        }

        /// <summary>
        /// Internal saves run inside the caller's transaction and let exceptions reach the caller.
        /// </summary>
        internal void Save(TransactionManager trm, ConstructionKitHeader constructionKitHeader)
        {
            List<ConstructionKitHeader> tmpList = new List<ConstructionKitHeader>();
            tmpList.Add(constructionKitHeader);
            this.Save(trm, tmpList);
        }

        internal void Save(TransactionManager trm, IList<ConstructionKitHeader> constructionKitHeaders)
        {
            // The generic save is given three empty callbacks, so no extra statements run for
            // header rows. The startup info is passed along with them.
            DataHelper.Save(trm, constructionKitHeaders, (tm, p) =>
                {
                }, (tm, p) =>
                {
                }, p =>
                {
                }, this._CoreStartupInfo);
        }
        #endregion

        #region "Count"
        /// <summary>
        /// Counts with the builder's where clause and parameters; its ordering and row limit are
        /// ignored.
        /// </summary>
        public int CountConstructionKitHeaders(FilterQueryBuilder fqb)
        {
            return this.CountConstructionKitHeaders(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
        }

        public int CountConstructionKitHeaders(string where)
        {
            return this.CountConstructionKitHeaders(where, null, null);
        }

        /// <summary>
        /// The where clause is applied inside a subquery aliased _main, so column references may
        /// use that alias. Parameters are bound only when parameterValues is non-null, and a mapper
        /// must then be given.
        /// </summary>
        public int CountConstructionKitHeaders(string where, IParameterMapper parameterMapper, object[] parameterValues)
        {
            // -1 is only the starting value; ExecuteScalar replaces it before the return.
            int count = -1;
            var provider = DataRepository.Provider;
            using (TransactionManager tm = provider.CreateTransaction())
            {
                string sqlWhere = string.IsNullOrEmpty(where)
                    ? string.Empty
                    : string.Format(" Where {0}", where);
                string sqlCmd = string.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, sqlWhere);
                using (DbCommand dbCommand = tm.Database.GetSqlStringCommand(sqlCmd))
                {
                    dbCommand.CommandTimeout = provider.DefaultCommandTimeout;
                    if (parameterValues != null)
                    {
                        parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
                    }
                    // count(0) returns an int, so the cast is exact; an empty table gives 0.
                    count = (int)tm.Database.ExecuteScalar(dbCommand);
                }
            }
            return count;
        }
        #endregion
    }
}

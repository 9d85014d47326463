/*
 * Loads and saves StammImageItem rows and reports where a given image is referenced, using
 * Enterprise Library data access. Most loaders open a TransactionManager from the provider, build
 * SQL text, bind values, map each row with a StammImageItemHelper row mapper, call AcceptChanges
 * and collect the items into a StammImages collection. The SelectStammImages and LoadByPrimaryKey
 * overloads all funnel into one seven-argument SelectStammImages that composes the TOP, WHERE and
 * ORDER BY parts. The public Save methods wrap the internal list Save in a transaction they own.
 * Static table and key names, resolved once from StammImageItem metadata, are shared by the
 * generic select, key and count queries.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Data.Common;

using Microsoft.Practices.EnterpriseLibrary.Data;

using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Images;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.QueryBuilder;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Images
{
    public class SqlStammImagesRepository: IStammImagesRepository
    {
        #region generell
        #region static generics

        /// <summary>
        /// Resolved once per type from the single key property of StammImageItem; Single() throws
        /// if that type has zero or several key properties, which makes type initialisation fail.
        /// </summary>
        static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(StammImageItem), DataHelper.KeyPropertiesCache(typeof(StammImageItem)).Single().Name);
        /// <summary>
        /// Table name shared by LoadByPrimaryKey, SelectStammImages and CountStammImages, so those
        /// queries follow the StammImageItem mapping rather than a literal table name.
        /// </summary>
        static string dbTableName = DataHelper.GetTableName(typeof(StammImageItem));  

        #endregion

        /// <summary>
        /// Set only by the one-argument constructor and stays null with the parameterless one; it
        /// is handed to DataHelper.Save and used to resolve the login language in
        /// GetAppliedImageInfo.
        /// </summary>
        private ICoreStartupInfo _CoreStartupInfo;
       
        #region Ausgelagerte Methoden
        /// <summary>
        /// Returns the images used by a configurator: images set on its FO_MERKMALDEF rows plus
        /// images set on the FO_MERKMALVAL rows of those definitions.
        /// </summary>
        public StammImages LoadConfiguratorStammImages(Guid ConfiguratorID)
        {
            IRowMapper<StammImageItem> fieldMapper = StammImageItemHelper.GetFullMap();

            TransactionManager trm = DataRepository.Provider.CreateTransaction();
            // The union merges both image id lists and the outer IN returns each STAMM_IMAGES row
            // at most once, even if several definitions or values point at it; rows with a null
            // image id are filtered out first.
            string SQLSelect = "select * from STAMM_IMAGES where STAMM_IMAGES_ID in\r\n"+
                               "(\r\n" +            
                               " (select STAMM_IMAGES_ID from FO_MERKMALDEF where not STAMM_IMAGES_ID is null and  FO_CONFIGURATORKP_ID=@p1)\r\n"+
                               " union\r\n"+
                               " (select STAMM_IMAGES_ID from FO_MERKMALVAL where not STAMM_IMAGES_ID is null and FO_MERKMALDEF_ID in\r\n"+
                               " (select FO_MERKMALDEF_ID from FO_MERKMALDEF where FO_CONFIGURATORKP_ID=@p1)\r\n"+
                               " )\r\n" +
                               ")" ;
            // Both references to @p1 in the SQL take the single ConfiguratorID passed to Execute
            // below, bound through the OneParameterMapper.
            DataAccessor<StammImageItem> accessor = trm.Database.CreateSqlStringAccessor<StammImageItem>(SQLSelect, new OneParameterMapper(), fieldMapper);
            StammImages result = new StammImages();

            // Each mapped item has AcceptChanges called before it is added, as in every loader of
            // this class, so items are handed out in their accepted state.
            foreach (StammImageItem tempStammImageItem in accessor.Execute(ConfiguratorID))
            {
                tempStammImageItem.AcceptChanges();
                result.Add(tempStammImageItem);
            }

            // The transaction manager is disposed only after the enumeration above has run,
            // because Execute yields the rows while reading through it.
            trm.Dispose();
            return result;
        }

        /// <summary>
        /// Returns the images that TImage objects of a configurator's GUI definitions load from the
        /// database, found by parsing the Picture entry out of the PROPERTIES text.
        /// </summary>
        public StammImages LoadGUIConfiguratorStammImages(global::System.Guid ConfiguratorID)
        {
            IRowMapper<StammImageItem> fieldMapper = StammImageItemHelper.GetFullMap();

            TransactionManager trm = DataRepository.Provider.CreateTransaction();
            // Select Bildobjekte, welche auf Images mit Images in der DB verweisen.
            string SQLSelect = @"select * from STAMM_IMAGES where IMAGEID in (
select Left(SubString(PROPERTIES, CharIndex('Picture=', PROPERTIES) + 8, 100), CharIndex(Char(13), SubString(PROPERTIES, CharIndex('Picture=', PROPERTIES) + 8, 100)) - 1) ImageID
from FO_GUIDEFS where FO_CONFIGURATOR_ID=@p1 and OBJ_TYP='TImage' and PROPERTIES like '%Source=Database%'
)";

            // The subquery takes up to 100 characters after 'Picture=' (8 characters, hence the
            // +8) and cuts them before the first carriage return; for PROPERTIES 'Picture=X1'
            // followed by CR, CharIndex gives 1, the substring starts at 9, CR sits at 3 in it,
            // and Left(...,2) yields 'X1', which is matched against IMAGEID.
            var accessor = trm.Database.CreateSqlStringAccessor<StammImageItem>(SQLSelect, new OneParameterMapper(), fieldMapper);
            StammImages result = new StammImages();

            foreach (StammImageItem tempStammImageItem in accessor.Execute(ConfiguratorID))
            {
                tempStammImageItem.AcceptChanges();
                result.Add(tempStammImageItem);
            }

            trm.Dispose();
            return result;
        }

        #endregion

        #region LoadStammImages()
        /// <summary>
        /// Loads every row with all columns, no ordering and no per-item callback.
        /// </summary>
        public StammImages LoadStammImages()
        {
            return SelectStammImages(null, null, null);
        }
        /// <summary>
        /// Loads only the seven listed columns, without IMAGEID, so the items carry header data;
        /// GetFullMap2 is the mapper used with these reduced column lists.
        /// </summary>
        public StammImages LoadStammImagesHeader(Guid? imageID)
        {
            IRowMapper<StammImageItem> fieldMapper = StammImageItemHelper.GetFullMap2();
            TransactionManager trm = DataRepository.Provider.CreateTransaction();
            string SQLSelect = "select STAMM_IMAGES_ID, FILETYPE, DESCRIPTION, WIDTH, HEIGHT, HASHCODE, STAMM_CATEGORIES_ID from STAMM_IMAGES";
            // With a null imageID no WHERE is added and all rows are returned; otherwise the Guid
            // is written into the SQL text in its hyphenated form and at most the matching row
            // comes back.
            if (imageID != null)
                SQLSelect += String.Format(" where STAMM_IMAGES_ID='{0}'", imageID);
            DataAccessor<StammImageItem> accessor = trm.Database.CreateSqlStringAccessor<StammImageItem>(SQLSelect, fieldMapper);
            StammImages result = new StammImages();

            foreach (StammImageItem tempStammImageItem in accessor.Execute())
            {
                tempStammImageItem.AcceptChanges();
                result.Add(tempStammImageItem);
            }

            trm.Dispose();
            return result;
        }
        #endregion

        #region GetAppliedImageInfo
        /// <summary>
        /// Collects four lists of places where the image is referenced: attribute definitions,
        /// attribute values, GUI definitions and custom tools. Each query runs directly on the
        /// provider's current database without a TransactionManager, and each list is created even
        /// if its query returns no rows.
        /// </summary>
        public AppliedImageInfo GetAppliedImageInfo(Guid imageID)
        {
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = DataRepository.Provider.CurrentDatabase;
            AppliedImageInfo result = new AppliedImageInfo();

            // ListOfAttributeDefinitions
            result.ListOfAttributeDefinitions = new ListOfAttributeDefinitions();
            // ORDER BY 1,2,3 sorts by the selected column positions, here configurator
            // description, code and attribute name.
            string SQLSelect = @"select c.KFBENENN, c.KFCODE, m.NAME FROM FO_CONFIGURATORKP c, FO_MERKMALDEF m WHERE m.FO_CONFIGURATORKP_ID=c.FO_CONFIGURATORKP_ID 
                                                                                              and m.STAMM_IMAGES_ID=@STAMM_IMAGES_ID ORDER BY 1,2,3";
            using (DbCommand cmd = db.GetSqlStringCommand(SQLSelect))
            {
                db.AddInParameter(cmd, "@STAMM_IMAGES_ID", DbType.Guid, imageID);
                using (IDataReader reader = db.ExecuteReader(cmd))
                {
                    using (NullableDataReader nullableReader = new NullableDataReader(reader))
                        while (nullableReader.Read())
                        {
                            AppliedImageAttrDef applImgAttrDef = new AppliedImageAttrDef();
                            applImgAttrDef.ConfiguratorDescription = nullableReader.GetNullableString(0);
                            applImgAttrDef.ConfiguratorName = nullableReader.GetNullableString(1);
                            applImgAttrDef.Name = nullableReader.GetNullableString(2);
                            result.ListOfAttributeDefinitions.Add(applImgAttrDef);
                        }
                }
            }

            // ListOfAttributeValues
            result.ListOfAttributeValues = new ListOfAttributeValues();
            // Values are found through their own STAMM_IMAGES_ID, then joined up to their
            // definition and configurator; sorting skips the configurator code column.
            SQLSelect = @"select c.KFBENENN, c.KFCODE, m.NAME, v.MWERT FROM FO_CONFIGURATORKP c, FO_MERKMALDEF m, FO_MERKMALVAL v 
                          WHERE m.FO_CONFIGURATORKP_ID=c.FO_CONFIGURATORKP_ID and v.FO_MERKMALDEF_ID=m.FO_MERKMALDEF_ID 
                          and v.STAMM_IMAGES_ID=@STAMM_IMAGES_ID ORDER BY 1,3,4";
            using (DbCommand cmd = db.GetSqlStringCommand(SQLSelect))
            {
                db.AddInParameter(cmd, "@STAMM_IMAGES_ID", DbType.Guid, imageID);
                using (IDataReader reader = db.ExecuteReader(cmd))
                {
                    using (NullableDataReader nullableReader = new NullableDataReader(reader))
                        while (nullableReader.Read())
                        {
                            AppliedImageAttrVal applImgAttrVal = new AppliedImageAttrVal();
                            applImgAttrVal.ConfiguratorDescription = nullableReader.GetNullableString(0);
                            applImgAttrVal.ConfiguratorName = nullableReader.GetNullableString(1);
                            applImgAttrVal.Name = nullableReader.GetNullableString(2);
                            applImgAttrVal.AttributeValue = nullableReader.GetNullableString(3);
                            result.ListOfAttributeValues.Add(applImgAttrVal);
                        }
                }
            }

            // ListOfGuidefs
            result.ListOfGUIDefinitions = new ListOfGUIDefinitions();
            // A GUI object counts as a user when its STAMM_IMAGES_ID matches or when its
            // PROPERTIES text contains the image id after BackgroundImageId= or Picture=, so one
            // object can match by more than one condition but is still a single row.
            SQLSelect = @"select c.KFBENENN, c.KFCODE, v.VERSION, g.OBJ_NAME FROM FO_CONFIGURATORKP c, FO_CONFIGURATOR v, FO_GUIDEFS g
                                                                                              WHERE v.FO_CONFIGURATORKP_ID = c.FO_CONFIGURATORKP_ID and g.FO_CONFIGURATOR_ID = v.FO_CONFIGURATOR_ID
                                                                                              and ((g.STAMM_IMAGES_ID = @STAMM_IMAGES_ID) or
                                                                                              (g.PROPERTIES like @BGIMC) or (g.PROPERTIES like @PICTURE))
                                                                                              ORDER BY 1,3,4";
            using (DbCommand cmd = db.GetSqlStringCommand(SQLSelect))
            {
                db.AddInParameter(cmd, "@STAMM_IMAGES_ID", DbType.Guid, imageID);
                // The Guid is formatted into the pattern in its hyphenated form and wrapped in %
                // so LIKE finds it anywhere in PROPERTIES, e.g. %Picture=<guid>%.
                db.AddInParameter(cmd, "@BGIMC", DbType.String, String.Format("%BackgroundImageId={0}%", imageID));
                db.AddInParameter(cmd, "@PICTURE", DbType.String, String.Format("%Picture={0}%", imageID));
                using (IDataReader reader = db.ExecuteReader(cmd))
                {
                    using (NullableDataReader nullableReader = new NullableDataReader(reader))
                        while (nullableReader.Read())
                        {
                            AppliedImageGuiDef applImgAttrVal = new AppliedImageGuiDef();
                            applImgAttrVal.ConfiguratorDescription = nullableReader.GetNullableString(0);
                            applImgAttrVal.ConfiguratorName = nullableReader.GetNullableString(1);
                            applImgAttrVal.Version = nullableReader.GetNullableString(2);
                            applImgAttrVal.ObjectName = nullableReader.GetNullableString(3);
                            result.ListOfGUIDefinitions.Add(applImgAttrVal);
                        }
                }
            }

            // Custom Tools
            result.ListOfCustomTools = new ListOfCustomTools();
            // Returns the tool texts for tools that use the image, limited to the dictionary
            // entries in one language.
            SQLSelect = @"select OBJTEXT from SYS_TOOLSDICTIONARY where SYS_TOOLS_ID in
                                                                                              (select SYS_TOOLS_ID from SYS_TOOLS where STAMM_IMAGES_ID = @STAMM_IMAGES_ID)
                                                                                              and SPRACHE = @SPRACHE";
            using (DbCommand cmd = db.GetSqlStringCommand(SQLSelect))
            {
                db.AddInParameter(cmd, "@STAMM_IMAGES_ID", DbType.Guid, imageID);
                // The language comes from the startup-info repository resolved with
                // _CoreStartupInfo, so the custom tool list follows the logged-in user's language.
                db.AddInParameter(cmd, "@SPRACHE", DbType.String, DataRepository.Repository<ICoreStartupInfo>(_CoreStartupInfo).LoginLanguage);
                using (IDataReader reader = db.ExecuteReader(cmd))
                {
                    using (NullableDataReader nullableReader = new NullableDataReader(reader))
                        while (nullableReader.Read())
                        {
                            // AppliedImageGuiDef is reused for tools with only ObjectName filled;
                            // the configurator fields stay unset.
                            AppliedImageGuiDef customTools = new AppliedImageGuiDef();
                            customTools.ObjectName = nullableReader.GetNullableString(0);
                            result.ListOfCustomTools.Add(customTools);
                        }
                }
            }

            return result;
        }
        #endregion

        #region GetImagesWithHashCode
        /// <summary>
        /// Get a image based on its hash code parameter
        /// </summary>
        public StammImages GetImagesWithHashCode(string HashCode)
        {
            // Stays null when no row matches, so callers get null rather than an empty collection.
            StammImages result = null;
            using (TransactionManager trm = DataRepository.Provider.CreateTransaction())
            {
                IRowMapper<StammImageItem> fieldMapper  = StammImageItemHelper.GetFullMap2();
                string                     SQLSelect    = string.Format("select STAMM_IMAGES_ID, IMAGEID, FILETYPE, DESCRIPTION, WIDTH, HEIGHT, HASHCODE, STAMM_CATEGORIES_ID from STAMM_IMAGES where HASHCODE = @p1");
                using (DbCommand dbCommand = trm.Database.GetSqlStringCommand(SQLSelect))
                {
                    new OneParameterMapper().AssignParameters(dbCommand, new object[] { HashCode }.Select(x => x ?? DBNull.Value).ToArray());

                    using (NullableDataReader reader = new NullableDataReader(trm.Database.ExecuteReader(dbCommand)))
                    {
                        // Only the first matching row is read, so the returned collection holds at
                        // most one item even if several rows share the hash code.
                        if (reader.Read()) 
                        {
                            StammImageItem tempStammImageItem = new StammImageItem();
                            tempStammImageItem = fieldMapper.MapRow(reader);

                            tempStammImageItem.AcceptChanges();
                            if (result == null)
                                result = new StammImages();
                            result.Add(tempStammImageItem);
                        }
                    }
                }
            }

            // A null HashCode argument was sent as DBNull.Value by the Select above.
            return result;
        }
        #endregion

        #region GetImageWithDescription
        /// <summary>
        /// Get a image based on its description parameter
        /// </summary>
        public StammImages GetImageWithDescription(string description)
        {
            // Same pattern as GetImagesWithHashCode: null when nothing matches, otherwise a
            // collection with the first row whose DESCRIPTION equals the argument.
            StammImages result = null;
            using (TransactionManager trm = DataRepository.Provider.CreateTransaction())
            {
                IRowMapper<StammImageItem> fieldMapper  = StammImageItemHelper.GetFullMap2();
                string                     SQLSelect    = string.Format("select STAMM_IMAGES_ID, IMAGEID, FILETYPE, DESCRIPTION, WIDTH, HEIGHT, HASHCODE, STAMM_CATEGORIES_ID from STAMM_IMAGES where DESCRIPTION = @p1");
                using (DbCommand dbCommand = trm.Database.GetSqlStringCommand(SQLSelect))
                {
                    new OneParameterMapper().AssignParameters(dbCommand, new object[] { description }.Select(x => x ?? DBNull.Value).ToArray());

                    using (NullableDataReader reader = new NullableDataReader(trm.Database.ExecuteReader(dbCommand)))
                    {
                        // Only one row is read; further rows with the same description are
                        // ignored.
                        if (reader.Read())
                        {
                            StammImageItem tempStammImageItem = new StammImageItem();
                            tempStammImageItem = fieldMapper.MapRow(reader);

                            tempStammImageItem.AcceptChanges();
                            if (result == null)
                                result = new StammImages();
                            result.Add(tempStammImageItem);
                        }
                    }
                }
            }

            return result;
        }
        #endregion
        #endregion

        #region Konstruktoren
        /// <summary>
        /// Leaves _CoreStartupInfo null, which is then what Save and GetAppliedImageInfo pass on.
        /// </summary>
        public SqlStammImagesRepository()
        { }

        /// <summary>
        /// Stores the startup info used for saving and for the login language of the custom tool
        /// lookup.
        /// </summary>
        public SqlStammImagesRepository(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ICoreStartupInfo coreStartupInfo)
        {
            _CoreStartupInfo = coreStartupInfo;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Returns the static provider shared with all queries here, not one held by this instance.
        /// </summary>
        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ILeegooBuilderProvider CurrentProvider
        {
            get { return DataRepository.Provider; }
        }
        #endregion  

        #region Loader Functions

        #region LoadByPrimaryKey()
        public StammImageItem LoadByPrimaryKey(global::System.Guid primaryKeyValue)
        {
            return SelectStammImages(String.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null).SingleOrDefault();
        }
        #endregion

        #region SelectStammImages()

        /// <summary>
        /// Passes no parameter mapper or values, so the where text must contain literal values
        /// rather than parameter markers.
        /// </summary>
        public StammImages SelectStammImages(string where, string orderby, Action<StammImageItem> doForAll)
        {
            return SelectStammImages(where, orderby, null, null, doForAll);
        }
        public StammImageItem LoadByPrimaryKey(global::System.Guid primaryKeyValue, bool isQueryControlFields)
        {
            return SelectStammImages(String.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null, isQueryControlFields).SingleOrDefault();
        }

        public StammImages SelectStammImages(string where, string orderby, Action<StammImageItem> doForAll, bool isQueryControlFields)
        {
            return SelectStammImages(where, orderby, null, null, doForAll, isQueryControlFields);
        }
        /// <summary>
        /// Overloads taking a FilterQueryBuilder use its where clause, order, parameters and row
        /// limit; MaxRowNumberUnlimited turns the limit into -1, which means no TOP.
        /// </summary>
        public StammImages SelectStammImages(FilterQueryBuilder fqb, Action<StammImageItem> doForAll, bool isQueryControlFields)
        {
            // For example MaxRowNumberUnlimited false with MaxRowNumber 50 passes 50, giving
            // 'Select Top 50 ...'.
            long MaxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return SelectStammImages(MaxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
        }
        public StammImages SelectStammImages(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<StammImageItem> doForAll, bool isQueryControlFields)
        {
            return SelectStammImages(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
        }

        public StammImages SelectStammImages(FilterQueryBuilder fqb, Action<StammImageItem> doForAll)
        {
            long MaxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return SelectStammImages(MaxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
        }

        public StammImages SelectStammImages(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<StammImageItem> doForAll)
        {
            return SelectStammImages(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
        }




        /// <summary>
        /// Core loader that every SelectStammImages and LoadByPrimaryKey overload reaches. It
        /// builds the SQL text, binds optional parameters, maps every row, runs doForAll on it
        /// before AcceptChanges, and always returns a collection, empty when nothing matches.
        /// </summary>
        public StammImages SelectStammImages(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<StammImageItem> doForAll, bool isQueryControlFields)
        {
            // Control-field queries add the ModifierName and CreatorName columns, so they need
            // GetFullMap1 instead of GetFullMap.
            IRowMapper<StammImageItem> fieldMapper = isQueryControlFields ? StammImageItemHelper.GetFullMap1() : StammImageItemHelper.GetFullMap();
            StammImages result = new StammImages();

            ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.LeegooBuilderProvider prov = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataRepository.Provider;
            using (TransactionManager trm = prov.CreateTransaction())
            {
                // Null or empty where and orderby leave their clause out entirely; otherwise the
                // keyword is prefixed with a leading space so the parts can be joined directly.
                string whereclause = String.IsNullOrEmpty(where) ? String.Empty : String.Format(" Where {0}", where);
                string orderbyclause = String.IsNullOrEmpty(orderby) ? String.Empty : String.Format(" Order By {0}", orderby);
                // Without control fields, where 'X=1', orderby 'Y' and no limit give 'Select  *
                // from dbo.<table> Where X=1 Order By Y'. With control fields, two left outer
                // joins on SYS_BENUTZER through CHG_USER and REC_USER add the user names, and rows
                // without a matching user keep null names.
                string SQLSelect = isQueryControlFields ? String.Format
                    (
                      "Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER\r\n    \t\t   \t\t" +
                      "Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}"
                      , MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, whereclause, orderbyclause
                    ) : String.Format("Select {0} * from dbo.{1}{2}{3}", MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, whereclause, orderbyclause);
                using (DbCommand dbCommand = trm.Database.GetSqlStringCommand(SQLSelect))
                {
                    // Every generic select and count uses the provider's configured timeout
                    // instead of the command default.
                    dbCommand.CommandTimeout = prov.DefaultCommandTimeout;
                    // Null entries in parameterValues are replaced by DBNull.Value so they are
                    // sent as SQL NULL.
                    if(parameterMapper != null)
                        parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => x ?? DBNull.Value).ToArray());

                    using (NullableDataReader reader = new NullableDataReader(trm.Database.ExecuteReader(dbCommand)))
                    {
                        while (reader.Read())
                        {
                            // doForAll sees each item before AcceptChanges, so whatever it sets is
                            // part of the state the item is handed out in.
                            StammImageItem tempStammImageItem = fieldMapper.MapRow(reader);
                            if (doForAll != null)
                                doForAll(tempStammImageItem);
                            tempStammImageItem.AcceptChanges();
                            result.Add(tempStammImageItem);
                        }
                    }
                }
            }

            return result;
        }
        #endregion
        
        #endregion

        #region Save Functions
        /// <summary>
        /// Save method for StammImageItem
        /// </summary>
        public CoreErrorInfo Save(StammImageItem stammImageItem)
        {
            // Wraps the single item in a list so both public Save forms share one transactional
            // path.
            List<StammImageItem> lsi = new List<StammImageItem>();
            lsi.Add(stammImageItem);
            
            return Save((IList<StammImageItem>)lsi);
        }

        /// <summary>
        /// Save method for list of StammImageItem
        /// </summary>
        public CoreErrorInfo Save(IList<StammImageItem> stammImages)
        {
            // Stays null on success; a CoreErrorInfo is returned instead of throwing when saving
            // fails.
            CoreErrorInfo result = null;

            using (TransactionManager trm = DataRepository.Provider.CreateTransaction())
            {
                // The whole list is written in one transaction, so an exception for any item rolls
                // back the items saved before it.
                trm.BeginTransaction();
                try
                {
                    Save(trm, stammImages);
                    trm.Commit();
                }
                catch (Exception ex)
                {
                    // Any exception is caught, rolled back and converted into the returned
                    // CoreErrorInfo.
                    trm.Rollback();
                    result = new CoreErrorInfo(ex);
                }
            }

            return result;
        }

       
        /// <summary>
        /// Internal form for callers that already own a transaction; it neither begins nor commits
        /// one.
        /// </summary>
        internal void Save(TransactionManager trm, StammImageItem stammImageItem)
        {
            List<StammImageItem> lsi = new List<StammImageItem>();
            lsi.Add(stammImageItem);
            
            Save(trm, (IList<StammImageItem>)lsi);
        }

       
        /// <summary>
        /// Writes the items inside the caller's transaction; commit and rollback stay with the
        /// caller.
        /// </summary>
        internal void Save(TransactionManager trm, IList<StammImageItem> stammImages)
        {
            // All three callbacks passed to DataHelper.Save are empty, so no extra per-item work
            // is added here; the startup info goes along unchanged.
            DataHelper.Save<StammImageItem>(trm, stammImages, delegate(TransactionManager tm, StammImageItem p) {}
                , delegate (TransactionManager tm, StammImageItem p) {}, delegate(StammImageItem p) {}, _CoreStartupInfo);
        }


        #endregion



        #region Query GetRowCount
        /// <summary>
        /// Counts with the builder's where clause and parameters; its order and row limit are not
        /// used for counting.
        /// </summary>
        public int CountStammImages(FilterQueryBuilder fqb)
        {
            return CountStammImages(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
        }

        public int CountStammImages(string where)
        {
            return CountStammImages(where, null, null);
        }

        /// <summary>
        /// Wraps the filtered select in a derived table and counts its rows; the where text can
        /// refer to the table through the alias _main.
        /// </summary>
        public int CountStammImages(string where, IParameterMapper parameterMapper, object[] parameterValues)
        {
            int rowNumber = -1;

            ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.LeegooBuilderProvider prov = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataRepository.Provider;
            using (TransactionManager trm = prov.CreateTransaction())
            {


                string whereclause = String.IsNullOrEmpty(where) ? String.Empty : String.Format(" Where {0}", where);
                // With where 'X=1' this gives 'select count(0) from (Select * from dbo.<table> as
                // _main Where X=1) as _sq_'.
                string SQLSelect = String.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, whereclause);
                using (DbCommand dbCommand = trm.Database.GetSqlStringCommand(SQLSelect))
                {
                    dbCommand.CommandTimeout = prov.DefaultCommandTimeout;
                    // Parameters are bound only when values are supplied; the one-argument
                    // overload passes none.
                    if (parameterValues != null)
                        parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => x ?? DBNull.Value).ToArray());

                    // The scalar result is cast to int and replaces the initial -1.
                    rowNumber = (int)trm.Database.ExecuteScalar(dbCommand);
                }
            }

            return rowNumber;
        }
        #endregion
    }
}

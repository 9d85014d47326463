/*
 * Loads categories from SQL Server as trees or flat lists, and saves them back. Load reads every
 * category row and LoadCategories reads one category with its descendants; both then fetch the
 * dictionary entries for all loaded ids in one batch through GetCategoryDictionary, and build a
 * Categories tree whose nodes DoForAll fills from rows. The SelectCategories overloads all end in
 * one method that builds a SELECT with optional TOP, WHERE, ORDER BY and user-name joins, and maps
 * each row to a Category. The Save methods write categories together with their dictionaries, and
 * the tree save orders inserts and deletes by depth. CommandTimeout is set from the provider
 * default when the repository is constructed.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Images;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Dictionary;
using Microsoft.Practices.EnterpriseLibrary.Data;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constants;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;

#endregion

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Images
{
    public class SqlCategoriesRepository : ICategoriesRepository
    {
        #region " CreateCategories "

        /// <summary>
        /// Reads the whole category table into a DataSet, loads every dictionary entry for those
        /// ids, and builds the tree from the rows; this query runs with the database default
        /// timeout, not CommandTimeout.
        /// </summary>
        public Categories Load()
        {
            var db = (SqlDatabase) DataRepository.Provider.CurrentDatabase;
            DataSet dataSet;
            using (DbCommand dbCommand = db.GetSqlStringCommand("Select * from" + " dbo." + dbTableName))
            {
                dataSet = db.ExecuteDataSet(dbCommand);
            }

            var dt = dataSet.Tables[0];
            var c = new Categories();
            var ids = new List<Guid>();
            for (int idx = 0; idx < dt.Rows.Count; idx++)
            {
                // The id column is cast straight to Guid, so every row must hold a non-null
                // uniqueidentifier here.
                ids.Add((Guid) dt.Rows[idx]["STAMM_CATEGORIES_ID"]);
            }
            // A single batched query for all ids, rather than one query per category.
            Dictionary<Guid, CategoryDictionary> catDic = GetCategoryDictionary(ids);

            c.BeginInit();
            // Rows are keyed by STAMM_CATEGORIES_ID and linked by PARENT; the callback captures
            // catDic so each node gets its dictionary while the tree is built.
            new TreeStructureCreator("STAMM_CATEGORIES_ID", "PARENT").CreateAllTreeStructureItems(c, dt, (Category x, DataRow y) => DoForAll(x, y, catDic));
            c.EndInit();
            // The table is disposed only after the tree is built, because DoForAll reads the rows
            // during CreateAllTreeStructureItems.
            dt.Dispose();
            dataSet.Dispose();

            return c;

        }

        /// <summary>
        /// Returns the category with primaryKey and its whole subtree; an unknown key yields an
        /// empty table, no dictionary entries and an empty Categories.
        /// </summary>
        public Categories LoadCategories(Guid primaryKey)
        {
            Dictionary<Guid, CategoryDictionary> catDic;

            var c = new Categories();
            var db = (SqlDatabase)DataRepository.Provider.CurrentDatabase;
            // The recursive CTE starts from the requested row and repeatedly adds rows whose
            // PARENT is an id already found; for A with child B and grandchild C it returns A, B,
            // C. SQL Server's default recursion limit of 100 applies to the depth of the chain.
            var TEMPLATE_SQL = @"
with classtree as
(select p.STAMM_CATEGORIES_ID
      ,p.PARENT
      ,p.[TYPE]
      ,p.REC_DATE
      ,p.CHG_DATE
      ,p.REC_USER
      ,p.CHG_USER FROM STAMM_CATEGORIES p where p.STAMM_CATEGORIES_ID=@STAMM_CATEGORIES_ID
UNION ALL
select c.STAMM_CATEGORIES_ID, c.PARENT, c.[type], c.REC_DATE, c.CHG_DATE, c.REC_USER, c.CHG_USER FROM STAMM_CATEGORIES c 
inner join classtree t on t.STAMM_CATEGORIES_ID= c.PARENT
)

select * FROM classtree
";

            DataTable dt;
            DataSet ds;
            using (DbCommand dbCommand = db.GetSqlStringCommand(TEMPLATE_SQL))
            {
                dbCommand.CommandTimeout = CommandTimeout;

                DbParameter param = dbCommand.CreateParameter();
                param.DbType = DbType.Guid;
                param.Direction = ParameterDirection.Input;
                param.ParameterName = "@STAMM_CATEGORIES_ID";
                param.Value = primaryKey;
                dbCommand.Parameters.Add(param);
                ds = db.ExecuteDataSet(dbCommand);
                dt = ds.Tables[0];
                var id = new List<Guid>();
                for (int idx = 0; idx < dt.Rows.Count; idx++)
                {
                    id.Add((Guid) dt.Rows[idx]["STAMM_CATEGORIES_ID"]);
                }
                // Runs on its own connection, after the subtree rows have already been read into
                // dt.
                catDic = GetCategoryDictionary(id);
            }
            c.BeginInit();
            new TreeStructureCreator("STAMM_CATEGORIES_ID", "PARENT").CreateAllTreeStructureItems(c, dt, (Category x, DataRow y) => DoForAll(x, y, catDic));
            c.EndInit();

            dt.Dispose();
            ds.Dispose();

            return c;
        }

        /// <summary>
        /// Per-row callback for both tree loaders: fills the category from its row, then attaches
        /// the entries loaded for its id.
        /// </summary>
        private void DoForAll(Category category, DataRow dataRow, Dictionary<Guid, CategoryDictionary> catDic)
        {
            CategoryHelper.FullMap(category, dataRow);
            // GetCategoryDictionary only adds keys for categories that have at least one entry, so
            // a category without dictionary rows gets an empty dictionary.
            CategoryDictionary dictionary;
            category.Dictionary = catDic.TryGetValue(category.CategoryID, out dictionary) ? dictionary : new CategoryDictionary();
        }

        /// <summary>
        /// Maps each category id to its dictionary entries; ids with no entries get no key, and an
        /// empty id list returns an empty map.
        /// </summary>
        private Dictionary<Guid, CategoryDictionary> GetCategoryDictionary(IList<Guid> dicIDs)
        {
            // The ids go to the server as an XML fragment of Value elements instead of a long IN
            // list.
            string xmlString = CoreHelper.GetXMLFragment(dicIDs, false, "Value", "a");

            var db = (SqlDatabase)DataRepository.Provider.CurrentDatabase;
            // An explicit connection is opened and assigned to the command, so the batch that
            // creates and fills the session-scoped #TempTable runs on one session.
            DbConnection dbConnection = db.CreateConnection();
            dbConnection.Open();

            // The batch shreds the XML into a keyed temp table and joins the dictionary table
            // against it, returning every entry of every requested category.
            String TEMPLATE_SQL = @"begin
        CREATE TABLE #TempTable(
             [CATEGORY_ID] [uniqueidentifier] PRIMARY KEY
        ) ON [PRIMARY]

        INSERT INTO #TempTable(CATEGORY_ID)
            SELECT [R].[nref].value('Value[1]', 'uniqueidentifier') CATEGORY_ID
            FROM  @XML_ITEMS.nodes('/Values') AS R(nref) OPTION (OPTIMIZE FOR ( @XML_ITEMS = NULL ))

        Select * From STAMM_CATEGORIESDICTIONARY cd, #TempTable tt Where cd.STAMM_CATEGORIES_ID = tt.CATEGORY_ID

end
";

            var ret = new Dictionary<Guid, CategoryDictionary>();

            using (DbCommand dbCommand = db.GetSqlStringCommand(TEMPLATE_SQL))
            {
                dbCommand.Connection = dbConnection;
                dbCommand.CommandTimeout = CommandTimeout;
                var paramother = dbCommand.CreateParameter();
                paramother.DbType = DbType.Xml;
                paramother.Direction = ParameterDirection.Input;
                paramother.ParameterName = "@XML_ITEMS";
                paramother.Value = xmlString;
                dbCommand.Parameters.Add(paramother);

                using (IDataReader dataReader = dbCommand.ExecuteReader())
                {
                    using (var reader = new NullableDataReader(dataReader))
                    {
                        while (reader.Read())
                        {
                            var tmpEntity = new CategoryDictionaryEntry();
                            CategoryDictionaryEntryHelper.FullMap(tmpEntity, reader);
                            // Marks the freshly read entry as unchanged, so change tracking starts
                            // from the loaded values.
                            tmpEntity.AcceptChanges();
                            CategoryDictionary v;
                            // Groups entries by category; the first entry for an id creates its
                            // dictionary. CategoryID.Value throws if a row has no category id.
                            if (!ret.TryGetValue(tmpEntity.CategoryID.Value, out v))
                            {
                                v = new CategoryDictionary();
                                ret[tmpEntity.CategoryID.Value] = v;
                            }
                            v.Add(tmpEntity);

                        }
                    }
                }
            }
            dbConnection.Close();
            dbConnection.Dispose();
            return ret;
        }

        #endregion

        /// <summary>
        /// Gives every command that sets CommandTimeout the provider's default.
        /// </summary>
        private void OnCreated()
        {
            CommandTimeout = DataRepository.Provider.DefaultCommandTimeout;
        }

        public SqlCategoriesRepository()
        {
            OnCreated();
        }

        public ILeegooBuilderProvider CurrentProvider => DataRepository.Provider;

        public Category LoadByPrimaryKey(Guid primaryKeyValue)
        {
            return SelectCategories(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null,
                new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue },
                null).SingleOrDefault();
        }


        public TrackableCollection<Category> SelectCategories(string where, string orderby, Action<Category> doForAll)
        {
            return SelectCategories(where, orderby, null, null, doForAll);
        }


        public Category LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
        {
            return SelectCategories(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null,
                new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue },
                null, isQueryControlFields).SingleOrDefault();
        }
        public TrackableCollection<Category> SelectCategories(string where, string orderby, Action<Category> doForAll, bool isQueryControlFields)
        {
            return SelectCategories(where, orderby, null, null, doForAll, isQueryControlFields);
        }

        /// <summary>
        /// An unlimited builder is passed on as -1, which the core overload reads as "no TOP
        /// clause".
        /// </summary>
        public TrackableCollection<Category> SelectCategories(FilterQueryBuilder fqb, Action<Category> doForAll, bool isQueryControlFields)
        {
            var maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return SelectCategories(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, (object[])fqb.ParamsValue, doForAll, isQueryControlFields);
        }

        public TrackableCollection<Category> SelectCategories(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<Category> doForAll, bool isQueryControlFields)
        {
            return SelectCategories(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
        }
        public TrackableCollection<Category> SelectCategories(FilterQueryBuilder fqb, Action<Category> doForAll)
        {
            var maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return SelectCategories(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, (object[])fqb.ParamsValue, doForAll, false);
        }
        public TrackableCollection<Category> SelectCategories(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<Category> doForAll)
        {
            return SelectCategories(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
        }

        /// <summary>
        /// Core query: where and orderby are inserted as raw SQL text, so values must come in
        /// through the mapper. Example: MaxRowNumber 10, where "PARENT IS NULL", no orderby gives
        /// "Select Top 10 * from dbo.&lt;table&gt; Where PARENT IS NULL".
        /// </summary>
        public TrackableCollection<Category> SelectCategories(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<Category> doForAll, bool isQueryControlFields)
        {
            // The second mapper also reads ModifierName and CreatorName, which only the joined
            // query supplies.
            IRowMapper<Category> mapper = isQueryControlFields ? CategoryHelper.GetFullMap1() : CategoryHelper.GetFullMap();
            var c = new TrackableCollection<Category>();
            using (var manager = DataRepository.Provider.CreateTransaction())
            {
                string whereClause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
                string orderClause = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);

                string commandText;
                // Left outer joins keep categories whose CHG_USER or REC_USER matches no user row;
                // the names then come back as NULL.
                if (isQueryControlFields)
                    commandText = string.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		   Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}", (MaxRowNumber == -1) ? string.Empty : "Top " + MaxRowNumber, dbTableName, whereClause, orderClause);
                else
                    commandText = string.Format("Select {0} * from dbo.{1}{2}{3}", (MaxRowNumber == -1) ? string.Empty : "Top " + MaxRowNumber, dbTableName, whereClause, orderClause);
                
                using (DbCommand dbCommand = manager.Database.GetSqlStringCommand(commandText))
                {
                    if (parameterMapper != null)
                    {
                        // ADO.NET treats a null parameter value as not supplied, so nulls become
                        // DBNull.Value. parameterValues must be non-null whenever a mapper is
                        // given.
                        parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
                    }
                    using (var dataReader = new NullableDataReader(manager.Database.ExecuteReader(dbCommand)))
                    {
                        while (dataReader.Read())
                        {
                            var l = mapper.MapRow(dataReader);
                            // The callback runs before AcceptChanges, so changes it makes count as
                            // part of the loaded state.
                            if (doForAll != null)
                            {
                                doForAll(l);
                            }
                            l.AcceptChanges();
                            c.Add(l);
                        }
                    }
                }
            }
            return c;
        }

        /// <summary>
        /// Returns null on success, or the caught exception wrapped in CoreErrorInfo; no
        /// transaction is opened here.
        /// </summary>
        public CoreErrorInfo Save(Category category)
        {
            CoreErrorInfo errors = null;
            try
            {
                save(category);
            }
            catch (Exception ex)
            {
                errors = new CoreErrorInfo(ex);
            }
            return errors;
        }
        private void save(Category category)
        {
            // AfterSave is passed as the after-save step, so the category's dictionary is written
            // along with it.
            new[] { category }.Save(null, AfterSave, p => { });
        }

        /// <summary>
        /// Saves the whole tree in one transaction; any exception rolls back all of it and is
        /// returned as CoreErrorInfo.
        /// </summary>
        public CoreErrorInfo Save(Categories categories)
        {
            CoreErrorInfo errors = null;
            using (var tm = DataRepository.Provider.CreateTransaction())
            {
                tm.BeginTransaction();
                try
                {
                    Save(tm, categories);
                    tm.Commit();
                }
                catch (Exception ex)
                {
                    tm.Rollback();
                    errors = new CoreErrorInfo(ex);
                }
            }
            return errors;
        }

        /// <summary>
        /// Writes the category's dictionary entries in the same transaction as the category itself.
        /// </summary>
        private void AfterSave(TransactionManager tm, Category category)
        {
            DataHelper.Save(tm, category.Dictionary, null, null, null);
        }
        public void Save(TransactionManager trm, Categories categories)
        {
            // Skip(1) leaves out the first depth-first item, the root tree item, which is not
            // saved.
            var enu = categories.Root.RootTreeItem;

            // Live nodes are saved in depth-first order, so each parent is written before its
            // children.
            DataHelper.Save(trm, enu.DepthFirstEnumerator.Skip(1).Where(x => x.State() != ObjectState.Deleted), null, AfterSave, p => { });
            // Deleted nodes are saved in reversed depth-first order, children before parents: for
            // a deleted chain A, B, C the order is C, B, A.
            DataHelper.Save(trm, enu.DepthFirstEnumerator.Skip(1).Where(x => x.State() == ObjectState.Deleted).Reverse(), null, AfterSave, p => { });
        }
        public int CountCategories(FilterQueryBuilder fqb)
        {
            return CountCategories(fqb.WhereClause, fqb.ParamsMapper, (object[])fqb.ParamsValue);
        }
        public int CountCategories(string where)
        {
            return CountCategories(where, null, null);
        }
        /// <summary>
        /// Wraps the filtered select in a subquery aliased _main, so a where clause may qualify
        /// columns as _main.X. Parameters are bound only when parameterValues is non-null.
        /// </summary>
        public int CountCategories(string where, IParameterMapper parameterMapper, object[] parameterValues)
        {
            var v = -1;
            using (var manager = DataRepository.Provider.CreateTransaction())
            {
                string whereClause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
                string commandText = string.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, whereClause);

                using (DbCommand dbCommand = manager.Database.GetSqlStringCommand(commandText))
                {
                    if (parameterValues != null)
                    {
                        parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
                    }
                    // count(0) returns an int in SQL Server, which the cast relies on.
                    v = (int)manager.Database.ExecuteScalar(dbCommand);
                }
            }
            return v;
        }

        /// <summary>
        /// The table name and key column are resolved once per type from Category's mapping and
        /// used by every generated query.
        /// </summary>
        private static string dbTableName = typeof (Category).GetTableName();

        /// <summary>
        /// Single() requires Category to have exactly one key property; otherwise the type
        /// initializer throws on first use.
        /// </summary>
        private static string dbFieldNamePrimaryKey =
            typeof (Category).GetFieldName(typeof (Category).KeyPropertiesCache().Single().Name);

        /// <summary>
        /// Set by the constructor and applied to the subtree, dictionary and count queries.
        /// </summary>
        private int CommandTimeout;
    }
}

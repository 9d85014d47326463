/*
 * Reads and writes construction kit items, which are rows of one table whose name and key, parent,
 * master-structure and sequence columns are resolved once from the ConstructionKitItem mapping.
 * Loading a whole kit selects every row of one master structure, ordered by parent and then
 * sequence, and hands the table to TreeStructureCreator, which builds the tree between BeginInit
 * and EndInit. The flat select overloads all funnel into one method that builds a SELECT,
 * optionally with TOP and user-name joins, and maps each reader row. Saves go through
 * DataHelper.Save inside transactions, and deletion runs one SQL batch over a whole subtree. The
 * ICoreStartupInfo given to the constructor is passed to every save and used to stamp control
 * fields.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using NullableReader = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.Orders;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Constructionkit
{
	/// <summary>
	/// Repository for construction kit items; members that stamp control fields or call
	/// DataHelper.Save use the ICoreStartupInfo supplied by the constructor that takes one.
	/// </summary>
	public class SqlConstructionKitRepository : IConstructionKitRepository                                             


	{
	    /// <summary>
	    /// Set only by the constructor taking ICoreStartupInfo; the parameterless constructor
	    /// leaves it null.
	    /// </summary>
	    private ICoreStartupInfo _CoreStartupInfo;

	    #region private consts

		/// <summary>
		/// Column and table names are computed once when the type initializes and reused in every
		/// SQL string below.
		/// </summary>
		private static string dbTableName = DataHelper.GetTableName(typeof(ConstructionKitItem));
        /// <summary>
        /// Single() throws during type initialization unless ConstructionKitItem has exactly one
        /// key property.
        /// </summary>
        private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(ConstructionKitItem), DataHelper.KeyPropertiesCache(typeof(ConstructionKitItem)).Single().Name);
        private static string dbFieldNameParent = DataHelper.GetFieldName(typeof(ConstructionKitItem), "ParentItemID");
        private static string dbFieldNameMasterStructureID = DataHelper.GetFieldName(typeof(ConstructionKitItem), "MasterStructureID");
        private static string dbFieldNameSequentialNumber = DataHelper.GetFieldName(typeof(ConstructionKitItem), "SequentialNumber");
		#endregion


		#region extend methods

        /// <summary>
        /// ConstructionKit 繚ίζé₯&deg;θιG?ικεν?
        /// </summary>
        /// <param name="masterStructureID">繚ί?&deg;&frac12;ιοεζςζιGύκη₯£ες»ββ?id</param>
        /// <returns>ConstructionKitζιιOSη₯?ιζδ»ε½ε»?ιύκη₯η§ιιβΈ</returns>
        public ConstructionKit LoadConstructionKit(Guid masterStructureID)
        {
            // Passing a null header leaves ConstructionKitHeader null on every loaded item.
            return LoadConstructionKit(masterStructureID, null);
        }

        public void LoadConstructionKitToKitHeader(ConstructionKitHeader kitHeader)
        {
             // Each loaded item gets this header as its ConstructionKitHeader before its row is
             // mapped.
             kitHeader.ConstructionKit = LoadConstructionKit(kitHeader.MasterStructureID, kitHeader);
        }
        /// <summary>
        /// Saves the items and, per item, its Element and custom definition values; returns null on
        /// success or a CoreErrorInfo wrapping the caught exception.
        /// </summary>
        public CoreErrorInfo Save(IEnumerable<ConstructionKitItem> items)
        {
            var error = default(CoreErrorInfo);
            try
            {
                // The callback's first argument is passed as the transaction manager to both
                // nested saves, so an item's element and custom values are written on the same tm
                // as the item.
                DataHelper.Save(items, null, (tm, p) =>
                {
                    DataHelper.Save(
                       tm,
                       new Element[] { p.Element },
                       null,
                       null,
                       null,
                       _CoreStartupInfo);
                    DataHelper.Save(
                        tm,
                        p.ConstructionKitCustomDefinitionValues,
                        null,
                        null,
                        null,
                        _CoreStartupInfo);
                }, null, _CoreStartupInfo);

            }
            catch (Exception ex)
            {
                // The exception is not rethrown, so callers must inspect the returned value.
                error = new CoreErrorInfo(ex);
            }
            return error;
        }
		#endregion


		#region IConstructionKitRepository
        /// <summary>
        /// εη₯£?
        /// </summary>
        public ConstructionKitItem NewConstructionKitItem()
        {
			// Fills defaults for a new, unsaved item: a fresh key from the utils repository,
			// NoCoherence 0, both type filters set to Alle and Quantity 1.
			var item = new ConstructionKitItem();
		    item.MasterStructureItemID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid();
            item.NoCoherence = 0;
            item.RelevanceType = RelevanceType.Alle;
            item.StatusType = ConstructionKitStatusType.Alle;
            item.Quantity = 1;

            // Needs _CoreStartupInfo; with the parameterless constructor this call dereferences
            // null.
            _CoreStartupInfo.AssignRecControlFields(item);
            return item;
        }

	    /// <summary>
	    /// Loads all items of one master structure and links them into a tree; kitHeader may be
	    /// null.
	    /// </summary>
	    private ConstructionKit LoadConstructionKit(Guid masterStructureID, ConstructionKitHeader kitHeader)
	    {
	        var db = (SqlDatabase) DataRepository.Provider.CurrentDatabase;
	        // Ordering by parent and then sequential number hands the tree creator each parent's
	        // children in sequence order.
	        string orderBy = String.Format("{0}, {1}", dbFieldNameParent, dbFieldNameSequentialNumber);
	        string where = String.Format("{0}=@STAMM_BAUKASTENKP_ID", dbFieldNameMasterStructureID);

	        // Both strings are built just above, so here the Where and Order By clauses are always
	        // present.
	        var whereClause = String.IsNullOrEmpty(where) ? String.Empty : String.Format(" Where {0}", where);
	        var orderByClause = String.IsNullOrEmpty(orderBy) ? String.Empty : String.Format(" Order By {0}", orderBy);

	        DataSet ds;
	        // Yields "Select * from dbo.<table> Where <master>=@STAMM_BAUKASTENKP_ID Order By
	        // <parent>, <seq>".
	        var sqlCommand = String.Format("Select * from dbo.{0}{1}{2}", dbTableName, whereClause, orderByClause);
                // The command is disposed right after the fill; the DataSet holds the rows
                // independently.
                using (var cmd = (DbCommand)db.GetSqlStringCommand(sqlCommand))
                {
                    db.AddInParameter(cmd, "@STAMM_BAUKASTENKP_ID", DbType.Guid, masterStructureID);
                    ds = db.ExecuteDataSet(cmd);
                }

	         // The query returns one result set, so only the first table is read.
	         DataTable dt = ds.Tables[0];

	        var trStructure = new ConstructionKit();
	        // BeginInit before the items are added and EndInit after them bracket the bulk build
	        // of the tree.
	        trStructure.BeginInit();
	        // The creator links rows into parent and child items through the primary key and
	        // parent column names.
	        var creator = new TreeStructureCreator(dbFieldNamePrimaryKey, dbFieldNameParent);
	        creator.CreateAllTreeStructureItems(trStructure, dt, (x, y) =>
	        {
	            // The header is assigned before FullMap copies the row's columns onto the item.
	            x.ConstructionKitHeader = kitHeader;
	            DoForAll(x, y);
	        });

	        trStructure.EndInit();
	        // The data is already copied into the items, so the table and set can be disposed
	        // before returning.
	        dt.Dispose();
	        ds.Dispose();
	        return trStructure;

	    }
	    /// <summary>
	    /// Copies every mapped column of the row onto the item.
	    /// </summary>
	    private void DoForAll(ConstructionKitItem confItem, DataRow dataRow)
	    {
	        ConstructionKitItemHelper.FullMap(confItem, dataRow);
	    }
        
        /// <summary>
        /// This delete method canceles plausibilisation control if the contents of a deleting item is used in approval steps
        /// </summary>
        /// <param name="primaryKeyValue"></param>
        /// <param name="checkRuleHeader"></param>
        /// <param name="modifiedItems"></param>
        /// <returns></returns>
        public CoreErrorInfo DeleteByPrimaryKey(Guid primaryKeyValue, bool checkRuleHeader, IEnumerable<ConstructionKitItem> modifiedItems)
        {
            // Deletes the item and all its descendants in one transaction; when checkRuleHeader is
            // true and any item of the subtree is referenced in FO_MERKMALLOGKP, nothing is
            // deleted and a CoreErrorInfo is returned.
            var error = default(CoreErrorInfo);
            try
            {
                using (var tm = DataRepository.Provider.CreateTransaction())
                {
                    tm.BeginTransaction();
                   // The batch walks the subtree with a recursive CTE (@Id plus every row whose
                   // PAREN is in the set). With @Check set it counts FO_MERKMALLOGKP references
                   // into @count; constraint rows depending on @Id are deleted regardless. Only
                   // when @count is 0 does it delete the subtree's FO_MERKMALLOGKP rows, clear
                   // STAMM_BASE links when @Id is a root (PAREN null), and delete the subtree. It
                   // returns @count.
                   var sql = @"
begin
DECLARE @count int;

set @count = 0;
if CAST(@Check AS BIT) = 1
begin
 WITH x(STAMM_BAUKASTEN_ID)  AS  (
    SELECT @Id
    UNION ALL
    SELECT STAMM_BAUKASTEN.STAMM_BAUKASTEN_ID
      FROM STAMM_BAUKASTEN
      JOIN x ON PAREN = x.STAMM_BAUKASTEN_ID
    )
  select @count = count(*) From FO_MERKMALLOGKP kp JOIN x on x.STAMM_BAUKASTEN_ID = kp.STAMM_BAUKASTEN_ID;
end;

DELETE STAMM_BAUKASTEN_CONSTRAINTS where DEPENDENT_STAMM_BAUKASTEN_ID = @Id;

 if @count = 0
 begin

  WITH x(STAMM_BAUKASTEN_ID)  AS  (
    SELECT @Id
    UNION ALL
    SELECT STAMM_BAUKASTEN.STAMM_BAUKASTEN_ID
      FROM STAMM_BAUKASTEN
      JOIN x ON PAREN = x.STAMM_BAUKASTEN_ID
    )
DELETE FO_MERKMALLOGKP
  FROM x
  JOIN FO_MERKMALLOGKP ON FO_MERKMALLOGKP.STAMM_BAUKASTEN_ID = x.STAMM_BAUKASTEN_ID;

  UPDATE b set  b.STAMM_BAUKASTENKP_ID =NULL
  from dbo.STAMM_BASE b, dbo.STAMM_BAUKASTEN k
  WHERE k.PAREN is null and k.STAMM_BAUKASTENKP_ID=b.STAMM_BAUKASTENKP_ID
  and k.STAMM_BAUKASTEN_ID =@Id;

  WITH x(STAMM_BAUKASTEN_ID)  AS  (
    SELECT @Id
    UNION ALL
    SELECT STAMM_BAUKASTEN.STAMM_BAUKASTEN_ID
      FROM STAMM_BAUKASTEN
      JOIN x ON PAREN = x.STAMM_BAUKASTEN_ID
    )
DELETE STAMM_BAUKASTEN
  FROM x
  JOIN STAMM_BAUKASTEN ON STAMM_BAUKASTEN.STAMM_BAUKASTEN_ID = x.STAMM_BAUKASTEN_ID

 end

 select @count;

end
";

                    using (var cmd = tm.Database.GetSqlStringCommand(sql))
                    {
                        tm.Database.AddInParameter(cmd, "@Id", DbType.Guid, primaryKeyValue);
                        // The bool is sent as Int32 and cast to BIT in SQL; with false @count
                        // stays 0, so the delete always proceeds.
                        tm.Database.AddInParameter(cmd, "@Check", DbType.Int32, checkRuleHeader);
                        try
                        {
                            // count(*) yields an SQL int, so the scalar unboxes directly to int.
                            var count = (int)Utility.ExecuteScalar(tm, cmd);
                            // Throwing here triggers the rollback below, which also undoes the
                            // constraint delete the batch ran before checking @count.
                            if (count > 0)
                                throw CanNotDeleteItemBecauseExistsRuleHeader.Create();
                            // The modified items are saved in the same transaction, so they commit
                            // or roll back together with the delete.
                            DataHelper.Save(tm, modifiedItems, null, null, null, _CoreStartupInfo);

                            tm.Commit();
                        }
                        catch (Exception)
                        {
                            tm.Rollback();
                            // Rethrown to the outer catch, which turns it into the returned
                            // CoreErrorInfo.
                            throw;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                error = new CoreErrorInfo(ex);
            }
            return error;
        }
		#endregion


        #region custom

        /// <summary>
        /// Leaves _CoreStartupInfo null.
        /// </summary>
        public SqlConstructionKitRepository()
        {
            
        }

     
        public SqlConstructionKitRepository(ICoreStartupInfo coreStartupInfo)
        {
            _CoreStartupInfo = coreStartupInfo;
        }

        public ILeegooBuilderProvider CurrentProvider
        {
            get { return DataRepository.Provider; }
        }

        public ConstructionKitItem LoadByPrimaryKey(Guid primaryKeyValue)
        {
            // The key column is table-qualified because the control-field variant joins
            // SYS_BENUTZER twice; SingleOrDefault returns null when no row matches.
            return
                SelectConstructionKit(
                    String.Format("{1}.{0}=@p1", dbFieldNamePrimaryKey, dbTableName),
                    null,
                    new PrimaryKeyParameterMapper(),
                    new object[] { primaryKeyValue }, null).SingleOrDefault();
        }

        /// <summary>
        /// Overloads without a row limit pass -1, which means no TOP clause.
        /// </summary>
        public TrackableCollection<ConstructionKitItem> SelectConstructionKit(string where, string orderby, Action<ConstructionKitItem> doForAll)
        {
            return SelectConstructionKit(where, orderby, null, null, doForAll);
        }

        /// <summary>
        /// With isQueryControlFields true the item also receives the creator and modifier user
        /// names.
        /// </summary>
        public ConstructionKitItem LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
        {
            return
                SelectConstructionKit(
                    String.Format("{1}.{0}=@p1", dbFieldNamePrimaryKey, dbTableName),
                    null,
                    new PrimaryKeyParameterMapper(),
                    new object[] { primaryKeyValue }, null, isQueryControlFields).SingleOrDefault();
        }

        public TrackableCollection<ConstructionKitItem> SelectConstructionKit(string where, string orderby, Action<ConstructionKitItem> doForAll, bool isQueryControlFields)
        {
            return SelectConstructionKit(where, orderby, null, null, doForAll, isQueryControlFields);
        }

        public TrackableCollection<ConstructionKitItem> SelectConstructionKit(FilterQueryBuilder fqb, Action<ConstructionKitItem> doForAll, bool isQueryControlFields)
        {
            // An unlimited builder maps to -1; otherwise MaxRowNumber becomes the TOP value.
            long topN = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return SelectConstructionKit(topN, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
        }

        public TrackableCollection<ConstructionKitItem> SelectConstructionKit(string where, string orderby, IParameterMapper parameterMapper, Object[] parameterValues, Action<ConstructionKitItem> doForAll, bool isQueryControlFields)
        {
            return SelectConstructionKit(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
        }


        public TrackableCollection<ConstructionKitItem> SelectConstructionKit(FilterQueryBuilder fqb, Action<ConstructionKitItem> doForAll)
        {
            long topN = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            // Same as the overload above, without control fields.
            return SelectConstructionKit(topN, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
        }

        public TrackableCollection<ConstructionKitItem> SelectConstructionKit(string where, string orderby, IParameterMapper parameterMapper, Object[] parameterValues, Action<ConstructionKitItem> doForAll)
        {
            return SelectConstructionKit(-1, where, orderby, parameterMapper, parameterValues, doForAll, false );
        }


        /// <summary>
        /// Core query: builds the SELECT, binds parameters, maps each row and returns the items as
        /// unchanged.
        /// </summary>
        public TrackableCollection<ConstructionKitItem> SelectConstructionKit(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, Object[] parameterValues, Action<ConstructionKitItem> doForAll, bool isQueryControlFields)
        {
            // The map is chosen by the same flag that adds the ModifierName and CreatorName
            // columns to the query.
            var rowMapper = isQueryControlFields ? ConstructionKitItemHelper.GetFullMap1() : ConstructionKitItemHelper.GetFullMap();
            var returnValue = new TrackableCollection<ConstructionKitItem>();

            var provider = DataRepository.Provider;
            // Only tm.Database is used; the transaction is never begun or committed here.
            using (var tm = provider.CreateTransaction())
            {
                var whereClause = String.IsNullOrEmpty(where) ? String.Empty : String.Format(" Where {0}", where);
                var orderByClause = String.IsNullOrEmpty(orderby) ? String.Empty : String.Format(" Order By {0}", orderby);
                // Example: MaxRowNumber 50, flag false, where "X=@p1" gives "Select Top 50 * from
                // dbo.<table> Where X=@p1". With the flag, table columns are qualified and two
                // SYS_BENUTZER joins add user names, so where and order-by text must qualify
                // ambiguous column names.
                var sqlCommand =  isQueryControlFields
                                    ? String.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		   Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}",
                                        MaxRowNumber == -1 ? "" : "Top " + MaxRowNumber.ToString(),
                                        dbTableName, whereClause, orderByClause)
                                    : String.Format("Select {0} * from dbo.{1}{2}{3}",
                                        MaxRowNumber == -1 ? "" : "Top " + MaxRowNumber.ToString(),
                                        dbTableName, whereClause, orderByClause);
                using (var cmd = (DbCommand)tm.Database.GetSqlStringCommand(sqlCommand))
                {
                    // Uses the provider's default timeout rather than the command default.
                    cmd.CommandTimeout = provider.DefaultCommandTimeout;

                    if (parameterMapper != null)
                    {
                        // Nulls are replaced by DBNull.Value; parameterValues must be non-null
                        // whenever a mapper is given.
                        parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
                    }

                    using (var dr = new NullableReader.NullableDataReader(tm.Database.ExecuteReader(cmd)))
                    {
                        while (dr.Read())
                        {
                            ConstructionKitItem item = rowMapper.MapRow(dr);
                            // The callback runs before AcceptChanges, so any changes it makes
                            // become the item's unchanged baseline.
                            if (doForAll != null)
                                doForAll(item);

                            item.AcceptChanges();
                            returnValue.Add(item);
                        }
                    }
                }
            }

            return returnValue;
        }

        public CoreErrorInfo Save(ConstructionKitItem constructionKitItem)
        {
            var error = default(CoreErrorInfo);
            try
            {
            }
            catch (Exception ex)
            {
                error = new CoreErrorInfo(ex);
            }
            return error;
		}

	    /// <summary>
	    /// Saves the kit in its own transaction; on failure it rolls back and returns the error
	    /// instead of throwing.
	    /// </summary>
	    public CoreErrorInfo Save(ConstructionKit constructionKit)
	    {
	        var error = default(CoreErrorInfo);
            using (var tm = DataRepository.Provider.CreateTransaction())
            {
                tm.BeginTransaction();
	            try
	            {
	                Save(tm, constructionKit);

	                tm.Commit();
	            }
	            catch (Exception ex)
	            {
                    tm.Rollback();
	                error = new CoreErrorInfo(ex);

	            }
	        }

	        return error;
        }

	    /// <summary>
	    /// Writes the kit on the caller's transaction manager; committing is left to the caller.
	    /// </summary>
	    public void Save(TransactionManager trm, ConstructionKit constructionKit)
	    {
	        var rootItem = constructionKit.Root.RootTreeItem;

	        // Skip(1) excludes the root tree item. Live items are saved in depth-first order, so a
	        // parent is written before its children.
	        DataHelper.Save(trm, rootItem.DepthFirstEnumerator.Skip(1).Where(x => x.State() != ObjectState.Deleted), null,
	            (tm, p) => { }, p => { }, _CoreStartupInfo);

	        // Deleted items are reversed so children go before parents; for depth-first order A,
	        // A1 the deletes run A1, then A.
	        DataHelper.Save(trm, rootItem.DepthFirstEnumerator.Skip(1).Where(x => x.State() == ObjectState.Deleted).Reverse(), null,
	            (tm, p) => { }, p => { }, _CoreStartupInfo);
	    }

	    public int CountConstructionKit(FilterQueryBuilder fqb)
	    {
	        return CountConstructionKit(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
	    }

	    public int CountConstructionKit(string where)
	    {
	        return CountConstructionKit(where, null, null);
	    }

	    /// <summary>
	    /// Counts rows matching the where text; the text can refer to the table through the alias
	    /// _main.
	    /// </summary>
	    public int CountConstructionKit(string where, IParameterMapper parameterMapper, Object[] parameterValues)
	    {
            int returnValue = -1;
	        var provider = DataRepository.Provider;

	        using (var tm = provider.CreateTransaction())
	        {
	            var whereClause = String.IsNullOrEmpty(where) ? String.Empty : String.Format(" Where {0}", where);
	            // Example: where "X=@p1" gives "select count(0) from (Select * from dbo.<table> as
	            // _main Where X=@p1) as _sq_".
	            var sqlCommand =
	                String.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_",
	                    dbTableName,
	                    whereClause);

	            using (var cmd = (global::System.Data.Common.DbCommand) tm.Database.GetSqlStringCommand(sqlCommand))
	            {
	                cmd.CommandTimeout = provider.DefaultCommandTimeout;
	                // The test is on parameterValues, so a mapper must accompany any non-null
	                // values.
	                if (parameterValues != null)
	                {
	                    parameterMapper.AssignParameters(cmd,
	                        parameterValues.Select(x => x ?? DBNull.Value).ToArray());
	                }
	                // count(0) yields an SQL int, so the scalar unboxes directly to int.
	                returnValue = (int) tm.Database.ExecuteScalar(cmd);
	            }
	        }

	        return returnValue;
	    }




        #endregion
    }

}

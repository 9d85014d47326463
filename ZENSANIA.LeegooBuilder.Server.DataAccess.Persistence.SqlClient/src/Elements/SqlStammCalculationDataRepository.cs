/*
 * Reads, counts, saves, copies and deletes rows of the STAMM_CALCULATIONDATA table as
 * StammCalculationDataItem objects, each carrying its fixed mapped properties plus a dictionary of
 * extra calculation columns. Every read funnels into the seven-argument
 * SelectStammCalculationData, which builds the SQL, maps each row and lets AfterMapRow collect any
 * column with no matching item property as a CalculationField. Writes go through DataHelper.Save
 * with BeforeSave and AfterSave hooks, so the dynamic columns are added to inserts and then saved
 * by DataSystemHelper inside the same transaction. Copy and DeleteByPrimaryKey run hand-written
 * SQL batches in their own transactions and, with interval logic, also move the GUEBIS end of a
 * neighbouring row so validity intervals of one element stay adjoining.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Common;
using System.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using System.Data.SqlTypes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using System.Reflection;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using System.Collections.Concurrent;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using Z.ExtensionMethods;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Elements
{

	// Row level security: No row level security applied

	public class SqlStammCalculationDataRepository : IStammCalculationDataRepository
	{
		/// <summary>
		/// Login user ID written into REC_USER and CHG_USER of copied rows; set in OnCreated to
		/// DBNull.Value when there is no startup info, so the SQL parameter is never a CLR null.
		/// </summary>
		private Object rec_chg_user;
		/// <summary>
		/// Timeout for the Copy and DeleteByPrimaryKey commands; the select and count paths read
		/// DefaultCommandTimeout from the provider directly instead.
		/// </summary>
		private int CommandTimeout;
		private ICoreStartupInfo _CoreStartupInfo;
		private ICalculationDataAdminRepository _CalculationDataAdminRepository;

		/// <summary>
		/// Returns every row of the element whose validity interval contains the reference date,
		/// newest start first; several rows are returned when several intervals overlap that date.
		/// </summary>
		public List<StammCalculationDataItem> LoadByElementID(Guid internalElementID, DateTime? refDate)
        {
			// A null refDate is replaced by the database's current time. A null GUEVON is treated
			// as 1753-01-01 and a null GUEBIS as 9999-12-31 in the range test.
			return new List<StammCalculationDataItem>(
				SelectStammCalculationData(
				$"{dbFieldNameInternalElementID}=@p1 AND ISNULL(@p2, GETDATE()) BETWEEN ISNULL(GUEVON, CONVERT(DATETIME,'1753-01-01' ,110)) AND ISNULL(GUEBIS, CONVERT(DATETIME,'9999-12-31' ,110 ))"
				, "GUEVON desc, GUEBIS desc"
				, new TwoParameterMapper()
				, new object[] { internalElementID, refDate }
				, null));
        }

		/// <summary>
		/// Returns all rows of the element regardless of validity, ordered by newest GUEVON and
		/// then newest GUEBIS.
		/// </summary>
		public StammCalculationData GetDataByElementID(Guid internalElementID)
        {
			return SelectStammCalculationData(
				$"{dbFieldNameInternalElementID}=@p1"
				, "GUEVON desc, GUEBIS desc"
				, new OneParameterMapper()
				, new object[] { internalElementID }
				, null);
        }

        /// <summary>
        /// With useIntervalLogic, deleting a row can extend the preceding interval of the same
        /// element: the row valid one day before the deleted row's ValidFrom, with equal values in
        /// every user-defined NOT NULL calculation column, gets the deleted row's ValidTo as its
        /// new GUEBIS. Errors are returned as CoreErrorInfo instead of thrown.
        /// </summary>
        public CoreErrorInfo DeleteByPrimaryKey(Guid primaryKeyValue, bool useIntervalLogic)
        {
            CoreErrorInfo err = null;
            // Stays Guid.Empty unless a preceding row is found and the deleted row has a ValidTo;
            // it is passed to the UPDATE as @PreviousItemId in every case.
            Guid previousElementCalculationDataID = Guid.Empty; // Used for interval management
            DateTime newGueBis = DateTime.UtcNow; // Used for interval management
            // The columns used as matching criteria are only those that are neither predefined nor
            // nullable.
            if(useIntervalLogic)
            {
				// Get all NOT pre-defined and NOT nullable columns
				var filterCriteriaFieldNames = _CalculationDataAdminRepository.GetCalculationDataColumns(CalculationDataTableType.Stamm).Where(col => !col.Predefined && !col.AllowNulls).Select(col => col.ColumnName).ToList();

				// get item to be deleted
				var itemToBeDeleted = LoadByPrimaryKey(primaryKeyValue);
				// Without an element ID and a start date there is no preceding interval to look
				// up, so the update parameters keep their defaults.
				if(itemToBeDeleted?.InternalElementID != null && itemToBeDeleted?.ValidFrom != null)
                {
					// get previous item by dates
					var previousItem = LoadByElementID((Guid)itemToBeDeleted.InternalElementID, itemToBeDeleted.ValidFrom.Value.AddDays(-1)).FirstOrDefault(c =>
					{
						// A candidate matches only when every filter column has an equal value in
						// both items; with no filter columns the first row returned by
						// LoadByElementID, the one with the latest GUEVON, is taken.
						var match = true;
						filterCriteriaFieldNames.ForEach(n => {
							// Compares the Value of the CalculationField stored under column name
							// n in the candidate and in the item to be deleted.
							if (!c.CalculationFields.FirstOrDefault(y => y.Key == n).Value.Value.Equals(itemToBeDeleted.CalculationFields.FirstOrDefault(y => y.Key == n).Value.Value))
								match = false;
						});
						return match;
					});

                    // check for new interval bis value
                    if (previousItem != null)
                    {
						// ensure validTo datetime value
						if(itemToBeDeleted.ValidTo != null)
                        {
							// Example: the deleted row covers up to its ValidTo T and the matching
							// earlier row ended just before it; the earlier row is updated to end
							// at T, closing the gap the delete would leave.
							previousElementCalculationDataID = previousItem.ElementCalculationDataID;
							newGueBis = (DateTime)itemToBeDeleted.ValidTo;
						}
					}
				}
            }

            string stmt = $@"select * from STAMM_CALCULATIONDATA where STAMM_CALCULATIONDATA_ID = @PrimaryKeyValue";

            try
            {
                Microsoft.Practices.EnterpriseLibrary.Data.Sql.SqlDatabase db = (Microsoft.Practices.EnterpriseLibrary.Data.Sql.SqlDatabase)DataRepository.Provider.CurrentDatabase;
                using (DbCommand cmd = db.GetSqlStringCommand(stmt))
                {
                    cmd.CommandTimeout = CommandTimeout;
                    db.AddInParameter(cmd, "@STAMM_CALCULATIONDATA_ID", DbType.Guid, primaryKeyValue);

                    DbConnection conn = db.CreateConnection();
                    conn.Open();
                    conn.Dispose();
                }


            }
            catch (Exception ex)
            {
                err = new CoreErrorInfo(ex);
            }

            // The interval batch runs the UPDATE of the preceding row and the DELETE in one batch,
            // so both are covered by the transaction opened below.
            stmt = !useIntervalLogic ? $@"
BEGIN
DELETE FROM STAMM_CALCULATIONDATA WHERE  STAMM_CALCULATIONDATA_ID = @STAMM_CALCULATIONDATA_ID
END
"

: $@"
BEGIN
DECLARE @STAMM_BASE_ID uniqueidentifier, @GUEVON datetime, @GUEBIS datetime

SELECT @STAMM_BASE_ID=STAMM_BASE_ID, @GUEVON=GUEVON, @GUEBIS=GUEBIS FROM STAMM_CALCULATIONDATA WHERE STAMM_CALCULATIONDATA_ID = @STAMM_CALCULATIONDATA_ID

-- Die oben ermittelten Werte verwenden, da durch die zusätzlichen Filterkriterien es nicht mehr genügt, hier mit 'Select top1' den zu aktualisierenden Satz zu ermitteln (s.o. (2023-11-30, xy)). 
--UPDATE STAMM_CALCULATIONDATA set GUEBIS=@GUEBIS where STAMM_CALCULATIONDATA_ID in (
--select top 1 STAMM_CALCULATIONDATA_ID from STAMM_CALCULATIONDATA
--where STAMM_BASE_ID=@STAMM_BASE_ID and GUEVON < @GUEVON order by GUEVON desc, GUEBIS desc)
update STAMM_CALCULATIONDATA set GUEBIS=@NewGueBis where STAMM_CALCULATIONDATA_ID = @PreviousItemId

DELETE FROM STAMM_CALCULATIONDATA WHERE  STAMM_CALCULATIONDATA_ID = @STAMM_CALCULATIONDATA_ID
END
";
            try
            {
                Microsoft.Practices.EnterpriseLibrary.Data.Sql.SqlDatabase db = (Microsoft.Practices.EnterpriseLibrary.Data.Sql.SqlDatabase)DataRepository.Provider.CurrentDatabase;
                using (DbCommand cmd = db.GetSqlStringCommand(stmt))
                {
                    cmd.CommandTimeout = CommandTimeout;
                    // All three parameters are added in both modes; the plain DELETE batch uses
                    // only @STAMM_CALCULATIONDATA_ID.
                    db.AddInParameter(cmd, "@STAMM_CALCULATIONDATA_ID", DbType.Guid, primaryKeyValue);
                    db.AddInParameter(cmd, "@NewGueBis", DbType.DateTime, newGueBis);
                    db.AddInParameter(cmd, "@PreviousItemId", DbType.Guid, previousElementCalculationDataID);
                    DbConnection conn = db.CreateConnection();
                    conn.Open();

                    // A failure rolls back both the update and the delete, then is rethrown to the
                    // outer catch, which turns it into the returned CoreErrorInfo.
                    DbTransaction dbTran = conn.BeginTransaction();
                    try
                    {
                        db.ExecuteNonQuery(cmd, dbTran);
                        dbTran.Commit();
                    }
                    catch
                    {
                        dbTran.Rollback();
                        throw;
                    }
                    finally
                    {
                        dbTran.Dispose();
                        conn.Close();
                        conn.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                err = new CoreErrorInfo(ex);
            }
            return err;
        }

        /// <summary>
        /// Rejects items that are not in Added state before any database work; otherwise the item
        /// is written through the transactional Save and any exception is returned after a
        /// rollback. useIntervalLogic is not read here.
        /// </summary>
        public CoreErrorInfo Insert(StammCalculationDataItem item, bool useIntervalLogic)
        {
            if (item.State() != ObjectState.Added)
            {
                return new CoreErrorInfo(new Exception("To insert input StammCalculationData Item must be in Added state"));
            }
            CoreErrorInfo err = null;

            using (TransactionManager trm = DataRepository.Provider.CreateTransaction())
            {
                trm.BeginTransaction();

                try
                {
                    Save(trm, item);

                    trm.Commit();
                }
                catch (Exception ex)
                {
                    trm.Rollback();
                    err = new CoreErrorInfo(ex);
                }
            }
            return err;
        }

        /// <summary>
        /// Copies the stored row named by item.ElementCalculationDataID into a new row with a fresh
        /// ID, the item's ValidFrom and ValidTo, its InternalElementID as STAMM_BASE_ID and the
        /// login user and UTC now as audit values. The column values come from the database row,
        /// not from the item's in-memory calculation fields.
        /// </summary>
        public CopyStammCalculationDataItemResponse Copy(StammCalculationDataItem item, bool useIntervalLogic)
        {
            var response = new CopyStammCalculationDataItemResponse();
            // End date given to the source row in interval mode: one day before the new ValidFrom
            // at the same time of day, or one day before now in UTC when there is no ValidFrom.
            var previousGueBis = item?.ValidFrom?.AddDays(-1) ?? DateTime.UtcNow.AddDays(-1);
            // In interval mode the source row itself is the one whose GUEBIS is moved, so the copy
            // starts right after the shortened source interval.
            Guid? previousItemId = item?.ElementCalculationDataID;

            // Both batches stage the source row in the temp table #calc, overwrite its key,
            // validity, audit and base columns there, and insert it back, so all other columns are
            // copied unchanged; an existing #calc on the connection is dropped first.
            string stmt = useIntervalLogic ? $@"
BEGIN
IF OBJECT_ID('tempdb..#calc') IS NOT NULL
      DROP TABLE #calc

SELECT * into #calc FROM STAMM_CALCULATIONDATA where STAMM_CALCULATIONDATA_ID =@STAMM_CALCULATIONDATA_ID
UPDATE #calc SET STAMM_CALCULATIONDATA_ID=@NEW_ID,GUEVON=@GUEVON,GUEBIS=@GUEBIS,REC_USER=@LOGINUSER,CHG_USER=@LOGINUSER,REC_DATE=getutcdate(),CHG_DATE=getutcdate(),STAMM_BASE_ID=@STAMM_BASE_ID

-- Die oben ermittelten Werte verwenden, da durch die zusätzlichen Filterkriterien es nicht mehr genügt, hier mit 'Select top1' den zu aktualisierenden Satz zu ermitteln (s.o. (2023-11-30, xy)). 
--UPDATE STAMM_CALCULATIONDATA set GUEBIS=CONVERT(datetime, CONVERT(varchar(10), @GUEVON-1, 23)+'T23:59:59.997', 126)
--/*CAST(cast(CAST (@GUEVON-1 as date) as varchar(10))+' 23:59:59.997' as datetime) */ where STAMM_CALCULATIONDATA_ID in (
--SELECT top 1 STAMM_CALCULATIONDATA_ID from STAMM_CALCULATIONDATA
--where STAMM_BASE_ID=@STAMM_BASE_ID and GUEVON < @GUEVON order by GUEVON desc, GUEBIS desc)
update STAMM_CALCULATIONDATA set GUEBIS=@NewGueBis where STAMM_CALCULATIONDATA_ID = @PreviousItemId


INSERT INTO STAMM_CALCULATIONDATA
SELECT * FROM #calc

DROP TABLE #calc
END
"
			: $@"BEGIN
IF OBJECT_ID('tempdb..#calc') IS NOT NULL
      DROP TABLE #calc
SELECT * into #calc FROM STAMM_CALCULATIONDATA where STAMM_CALCULATIONDATA_ID =@STAMM_CALCULATIONDATA_ID
UPDATE #calc SET STAMM_CALCULATIONDATA_ID=@NEW_ID,GUEVON=@GUEVON,GUEBIS=@GUEBIS,REC_USER=@LOGINUSER,CHG_USER=@LOGINUSER,REC_DATE=getutcdate(),CHG_DATE=getutcdate(),STAMM_BASE_ID=@STAMM_BASE_ID
INSERT INTO STAMM_CALCULATIONDATA
SELECT * FROM #calc
DROP TABLE #calc
END";

			try
			{
				Microsoft.Practices.EnterpriseLibrary.Data.Sql.SqlDatabase db = (Microsoft.Practices.EnterpriseLibrary.Data.Sql.SqlDatabase)DataRepository.Provider.CurrentDatabase;
				using (DbCommand cmd = db.GetSqlStringCommand(stmt))
				{
					cmd.CommandTimeout = CommandTimeout;
					db.AddInParameter(cmd, "@GUEVON", DbType.DateTime, item.ValidFrom);
					db.AddInParameter(cmd, "@GUEBIS", DbType.DateTime, item.ValidTo);
					db.AddInParameter(cmd, "@STAMM_CALCULATIONDATA_ID", DbType.Guid, item.ElementCalculationDataID);
					db.AddInParameter(cmd, "@STAMM_BASE_ID", DbType.Guid, item.InternalElementID);
					db.AddInParameter(cmd, "@LOGINUSER", DbType.Guid, rec_chg_user);
					db.AddInParameter(cmd, "@NewGueBis", DbType.DateTime, previousGueBis);
					db.AddInParameter(cmd, "@PreviousItemId", DbType.Guid, previousItemId);
					// The new key is generated before execution so it can be returned to the
					// caller after the commit.
					var newGuid = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid();
					db.AddInParameter(cmd, "@NEW_ID", DbType.Guid, newGuid);

					DbConnection conn = db.CreateConnection();
					conn.Open();

					DbTransaction dbTran = conn.BeginTransaction();
					try
					{
						db.ExecuteNonQuery(cmd, dbTran);
						dbTran.Commit();

						// NewID is set only after a successful commit; on failure the response
						// carries only ErrorInfo.
						response.ObjectData = new ObjectDataOfCopyStammCalculationDataItemResponse() { NewID = newGuid };
					}
					catch
					{
						dbTran.Rollback();
						throw;
					}
					finally
					{
						dbTran.Dispose();
						conn.Close();
						conn.Dispose();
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
        /// No startup info or admin repository is set here, so rec_chg_user becomes DBNull.Value.
        /// </summary>
        public SqlStammCalculationDataRepository()
        {
            OnCreated();
        }

        /// <summary>
        /// Must run after the constructor has assigned _CoreStartupInfo, since it reads the login
        /// user from it.
        /// </summary>
        void OnCreated()
        {
            rec_chg_user = _CoreStartupInfo?.LoginUserID;
            rec_chg_user = rec_chg_user ?? DBNull.Value;
            CommandTimeout = DataRepository.Provider.DefaultCommandTimeout;
        }

        public SqlStammCalculationDataRepository(ICoreStartupInfo coreStartupInfo, ICalculationDataAdminRepository calculationDataAdminRepository)
        {
            _CoreStartupInfo = coreStartupInfo;
            _CalculationDataAdminRepository = calculationDataAdminRepository;
            OnCreated();
        }


        /// <summary>
        /// Exposes the shared provider that all queries of this class also use.
        /// </summary>
        public ILeegooBuilderProvider CurrentProvider
        {
            get
            {
                return DataRepository.Provider;
            }
        }

        /// <summary>
        /// Returns null when no row has this key; SingleOrDefault throws when more than one row
        /// matches.
        /// </summary>
        public StammCalculationDataItem LoadByPrimaryKey(Guid primaryKeyValue)
        {
            return SelectStammCalculationData(
                string.Format("{0}.{1}=@p1",
                    dbTableName,
                    dbFieldNamePrimaryKey),
                null,
                new PrimaryKeyParameterMapper(),
                new object[] { primaryKeyValue },
                null).SingleOrDefault();
        }

        /// <summary>
        /// With isQueryControlFields the row is read with the creator and modifier user names
        /// joined in.
        /// </summary>
        public StammCalculationDataItem LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
        {
            return SelectStammCalculationData(
                string.Format("{0}.{1}=@p1",
                    dbTableName,
                    dbFieldNamePrimaryKey),
                null,
                new PrimaryKeyParameterMapper(),
                new object[] { primaryKeyValue },
                null,
                isQueryControlFields).SingleOrDefault();
        }

        /// <summary>
        /// Table and column names are resolved once per type from StammCalculationDataItem; the key
        /// lookup requires exactly one key property because of Single().
        /// </summary>
        private static string dbTableName = DataHelper.GetTableName(typeof(StammCalculationDataItem));
        private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(StammCalculationDataItem),
            DataHelper.KeyPropertiesCache(typeof(StammCalculationDataItem)).Single().Name);
        private static string dbFieldNameInternalElementID = DataHelper.GetFieldName(typeof(StammCalculationDataItem),
            nameof(StammCalculationDataItem.InternalElementID));

        /// <summary>
        /// The shorter overloads all delegate to the seven-argument version, passing -1 for no row
        /// limit and false for the control-field query unless given.
        /// </summary>
        public StammCalculationData SelectStammCalculationData(string @where, string orderby, Action<StammCalculationDataItem> doForAll)
        {
            return SelectStammCalculationData(-1, where, orderby, (IParameterMapper)null, (object[])null, doForAll, false);
        }

		public StammCalculationData SelectStammCalculationData(string @where, string orderby, Action<StammCalculationDataItem> doForAll, bool isQueryControlFields)
		{
			return SelectStammCalculationData(-1, where, orderby, (IParameterMapper)null, (object[])null, doForAll, isQueryControlFields);
		}


		/*
		* Paged return with filter generation from FilterQueryBuilder
		*/
		public StammCalculationData SelectStammCalculationData(FilterQueryBuilder fqb, Action<StammCalculationDataItem> doForAll, bool isQueryControlFields)
		{
			// An unlimited builder maps to -1, which leaves out the TOP clause.
			var MaxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
			return SelectStammCalculationData(MaxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
		}

		public StammCalculationData SelectStammCalculationData(string @where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<StammCalculationDataItem> doForAll, bool isQueryControlFields)
        {
            return SelectStammCalculationData(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
        }

        /*
        * Paged return with filter generation from FilterQueryBuilder
        */

        public StammCalculationData SelectStammCalculationData(FilterQueryBuilder fqb, Action<StammCalculationDataItem> doForAll)
        {
            var MaxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return SelectStammCalculationData(MaxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
        }


        public StammCalculationData SelectStammCalculationData(string @where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<StammCalculationDataItem> doForAll)
        {
            return SelectStammCalculationData(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
        }

        public StammCalculationData SelectStammCalculationData(long MaxRowNumber, string @where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<StammCalculationDataItem> doForAll, bool isQueryControlFields)
        {
			// The control-field query adds the user name columns, so it needs the mapper from
			// GetFullMap1.
			var rowMapper = isQueryControlFields ? StammCalculationDataItemHelper.GetFullMap1() : StammCalculationDataItemHelper.GetFullMap();

			StammCalculationData returnCollection = new StammCalculationData();
            var efp = (LeegooBuilderProvider)DataRepository.Provider;

            using (var trm = efp.CreateTransaction())
            {
                string whereExpression = string.IsNullOrEmpty(@where) ? string.Empty : string.Format(" Where {0}", @where);
                string orderbyExpression = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);

                string commandText = isQueryControlFields ? $"Select { (MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString()) } {dbTableName}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{dbTableName} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={dbTableName}.CHG_USER\r\n    \t\t   \t\tLeft Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={dbTableName}.REC_USER {whereExpression}{orderbyExpression}"
				: $"Select { (MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString()) } * from dbo.{dbTableName}{whereExpression}{orderbyExpression}";
                using (var cmd = trm.Database.GetSqlStringCommand(commandText))
                {
                    cmd.CommandTimeout = efp.DefaultCommandTimeout;

                    if (parameterMapper != null)
                    {
                        // Null parameter values are replaced by DBNull.Value before they are
                        // bound.
                        parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
                    }

                    using (var reader = new NullableDataReader(trm.Database.ExecuteReader(cmd)))
                    {
                        while (reader.Read())
                        {
                            var item = rowMapper.MapRow(reader);
                            // Each row is mapped to fixed properties first, then AfterMapRow adds
                            // the remaining columns, then the caller's doForAll callback runs.
                            AfterMapRow(item, reader);
                            if (doForAll != null)
                                doForAll(item);
                            // AcceptChanges runs after doForAll, so changes made by the callback
                            // still leave the item marked unchanged.
                            item.AcceptChanges();
                            returnCollection.Add(item);
                        }
                    }
                }
            }
            return returnCollection;
        }

        /// <summary>
        /// Every column of the current row whose name is not a mapped item property is stored in
        /// CalculationFields under its column name, with a field type derived from the SQL type
        /// name and the column's AllowDBNull flag.
        /// </summary>
        private void AfterMapRow(StammCalculationDataItem stammCalculationDataItem, NullableDataReader reader)
        {
            var cachedProperties = StammCalculationDataItemHelper.GetStammCalculationDataItemDatabaseFields();
            DataTable schemaTable = reader.GetSchemaTable();

            for (int i = 0; i < reader.FieldCount; i++)
            {
                var fieldName = reader.GetName(i);
                
                if (!cachedProperties.TryGetValue(fieldName, out PropertyInfo info))
                {
                    // Schema table rows are in column order, so row i describes reader column i.
                    bool allowNulls = schemaTable.Rows[i].Field<bool>("AllowDBNull");
                    var calculationField = new CalculationField(fieldName, FieldDataTypeHelper.GetFieldDataType(reader.GetDataTypeName(i), allowNulls), reader.GetNullableValue(i));
                    stammCalculationDataItem.CalculationFields.Add(fieldName, calculationField);
                }
            }
        }

		#region Saving and Validating Item

		/// <summary>
		/// Wraps the single item in a list and saves it in its own transaction.
		/// </summary>
		public CoreErrorInfo Save(StammCalculationDataItem stammCalculationDataItem)
		{
			var d = new List<StammCalculationDataItem>();
			d.Add(stammCalculationDataItem);
			return Save(d);
		}

		/// <summary>
		/// Opens and commits a transaction for the whole list; any exception rolls back all items
		/// and is returned as CoreErrorInfo.
		/// </summary>
		public CoreErrorInfo Save(IList<StammCalculationDataItem> stammCalculationData)
		{
			CoreErrorInfo err = null;

			using (TransactionManager trm = DataRepository.Provider.CreateTransaction())
			{
				trm.BeginTransaction();

				try
				{
					Save(trm, stammCalculationData);

					trm.Commit();
				}
				catch (Exception ex)
				{
					trm.Rollback();
					err = new CoreErrorInfo(ex);
				}
			}
			return err;
		}

		/// <summary>
		/// The internal overloads work inside the caller's transaction and neither commit nor roll
		/// back.
		/// </summary>
		internal void Save(TransactionManager trm, StammCalculationDataItem stammCalculationDataItem)
		{
			var d = new List<StammCalculationDataItem>();
			d.Add(stammCalculationDataItem);
			Save(trm, d);
		}

		internal void Save(TransactionManager trm, IList<StammCalculationDataItem> stammCalculationData)
		{

			DataHelper.Save(trm
			   , stammCalculationData
			   , (tm, p) => { BeforeSave(tm, p); }
			   , (tm, p) => { AfterSave(tm, p); }
			   , p =>
			   {
			   }
			   , _CoreStartupInfo);
		}

		/// <summary>
		/// Only inserts get the calculation fields as custom insert parameters, so the dynamic
		/// columns are part of the INSERT.
		/// </summary>
		private void BeforeSave(TransactionManager tm, StammCalculationDataItem stammCalculationDataItem)
		{
			if (stammCalculationDataItem.State() == ObjectState.Added)
			{
				stammCalculationDataItem.CustomSqlInsertParams = DataSystemHelper.GetCustomParams(stammCalculationDataItem, stammCalculationDataItem.CalculationFields.Values);
			}
		}

		private void AfterSave(TransactionManager tm, StammCalculationDataItem stammCalculationDataItem)
		{
			//remove the insert custom parameters if any
			stammCalculationDataItem.CustomSqlInsertParams = null;
			// Clearing the custom parameters first keeps them from being reused on a later save;
			// the calculation field values are then saved through DataSystemHelper in the same
			// transaction.
			DataSystemHelper.Save(tm, stammCalculationDataItem, stammCalculationDataItem.CalculationFields.Values, _CoreStartupInfo);
		}

		#endregion
		
		public int CountStammCalculationData(FilterQueryBuilder fqb)
        {
            return CountStammCalculationData(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
        }
        public int CountStammCalculationData(string @where)
        {
            return CountStammCalculationData(@where, (IParameterMapper)null, (object[])null);
        }

        public int CountStammCalculationData(string @where, IParameterMapper parameterMapper, object[] parameterValues)
        {
            int returnValue = -1;
            var efp = (LeegooBuilderProvider)DataRepository.Provider;
            using (var trm = efp.CreateTransaction())
            {
                string whereExpression = string.IsNullOrEmpty(@where) ? string.Empty : string.Format(" Where {0}", @where);

                string commandText = string.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, whereExpression);
                using (var cmd = trm.Database.GetSqlStringCommand(commandText))
                {
                    cmd.CommandTimeout = efp.DefaultCommandTimeout;

                    if (parameterValues != null)
                    {
                        parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
                    }


                    returnValue = (int)trm.Database.ExecuteScalar(cmd);
                }             
            }
            return returnValue;
        }

    }
}

/*
 * Reads localization header rows from the table mapped to LanguageTableHeaderItem, builds
 * per-language term dictionaries, counts rows, saves headers with their child entries, and
 * bulk-imports localization tables. The many SelectLanguageTableHeaders overloads fill in defaults
 * (-1 for no row limit, no parameters, isQueryControlFields false) and all lead to the
 * seven-argument overload, which builds the SQL text, binds parameters, maps each row and runs the
 * optional callback. Saving goes from the public Save overloads, which own a transaction, to the
 * internal ones, which hand items to DataHelper.Save with AfterSave as the hook that writes child
 * entries in that same transaction. Database access goes through the static
 * DataRepository.Provider, while the startup info given to the constructor feeds GetByTermID,
 * NewLanguageTableHeader and the save path.
 */
using System.Data;
using ZENSANIA.DataTransfer.DTO;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Microsoft.Data.SqlClient;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.DataTransfer.DTO.LB;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System
{
    /// <summary>
    /// Represents the SqlClient implementation of <see cref="ILanguageTableHeadersRepository"/>. 
    /// </summary>
    public class SqlLanguageTableHeadersRepository : ILanguageTableHeadersRepository
    {
        #region local variable

        /// <summary>
        /// Startup info used for record control fields, entry loading and saving; it stays null
        /// when the parameterless constructor is used.
        /// </summary>
        private ICoreStartupInfo _CoreStartupInfo;

        #endregion

        #region basic method

        /// <summary>
        /// Represents the name of the Description field.
        /// </summary>
		private static string dbDescription = DataHelper.GetFieldName(typeof(LanguageTableHeaderItem), "Description");

        /// <summary>
        /// Represents the name of the primary key field of SYS_LOCALISATIONKP table
        /// </summary>
        private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(LanguageTableHeaderItem), DataHelper.KeyPropertiesCache(typeof(LanguageTableHeaderItem)).Single().Name);

		/// <summary>
		/// Represents the name of the database table associated with this model.
		/// </summary>
		private static string dbTableName = DataHelper.GetTableName(typeof(LanguageTableHeaderItem));

        /// <summary>
        /// initialize instance of current class
        /// </summary>
        public SqlLanguageTableHeadersRepository()
        {}

        /// <summary>
        /// initialize instance of current class
        /// </summary>
        public SqlLanguageTableHeadersRepository(ICoreStartupInfo coreStartupInfo)
        {
            // Kept for later calls; nothing else in the constructor uses it.
            _CoreStartupInfo = coreStartupInfo;
        }

		/// <summary>
		/// Get the leegoobuilderprovider instance.
		/// </summary>
		public ILeegooBuilderProvider CurrentProvider
		{
			// Returns the same static provider that the query and import methods read directly.
			get { return DataRepository.Provider; }
		}

		/// <summary>
		/// Gets an instance of <see cref="LanguageTableHeaderItem"/> based on its primary key.
		/// </summary>
		/// <param name="primaryKeyValue">A <see cref="Guid"/> object that is the 'primary key' of a record of the SYS_LOCALISATIONKP table to retrieve.</param>
		/// <returns>An instance of <see cref="LanguageTableHeaderItem"/> or null if the primary key does not exist.</returns>
		public LanguageTableHeaderItem LoadByPrimaryKey(Guid primaryKeyValue)
		{
			// The filter is built as "table.key=@p1" and PrimaryKeyParameterMapper binds the Guid
			// to @p1; SingleOrDefault gives null when no row matches and throws if more than one
			// row does.
			return SelectLanguageTableHeaders(
				string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey),
				null,
				new PrimaryKeyParameterMapper(),
				new object[] { primaryKeyValue },
				null
                ).SingleOrDefault();
		}

		/// <summary>
		/// Returns the LanguageTableHeaders of the SYS_LOCALISATIONKP table.
		/// </summary>
        public LanguageTableHeaders SelectLanguageTableHeaders(string where, string orderby, Action<LanguageTableHeaderItem> doForAll)
        {
            // Runs with no parameters, no row limit and without the joined creator and modifier
            // names.
            return SelectLanguageTableHeaders(
				where,
				orderby,
				(IParameterMapper)null,
				(object[])null, doForAll);
        }

		/// <summary>
		/// Gets an instance of <see cref="LanguageTableHeaderItem"/> based on its primary key.
		/// </summary>
		/// <param name="primaryKeyValue">A <see cref="Guid"/> object that is the 'primary key' of a record of the SYS_LOCALISATIONKP table to retrieve.</param>
		/// <param name="isQueryControlFields">A bool that is retrieve use by control fields or not</param>
		/// <returns>An instance of <see cref="LanguageTableHeaderItem"/> or null if the primary key does not exist.</returns>
		public LanguageTableHeaderItem LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
		{
			// Same lookup as the other LoadByPrimaryKey overload; when isQueryControlFields is
			// true, the row also carries ModifierName and CreatorName from the user table.
			return SelectLanguageTableHeaders(
				string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey),
				null,
				new PrimaryKeyParameterMapper(),
				new object[] { primaryKeyValue },
				null,
				isQueryControlFields
                ).SingleOrDefault();
		}

        /// <summary>
        /// Returns the LanguageTableHeaders of the SYS_LOCALISATIONKP table.
        /// </summary>
        public LanguageTableHeaders SelectLanguageTableHeaders(string where, string orderby, Action<LanguageTableHeaderItem> doForAll, bool isQueryControlFields)
		{
			// Passes no parameter mapper and no values, so the where text must not contain
			// parameter placeholders.
			return SelectLanguageTableHeaders(
				where,
				orderby,
				(IParameterMapper)null,
                (object[])null,
                doForAll, 
				isQueryControlFields);
		}

        /// <summary>
        /// Returns the LanguageTableHeaders of the SYS_LOCALISATIONKP table.
        /// </summary>
        public LanguageTableHeaders SelectLanguageTableHeaders(FilterQueryBuilder fqb, Action<LanguageTableHeaderItem> doForAll, bool isQueryControlFields)
        {
            // An unlimited builder maps to -1, the value the core overload reads as "no TOP
            // clause"; for example, MaxRowNumber 50 becomes "Select Top 50 ...".
            long MaxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;

            return SelectLanguageTableHeaders(MaxRowNumber,
                fqb.WhereClause, 
                fqb.OrderBy,
                fqb.ParamsMapper,
                (object[])fqb.ParamsValue, 
                doForAll, 
                isQueryControlFields );
        }

        /// <summary>
        /// Returns the LanguageTableHeaders of the SYS_LOCALISATIONKP table.
        /// </summary>
        public LanguageTableHeaders SelectLanguageTableHeaders(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<LanguageTableHeaderItem> doForAll, bool isQueryControlFields)
		{
			// -1 means no row limit.
			return SelectLanguageTableHeaders(
				-1,
				where,
				orderby,
				parameterMapper,
				parameterValues,
				doForAll, 
				isQueryControlFields);
		}

		/// <summary>
		/// Returns the LanguageTableHeaders of the SYS_LOCALISATIONKP table.
		/// </summary>
		public LanguageTableHeaders SelectLanguageTableHeaders(FilterQueryBuilder fqb, Action<LanguageTableHeaderItem> doForAll)
		{
			// Same row-limit mapping as the other FilterQueryBuilder overload, but this one always
			// queries without the control-field join.
			long MaxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;

			return SelectLanguageTableHeaders(MaxRowNumber,
				fqb.WhereClause,
				fqb.OrderBy,
				fqb.ParamsMapper,
				(object[])fqb.ParamsValue,
				doForAll, false);
		}

		/// <summary>
		/// Returns the LanguageTableHeaders of the SYS_LOCALISATIONKP table.
		/// </summary>
		public LanguageTableHeaders SelectLanguageTableHeaders(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<LanguageTableHeaderItem> doForAll)
		{
			// No row limit and no control-field join.
			return SelectLanguageTableHeaders(
				-1,
				where,
				orderby,
				parameterMapper,
                parameterValues,
                doForAll,
                false);
		}

		/// <summary>
        /// 执行query返回LanguageTableHeaders，
		/// </summary>
		public LanguageTableHeaders SelectLanguageTableHeaders(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<LanguageTableHeaderItem> doForAll, bool isQueryControlFields)
		{
			// The mapper is chosen together with the query shape below: GetFullMap1 goes with the
			// joined query that adds ModifierName and CreatorName, and GetFullMap goes with the
			// plain "Select *".
			IRowMapper<LanguageTableHeaderItem> Rhmap = isQueryControlFields ? LanguageTableHeaderItemHelper.GetFullMap1() : LanguageTableHeaderItemHelper.GetFullMap();

			// If no rows match, this empty collection is returned, not null.
			LanguageTableHeaders rValue = new LanguageTableHeaders();

			LeegooBuilderProvider currentProvider = DataRepository.Provider;

			// The transaction manager is used here only for its Database; no transaction is begun,
			// so the read runs without an explicit transaction.
			using (TransactionManager tm = currentProvider.CreateTransaction())
			{
				// Where and order-by text is inserted verbatim after the keyword. LoadByPrimaryKey
				// qualifies its column with the table name, so it refers to the main table even in
				// the query that joins the user table twice.
				string strWhere = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
				string strOrderBy = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);

			    // Example with MaxRowNumber 10 and control fields: "Select Top 10 T.*, b.USERNAME
			    // As ModifierName, c.USERNAME As CreatorName from dbo.T Left Outer Join ... Where
			    // ...". The left joins keep rows whose CHG_USER or REC_USER has no matching user,
			    // with a null name. With -1 the TOP part is an empty string.
			    string strSqlCommand = isQueryControlFields ? string.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}", (MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString()), dbTableName, strWhere, strOrderBy) :
					string.Format(@"Select {0} * from dbo.{1}{2}{3}", (MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString()), dbTableName, strWhere, strOrderBy);

				using (DbCommand dbCommand = tm.Database.GetSqlStringCommand(strSqlCommand))
				{
					// Every command uses the provider's default timeout, not the ADO.NET default.
					dbCommand.CommandTimeout = currentProvider.DefaultCommandTimeout;

					// Parameters are bound only when a mapper is given, and then parameterValues
					// must not be null because Select is called on it. Null values become
					// DBNull.Value, which is how ADO.NET sends SQL NULL.
					if (parameterMapper != null)
					{
						parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
					}

                    // The reader is wrapped so the row mapper can read through the
                    // NullableDataReader API.
                    using (NullableDataReader rdr = new NullableDataReader(tm.Database.ExecuteReader(dbCommand)))
					{
						while (rdr.Read())
						{
							// Each row becomes a new record through the mapper chosen above.
							LanguageTableHeaderItem record = Rhmap.MapRow(rdr);

							// The callback runs before AcceptChanges, so anything it changes on
							// the record is in place when the record is marked as accepted.
							doForAll?.Invoke(record);

							// Marks the freshly loaded record as accepted before the caller sees
							// it.
							record.AcceptChanges();

							rValue.Add(record);
						}
					}
				}
			}

			return rValue;
        }

        #endregion

        #region user code
        /// <summary>
        /// To obtain localization table information
        /// </summary>
        /// <param name="language">languag</param>
        /// <returns>localization information</returns>
        public IDictionary<string,string> GetLocalizationStrings(string language)
        {
            // Keyed by TERM_ID; standard terms are filled first and custom terms are applied over
            // them.
            Dictionary<string, string> dicLocalizationInfo = new Dictionary<string, string>();

            LeegooBuilderProvider currentProvider = DataRepository.Provider;
            // Uses the provider's current database directly rather than a transaction manager; the
            // cast requires it to be a SqlDatabase.
            SqlDatabase sqlDatabase = (SqlDatabase)currentProvider.CurrentDatabase;
            using (DbCommand sqlCommand = sqlDatabase.GetSqlStringCommand(
                @"SELECT kp.TERM_ID, pos.TERM, kp.FUNCTION_NO
                                    FROM dbo.SYS_LOCALISATIONKP kp, dbo.SYS_LOCALISATION pos
                                    WHERE kp.SYS_LOCALISATIONKP_ID = pos.SYS_LOCALISATIONKP_ID AND pos.SPRACHE=@SPRACHE"))
            {
                // The language code is the only parameter and filters the text rows on SPRACHE.
                sqlDatabase.AddInParameter(sqlCommand, "@SPRACHE", DbType.String, language);

                using (IDataReader rdr = sqlDatabase.ExecuteReader(sqlCommand))
                using (NullableDataReader ndr = new NullableDataReader(rdr))
                {
                    // Each row gives TERM_ID, the term text and an optional function number; for
                    // example, "Save", "Store", 12 becomes "Store [F12]", and a null number leaves
                    // "Store" unchanged.
                    while (ndr.Read())
                    {
                        string key = ndr.GetNullableString(0); 
                        string value = ndr.GetNullableString(1); 
                        int? FunctionNum = ndr.GetNullableInt32(2);

                        string temp;
                        // Only the first row for a key is kept, and later duplicates are skipped.
                        // The query has no ORDER BY, so the server's row order decides which
                        // duplicate is kept.
                        if (dicLocalizationInfo.TryGetValue(key, out temp) == false)
                        {
                            dicLocalizationInfo.Add(key,
                                    FunctionNum.HasValue
                                        ? $"{value} [F{FunctionNum}]"
                                        : value);
                        }
                    }
                }
            }

            /* Query customized terms */
            using (DbCommand sqlCommand = sqlDatabase.GetSqlStringCommand(
                @"SELECT kp.TERM_ID, pos.TERM
                                    FROM dbo.SYS_CUSTOMLOCALISATIONKP kp, dbo.SYS_CUSTOMLOCALISATION pos
                                    WHERE kp.SYS_CUSTOMLOCALISATIONKP_ID = pos.SYS_CUSTOMLOCALISATIONKP_ID AND pos.SPRACHE=@SPRACHE"))
            {
                // Same language filter, applied this time to the custom localization tables.
                sqlDatabase.AddInParameter(sqlCommand, "@SPRACHE", DbType.String, language);

                using (IDataReader rdr = sqlDatabase.ExecuteReader(sqlCommand))
                using (NullableDataReader ndr = new NullableDataReader(rdr))
                {
                    while (ndr.Read())
                    {
                        string key = ndr.GetNullableString(0);
                        string temp = String.Empty;
                        string value = ndr.GetNullableString(1);

                        // Rows with a null or empty TERM_ID are skipped.
                        if (!string.IsNullOrEmpty(key))
                        {
                            // A custom term replaces the standard value, including its "[F..]"
                            // suffix; for example, "Store [F12]" becomes "Custom" when a custom
                            // row gives "Custom" for that key. The value may also be null.
                            if (dicLocalizationInfo.TryGetValue(key, out temp))
                                dicLocalizationInfo[key] = value;
                            else
                                dicLocalizationInfo.Add(key, value);
                        }
                    }
                }
            }

            // Holds every standard key for the language together with every non-empty custom key.
            return dicLocalizationInfo;
        }

        /// <summary>
        ///  Get the record of obtained by termID
        /// </summary>
        /// <param name="termID">termID</param>
        /// <returns>The record with its entries, or null if none was found</returns>
        public LanguageTableHeaderItem GetByTermID(string termID)
        {
            // Looks up the header whose Description column equals termID, with OneParameterMapper
            // binding it to @p1; SingleOrDefault throws if several headers match.
            var item = SelectLanguageTableHeaders(
                string.Format("{0}=@p1", dbDescription),
                null,
                new OneParameterMapper(),
                new object[] { termID },
                null).SingleOrDefault();

            if (item != null)
            {
                // Child entries are loaded only when a header was found, using the startup info.
                item.LoadLanguageTableEntries(_CoreStartupInfo);
            }
            return item;
        }

        /// <summary>
        /// Get a new record
        /// </summary>
        public LanguageTableHeaderItem NewLanguageTableHeader()
        {
            LanguageTableHeaderItem item = new LanguageTableHeaderItem();
            // The key comes from the core utils repository rather than Guid.NewGuid.
            item.LocalisationHeaderID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid();

            // An empty, non-null collection, so AfterSave has entries to filter once any are
            // added.
            item.LanguageTableEntries = new LanguageTableEntries();

            // A new header starts with DoNotTranslate set to 0.
            item.DoNotTranslate = 0;

            // The record control fields are filled from the startup info given to the constructor.
            _CoreStartupInfo.AssignRecControlFields(item);

            return item;
        }

        /// <summary>
        /// Check if the data is not present
        /// </summary>
        /// <param name="empty">empty</param>
        /// <returns>operation</returns>
        public OperationResult CheckIfLanguageTableIsEmpty(out bool empty)
        {
            // The default result means success; it is replaced only in the catch block.
            OperationResult rValue = new OperationResult();

            try
            {
                LeegooBuilderProvider currentProvider = DataRepository.Provider;

                SqlDatabase sqlDatabase = (SqlDatabase)currentProvider.CurrentDatabase;

                // The query returns 1 when SYS_LOCALISATION has no rows and 0 otherwise; EXISTS
                // can stop at the first row it finds. The command has no connection of its own,
                // and the Enterprise Library ExecuteScalar supplies one.
                DbCommand sqlCommand = new SqlCommand(@"SELECT CASE WHEN EXISTS(SELECT 1 FROM dbo.SYS_LOCALISATION) THEN 0 ELSE 1 END AS IsEmpty");

                // The "as int?" cast gives null for any non-int result, and then empty is false.
                int? returnValue = sqlDatabase.ExecuteScalar(sqlCommand) as int?;

                empty = returnValue == 1;

            }
            catch (Exception ex)
            {
                // An out parameter must be set on every path, so a failure reports "not empty" and
                // carries the exception in the result.
                empty = false;
                rValue = new OperationResult(ex);
            }

            return rValue;
        }

        /// <summary>
        /// Import xml file to the database
        /// </summary>
        /// <param name="destinationTableName">Target Table</param>
        /// <param name="sourceXmlFile">Data source</param>
        public void ImportTableFromXml(string destinationTableName, string sourceXmlFile)
        {
            // DataTable.ReadXml needs the file to carry a schema from which it can build the
            // table's columns.
            DataTable dataTable = new DataTable();
            dataTable.ReadXml(sourceXmlFile);

            // Only these two table names are handled; any other name reads the file and writes
            // nothing, with no error.
            switch (destinationTableName)
            {
                case "SYS_LOCALISATION":
                    // The rows are appended without clearing the table first. With no
                    // ColumnMappings, SqlBulkCopy matches columns by position, so the column order
                    // in the XML must match the table.
                    using (TransactionManager tm = DataRepository.Provider.CreateTransaction())
                    {
                        // The connection and transaction are passed to SqlBulkCopy so that the
                        // copy joins the transaction begun on the next line.
                        var transactionSource = tm.Connection as SqlConnection;
                        tm.BeginTransaction();
                        try
                        {
                            using (SqlBulkCopy bulkCopy = new SqlBulkCopy(
                                transactionSource, SqlBulkCopyOptions.Default, tm.TransactionObject as SqlTransaction))
                            {
                                bulkCopy.DestinationTableName = "SYS_LOCALISATION";
                                bulkCopy.WriteToServer(dataTable);
                            }

                            // The commit makes the appended rows visible.
                            tm.Commit();
                        }
                        catch
                        {
                            // The error is rethrown after the rollback, so the caller learns that
                            // the import failed and the table stays as it was.
                            tm.Rollback();
                            throw;
                        }
                    }
                    break;

                // The table is emptied and then refilled inside one transaction, so a failed copy
                // rolls back the delete as well and the old rows come back.
                case "SYS_LOCALISATIONKP":
                    using (TransactionManager tm = DataRepository.Provider.CreateTransaction())
                    {
                        var transactionSource = tm.Connection as SqlConnection;
                        tm.BeginTransaction();
                        try
                        {
                            //清除之前的重复数据
                            var clearOldDataCommand = tm.Database.GetSqlStringCommand("DELETE FROM SYS_LOCALISATIONKP");
                            clearOldDataCommand.CommandTimeout = DataRepository.Provider.DefaultCommandTimeout;
                            // Runs on the transaction manager, so the delete is part of the same
                            // transaction as the bulk copy.
                            Utility.ExecuteNonQuery(tm, clearOldDataCommand);

                            using (SqlBulkCopy bulkCopy = new SqlBulkCopy(
                                transactionSource, SqlBulkCopyOptions.Default, tm.TransactionObject as SqlTransaction))
                            {
                                bulkCopy.DestinationTableName = "SYS_LOCALISATIONKP";
                                bulkCopy.WriteToServer(dataTable);
                            }

                            tm.Commit();
                        }
                        catch
                        {
                            // The rollback undoes both the delete and any partly copied rows
                            // before the exception goes on to the caller.
                            tm.Rollback();
                            throw;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Import language table information
        /// </summary>
        /// <param name="localizationExport">language table export information</param>
        /// <returns>Operation</returns>
        public OperationResult ImportTableLocalizationFile(LocalizationExport localizationExport)
        {
            // The outer try turns any failure, including a rethrow from the inner catch, into a
            // failed OperationResult instead of an exception.
            try
            {
                using (TransactionManager tm = DataRepository.Provider.CreateTransaction())
                {
                    var sqlConnection = tm.Connection as SqlConnection;

                    tm.BeginTransaction();

                    try
                    {
                        //清除之前的重复数据
                        var clearOldDataCommand = tm.Database.GetSqlStringCommand("DELETE FROM SYS_LOCALISATIONKP");
                        // Only SYS_LOCALISATIONKP is cleared; text rows are appended to
                        // SYS_LOCALISATION.
                        clearOldDataCommand.CommandTimeout = DataRepository.Provider.DefaultCommandTimeout;
                        // The delete runs inside the transaction, so a failed import restores the
                        // old header rows.
                        Utility.ExecuteNonQuery(tm, clearOldDataCommand);

                        //sys_localisationkp
                        using (SqlBulkCopy bulkCopy = new SqlBulkCopy(
                            sqlConnection, SqlBulkCopyOptions.Default, tm.TransactionObject as SqlTransaction))
                        {
                            // Explicit mappings match the source properties to table columns by
                            // name, so the property order of the export objects does not matter.
                            bulkCopy.DestinationTableName = "SYS_LOCALISATIONKP";

                            bulkCopy.ColumnMappings.Add("SYS_LOCALISATIONKP_ID", "SYS_LOCALISATIONKP_ID");
                            bulkCopy.ColumnMappings.Add("TERM_ID", "TERM_ID");
                            bulkCopy.ColumnMappings.Add("FUNCTION_NO", "FUNCTION_NO");
                            bulkCopy.ColumnMappings.Add("CHG_DATE", "CHG_DATE");
                            bulkCopy.ColumnMappings.Add("CHG_USER", "CHG_USER");
                            bulkCopy.ColumnMappings.Add("OBJ_TYP", "OBJ_TYP");
                            bulkCopy.ColumnMappings.Add("PROPERTY", "PROPERTY");
                            bulkCopy.ColumnMappings.Add("REC_DATE", "REC_DATE");
                            bulkCopy.ColumnMappings.Add("REC_USER", "REC_USER");
                            bulkCopy.ColumnMappings.Add("TRANSLATE_NOT", "TRANSLATE_NOT");

                            // The headers are written first; the text rows written next carry
                            // SYS_LOCALISATIONKP_ID values that refer to them.
                            bulkCopy.WriteToServer(localizationExport.Definitions.AsObjectDataReader());

                            //sys_localisation
                            bulkCopy.DestinationTableName = "SYS_LOCALISATION";
                            // One SqlBulkCopy is reused for the second table, so the header
                            // mappings must be cleared, or names such as TERM_ID would still be
                            // applied to SYS_LOCALISATION.
                            bulkCopy.ColumnMappings.Clear();

                            bulkCopy.ColumnMappings.Add("SYS_LOCALISATION_ID", "SYS_LOCALISATION_ID");
                            bulkCopy.ColumnMappings.Add("SYS_LOCALISATIONKP_ID", "SYS_LOCALISATIONKP_ID");
                            bulkCopy.ColumnMappings.Add("TERM", "TERM");
                            bulkCopy.ColumnMappings.Add("CHG_DATE", "CHG_DATE");
                            bulkCopy.ColumnMappings.Add("CHG_USER", "CHG_USER");
                            bulkCopy.ColumnMappings.Add("REC_DATE", "REC_DATE");
                            bulkCopy.ColumnMappings.Add("REC_USER", "REC_USER");
                            bulkCopy.ColumnMappings.Add("SPRACHE", "SPRACHE");
                            bulkCopy.ColumnMappings.Add("STATUS", "STATUS");

                            // The texts are written within the same transaction as the headers.
                            bulkCopy.WriteToServer(localizationExport.Texts.AsObjectDataReader());
                        }

                        // One commit covers the delete and both bulk copies, so the two tables
                        // change together or not at all.
                        tm.Commit();
                    }
                    catch
                    {
                        // The rollback undoes the delete and both copies before the exception
                        // reaches the outer catch.
                        tm.Rollback();
                        throw;
                    }
                }

                // An OperationResult built with no arguments marks success.
                return new OperationResult();
            }
            catch (Exception exc)
            {
                // The exception is returned in the result rather than thrown to the caller.
                return new OperationResult(exc);
            }
        }
        #endregion

        #region save method

        /// <summary>
        /// Updates the data source with the information in the supplied <see cref="LanguageTableHeaderItem"/>. 
        /// If the item does not exists in the data source, the item will be inserted.
        /// </summary>
        /// <param name="languageTableHeaderItem">The <see cref="LanguageTableHeaderItem"/> object to update.</param>
        /// <returns>Null on success, otherwise the error information.</returns>
        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreErrorInfo Save(LanguageTableHeaderItem languageTableHeaderItem)
        {
            // A single item is wrapped in a list so that one code path handles both overloads.
            List<LanguageTableHeaderItem> itemList = new List<LanguageTableHeaderItem>();
            itemList.Add(languageTableHeaderItem);
            return Save(itemList);
        }

        /// <summary>
        /// Updates the data source with the information in the supplied set of <see cref="LanguageTableHeaderItem"/>. 
        /// If the item does not exists in the data source, the item will be inserted.
        /// </summary>
        /// <param name="languageTableHeaders">The list of <see cref="LanguageTableHeaderItem"/> objects to update.</param>
        /// <returns>Null when all the operations complete successfully, otherwise the error information. If one operation fails, all of them fail.</returns>
        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreErrorInfo Save(IList<LanguageTableHeaderItem> languageTableHeaders)
        {
            // Stays null on success.
            ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreErrorInfo rValue = null;

            using (TransactionManager tm = DataRepository.Provider.CreateTransaction())
            {
                // The transaction is begun here, so the headers and their entries, which AfterSave
                // writes, commit or roll back together.
                tm.BeginTransaction();

                try
                {
                    // The internal overload does the work and throws on failure, which reaches the
                    // rollback below.
                    Save(tm, languageTableHeaders);

                    tm.Commit();
                }
                catch (Exception ex)
                {
                    // After the rollback the exception becomes CoreErrorInfo, and this overload
                    // does not throw.
                    tm.Rollback();
                    rValue = new ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreErrorInfo(ex);
                }
            }

            return rValue;
        }

        /// <summary>
        /// For callers that already hold a transaction: this overload does not begin, commit or
        /// roll back.
        /// </summary>
        internal void Save(TransactionManager trm, LanguageTableHeaderItem languageTableHeaderItem)
        {
            List<LanguageTableHeaderItem> itemList = new List<LanguageTableHeaderItem>();
            itemList.Add(languageTableHeaderItem);
            Save(trm, itemList);
        }

        /// <summary>
        /// Neither begins nor ends a transaction; any exception goes back to the caller that owns
        /// it.
        /// </summary>
        internal void Save(
            TransactionManager trm, IList<LanguageTableHeaderItem> languageTableHeaders)
		{
			// Of the three delegates, the second sends each saved header to AfterSave with the
			// same transaction manager; the first and third do nothing.
			DataHelper.Save(trm, languageTableHeaders, delegate (TransactionManager tm, LanguageTableHeaderItem p)
			{
                return;
			}, delegate (TransactionManager tm, LanguageTableHeaderItem p)
			{
				AfterSave(tm, p);
			}, (LanguageTableHeaderItem p) =>
			{

			}, _CoreStartupInfo);
		}

		#endregion

		#region after, before save method

		/// <summary>
		/// Saves a header's child entries with the transaction manager that saved the header, so
		/// both are in one transaction.
		/// </summary>
		private void AfterSave(TransactionManager tm, LanguageTableHeaderItem languageTableHeaderItem)
        {
            // A header without an entry collection has no children to save.
            if (languageTableHeaderItem.LanguageTableEntries != null)
            {
                // New entries with a blank Term are skipped, while all other entries are kept; for
                // example, a new entry with Term "  " is dropped, but an existing entry with an
                // empty Term is still saved.
                var ss1 = languageTableHeaderItem.LanguageTableEntries.Where(x=>x.State() != ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ObjectState.New || !string.IsNullOrWhiteSpace(x.Term));
                // Unlike the header save, this save passes no delegates, so entries have no save
                // hooks.
                DataHelper.Save(tm, ss1, null, null, null, _CoreStartupInfo);
            }          
        }

        #endregion

        #region DB operation
        /// <summary>
        /// Statistics of records meeting certain conditions
        /// </summary>
        /// <param name="fqb">fqb</param>
        /// <returns>Number of records</returns>
        public int CountLanguageTableHeaders(FilterQueryBuilder fqb)
        {
            // Uses only the builder's where clause and parameters; its row limit and order-by do
            // not apply to a count.
            return CountLanguageTableHeaders(fqb.WhereClause, fqb.ParamsMapper, (object[])fqb.ParamsValue);
        }

        /// <summary>
        /// Statistics of records meeting certain conditions
        /// </summary>
        /// <param name="where">where</param>
        /// <returns>Number of records</returns>
        public int CountLanguageTableHeaders(string where)
        {
            // With no mapper and no values, no parameters are bound.
            return CountLanguageTableHeaders(where, null, null);
        }

        /// <summary>
        /// Statistics of records meeting certain conditions
        /// </summary>
        /// <param name="where">where</param>
        /// <param name="parameterMapper">parameterMapper</param>
        /// <param name="parameterValues">parameterValues</param>
        /// <returns>Number of records</returns>
        public int CountLanguageTableHeaders(string where, IParameterMapper parameterMapper, object[] parameterValues)
        {
            // -1 is only a starting value; a successful query always overwrites it.
            int count = -1;

            LeegooBuilderProvider currentProvider = DataRepository.Provider;

            using (TransactionManager tm = currentProvider.CreateTransaction())
            {
                string extraWhere = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);

                // Example: a where of "_main.TERM_ID=@p1" gives "select count(0) from (Select *
                // from dbo.T as _main Where _main.TERM_ID=@p1) as _sq_"; the alias _main lets the
                // where clause qualify columns.
                string sql = string.Format(@"select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, extraWhere);

                using (DbCommand dbCommand = tm.Database.GetSqlStringCommand(sql))
                {
                    dbCommand.CommandTimeout = currentProvider.DefaultCommandTimeout;

                    // Here parameters are bound whenever values are given, so a mapper must be
                    // supplied together with any values; as in the select path, null values become
                    // DBNull.Value.
                    if (parameterValues != null)
                    {
                        parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
                    }

                    // COUNT returns an int, so the scalar is unboxed directly.
                    count = (int)tm.Database.ExecuteScalar(dbCommand);
                }
            }

            return count;
        }
        #endregion
    }
}

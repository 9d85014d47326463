using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;

using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;

using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System
{
	/// <summary>
	///	This class is the Microsoft SQL Server implementation of the
	///	<see cref="ILanguageCustomTableHeadersRepository"/> interface that queries the LanguageCustomTableHeader table.
	/// </summary>
	public class SqlLanguageCustomTableHeadersRepository : ILanguageCustomTableHeadersRepository
	{
        private ICoreStartupInfo _CoreStartupInfo;

        public IDictionary<string, string> GetLocalizationStrings(string language)
        {
            Dictionary<string, string> localizationStrings = new Dictionary<string, string>();
            
            const string sqlQuery  =
                @"SELECT kp.TERM_ID, pos.TERM
                                    FROM dbo.SYS_CUSTOMLOCALISATIONKP kp, dbo.SYS_CUSTOMLOCALISATION pos 
                                    WHERE kp.SYS_CUSTOMLOCALISATIONKP_ID = pos.SYS_CUSTOMLOCALISATIONKP_ID AND pos.SPRACHE=@SPRACHE";

            // The cast assumes the current provider database is a SqlDatabase and throws
            // InvalidCastException for any other database type.
            var database = (SqlDatabase)DataRepository.Provider.CurrentDatabase;
            using (var cmd = database.GetSqlStringCommand(sqlQuery))
            {
                database.AddInParameter(cmd, "@SPRACHE", DbType.String, language);

                using (var reader = database.ExecuteReader(cmd))
                using (var nullableDataReader = new NullableDataReader(reader))
                {
                    while (nullableDataReader.Read())
                    {
                        // A NULL TERM_ID would reach Dictionary.TryGetValue as a null key, which
                        // throws ArgumentNullException and ends the whole read.
                        string description = nullableDataReader.GetNullableString(0);
                        string value;
                        string translation = nullableDataReader.GetNullableString(1);

                        // The first row read for a TERM_ID wins; later rows with the same TERM_ID
                        // are skipped, so the result depends on the order the rows come back in,
                        // which the query does not fix.
                        if (!localizationStrings.TryGetValue(description, out value))
                        {
                            localizationStrings.Add(description, translation);
                        }
                    }

                }
            }

            return localizationStrings;

        }
		
		///<summary>
        ///   Gets a LanguageCustomTableHeaderItem object from the LanguageCustomTableHeader table through a foreign key key reference.
		///</summary>
		///<param name="termID">The source dbDescription key value.</param>
		///<returns>A populated <c>LanguageCustomTableHeaderItem</c> instance.</returns>	
		public LanguageCustomTableHeaderItem GetByTermID(string termID)
		{
			// SingleOrDefault throws if more than one header has the same description, so the
			// description is expected to be unique.
			LanguageCustomTableHeaderItem languageCustomTableHeader = SelectLanguageCustomTableHeaders(
				string.Format("{0}=@p1", dbDescription),
				null,
                new OneParameterMapper(),
				new object[] {termID},
				null
			).SingleOrDefault();
			
		    // Entries are only loaded for a header that exists; a missing term gives null without
		    // touching the entry table.
		    if (languageCustomTableHeader != null)
		    {
                LanguageCustomTableHeaderItemHelper.LoadLanguageCustomTableEntries(languageCustomTableHeader, _CoreStartupInfo);

		    }	


			return languageCustomTableHeader;
		}	

        public LanguageCustomTableHeaderItem NewLanguageCustomTableHeader()
        {
            // A new header gets a fresh key, an empty entry list and DoNotTranslate set to 0, so
            // it can be saved at once and entries can be added without a null check.
            var languageCustomTableHeader = new LanguageCustomTableHeaderItem
                    {
                        LocalisationHeaderID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid(),
                        LanguageCustomTableEntries = new LanguageCustomTableEntries{},
                        DoNotTranslate = 0
                    };

            // Record control fields are set here through _CoreStartupInfo, so this fails with a
            // NullReferenceException when the parameterless constructor was used.
            _CoreStartupInfo.AssignRecControlFields(languageCustomTableHeader);
            
            return languageCustomTableHeader;
        }

	    /// <summary>
	    /// This constructor leaves _CoreStartupInfo null; creating headers, loading entries by term
	    /// and saving all need it.
	    /// </summary>
	    public SqlLanguageCustomTableHeadersRepository()
	    {
	    }

        public SqlLanguageCustomTableHeadersRepository(ICoreStartupInfo coreStartupInfo)
        {
            this._CoreStartupInfo = coreStartupInfo;
        }

        public ILeegooBuilderProvider CurrentProvider
        {
            get { return DataRepository.Provider; }
        }

		///<summary>
        ///   Gets a LanguageCustomTableHeaderItem object from the LanguageCustomTableHeader table through a primary key.
		///</summary>
		///<param name="primaryKeyValue">The source dbFieldNamePrimaryKey key value.</param>	
		///<returns>A populated <c>LanguageCustomTableHeaderItem</c> instance.</returns>
		public LanguageCustomTableHeaderItem LoadByPrimaryKey(Guid primaryKeyValue)
		{
			// Loads the header alone, without its entries and without control fields; it returns
			// null when no row matches.
			return SelectLanguageCustomTableHeaders(
				string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey),
				null,
                new PrimaryKeyParameterMapper(),
				new object[] {primaryKeyValue},
				null
			).SingleOrDefault();
		}	
				
		///<summary>
        ///   Gets a LanguageCustomTableHeaderItemCollection object from table LanguageCustomTableHeaders.
		///</summary>
		///<param name="where">A dynamically built TSQL WHERE clause.</param>
		///<param name="orderby">A dynamically built TSQL ORDER BY clause.</param>
		///<param name="doForAll">An action that should be done for all loaded languageCustomTableHeader.</param>	
		///<returns>A <c>LanguageCustomTableHeaderItemCollection</c> instance.</returns>	
		public LanguageCustomTableHeaders SelectLanguageCustomTableHeaders(string where, string orderby, Action<LanguageCustomTableHeaderItem> doForAll)
		{
			return SelectLanguageCustomTableHeaders(where, orderby, null, null, doForAll);
		}
        ///<summary>
        ///   Gets a LanguageCustomTableHeaderItem object from the LanguageCustomTableHeader table through a primary key.
        ///</summary>
        ///<param name="primaryKeyValue">The source dbFieldNamePrimaryKey key value.</param>	
        ///<param name="isQueryControlFields">Additionally queries control and user name fields.</param>
        ///<returns>A populated <c>LanguageCustomTableHeaderItem</c> instance.</returns>
        public LanguageCustomTableHeaderItem LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
        {
            return SelectLanguageCustomTableHeaders(
                string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey),
                null,
                new PrimaryKeyParameterMapper(),
                new object[] { primaryKeyValue }, null, isQueryControlFields
            ).SingleOrDefault();
        }

        ///<summary>
        ///   Gets a LanguageCustomTableHeaderItemCollection object from table LanguageCustomTableHeaders.
        ///</summary>
        ///<param name="where">A dynamically built TSQL WHERE clause.</param>
        ///<param name="orderby">A dynamically built TSQL ORDER BY clause.</param>
        ///<param name="doForAll">An action that should be done for all loaded languageCustomTableHeader.</param>	
        ///<param name="isQueryControlFields">Additionally queries control and user name fields.</param>	
        ///<returns>A <c>LanguageCustomTableHeaderItemCollection</c> instance.</returns>	
        public LanguageCustomTableHeaders SelectLanguageCustomTableHeaders(string where, string orderby, Action<LanguageCustomTableHeaderItem> doForAll, bool isQueryControlFields)
        {
            return SelectLanguageCustomTableHeaders(where, orderby, null, null, doForAll, isQueryControlFields);
        }

        ///<summary>
        ///   Gets a LanguageCustomTableHeaderItemCollection object from table LanguageCustomTableHeaders.
        ///</summary>
        ///<param name="fqb">A filter query builder object with all WHERE and parameter informations.</param>
        ///<param name="doForAll">An action that should be done for all loaded languageCustomTableHeader.</param>	
        ///<param name="isQueryControlFields">Additionally queries control and user name fields.</param>	
        ///<returns>A <c>LanguageCustomTableHeaderItemCollection</c> instance.</returns>	
        public LanguageCustomTableHeaders SelectLanguageCustomTableHeaders(FilterQueryBuilder fqb, Action<LanguageCustomTableHeaderItem> doForAll, bool isQueryControlFields)
        {
            // An unlimited builder is mapped to -1, the value the core overload reads as "no TOP
            // clause".
            var maxRowNumberToUse = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return this.SelectLanguageCustomTableHeaders(maxRowNumberToUse, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
        }
		
		///<summary>
        ///   Gets a LanguageCustomTableHeaderItemCollection object from table LanguageCustomTableHeaders.
		///</summary>
		///<param name="where">A dynamically built TSQL WHERE clause.</param>
		///<param name="orderby">A dynamically built TSQL ORDER BY clause.</param>
	    ///<param name="parameterMapper">The IParameterMapper that maps the parameter values.</param>
		///<param name="parameterValues">The values that are assigned to the parameters.</param>
		///<param name="doForAll">An action that should be done for all loaded languageCustomTableHeader.</param>	
		///<returns>A <c>LanguageCustomTableHeaderItemCollection</c> instance.</returns>	
        ///<param name="isQueryControlFields">Additionally queries control and user name fields.</param>	
        public LanguageCustomTableHeaders SelectLanguageCustomTableHeaders(
            string where,
			string orderby,
            IParameterMapper parameterMapper,
			object[] parameterValues,
			Action<LanguageCustomTableHeaderItem> doForAll, bool isQueryControlFields)
		{
			return SelectLanguageCustomTableHeaders(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
		}

        ///<summary>
        ///   Gets a LanguageCustomTableHeaderItemCollection object from table LanguageCustomTableHeaders.
        ///</summary>
        ///<param name="fqb">A filter query builder object with all WHERE and parameter informations.</param>
        ///<param name="doForAll">An action that should be done for all loaded languageCustomTableHeader.</param>	
        ///<returns>A <c>LanguageCustomTableHeaderItemCollection</c> instance.</returns>	
        public LanguageCustomTableHeaders SelectLanguageCustomTableHeaders(FilterQueryBuilder fqb, Action<LanguageCustomTableHeaderItem> doForAll)
        {
            var maxRowNumberToUse = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return this.SelectLanguageCustomTableHeaders(maxRowNumberToUse, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
        }

        ///<summary>
        ///   Gets a LanguageCustomTableHeaderItemCollection object from table LanguageCustomTableHeaders.
        ///</summary>
        ///<param name="where">A dynamically built TSQL WHERE clause.</param>
        ///<param name="orderby">A dynamically built TSQL ORDER BY clause.</param>
        ///<param name="parameterMapper">The IParameterMapper that maps the parameter values.</param>
        ///<param name="parameterValues">The values that are assigned to the parameters.</param>
        ///<param name="doForAll">An action that should be done for all loaded languageCustomTableHeader.</param>	
        ///<returns>A <c>LanguageCustomTableHeaderItemCollection</c> instance.</returns>	
        public LanguageCustomTableHeaders SelectLanguageCustomTableHeaders(
            string where,
            string orderby,
            IParameterMapper parameterMapper,
            object[] parameterValues,
            Action<LanguageCustomTableHeaderItem> doForAll)
        {
            return SelectLanguageCustomTableHeaders(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
        }
        ///<summary>
        ///   Gets a LanguageCustomTableHeaderItemCollection object from table LanguageCustomTableHeaders.
        ///</summary>
        ///<param name="where">A dynamically built TSQL WHERE clause.</param>
        ///<param name="orderby">A dynamically built TSQL ORDER BY clause.</param>
        ///<param name="parameterMapper">The IParameterMapper that maps the parameter values.</param>
        ///<param name="parameterValues">The values that are assigned to the parameters.</param>
        ///<param name="doForAll">An action that should be done for all loaded languageCustomTableHeader.</param>	
        ///<param name="isQueryControlFields">Additionally queries control and user name fields.</param>	
        ///<returns>A <c>LanguageCustomTableHeaderItemCollection</c> instance.</returns>	
        public LanguageCustomTableHeaders SelectLanguageCustomTableHeaders(
            long MaxRowNumber, 
            string where,
            string orderby,
            IParameterMapper parameterMapper,
            object[] parameterValues,
            Action<LanguageCustomTableHeaderItem> doForAll, bool isQueryControlFields)
        {
            var rowMapper = isQueryControlFields ? LanguageCustomTableHeaderItemHelper.GetFullMap1() : LanguageCustomTableHeaderItemHelper.GetFullMap();
            var retValue  = new LanguageCustomTableHeaders();

            LeegooBuilderProvider provider = DataRepository.Provider;
            using (TransactionManager transaction = provider.CreateTransaction())
            {
                // The WHERE and ORDER BY texts are inserted into the SQL as given, so only values
                // bound through the parameter mapper are passed as parameters.
                string whereClause = string.IsNullOrEmpty(where) ? string.Empty : " Where " + where;
                string orderByClause = string.IsNullOrEmpty(orderby) ? string.Empty : " Order By " + orderby;

                // With control fields the creator and modifier names are joined from SYS_BENUTZER
                // by REC_USER and CHG_USER; the left joins keep headers whose user no longer
                // exists, with null names.
                string sqlCmd = string.Format(
                     isQueryControlFields
                         ? @"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}"
                         : "Select {0} * from dbo.{1}{2}{3}",
                     MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString(),
                    dbTableName,
                    whereClause,
                    orderByClause
                );

                using (DbCommand cmd = transaction.Database.GetSqlStringCommand(sqlCmd))
                {
                    cmd.CommandTimeout = provider.DefaultCommandTimeout;

                    if (parameterMapper != null)
                    {
                        // Null parameter values are replaced by DBNull.Value because ADO.NET sends
                        // a null parameter value as "no value supplied" rather than as SQL NULL.
                        parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
                    }

                    using (NullableDataReader nullableDataReader = new NullableDataReader(transaction.Database.ExecuteReader(cmd)))
                    {
                        while (nullableDataReader.Read())
                        {
                            LanguageCustomTableHeaderItem current = rowMapper.MapRow(nullableDataReader);
                            if (doForAll != null)
                            {
                                doForAll(current);
                            }
                            // AcceptChanges runs after doForAll, so any changes the action makes
                            // count as the loaded state and are not seen as pending when saving.
                            current.AcceptChanges();

                            retValue.Add(current);
                        }
                    }
                }
            }

            return retValue;
        }

        ///<summary>
        ///   Saves a LanguageCustomTableHeaderItem object to the database.
        ///</summary>
        ///<param name="languageCustomTableHeaderItem">The languageCustomTableHeader item.</param>	
        ///<returns>An error number, if arises.</returns>	
        public CoreErrorInfo Save(LanguageCustomTableHeaderItem languageCustomTableHeaderItem)
        {
            var liste = new List<LanguageCustomTableHeaderItem>();
            liste.Add(languageCustomTableHeaderItem);
            return Save(liste);
        }

        ///<summary>
        ///   Saves a LanguageCustomTableHeaderItem object to the database.
        ///</summary>
        ///<param name="languageCustomTableHeaders">The languageCustomTableHeader items.</param>	
        ///<returns>An error number, if arises.</returns>	
        public CoreErrorInfo Save(IList<LanguageCustomTableHeaderItem> languageCustomTableHeaders)
        {
            CoreErrorInfo error = null;

            using (var transaction = DataRepository.Provider.CreateTransaction())
            {
                // Both header and entry writes run in this one transaction, so a failure in any
                // item rolls back every item of the list.
                transaction.BeginTransaction();

                try
                {
                    Save(transaction, languageCustomTableHeaders);
                    transaction.Commit();
                }
                catch (Exception exp)
                {
                    transaction.Rollback();
                    error = new CoreErrorInfo(exp);
                }
            }

            return error;
        }

        ///<summary>
        ///   Inserts and/or updates a LanguageCustomTableHeaderItem object to the database.
        ///</summary>
        ///<param name="trm">The transaction manager to use.</param>	
        ///<param name="languageCustomTableHeaderItem">The languageCustomTableHeader Item.</param>	
        internal void Save(TransactionManager trm, LanguageCustomTableHeaderItem languageCustomTableHeaderItem)
        {
            var liste = new List<LanguageCustomTableHeaderItem>();
            liste.Add(languageCustomTableHeaderItem);
            Save(trm, liste);
        }

        ///<summary>
        ///   Inserts and/or updates a LanguageCustomTableHeaderItem object to the database.
        ///</summary>
        ///<param name="trm">The transaction manager to use.</param>	
        ///<param name="languageCustomTableHeaders">The languageCustomTableHeader items.</param>	
        internal void Save(TransactionManager trm, IList<LanguageCustomTableHeaderItem> languageCustomTableHeaders)
        {
            // Entries are saved in the after-save step of the header, so each header row is
            // written before its entries within the same transaction.
            DataHelper.Save(trm, languageCustomTableHeaders,
                            (tm, p)  => {  },
                            (tm, p) => { AfterSave(tm,p); },
                            p => {  }, this._CoreStartupInfo);
        }

        private void AfterSave(TransactionManager tm, LanguageCustomTableHeaderItem languageCustomTableHeaderItem)
        {
            if (languageCustomTableHeaderItem.LanguageCustomTableEntries != null)
            {
                // New entries with both Term and Tooltip blank or whitespace are left out, so
                // empty rows added in the editor are never inserted; entries that already exist
                // are always passed on, whatever their text.
                var entries = from x in languageCustomTableHeaderItem.LanguageCustomTableEntries 
                              where (x.State() != ObjectState.Added || !string.IsNullOrWhiteSpace(x.Term) || !string.IsNullOrWhiteSpace(x.Tooltip))
                              select x;

                DataHelper.Save(tm,entries, null, null, null, _CoreStartupInfo);
            }
        }


        ///<summary>
        ///   Counts a row.
        ///</summary>
        ///<param name="fqb">A filter query builder object with all WHERE and parameter informations.</param>
        ///<returns>The number of counted rows.</returns>
        public int CountLanguageCustomTableHeaders(FilterQueryBuilder fqb)
        {
            return this.CountLanguageCustomTableHeaders(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
        }

        ///<summary>
        ///   Counts a row.
        ///</summary>
        ///<param name="where">A dynamically built WHERE clause.</param>
        ///<returns>The number of counted rows.</returns>
        public int CountLanguageCustomTableHeaders(
            string where)
        {
            return CountLanguageCustomTableHeaders(where, null, null);
        }

        ///<summary>
        ///   Counts a row.
        ///</summary>
        ///<param name="where">A dynamically built WHERE clause.</param>
        ///<param name="parameterMapper">The IParameterMapper that maps the parameter values.</param>
        ///<param name="parameterValues">The values that are assigned to the parameters.</param>
        ///<returns>The number of counted rows.</returns>
        public int CountLanguageCustomTableHeaders(string where, IParameterMapper parameterMapper, object[] parameterValues)
        {
            int count = -1;

            LeegooBuilderProvider provider = DataRepository.Provider;
            using (TransactionManager transaction = provider.CreateTransaction())
            {
                string whereClause = string.IsNullOrEmpty(where) ? string.Empty : " Where " + where;

                // The WHERE clause is applied inside the subquery aliased _main, so a filter may
                // qualify columns with _main; for example "_main.X=@p1" becomes "select count(0)
                // from (Select * from dbo.T as _main Where _main.X=@p1) as _sq_".
                string sqlCmd = string.Format
                (
                    "select count(0) from (" +
                    "Select * from dbo.{0} as _main{1}" +
                    ") as _sq_",
                  dbTableName,
                  whereClause
                );

                using (DbCommand cmd = transaction.Database.GetSqlStringCommand(sqlCmd))
                {
                    cmd.CommandTimeout = provider.DefaultCommandTimeout;

                    // The check is on the values, not the mapper, so passing values without a
                    // mapper throws a NullReferenceException here, while a mapper without values
                    // is ignored.
                    if (parameterValues != null)
                    {
                        parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
                    }

                    // COUNT over an inner SELECT returns an int in SQL Server, so the cast holds;
                    // the -1 set earlier is only kept if ExecuteScalar throws before the
                    // assignment.
                    count = (int) transaction.Database.ExecuteScalar(cmd);
                }
            }

            return count;
        }

        #region Names from Meta Data

		/// <summary>
		/// These names come from type metadata once per type, so every query built in this class
		/// follows the column and table mapping of LanguageCustomTableHeaderItem rather than
		/// literal names.
		/// </summary>
		private static string dbDescription = DataHelper.GetFieldName(typeof(LanguageCustomTableHeaderItem), "Description");

        /// <summary>
        /// Single() demands exactly one key property; a composite or missing key makes the type
        /// initializer throw, and the class becomes unusable.
        /// </summary>
        private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(LanguageCustomTableHeaderItem), DataHelper.KeyPropertiesCache(typeof(LanguageCustomTableHeaderItem)).Single().Name);

        private static string dbTableName = DataHelper.GetTableName(typeof(LanguageCustomTableHeaderItem));

		#endregion

	}
}

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;



namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Documents
{
	public class SqlElementExternalDocumentsRepository : IElementExternalDocumentsRepository
	{
		ICoreStartupInfo _CoreStartupInfo;
	/// <summary>
	/// Selects the <see cref="ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.ElementExternalDocuments"/> of the given element, ordered by description.
	/// </summary>
	/// <param name="internalElementID">Property of type System.Guid.</param>
	/// <returns>An <see cref="ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.ElementExternalDocuments"/> instance.</returns>
		public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.ElementExternalDocuments Load(global::System.Guid internalElementID)
		{
			return SelectElementExternalDocuments(string.Format("{0}=@p1", dbFieldNameInternalElementID), dbFieldNameDescription, new OneParameterMapper(), new object[] {internalElementID}, null);
		}

		public ElementExternalDocument LoadExternalDocumentForProductImage(Guid internalElementID)
		{
			// Matches documents whose Flags value starts with "1"; only the first of them in
			// description order is returned, or null if none match.
			return SelectElementExternalDocuments(string.Format("{0}=@p1 AND {1} LIKE @p2", dbFieldNameInternalElementID, dbFieldNameFlags), dbFieldNameDescription, new TwoParameterMapper(), new object[] { internalElementID, "1%" }, null).FirstOrDefault();
	}

		public int CountExternalDocumentsForElement(Guid internalElementID)
		{
			return CountElementExternalDocuments(string.Format("{0}=@p1", dbFieldNameInternalElementID), new OneParameterMapper(), new object[] { internalElementID });
		}

	public SqlElementExternalDocumentsRepository () { }
	public SqlElementExternalDocumentsRepository (ICoreStartupInfo coreStartupInfo)
	{
		_CoreStartupInfo = coreStartupInfo;
	}
	public ILeegooBuilderProvider CurrentProvider { get { return DataRepository.Provider; } }


        /// <summary>
        /// Loads an <see cref="ElementExternalDocument"/> object from the database using the given <see cref="Guid"/> primary key.
        /// </summary>
        /// <param name="primaryKeyValue"><see cref="Guid"/> primary key.</param>
        /// <returns>An <see cref="ElementExternalDocument"/> object.</returns>
        public ElementExternalDocument LoadByPrimaryKey(Guid primaryKeyValue)
        {
            // SingleOrDefault returns null when no row matches and throws if the key matches more
            // than one row.
            return SelectElementExternalDocuments(
                        string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey),
                        null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null).SingleOrDefault();
        }


		/// <summary>
		/// Selects a collection of <see cref="ElementExternalDocument"/> objects from the database using the given filter (where) and orderBy clauses.
		/// </summary> 
		/// <param name="where">Where clause, parameters need to be in the SQL Server format: "@p1 parameter_value1 , @p2 parameter_value_2,..."</param>
		/// <param name="orderby">Order by clause.</param>
		/// <param name="doForAll">It is an Action delegate to perform more operations on each record after being populated.</param>
		/// <returns>A collection of <see cref="ElementExternalDocument"/> objects.</returns>
		public ElementExternalDocuments SelectElementExternalDocuments(string where, string orderby, Action<ElementExternalDocument> doForAll)
		{
			return SelectElementExternalDocuments(where, orderby, null, null, doForAll);
		}



    	/// <summary>
	    /// Loads an <see cref="ElementExternalDocument"/> object from the database using the given <see cref="Guid"/> primary key.
	    /// </summary>
	    /// <param name="primaryKeyValue"><see cref="Guid"/> primary key.</param>
	    /// <param name="isQueryControlFields">Determines whether to include the control fields.</param>
	    /// <returns>An <see cref="ElementExternalDocument"/> object.</returns>
    	public ElementExternalDocument LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
        {
            return SelectElementExternalDocuments(
                        string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey),
                        null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null, isQueryControlFields).SingleOrDefault();
        }

		public ElementExternalDocuments SelectElementExternalDocuments(string where, string orderby, Action<ElementExternalDocument> doForAll, bool isQueryControlFields)
		{
			return SelectElementExternalDocuments(where, orderby, null, null, doForAll, isQueryControlFields);
		}

        public ElementExternalDocuments SelectElementExternalDocuments(FilterQueryBuilder fqb, Action<ElementExternalDocument> doForAll, bool isQueryControlFields)
        {
            // An unlimited builder is turned into -1, the value the core select treats as "no TOP
            // clause".
            long maxRowNumber = (fqb.MaxRowNumberUnlimited) ? -1 : fqb.MaxRowNumber;

            return SelectElementExternalDocuments(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
        }

    	/// <summary>
		/// Selects a collection of <see cref="ElementExternalDocument"/> objects from the database using the given filter (where) and orderBy clauses.
		/// </summary> 
    	/// <param name="where">Where clause, parameters need to be in the SQL Server format: "@p1 parameter_value1 , @p2 parameter_value_2,..."</param>
    	/// <param name="orderby">Order by clause.</param>
    	/// <param name="parameterMapper">An IParameterMapper instance that provides the parameters to the SQL Query or Stored Procedure.</param>
    	/// <param name="parameterValues">The parameters supplied by the IParameterMapper instance.</param>
    	/// <param name="doForAll">It is an Action delegate to perform more operations on each record after being populated.</param>
    	/// <param name="isQueryControlFields">Determines whether to include the control fields.</param>
    	/// <returns>A collection of <see cref="ElementExternalDocument"/> objects.</returns>
    	public ElementExternalDocuments SelectElementExternalDocuments(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ElementExternalDocument> doForAll, bool isQueryControlFields)
    	{
    		return SelectElementExternalDocuments(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
    	}

    	/// <summary>
		/// Selects a collection of <see cref="ElementExternalDocument"/> objects from the database using the given <see cref="FilterQueryBuilder"/> instance.
		/// </summary>
		/// <param name="fqb">An instance of FilterQueryBuilder that encapsulates the filter (where), orderBy, IParameterMapper , parameters and the A Max row to return.</param>
		/// <param name="doForAll">It is an Action delegate to perform more operations on each record after being populated.</param>
		/// <returns>A collection of <see cref="ElementExternalDocument"/> objects</returns>
        public ElementExternalDocuments SelectElementExternalDocuments(FilterQueryBuilder fqb, Action<ElementExternalDocument> doForAll)
        {
            long maxRowNumber = (fqb.MaxRowNumberUnlimited) ? -1 : fqb.MaxRowNumber;

            return SelectElementExternalDocuments(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
        }

		/// <summary>
		/// Selects a collection of <see cref="ElementExternalDocument"/> objects from the database using the given filter (where) and orderBy clauses.
		/// </summary> 
		/// <param name="where">Where clause, parameters need to be in the SQL Server format: "@p1 parameter_value1 , @p2 parameter_value_2,..."</param>
		/// <param name="orderby">Order by clause.</param>
		/// <param name="parameterMapper">An IParameterMapper instance that provides the parameters to the SQL Query or Stored Procedure.</param>
		/// <param name="parameterValues">The parameters supplied by the IParameterMapper instance.</param>
		/// <param name="doForAll">It is an Action delegate to perform more operations on each record after being populated.</param>
		/// <returns>A collection of <see cref="ElementExternalDocument"/> objects.</returns>
		public ElementExternalDocuments SelectElementExternalDocuments(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ElementExternalDocument> doForAll)
		{
			return SelectElementExternalDocuments(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
		}

        /// <summary>
        /// Selects a collection of <see cref="ElementExternalDocument"/> objects from the database using the given filter (where) and orderBy clauses.
        /// </summary> 
        /// <param name="MaxRowNumber">Used mainly in SQL Server in the SELECT TOP (MaxRowNumber) clause.</param>
        /// <param name="where">Where clause, parameters need to be in the SQL Server format: "@p1 parameter_value1 , @p2 parameter_value_2,..."</param>
        /// <param name="orderby">Order by clause.</param>
        /// <param name="parameterMapper">An IParameterMapper instance that provides the parameters to the SQL Query or Stored Procedure.</param>
        /// <param name="parameterValues">The parameters supplied by the IParameterMapper instance.</param>
        /// <param name="doForAll">It is an Action delegate to perform more operations on each record after being populated.</param>
        /// <param name="isQueryControlFields">Determines whether to include the control fields.</param>
        /// <returns>A collection of <see cref="ElementExternalDocument"/> objects.</returns>
        public ElementExternalDocuments SelectElementExternalDocuments(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ElementExternalDocument> doForAll, bool isQueryControlFields)
        {
            IRowMapper<ElementExternalDocument> rm =
                (isQueryControlFields) ? ElementExternalDocumentHelper.GetFullMap1() : ElementExternalDocumentHelper.GetFullMap();

            ElementExternalDocuments col = new ElementExternalDocuments();

            LeegooBuilderProvider p = DataRepository.Provider;

            // The select runs inside a TransactionManager so it uses the provider's database, but
            // no transaction is begun; the reader is consumed entirely before the manager is
            // disposed.
            using (TransactionManager tm = p.CreateTransaction())
            {
                string whereClause = (string.IsNullOrEmpty(where)) ? string.Empty : string.Format(" Where {0}", @where);
                string orderClause = (string.IsNullOrEmpty(orderby)) ? string.Empty : string.Format(" Order By {0}", orderby);
                // With control fields, the table is left-joined twice to SYS_BENUTZER on CHG_USER
                // and REC_USER, so rows without a matching user are still returned and
                // ModifierName or CreatorName come back null. The extra columns must match what
                // GetFullMap1 reads.
                string queryCommand = (isQueryControlFields) ?
                    string.Format("Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER\r\n    \t\t   \t\tLeft Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}",
                       (MaxRowNumber == -1) ? string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, whereClause, orderClause) :
                    string.Format("Select {0} * from dbo.{1}{2}{3}",
                       (MaxRowNumber == -1) ? string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, whereClause, orderClause);

                using (DbCommand dbCommand = tm.Database.GetSqlStringCommand(queryCommand))
                {

                    // Taken from the provider so that all queries of this repository share one
                    // timeout.
                    dbCommand.CommandTimeout = p.DefaultCommandTimeout; // This is in seconds

                    if (parameterMapper != null)
                        parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => x ?? DBNull.Value).ToArray());

                    using (IDataReader reader = new NullableDataReader(tm.Database.ExecuteReader(dbCommand)))
                    {
                        while (reader.Read())
                        {
                            ElementExternalDocument cs = rm.MapRow(reader);

                            if (doForAll != null) { doForAll(cs); }

                            // AcceptChanges runs after doForAll so that changes made by the
                            // callback count as the loaded state and are not seen as pending edits
                            // by a later Save.
                            cs.AcceptChanges();
                            col.Add(cs);
                        }
                    }
                }
            }
            return col;
        }

		/// <summary>
		/// Saves an <see cref="ElementExternalDocument"/> object to the database using a Transaction. If the object is marked as deleted it will be deleted from the database.
		/// </summary>
		/// <param name="elementExternalDocument">The <see cref="ElementExternalDocument"/> object to save.</param>
		/// <returns>An ErrorInfo object containing error information in the case of failure or null in the case of success.</returns>
		public CoreErrorInfo Save(ElementExternalDocument elementExternalDocument)
		{
		  var elementExternalDocuments = new List<ElementExternalDocument>()
		                          {
		                            elementExternalDocument
		                          };
			return Save(elementExternalDocuments);
		}

		/// <summary>
		/// Saves a collection of <see cref="ElementExternalDocument"/> objects to the database using a Transaction. If the objects are marked as deleted they will be deleted from the database.
		/// </summary>
		/// <param name="elementExternalDocuments">The collection of <see cref="ElementExternalDocument"/> objects to save.</param>
		/// <returns>An ErrorInfo object containing error information in the case of failure or null in the case of success.</returns>
		public CoreErrorInfo Save(IList<ElementExternalDocument> elementExternalDocuments)
		{
            CoreErrorInfo errorInfo = null;
			using (TransactionManager tm = DataRepository.Provider.CreateTransaction())
			{
				// Every document in the list is written in this one transaction: any failure rolls
				// back all of them, and the error is returned as a CoreErrorInfo instead of being
				// thrown.
				tm.BeginTransaction();
				try
				{
					Save(tm, elementExternalDocuments);

					////Commit the Transaction
					tm.Commit();
				}
				catch (Exception e)
				{
					////Rollback all operations that occurred in the Transaction
					tm.Rollback();

                    // Returning the error instead of rethrowing means callers must check for a
                    // non-null result; null means everything was committed.
                    errorInfo = new CoreErrorInfo(e);
				}
			}
            return errorInfo;
		}


		/// <summary>
		/// Saves an <see cref="ElementExternalDocument"/> object to the database using the given transaction. If the object is marked as deleted it will be deleted from the database.
		/// </summary>
		/// <param name="trm">The transaction manager to use.</param>
		/// <param name="elementExternalDocument">The <see cref="ElementExternalDocument"/> object to save.</param>
		internal void Save(TransactionManager trm, ElementExternalDocument elementExternalDocument)
		{
		  var elementExternalDocuments = new List<ElementExternalDocument>()
		                          {
		                            elementExternalDocument
		                          };
			Save(trm, elementExternalDocuments);
		}

		/// <summary>
		/// Saves a collection of <see cref="ElementExternalDocument"/> objects to the database using the given transaction. If the objects are marked as deleted they will be deleted from the database.
		/// </summary>
		/// <param name="trm">The transaction manager to use.</param>
		/// <param name="elementExternalDocuments">The collection of <see cref="ElementExternalDocument"/> objects to save.</param>
	    internal void Save(TransactionManager trm, IList<ElementExternalDocument> elementExternalDocuments)
		{
	      // No extra work is done before or after each row; the empty delegates fill
	      // DataHelper.Save's hooks, and _CoreStartupInfo is null when the parameterless
	      // constructor was used.
	      DataHelper.Save(trm, elementExternalDocuments, (tm, p) => { }, (tm, p) => { }, p => { }, _CoreStartupInfo);
		}

        /// <summary>
        /// Gets a count of <see cref="ElementExternalDocument"/> rows from the database using the given filter.
        /// </summary> 
        /// <param name="fqb">An instance of FilterQueryBuilder that encapsulates the filter (where), IParameterMapper and parameters.</param>
        /// <returns>Count of <see cref="ElementExternalDocument"/> rows.</returns>
        public int CountElementExternalDocuments(FilterQueryBuilder fqb)
        {
            return CountElementExternalDocuments(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
        }

		/// <summary>
		/// Gets a count of <see cref="ElementExternalDocument"/> rows from the database using the given filter without parameters.
		/// </summary> 
		/// <param name="where">Where clause, parameters need to be in the SQL Server format: "@p1 parameter_value1 , @p2 parameter_value_2,..."</param>
		/// <returns>Count of <see cref="ElementExternalDocument"/> rows.</returns>
		public int CountElementExternalDocuments(string where)
		{
			return CountElementExternalDocuments(where, null, null);
		}

		/// <summary>
		/// Gets a count of <see cref="ElementExternalDocument"/> rows from the database using the given filter.
		/// </summary> 
		/// <param name="where">Where clause, parameters need to be in the SQL Server format: "@p1 parameter_value1 , @p2 parameter_value_2,..."</param>
		/// <param name="parameterMapper">An IParameterMapper instance that provides the parameters to the SQL Query or Stored Procedure.</param>
		/// <param name="parameterValues">The parameters supplied by the IParameterMapper instance.</param>
		/// <returns>Count of <see cref="ElementExternalDocument"/> rows.</returns>
		public int CountElementExternalDocuments(string where, IParameterMapper parameterMapper, object[] parameterValues)
		{

			int count = -1;
			LeegooBuilderProvider p = DataRepository.Provider;

            
	            using (TransactionManager tm = p.CreateTransaction())
	            {
	                string whereClause = (string.IsNullOrEmpty(where)) ? string.Empty : string.Format(" Where {0}", @where);
	                // The filtered rows are counted through a subquery aliased _main, so a where
	                // clause can qualify columns as _main.<column>; the table name itself is not
	                // an alias here, unlike in the select query.
	                string queryCommand = string.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, whereClause);
	                using (DbCommand dbCommand = tm.Database.GetSqlStringCommand(queryCommand))
	                {
	                    dbCommand.CommandTimeout = p.DefaultCommandTimeout; 
	                    if (parameterValues != null)
	                    {
		                  // Only parameterValues is checked, so passing values with a null
		                  // parameterMapper throws; passing a mapper without values silently sends
		                  // no parameters.
		                  parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
	                    }
	                    // The cast expects COUNT to return an int; the initial -1 is only seen if
	                    // an exception is thrown before this line, in which case it is never
	                    // returned.
	                    count = (int)tm.Database.ExecuteScalar(dbCommand);
	                }
	            }

		   return count ;
		}

	  #region Private Static Fields
		  /// <summary>
		  /// Column and table names are resolved once per process from the ElementExternalDocument
		  /// mapping and are then shared by all instances.
		  /// </summary>
		  static string dbFieldNameInternalElementID = DataHelper.GetFieldName(typeof(ElementExternalDocument), "InternalElementID");
      static string dbFieldNameDescription = DataHelper.GetFieldName(typeof(ElementExternalDocument), "Description");
      static string dbFieldNameFlags = DataHelper.GetFieldName(typeof(ElementExternalDocument), "Flags");
	    /// <summary>
	    /// Exactly one key property is required; Single throws during type initialization if the
	    /// document type has none or a composite key.
	    /// </summary>
	    static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(ElementExternalDocument), DataHelper.KeyPropertiesCache(typeof(ElementExternalDocument)).Single().Name);
	    static string dbTableName = DataHelper.GetTableName(typeof(ElementExternalDocument));
	  #endregion
	}
}

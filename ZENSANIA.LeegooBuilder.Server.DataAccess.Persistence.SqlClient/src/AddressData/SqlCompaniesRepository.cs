using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using Z.ExtensionMethods;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.AddressData
{
    /// <summary>
    /// SQL Server implementation of <see cref="ICompaniesRepository"/> for the STAMM_FIRMA table.
    /// </summary>
    public class SqlCompaniesRepository : ICompaniesRepository, IBaseRepository
    {
        #region virtual void LoadCompanyOfElement
        /// <summary>
        /// This method loads all the Company entities via the DeliverID
        /// foreign key constraint of the Element table.
        /// </summary>
        /// <param name="element">the element whose Company is to be loaded in the current instance.</param>
        public void LoadCompanyOfElement(Element element)
        {
            {
                // An element without a DeliverID is left as it is, and its Company is not cleared.
                if (!element.DeliverID.HasValue)
                    return;

                // The company is assigned between BeginUpdate and EndUpdate, so the change is
                // applied to the element as one update.
                element.BeginUpdate();
                element.Company = LoadByPrimaryKey(element.DeliverID.Value);
                element.EndUpdate();
                // Runs even when LoadByPrimaryKey found no row and Company is null.
                CompanyItemHelper.LoadRepresentativeperson(element.Company, _CoreStartupInfo);
            }
        }
        #endregion

        #region CRUDable methods

        #region GetCompanies
        /// <summary>
        /// Returns all rows from the STAMM_FIRMA table that match the specified criteria.
        /// </summary>
        /// <returns>A collection containing all the STAMM_FIRMA table rows.</returns>
        public Companies GetCompanies()
        {

            {
                return SelectCompanies(null, null, null);
            }

        }
        #endregion


        #region DeleteByPrimaryKey
        /// <summary>
        /// Provides access to delete a row from the STAMM_FIRMA table based on its primary key.
        /// </summary>
        /// <returns>Instance of <see cref="CoreErrorInfo"/> with specified results.</returns>
        public CoreErrorInfo DeleteByPrimaryKey(Guid primaryKeyValue, DeleteByPrimaryKeySettings settings)
        {
            // Stays null on success, so callers can treat a non-null result as the failure.
            CoreErrorInfo result = null;
            try
            {

                {

                    SqlDatabase sqlDb = (SqlDatabase)DataRepository.Provider.CurrentDatabase;
                    using (DbCommand sqlCmd = sqlDb.GetSqlStringCommand("update STAMM_FIRMA set STATUS=1 WHERE STAMM_FIRMA_ID=@STAMM_FIRMA_ID"))
                    {
                        sqlDb.AddInParameter(sqlCmd, "@STAMM_FIRMA_ID", DbType.Guid, primaryKeyValue);
                        using (DbConnection conn = sqlDb.CreateConnection())
                        {
                            conn.Open();

                            try
                            {
                                // The STATUS=1 update is committed in its own transaction before
                                // the in-use checks run. If a check then throws, the company stays
                                // marked with STATUS=1 even though it was not deleted.
                                if (settings.SetInvalidAtFirstIfCanNotBeDeleted)
                                {
                                    using (DbTransaction tran = conn.BeginTransaction())
                                    {
                                        try
                                        {
                                            sqlDb.ExecuteNonQuery(sqlCmd, tran);
                                            tran.Commit();
                                        }
                                        catch (Exception)
                                        {
                                            tran.Rollback();
                                            throw;
                                        }
                                    }
                                }

                                // The checks reuse the same command and only change CommandText,
                                // so the @STAMM_FIRMA_ID parameter added above still applies. Any
                                // in-use hit throws, which skips the delete below and is returned
                                // as a CoreErrorInfo by the outer catch.
                                if (settings.CheckInUseBeforeDelete)
                                {
                                    // count(0) always returns exactly one row, so the cast to int
                                    // receives a number and never DBNull, including when no
                                    // project matches.
                                    sqlCmd.CommandText = "select count(0) anz from KONFIG_PROJEKT where STAMM_FIRMA_ID1 = @STAMM_FIRMA_ID or STAMM_FIRMA_ID2 = @STAMM_FIRMA_ID";
                                    if (((int)sqlDb.ExecuteScalar(sqlCmd)) > 0)
                                        throw CanNotDeleteBecauseUsedInProject.Create();

                                    sqlCmd.CommandText = @"select count(0) anz from KONFIG_BELEG where STAMM_FIRMA_ID1 = @STAMM_FIRMA_ID or STAMM_FIRMA_ID2 = @STAMM_FIRMA_ID 
                                         or STAMM_FIRMA_ID3 = @STAMM_FIRMA_ID or STAMM_FIRMA_ID4 = @STAMM_FIRMA_ID or VERTRETER_FID = @STAMM_FIRMA_ID";
                                    if (((int)sqlDb.ExecuteScalar(sqlCmd)) > 0)
                                        throw CanNotDeleteBecauseUsedInProposal.Create();

                                    // The company is in use when one of its contact persons is
                                    // linked to a user account in SYS_BENUTZER.
                                    sqlCmd.CommandText = "select count(0) anz from STAMM_KONTAKT k, SYS_BENUTZER b where k.STAMM_FIRMA_ID=@STAMM_FIRMA_ID and k.STAMM_KONTAKT_ID=b.STAMM_KONTAKT_ID";
                                    if (((int)sqlDb.ExecuteScalar(sqlCmd)) > 0)
                                        throw CanNotDeleteBecauseContactPersonAsLBUser.Create();
                                }

                                if (settings.AllowDelete)
                                {
                                    // The block clears references held by other companies before
                                    // the delete: parent links (PAREN), representative company
                                    // links (VERTRETER_FID) and representative contact links to
                                    // this company's contacts (VERTRETER_KID). Without these
                                    // updates the DELETE could be rejected by constraints on those
                                    // columns, and all four statements share one transaction so
                                    // they commit or roll back together.
                                    sqlCmd.CommandText = @"
BEGIN
 update STAMM_FIRMA set PAREN=NULL WHERE PAREN=@STAMM_FIRMA_ID;
 update STAMM_FIRMA set VERTRETER_FID=NULL WHERE VERTRETER_FID=@STAMM_FIRMA_ID;
 update STAMM_FIRMA set VERTRETER_KID=NULL WHERE VERTRETER_KID in (SELECT STAMM_KONTAKT_ID FROM STAMM_KONTAKT WHERE STAMM_FIRMA_ID= @STAMM_FIRMA_ID);
 DELETE FROM STAMM_FIRMA WHERE STAMM_FIRMA_ID = @STAMM_FIRMA_ID;
END
";
                                    using (DbTransaction tran = conn.BeginTransaction())
                                    {
                                        try
                                        {
                                            sqlDb.ExecuteNonQuery(sqlCmd, tran);
                                            tran.Commit();
                                        }
                                        catch (Exception)
                                        {
                                            tran.Rollback();
                                            throw;
                                        }
                                    }
                                }
                            }
                            finally
                            {
                                conn.Close();
                            }
                        }
                    }
                }



            }
            catch (Exception ex)
            {
                result = new CoreErrorInfo(ex);
            }
            return result;
        }
        #endregion


        #region NewCompany
        /// <summary>
        /// Creates the new instance of the <see cref="CompanyItem"/> class with predefined values.
        /// </summary>
        /// <returns>The new instance of the <see cref="CompanyItem"/> class with predefined values.</returns>
        public CompanyItem NewCompany()
        {
            {
                CompanyItem result = new CompanyItem();

                // The new ID comes from ICoreUtilsRepository.GetNewGuid rather than Guid.NewGuid.
                result.InternalCompanyID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid();
                result.IsPassive = 0;
                result.IsInterestedParty = 0;

                // Fills the record control fields from the startup info. The constructor without
                // parameters leaves _CoreStartupInfo null.
                _CoreStartupInfo.AssignRecControlFields(result);

                return result;
            }


        }
        #endregion



        #region GetCompaniesWithFilter
        /// <summary>
        /// Returns all rows from the STAMM_FIRMA table that match the specified FilterCompany.
        /// </summary>
        /// <returns>A collection containing all the STAMM_FIRMA table rows.</returns>
        public CompaniesResponse GetCompaniesWithFilter(FilterQuery filterCompany, int filterMaxRowNumber)
        {

            {

                FilterQueryBuilder fqb = new FilterQueryBuilder(filterCompany);
                CompaniesResponse result = new CompaniesResponse();
                // When NotCheckMaxRowNumber is set, no TOP limit is applied. If
                // LessOrEqualMaxRowNumberAutoLoad is also set and the count is above the limit, an
                // empty response with no ErrorInfo is returned.
                if (filterCompany.NotCheckMaxRowNumber)
                {
                    if (filterCompany.LessOrEqualMaxRowNumberAutoLoad)
                    {
                        if (CountCompanies(fqb) > filterMaxRowNumber)
                        {
                            //note: not return the data, continuing reading data could result in serious performance problem. only use in dropdown mode.
                            return result;
                        }
                    }
                }
                else
                {
                    // In the limited path the limit is written into the filter, so the TOP clause
                    // built later uses the same number as this count check.
                    filterCompany.MaxRowNumber = filterMaxRowNumber;
                    int allRecordCount = CountCompanies(fqb);
                    if (allRecordCount > filterCompany.MaxRowNumber)
                    {
                        // When there are too many rows, the caller receives the row count and the
                        // limit in the tag and no ObjectData. For example, 1200 matches with a
                        // limit of 500 return NumberOfRecords=1200 and FilterMaxRowNumber=500.
                        result.ErrorInfo = new CoreErrorInfo(new Exception())
                        {
                            Tag = new CompaniesErrorInfoTag()
                            {
                                NumberOfRecords = allRecordCount,
                                FilterMaxRowNumber = filterCompany.MaxRowNumber
                            }
                        };
                        return result;
                    }
                }
                result.ObjectData = GetCompaniesWithFilter2(filterCompany);
                return result;

            }


        }


        public CompanyDictionary GetCompanies(IList<Guid> internalCompanyIDs)
        {
            // Duplicate IDs are removed first because the temporary table's primary key would
            // reject a repeated ID and make the INSERT fail.
            var distinct_entries = internalCompanyIDs.Distinct();
            // The IDs are sent as one XML parameter and shredded on the server. This way the SQL
            // text stays the same no matter how many IDs are passed.
            string xml = CoreHelper.GetXMLFragment(distinct_entries, true);

            SqlDatabase sqlDb = (SqlDatabase)DataRepository.Provider.CurrentDatabase;
            DbConnection conn = sqlDb.CreateConnection();
            conn.Open();

            /// use attribute-based XML structure to improve performance when the number of identifiers increases 
            string sql = @"begin
        CREATE TABLE #CompanyTempTable(
             [STAMM_FIRMA_ID] [uniqueidentifier] PRIMARY KEY
        ) ON [PRIMARY]

        -- use attribute-based XML structure to improve performance when the number of identifiers increases 
        --INSERT INTO #CompanyTempTable(STAMM_FIRMA_ID)
        --    SELECT [R].[nref].value('Value[1]', 'uniqueidentifier') STAMM_FIRMA_ID
        --    FROM  @XML_ITEMS.nodes('/Values') AS R(nref) OPTION (OPTIMIZE FOR ( @XML_ITEMS = NULL ))
        INSERT INTO #CompanyTempTable(STAMM_FIRMA_ID)
            SELECT [R].[Value].value('.', 'uniqueidentifier') STAMM_FIRMA_ID
            FROM  @XML_ITEMS.nodes('vs/v/@a') AS R(Value) OPTION (OPTIMIZE FOR ( @XML_ITEMS = NULL ))


        Select * From STAMM_FIRMA f, #CompanyTempTable tt Where f.STAMM_FIRMA_ID = tt.STAMM_FIRMA_ID

end
";

            var entities = new CompanyDictionary();
            try
            {
            using (DbCommand sqlCmd = sqlDb.GetSqlStringCommand(sql))
            {
                sqlCmd.Connection = conn;
                sqlCmd.CommandTimeout = CommandTimeout;

                DbParameter parameter = sqlCmd.CreateParameter();
                parameter.DbType = DbType.Xml;
                parameter.Direction = ParameterDirection.Input;
                parameter.ParameterName = "@XML_ITEMS";
                parameter.Value = xml;
                sqlCmd.Parameters.Add(parameter);

                using (var reader = new NullableDataReader(sqlCmd.ExecuteReader()))
                {
                    while (reader.Read())
                    {
                        var item = new CompanyItem();
                        CompanyItemHelper.FullMap(item, reader);
                        item.AcceptChanges();
                        // The result is keyed by ID. IDs that have no matching row are simply
                        // missing from the dictionary.
                        entities[item.InternalCompanyID] = item;
                    }
                }
            }
            }
            finally
            {
                conn.Close();
                conn.Dispose();
            }
            return entities;
        }

        private Companies GetCompaniesWithFilter2(FilterQuery filterCompany)
        {
            FilterQueryBuilder fqb = new FilterQueryBuilder(filterCompany);
            return SelectCompanies(fqb, null);
        }
        #endregion


        #region LoadCustomerForProjects
        /// <summary>
        /// Returns all rows from the STAMM_FIRMA table that are referenced as customer by a project.
        /// </summary>
        /// <returns>A collection containing the matching STAMM_FIRMA table rows.</returns>
        public Companies LoadCustomerForProjects()
        {

            {

                return SelectCompanies("STAMM_FIRMA_ID in (select STAMM_FIRMA_ID2 from KONFIG_PROJEKT)", null, null);

            }


        }
        #endregion


        #region LoadSupplierForProjects
        /// <summary>
        /// Returns all rows from the STAMM_FIRMA table that are referenced as supplier by a project.
        /// </summary>
        /// <returns>A collection containing the matching STAMM_FIRMA table rows.</returns>
        public Companies LoadSupplierForProjects()
        {

            {

                return SelectCompanies("STAMM_FIRMA_ID in (select STAMM_FIRMA_ID1 from KONFIG_PROJEKT)", null, null);

            }


        }
        #endregion

        #region CompanyIDExists
        static string dbFieldNameCompanyID = DataHelper.GetFieldName(typeof(CompanyItem), "CompanyID");
        public bool CompanyIDExists(string companyID)
        {
            // Both sides are converted to upper case, so IDs that differ only in letter case count
            // as already existing.
            return CountCompanies(string.Format("Upper({0})=Upper(@p1)", dbFieldNameCompanyID)
                , new OneParameterMapper(), new object[] { companyID }) > 0;
        }
        #endregion


        #region CompanyIsInUse
        public bool CompanyIsInUse(Guid internalCompanyID)
        {
            // The two counts are added together. Because UNION removes duplicate rows, two equal
            // counts collapse into one row; for example 2 and 2 give a sum of 2 instead of 4. The
            // test below only compares the result with zero, so this still gives the right answer.
            // Unlike DeleteByPrimaryKey, this check does not look at user accounts.
            const string sql = @"select sum( a.anz ) cnt from 
                                     (select count(0) anz from KONFIG_PROJEKT where STAMM_FIRMA_ID1 = @firma or STAMM_FIRMA_ID2 = @firma
                                     union
                                     select count(0) anz from KONFIG_BELEG where STAMM_FIRMA_ID1 = @firma or STAMM_FIRMA_ID2 = @firma or STAMM_FIRMA_ID3 = @firma
                                         or STAMM_FIRMA_ID4 = @firma or VERTRETER_FID = @firma) a";
            int cnt = 0;
            SqlDatabase sqlDb = (SqlDatabase)DataRepository.Provider.CurrentDatabase;
            using (DbCommand sqlCmd = sqlDb.GetSqlStringCommand(sql))
            {
                sqlDb.AddInParameter(sqlCmd, "@firma", DbType.Guid, internalCompanyID);
                using (IDataReader reader = sqlDb.ExecuteReader(sqlCmd))
                {
                    using (var rdr = new NullableDataReader(reader))
                    {
                        while (rdr.Read())
                        {
                            // SUM over the two count rows is never NULL, so .Value does not throw
                            // here.
                            cnt = rdr.GetNullableInt32("cnt").Value;
                        }
                    }
                }
            }
            return cnt > 0;
        }
        #endregion


        #region GetCompanyByExternalID
        static string dbFieldNameExteranlID = DataHelper.GetFieldName(typeof(CompanyItem), "ExternalId");

        /// <summary>
        /// Gets the company by externalID
        /// </summary>
        /// <param name="externalID">the externalID.</param>
        /// <returns>An instance of the <see cref="CompanyItem"/> class that corresponds to the specified externalID, or null if no match is found.</returns>
        public CompanyItem GetCompanyByExternalID(string externalID)
        {

            {
                // SingleOrDefault throws when more than one company has the same external ID.
                return SelectCompanies(dbFieldNameExteranlID + "=@p1", null, new OneParameterMapper(), new object[] { externalID }, null).SingleOrDefault();
            }


        }



        #endregion


        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SqlCompaniesRepository"/> class.
        /// </summary>
        public SqlCompaniesRepository()
        {
            this.OnCreated();
        }
        #endregion
        int CommandTimeout;
        #region Private members

        private void OnCreated()
        {


            CommandTimeout = DataRepository.Provider.DefaultCommandTimeout;

        }
        #endregion


        private ICoreStartupInfo _CoreStartupInfo;
        /// <summary>
        /// Use this constructor when creating, saving or loading representative persons, because
        /// those paths read _CoreStartupInfo.
        /// </summary>
        public SqlCompaniesRepository(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ICoreStartupInfo coreStartupInfo)
        {
            _CoreStartupInfo = coreStartupInfo;
            OnCreated();
        }
        public ILeegooBuilderProvider CurrentProvider { get { return DataRepository.Provider; } }

        #region LoadByPrimaryKey

        /// <summary>
        /// Gets a row from the STAMM_FIRMA table by the STAMM_FIRMA_ID column.
        /// </summary>
        /// <param name="primaryKeyValue">The STAMM_FIRMA_ID column value.</param>
        /// <returns>A CompanyItem entity.</returns>
        public CompanyItem LoadByPrimaryKey(global::System.Guid primaryKeyValue)
        {
            return SelectCompanies(dbTableName + "." + dbFieldNamePrimaryKey + "=@p1", null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null).SingleOrDefault();
        }
        #endregion


        #region SelectCompanies

        /// <summary>
        /// Returns all rows from the STAMM_FIRMA table that match the specified where expression
        /// </summary>
        /// <param name="where">Table column file-name and value pair delitmited by |(pipe) seperator to filter.</param>
        /// <param name="orderby"> Table column field name to order. </param>
        /// <param name="doForAll">A delegate will be handling all rows.</param>
        /// <returns>A collection containing all the STAMM_FIRMA table rows.</returns>
        public Companies SelectCompanies(string where, string orderby, Action<CompanyItem> doForAll)
        {
            return SelectCompanies(where, orderby, null, null, doForAll);
        }
        #endregion


        #region SelectCompanies

        /// <summary>
        /// Gets a row from the STAMM_FIRMA table by the STAMM_FIRMA_ID column.
        /// </summary>
        /// <param name="primaryKeyValue">The STAMM_FIRMA_ID column value.</param>
        /// <param name="isQueryControlFields">Whether the creator and modifier names are loaded as well.</param>
        /// <returns>A CompanyItem entity.</returns>
        public CompanyItem LoadByPrimaryKey(global::System.Guid primaryKeyValue, bool isQueryControlFields)
        {
            return SelectCompanies(dbTableName + "." + dbFieldNamePrimaryKey + "=@p1", null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null, isQueryControlFields).SingleOrDefault();
        }

        /// <summary>
        /// Returns all rows from the STAMM_FIRMA table that match the specified where expression
        /// </summary>
        /// <param name="where">Table column file-name and value pair delitmited by |(pipe) seperator to filter.</param>
        /// <param name="orderby"> Table column field name to order. </param>
        /// <param name="doForAll">A delegate will be handling all rows.</param>
        /// <returns>A collection containing all the STAMM_FIRMA table rows.</returns>
        public Companies SelectCompanies(string where, string orderby, Action<CompanyItem> doForAll, bool isQueryControlFields)
        {
            return SelectCompanies(where, orderby, null, null, doForAll, isQueryControlFields);
        }
        #endregion

        #region SelectCompanies

        /// <summary>
        /// Returns all rows from the STAMM_FIRMA table that match the specified FilterQueryBuilder
        /// </summary>
        /// <param name="fqb">FilterQueryBuilder.</param>
        /// <param name="doForAll">A delegate will be handling all rows.</param>
        /// <returns>A collection containing all the STAMM_FIRMA table rows.</returns>
        public Companies SelectCompanies(FilterQueryBuilder fqb, Action<CompanyItem> doForAll, bool isQueryControlFields)
        {
            // -1 means there is no limit. SelectCompanies only adds a TOP clause for other values.
            long MaxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return SelectCompanies(MaxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
        }
        #endregion


        #region SelectCompanies

        /// <summary>
        /// Returns all rows from the STAMM_FIRMA table that match the specified parameterized where expression.
        /// </summary>
        /// <param name="where">A parameterized where expression with every parameter 
        /// separated by comma / kommata.</param>
        /// <param name="orderby"> Table column field name to order.</param>
        /// <param name="parameterMapper">IParameterMapper for <paramref name="where"/>.</param>
        /// <param name="parameterValues">Parameter values that can be accumulated in
        ///	one parmeter provided in case multiple parameters are type of the same.</param>
        /// <param name="doForAll">A delegate will be handling all rows.</param>
        /// <returns>A collection containing all the STAMM_FIRMA table rows.</returns>
        public Companies SelectCompanies(string @where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<CompanyItem> doForAll, bool isQueryControlFields)
        {
            return SelectCompanies(-1, @where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
        }
        #endregion


        #region SelectCompanies

        /// <summary>
        /// Returns all rows from the STAMM_FIRMA table that match the specified FilterQueryBuilder
        /// </summary>
        /// <param name="fqb">FilterQueryBuilder.</param>
        /// <param name="doForAll">A delegate will be handling all rows.</param>
        /// <returns>A collection containing all the STAMM_FIRMA table rows.</returns>
        public Companies SelectCompanies(FilterQueryBuilder fqb, Action<CompanyItem> doForAll)
        {
            long MaxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return SelectCompanies(MaxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
        }
        #endregion


        #region SelectCompanies

        /// <summary>
        /// Returns all rows from the STAMM_FIRMA table that match the specified parameterized where expression.
        /// </summary>
        /// <param name="where">A parameterized where expression with every parameter 
        /// separated by comma / kommata.</param>
        /// <param name="orderby"> Table column field name to order.</param>
        /// <param name="parameterMapper">IParameterMapper for <paramref name="where"/>.</param>
        /// <param name="parameterValues">Parameter values that can be accumulated in
        ///	one parmeter provided in case multiple parameters are type of the same.</param>
        /// <param name="doForAll">A delegate will be handling all rows.</param>
        /// <returns>A collection containing all the STAMM_FIRMA table rows.</returns>
        public Companies SelectCompanies(string @where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<CompanyItem> doForAll)
        {
            return SelectCompanies(-1, @where, orderby, parameterMapper, parameterValues, doForAll, false);
        }
        #endregion



        #region SelectCompanies

        /// <summary>
        /// Returns all rows from the STAMM_FIRMA table that match the specified parameterized where expression.
        /// </summary>
        /// <param name="where">A parameterized where expression with every parameter 
        /// separated by comma / kommata.</param>
        /// <param name="orderby"> Table column field name to order.</param>
        /// <param name="parameterMapper">IParameterMapper for <paramref name="where"/>.</param>
        /// <param name="parameterValues">Parameter values that can be accumulated in
        ///	one parmeter provided in case multiple parameters are type of the same.</param>
        /// <param name="doForAll">A delegate will be handling all rows.</param>
        /// <returns>A collection containing all the STAMM_FIRMA table rows.</returns>
        public Companies SelectCompanies(long MaxRowNumber, string @where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<CompanyItem> doForAll, bool isQueryControlFields)
        {
            var mapper = isQueryControlFields ? CompanyItemHelper.GetFullMap1() : CompanyItemHelper.GetFullMap();

            {
                Companies items = new Companies();

                LeegooBuilderProvider database = DataRepository.Provider;

                using (TransactionManager transactionManager = database.CreateTransaction())
                {
                    // The where and orderby strings are pasted into the SQL text as they are. Only
                    // the values supplied through parameterMapper are sent as parameters.
                    string whereClause = string.IsNullOrEmpty(@where) ? string.Empty : string.Format(" Where {0}", @where);
                    string orderClause = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);
                    string sqlQuery;
                    if (isQueryControlFields)
                        sqlQuery = string.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}"
                        , MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, whereClause, orderClause);
                    else
                        sqlQuery = string.Format("Select {0} * from dbo.{1}{2}{3}"
                            , MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, whereClause, orderClause);

                    using (DbCommand commandWrapper = transactionManager.Database.GetSqlStringCommand(sqlQuery))
                    {
                        commandWrapper.CommandTimeout = database.DefaultCommandTimeout;
                        if (parameterMapper != null)
                        {
                            // Null values are replaced with DBNull.Value because ADO.NET does not
                            // send a parameter whose value is null.
                            parameterMapper.AssignParameters(commandWrapper, parameterValues.Select(x => x == null ? DBNull.Value : x).ToArray());
                        }

                        using (var reader = new NullableDataReader(transactionManager.Database.ExecuteReader(commandWrapper)))
                        {
                            while (reader.Read())
                            {
                                // doForAll runs before AcceptChanges, so anything it sets on the
                                // item is treated as unchanged.
                                CompanyItem c = mapper.MapRow(reader);
                                if (doForAll != null)
                                    doForAll(c);

                                // Marks the item as clean so that a later save does not write back
                                // columns that were only read.
                                c.AcceptChanges();                                //the following fields are strictly readonly fields in client side
                                //which are changed in SQL. To avoid these fileds to be handled in SQL
                                //we call AcceptChanges before it is returned.
                                items.Add(c);
                            }
                        }
                    }
                }

                return items;
            }


        }
        #endregion


        #region SaveCompany
        /// <summary>
        /// SaveCompanies
        /// </summary>
        /// <param name="companies">The entity companies collection to update.</param>
        /// <returns>Return null for success or instance of CoreErrorInfo.</returns>
        public CoreErrorInfo Save(CompanyItem companyItem)
        {
            List<CompanyItem> c = new List<CompanyItem>();
            c.Add(companyItem);
            return Save(c);
        }
        public CoreErrorInfo Save(IList<CompanyItem> companies)
        {

            CoreErrorInfo result = null;
            using (TransactionManager tm = DataRepository.Provider.CreateTransaction())
            {
                // The whole list is saved in one transaction. If any item fails, every item is
                // rolled back and the error is returned instead of thrown.
                tm.BeginTransaction();
                try
                {

                    {
                        Save(tm, companies);
                    }
                    tm.Commit();
                }
                catch (Exception e)
                {
                    tm.Rollback();
                    result = new CoreErrorInfo(e);
                }
            }
            return result;

        }
        #endregion


        #region SaveCompany
        /// <summary>
        /// SaveCompanies
        /// </summary>
        /// <param name="companies">The entity companies collection to update.</param>
        /// <returns>Return null for success or instance of CoreErrorInfo.</returns>
        internal void Save(TransactionManager tm, CompanyItem companyItem)
        {
            List<CompanyItem> c = new List<CompanyItem>();
            c.Add(companyItem);
            Save(tm, c);
        }
        internal void Save(TransactionManager tm, IList<CompanyItem> companies)
        {


            {
                DataHelper.Save<CompanyItem>(tm, companies, (TransactionManager ttm, CompanyItem p) => { BeforeSave(ttm, p); }, (TransactionManager ttm, CompanyItem p) => { AfterSave(ttm, p); }, (CompanyItem p) => { }, _CoreStartupInfo);
            }


        }

        /// <summary>
        /// Runs inside the save transaction before the row is written. For a deleted company it
        /// clears the same PAREN, VERTRETER_FID and VERTRETER_KID references that
        /// DeleteByPrimaryKey clears, so other companies stop pointing at the row that is about to
        /// be removed.
        /// </summary>
        private void BeforeSave(TransactionManager tm, CompanyItem companyItem)
        {
            if (companyItem.State() == ObjectState.Deleted)
            {
                DbCommand command = tm.Connection.CreateCommand();
                command.CommandTimeout = CommandTimeout;
                command.CommandText = @"
BEGIN
update STAMM_FIRMA set PAREN=NULL WHERE PAREN=@STAMM_FIRMA_ID;
update STAMM_FIRMA set VERTRETER_FID=NULL WHERE VERTRETER_FID=@STAMM_FIRMA_ID;
update STAMM_FIRMA set VERTRETER_KID=NULL WHERE VERTRETER_KID in (SELECT STAMM_KONTAKT_ID FROM STAMM_KONTAKT WHERE STAMM_FIRMA_ID= @STAMM_FIRMA_ID);
END";
                tm.Database.AddInParameter(command, "@STAMM_FIRMA_ID", DbType.Guid, companyItem.InternalCompanyID);
                try
                {
                    Utility.ExecuteNonQuery(tm, command);
                }
                finally
                {
                    command.Dispose();
                }
            }
        }

        private void AfterSave(TransactionManager tm, CompanyItem companyItem)
        {
            if (companyItem.CompanyCustomDefinitionValues != null)
            {
                // Only changed values are saved. Newly added values with an empty StringValue are
                // skipped, so blank custom fields do not create rows.
                var entities = companyItem.CompanyCustomDefinitionValues.Where(x => x.State() != ObjectState.Unchanged)
                                    .Where(xx => !(xx.State() == ObjectState.Added && string.IsNullOrEmpty(xx.StringValue)));
                DataHelper.Save<CompanyCustomDefinitionValueItem>(tm, entities, null, null, null, _CoreStartupInfo);
            }
        }
        #endregion







        #region CountCompanies
        /// <summary>
        /// Returns the number of rows in the table matching sql expression where.
        /// </summary>
        /// <param name="where">A parameterized where expression with every parameter 
        /// separated by comma / kommata.</param>
        /// <returns>the number of rows in the table matching sql expression where.</returns>
        public int CountCompanies(FilterQueryBuilder fqb)
        {
            return CountCompanies(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
        }

        /// <summary>
        /// Returns the number of rows in the table matching sql expression where.
        /// </summary>
        /// <param name="where">A parameterized where expression with every parameter 
        /// separated by comma / kommata.</param>
        /// <returns>the number of rows in the table matching sql expression where.</returns>
        public int CountCompanies(string where)
        {
            return CountCompanies(where, null, null);
        }

        /// <summary>
        /// Returns the number of rows in the table matching sql expression where.
        /// </summary>
        /// <param name="where">Table column field name and value pair delitmited by |(pipe) separator to filter. <br/>
        /// If wanted not to filter, just pass <i>null or string.Empty</i> to it.</param>
        /// <returns>the number of rows in the table matching sql expression where.</returns>
        public int CountCompanies(string @where, IParameterMapper parameterMapper, object[] parameterValues)
        {
            {
                int result = -1;

                var database = DataRepository.Provider;
                using (TransactionManager transactionManager = database.CreateTransaction())
                {
                    string whereClause = string.IsNullOrEmpty(@where) ? string.Empty : string.Format(" Where {0}", @where);

                    // The where clause is applied in a subquery whose table alias is _main, so
                    // filters count rows the same way they select them.
                    string sqlQuery = string.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, whereClause);


                    using (DbCommand commandWrapper = transactionManager.Database.GetSqlStringCommand(sqlQuery))
                    {
                        commandWrapper.CommandTimeout = database.DefaultCommandTimeout;
                        // Parameters are assigned only when values are given. If values are passed
                        // without a parameterMapper, the call fails with a NullReferenceException.
                        if (parameterValues != null)
                        {
                            parameterMapper.AssignParameters(commandWrapper, parameterValues.Select(x => x == null ? DBNull.Value : x).ToArray());
                        }

                        result = (int)transactionManager.Database.ExecuteScalar(commandWrapper);
                    }
                }

                return result;
            }
        }
        #endregion

        #region dbEntity fields name definitions
        static string dbTableName = DataHelper.GetTableName(typeof(CompanyItem));

        /// <summary>
        /// Single() requires CompanyItem to have exactly one key property, and this is evaluated
        /// when the class is first used.
        /// </summary>
        static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(CompanyItem), DataHelper.KeyPropertiesCache(typeof(CompanyItem)).Single().Name);
        #endregion dbEntity fields name definitions
    }
}

/*
 * Loads, counts and saves TemplateSetMatrixItem rows of a single table through the shared
 * DataRepository.Provider. Every load overload ends in the seven-argument SelectTemplateSetMatrix.
 * It builds a SELECT from an optional row limit, where clause and order clause, binds positional
 * values through a parameter mapper, and maps each row. It then runs an optional per-item action
 * and accepts the item's changes before adding it to the result. Saves hand a list to
 * DataHelper.Save inside a transaction. Counting wraps the filtered select in a count subquery,
 * and column and table names are resolved once into static fields.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Documents
{
    using global::System;
    using global::System.Data;
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using global::System.Data.Common;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
    using global::ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence;
    using global::ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;

    public class SqlTemplateSetMatrixRepository : ITemplateSetMatrixRepository
    {
        /// <summary>
        /// Column names come from the TemplateSetMatrixItem property metadata at type
        /// initialization and are spliced into the where clauses built below.
        /// </summary>
        static string dbFieldNameTemplateHeaderID = DataHelper.GetFieldName(
            typeof(TemplateSetMatrixItem), "TemplateHeaderID");

        static string dbFieldNameCompanyID = DataHelper.GetFieldName(
            typeof(TemplateSetMatrixItem), "CompanyID");

        static string dbFieldNameBusinessField = DataHelper.GetFieldName(
            typeof(TemplateSetMatrixItem), "BusinessField");


        /// <summary>
        /// Single() throws unless TemplateSetMatrixItem has exactly one key property, and a throw
        /// here fails the whole type's initialization.
        /// </summary>
        static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(TemplateSetMatrixItem),
            DataHelper.KeyPropertiesCache(typeof(TemplateSetMatrixItem)).Single().Name);

        /// <summary>
        /// Used as dbo.{table} in the FROM clause and to qualify the key column in
        /// LoadByPrimaryKey.
        /// </summary>
        static string dbTableName = DataHelper.GetTableName(typeof(TemplateSetMatrixItem));

        // for implementing DI 
        ICoreStartupInfo _CoreStartupInfo;

        public TemplateSetMatrix Load(global::System.Guid TemplateHeaderID, global::System.Guid CompanyID, global::System.Int32 BusinessField)
        {
            return this.SelectTemplateSetMatrix(
                string.Format("{0}=@p1 AND {1}=@p2 AND {2}=@p3", dbFieldNameTemplateHeaderID, dbFieldNameCompanyID, dbFieldNameBusinessField),
                null,
                new ThreeParameterMapper(),
                new Object[] { TemplateHeaderID, CompanyID, BusinessField }, null);
        }

        /// <summary>
        /// No clause, order or mapper, and a limit of -1, so every row of the table is returned.
        /// </summary>
        public TemplateSetMatrix Load()
        {
            return this.SelectTemplateSetMatrix(null, null, null);
        }

        public TemplateSetMatrix LoadByTemplateHeaderID(global::System.Guid TemplateHeaderID)
        {
            return this.SelectTemplateSetMatrix(
                string.Format("{0}=@p1", dbFieldNameTemplateHeaderID),
                null,
                new OneParameterMapper(),
                new Object[] { TemplateHeaderID }, null);
        }

        public void LoadToTemplateSetHeaderItem(TemplateSetHeaderItem HeaderItem, global::System.Guid CompanyID, global::System.Int32 BusinessField)
        {
            HeaderItem.TemplateSetMatrix = this.SelectTemplateSetMatrix(
                string.Format("{0}=@p1 AND {1}=@p2 AND {2}=@p3", dbFieldNameTemplateHeaderID, dbFieldNameCompanyID, dbFieldNameBusinessField),
                null,
                new ThreeParameterMapper(),
                new Object[] { HeaderItem.TemplateHeaderID, CompanyID, BusinessField }, 
                x => {
                    x.BeginUpdate();
                    x.TemplateSetHeaderItem = HeaderItem;
                    x.EndUpdate();
                }
                );
        }
        #region "Constructor"
        public SqlTemplateSetMatrixRepository()
            :base()
        {

        }
        public SqlTemplateSetMatrixRepository(ICoreStartupInfo coreStartupInfo)
            :base()
        {
            this._CoreStartupInfo = coreStartupInfo;
        }
        #endregion "Constructor"
        /// <summary>
        /// Returns the same static provider that the select, save and count methods use.
        /// </summary>
        public ILeegooBuilderProvider CurrentProvider
        {
            get
            {
                return DataRepository.Provider;
            }
        }

        /// <summary>
        /// SingleOrDefault gives null when no row matches and throws if more than one does.
        /// </summary>
        public TemplateSetMatrixItem LoadByPrimaryKey(Guid primaryKeyValue)
        {
            return SelectTemplateSetMatrix(
                     string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey),
                     null,
                     new PrimaryKeyParameterMapper(),
                     new Object[] { primaryKeyValue }, null).SingleOrDefault();
        }

        public TemplateSetMatrix SelectTemplateSetMatrix(string where, string orderby, Action<TemplateSetMatrixItem> doForAll)
        {
            return SelectTemplateSetMatrix(where, orderby, null, null, doForAll);
        }

        /// <summary>
        /// With isQueryControlFields true, the query also joins the user table for the modifier and
        /// creator names.
        /// </summary>
        public TemplateSetMatrixItem LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
        {
            return SelectTemplateSetMatrix(
                     string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey),
                     null,
                     new PrimaryKeyParameterMapper(),
                     new Object[] { primaryKeyValue },null, isQueryControlFields).SingleOrDefault();

        }

        public TemplateSetMatrix SelectTemplateSetMatrix(string where, string orderby, Action<TemplateSetMatrixItem> doForAll, bool isQueryControlFields)
        {
            return SelectTemplateSetMatrix(where, orderby, null, null, doForAll, isQueryControlFields);
        }

        /// <summary>
        /// MaxRowNumberUnlimited maps to the -1 sentinel, otherwise MaxRowNumber is used, e.g. 50
        /// becomes "Top 50".
        /// </summary>
        public TemplateSetMatrix SelectTemplateSetMatrix(FilterQueryBuilder fqb, Action<TemplateSetMatrixItem> doForAll, bool isQueryControlFields)
        {
            long rcdNum = fqb.MaxRowNumberUnlimited ? -1:fqb.MaxRowNumber;
            return this.SelectTemplateSetMatrix(rcdNum, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
        }
        /// <summary>
        /// Passes -1 so the result is not limited.
        /// </summary>
        public TemplateSetMatrix SelectTemplateSetMatrix(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<TemplateSetMatrixItem> doForAll, bool isQueryControlFields)
        {
            return this.SelectTemplateSetMatrix(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
        }

        public TemplateSetMatrix SelectTemplateSetMatrix(FilterQueryBuilder fqb, Action<TemplateSetMatrixItem> doForAll)
        {
            long rcdNum = fqb.MaxRowNumberUnlimited ? -1:fqb.MaxRowNumber;
            return this.SelectTemplateSetMatrix(rcdNum, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll);
        }
        public TemplateSetMatrix SelectTemplateSetMatrix(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<TemplateSetMatrixItem> doForAll)
        {
            return this.SelectTemplateSetMatrix(-1, where, orderby, parameterMapper, parameterValues, doForAll);
        }

        /// <param name="MaxRowNumber">if MaxRowNumber is -1 this method will not limit the number of returned records.</param>
        public TemplateSetMatrix SelectTemplateSetMatrix(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<TemplateSetMatrixItem> doForAll, bool isQueryControlFields)
        {
            // The mapper must match the column set of the query chosen below: GetFullMap1 goes
            // with the variant that adds ModifierName and CreatorName.
            IRowMapper<TemplateSetMatrixItem> rowMapper;
            
            if (isQueryControlFields)
                rowMapper = TemplateSetMatrixItemHelper.GetFullMap1();
            else
                rowMapper = TemplateSetMatrixItemHelper.GetFullMap();
            
            TemplateSetMatrix collection = new TemplateSetMatrix();
            
            LeegooBuilderProvider provider = DataRepository.Provider;
            // The manager supplies the Database object and is disposed after reading; no
            // transaction is begun for this select.
            using (TransactionManager manager = provider.CreateTransaction())
            {
                // An empty or null clause adds nothing, and "A=@p1" becomes " Where A=@p1".
                string onlyWhere = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
                string onlyOrder = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);
                string commandText;
                if (isQueryControlFields)
                {
                    // With MaxRowNumber 10 this yields "Select Top 10 {table}.*, b.USERNAME As
                    // ModifierName, ...". The left outer joins keep rows whose CHG_USER or
                    // REC_USER has no SYS_BENUTZER match, and the name columns are null for them.
                    commandText = string.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}"
                            , MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString()
                            , dbTableName, onlyWhere, onlyOrder);
                }
                else
                {
                    // With -1 the limit part is empty, giving "Select  * from dbo.{table}" plus
                    // the optional clauses.
                    commandText = string.Format("Select {0} * from dbo.{1}{2}{3}"
                        , MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString()
                        , dbTableName, onlyWhere, onlyOrder);
                }
                using (DbCommand dbCommand = manager.Database.GetSqlStringCommand(commandText))
                {                   
                    dbCommand.CommandTimeout = provider.DefaultCommandTimeout;
                    // A mapper requires a non-null values array, since Select is called on it.
                    // Null entries become DBNull.Value because ADO.NET treats a parameter with a
                    // null Value as not supplied.
                    if (parameterMapper != null)
                        parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => x==null?DBNull.Value:x).ToArray());

                    using (NullableDataReader reader = new NullableDataReader(manager.Database.ExecuteReader(dbCommand)))
                    {
                        while (reader.Read())
                        {
                            // doForAll runs before AcceptChanges, so any edits it makes are
                            // accepted as the loaded state rather than left pending.
                            TemplateSetMatrixItem current = rowMapper.MapRow(reader);
                            if (doForAll != null)
                                doForAll(current);
                            current.AcceptChanges();
                            collection.Add(current);
                        }
                    }
                }

            }
            return collection;
        }
        /// <summary>
        /// Defaults to the query without the user joins.
        /// </summary>
        public TemplateSetMatrix SelectTemplateSetMatrix(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<TemplateSetMatrixItem> doForAll)
        {
           return SelectTemplateSetMatrix(MaxRowNumber, where, orderby, parameterMapper, parameterValues, doForAll, false);
         
        }

        /// <summary>
        /// Wraps the single item in a list so it goes through the same transactional save.
        /// </summary>
        public CoreErrorInfo Save(TemplateSetMatrixItem templateSetMatrixItem)
        {
            List<TemplateSetMatrixItem> lstTemplateSetMatrixItem = new List<TemplateSetMatrixItem>();
            lstTemplateSetMatrixItem.Add(templateSetMatrixItem);
            return Save(lstTemplateSetMatrixItem);
        }

        /// <summary>
        /// Returns null on success. On any exception the transaction is rolled back and the error
        /// is returned in a CoreErrorInfo instead of being thrown, so callers must check the
        /// result.
        /// </summary>
        public CoreErrorInfo Save(IList<TemplateSetMatrixItem> templateSetMatrix)
        {
            CoreErrorInfo errors = null;
            using (TransactionManager mgr = DataRepository.Provider.CreateTransaction())
            {
                mgr.BeginTransaction();

                try
                {
                    // Save the list of TemplateSetMatrixItem
                    Save(mgr, templateSetMatrix);
                    mgr.Commit();
                }
                catch (Exception ex)
                {
                    mgr.Rollback();
                    errors = new CoreErrorInfo(ex);
                }
            }

            return errors;
        }

        /// <summary>
        /// The internal overloads run in the caller's transaction and neither commit nor roll back.
        /// Exceptions propagate so the caller can roll back.
        /// </summary>
        internal void Save(TransactionManager trm, TemplateSetMatrixItem templateSetMatrixItem)
        {
            List<TemplateSetMatrixItem> lstTemplateSetMatrixItem = new List<TemplateSetMatrixItem>();
            lstTemplateSetMatrixItem.Add(templateSetMatrixItem);
            Save(trm, lstTemplateSetMatrixItem);
        }

        internal void Save(TransactionManager trm, IList<TemplateSetMatrixItem> templateSetMatrix)
        {
            // All three callbacks return at once, so no extra per-item work is done through them
            // for this type.
            DataHelper.Save<TemplateSetMatrixItem>(trm, templateSetMatrix,
                (tm,p)=>{
                    return;
                },
                (tm,p)=>{
                    return;
                },
                p=>{
                    return;
                },
                this._CoreStartupInfo);
        }
        #region "PARTIAL SqlTemplateSetMatrixRepository methods"

        /// <summary>
        /// Uses only the filter's clause and parameters; its row limit and ordering do not affect
        /// the count.
        /// </summary>
        public int CountTemplateSetMatrix(FilterQueryBuilder fqb)
        {
            return CountTemplateSetMatrix(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
        }

        public int CountTemplateSetMatrix(string where)
        {
            return CountTemplateSetMatrix(where, null, null);
        }

        /// <summary>
        /// Binding depends on parameterValues being non-null, so a caller passing values must also
        /// pass a mapper.
        /// </summary>
        public int CountTemplateSetMatrix(string where, IParameterMapper parameterMapper, object[] parameterValues)
        {
            int results = -1;
            
            LeegooBuilderProvider provider = DataRepository.Provider;
            using (TransactionManager manager = provider.CreateTransaction())
            {
                string onlyWhere = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
                // For clause "X=@p1" this yields "select count(0) from (Select * from dbo.{table}
                // as _main Where X=@p1) as _sq_". The _main alias lets the clause qualify columns.
                string commandText = string.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_",
                    dbTableName, onlyWhere);

                using(DbCommand dbCommand = manager.Database.GetSqlStringCommand(commandText))
                {                   
                    dbCommand.CommandTimeout = provider.DefaultCommandTimeout;
                    if (parameterValues != null)
                        parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => x==null?DBNull.Value:x).ToArray());

                    // count(0) returns a SQL int, which ExecuteScalar boxes and the cast unboxes.
                    // This overwrites the -1 initial value.
                    results = (int)manager.Database.ExecuteScalar(dbCommand);
                }
            }
            return results;
        }

        #endregion "PARTIAL SqlTemplateSetMatrixRepository methods"
    }
}

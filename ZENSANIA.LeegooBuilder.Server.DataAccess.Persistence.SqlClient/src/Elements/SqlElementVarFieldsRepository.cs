/*
 * Reads, counts and saves ElementVarField rows in a SQL Server table whose table name and key
 * column come from DataHelper's mapping of the ElementVarField type. Every SelectElementVarFields
 * overload funnels into the seven-argument version, which builds the query text from the where and
 * order-by fragments, binds parameters, maps each row, runs an optional callback and calls
 * AcceptChanges on the row. Save either opens and commits its own transaction or joins a caller's
 * TransactionManager through the internal overloads. Counting wraps the same filtered select in a
 * count subquery.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Elements
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Data;
    using global::System.Data.Common;
    using global::System.Linq;
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;

    public class SqlElementVarFieldsRepository : IElementVarFieldsRepository, IBaseRepository
    {
        /// <summary>
        /// This is used only by DataHelper.Save, and the parameterless constructor leaves it null.
        /// </summary>
        private ICoreStartupInfo _CoreStartupInfo;
        public SqlElementVarFieldsRepository()
        {
        }

        public SqlElementVarFieldsRepository(ICoreStartupInfo coreStartupInfo)
        {
            _CoreStartupInfo = coreStartupInfo;
        }

        /// <summary>
        /// This returns the same static DataRepository.Provider that every query and save here
        /// uses.
        /// </summary>
        public ILeegooBuilderProvider CurrentProvider
        {
            get
            {
                return DataRepository.Provider;
            }
        }

        public ElementVarField LoadByPrimaryKey(global::System.Guid primaryKeyValue)
        {
            return SelectElementVarFields(
                string.Format("{0}.{1}=@p1", 
                dbTableName, 
                dbFieldNamePrimaryKey),
                null,
                new PrimaryKeyParameterMapper(),
                new Object[] { primaryKeyValue },
                null)
                .SingleOrDefault();
        }

        public ElementVarFields SelectElementVarFields(string where, string orderby, Action<ElementVarField> doForAll)
        {
            return SelectElementVarFields(where, orderby, null, null, doForAll);
        }

        /// <summary>
        /// When isQueryControlFields is true, the row also carries ModifierName and CreatorName
        /// from the joined user table.
        /// </summary>
        public ElementVarField LoadByPrimaryKey(global::System.Guid primaryKeyValue, bool isQueryControlFields)
        {
            return SelectElementVarFields(
                string.Format("{0}.{1}=@p1", 
                dbTableName, 
                dbFieldNamePrimaryKey),
                null,
                new PrimaryKeyParameterMapper(),
                new Object[] { primaryKeyValue },
                null,
                isQueryControlFields)
                .SingleOrDefault();
        }

        public ElementVarFields SelectElementVarFields(string where, string orderby, Action<ElementVarField> doForAll, bool isQueryControlFields)
        {
            return SelectElementVarFields(where, orderby, null, null, doForAll, isQueryControlFields);
        }

        public ElementVarFields SelectElementVarFields(FilterQueryBuilder fqb, Action<ElementVarField> doForAll, bool isQueryControlFields)
        {
           // An unlimited builder maps to -1, the value that leaves out the Top clause below.
           long mrn = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
           return SelectElementVarFields(mrn, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
        }

        public ElementVarFields SelectElementVarFields(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ElementVarField> doForAll, bool isQueryControlFields)
        {
            return SelectElementVarFields(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
        }

        public ElementVarFields SelectElementVarFields(FilterQueryBuilder fqb, Action<ElementVarField> doForAll)
        {
           long mrn = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
           return SelectElementVarFields(mrn, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
        }

        public ElementVarFields SelectElementVarFields(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ElementVarField> doForAll)
        {
            return SelectElementVarFields(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
        }

        public ElementVarFields SelectElementVarFields(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ElementVarField> doForAll, bool isQueryControlFields)
        {
            // The map has to fit the select shape: GetFullMap1 goes with the joined query that
            // adds the ModifierName and CreatorName columns, and GetFullMap goes with the plain
            // select.
            IRowMapper<ElementVarField> rowMapper = isQueryControlFields ? ElementVarFieldHelper.GetFullMap1() : ElementVarFieldHelper.GetFullMap();
            var elementVarFields = new ElementVarFields();
            var provider = DataRepository.Provider;
            // BeginTransaction is not called here, unlike in Save. The manager is used only to
            // reach its Database.
            using (var trm = provider.CreateTransaction())
            {
                // Both fragments are pasted into the SQL text as given, so any values they refer
                // to must arrive as parameters such as @p1.
                string whereClause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
                string orderClause = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);
                // For example, MaxRowNumber 10 with where "X=@p1" gives "Select Top 10 * from
                // dbo.T Where X=@p1". In the joined form, the left outer joins on CHG_USER and
                // REC_USER keep rows whose user is missing, with null names. Because b and c are
                // also in scope there, where fragments should qualify columns with the table name.
                string sqltxt = isQueryControlFields ? 
                                string.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}",
                                MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString(), 
                                dbTableName, whereClause, orderClause) :
                                string.Format("Select {0} * from dbo.{1}{2}{3}",
                                MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString(), 
                                dbTableName, whereClause, orderClause);
                using (var cmd = (DbCommand)trm.Database.GetSqlStringCommand(sqltxt))
                {
                    cmd.CommandTimeout = provider.DefaultCommandTimeout;

                    if (parameterMapper != null)
                    {
                        // Null entries become DBNull.Value so they are sent as SQL NULL.
                        // parameterValues must be non-null whenever a mapper is passed, or Select
                        // throws.
                        parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x == null ? DBNull.Value : x).ToArray());
                    }

                    using (var reader = new NullableDataReader(trm.Database.ExecuteReader(cmd)))
                    {
                        while (reader.Read())
                        {
                            ElementVarField tmpelementVarField;
                            tmpelementVarField = rowMapper.MapRow(reader);

                            if (doForAll != null)
                            {
                                // The callback sees each row before AcceptChanges is called on it.
                                doForAll(tmpelementVarField);
                            }

                            tmpelementVarField.AcceptChanges();
                            elementVarFields.Add(tmpelementVarField);
                        }
                    }
                }
            }

            return elementVarFields;
        }

        /// <summary>
        /// A single item is wrapped in a list so it follows the same transactional path as a batch.
        /// </summary>
        public CoreErrorInfo Save(ElementVarField elementVarField)
        {
            List<ElementVarField> elementVarFields = new List<ElementVarField>();
            elementVarFields.Add(elementVarField);

            return Save(elementVarFields);
        }

        /// <summary>
        /// Null means success. On any exception the transaction is rolled back and the error comes
        /// back as CoreErrorInfo instead of being thrown, so callers must check the result.
        /// </summary>
        public CoreErrorInfo Save(IList<ElementVarField> elementVarFields)
        {
            CoreErrorInfo retVal = null;

            using (var trm = DataRepository.Provider.CreateTransaction())
            {
                trm.BeginTransaction();

                try
                {
                    Save(trm, elementVarFields);
                    trm.Commit();
                }
                catch (Exception ex)
                {
                    trm.Rollback();
                    retVal = new CoreErrorInfo(ex);
                }
            }
            return retVal;
        }
        
        /// <summary>
        /// The internal overloads run inside the caller's TransactionManager and neither commit nor
        /// roll back, which leaves that to the caller.
        /// </summary>
        internal void Save(TransactionManager trm, ElementVarField elementVarField)
        {
            List<ElementVarField> elementVarFields = new List<ElementVarField>();
            elementVarFields.Add(elementVarField);

            Save(trm, elementVarFields);
        }

        internal void Save(TransactionManager trm, IList<ElementVarField> elementVarFields)
        {
            // The three lambdas passed to DataHelper.Save have empty bodies, so they add no work
            // per item.
            DataHelper.Save(trm, elementVarFields, (tm, p) => { }, (tm, p) => { },
                p => {
                }, _CoreStartupInfo);
        }
        /// <summary>
        /// Both names are computed once when the type is initialised. Single throws if
        /// ElementVarField does not have exactly one key property, and that makes the class itself
        /// fail to load.
        /// </summary>
        private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(ElementVarField), DataHelper.KeyPropertiesCache(typeof(ElementVarField)).Single().Name);
        private static string dbTableName = DataHelper.GetTableName(typeof(ElementVarField));

        public int CountElementVarFields(FilterQueryBuilder fqb)
        {
            // Only the builder's where clause and parameters are used; its row limit and order are
            // ignored, since neither changes a count.
            return CountElementVarFields(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
        }

        public int CountElementVarFields(string where)
        {
            return CountElementVarFields(where, null, null);
        }

        public int CountElementVarFields(string where, IParameterMapper parameterMapper, object[] parameterValues)
        {
            int retVal = -1;
            var provider = DataRepository.Provider;

            using (var trm = provider.CreateTransaction())
            {
                string whereClause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
                string sqltxt = string.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_",
                                dbTableName, whereClause);
                using (var cmd = (DbCommand)trm.Database.GetSqlStringCommand(sqltxt))
                {
                    cmd.CommandTimeout = provider.DefaultCommandTimeout;

                    // Here the check is on parameterValues rather than on the mapper, so
                    // parameterMapper must be non-null whenever values are given.
                    if (parameterValues != null)
                    {
                        parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x == null ? DBNull.Value : x).ToArray());
                    }

                    // The direct int cast relies on count(0) returning a SQL int.
                    retVal = (int)trm.Database.ExecuteScalar(cmd);
                }
            }
            return retVal;
        }
   }
}

/*
 * Reads and saves UnitsItem rows of one database table through the shared DataRepository.Provider.
 * Every select overload ends in the seven-argument SelectUnits, which builds a SQL string from an
 * optional row limit, where clause and order clause, binds parameters through an IParameterMapper,
 * maps each row, runs an optional callback and collects the items. The save overloads wrap a
 * single item in a list and end in DataHelper.Save; the public list overload owns the transaction
 * and turns any exception into a returned CoreErrorInfo. Counting applies the same kind of filter
 * inside a subquery.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Global
{
    /// <summary>
    /// SQL provider for the Unit repository
    /// </summary>
    public class SqlUnitsRepository : IUnitsRepository
    {
        /// <summary>
        /// Note: cannot be used as inlined expression inside <see cref="SqlUnitsRepository"/> queries, in that case may be simplified.
        /// </summary>
	    static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(UnitsItem), DataHelper.KeyPropertiesCache(typeof(UnitsItem)).Single().Name);

        /// <summary>
        /// Note: cannot be used as inlined expression inside <see cref="SqlUnitsRepository"/> queries, in that case may be simplified.
        /// </summary>
	    static string dbTableName = DataHelper.GetTableName(typeof(UnitsItem));

	    /// <summary>
	    /// Handed only to DataHelper.Save; it stays null when the parameterless constructor is
	    /// used.
	    /// </summary>
	    ICoreStartupInfo _CoreStartupInfo;

	    #region Properties
	
	    /// <summary>
	    /// Used to access Strongly Typed methods without strong dependency in base class
	    /// </summary>
	    public ILeegooBuilderProvider CurrentProvider
	    {
	        // Returns the same static provider that the query and save methods use directly.
	        get { return DataRepository.Provider; }
	    }

	    #endregion

        public Units GetUnitsConversion()
        {
            // No filter, no ordering, no callback and no row limit, so every row of the table is
            // returned without the joined user names.
            return SelectUnits(null, null, (Action<UnitsItem>)null);
        }

        public SqlUnitsRepository() { }

        public SqlUnitsRepository(ICoreStartupInfo coreStartupInfo)
	    {
	        _CoreStartupInfo = coreStartupInfo;
	    }

	    #region select methods
        		
		public UnitsItem LoadByPrimaryKey(Guid primaryKeyValue)
		{
            // The filter is "<table>.<key>=@p1", and PrimaryKeyParameterMapper binds the Guid to
            // @p1. SingleOrDefault yields null when no row matches and throws if more than one
            // does.
            return SelectUnits(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[]{primaryKeyValue}, null).SingleOrDefault();
		}
		
        public Units SelectUnits(string where, string orderby, Action<UnitsItem> doForAll)
		{
			return SelectUnits(where, orderby, null, null, doForAll);
		}

        public UnitsItem LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
        {
            return SelectUnits(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[]{primaryKeyValue}, null, isQueryControlFields).SingleOrDefault();
        }
		
        public Units SelectUnits(string where, string orderby, Action<UnitsItem> doForAll, bool isQueryControlFields)
		{
			return SelectUnits(where, orderby, null, null, doForAll, isQueryControlFields);
		}
		
		public Units SelectUnits(FilterQueryBuilder fqb, Action<UnitsItem> doForAll, bool isQueryControlFields)
        {
		    // -1 is the sentinel for no row limit; a MaxRowNumber of 50 becomes "Top 50" in the
		    // query.
		    long maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return SelectUnits(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
        }
        
        public Units SelectUnits(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<UnitsItem> doForAll, bool isQueryControlFields)
        {
            return SelectUnits(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
        }
        
        public Units SelectUnits(FilterQueryBuilder fqb, Action<UnitsItem> doForAll)
        {
		    long maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return SelectUnits(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
        }
        
        public Units SelectUnits(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<UnitsItem> doForAll)
		{
			return SelectUnits(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
		}
        
		public Units SelectUnits(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<UnitsItem> doForAll, bool isQueryControlFields)
		{
            // The map has to fit the column set of the chosen query: the control-fields variant
            // also returns ModifierName and CreatorName.
            var map = isQueryControlFields ? UnitsItemHelper.GetFullMap1() : UnitsItemHelper.GetFullMap();
            var ret = new Units();            
	        var provider = DataRepository.Provider;
            // The transaction manager only supplies the Database here; BeginTransaction is never
            // called, so reads are not wrapped in an explicit transaction.
            using (var trm = provider.CreateTransaction())
            {
                string wherePart = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
                string orderByPart = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);
                // The control-fields query left-joins SYS_BENUTZER twice, on CHG_USER and
                // REC_USER, so rows without a matching user are still returned with null names.
                // Example without control fields: limit 10, where "T.X=1", no order gives "Select
                // Top 10 * from dbo.T Where T.X=1".
                string query = isQueryControlFields ? string.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}", MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber, dbTableName, wherePart, orderByPart) : 
                string.Format("Select {0} * from dbo.{1}{2}{3}", MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber, dbTableName, wherePart, orderByPart);
                using (var cmd = trm.Database.GetSqlStringCommand(query))
                {
                    cmd.CommandTimeout = provider.DefaultCommandTimeout;
                    // parameterValues is read only when a mapper is given, and it must then be
                    // non-null. Null values become DBNull.Value so that they reach the command as
                    // SQL NULL.
                    if (parameterMapper != null)
                        parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x == null ? DBNull.Value : x).ToArray());
                    using (var reader = new NullableDataReader(trm.Database.ExecuteReader(cmd)))
                    {
                    	while (reader.Read())
                        {
							var v = map.MapRow(reader);
                            if (doForAll != null)
                                doForAll(v);
                            // Called after the callback, so edits made by doForAll are accepted
                            // together with the loaded values.
                            v.AcceptChanges();
                            ret.Add(v);
						}
	                }
                }
            }
            return ret;
		}
        #endregion

        #region save
        
        public CoreErrorInfo Save(UnitsItem unitsItem)
        {
            var gp = new List<UnitsItem>();
            gp.Add(unitsItem);
            // A null result means the save committed; otherwise it carries the caught exception.
            return Save(gp);
        }
        
        public CoreErrorInfo Save(IList<UnitsItem> units)
        {
            CoreErrorInfo ret = null;
            using (var trm = DataRepository.Provider.CreateTransaction())
            {
                // Everything DataHelper.Save does runs in this one transaction, so a failure on
                // any item rolls back the whole list.
                trm.BeginTransaction();
                try
                {
                    Save(trm, units);                    
                    
                    trm.Commit();
                }
                catch (Exception ex)
                {
                    // The exception is not rethrown; callers must check the returned
                    // CoreErrorInfo.
                    trm.Rollback();
                    ret = new CoreErrorInfo(ex);
                }
            }
            return ret;
        }
        
        /// <summary>
        /// Internal overloads let other repositories enlist in a transaction they already own; they
        /// neither commit nor roll back.
        /// </summary>
        internal void Save(TransactionManager trm, UnitsItem unitsItem)
        {
            var gp = new List<UnitsItem>();
            gp.Add(unitsItem);
            Save(trm, gp);
        }
        
        internal void Save(TransactionManager trm, IList<UnitsItem> units)
        {
            // Passes three no-op delegates along with the startup info, so the unit has no extra
            // work before or after DataHelper.Save.
            DataHelper.Save(trm, units, (tm, p) => { }
                            , (tm, p) => { }
							, p => { }, _CoreStartupInfo);
        }
       
        #endregion

        #region count functions

	    public int CountUnits(FilterQueryBuilder fqb)
	    {
        		// Only the filter is taken from the builder; its row limit and ordering do not
        		// affect the count.
        		return CountUnits(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
        }
        
        public int CountUnits(string where)
        {
            return CountUnits(where, null, null);
        }

        public int CountUnits(string where, IParameterMapper parameterMapper, object[] parameterValues)
        {
            int ret = -1;
            var provider = DataRepository.Provider;
            using (var trm = provider.CreateTransaction())
            {
                string wherePart = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
                // The filter is applied inside a subquery on the unaliased table, so where clauses
                // qualify columns by the table name, as in the select queries.
                string query = string.Format("select count(0) from (Select * from dbo.{0}{1}) as _sq_", dbTableName, wherePart);
                using (var cmd = trm.Database.GetSqlStringCommand(query))
                {
                    cmd.CommandTimeout = provider.DefaultCommandTimeout;
                    // Parameters are bound whenever values are supplied, so a mapper must
                    // accompany them. Nulls are converted to DBNull.Value as in the select path.
                    if (parameterValues != null)
                        parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x == null ? DBNull.Value : x).ToArray());
                    // count(0) comes back from the database as an int, so the direct cast works.
                    // The initial -1 is only ever replaced or left behind by an exception.
                    ret = (int)trm.Database.ExecuteScalar(cmd);
                }
            }
            return ret;
        }

        #endregion
    }
}

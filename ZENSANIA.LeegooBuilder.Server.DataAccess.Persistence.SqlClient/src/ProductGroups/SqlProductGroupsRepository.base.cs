using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ProductGroups;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;


namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.ProductGroups
{
	using ProductGroups = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ProductGroups.ProductGroups;
	public partial class SqlProductGroupsRepository : IProductGroupsRepository
	{
		#region Constants Declarations
		
		/// <summary>
		/// Single() demands exactly one key property on ProductGroupItem; with none or several,
		/// this static initializer throws and every later use of the class fails with a
		/// TypeInitializationException.
		/// </summary>
		static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(ProductGroupItem), DataHelper.KeyPropertiesCache(typeof(ProductGroupItem)).Single().Name);
		static string dbTableName = DataHelper.GetTableName(typeof(ProductGroupItem));
		
		#endregion

        private int CommandTimeout;
        private ICoreStartupInfo _CoreStartupInfo;

        #region Constructors

        public SqlProductGroupsRepository()
        {
            OnCreated();
        }

        public SqlProductGroupsRepository(ICoreStartupInfo coreStartupInfo)
        {
            _CoreStartupInfo = coreStartupInfo;
            OnCreated();
        }

        private void OnCreated()
        {
            CommandTimeout = DataRepository.Provider.DefaultCommandTimeout;
        }

        public ILeegooBuilderProvider CurrentProvider
        {
            get { return DataRepository.Provider; }
        }

        #endregion

        #region LoadByPrimaryKey
        
		/// <summary>
		///	This method retrieve a row from the '<c>{databaseName}.dbo.STAMM_PRODGRP</c>' 
		///	table using its primary key
		///	
		/// </summary>
		/// <param name="primaryKeyValue"></param>
		/// <returns>Returns an instance of the <see cref="ProductGroupItem"/> class.</returns>
		public ProductGroupItem LoadByPrimaryKey(Guid primaryKeyValue)
		{
            // The key column is qualified with the table name. SingleOrDefault returns null when
            // no row matches and throws if the key matches more than one row.
            return SelectProductGroups(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null).SingleOrDefault();
		}

        public ProductGroupItem LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
        {
            return SelectProductGroups(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null, isQueryControlFields).SingleOrDefault();
        }

        
		#endregion
		
		#region SelectProductGroups
		
		/// <summary>
		///  Returns all rows from the STAMM_PRODGRP table that match the criteria 'null'.
		/// 
		/// </summary>
		/// <param name="orderby">The sort expression to apply to the objects within the <see cref="ProductGroups"/> collection</param>
		/// <param name="doForAll">This action is invoked for all the <see cref="ProductGroupItem"/> mapped.</param>
        public ProductGroups SelectProductGroups(string where, string orderby, Action<ProductGroupItem> doForAll)
		{
            return SelectProductGroups(where, orderby, null, null, doForAll);
		}

        public ProductGroups SelectProductGroups(string where, string orderby, Action<ProductGroupItem> doForAll, bool isQueryControlFields)
        {
            return SelectProductGroups(where, orderby, null, null, doForAll, isQueryControlFields);
        }

        /// <summary>
        /// Returns all rows from the STAMM_PRODGRP table that match the supplied filter.
        /// </summary>
        /// <param name="fqb">An instance of <see cref="FilterQueryBuilder"/></param>
        /// <param name="doForAll">This action is invoked for all the <see cref="ProductGroupItem"/> mapped.</param>
        public ProductGroups SelectProductGroups(FilterQueryBuilder fqb, Action<ProductGroupItem> doForAll, bool isQueryControlFields)
        {
            // -1 is the sentinel for "no Top clause"; any other value is written verbatim into
            // "Top n".
            var tt = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return SelectProductGroups(tt, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
        }

		/// <summary>
		///  Returns all rows from the STAMM_PRODGRP table that match the supplied filter.
		/// 
		/// </summary>
		/// <param name="where">The expression to use during the search</param>
		/// <param name="orderby">The sort expression to apply to the objects within the <see cref="ProductGroups"/> collection</param>
		/// <param name="parameterMapper">An instance of <see cref="IParameterMapper"/></param>
		/// <param name="parameterValues">value of parameters</param>
		/// <param name="doForAll">This action is invoked for all the <see cref="ProductGroupItem"/> mapped.</param>
        public ProductGroups SelectProductGroups(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ProductGroupItem> doForAll, bool isQueryControlFields)
		{
            return SelectProductGroups( -1,where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
		}

        /// <summary>
        /// Returns all rows from the STAMM_PRODGRP table that match the supplied filter.
        /// </summary>
        /// <param name="fqb">An instance of <see cref="FilterQueryBuilder"/></param>
        /// <param name="doForAll">This action is invoked for all the <see cref="ProductGroupItem"/> mapped.</param>
        public ProductGroups SelectProductGroups(FilterQueryBuilder fqb, Action<ProductGroupItem> doForAll)
        {
            var tt = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return SelectProductGroups(tt, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
        }

        /// <summary>
        ///  Returns all rows from the STAMM_PRODGRP table that match the supplied filter.
        /// 
        /// </summary>
        /// <param name="where">The expression to use during the search</param>
        /// <param name="orderby">The sort expression to apply to the objects within the <see cref="ProductGroups"/> collection</param>
        /// <param name="parameterMapper">An instance of <see cref="IParameterMapper"/></param>
        /// <param name="parameterValues">value of parameters</param>
        /// <param name="doForAll">This action is invoked for all the <see cref="ProductGroupItem"/> mapped.</param>
        public ProductGroups SelectProductGroups(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ProductGroupItem> doForAll)
        {
            return SelectProductGroups(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
        }

        /// <summary>
        ///  Returns all rows from the STAMM_PRODGRP table that match the supplied filter.
        /// </summary>
        /// <param name="MaxRowNumber">The maximum number of records to retrieve.</param>
        /// <param name="where">The expression to use during the search</param>
        /// <param name="orderby">The sort expression to apply to the objects within the <see cref="ProductGroups"/> collection</param>
        /// <param name="parameterMapper">An instance of <see cref="IParameterMapper"/></param>
        /// <param name="parameterValues">value of parameters</param>
        /// <param name="doForAll">This action is invoked for all the <see cref="ProductGroupItem"/> mapped.</param>

        public ProductGroups SelectProductGroups(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ProductGroupItem> doForAll, bool isQueryControlFields)
        {
            // The mapper must match the SQL built below: the control-field variant also reads the
            // ModifierName and CreatorName columns that only the joined query returns.
            IRowMapper<ProductGroupItem> mapper = isQueryControlFields ? ProductGroupItemHelper.GetFullMap1() : ProductGroupItemHelper.GetFullMap();
            var collect = new ProductGroups();

            LeegooBuilderProvider provider = DataRepository.Provider;

            using (TransactionManager tm = provider.CreateTransaction())
            {
                // The clauses carry their own leading space and are empty for null or empty input,
                // so they can be appended directly to the table name.
                string whereClause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
                string orderByClause = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);
                // The control-field query left-joins SYS_BENUTZER twice, so rows whose change or
                // creation user has no match are still returned, with ModifierName or CreatorName
                // null. For example, MaxRowNumber 50 with no filter or sort gives "Select Top 50 *
                // from dbo.<table>"; -1 drops the Top part.
                string sql = isQueryControlFields ?
                    string.Format("Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b " +
    		   		"On b.SYS_BENUTZER_ID={1}.CHG_USER\r\n    \t\t   \t\tLeft Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}",(MaxRowNumber == -1 ? string.Empty : "Top "+ MaxRowNumber.ToString()),dbTableName, whereClause, orderByClause)
                
                    : string.Format("Select {0} * from dbo.{1}{2}{3}",(MaxRowNumber == -1 ? string.Empty : "Top "+ MaxRowNumber.ToString()),dbTableName, whereClause, orderByClause);

                using (DbCommand dbCommand = tm.Database.GetSqlStringCommand(
                    sql))
                {

                    dbCommand.CommandTimeout = provider.DefaultCommandTimeout;

                    // Null values are replaced by DBNull.Value because ADO.NET treats a parameter
                    // whose value is null as not supplied. Whenever a mapper is given,
                    // parameterValues must be non-null or the Select call throws.
                    if (parameterMapper != null)
                        parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
                    using (NullableDataReader reader = new NullableDataReader(tm.Database.ExecuteReader(dbCommand)))
                    {
                        while (reader.Read())
                        {
                            ProductGroupItem productGroupItem = mapper.MapRow(reader);
                            // doForAll runs before AcceptChanges, so any change it makes to the
                            // item becomes part of its accepted state rather than a pending change
                            // for a later save.
                            if (doForAll != null)
                                doForAll(productGroupItem);
                            productGroupItem.AcceptChanges();
                            collect.Add(productGroupItem);
                        }
                    }
                }
            }
            return collect;
        }

		#endregion
		
		#region Save
        public CoreErrorInfo Save(ProductGroupItem productGroupItem)
        {
            // A single item goes through the list overload so that both paths share the same
            // transaction handling.
            var z = new List<ProductGroupItem>();
            z.Add(productGroupItem);
            return Save(z);
        }

        public CoreErrorInfo Save(IList<ProductGroupItem> productGroups)
        {
            // This returns null on success. On any exception the whole list is rolled back
            // together and the exception is returned wrapped instead of thrown.
            CoreErrorInfo ret = null;
            using (TransactionManager tm = DataRepository.Provider.CreateTransaction())
            {
                tm.BeginTransaction();
                try
                {
                    this.Save(tm, productGroups);
                    tm.Commit();
                }
                catch (Exception ex)
                {
                    tm.Rollback();
                    ret = new CoreErrorInfo(ex);
                }
            }
            return ret;
        }



        internal void Save(TransactionManager trm, ProductGroupItem productGroupItem)
        {
            var productGroups = new global::System.Collections.Generic.List<ProductGroupItem>();
            productGroups.Add(productGroupItem);
            Save(trm, productGroups);
        }

        /// <summary>
        /// The caller owns the transaction; nothing is committed or rolled back here. The three
        /// callbacks passed to DataHelper.Save do nothing.
        /// </summary>
        internal void Save(TransactionManager trm, IList<ProductGroupItem> productGroups)
        {
            DataHelper.Save(trm, productGroups,
                (tm, p) => 
                {
                },
                (tm, p) => 
                {
                }
            , p => 
            {
            }, _CoreStartupInfo);

        }

        /// <summary>
        /// Only the filter is used; the row limit and sort order of fqb do not affect the count.
        /// </summary>
        public int CountProductGroups(FilterQueryBuilder fqb)
		{
			return this.CountProductGroups(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
		}

		/// <summary>
		///  Returns the number of rows that match the criteria 'null'.
		/// </summary>
		/// <param name="where">The expression to use during the search</param>
		public int CountProductGroups(string where)
        {
            return this.CountProductGroups(where, null, null);
		}

		/// <summary>
		///  Returns the number of rows that match the filter.
		/// </summary>
		/// <param name="where">The expression to use during the search.</param>
		/// <param name="parameterMapper">An instance of an <see cref="IParameterMapper"/> concrete class.</param>
		/// <param name="parameterValues">Values to pass to the <see cref="IParameterMapper"/> concrete class which is going to assing those values.</param>
        public int CountProductGroups(string where, IParameterMapper parameterMapper, object[] parameterValues)
		{
			int returnValue = -1;

			LeegooBuilderProvider provider = DataRepository.Provider;
			using (TransactionManager tm = provider.CreateTransaction()) 
			{
				string whereClause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
				// The filtered select is wrapped in a subquery aliased _main, so a where clause
				// may refer to _main. For example, "X=@p1" gives "select count(0) from (Select *
				// from dbo.<table> as _main Where X=@p1) as _sq_".
				string sql = string.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, whereClause);
				using (DbCommand dbCommand = tm.Database.GetSqlStringCommand(sql))
				{
					dbCommand.CommandTimeout = provider.DefaultCommandTimeout;

					// The test is on the values, so a mapper must be supplied whenever values are
					// passed.
					if (parameterValues != null)
						parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
					// returnValue keeps -1 only if this line is never reached; otherwise it always
					// holds the scalar from the count.
					returnValue = (Int32)tm.Database.ExecuteScalar(dbCommand);
				}
			}

			return returnValue;
		}

		#endregion
	}
}

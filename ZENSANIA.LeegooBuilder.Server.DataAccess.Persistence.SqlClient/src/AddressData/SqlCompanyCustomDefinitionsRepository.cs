/*
 * SQL Server repository for company custom-definition items. New items get a fresh GUID, the
 * NVarChar data type, the next sequential number and record control fields. Every select overload
 * ends in one core method. That method builds the SQL text from the table name, an optional TOP,
 * where and order by, and can join the user table for creator and modifier names. Saving hands
 * lists to DataHelper.Save, with the BeforeSave and AfterSave hooks, inside one transaction.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using Microsoft.Practices.EnterpriseLibrary.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System.CustomDefinitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System;
using System.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.AddressData
{
	public partial class SqlCompanyCustomDefinitionsRepository : ICompanyCustomDefinitionsRepository, IBaseRepository
	{
		/// <summary>
		/// Set only by the constructor that takes ICoreStartupInfo. It is used to fill record
		/// control fields on new items and is passed to DataHelper.Save and to the AfterSave
		/// rename.
		/// </summary>
		ICoreStartupInfo _CoreStartupInfo;

		public CompanyCustomDefinitionItem NewCompanyCustomDefinitionItem()
        {
            var result = new CompanyCustomDefinitionItem();

            result.CompanyCustomDefinitionID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid();
            result.CustomDataType = CommonUtils.EnumToString(CustomDefinitionFieldDataType.NVarChar);

            // The next number is the current maximum LFD plus one. An empty table gives
            // isNULL(..., 0) + 1 = 1, and a maximum of 7 gives 8.
            result.SequentialNumber = (int?)DataRepository.Provider.ExecuteScalar(CommandType.Text,
                "SELECT isNULL(MAX([LFD]), 0) FROM STAMM_FIRMA_CUSTOMDEFINITION") + 1;

            _CoreStartupInfo.AssignRecControlFields(result);

            return result;
        }

		public SqlCompanyCustomDefinitionsRepository() {}

		public SqlCompanyCustomDefinitionsRepository(ICoreStartupInfo coreStartupInfo)
		{
			_CoreStartupInfo = coreStartupInfo;
		}

		public ILeegooBuilderProvider CurrentProvider
		{
			get { return DataRepository.Provider; }
		}

		public CompanyCustomDefinitionItem LoadByPrimaryKey(Guid primaryKeyValue)
		{
			// Filters on the table-qualified primary key column, bound as @p1 through
			// PrimaryKeyParameterMapper. SingleOrDefault returns null when no row matches.
			return SelectCompanyCustomDefinitions(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey),
				null, new PrimaryKeyParameterMapper(), new object[] {primaryKeyValue}, null).SingleOrDefault();
		}

		public CompanyCustomDefinitions SelectCompanyCustomDefinitions(string where, string orderby, Action<CompanyCustomDefinitionItem> doForAll)
		{
			return SelectCompanyCustomDefinitions(where, orderby, null, null, doForAll);
		}

        public CompanyCustomDefinitionItem LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
        {
            return SelectCompanyCustomDefinitions(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey),
                null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null, isQueryControlFields).SingleOrDefault();
        }

        public CompanyCustomDefinitions SelectCompanyCustomDefinitions(string where, string orderby, Action<CompanyCustomDefinitionItem> doForAll, bool isQueryControlFields)
        {
            return SelectCompanyCustomDefinitions(where, orderby, null, null, doForAll, isQueryControlFields);
        }

        public CompanyCustomDefinitions SelectCompanyCustomDefinitions(FilterQueryBuilder fqb, Action<CompanyCustomDefinitionItem> doForAll, bool isQueryControlFields)
        {
            // An unlimited filter becomes -1, which the core select reads as "no TOP clause".
            long MaxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return SelectCompanyCustomDefinitions(MaxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
        }

        public CompanyCustomDefinitions SelectCompanyCustomDefinitions(string where, string orderby, IParameterMapper parameterMapper,
            object[] parameterValues, Action<CompanyCustomDefinitionItem> doForAll, bool isQueryControlFields)
        {
            return SelectCompanyCustomDefinitions(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
        }

        public CompanyCustomDefinitions SelectCompanyCustomDefinitions(FilterQueryBuilder fqb, Action<CompanyCustomDefinitionItem> doForAll)
        {
            long MaxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return SelectCompanyCustomDefinitions(MaxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
        }

        public CompanyCustomDefinitions SelectCompanyCustomDefinitions(string where, string orderby, IParameterMapper parameterMapper, 
            object[] parameterValues, Action<CompanyCustomDefinitionItem> doForAll)
		{
            return SelectCompanyCustomDefinitions(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
        }

		public CompanyCustomDefinitions SelectCompanyCustomDefinitions(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, 
		object[] parameterValues, Action<CompanyCustomDefinitionItem> doForAll, bool isQueryControlFields)
		{
            // The second map is chosen when the query adds the ModifierName and CreatorName
            // columns from the user join.
            IRowMapper<CompanyCustomDefinitionItem> FullMap = isQueryControlFields
                                ? CompanyCustomDefinitionItemHelper.GetFullMap1()
                                : CompanyCustomDefinitionItemHelper.GetFullMap();

            var result = new CompanyCustomDefinitions();

			var provider = DataRepository.Provider;
			using (var transactionManager = provider.CreateTransaction())
			{
				string whereClause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);

				string orderbyClause = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);

                // With MaxRowNumber 50 and where "X=@p1", the plain variant gives "Select Top 50 *
                // from dbo.<table> Where X=@p1". The join variant selects only the main table's
                // columns plus the two user names. Its left joins keep rows whose CHG_USER or
                // REC_USER has no matching SYS_BENUTZER row.
                string select = isQueryControlFields 
								? string.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}",
					MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber, dbTableName, whereClause, orderbyClause)
								: string.Format("Select {0} * from dbo.{1}{2}{3}",
					MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber, dbTableName, whereClause, orderbyClause);

				using (var sqlCommand = transactionManager.Database.GetSqlStringCommand(select))
				{
					sqlCommand.CommandTimeout = (int)provider.DefaultCommandTimeout;

					// Unlike the count method, this checks the mapper rather than the values. As
					// in the count method, null values are sent as DBNull.Value.
					if (parameterMapper != null)
					{
						parameterMapper.AssignParameters(sqlCommand,
							parameterValues.Select(x => (x == null ? DBNull.Value : x)).ToArray());
					}

					using (var sqlDataReader = new NullableDataReader(transactionManager.Database.ExecuteReader(sqlCommand)))
					{
						while (sqlDataReader.Read())
						{
							var item = FullMap.MapRow(sqlDataReader);

							// doForAll runs before AcceptChanges, so whatever it changes is
							// accepted together with the loaded values.
							if (doForAll != null)
								doForAll(item);

							item.AcceptChanges();
							result.Add(item);
						}
					}
				}
			}
			return result;
        }

        public CoreErrorInfo Save(CompanyCustomDefinitionItem companyCustomDefinitionItem)
        {
            var companyCustomDefinitions = new List<CompanyCustomDefinitionItem> { companyCustomDefinitionItem };
			return Save(companyCustomDefinitions);
        }

        /// <summary>
        /// Opens its own transaction and commits only if every item saves. Any exception rolls back
        /// the transaction and is returned as CoreErrorInfo instead of being thrown, so a null
        /// result means success.
        /// </summary>
        public CoreErrorInfo Save(IList<CompanyCustomDefinitionItem> companyCustomDefinitions)
        {
            CoreErrorInfo errorInfo = null;

            using (var trm = DataRepository.Provider.CreateTransaction())
            {
                trm.BeginTransaction();

                try
                {
                    Save(trm, companyCustomDefinitions);

                    trm.Commit();
                }
                catch (Exception ex)
                {
                    trm.Rollback();

                    errorInfo = new CoreErrorInfo(ex);
                }
            }

            return errorInfo;
        }
        
		/// <summary>
		/// The internal overloads work on a transaction manager the caller supplies and never begin
		/// or commit it. This lets the caller group these saves with other work.
		/// </summary>
		internal void Save(TransactionManager trm, CompanyCustomDefinitionItem companyCustomDefinitionItem)
		{
			var companyCustomDefinitions = new List<CompanyCustomDefinitionItem>();
			companyCustomDefinitions.Add(companyCustomDefinitionItem);
			Save(trm, companyCustomDefinitions);
		}

		internal void Save(TransactionManager trm, IList<CompanyCustomDefinitionItem> companyCustomDefinitions)
		{
			// Passes the partial BeforeSave and AfterSave hooks to DataHelper.Save; the third
			// callback does nothing.
			DataHelper.Save(trm, companyCustomDefinitions, (tm, p) => BeforeSave(tm, p), (tm, p) => AfterSave(tm, p), p => { }, _CoreStartupInfo);
		}

		partial void BeforeSave(TransactionManager tm, CompanyCustomDefinitionItem companyCustomDefinitionItem);
		partial void AfterSave(TransactionManager tm, CompanyCustomDefinitionItem companyCustomDefinitionItem);

        internal static string dbCompanySequentialNumber = DataHelper.GetFieldName(typeof(CompanyCustomDefinitionItem), nameof(CompanyCustomDefinitionItem.SequentialNumber));

        /// <summary>
        /// Single() requires the item type to have exactly one key property; otherwise initializing
        /// these static fields throws.
        /// </summary>
        static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(CompanyCustomDefinitionItem), DataHelper.KeyPropertiesCache(typeof(CompanyCustomDefinitionItem)).Single().Name);
		static string dbTableName = DataHelper.GetTableName(typeof(CompanyCustomDefinitionItem));
	}
}

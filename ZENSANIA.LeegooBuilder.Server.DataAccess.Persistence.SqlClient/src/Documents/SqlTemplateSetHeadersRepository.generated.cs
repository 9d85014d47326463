/*
 * Reads and saves template set header rows from one table, whose table name, key column and
 * language column are resolved once from TemplateSetHeaderItem metadata. Every load path funnels
 * into the seven-argument SelectTemplateSetHeaders, which builds a SELECT with optional TOP, WHERE
 * and ORDER BY, binds positional parameters through a mapper, maps each row, runs an optional
 * per-item callback, calls AcceptChanges and collects the item. Language loads match the given
 * language or the wildcard '*', and some also attach a matrix to each item through
 * TemplateSetHeaderItemHelper, using the startup info passed to the constructor. Saves run through
 * DataHelper.Save inside one transaction, and counts wrap the filtered select in a COUNT.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Documents
{
	/// <summary>	
	/// This class is the datasource for the TemplateSetHeader domain object.
	/// </summary>	
	public class SqlTemplateSetHeadersRepository : ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.ITemplateSetHeadersRepository, IBaseRepository
	{
		#region ITemplateSetHeadersRepository Members
		public TemplateSetHeaders Load(string Language, Guid CompanyID, int BusinessField)
		{
			// Matches rows in the given language or '*', ordered by Name, and loads each item's
			// template set matrix for the company and business field while reading;
			// _CoreStartupInfo is null if the parameterless constructor was used.
			return SelectTemplateSetHeaders(string.Format("{0}=@p1 OR {0}='*'",dbFieldNameLanguage),"Name", new OneParameterMapper(), new object[]{ Language},x=>
					{
						TemplateSetHeaderItemHelper.LoadTemplateSetMatrix(x,_CoreStartupInfo,CompanyID,BusinessField);
					});
		}
		public TemplateSetHeaders LoadRough(string Language, bool withLocked)
		{
			// No matrix is loaded here; when withLocked is false, rows with LOCKING = 1 are also
			// dropped, and a null LOCKING counts as 0.
			if (withLocked)
				return SelectTemplateSetHeaders(string.Format("(({0}=@p1 OR {0}='*'))",dbFieldNameLanguage),"Name", new OneParameterMapper(), new object[]{ Language},null);
			else
				return SelectTemplateSetHeaders(string.Format("(({0}=@p1 OR {0}='*') and isNULL(LOCKING,0)<>1)",dbFieldNameLanguage),"Name", new OneParameterMapper(), new object[]{ Language},null);
		}
		public TemplateSetHeaders LoadSmooth(string Language, Guid CompanyID, int BusinessField)
		{
			// A header passes if it has no matrix rows at all, or has one for company @p2 whose
			// business field matches @p3; with 0, matrix rows with a null BUSIFIELD also match, so
			// 0 finds BUSIFIELD 0 or null, while 5 finds only 5. The value array order supplies
			// @p1 language, @p2 company and @p3 business field.
			if (BusinessField==0)
				return SelectTemplateSetHeaders(string.Format(@"(sprache=@p1 or SPRACHE='*')  and isNULL(LOCKING,0)<>1
                    and (STAMM_DGTEMPLATEKP_ID not in (SELECT STAMM_DGTEMPLATEKP_ID FROM dbo.STAMM_DGTEMPLATEKPMATRIX )
                    or STAMM_DGTEMPLATEKP_ID in (SELECT STAMM_DGTEMPLATEKP_ID FROM dbo.STAMM_DGTEMPLATEKPMATRIX WHERE (BUSIFIELD = @p3 or BUSIFIELD is null)
                    and STAMM_FIRMA_ID=@p2))",dbFieldNameLanguage),"Name", new ThreeParameterMapper(), new object[]{ Language,CompanyID,BusinessField},x=>
					{
						TemplateSetHeaderItemHelper.LoadTemplateSetMatrix(x,_CoreStartupInfo,CompanyID,BusinessField);
					});
			else
				return SelectTemplateSetHeaders(string.Format(@"(sprache=@p1 or SPRACHE='*')  and isNULL(LOCKING,0)<>1
                    and (STAMM_DGTEMPLATEKP_ID not in (SELECT STAMM_DGTEMPLATEKP_ID FROM dbo.STAMM_DGTEMPLATEKPMATRIX )
                    or STAMM_DGTEMPLATEKP_ID in (SELECT STAMM_DGTEMPLATEKP_ID FROM dbo.STAMM_DGTEMPLATEKPMATRIX WHERE BUSIFIELD = @p3
                    and STAMM_FIRMA_ID=@p2))",dbFieldNameLanguage),"Name", new ThreeParameterMapper(), new object[]{ Language,CompanyID,BusinessField},x=>
				{
					TemplateSetHeaderItemHelper.LoadTemplateSetMatrix(x,_CoreStartupInfo,CompanyID,BusinessField);
				});
		}
		public TemplateSetHeaders Load()
		{
			// Returns every row ordered by Name, with no filter, no parameters and no callback.
			return SelectTemplateSetHeaders(null,"Name", null, null,null);
		}

		public TemplateSetHeaders LoadWithoutLockedDocumentTemplate()
		{
			// A null LOCKING is treated as 0 via isNULL, as in LoadRough and LoadSmooth, so rows
			// with null LOCKING are kept here.
			var where = String.Format("isNULL(LOCKING,0) <> 1");
			return SelectTemplateSetHeaders(where,"Name", null, null,null);
		}
		#endregion
		public SqlTemplateSetHeadersRepository()
		{
		}

		/// <summary>
		/// Stores the startup info that the matrix loads in Load and LoadSmooth and DataHelper.Save
		/// in Save receive.
		/// </summary>
		public SqlTemplateSetHeadersRepository( ICoreStartupInfo coreStartupInfo)
		{
			_CoreStartupInfo = coreStartupInfo;
		}
		ICoreStartupInfo _CoreStartupInfo;
		#region IBaseRepository Members
			
			public ILeegooBuilderProvider CurrentProvider 
			{
				get{return DataRepository.Provider;}
			}

		#endregion
		static string dbTableName = DataHelper.GetTableName(typeof(TemplateSetHeaderItem));
		/// <summary>
		/// Single() throws during type initialization unless TemplateSetHeaderItem has exactly one
		/// key property.
		/// </summary>
		static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(TemplateSetHeaderItem), DataHelper.KeyPropertiesCache(typeof(TemplateSetHeaderItem)).Single().Name);
		static string dbFieldNameLanguage = DataHelper.GetFieldName(typeof(TemplateSetHeaderItem), "Language");
		
		#region LoadByPrimaryKey
		/// <summary>
		/// 	Loads one TemplateSetHeaderItem object based on its primary key value.
		/// </summary>	
		public TemplateSetHeaderItem LoadByPrimaryKey(Guid primaryKeyValue)
		{
			// SingleOrDefault gives null when no row matches and throws if more than one does.
			return SelectTemplateSetHeaders(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue },null).SingleOrDefault();
		}
		#endregion
		#region SelectTemplateSetHeaders

		public TemplateSetHeaders SelectTemplateSetHeaders(string where, string orderby, Action<TemplateSetHeaderItem> doForAll)
		{
			return SelectTemplateSetHeaders(where, orderby, null, null, doForAll);
		}
		#region Query control fields
		public TemplateSetHeaderItem LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
		{
			return SelectTemplateSetHeaders(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null,isQueryControlFields).SingleOrDefault();
		}

		public TemplateSetHeaders SelectTemplateSetHeaders(string where, string orderby, Action<TemplateSetHeaderItem> doForAll, bool isQueryControlFields)
		{
			return SelectTemplateSetHeaders(where, orderby, null, null, doForAll,isQueryControlFields);
		}

		public TemplateSetHeaders SelectTemplateSetHeaders(FilterQueryBuilder fqb, Action<TemplateSetHeaderItem> doForAll, bool isQueryControlFields)
		{
			// A MaxRowNumber of -1 is the sentinel that makes the query builder omit the TOP
			// clause.
			long maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
			return SelectTemplateSetHeaders(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
		}

		public TemplateSetHeaders SelectTemplateSetHeaders(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<TemplateSetHeaderItem> doForAll, bool isQueryControlFields)
		{
			return SelectTemplateSetHeaders(-1, where, orderby, parameterMapper, parameterValues, doForAll,isQueryControlFields);
		}
		#endregion
		public TemplateSetHeaders SelectTemplateSetHeaders(FilterQueryBuilder fqb, Action<TemplateSetHeaderItem> doForAll)
		{
			long maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
			return SelectTemplateSetHeaders(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
		}
		public TemplateSetHeaders SelectTemplateSetHeaders(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<TemplateSetHeaderItem> doForAll)
		{
			return SelectTemplateSetHeaders(-1, where, orderby, parameterMapper, parameterValues, doForAll,false);
		}
		public TemplateSetHeaders SelectTemplateSetHeaders(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<TemplateSetHeaderItem> doForAll, bool isQueryControlFields)
		{
            // The control-field query adds the ModifierName and CreatorName columns, so it is read
            // with the other row map.
            IRowMapper<TemplateSetHeaderItem> rm = isQueryControlFields
                ? TemplateSetHeaderItemHelper.GetFullMap1()
                : TemplateSetHeaderItemHelper.GetFullMap();
			TemplateSetHeaders retVal = new TemplateSetHeaders();
			LeegooBuilderProvider _provider = DataRepository.Provider;			
			// Reads use only the manager's Database; no transaction is begun here.
			using (TransactionManager trm = _provider.CreateTransaction())
			{
				// Callers pass the condition without the Where keyword; null or empty means no
				// filter.
				string whereClause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(@" Where {0}", where);
				string orderByClause = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);
                string _sql = null;
                if (isQueryControlFields)
                {
                    // Left joins keep rows whose changing or creating user has no SYS_BENUTZER
                    // entry, leaving those names null; MaxRowNumber 50 yields "Select Top 50 T.*,
                    // ...".
                    _sql = string.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}", MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, whereClause, orderByClause);
                }
                else
                {
                    // With where "X=@p1", order "Name" and MaxRowNumber -1 this becomes "Select  *
                    // from dbo.T Where X=@p1 Order By Name".
                    _sql = string.Format("Select {0} * from dbo.{1}{2}{3}", MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, whereClause, orderByClause);
                }
				using (DbCommand cmd = trm.Database.GetSqlStringCommand(_sql))
				{
					cmd.CommandTimeout = _provider.DefaultCommandTimeout;
					if (parameterMapper != null)
					{
						// Null values are sent as DBNull.Value; parameterValues must be non-null
						// whenever a mapper is given.
						parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x == null ? DBNull.Value : x).ToArray());
					}
					using (var reader = new NullableDataReader(trm.Database.ExecuteReader(cmd)))
					{
						while (reader.Read())
						{
							TemplateSetHeaderItem templateSetHeader = rm.MapRow(reader);
							// The callback runs before AcceptChanges, so any changes it makes,
							// such as the matrix load, are accepted as the item's loaded state.
							if (doForAll != null)
							{
								doForAll(templateSetHeader);
							}
                            templateSetHeader.AcceptChanges();
							retVal.Add(templateSetHeader);
						}
					}
				}				
			}
			return retVal;
		}
		#endregion
		#region Save

		/// <summary>
		/// Wraps the single item in a list so it follows the same transactional path as the list
		/// overload.
		/// </summary>
		public CoreErrorInfo Save(TemplateSetHeaderItem templateSetHeaderItem)
		{
			List<TemplateSetHeaderItem> templateSetHeaders = new List<TemplateSetHeaderItem>();
			templateSetHeaders.Add(templateSetHeaderItem);
			return Save(templateSetHeaders);
		}
		public CoreErrorInfo Save(IList<TemplateSetHeaderItem> templateSetHeaders)
		{
			CoreErrorInfo retVal = null;
			LeegooBuilderProvider _provider = DataRepository.Provider;
			using (TransactionManager trm = _provider.CreateTransaction())
			{
				// All items are saved in one transaction: any exception rolls all of them back and
				// is returned wrapped in a CoreErrorInfo instead of being rethrown, and success
				// returns null.
				trm.BeginTransaction();
				try
				{
					Save(trm, templateSetHeaders);
					trm.Commit();
				}
				catch (Exception exc)
				{
					trm.Rollback();
					retVal = new CoreErrorInfo(exc);
				}
			}
			return retVal;
		}
		
		/// <summary>
		/// The internal overloads run inside the caller's transaction; the caller must begin it and
		/// then commit or roll back.
		/// </summary>
		internal void Save(TransactionManager trm, TemplateSetHeaderItem templateSetHeaderItem)
		{
			List<TemplateSetHeaderItem> templateSetHeaders = new List<TemplateSetHeaderItem>();
			templateSetHeaders.Add(templateSetHeaderItem);
			Save(trm, templateSetHeaders);
		}
		internal void Save(TransactionManager trm, IList<TemplateSetHeaderItem> templateSetHeaders)
		{
			// The three callbacks passed to DataHelper.Save are empty, so no extra per-item work
			// is added for this type.
			DataHelper.Save(trm, templateSetHeaders, (tm, p) =>
            {
            }, (tm, p) =>
            {
            }, p =>
            {
            }, _CoreStartupInfo);
		}
		#endregion
		#region CountTemplateSetHeaders
		public int CountTemplateSetHeaders(FilterQueryBuilder fqb)
		{
			// Unlike the select overloads, the count ignores the builder's row limit and ordering.
			return CountTemplateSetHeaders(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
		}

        public int CountTemplateSetHeaders(string where)
		{
			return CountTemplateSetHeaders(where, null,null);
		}

        public int CountTemplateSetHeaders(string where, IParameterMapper parameterMapper, object[] parameterValues)
		{
			int retVal = -1;
			LeegooBuilderProvider _provider = DataRepository.Provider;			
			using (TransactionManager trm = _provider.CreateTransaction())
			{
				string whereClause = string.IsNullOrEmpty(where) ? string.Empty :  string.Format(" Where {0}", where);
				// The filter runs inside a subquery aliased _main, so a where clause may reference
				// _main; the (int) cast expects the scalar COUNT to return an int.
				string _sql = string.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_",  dbTableName, whereClause);
				using (DbCommand cmd = trm.Database.GetSqlStringCommand(_sql))
				{
					cmd.CommandTimeout = _provider.DefaultCommandTimeout;
                    // Parameters are bound only when values are given, with nulls turned into
                    // DBNull.Value as in the select.
                    if (parameterValues != null)
					{
						parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x == null ? DBNull.Value : x).ToArray());
					}
					retVal = (int)trm.Database.ExecuteScalar(cmd);					
				}					
			}
			return retVal;
		}
		#endregion
	}
}

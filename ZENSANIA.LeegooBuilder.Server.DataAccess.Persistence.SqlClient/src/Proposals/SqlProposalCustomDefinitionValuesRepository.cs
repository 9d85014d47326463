using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Linq.Expressions;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;

using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Proposals
{
		/// <summary>
		/// Summary description for SqlProposalCustomDefinitionValuesRepository
		/// </summary>
		public class SqlProposalCustomDefinitionValuesRepository : IProposalCustomDefinitionValuesRepository
		{
				/// <summary>
				/// Holds the login user ID, or DBNull.Value when none is available. It is set in
				/// OnCreated.
				/// </summary>
				object rec_chg_user;

				private int CommandTimeout;

                private ICoreStartupInfo _CoreStartupInfo;

                /// <summary>
                /// Lädt alle Settings zu einer ProposalID aus der DB-Tabelle herunter
                /// </summary>
                /// <param name="proposalID">ProposalID</param>
                /// <param name="language">Login-Sprache</param>
                /// <returns></returns>
                public ProposalCustomDefinitionValues LoadByProposalID(Guid proposalID, String language)
                {
                    // A null or empty language falls back to the login language. That needs a
                    // non-null _CoreStartupInfo, which the parameterless constructor never sets.
                    if (String.IsNullOrEmpty(language))
                        language = _CoreStartupInfo.LoginLanguage;

                    var sqlCmdText =
                                @"
                select d.*, isNULL(l.TERM, d.term_id) as Description
                    from dbo.KONFIG_BELEG_CUSTOMDEFINITION d
                    LEFT OUTER JOIN  dbo.SYS_CUSTOMLOCALISATIONKP k
                    ON k.TERM_ID=d.TERM_ID
                    LEFT OUTER JOIN dbo.SYS_CUSTOMLOCALISATION l
                    ON l.SYS_CUSTOMLOCALISATIONKP_ID=k.SYS_CUSTOMLOCALISATIONKP_ID AND l.SPRACHE=@SPRACHE
                    ORDER BY d.LFD

                select * from KONFIG_BELEG_CUSTOMVALUE where  KONFIG_BELEG_ID=@KONFIG_BELEG_ID";


                    var definitions = new List<ProposalCustomDefinitionItem>();
                    var values = new Dictionary<Guid, ProposalCustomDefinitionValueItem>();


                    // The connection is opened and closed by hand, not in a using block. If the
                    // command or reader throws, Close and Dispose at the end never run.
                    var database = (SqlDatabase)DataRepository.Provider.CurrentDatabase;
                    var connection = database.CreateConnection();
                    connection.Open();

                    using (DbCommand dbCmd = database.GetSqlStringCommand(sqlCmdText))
                    {
                        dbCmd.Connection = connection;
                        dbCmd.CommandTimeout = CommandTimeout;

                        DbParameter resetParam = dbCmd.CreateParameter();
                        resetParam.DbType = DbType.Guid;
                        resetParam.Direction = ParameterDirection.Input;
                        resetParam.ParameterName = "@KONFIG_BELEG_ID";
                        resetParam.Value = proposalID;
                        dbCmd.Parameters.Add(resetParam);

                        resetParam = dbCmd.CreateParameter();
                        resetParam.DbType = DbType.String;
                        resetParam.Direction = ParameterDirection.Input;
                        resetParam.ParameterName = "@SPRACHE";
                        resetParam.Value = language;
                        dbCmd.Parameters.Add(resetParam);

                        using (IDataReader rdr = database.ExecuteReader(dbCmd))
                        {
                            using (NullableDataReader nullableDr = new NullableDataReader(rdr))
                            {
                                while (nullableDr.Read()) // first table for cust. definitions
                                {
                                    ProposalCustomDefinitionItem entity = new ProposalCustomDefinitionItem();
                                    ProposalCustomDefinitionItemHelper.FullMap2(entity, nullableDr);
                                    entity.AcceptChanges();
                                    definitions.Add(entity);
                                }

                                // The batch returns two result sets in order: definitions first,
                                // then the proposal's stored values. If the second set is missing,
                                // every definition gets an empty value.
                                if (nullableDr.NextResult())
                                {
                                    while (nullableDr.Read()) // second table for values
                                    {
                                        ProposalCustomDefinitionValueItem entity = new ProposalCustomDefinitionValueItem();
                                        ProposalCustomDefinitionValueItemHelper.FullMap(entity, nullableDr);
                                        entity.AcceptChanges();
                                        // Keyed by definition ID. If two stored rows share a
                                        // definition ID, the later row read replaces the earlier
                                        // one.
                                        values[entity.ProposalCustomDefinitionID] = entity;
                                    }
                                }
                            }
                        }
                    }
                    connection.Close();
                    connection.Dispose();

                    // merge together both lists to have all definitions with values or empty when missing

                    var res = new ProposalCustomDefinitionValues();

                    // Output follows the definition order (ORDER BY d.LFD), one value per
                    // definition. A stored value with no matching definition is dropped. A
                    // definition with no stored value gets a new empty item for this proposal, so
                    // the result count always equals the definition count.
                    foreach (var def in definitions)
                    {
                        ProposalCustomDefinitionValueItem val = null;
                        if (values.TryGetValue(def.ProposalCustomDefinitionID, out val))
                        {
                            res.Add(val);
                        }
                        else
                        {
                            val = NewProposalCustomDefinitionValueItem(proposalID);
                            res.Add(val);
                        }

                        // Attaching the definition inside BeginUpdate/EndUpdate keeps the item as
                        // loaded after AcceptChanges, so only real value edits make it dirty.
                        // Newly created empty items get the definition the same way.
                        val.BeginUpdate();
                        val.ProposalCustomDefinitionItem = def;
                        val.EndUpdate();
                    }

                    return res;
                }

                public ProposalCustomDefinitionValueItem NewProposalCustomDefinitionValueItem(Guid proposalID)
                {
                    var res = new ProposalCustomDefinitionValueItem();
                    // The new key comes from the core utils repository, not Guid.NewGuid, so it
                    // follows that repository's ID scheme.
                    res.ProposalCustomValuesItemID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid();
                    res.ProposalID = proposalID;

                    // Sets the record control fields from the startup info before the item is
                    // handed back. Nothing is written to the database here.
                    _CoreStartupInfo.AssignRecControlFields(res);

                    return res;
                }

		#region Constructors 

		/// <summary>
		/// Initializes a new instance of the <see cref="SqlProposalCustomDefinitionValuesRepository"/> class.
		/// </summary>
		public SqlProposalCustomDefinitionValuesRepository() 
		{
			OnCreated();
		}

		/// <summary>
		/// Called within the constructor - can be used to initialize values 
		/// </summary>
		private void OnCreated()
		{			
			
			// OnCreated reads _CoreStartupInfo. The constructor taking coreStartupInfo must
			// therefore assign it before calling OnCreated, or rec_chg_user stays DBNull.
			CommandTimeout = DataRepository.Provider.DefaultCommandTimeout;
			var si = this._CoreStartupInfo;
			this.rec_chg_user = si?.LoginUserID;
			// Without a login user ID, rec_chg_user holds DBNull.Value instead of null, so it can
			// be passed directly as a SQL parameter value.
			this.rec_chg_user = this.rec_chg_user ?? DBNull.Value;
		}

		/// <summary>
		///  Initializes a new instance of the <see cref="SqlProposalCustomDefinitionValuesRepository"/> class.
		/// </summary>
		/// <param name="coreStartupInfo">The core startup info.</param>
		public SqlProposalCustomDefinitionValuesRepository( ICoreStartupInfo coreStartupInfo )
		{
          this._CoreStartupInfo=coreStartupInfo;
		  OnCreated();
		  
		}
		#endregion

		#region Properties 

		/// <summary>
		/// Get the current provider
		/// </summary>
		public ILeegooBuilderProvider CurrentProvider { get { return DataRepository.Provider; } }

		#endregion

		#region Methods 

		
		/// <summary>
		/// Loads an item by its primary key.
		/// </summary>
		/// <param name="primaryKeyValue">the primary key value.</param>
		/// <returns></returns>
		public ProposalCustomDefinitionValueItem LoadByPrimaryKey(Guid primaryKeyValue)
		{
			// The filter uses the primary key column resolved from the item type's single key
			// property; @p1 is bound by PrimaryKeyParameterMapper. SingleOrDefault returns null
			// when no row matches and throws if more than one row does.
			return this.SelectProposalCustomDefinitionValues(
				string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), 
			 null, 
				new PrimaryKeyParameterMapper(),
				new object[] {primaryKeyValue}, null).SingleOrDefault();
		}
		
		/// <summary>
		/// Gets a ProposalCustomDefinitionValues collection using a where condition and parameterValues.
		/// The where statement follows the ADO.NET convention for specifing parameters -- ? 
		/// </summary>
		/// <param name="where">Where clause.</param>
		/// <param name="orderby">Order By clause.</param>
		/// <param name="doForAll">Action that will be applied for all records of the query (Can also be null).</param>
		/// <returns></returns>
		public ProposalCustomDefinitionValues SelectProposalCustomDefinitionValues(string where, string orderby, Action<ProposalCustomDefinitionValueItem> doForAll)
		{
			return this.SelectProposalCustomDefinitionValues(where, orderby, null, null, doForAll);
		}
		
		/// <summary>
		/// Loads an item by its primary key.
		/// </summary>
		/// <param name="primaryKeyValue">the primary key value.</param>
		/// <param name="isQueryControlFields">This value will indicate if you want to retrieve data for the control fields REC_USER, CHG_USER, REC_CHG_USER, CHG_USER</param>
		/// <returns></returns>
		public ProposalCustomDefinitionValueItem LoadByPrimaryKey(Guid primaryKeyValue, Boolean isQueryControlFields)
		{
			return this.SelectProposalCustomDefinitionValues(
				string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), 
			 null, 
				new PrimaryKeyParameterMapper(),
				new object[] {primaryKeyValue}, null, isQueryControlFields).SingleOrDefault();
		}
		
		/// <summary>
		/// Gets a ProposalCustomDefinitionValues collection using a where condition and parameterValues.
		/// The where statement follows the ADO.NET convention for specifing parameters -- ? 
		/// </summary>
		/// <param name="where">Where clause.</param>
		/// <param name="orderby">Order By clause.</param>
		/// <param name="doForAll">Action that will be applied for all records of the query (Can also be null).</param>
		/// <param name="isQueryControlFields">This value will indicate if you want to retrieve data for the control fields REC_USER, CHG_USER, REC_CHG_USER, CHG_USER</param>
		/// <returns></returns>
		public ProposalCustomDefinitionValues SelectProposalCustomDefinitionValues(string where, string orderby, Action<ProposalCustomDefinitionValueItem> doForAll, bool isQueryControlFields)
		{
			return this.SelectProposalCustomDefinitionValues(where, orderby, null, null, doForAll, isQueryControlFields);
		}
		
		/// <summary>
		/// Gets a ProposalCustomDefinitionValues collection using a where condition and parameterValues.
		/// The where statement follows the ADO.NET convention for specifing parameters -- ? 
		/// </summary>
		/// <param name="fqb">Filter object that combines all filters, params mapper, param values as well as the maximum number of records to be returned.</param>
		/// <param name="doForAll">Action that will be applied for all records of the query (Can also be null).</param>
		/// <param name="isQueryControlFields">This value will indicate if you want to retrieve data for the control fields REC_USER, CHG_USER, REC_CHG_USER, CHG_USER</param>
		/// <returns></returns>
		public ProposalCustomDefinitionValues SelectProposalCustomDefinitionValues(FilterQueryBuilder fqb, Action<ProposalCustomDefinitionValueItem> doForAll, bool isQueryControlFields)
		{
		    // -1 means "no row limit" to the seven-argument overload, so it leaves out the TOP
		    // clause.
		    long maxRowNo = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
		    return this.SelectProposalCustomDefinitionValues(maxRowNo, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
		}

        /// <summary>
        /// Gets a ProposalCustomDefinitionValues collection using a where condition and parameterValues.
        /// The where statement follows the ADO.NET convention for specifing parameters -- ? 
        /// </summary>
        /// <param name="where">Where clause.</param>
        /// <param name="orderby">Order By clause.</param>
        /// <param name="parameterMapper">Parameter Mapper.</param>
        /// <param name="parameterValues">Parameter values.</param>
        /// <param name="doForAll">Action that will be applied for all records of the query (Can also be null).</param>
        /// <param name="isQueryControlFields">This value will indicate if you want to retrieve data for the control fields REC_USER, CHG_USER, REC_CHG_USER, CHG_USER</param>
        /// <returns></returns>
        public ProposalCustomDefinitionValues SelectProposalCustomDefinitionValues(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ProposalCustomDefinitionValueItem> doForAll, bool isQueryControlFields)
		{
			return this.SelectProposalCustomDefinitionValues(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
		}

		/// <summary>
		/// Gets a ProposalCustomDefinitionValues collection using a where condition and parameterValues.
		/// The where statement follows the ADO.NET convention for specifing parameters -- ? 
		/// </summary>
		/// <param name="fqb">Filter object that combines all filters, params mapper, param values as well as the maximum number of records to be returned.</param>
		/// <param name="doForAll">Action that will be applied for all records of the query (Can also be null).</param>
		/// <returns></returns>
		public ProposalCustomDefinitionValues SelectProposalCustomDefinitionValues(FilterQueryBuilder fqb, Action<ProposalCustomDefinitionValueItem> doForAll)
		{
		    long maxRowNo = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
		    return this.SelectProposalCustomDefinitionValues(maxRowNo, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
		}
		
		/// <summary>
		/// Gets a ProposalCustomDefinitionValues collection using a where condition and parameterValues.
		/// The where statement follows the ADO.NET convention for specifing parameters -- ? 
		/// </summary>
		/// <param name="where">Where clause.</param>
		/// <param name="orderby">Order By clause.</param>
		/// <param name="parameterMapper">Parameter Mapper.</param>
		/// <param name="parameterValues">parameter values.</param>
		/// <param name="doForAll">Action that will be applied for all records of the query (Can also be null).</param>
		/// <returns></returns>
		public ProposalCustomDefinitionValues SelectProposalCustomDefinitionValues(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ProposalCustomDefinitionValueItem> doForAll)
		{
			return this.SelectProposalCustomDefinitionValues(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
		}
		
		/// <summary>
		/// Gets a ProposalCustomDefinitionValues collection using a where condition and parameterValues.
		/// The where statement follows the ADO.NET convention for specifing parameters -- ? 
		/// </summary>
		/// <param name="MaxRowNumber">The maximum number of records to be returned.</param>
		/// <param name="where">Where clause.</param>
		/// <param name="orderby">Order By clause.</param>
		/// <param name="parameterMapper">Parameter Mapper.</param>
		/// <param name="parameterValues">Parameter values.</param>
		/// <param name="doForAll">Action to be applied for all records of the query (can be null).</param>
		/// <param name="isQueryControlFields">This value will indicate if you want to retrieve data for the control fields REC_USER, CHG_USER, REC_CHG_USER, CHG_USER</param>
		/// <returns></returns>
		public ProposalCustomDefinitionValues SelectProposalCustomDefinitionValues( long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ProposalCustomDefinitionValueItem> doForAll, bool isQueryControlFields)
		{
			// Control-field queries use GetFullMap1 because that SQL also returns ModifierName and
			// CreatorName from SYS_BENUTZER. The plain map fits the "select *" form, which has no
			// such columns.
			IRowMapper<ProposalCustomDefinitionValueItem> rowMapper              = isQueryControlFields ? ProposalCustomDefinitionValueItemHelper.GetFullMap1() : ProposalCustomDefinitionValueItemHelper.GetFullMap();
			var                                           proposalCustomDefinitionValueItemCollection = new ProposalCustomDefinitionValues();
			var                                           provider              = DataRepository.Provider;

			using (var trm  = provider.CreateTransaction())
			{
				// where and orderby are inserted as raw SQL text. Only values passed through
				// parameterMapper are sent as parameters. Null or empty strings leave the clause
				// out.
				var tempWhere         = string.IsNullOrEmpty(where) ? string.Empty : $" Where {where}";
				var tempOrderBy       = string.IsNullOrEmpty(orderby) ? string.Empty : $" Order By {orderby}";
				// With a limit, for example MaxRowNumber = 50, the text starts with "Select Top
				// 50". With -1 there is no TOP. A value of 0 still produces "Top 0" and returns no
				// rows.
				var sqlCommandBuilder = isQueryControlFields ? 
					$@"Select {(MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber)} {dbTableName}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{dbTableName} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={dbTableName}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={dbTableName}.REC_USER {tempWhere}{tempOrderBy}" 
					: $"Select {(MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber)} * from dbo.{dbTableName}{tempWhere}{tempOrderBy}";

				using (var cmd = trm.Database.GetSqlStringCommand(sqlCommandBuilder))
				{
					cmd.CommandTimeout = provider.DefaultCommandTimeout;
					if (parameterMapper != null)
					{
					    // Null parameter values become DBNull.Value, because ADO.NET does not send
					    // a CLR null as SQL NULL. parameterValues must not be null when a mapper
					    // is given.
					    parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
					}
					using (var  nullableDataReader = new NullableDataReader(trm.Database.ExecuteReader(cmd)))
					{
						while (nullableDataReader.Read())
						{
							var proposalCustomDefinitionValueItem = rowMapper.MapRow(nullableDataReader);

						    // doForAll runs before AcceptChanges, so any field it changes is taken
						    // as loaded state, not as a pending edit.
						    doForAll?.Invoke(proposalCustomDefinitionValueItem);

							proposalCustomDefinitionValueItem.AcceptChanges();
							proposalCustomDefinitionValueItemCollection.Add(proposalCustomDefinitionValueItem);
						}
					}
				}
			}

			return proposalCustomDefinitionValueItemCollection;
		}

		/// <summary>
		/// Saves the data of the Entity object.
		/// </summary>
		/// <param param name="proposalCustomDefinitionValueItem">the value entity</param>
		/// <returns></returns>
		/// <exception cref="System.Exception">thrown when an error occured on the save operation.</exception>
		public CoreErrorInfo Save(ProposalCustomDefinitionValueItem proposalCustomDefinitionValueItem)
		{
		    CoreErrorInfo errorInfo = null;
		    var collection = new List<ProposalCustomDefinitionValueItem>{proposalCustomDefinitionValueItem};
		    errorInfo = this.Save(collection);

			return errorInfo;
		}

		/// <summary>
		/// Saves the data of the Entity object.
		/// </summary>
		/// <param param name="proposalCustomDefinitionValues">the value entity collection</param>
		/// <returns></returns>
		/// <exception cref="Exception">thrown when an error occured on the save operation.</exception>
		public CoreErrorInfo Save(IList<ProposalCustomDefinitionValueItem> proposalCustomDefinitionValues)
		{
		    CoreErrorInfo errorInfo = null;
		    var provider = DataRepository.Provider;

        // All items are saved in a single transaction: one failure rolls back the whole list. The
        // error comes back as CoreErrorInfo and is not thrown. A null result means success.
        using (var trm = provider.CreateTransaction())
			{
				trm.BeginTransaction();
				try
				{
					// Items with IsFake set are never written.
					var filteredList = proposalCustomDefinitionValues.Where(x => !x.IsFake);
					this.Save(trm, filteredList.ToList());
					trm.Commit();
				}
				catch (Exception ex)
				{
					trm.Rollback();
				    errorInfo=new CoreErrorInfo(ex);
				}
			}
            return errorInfo;
		}

		internal void Save(TransactionManager trm, ProposalCustomDefinitionValueItem proposalCustomDefinitionValueItem)
		{
			var collection = new List<ProposalCustomDefinitionValueItem>{proposalCustomDefinitionValueItem};
			this.Save(trm,collection);
		}
		
		internal void Save(TransactionManager trm, IList<ProposalCustomDefinitionValueItem> proposalCustomDefinitionValues)
		{
			
			// DataHelper.Save receives no-op callbacks, so no extra work runs around each item's
			// persistence.
			DataHelper.Save(
				trm,
				proposalCustomDefinitionValues,
				(tm, p) => { },
				(tm, p) => {},
				(p) => { },
				this._CoreStartupInfo
			);
		}

		/// <summary>
		/// Counts the number of records using a filter.
		/// </summary>
		/// <param param name="fqb">The query.</param>
		/// <returns></returns>
		public int CountProposalCustomDefinitionValues(FilterQueryBuilder fqb)
		{
			return this.CountProposalCustomDefinitionValues(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
		}

		/// <summary>
		/// Counts the number of records using a filter.
		/// </summary>
		/// <param param name="where">Where condition.</param>
		/// <returns></returns>
		public int CountProposalCustomDefinitionValues(string where)
		{
			return this.CountProposalCustomDefinitionValues(where, null, null);
		}

		/// <summary>
		/// Counts the number of records using a where condition and parameterValues.
		/// The where statement follows the ADO.NET convention for specifing parameters -- ? 
		/// </summary>
		/// <param param name="where">where clause.</param>
		/// <param param name="parameterValues">parameter values.</param>
		/// <returns></returns>
		public int CountProposalCustomDefinitionValues(string where, IParameterMapper parameterMapper, object[] parameterValues)
		{
			var count    = -1;
			var provider = DataRepository.Provider;

			using (var trm = provider.CreateTransaction())
			{
			    var tempWhere = string.IsNullOrEmpty(where) ? string.Empty : $" Where {where}";
                // Wrapping the filtered select in a subquery lets any where clause valid for the
                // table be counted unchanged.
                var sqlCommandBuilder = $@"select count(0) from (Select * from dbo.{dbTableName} as _main{tempWhere}) as _sq_";

				using (var cmd = trm.Database.GetSqlStringCommand(sqlCommandBuilder))
				{
					cmd.CommandTimeout = provider.DefaultCommandTimeout;
					// Parameters are bound when parameterValues is non-null. A mapper must then be
					// given too, or AssignParameters is called on null.
					if (parameterValues!= null)
					{
						parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
					}	

					// The cast to int assumes COUNT returns an int. A count is always returned, so
					// -1 never reaches the caller.
					count = (int)trm.Database.ExecuteScalar(cmd);
				}
			}
			return count;
		}
		#endregion
		
		#region Aliases 

		internal static string dbProposalCustomDefinitionID = DataHelper.GetFieldName(typeof(ProposalCustomDefinitionValueItem),"ProposalCustomDefinitionID");

		/// <summary>
		/// Single() requires exactly one key property on the item type. Otherwise type
		/// initialization fails and the class cannot be used.
		/// </summary>
		private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof (ProposalCustomDefinitionValueItem), DataHelper.KeyPropertiesCache(typeof (ProposalCustomDefinitionValueItem)).Single().Name);

		private static string dbTableName = DataHelper.GetTableName(typeof (ProposalCustomDefinitionValueItem));

		#endregion
}
}

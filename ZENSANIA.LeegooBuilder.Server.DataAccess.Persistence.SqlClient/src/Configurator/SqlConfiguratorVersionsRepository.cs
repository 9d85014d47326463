/*
 * Reads, counts and saves configurator version rows in a SQL Server table through the Enterprise
 * Library data layer. Every read overload ends in the seven-argument SelectConfiguratorVersions,
 * which builds one SELECT with optional TOP, WHERE and ORDER BY, binds parameters through a mapper
 * and maps each row into a ConfiguratorVersionItem. Saves run DataHelper.Save inside a transaction
 * and report failure as a CoreErrorInfo instead of throwing. The table and column names come from
 * static fields read from ConfiguratorVersionItem metadata, and they are shared by every query
 * here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using System.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configurator
{
	public class SqlConfiguratorVersionsRepository : IConfiguratorVersionsRepository, IBaseRepository
	{    
        /// <summary>
        /// Set only by the second constructor, so with the parameterless one it stays null when
        /// passed to DataRepository.Repository and DataHelper.Save.
        /// </summary>
        private ICoreStartupInfo _CoreStartupInfo;
          
		public ConfiguratorVersions Load(Guid configuratorID)
		{
			// Returns every version of one configurator, sorted by the version column, with the ID
			// bound to @p1.
			return  SelectConfiguratorVersions(string.Format("{0}=@p1", dbFieldNameConfiguratorID), dbFieldNameVersion, new OneParameterMapper(), new object[] {configuratorID}, null);
		}

     	public ConfiguratorVersions Load(Guid configuratorID, string version)
		{
			// Filters on both the configurator and the VERSION column, with no sort order; the two
			// array values feed @p1 and @p2 through TwoParameterMapper.
			return  SelectConfiguratorVersions(string.Format("{0}=@p1 and VERSION = @p2", dbFieldNameConfiguratorID), null, new TwoParameterMapper(), new object[] {configuratorID,version}, null);
		}
     
        public ConfiguratorVersionItem LoadByPrimaryKeyWithConfigurator(Guid? configuratorVersionID)
        {
            // A null ID returns null without touching the database.
            if (configuratorVersionID == null)
                return null;

            var model = LoadByPrimaryKey(configuratorVersionID.Value);
            if (model != null)
            {
                if (model.ConfiguratorID.HasValue)
                {
                    // Loads the parent configurator through its own repository with the same
                    // startup info; when ConfiguratorID has no value, ConfiguratorItem is left
                    // unset.
                    model.ConfiguratorItem = DataRepository.Repository<IConfiguratorRepository>(_CoreStartupInfo).LoadByPrimaryKey(model.ConfiguratorID.Value);
                }
            }
            return model;
        }
        
           #region Constructors

        public SqlConfiguratorVersionsRepository()
        {
        }
        public SqlConfiguratorVersionsRepository(ICoreStartupInfo coreStartupInfo)
        {
            this._CoreStartupInfo = coreStartupInfo;
        }
        #endregion Constructors

        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ILeegooBuilderProvider CurrentProvider
		{
			get
			{
				// Returns the shared DataRepository.Provider, not anything held by this instance.
				return DataRepository.Provider;
			}
		}
        public ConfiguratorVersionItem LoadByPrimaryKey(Guid primaryKeyValue)
        {
            // The key column is qualified with the table name; SingleOrDefault gives null for no
            // match and throws if more than one row matches.
            return SelectConfiguratorVersions(
                 string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey)
                , null
                , new PrimaryKeyParameterMapper()
                , new object[] { primaryKeyValue }
                , null
                ).SingleOrDefault();
        }
    
        public ConfiguratorVersions SelectConfiguratorVersions(
            string where
            , string orderby
            , Action<ConfiguratorVersionItem> doForAll
            )
        {
            // Passes no mapper and no values, so the where text runs without bound parameters.
            return SelectConfiguratorVersions(where, orderby, null, null, doForAll);
        }
    

     
     
     	/// <summary>
     	/// With isQueryControlFields true, the row also carries the creator and modifier user names
     	/// from the joined query.
     	/// </summary>
     	public ConfiguratorVersionItem LoadByPrimaryKey(Guid primaryKeyValue, Boolean isQueryControlFields)
        {
            return SelectConfiguratorVersions(
                 string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey)
                , null
                , new PrimaryKeyParameterMapper()
                , new object[] { primaryKeyValue }
                , null,isQueryControlFields
                ).SingleOrDefault();
        }

        public ConfiguratorVersions SelectConfiguratorVersions(
            string where
            , string orderby
            , Action<ConfiguratorVersionItem> doForAll,Boolean isQueryControlFields)
        {
            return SelectConfiguratorVersions(where, orderby, null, null, doForAll,isQueryControlFields);
        }
    	  public ConfiguratorVersions SelectConfiguratorVersions(
            FilterQueryBuilder fqb
            ,
           Action<ConfiguratorVersionItem> doForAll
             ,Boolean isQueryControlFields
         )
        {
            // An unlimited builder maps to -1, which the core overload reads as "no TOP";
            // MaxRowNumber 50 instead yields "Select Top 50 ...".
            long localMaxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return SelectConfiguratorVersions(localMaxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll,isQueryControlFields);
       }



        public ConfiguratorVersions SelectConfiguratorVersions(
            string where
            , string orderby
            , IParameterMapper parameterMapper
            , object[] parameterValues
            , Action<ConfiguratorVersionItem> doForAll,
            Boolean isQueryControlFields
            )
        {
            return SelectConfiguratorVersions(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
        }

 		 public ConfiguratorVersions SelectConfiguratorVersions(
            FilterQueryBuilder fqb
            ,
           Action<ConfiguratorVersionItem> doForAll
         )
        {
            long localMaxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return SelectConfiguratorVersions(localMaxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll,false);
     
        }
        public ConfiguratorVersions SelectConfiguratorVersions(
            string where
            , string orderby
            , IParameterMapper parameterMapper
            , object[] parameterValues
            , Action<ConfiguratorVersionItem> doForAll
            )
        {
            return SelectConfiguratorVersions(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
        }

		public ConfiguratorVersions SelectConfiguratorVersions(
            long MaxRowNumber
            , string where
            , string orderby
            , IParameterMapper parameterMapper
            , object[] parameterValues
            , Action<ConfiguratorVersionItem> doForAll
            , bool isQueryControlFields
            )
        {
            // Picks the row map that matches the column set of the SELECT built below: the joined
            // form with user names, or the plain table columns.
            var map = isQueryControlFields ? ConfiguratorVersionItemHelper.GetFullMap1() : ConfiguratorVersionItemHelper.GetFullMap();
            var items = new ConfiguratorVersions();
          var dp = DataRepository.Provider;
          // The transaction manager gives access to Database here; BeginTransaction is not called
          // on this read path.
          using (var trm = dp.CreateTransaction())
          {
               // Both clauses are inserted as given, and a null or empty value drops its keyword
               // entirely.
               string whereSql = (string.IsNullOrEmpty(where)) ? string.Empty : string.Format(" Where {0}", where);
               string orderBySql = (string.IsNullOrEmpty(orderby)) ? string.Empty : string.Format(" Order By {0}", orderby);
               string selectSql;
               if (isQueryControlFields)
               {
                   // Joins the user table twice, on CHG_USER for the modifier and REC_USER for the
                   // creator; the left joins keep rows whose user ID has no match, with a null
                   // name. With MaxRowNumber -1 the TOP slot is empty.
                   selectSql = string.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}", (MaxRowNumber == -1) ? string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, whereSql, orderBySql);
               }
               else
               {
                   // With MaxRowNumber 10 and where "X=@p1", this gives "Select Top 10 * from
                   // dbo.<table> Where X=@p1".
                   selectSql = string.Format("Select {0} * from dbo.{1}{2}{3}", (MaxRowNumber == -1) ? string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, whereSql, orderBySql);
               }
			   using (var cmd = trm.Database.GetSqlStringCommand(selectSql))
               {
				    cmd.CommandTimeout = dp.DefaultCommandTimeout;
				       
                   if (parameterMapper != null)
                   {
                       // Null values become DBNull.Value so they are sent as SQL NULL;
                       // parameterValues must be non-null whenever a mapper is given, or Select
                       // throws.
                       parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
                   }
                   // The raw reader is wrapped in NullableDataReader before the map reads columns
                   // from it.
                   using (var dt = new ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.NullableDataReader(trm.Database.ExecuteReader(cmd)))
                   {
                       while (dt.Read())
                       {
                           var item = map.MapRow(dt);
						   // The callback sees each item before AcceptChanges is called on it and
						   // before it is added to the result.
						   if(doForAll != null)		doForAll(item);
                           item.AcceptChanges();
                           items.Add(item);
                       }
                       // Returning inside the using blocks disposes the reader, the command and
                       // the transaction manager in turn.
                       return items;
                   }
               }
            }
        }
      
        #region Save Action
        /// <summary>
        /// Wraps the single item in a list, so one item and many items share the same transaction
        /// path.
        /// </summary>
        public CoreErrorInfo Save(ConfiguratorVersionItem configuratorVersionItem)
        {
            var items = new List<ConfiguratorVersionItem>();
            items.Add(configuratorVersionItem);
            return Save(items);
        }

        public CoreErrorInfo Save(IList<ConfiguratorVersionItem> configuratorVersions)
        {
            CoreErrorInfo message = null;
            using (var trm = DataRepository.Provider.CreateTransaction())
            {
                // All items go into one transaction: any exception rolls back every one and comes
                // back as a CoreErrorInfo, while a null result means the commit succeeded.
                trm.BeginTransaction();
                try
                {
                    Save(trm, configuratorVersions);
                    trm.Commit();
                }
                catch (Exception ex)
                {
                    trm.Rollback();
                    message = new CoreErrorInfo(ex);

                }
            }
            return message;
        }
        #endregion Save Action
        
        #region only for internal transaction
        /// <summary>
        /// The internal overloads neither begin nor commit, so a caller can include these saves in
        /// a transaction it already controls.
        /// </summary>
        internal void Save(TransactionManager trm, ConfiguratorVersionItem configuratorVersionItem)
        {
            var items = new List<ConfiguratorVersionItem>();
            items.Add(configuratorVersionItem);
            Save(trm, items);
        }

        internal void Save(TransactionManager trm, IList<ConfiguratorVersionItem> configuratorVersions)
        {
            // The three delegates do nothing, so DataHelper.Save runs with no extra per-item work
            // for this type.
            DataHelper.Save(trm, configuratorVersions, delegate(TransactionManager tm, ConfiguratorVersionItem p) { },
            delegate(TransactionManager tm, ConfiguratorVersionItem p) { }, delegate(ConfiguratorVersionItem p) { },
            _CoreStartupInfo);
        }
        #endregion only for internal transaction
		
        #region CountConfiguratorVersions - counting total rows in configuratorVersions table when using FilterQueryBuilder
        public int CountConfiguratorVersions(FilterQueryBuilder fqb)
        {
            return CountConfiguratorVersions(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
        }

        public int CountConfiguratorVersions(string whereClause)
        {
            return CountConfiguratorVersions(whereClause, null, null);
        }

        public int CountConfiguratorVersions(string where, IParameterMapper parameterMapper, object[] parameterValues)
        {
            // Stays -1 only if the assignment below is never reached; any successful query
            // replaces it.
            int result = -1;
            var dp = DataRepository.Provider;
            using (var trm = dp.CreateTransaction())
            {
                string whereSql = (string.IsNullOrEmpty(where)) ? string.Empty : string.Format(" Where {0}", where);
                // Wraps the filtered table in a subquery aliased _main, so the where text may
                // refer to _main; where "_main.X=@p1" gives "select count(0) from (Select * from
                // dbo.<table> as _main Where _main.X=@p1) as _sq_".
                string selectSql = string.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, whereSql);
                using (var cmd = trm.Database.GetSqlStringCommand(selectSql))
                {
                    cmd.CommandTimeout = dp.DefaultCommandTimeout;
                    // Binding depends on the values, not on the mapper, so a call with a mapper
                    // but null values runs without parameters.
                    if (parameterValues != null)
                    {
                        parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
                    }

                    // COUNT returns an int in SQL Server, so the boxed scalar unboxes directly to
                    // int.
                    result = (int)trm.Database.ExecuteScalar(cmd);

                    return result;
                }
            }
        }

        #endregion CountConfiguratorVersions - counting total rows in configuratorVersions table when using FilterQueryBuilder
    

 #region private members for db
        private static string dbFieldNameConfiguratorID = DataHelper.GetFieldName(typeof(ConfiguratorVersionItem), "ConfiguratorID");
        private static string dbFieldNameVersion = DataHelper.GetFieldName(typeof(ConfiguratorVersionItem), "Version");

        /// <summary>
        /// Single requires exactly one key property on ConfiguratorVersionItem; any other count
        /// throws during static initialization, on the first use of this class.
        /// </summary>
        private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(ConfiguratorVersionItem), DataHelper.KeyPropertiesCache(typeof(ConfiguratorVersionItem)).Single().Name);
        /// <summary>
        /// Used unquoted after "dbo." in every query built here.
        /// </summary>
        private static string dbTableName = DataHelper.GetTableName(typeof(ConfiguratorVersionItem));

        #endregion private members for db

    }
}

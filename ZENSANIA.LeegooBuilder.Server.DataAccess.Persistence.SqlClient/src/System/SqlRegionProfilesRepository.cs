/*
 * Reads and writes RegionProfile rows of one table through the provider from
 * DataRepository.Provider. Every load overload ends in the seven-argument SelectRegionProfiles,
 * and every count overload ends in the three-argument CountRegionProfiles. Both build SQL text
 * from optional where, order-by and row-limit pieces, bind values through an IParameterMapper and
 * run the command through a TransactionManager's Database. Each save wraps its profiles in a
 * committed transaction and hands them to DataHelper.Save, returning a CoreErrorInfo instead of
 * throwing. A delete marks the profile and goes through that same save.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System
{
    public class SqlRegionProfilesRepository : IRegionProfilesRepository
    {
        // static fields to control some aspects of this class' behaviour		
        private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(RegionProfile), DataHelper.KeyPropertiesCache(typeof(RegionProfile)).Single().Name);
        /// <summary>
        /// Spliced as text into every statement below, always prefixed with the dbo schema.
        /// </summary>
        private static string dbTableName = DataHelper.GetTableName(typeof(RegionProfile));

        // this implementation of the IRepository interface uses the CoreStartupInfo to get information on caller's app startup and db connections, ...
		private ICoreStartupInfo _CoreStartupInfo;

        #region "public LoadPropertiesOptimized"
        public RegionProfiles LoadRegionProfiles()
        {
            // No filter, no row limit and no callback, sorted by PROFILNAME, using the plain
            // column map.
            return SelectRegionProfiles(null, "PROFILNAME", null);
        }
        #endregion

        #region "public LoadPropertiesByName Optimized"
        public RegionProfiles LoadByName(string Name)
        {
            // The name is bound to @p1 by OneParameterMapper, and the column is left unqualified
            // because the plain query reads a single table.
            return SelectRegionProfiles(String.Format("NAME=@p1"), null, new OneParameterMapper(), new object[] {Name}, null);
        }
        #endregion

        #region "LoadRecipientByPrimary..."
        public RegionProfile LoadRegionProfileByPrimaryKey(Guid profileID)
        {
            return LoadByPrimaryKey(profileID);
        }
        #endregion

        #region "DeleteFromDatabase"
        /// <summary>
        /// The profile is first marked for deletion, and the save then does the delete. A failed
        /// delete is reported through the CoreErrorInfo that Save returns, which this method turns
        /// into an exception.
        /// </summary>
        public void DeleteFromDatabase(RegionProfile profile)
        {
            // set object's change tracking property to ToBeDeleted
            profile.MarkAsDeleted();

            try
            {
                // save object to db
                CoreErrorInfo errorInfo = Save(profile);
                // Save returns null on success, so any non-null value means the transaction was
                // rolled back and the profile is still in the database.
                if (errorInfo != null)
                {
                    throw new InvalidOperationException("The region profile could not be deleted: " + errorInfo.Message);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion

        #region "constructors"

        //public property
        public ILeegooBuilderProvider CurrentProvider
        {
            get
            {
                // Always the static provider, whichever constructor built this repository.
                return DataRepository.Provider;
            }
        }

        //can be called without CoreStartupInfo
		public SqlRegionProfilesRepository()
		{
		}

		//called by implementations using CoreStartupInfo
		public SqlRegionProfilesRepository(ICoreStartupInfo coreStartupInfo)
        {
			_CoreStartupInfo = coreStartupInfo;
        }

        #endregion

        #region "load by primary key"
        /// <summary>
        /// SingleOrDefault yields null when no row has this key and throws if more than one does.
        /// </summary>
        public RegionProfile LoadByPrimaryKey(Guid primaryKeyValue)
        {
            //reuse the select method to query for a context
            return SelectRegionProfiles(String.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null).SingleOrDefault();
        }
        #endregion

        #region "select context"


        public RegionProfiles SelectRegionProfiles(string where, string orderby, Action<RegionProfile> doForAll)
        {
            return SelectRegionProfiles(where, orderby, null, null, doForAll);
        }



        /// <summary>
        /// Same as the key lookup above, but the column is qualified with the table name because
        /// the control-field query also joins two SYS_BENUTZER aliases.
        /// </summary>
        public RegionProfile LoadByPrimaryKey(Guid primaryKeyValue, Boolean isQueryControlFields)
        {
            //reuse the select method to query for a context
            return SelectRegionProfiles(String.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null, isQueryControlFields).SingleOrDefault();
        }

        public RegionProfiles SelectRegionProfiles(string where, string orderby, Action<RegionProfile> doForAll, Boolean isQueryControlFields)
        {
            //reuse the select method to query for a context
            return SelectRegionProfiles(where, orderby, null, null, doForAll, isQueryControlFields);
        }

        public RegionProfiles SelectRegionProfiles(FilterQueryBuilder fqb, Action<RegionProfile> doForAll, Boolean isQueryControlFields)
        {
            // The value -1 means no limit and leaves out the Top clause; for example, MaxRowNumber
            // 50 with no unlimited flag yields "Top 50".
            long l = fqb.MaxRowNumberUnlimited == true ? (long)-1 : (long)fqb.MaxRowNumber;
            return SelectRegionProfiles(l, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, (object[])fqb.ParamsValue, doForAll, isQueryControlFields);
        }

        public RegionProfiles SelectRegionProfiles(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<RegionProfile> doForAll, Boolean isQueryControlFields)
        {
            return SelectRegionProfiles(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
        }

        public RegionProfiles SelectRegionProfiles(FilterQueryBuilder fqb, Action<RegionProfile> doForAll)
        {
            long l = fqb.MaxRowNumberUnlimited == true ? (long)-1 : (long)fqb.MaxRowNumber;
            // This overload always uses the plain single-table query without the user-name
            // columns.
            return SelectRegionProfiles(l, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, (object[])fqb.ParamsValue, doForAll, false);
        }

        public RegionProfiles SelectRegionProfiles(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<RegionProfile> doForAll)
        {
            return SelectRegionProfiles(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
        }

        /// <summary>
        /// Builds one SELECT, maps every row through the chosen row mapper, optionally runs
        /// doForAll on each item and collects them in read order.
        /// </summary>
        public RegionProfiles SelectRegionProfiles(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<RegionProfile> doForAll, Boolean isQueryControlFields)
        {
            IRowMapper<RegionProfile> rowMapper;
            // GetFullMap1 goes with the joined query below, which adds the ModifierName and
            // CreatorName columns; the plain query uses GetFullMap.
            if (isQueryControlFields == true)
            {
                rowMapper = RegionProfileHelper.GetFullMap1();
            }
            else
            {
                rowMapper = RegionProfileHelper.GetFullMap();
            }

            RegionProfiles recipientProfiles = new RegionProfiles();
            LeegooBuilderProvider _db = DataRepository.Provider;
                
            // Only the manager's Database is used here; no transaction is begun for the read.
            using (TransactionManager tm = _db.CreateTransaction())
            {

                // Both fragments are inserted as raw SQL text, so callers must pass valid SQL;
                // only values go through the parameter mapper.
                string _where = String.IsNullOrEmpty(where) ? string.Empty : " Where " + where;
                string _orderby = String.IsNullOrEmpty(orderby) ? string.Empty : " Order By " + orderby;

                // Example: MaxRowNumber 10, where "NAME=@p1" and no order by give "Select Top 10 *
                // from dbo.<table> Where NAME=@p1"; the control-field form adds the creator and
                // modifier user names via left joins on REC_USER and CHG_USER.
                string sql = (isQueryControlFields) ?
                            string.Format("Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER\r\n" +
                            "    \t\t   \t\tLeft Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}",
                            ((MaxRowNumber == (long)-1) ? string.Empty : "Top " + MaxRowNumber),
                            dbTableName,
                            _where,
                            _orderby)
                        :
                            String.Format("Select {0} * from dbo.{1}{2}{3}",
                            ((MaxRowNumber == (long)-1) ? string.Empty : "Top " + MaxRowNumber),
                            dbTableName,
                            _where,
                            _orderby);                

                using (DbCommand cmd = tm.Database.GetSqlStringCommand(sql))
                {
                    cmd.CommandTimeout = _db.DefaultCommandTimeout;

                    // A mapper requires a non-null parameterValues array, since Select on a null
                    // array throws ArgumentNullException; null values are replaced by DBNull.Value
                    // so they bind as SQL NULL.
                    if (parameterMapper != null)
                    {
                        parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
                    }

                    using (NullableDataReader reader = new NullableDataReader(tm.Database.ExecuteReader(cmd)))
                    {
                        while (reader.Read())
                        {
                            RegionProfile item;

                            item = rowMapper.MapRow(reader);

                            // The callback sees each item after mapping but before AcceptChanges
                            // is called on it.
                            if (doForAll != null)
                            {
                                doForAll(item);
                            }

                            item.AcceptChanges();

                            recipientProfiles.Add(item);
                        }
                    }
                }
            }
            // Empty, never null, when no row matches.
            return recipientProfiles;
        }
        #endregion

        #region "Save methods"

        public CoreErrorInfo Save(RegionProfile regionProfile)
        {
            List<RegionProfile> regionProfiles = new List<RegionProfile>();
            regionProfiles.Add(regionProfile);
            return Save(regionProfiles);
        }

        /// <summary>
        /// Any exception from the save is caught, the transaction rolled back and the exception
        /// returned inside a CoreErrorInfo, so callers must check for a non-null result.
        /// </summary>
        public CoreErrorInfo Save(IList<RegionProfile> regionProfiles)
        {
            CoreErrorInfo errorInfo = null;

            using (TransactionManager trm = DataRepository.Provider.CreateTransaction())
            {
                trm.BeginTransaction();
                try
                {
                    Save(trm, regionProfiles);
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
        /// Lets a caller include this save in a transaction it already owns; neither internal
        /// overload commits or rolls back, and exceptions reach the caller.
        /// </summary>
        internal void Save(TransactionManager trm, RegionProfile regionProfile)
        {
            List<RegionProfile> regionProfiles = new List<RegionProfile>();
            regionProfiles.Add(regionProfile);
            Save(trm, regionProfiles);
        }

        internal void Save(TransactionManager trm, IList<RegionProfile> regionProfiles)
        {
            {
                // The three actions are empty, so DataHelper.Save runs with no extra per-item work
                // from this repository.
                DataHelper.Save(trm, regionProfiles, (tm, p) => { }, (tm, p) => { }, p => { }, _CoreStartupInfo);
            }
        }
        #endregion

        #region "Param/PrimaryKey mapper"
        /// <summary>
        /// Unlike the select overloads, MaxRowNumber is ignored here, so the count covers every
        /// matching row.
        /// </summary>
        public int CountRegionProfiles(FilterQueryBuilder fqb)
        {
            return CountRegionProfiles(fqb.WhereClause, fqb.ParamsMapper, (object[])fqb.ParamsValue);
        }

        public int CountRegionProfiles(string where)
        {
            return CountRegionProfiles(where, null, null);
        }

        public int CountRegionProfiles(string where, IParameterMapper parameterMapper, object[] parameterValues)
        {
            int _count = -1;
            LeegooBuilderProvider _db = DataRepository.Provider;

            using (TransactionManager tm = _db.CreateTransaction())
            {

                string _where = String.IsNullOrEmpty(where) ? string.Empty : " Where " + where;

                // Example: where "NAME=@p1" gives "select count(0) from (Select * from dbo.<table>
                // as _main Where NAME=@p1) as _sq_"; the _main alias lets where clauses name the
                // table's columns through it.
                string sql = string.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_"
                               , dbTableName
                               , _where);

                using (DbCommand cmd = tm.Database.GetSqlStringCommand(sql))
                {
                    cmd.CommandTimeout = _db.DefaultCommandTimeout;

                    // Parameters are bound whenever values are given, so a caller passing values
                    // must also pass a mapper; with null values no parameters are bound at all.
                    if (parameterValues != null)
                    {
                        parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
                    }

                    // count(0) comes back as a SQL int, so the unboxing cast to Int32 matches it
                    // and replaces the initial -1.
                    _count = (Int32)tm.Database.ExecuteScalar(cmd);
                }
            }
            return _count;
        }
        #endregion
    }
}

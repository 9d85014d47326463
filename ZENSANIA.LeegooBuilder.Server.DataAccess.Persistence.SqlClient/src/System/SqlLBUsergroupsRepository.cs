/*
 * Reads, counts, creates, saves and deletes user group rows through the current database of
 * DataRepository.Provider. Most reads end in the seven-argument SelectLBUsergroups. It builds a
 * SELECT text from an optional row limit, where clause and order clause, binds values through an
 * IParameterMapper, and maps each row to an LBUsergroup that is accepted before it is collected.
 * LoadByUserID runs its own subquery over the SYS_BENUTZERGRP link table instead. Saves run inside
 * a provider transaction and pass the startup info from the second constructor to DataHelper.Save,
 * and NewLBUserGroup needs that startup info too.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System
{
	using global::System;
	using global::System.Collections.Generic;
	using global::System.Data;
	using global::System.Data.Common;
	using global::System.Linq;

	using Microsoft.Practices.EnterpriseLibrary.Data;
	using Microsoft.Practices.EnterpriseLibrary.Data.Sql;

	using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;

	public class SqlLBUsergroupsRepository : ILBUsergroupsRepository
	{
		/// <summary>
		/// Computed once per type from the single key property of LBUsergroup; Single() throws
		/// during type initialization if LBUsergroup has zero or several key properties.
		/// </summary>
		private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof (LBUsergroup), DataHelper.KeyPropertiesCache(typeof (LBUsergroup)).Single().Name);
		/// <summary>
		/// Used by the generated SELECT and COUNT texts; the delete and LoadByUserID queries name
		/// SYS_USERGROUP literally.
		/// </summary>
		private static string dbTableName = DataHelper.GetTableName(typeof(LBUsergroup));
        /// <summary>
        /// Set only by the constructor taking ICoreStartupInfo; NewLBUserGroup dereferences it, so
        /// it needs a repository built with that constructor.
        /// </summary>
        private ICoreStartupInfo _CoreStartupInfo;

		#region Specialized
        /// <summary>
        /// Selects the groups whose ids appear in the link table for this user; a user with no
        /// links yields an empty collection, not null.
        /// </summary>
        public LBUsergroups LoadByUserID(Guid userID)
		{
			var db = (SqlDatabase)DataRepository.Provider.CurrentDatabase;
		    LBUsergroups lBUsergroups = new LBUsergroups();
		using (DbCommand dbCommand = db.GetSqlStringCommand(@"select * FROM SYS_USERGROUP WHERE SYS_USERGROUP_ID in (SELECT SYS_USERGROUP_ID 
                FROM SYS_BENUTZERGRP WHERE SYS_BENUTZER_ID = @SYS_BENUTZER_ID)"))
		{
			db.AddInParameter(dbCommand, "@SYS_BENUTZER_ID", DbType.Guid, userID);

			using (IDataReader reader = db.ExecuteReader(dbCommand)) {
			    using (var rdr = new Data.NullableReader.NullableDataReader(reader)) {
			        while (rdr.Read()) {
			       	var lBUsergroup = new LBUsergroup();
			            LBUsergroupHelper.FullMap(lBUsergroup, rdr);
			            // Accepts the freshly mapped state, as the generic select path does, so
			            // the loaded object starts with its current values accepted.
			            lBUsergroup.AcceptChanges();
				        lBUsergroups.Add(lBUsergroup);
				    }
			    }
            }
		}
		return lBUsergroups;
	}
		#endregion

		public LBUsergroups Load() {
			// Three nulls mean no filter, no ordering and no per-row action, so every row of the
			// table is returned.
			return this.SelectLBUsergroups(null, null, null);
        }

        public LBUsergroup NewLBUserGroup() {
            var ug = new LBUsergroup();
            // The key comes from ICoreUtilsRepository rather than Guid.NewGuid, and the control
            // fields are then filled from the startup info.
            ug.GroupID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid();
            _CoreStartupInfo.AssignRecControlFields(ug);
            return ug;
        }

        /// <summary>
        /// Deletes using a primary key
        /// </summary>
        /// <returns>A CoreErrorInfo, or null if there is no error.</returns>
        /// <remarks>
        /// <para>If there are no errors, returns null. If there are errors, an instance of CoreErrorInfo is returned.</para>
        /// <para>Use the Message and InnerMessage properties to check for errors.</para>
        /// </remarks>
        public CoreErrorInfo DeleteByPrimaryKey(Guid primaryKeyValue)
        {
            CoreErrorInfo errors = null;
            try {
                var database = (SqlDatabase)DataRepository.Provider.CurrentDatabase;

                // Complete is reached only when ExecuteNonQuery returns without throwing; a key
                // that matches no row deletes nothing and still yields null.
                using (var scope = Data.TransactionUtils.CreateTransactionScopeWrapper())
                {

                    using (DbCommand dbCommand = database.GetSqlStringCommand("DELETE FROM SYS_USERGROUP" + " WHERE SYS_USERGROUP_ID = @SYS_USERGROUP_ID"))
                    {
                        database.AddInParameter(dbCommand, "@SYS_USERGROUP_ID", DbType.Guid, primaryKeyValue);

                        database.ExecuteNonQuery(dbCommand);
                    }

                    scope.Complete();
                }

            }
            catch (Exception exception)
            {
                // Exceptions do not propagate; callers must inspect the returned CoreErrorInfo.
                errors = new CoreErrorInfo(exception);
            }

            return errors;
        }

        public SqlLBUsergroupsRepository()
        {
        }

        public SqlLBUsergroupsRepository(ICoreStartupInfo coreStartupInfo)
        {
            _CoreStartupInfo = coreStartupInfo;
        }

        public ILeegooBuilderProvider CurrentProvider
        {
            get
            {
                return DataRepository.Provider;
            }
        }

        public LBUsergroup LoadByPrimaryKey(Guid primaryKeyValue)
        {
            // Builds a filter such as "TABLE.KEYCOL=@p1" bound by PrimaryKeyParameterMapper;
            // SingleOrDefault gives null for no match and throws if more than one row matches.
            return SelectLBUsergroups(
                string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey),
                null,
                new PrimaryKeyParameterMapper(),
                new object[] { primaryKeyValue },
                null).SingleOrDefault();
        }

        public LBUsergroups SelectLBUsergroups(string @where, string orderby, Action<LBUsergroup> doForAll)
        {
            return SelectLBUsergroups(@where, orderby, null, null, doForAll);
        }

        public LBUsergroup LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
        {
            // Same key filter, but true for isQueryControlFields adds ModifierName and CreatorName
            // columns from SYS_BENUTZER.
            return SelectLBUsergroups(
                string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey),
                null,
                new PrimaryKeyParameterMapper(),
                new object[] { primaryKeyValue }, null, isQueryControlFields).SingleOrDefault();
        }

        public LBUsergroups SelectLBUsergroups(string @where, string orderby, Action<LBUsergroup> doForAll, bool isQueryControlFields)
        {
            return SelectLBUsergroups(@where, orderby, null, null, doForAll, isQueryControlFields);
        }

        public LBUsergroups SelectLBUsergroups(FilterQueryBuilder fqb, Action<LBUsergroup> doForAll, bool isQueryControlFields)
        {
            // An unlimited builder maps to -1, which the worker treats as no TOP; MaxRowNumber 50
            // instead yields "Select Top 50 * from dbo.TABLE...".
            var rowCountLimit = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return SelectLBUsergroups(rowCountLimit, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, (object[])fqb.ParamsValue, doForAll, isQueryControlFields);
        }

        public LBUsergroups SelectLBUsergroups(string @where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<LBUsergroup> doForAll, bool isQueryControlFields)
        {
            return SelectLBUsergroups(-1, @where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
        }

        public LBUsergroups SelectLBUsergroups(FilterQueryBuilder fqb, Action<LBUsergroup> doForAll)
        {
            var rowCountLimit = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return SelectLBUsergroups(rowCountLimit, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, (object[])fqb.ParamsValue, doForAll, false);
        }

        public LBUsergroups SelectLBUsergroups(string @where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<LBUsergroup> doForAll)
        {
            return SelectLBUsergroups(-1, @where, orderby, parameterMapper, parameterValues, doForAll, false);
        }

        public LBUsergroups SelectLBUsergroups(long MaxRowNumber, string @where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<LBUsergroup> doForAll, bool isQueryControlFields)
        {
            // The joined query returns extra name columns, so it needs the matching mapper from
            // GetFullMap1.
            var rowMapper = isQueryControlFields ? LBUsergroupHelper.GetFullMap1() : LBUsergroupHelper.GetFullMap();
            var collection = new LBUsergroups();
            var provider = DataRepository.Provider;
            using (TransactionManager tm = provider.CreateTransaction())
            {
                // Null or empty where and order texts drop the clause entirely; otherwise they are
                // inserted as given after a leading space.
                string whereClause = string.IsNullOrEmpty(@where) ? string.Empty : string.Format(" Where {0}", @where);
                string orderClause = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);

                // Example with limit -1, table T and where "x=@p1": "Select  T.*, b.USERNAME As
                // ModifierName, ... from dbo.T Left Outer Join SYS_BENUTZER b ... Where x=@p1".
                // Outer joins keep rows whose CHG_USER or REC_USER has no user row, giving null
                // names.
                string qry = isQueryControlFields ? @"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}"
                    : @"Select {0} * from dbo.{1}{2}{3}";

                string commandText = string.Format(qry, MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, whereClause, orderClause);
                using (var cmd = tm.Database.GetSqlStringCommand(commandText))
                {
                    cmd.CommandTimeout = provider.DefaultCommandTimeout;
                    // Null values become DBNull.Value so the parameters carry SQL NULL; a non-null
                    // mapper requires a non-null parameterValues array, or Select throws.
                    if (parameterMapper != null)
                        parameterMapper.AssignParameters(cmd, parameterValues.Select(x => (x ?? DBNull.Value)).ToArray());
                    using (var rdr = new Data.NullableReader.NullableDataReader(tm.Database.ExecuteReader(cmd)))
                    {
                        while (rdr.Read())
                        {
                            var lBUsergroup = rowMapper.MapRow(rdr);
                            if (doForAll != null) {
                                // doForAll runs before AcceptChanges, so any edits it makes are
                                // accepted along with the loaded values.
                                doForAll(lBUsergroup);
                            }
                            lBUsergroup.AcceptChanges();
                            collection.Add(lBUsergroup);
                        }
                    }
                }
            }
            return collection;
        }

        public CoreErrorInfo Save(LBUsergroup lBUsergroup)
        {
            var lBUsergroups = new List<LBUsergroup>();
            lBUsergroups.Add(lBUsergroup);
            // A single group is saved through the list overload, so it gets the same transaction
            // and error handling.
            return Save(lBUsergroups);
        }

        public CoreErrorInfo Save(IList<LBUsergroup> lBUsergroups)
        {
            CoreErrorInfo errors = null;
            using (var trm = DataRepository.Provider.CreateTransaction())
            {
                // The transaction is explicit: any exception from the inner save rolls everything
                // back and is returned as CoreErrorInfo, while success returns null.
                trm.BeginTransaction();

                try
                {
                    Save(trm, lBUsergroups);
                    trm.Commit();
                }
                catch (Exception x)
                {
                    trm.Rollback();
                    errors = new CoreErrorInfo(x);
                }
            }
            return errors;
        }

        /// <summary>
        /// These internal overloads use the caller's TransactionManager and never commit or roll
        /// back, so the caller owns the outcome.
        /// </summary>
        internal void Save(TransactionManager trm, LBUsergroup lBUsergroup)
        {
            var lBUsergroups = new List<LBUsergroup>();
            lBUsergroups.Add(lBUsergroup);
            Save(trm, lBUsergroups);
        }

        internal void Save(TransactionManager trm, IList<LBUsergroup> lBUsergroups)
        {
            // Passes three empty actions to DataHelper.Save, so nothing extra runs at those
            // callbacks for this entity.
            DataHelper.Save(trm, lBUsergroups, (tm, p) => { }, (tm, p) => { }, p => { }, _CoreStartupInfo);
        }

        public Int32 CountLBUsergroups(FilterQueryBuilder fqb)
        {
            // Unlike the select overloads, the row limit and ordering of the builder are ignored,
            // because neither affects a count.
            return CountLBUsergroups(fqb.WhereClause, fqb.ParamsMapper, (object[])fqb.ParamsValue);
        }

        public Int32 CountLBUsergroups(string where)
        {
            // No mapper or values are passed, so the where text must not contain parameter
            // placeholders.
            return CountLBUsergroups(where, null, null);
        }

        public Int32 CountLBUsergroups(string where, IParameterMapper parameterMapper, object[] parameterValues)
        {
            var result = -1;
            var provider = DataRepository.Provider;
            using (TransactionManager tm = provider.CreateTransaction())
            {
                string whereClause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
                // Wraps the filtered select in a subquery, for example "select count(0) from
                // (Select * from dbo.T as _main Where x=@p1) as _sq_", so the where text may refer
                // to the alias _main.
                string commandText = string.Format(@"select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, whereClause);
                using (var cmd = tm.Database.GetSqlStringCommand(commandText))
                {
                    cmd.CommandTimeout = provider.DefaultCommandTimeout;
                    // The check is on parameterValues, so supplying values also requires a mapper,
                    // while a mapper without values is skipped.
                    if (parameterValues != null)
                        parameterMapper.AssignParameters(cmd, parameterValues.Select(x => (x ?? DBNull.Value)).ToArray());
                    // COUNT returns an int in SQL Server, so the cast matches; the initial -1 is
                    // always replaced when the query succeeds.
                    result = (int)tm.Database.ExecuteScalar(cmd);
                }
            }
            return result;
        }

    }
}

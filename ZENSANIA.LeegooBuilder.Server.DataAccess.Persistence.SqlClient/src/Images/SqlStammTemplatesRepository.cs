/*
 * Loads StammTemplate records from SQL Server and saves them back. Most loaders end up in the
 * seven-argument SelectStammTemplates. That method builds a Select from an optional Top limit, raw
 * where and order-by text and bound parameters, then maps each row, runs an optional callback and
 * marks the entity accepted. The header and hash-code queries instead read a fixed column list
 * from STAMM_TEMPLATES with the narrower GetFullMap2 mapper. Counting wraps a filtered select in a
 * count subquery. Saving opens a transaction and hands the list to DataHelper.Save; on an
 * exception it rolls back and returns a CoreErrorInfo.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Images;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Images {
	public class SqlStammTemplatesRepository : IStammTemplatesRepository, IBaseRepository {

		#region Class variables / properties

		/// <summary>
		/// Startup info passed on to DataHelper.Save; it stays null when the parameterless
		/// constructor is used.
		/// </summary>
		private	ICoreStartupInfo _CoreStartupInfo;

		#endregion

		/// <summary>
		/// No filter, order or callback is given, so every row of the table is read with the
		/// default mapper and no Top limit.
		/// </summary>
		public StammTemplates LoadStammTemplates() {
		    return SelectStammTemplates(null, null, null);
		}

		/// <summary>
		/// SingleOrDefault yields null when no row has this file name and throws when more than one
		/// does.
		/// </summary>
		public StammTemplate LoadByFileName(string FileName) {
		    return SelectStammTemplates(
		        "FILENAME=@p1", null,
		        new OneParameterMapper(),
		        new object[] {FileName}, null).
		        SingleOrDefault();
		}

        public StammTemplates LoadStammTemplatesHeader()
        {
            // Maps only the six listed columns with GetFullMap2 rather than the full map used by
            // SelectStammTemplates.
            var mapper = StammTemplateHelper.GetFullMap2();
            var trm = DataRepository.Provider.CreateTransaction();
            var sql =
                "select " +
                "STAMM_TEMPLATES_ID, FILETYPE, FILENAME, DESCRIPTION, HASHCODE, STAMM_CATEGORIES_ID" +
                    " from STAMM_TEMPLATES";
            var accessor =
                trm.Database.CreateSqlStringAccessor(sql, mapper);

            var records = new StammTemplates();
            foreach (var r in accessor.Execute())
            {
                // Each mapped row is marked accepted before it is added, as in the other loaders.
                r.AcceptChanges();
                records.Add(r);
            }
            trm.Dispose();
            return records;

        }

        public StammTemplates GetTemplatesWithHashCode(string HashCode)
        {
            // result stays null when no row matches, so callers get null rather than an empty
            // collection; with a match, only the first row read is added.
            StammTemplates result = null;
            using (var trm =
                DataRepository.Provider.CreateTransaction())
            {
                var mapper = StammTemplateHelper.GetFullMap2();
                var sql =
                    "select " +
                    "STAMM_TEMPLATES_ID, FILETYPE, FILENAME, DESCRIPTION, HASHCODE, STAMM_CATEGORIES_ID" +
                        " from STAMM_TEMPLATES" +
                        " where HASHCODE = @p1";
                using (var command = trm.Database.GetSqlStringCommand(sql))
                {
                    // The hash value is bound as @p1; a null hash is sent as DBNull.Value.
                    new OneParameterMapper().AssignParameters(command,
                        new object[] { HashCode }
                            .Select(x => x ?? DBNull.Value)
                            .ToArray());
                    using (var reader = new NullableDataReader(trm.Database.ExecuteReader(command)))
                        if (reader.Read())
                        {
                            var entity = new StammTemplate();
                                entity = mapper.MapRow(reader);
                            entity.AcceptChanges();
                            if (result == null)
                                result = new StammTemplates();
                            result.Add(entity);
                        }
                }
            }
            return result;

        }

		public SqlStammTemplatesRepository() { }

		public SqlStammTemplatesRepository(ICoreStartupInfo coreStartupInfo) {
			_CoreStartupInfo = coreStartupInfo;
		}

		public ILeegooBuilderProvider CurrentProvider {
			get { return DataRepository.Provider; }
		}


		public StammTemplate LoadByPrimaryKey(Guid primaryKeyValue) {
			return
				SelectStammTemplates(dbTableName + "." + dbFieldNamePrimaryKey + "=@p1", null, 
					new PrimaryKeyParameterMapper(),
					new object[] {primaryKeyValue},
					null).SingleOrDefault();
		}

		public StammTemplates SelectStammTemplates(string where, string orderby, Action<StammTemplate> doForAll) {
			return SelectStammTemplates(where, orderby, null, null, doForAll);
		}

		public StammTemplate LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields) {
			return
				SelectStammTemplates(dbTableName + "." + dbFieldNamePrimaryKey + "=@p1",
					null, 
					new PrimaryKeyParameterMapper(),
					new object[] {primaryKeyValue},
					null, isQueryControlFields).SingleOrDefault();
		}

		public StammTemplates SelectStammTemplates(string where, string orderby, Action<StammTemplate> doForAll, bool isQueryControlFields) {
			return SelectStammTemplates(where, orderby, null, null, doForAll, isQueryControlFields);
		}

		public StammTemplates SelectStammTemplates(FilterQueryBuilder fqb, Action<StammTemplate> doForAll, bool isQueryControlFields) {
			// An unlimited filter maps to -1, which the main overload reads as no Top clause;
			// otherwise a MaxRowNumber of 100 becomes Top 100.
			var take =
				fqb.MaxRowNumberUnlimited ?
					-1 :
					fqb.MaxRowNumber;
			return SelectStammTemplates(take, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue,
				doForAll, isQueryControlFields);
		}

		public StammTemplates SelectStammTemplates(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<StammTemplate> doForAll, bool isQueryControlFields) {
			return SelectStammTemplates(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
		}

		public StammTemplates SelectStammTemplates(FilterQueryBuilder fqb, Action<StammTemplate> doForAll) {
			var take =
				fqb.MaxRowNumberUnlimited ?
					-1 :
					fqb.MaxRowNumber;
			return SelectStammTemplates(take, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue,
				doForAll, false);
		}

		public StammTemplates SelectStammTemplates(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<StammTemplate> doForAll) {
			return SelectStammTemplates(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
		}



		/// <summary>
		/// All other SelectStammTemplates overloads end here. With isQueryControlFields the query
		/// left-joins SYS_BENUTZER twice, on CHG_USER and REC_USER, to add ModifierName and
		/// CreatorName, and GetFullMap1 is used; otherwise it selects all columns and uses
		/// GetFullMap.
		/// </summary>
		public StammTemplates SelectStammTemplates(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<StammTemplate> doForAll, bool isQueryControlFields) {
			var mapper =
				isQueryControlFields ?
					StammTemplateHelper.GetFullMap1() :
					StammTemplateHelper.GetFullMap();
			var result = new StammTemplates();
			var dataRepository = DataRepository.Provider;
				using (var trm = dataRepository.CreateTransaction()) {
					// where and orderby are appended as raw SQL text after their keywords; null or
					// empty text omits the clause.
					var whereClause =
						string.IsNullOrEmpty(where) ?
							string.Empty :
							" Where " + where;
					var orderByClause =
						string.IsNullOrEmpty(orderby) ?
							string.Empty :
							" Order By " + orderby;
					// For example, MaxRowNumber 20 with where FILENAME=@p1 gives Select Top 20 *
					// from dbo.TABLE Where FILENAME=@p1, while -1 leaves Top out.
					var sql =
						isQueryControlFields ?
							"Select " + (MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString()) + " " + dbTableName + ".*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo." + dbTableName +
							" Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID=" + dbTableName + ".CHG_USER\r\n    \t\t   " +
							"\t\tLeft Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID=" + dbTableName + ".REC_USER " + whereClause + orderByClause :
							"Select " + (MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString()) + " " + "* from dbo." + dbTableName + whereClause + orderByClause;
					using (var command = trm.Database.GetSqlStringCommand(sql)) {
						command.CommandTimeout = dataRepository.DefaultCommandTimeout;
						// Parameters are bound only when a mapper is given; null values become
						// DBNull.Value so the provider sends SQL NULL.
						if (parameterMapper != null)
							parameterMapper.AssignParameters(command,
								parameterValues
									.Select(x => x ?? DBNull.Value)
									.ToArray());
						using (var reader = new NullableDataReader(trm.Database.ExecuteReader(command))) {
							while (reader.Read()) {
								var entity = mapper.MapRow(reader);
								// doForAll runs before AcceptChanges, so whatever it changes on
								// the entity is part of the accepted state.
								if (doForAll != null)
									doForAll(entity);
								entity.AcceptChanges();
								result.Add(entity);
							}
						}
					}
				}
			return result;
		}

        /// <summary>
        /// The table name and primary key column are read once from the StammTemplate type
        /// metadata; Single requires exactly one key property.
        /// </summary>
        private static string dbTableName = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataHelper.GetTableName(typeof(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Images.StammTemplate));
		private static string dbFieldNamePrimaryKey = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataHelper.GetFieldName(typeof(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Images.StammTemplate), ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataHelper.KeyPropertiesCache(typeof(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Images.StammTemplate)).Single().Name);

		public CoreErrorInfo Save(StammTemplate stammTemplate)
		{
			// The single template is wrapped in a list so both paths share one transaction
			// routine.
			var e = new List<StammTemplate>();
			e.Add(stammTemplate);
			return Save(e);
		}

		public CoreErrorInfo Save(IList<StammTemplate> stammTemplates)
		{
			// Returns null on success; on any exception the transaction is rolled back and the
			// error is returned instead of thrown.
			CoreErrorInfo coreError = null;
			using (var tm = DataRepository.Provider.CreateTransaction()) {
				tm.BeginTransaction();
				try {
					Save(tm, stammTemplates);
					tm.Commit();
				}
				catch (Exception ex) {
					tm.Rollback();
					coreError = new CoreErrorInfo(ex);
				}
			}
			return coreError;
		}

		internal void Save(TransactionManager trm, StammTemplate stammTemplate)
		{
			var e = new List<StammTemplate>();
			e.Add(stammTemplate);
			Save(trm, e);
		}

		internal void Save(TransactionManager trm, IList<StammTemplate> stammTemplates)
		{
			// DataHelper.Save does the persistence work; the three callbacks passed are empty, so
			// this repository adds no steps of its own.
			DataHelper.Save(trm, stammTemplates, (tm, p) => { }, (tm, p) => { }, p=>{}, _CoreStartupInfo);
		}

        public int CountStammTemplates(FilterQueryBuilder fqb) {
		    // Only the filter's where clause and parameters are used; its order and row limit have
		    // no effect on a count.
		    var paramMapper =
			    fqb.ParamsMapper;
		    var paramValues =
			    fqb.ParamsValue;
		    return
			    CountStammTemplates(fqb.WhereClause, paramMapper, paramValues);
		}

        public int CountStammTemplates(string where) {
		    return CountStammTemplates(where, null, null);
		}

        public int CountStammTemplates(string where, IParameterMapper parameterMapper, object[] parameterValues) {
		    // Counts with count(0) over a subquery whose inner select aliases the table as _main,
		    // so the where text applies under that alias.
		    var result = -1;
            var dataRepository = DataRepository.Provider;
		    using (var trm = dataRepository.CreateTransaction()) {
		        var whereClause =
		            string.IsNullOrEmpty(where) ?
		                string.Empty :
		                " Where " + where;
		        var sql =
		            "select count(0) from (" +
		            "Select * from dbo." + dbTableName + " as _main" + whereClause +
		            ") as _sq_";
		        using (var command = trm.Database.GetSqlStringCommand(sql)) {
		            command.CommandTimeout = dataRepository.DefaultCommandTimeout;
		            // Parameters are bound through parameterMapper whenever parameterValues is
		            // non-null, with nulls sent as DBNull.Value.
		            if (parameterValues != null)
		                parameterMapper.AssignParameters(command,
		                    parameterValues
		                        .Select(x => x ?? DBNull.Value)
		                        .ToArray());
		            // The count comes back from ExecuteScalar and is unboxed directly to int.
		            result = (int) trm.Database.ExecuteScalar(command);
		        }
            }
			return result;
        }
    }
}

/*
 * Reads, counts, saves and deletes configurator data card rows in SQL Server through the
 * Enterprise Library data layer. Most reads go through one core select overload. It builds a
 * SELECT with optional TOP, WHERE and ORDER BY text, binds parameters through a mapper, maps each
 * row, runs an optional per-row callback and then accepts the element's changes. Load first groups
 * language-specific dictionary entries by data card and then uses that callback to fill each
 * card's Description. Table and column names come from static fields resolved from the
 * ConfiguratorDataCard type, and the startup info given to the constructor supplies the fallback
 * language and is passed to the save helper.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;

using ZENSANIA.DataTransfer;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configurator.Dictionary;

using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configurator {
	public class SqlConfiguratorDataCardsRepository: IConfiguratorDataCardsRepository {
		/// <summary>
		/// Set only by the constructor that takes startup info; Load reads its login language and
		/// the transactional Save passes it to DataHelper.Save.
		/// </summary>
		private ICoreStartupInfo _CoreStartupInfo;

		/// <summary>
		/// Returns the cards of one configurator, each with Description taken from its dictionary
		/// entries in the given language; a null or empty language falls back to the login
		/// language.
		/// </summary>
		public ConfiguratorDataCards Load(Guid configuratorID, string language) {
			var db = (SqlDatabase)DataRepository.Provider.CurrentDatabase;

			if (string.IsNullOrEmpty(language)) {
				language = _CoreStartupInfo.LoginLanguage;
			}

			// Keyed by the raw data card ID read from each dictionary row, with each value holding
			// that card's entries in read order; a card with no entry in this language gets no
			// key, so its Description ends up null.
			var dataCardsDictionaryHashtable = new global::System.Collections.Hashtable();
			using (var cmd = db.GetSqlStringCommand(@"Select * from dbo.FO_CONFIGURATOR_DATACARDDICTIONARY
                                    Where FO_CONFIGURATOR_DATACARD_ID in (SELECT FO_CONFIGURATOR_DATACARD_ID FROM dbo.FO_CONFIGURATOR_DATACARD
                                    Where FO_CONFIGURATORKP_ID=@FO_CONFIGURATORKP_ID) AND SPRACHE=@SPRACHE")) {
				db.AddInParameter(cmd, "@FO_CONFIGURATORKP_ID", DbType.Guid, configuratorID);
				db.AddInParameter(cmd, "@SPRACHE", DbType.String, language);

				using (var idr = db.ExecuteReader(cmd))
				using (var idrNull = new NullableDataReader(idr)) {
					while (idrNull.Read()) {
						// A missing key returns null, which fails the type test, so the first row
						// seen for a card creates its list and registers it.
						if (!(dataCardsDictionaryHashtable[idrNull["FO_CONFIGURATOR_DATACARD_ID"]] is List<ConfiguratorDataCardDictionaryEntry> dataCardsDictionaryList)) {
							dataCardsDictionaryList = new List<ConfiguratorDataCardDictionaryEntry>();

							dataCardsDictionaryHashtable.Add(idrNull["FO_CONFIGURATOR_DATACARD_ID"], dataCardsDictionaryList);
						}
						var _element = new ConfiguratorDataCardDictionaryEntry();
						_element.FullMap(idrNull);

						// Changes are accepted after FullMap and before the entry is stored, the
						// same order the core select uses for cards.
						_element.AcceptChanges();

						dataCardsDictionaryList.Add(_element);
					}
				}
			}

			// The column name is unqualified and the single @p1 is bound to configuratorID by
			// OneParameterMapper; if the sequence column name is null, the ORDER BY is left out.
			var where = dbFieldNameConfiguratorID + "=@p1";
			var orderBy = dbFieldNameSequentialNumber ?? "";

			return this.SelectConfiguratorDataCards(@where, orderBy, new OneParameterMapper(), new object[] { configuratorID }, x => {
				var _configuratorDataCard = x;
				// When a card has several entries in the same language, the first one read wins;
				// the dictionary query has no ORDER BY, so the database decides which that is.
				_configuratorDataCard.Description = (dataCardsDictionaryHashtable[x.ConfiguratorDataCardID] as List<ConfiguratorDataCardDictionaryEntry>)?.FirstOrDefault()?.Description;
			});
		}

		/// <summary>
		/// Deletes every data card row linked to the attribute in its own transaction and returns
		/// null on success. The inner catch rolls back and rethrows, so the outer catch turns any
		/// failure into the returned error info.
		/// </summary>
		public CoreErrorInfo DeleteByAttributeID(Guid configuratorAttributeID) {
			CoreErrorInfo _result = null;

			try {
				using var tm = DataRepository.Provider.CreateTransaction();
				tm.BeginTransaction();

				using (var cmd = tm.Database.GetSqlStringCommand(@"Delete From FO_CONFIGURATOR_DATACARD Where FO_MERKMALDEF_ID=@MERKMALDEF_ID")) {
					tm.Database.AddInParameter(cmd, "@MERKMALDEF_ID", DbType.Guid, configuratorAttributeID);

					try {
						Utility.ExecuteNonQuery(tm, cmd);
						tm.Commit();
					} catch (Exception) {
						tm.Rollback();
						throw;
					}
				}
			} catch (Exception _ex) {
				_result = new CoreErrorInfo(_ex);
			}

			return _result;
		}

		public SqlConfiguratorDataCardsRepository() { }

		public SqlConfiguratorDataCardsRepository(ICoreStartupInfo coreStartupInfo) {
			_CoreStartupInfo = coreStartupInfo;
		}

		public ILeegooBuilderProvider CurrentProvider => DataRepository.Provider;

		/// <summary>
		/// The key column is qualified with the table name. SingleOrDefault returns null for no row
		/// and throws if more than one row matches.
		/// </summary>
		public ConfiguratorDataCard LoadByPrimaryKey(Guid primaryKeyValue) {
			return SelectConfiguratorDataCards(dbTableName + "." + dbFieldNamePrimaryKey + "=@p1", null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null).SingleOrDefault();
		}

		public ConfiguratorDataCards SelectConfiguratorDataCards(string where, string orderby, Action<ConfiguratorDataCard> doForAll) {
			return this.SelectConfiguratorDataCards(where, orderby, null, null, doForAll);
		}

		public ConfiguratorDataCard LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields) {
			return SelectConfiguratorDataCards(dbTableName + "." + dbFieldNamePrimaryKey + "=@p1", null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null, isQueryControlFields).SingleOrDefault();
		}

		public ConfiguratorDataCards SelectConfiguratorDataCards(string where, string orderby, Action<ConfiguratorDataCard> doForAll, bool isQueryControlFields) {
			return this.SelectConfiguratorDataCards(where, orderby, null, null, doForAll, isQueryControlFields);
		}

		/// <summary>
		/// An unlimited filter becomes -1, which the core select reads as no TOP clause.
		/// </summary>
		public ConfiguratorDataCards SelectConfiguratorDataCards(FilterQueryBuilder fqb, Action<ConfiguratorDataCard> doForAll, bool isQueryControlFields) {
			long _rows = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
			return SelectConfiguratorDataCards(_rows, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
		}

		public ConfiguratorDataCards SelectConfiguratorDataCards(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ConfiguratorDataCard> doForAll, bool isQueryControlFields) {
			return this.SelectConfiguratorDataCards(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
		}

		public ConfiguratorDataCards SelectConfiguratorDataCards(FilterQueryBuilder fqb, Action<ConfiguratorDataCard> doForAll) {
			long _rows = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
			return this.SelectConfiguratorDataCards(_rows, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
		}

		public ConfiguratorDataCards SelectConfiguratorDataCards(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ConfiguratorDataCard> doForAll) {
			return this.SelectConfiguratorDataCards(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
		}

		public ConfiguratorDataCards SelectConfiguratorDataCards(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ConfiguratorDataCard> doForAll, bool isQueryControlFields) {
			var _mapper = isQueryControlFields ? ConfiguratorDataCardHelper.GetFullMap1() : ConfiguratorDataCardHelper.GetFullMap();

			var _configuratorDataCardCollection = new ConfiguratorDataCards();
			var _ldb = DataRepository.Provider;

			using (var tm = _ldb.CreateTransaction()) {
				// Where and order-by text are inserted verbatim into the SQL, so values belong in
				// parameters and not in these strings.
				var _where_clause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
				var _order_by_clause = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);

				var _sql = isQueryControlFields ?
					String.Format(
						@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}",
						MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, _where_clause, _order_by_clause)
					: String.Format(@"Select {0} * from dbo.{1}{2}{3}",
						MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, _where_clause, _order_by_clause);

				using var sqlCommand = tm.Database.GetSqlStringCommand(_sql);
				sqlCommand.CommandTimeout = _ldb.DefaultCommandTimeout;

				// parameterValues must not be null whenever a mapper is given, because Select is
				// called on it.
				if (parameterMapper != null) {
					// Null values become DBNull.Value, since an ADO.NET parameter whose Value is
					// null is treated as not supplied.
					parameterMapper.AssignParameters(sqlCommand, parameterValues.Select(x => (x != null) ? x : global::System.DBNull.Value).ToArray());
				}

				using var idrNull = new NullableDataReader(tm.Database.ExecuteReader(sqlCommand));
				while (idrNull.Read()) {
					var _element = _mapper.MapRow(idrNull);

					// The callback runs before changes are accepted, so values it sets, such as
					// Description in Load, become part of the accepted loaded state.
					doForAll?.Invoke(_element);

					_element.AcceptChanges();

					_configuratorDataCardCollection.Add(_element);
				}
			}

			return _configuratorDataCardCollection;
		}

		public CoreErrorInfo Save(ConfiguratorDataCard configuratorDataCard) {
			var _configuratorDataCards = new List<ConfiguratorDataCard> {
			configuratorDataCard
		};

			return this.Save(_configuratorDataCards);
		}

		/// <summary>
		/// Saves the whole list in one transaction that is either committed or rolled back.
		/// Exceptions do not propagate; null means success, otherwise the error info wraps the
		/// exception.
		/// </summary>
		public CoreErrorInfo Save(IList<ConfiguratorDataCard> configuratorDataCards) {
			CoreErrorInfo _result = null;

			using (var _tm = DataRepository.Provider.CreateTransaction()) {
				_tm.BeginTransaction();

				try {
					Save(_tm, configuratorDataCards);
					_tm.Commit();
				} catch (Exception _ex) {
					_tm.Rollback();
					_result = new CoreErrorInfo(_ex);
				}
			}

			return _result;
		}

		/// <summary>
		/// Wraps the single card in a list and saves it on the caller's transaction.
		/// </summary>
		internal void Save(TransactionManager trm, ConfiguratorDataCard configuratorDataCard) {
			var _configuratorDataCards = new List<ConfiguratorDataCard>();
			_configuratorDataCards.Add(configuratorDataCard);

			this.Save(trm, _configuratorDataCards);
		}

		/// <summary>
		/// Runs on the caller's transaction without committing or rolling back, so the caller
		/// decides the outcome.
		/// </summary>
		internal void Save(TransactionManager trm, IList<ConfiguratorDataCard> configuratorDataCards) {
			Action<TransactionManager, ConfiguratorDataCard> insert = (tm, p) => {
			};
			Action<TransactionManager, ConfiguratorDataCard> update = (tm, p) => {
			};

			Action<ConfiguratorDataCard> postSaveAction = (p) => {
			};
			DataHelper.Save(trm, configuratorDataCards, insert, update, postSaveAction, _CoreStartupInfo);
		}

		public int CountConfiguratorDataCards(FilterQueryBuilder fqb) {
			return this.CountConfiguratorDataCards(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
		}

		public int CountConfiguratorDataCards(string where) {
			return this.CountConfiguratorDataCards(where, null, null);
		}

		/// <summary>
		/// Counts rows by wrapping the filtered select in a subquery. A mapper must be given
		/// whenever parameterValues is non-null, and null values become DBNull as in the core
		/// select.
		/// </summary>
		public int CountConfiguratorDataCards(string where, IParameterMapper parameterMapper, object[] parameterValues) {
			var count = -1;
			var _ldb = DataRepository.Provider;

			using (var tm = _ldb.CreateTransaction()) {
				var _where_clause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);

				var sql = string.Format(@"select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, _where_clause);

				using (var sqlCommand = tm.Database.GetSqlStringCommand(sql)) {
					sqlCommand.CommandTimeout = _ldb.DefaultCommandTimeout;

					if (parameterValues != null) {
						parameterMapper.AssignParameters(sqlCommand, parameterValues.Select(x => (x != null) ? x : global::System.DBNull.Value).ToArray());
					}

					// The cast expects the int that SQL Server returns for count(0).
					count = (int)tm.Database.ExecuteScalar(sqlCommand);
				}
			}

			return count;
		}

		/// <summary>
		/// These static fields are resolved once, when the type initializes, from the mapping on
		/// ConfiguratorDataCard. The primary-key lookup uses Single, so the type must declare
		/// exactly one key property or type initialization throws.
		/// </summary>
		private static string dbFieldNameConfiguratorID = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataHelper.GetFieldName(typeof(ConfiguratorDataCard), "ConfiguratorID");
		private static string dbFieldNameSequentialNumber = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataHelper.GetFieldName(typeof(ConfiguratorDataCard), "SequentialNumber");
		private static string dbFieldNamePrimaryKey = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataHelper.GetFieldName(typeof(ConfiguratorDataCard), DataHelper.KeyPropertiesCache(typeof(ConfiguratorDataCard)).Single().Name);

		private static string dbTableName = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataHelper.GetTableName(typeof(ConfiguratorDataCard));
	}
}

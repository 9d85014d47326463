/*
 * Loads the attribute definition values of one element from SQL Server and also selects, counts
 * and saves them by free-form filters. The element loader runs four queries in a fixed order:
 * definition dictionary texts, value dictionary texts, definitions, then the value rows
 * themselves. The first three fill hashtables keyed by ID, and the last query's mapping reads
 * them, so the order of the queries matters. The generic select and count build their SQL from
 * caller-supplied where and order strings against a table name taken from the item type. Save runs
 * DataHelper.Save in its own transaction and returns any failure as a CoreErrorInfo instead of
 * throwing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Common;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using ZENSANIA.DataTransfer;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeDefinitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.AttributeDefinitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Dictionary;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.AttributeDefinitions
{
    public class SqlAttributeDefinitionValuesRepository : IAttributeDefinitionValuesRepository, IBaseRepository
    {
        /// <summary>
        /// Holds an AttributeDictionary per STAMM_ATTRDEF_ID, filled by the first query of the
        /// element loader. Each load replaces it, so it only reflects the most recent load.
        /// </summary>
        private Hashtable h_tableAttributeDictionaryEntry;
        /// <summary>
        /// Holds an AttributeValueDictionary per STAMM_ATTRVAL_ID, filled by the second query of
        /// the element loader and read when the value rows are mapped.
        /// </summary>
        private Hashtable h_tableAttributeValueDictionaryEntry;
        /// <summary>
        /// Holds one AttributeDefinitionItem per STAMM_ATTRDEF_ID, filled by the third query and
        /// attached to each value item in the fourth.
        /// </summary>
        private Hashtable h_tableAttributeDefinitionItem;
        /// <summary>
        /// Supplies the login language for the dictionary queries. It stays null when the
        /// parameterless constructor is used, so the element loader needs the other constructor.
        /// </summary>
        private ICoreStartupInfo _CoreStartupInfo;

        /// <summary>
        /// Lädt alle AttributeDefinitionValues zu einem Element (STAMM_BASE_ID) und weist sie der AttributeDefinitionValues-Collection im Element-Objekt zu.
        /// </summary>
        /// <param name="element">Element Objekt</param>
        public void LoadAttributeDefinitionValuesToElement(Element element)
        {
            // Passes the element itself so that every loaded value item gets a back reference to
            // it before the collection is assigned.
            element.AttributeDefinitionValues = GetAttributeDefinitionValuesByElementID(element.InternalElementID, element);
        }

        /// <summary>
        /// Lädt alle AttributeDefinitionValues zu einem Element (STAMM_BASE_ID) 
        /// </summary>
        /// <param name="elementID">Element ID</param>
        public AttributeDefinitionValues GetAttributeDefinitionValuesByElementID(Guid elementID)
        {
            // No element is passed, so the items' Element property is left null.
            return GetAttributeDefinitionValuesByElementID(elementID, null);
        }
        /// <summary>
        /// Builds the collection in four round trips that all use the same element ID. Each lookup
        /// table must be complete before the value rows are mapped, because missing entries are
        /// only replaced by empty dictionaries and are never queried again.
        /// </summary>
        private AttributeDefinitionValues GetAttributeDefinitionValuesByElementID(Guid elementID, Element element)
        {
            SqlDatabase sqldb = (SqlDatabase)DataRepository.Provider.CurrentDatabase;
            // A new table per call keeps entries of a previously loaded element from being
            // attached to this one.
            this.h_tableAttributeDictionaryEntry = new Hashtable();

            AttributeDefinitionValues attributeDefinitionValues;

            // The subselect restricts the dictionary texts to definitions that the element
            // actually uses, and SPRACHE restricts them to the login language.
            using (DbCommand dbCommand = sqldb.GetSqlStringCommand((@"select * from STAMM_ATTRDEFDICTIONARY
where STAMM_ATTRDEF_ID in (select STAMM_ATTRDEF_ID from stamm_attrval 
where STAMM_BASE_ID = @STAMM_BASE_ID) and SPRACHE=@SPRACHE")))
            {
                sqldb.AddInParameter(dbCommand, "@STAMM_BASE_ID", global::System.Data.DbType.Guid, elementID);
                sqldb.AddInParameter(dbCommand, "@SPRACHE", global::System.Data.DbType.String, this._CoreStartupInfo.LoginLanguage);

                using (IDataReader dataReader = sqldb.ExecuteReader(dbCommand))
                {
                    using (NullableDataReader nullableDataReader = new NullableDataReader(dataReader))
                    {
                        while (nullableDataReader.Read())
                        {
                            // Reuses the dictionary already built for this definition ID, or
                            // starts a new one if none exists.
                            AttributeDictionary attributeDictionary = this.h_tableAttributeDictionaryEntry[nullableDataReader["STAMM_ATTRDEF_ID"]] as AttributeDictionary;

                            if (attributeDictionary == null)
                            {
                                attributeDictionary = new AttributeDictionary();
                            }

                            AttributeDictionaryEntry attributeDictionaryEntry = new AttributeDictionaryEntry();
                            // Copies the row's columns into the entry. AcceptChanges is then
                            // called so that the freshly loaded entry is not treated as modified.
                            AttributeDictionaryEntryHelper.FullMap(attributeDictionaryEntry, nullableDataReader);
                            attributeDictionaryEntry.AcceptChanges();

                            attributeDictionary.Add(attributeDictionaryEntry);
                            // Hashtable.Add is used rather than the indexer, so a second row with
                            // the same STAMM_ATTRDEF_ID raises an ArgumentException instead of
                            // replacing the entry.
                            this.h_tableAttributeDictionaryEntry.Add(nullableDataReader["STAMM_ATTRDEF_ID"], attributeDictionary);
                        }
                    }
                }
            }


            this.h_tableAttributeValueDictionaryEntry = new Hashtable();

            // Same pattern as the first query, but keyed by STAMM_ATTRVAL_ID. It collects the
            // localized texts of the individual value rows.
            using (DbCommand dbCommand = sqldb.GetSqlStringCommand((@"select * from STAMM_ATTRVALDICTIONARY
where STAMM_ATTRVAL_ID in (select STAMM_ATTRVAL_ID from stamm_attrval 
where STAMM_BASE_ID = @STAMM_BASE_ID) and SPRACHE=@SPRACHE")))
            {

                sqldb.AddInParameter(dbCommand, "@STAMM_BASE_ID", global::System.Data.DbType.Guid, elementID);
                sqldb.AddInParameter(dbCommand, "@SPRACHE", global::System.Data.DbType.String, this._CoreStartupInfo.LoginLanguage);

                using (IDataReader dataReader = sqldb.ExecuteReader(dbCommand))
                {
                    using (NullableDataReader nullableDataReader = new NullableDataReader(dataReader))
                    {
                        while (nullableDataReader.Read())
                        {
                            AttributeValueDictionary attributeValueDictionary = this.h_tableAttributeValueDictionaryEntry[nullableDataReader["STAMM_ATTRVAL_ID"]] as AttributeValueDictionary;

                            if (attributeValueDictionary == null)
                            {
                                attributeValueDictionary = new AttributeValueDictionary();
                            }

                            AttributeValueDictionaryEntry attributeValueDictionaryEntry = new AttributeValueDictionaryEntry();
                            AttributeValueDictionaryEntryHelper.FullMap(attributeValueDictionaryEntry, nullableDataReader);
                            attributeValueDictionaryEntry.AcceptChanges();

                            attributeValueDictionary.Add(attributeValueDictionaryEntry);
                            // As with the definition dictionaries, Add throws on a repeated
                            // STAMM_ATTRVAL_ID.
                            this.h_tableAttributeValueDictionaryEntry.Add(nullableDataReader["STAMM_ATTRVAL_ID"], attributeValueDictionary);
                        }
                    }
                }
            }


            this.h_tableAttributeDefinitionItem = new Hashtable();

            // This query is not filtered by language, because the definitions themselves are
            // language-neutral and their texts come from the first table.
            using (DbCommand dbCommand = sqldb.GetSqlStringCommand((@"select * from STAMM_ATTRDEF
where STAMM_ATTRDEF_ID in (select STAMM_ATTRDEF_ID from stamm_attrval 
where STAMM_BASE_ID = @STAMM_BASE_ID)")))
            {
                sqldb.AddInParameter(dbCommand, "@STAMM_BASE_ID", global::System.Data.DbType.Guid, elementID);

                using (IDataReader dataReader = sqldb.ExecuteReader(dbCommand))
                {
                    using (NullableDataReader nullableDataReader = new NullableDataReader(dataReader))
                    {
                        while (nullableDataReader.Read())
                        {
                            // Only the first row for a definition ID is mapped, and any later row
                            // with the same ID is skipped.
                            if ((h_tableAttributeDefinitionItem[nullableDataReader["STAMM_ATTRDEF_ID"]] as AttributeDefinitionItem) == null)
                            {
                                AttributeDefinitionItem attributeDefinitionItem = new AttributeDefinitionItem();
                                AttributeDefinitionItemHelper.FullMap(attributeDefinitionItem, nullableDataReader);
                                // Attaches the localized texts gathered by the first query. The
                                // lookup key is the item's LocalAttributeID, which must equal the
                                // STAMM_ATTRDEF_ID used as the key there.
                                attributeDefinitionItem.Dictionary = this.h_tableAttributeDictionaryEntry[attributeDefinitionItem.LocalAttributeID] as AttributeDictionary;

                                if (attributeDefinitionItem.Dictionary == null)
                                {
                                    // A definition without text in the login language still gets
                                    // an empty dictionary, so callers never see a null Dictionary.
                                    attributeDefinitionItem.Dictionary = new AttributeDictionary();
                                }
                                attributeDefinitionItem.AcceptChanges();

                                this.h_tableAttributeDefinitionItem.Add(nullableDataReader["STAMM_ATTRDEF_ID"], attributeDefinitionItem);
                            }
                        }
                    }
                }
            }


            attributeDefinitionValues = new AttributeDefinitionValues();


            // Reads every value row of the element. Each row is joined in memory to its definition
            // and its value texts, rather than in SQL.
            using (DbCommand dbCommand = sqldb.GetSqlStringCommand("select * from stamm_attrval where STAMM_BASE_ID = @STAMM_BASE_ID"))
            {
                sqldb.AddInParameter(dbCommand, "@STAMM_BASE_ID", global::System.Data.DbType.Guid, elementID);

                using (IDataReader dataReader = sqldb.ExecuteReader(dbCommand))
                {
                    using (NullableDataReader nullableDataReader = new NullableDataReader(dataReader))
                    {
                        while (nullableDataReader.Read())
                        {
                            AttributeDefinitionValueItem attributeDefinitionValueItem = new AttributeDefinitionValueItem();
                            AttributeDefinitionValueItemHelper.FullMap(attributeDefinitionValueItem, nullableDataReader);
                            attributeDefinitionValueItem.Element = element;
                            // Left null if the definition row was not returned by the third query.
                            attributeDefinitionValueItem.AttributeDefinitionItem = h_tableAttributeDefinitionItem[attributeDefinitionValueItem.LocalAttributeID] as AttributeDefinitionItem;
                            attributeDefinitionValueItem.Dictionary = h_tableAttributeValueDictionaryEntry[attributeDefinitionValueItem.LocalAttributeValueID] as AttributeValueDictionary;

                            if (attributeDefinitionValueItem.Dictionary == null)
                            {
                                // As with definitions, a value without localized text gets an
                                // empty dictionary rather than null.
                                attributeDefinitionValueItem.Dictionary = new AttributeValueDictionary();
                            }
                            attributeDefinitionValueItem.AcceptChanges();

                            attributeDefinitionValues.Add(attributeDefinitionValueItem);
                        }
                    }
                }
            }

            return attributeDefinitionValues;
        }

        /// <summary>
        /// Leaves _CoreStartupInfo null. The select and count methods do not read it, but the
        /// element loader and Save pass or dereference it.
        /// </summary>
        public SqlAttributeDefinitionValuesRepository()
        {
        }

        public SqlAttributeDefinitionValuesRepository(ICoreStartupInfo coreStartupInfo)
        {
            this._CoreStartupInfo = coreStartupInfo;
        }

        public ILeegooBuilderProvider CurrentProvider
        {
            // Always returns the shared provider from DataRepository, not a per-instance one.
            get { return DataRepository.Provider; }
        }

        #region Generated

		public AttributeDefinitionValueItem LoadByPrimaryKey(global::System.Guid primaryKeyValue)
		{
			return SelectAttributeDefinitionValues(
				dbTableName + "." + dbFieldNamePrimaryKey + "=@p1",
				null,
				new PrimaryKeyParameterMapper(),
				new object[] { primaryKeyValue },
				null
			).SingleOrDefault();
		}

		public AttributeDefinitionValues SelectAttributeDefinitionValues(string where, string orderby, Action<AttributeDefinitionValueItem> doForAll) {
			return this.SelectAttributeDefinitionValues(where, orderby, null, null, doForAll);
		}
		/// <summary>
		/// Same as the other overload, but with isQueryControlFields true the rows also carry the
		/// creator and modifier user names.
		/// </summary>
		public AttributeDefinitionValueItem LoadByPrimaryKey(global::System.Guid primaryKeyValue, bool isQueryControlFields) {
			return SelectAttributeDefinitionValues(
				dbTableName + "." + dbFieldNamePrimaryKey + "=@p1",
				null,
				new PrimaryKeyParameterMapper(),
				new object[] { primaryKeyValue },
				null,
				isQueryControlFields
			).SingleOrDefault();
		}
		public AttributeDefinitionValues SelectAttributeDefinitionValues(string where, string orderby, Action<AttributeDefinitionValueItem> doForAll, bool isQueryControlFields) {
			return this.SelectAttributeDefinitionValues(where, orderby, null, null, doForAll, isQueryControlFields);
		}
        public AttributeDefinitionValues SelectAttributeDefinitionValues(
            FilterQueryBuilder fqb,
            Action<AttributeDefinitionValueItem> doForAll,
            bool isQueryControlFields)
        {
            // A limit of -1 means no Top clause. For example, MaxRowNumber 50 with unlimited false
            // gives "Select Top 50 * from dbo.<table>…".
            var limit = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return this.SelectAttributeDefinitionValues(limit, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
        }

		public AttributeDefinitionValues SelectAttributeDefinitionValues(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<AttributeDefinitionValueItem> doForAll, bool isQueryControlFields) {
			return this.SelectAttributeDefinitionValues(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
		}
        public AttributeDefinitionValues SelectAttributeDefinitionValues(
            FilterQueryBuilder fqb,
            Action<AttributeDefinitionValueItem> doForAll)
        {
            var limit = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return this.SelectAttributeDefinitionValues(limit, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
        }

		public AttributeDefinitionValues SelectAttributeDefinitionValues(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<AttributeDefinitionValueItem> doForAll) {
			return this.SelectAttributeDefinitionValues(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
		}
		/// <summary>
		/// Central select that all overloads reach. It chooses a row mapper and a SQL shape from
		/// isQueryControlFields, runs one reader and maps, post-processes and collects each row.
		/// </summary>
		public AttributeDefinitionValues SelectAttributeDefinitionValues(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<AttributeDefinitionValueItem> doForAll, bool isQueryControlFields) {
			// The control-field mapper must match the extra ModifierName and CreatorName columns
			// that only the joined statement returns.
			IRowMapper<AttributeDefinitionValueItem> rowMapper = (
				isQueryControlFields
				? AttributeDefinitionValueItemHelper.GetFullMap1()
				: AttributeDefinitionValueItemHelper.GetFullMap()
			);
			AttributeDefinitionValues aCol = new AttributeDefinitionValues();
			LeegooBuilderProvider liveProvider = DataRepository.Provider;
			// The transaction manager is used here only to obtain the database object, because no
			// transaction is begun on it in this method.
			using (TransactionManager trxMgr = liveProvider.CreateTransaction()) {
				// The where and order texts are inserted verbatim. For example, where "X=1"
				// becomes " Where X=1", and an empty or null string adds nothing.
				string whereString = (string.IsNullOrEmpty(where)) ? string.Empty : string.Format(" Where {0}", where);
				string orderByString = (string.IsNullOrEmpty(orderby)) ? string.Empty : string.Format(" Order By {0}", orderby);
				// The joined form resolves CHG_USER and REC_USER to user names through two left
				// joins on SYS_BENUTZER, so rows without a matching user are still returned with
				// null names.
				string sqlStatement = (
					isQueryControlFields
					? string.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}",
						MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, whereString, orderByString
					)
					: string.Format(@"Select {0} * from dbo.{1}{2}{3}",
						MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, whereString, orderByString
					)
				);

				using (DbCommand dbCommand = trxMgr.Database.GetSqlStringCommand(sqlStatement)) {
					// Uses the provider's timeout instead of the ADO.NET default.
					dbCommand.CommandTimeout = liveProvider.DefaultCommandTimeout;
					if (parameterMapper != null) {
						// Null entries become DBNull.Value so that they reach SQL as NULL
						// parameters.
						parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
					}
					using (NullableDataReader ndr = new NullableDataReader(trxMgr.Database.ExecuteReader(dbCommand))) {
						while (ndr.Read()) {
							// The delegate runs before AcceptChanges, so whatever it changes on
							// the item is no longer tracked as pending afterwards.
							AttributeDefinitionValueItem col = rowMapper.MapRow(ndr);
							if (doForAll != null)
								doForAll(col);
							col.AcceptChanges(); // this statement's implicit assumption is that all changes in the doForAll delegate were already persisted
							aCol.Add(col);
						}
					}
				} // using cmd
			}
			return aCol;
		}
        /// <summary>
        /// Wraps the single item in a list. The cast selects the list overload, which opens the
        /// transaction.
        /// </summary>
        public CoreErrorInfo Save(AttributeDefinitionValueItem attributeDefinitionValueItem)
        {
            List<AttributeDefinitionValueItem> lst = new List<AttributeDefinitionValueItem>();
            lst.Add(attributeDefinitionValueItem);
            return Save((IList<AttributeDefinitionValueItem>) lst);
        }
        /// <summary>
        /// Returns null on success. Any exception raised while saving rolls the whole list back and
        /// is returned wrapped in a CoreErrorInfo rather than rethrown.
        /// </summary>
        public CoreErrorInfo Save(IList<AttributeDefinitionValueItem> attributeDefinitionValues)
        {
            CoreErrorInfo errorInfo = null;
            using (TransactionManager trm = DataRepository.Provider.CreateTransaction())
            {
                // Begins the transaction explicitly, so that Commit and Rollback apply to all
                // items of the list together.
                trm.BeginTransaction();
                try
                {
                    this.Save(trm, attributeDefinitionValues);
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
        /// For callers that already hold a transaction. Commit and rollback are left to them.
        /// </summary>
        internal void Save(TransactionManager trm, AttributeDefinitionValueItem attributeDefinitionValueItem) {
			var list = new List<AttributeDefinitionValueItem>();
			list.Add(attributeDefinitionValueItem);
			Save(trm, list);
		}
		internal void Save(TransactionManager trm, IList<AttributeDefinitionValueItem> attributeDefinitionValues) {
			// The three empty delegates mean no extra work is done per item around the generic
			// save.
			DataHelper.Save(trm, attributeDefinitionValues, (tm, p) => { }, (tm, p) => { }, (p) => { }, _CoreStartupInfo);
		}

        /// <summary>
        /// Uses the builder's where clause and parameters. Its row limit and ordering are ignored
        /// for counting.
        /// </summary>
        public int CountAttributeDefinitionValues(FilterQueryBuilder fqb)
        {
            return this.CountAttributeDefinitionValues(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
        }

        public int CountAttributeDefinitionValues(string where)
		{
			return this.CountAttributeDefinitionValues(where, null, null);
		}
		public int CountAttributeDefinitionValues(string where, IParameterMapper parameterMapper, object[] parameterValues) {
			int retval = -1;
			LeegooBuilderProvider liveProvider = DataRepository.Provider;
			using (TransactionManager trxMgr = liveProvider.CreateTransaction()) {
				string whereString = (string.IsNullOrEmpty(where)) ? string.Empty : string.Format(" Where {0}", where);
				// The filter is applied inside a subquery aliased _main, so a where clause can
				// qualify columns with that alias. For example, where "_main.X=1" gives "select
				// count(0) from (Select * from dbo.<table> as _main Where _main.X=1) as _sq_".
				string sqlStatement = string.Format(@"select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, whereString);
				using (DbCommand dbCommand = trxMgr.Database.GetSqlStringCommand(sqlStatement)) {
					dbCommand.CommandTimeout = liveProvider.DefaultCommandTimeout;
					// Parameters are assigned only when values are given. Here the check is on the
					// values, whereas the select checks the mapper.
					if (parameterValues != null) {
						parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
					}
					// count(0) comes back as a boxed int, which is unboxed directly. retval keeps
					// -1 only if execution never reaches this line.
					retval = (int) trxMgr.Database.ExecuteScalar(dbCommand);
				} // using cmd
			}
			return retval;
		}
		private static string dbFieldNameElementID = DataHelper.GetFieldName(typeof(AttributeDefinitionValueItem), "InternalElementID");
		/// <summary>
		/// Single() requires exactly one key property on AttributeDefinitionValueItem. With none or
		/// several, the type's static initialization fails.
		/// </summary>
		private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(AttributeDefinitionValueItem), DataHelper.KeyPropertiesCache(typeof(AttributeDefinitionValueItem)).Single().Name);
		#endregion

		#region Legacy

		/// <summary>
		/// The table name is resolved once per type from the item class and used unqualified after
		/// "dbo." in every generated statement.
		/// </summary>
		static string dbTableName = DataHelper.GetTableName(typeof(AttributeDefinitionValueItem));

		#endregion // Legacy
	}
}

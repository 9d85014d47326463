using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using ZENSANIA.DataTransfer;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Elements
{
	using Elements = global::ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements.Elements;
	using Utility = global::ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.Utility;
	using MapBuilder = global::ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;

	/// <summary>
	/// This class is the repository class for the Element class.
	/// </summary>
	public class SqlElementsRepository : IElementsRepository, IBaseRepository
	{
		#region implementation of additional interface IElementsRepository
		private object rec_chg_user;
		private object loginLanguage;
		/// <summary>
		/// Copied from the provider's DefaultCommandTimeout when the repository is created and set
		/// on most hand-built commands; SelectElements and CountElements read the provider's value
		/// directly instead.
		/// </summary>
		private int CommandTimeout;
		/// <summary>
		/// Startup context passed to helper loaders and to other repositories. It is null after the
		/// parameterless constructor, and NewElement calls a method on it directly, so that method
		/// needs the constructor that takes startup info.
		/// </summary>
		private ICoreStartupInfo _CoreStartupInfo;
		/// <summary>
		/// Column name mapped to Element.ElementID, resolved once when the type is first used;
		/// LoadByElementID and ElementIDExists filter on it.
		/// </summary>
		private static string dbFieldNameElementID = DataHelper.GetFieldName(typeof(Element), nameof(Element.ElementID));
		private static string dbFieldNameFreeItem = DataHelper.GetFieldName(typeof(Element), nameof(Element.IsFreeItem));
		/// <summary>
		/// Module key string for the Elements module, passed to the system views repository when
		/// looking up calculation views.
		/// </summary>
		private static string moduleName = CommonUtils.EnumToString(ModuleName.Elements);
		/// <summary>
		/// Single() throws during type initialization unless Element declares exactly one key
		/// property, so everything here assumes a one-column primary key.
		/// </summary>
		private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(Element), DataHelper.KeyPropertiesCache(typeof(Element)).Single().Name);
		/// <summary>
		/// Table name mapped to Element; SelectElements, CountElements and the primary-key lookups
		/// build their SQL around it.
		/// </summary>
		private static string dbTableName = DataHelper.GetTableName(typeof(Element));

		/// <summary>
		/// This method loads only the Element columns for a given Configuration item from the database.
		/// </summary>
		/// <param name="confItem"> The Configuration item for which its Element has to be loaded.</param>
		public void LoadElementOfConfigurationitem(ConfigurationItem confItem)
		{
			// A configuration item without an internal element ID has nothing to load and is
			// returned untouched.
			if (!confItem.InternalElementID.HasValue)
				return;

			// begin update
			confItem.BeginUpdate();

			// load by primary key
			confItem.Element = LoadByPrimaryKey(confItem.InternalElementID.Value);

			// end update
			confItem.EndUpdate();

			// Load element dictionary
			ElementHelper.LoadElementDictionary(confItem.Element, _CoreStartupInfo);

			#region Company
			ElementHelper.LoadCompany(confItem.Element, _CoreStartupInfo);
			#endregion
		}

		/// <summary>
		/// This method gets a single Element from the database.
		/// </summary>
		/// <param name="elementID">associated element ID.</param>
		public Element LoadByElementID(string elementID)
		{
			// load from database
			var element = SelectElements($"{dbFieldNameElementID}=@p1", null, new OneParameterMapper(), new[] { elementID }, null).SingleOrDefault();

			// return null if necessary
			if (element == null)
				return element;

			// Load element dictionary
			ElementHelper.LoadElementDictionary(element, _CoreStartupInfo);

			// Load the company for the @Element
			ElementHelper.LoadCompany(element, _CoreStartupInfo);

			// Load attribute definition value for @Element
			ElementHelper.LoadAttributeDefinitionValues(element, _CoreStartupInfo);

			#region CustomDefinition
			// Custom definition values come from this repository's own two-query loader, which
			// also points each value back at this element.
			LoadCustomDefinitionValues(element);
			#endregion
			#region VariantFields
			// Variant fields load last. Unlike LoadByInternalElementID, this path loads the
			// company and loads no calculation data.
			ElementHelper.LoadVarFields(element, _CoreStartupInfo);
			#endregion

			// return
			return element;
		}

		/// <summary>
		/// This method gets a single Element from the database.
		/// </summary>
		/// <param name="internalElementID">associated element ID.</param>
		/// <param name="referenceDate">referenceDate for returned staff.</param>
		public Element LoadByInternalElementID(Guid internalElementID, DateTime? referenceDate)
		{
			// load from database
			var element = LoadByPrimaryKey(internalElementID);

			// return null if necessary
			if (element == null)
				return element;

			// Load element dictionary
			ElementHelper.LoadElementDictionary(element, _CoreStartupInfo);


			// Load attribute definition value for @Element
			ElementHelper.LoadAttributeDefinitionValues(element, _CoreStartupInfo);

			// Load custom definition values
			LoadCustomDefinitionValues(element);

			// Load calculation
			LoadStammCalculationItem(element, referenceDate);

			#region VariantFields
			ElementHelper.LoadVarFields(element, _CoreStartupInfo);
			#endregion

			// return
			return element;
		}

		/// <summary>
		/// This method loads only the CustomDefinitionValues columns for a given Element from the database.
		/// </summary>
		/// <param name="Element"> The Element for which its CustomDefinitionValues has to be loaded.</param>
		public void LoadCustomDefinitionValues(Element Element)
		{
			// The callback sets each value's Element back-reference before the loader calls
			// AcceptChanges, so the assignment is part of the loaded state rather than a pending
			// change.
			Element.ElementCustomDefinitionValues = LoadCustomDefinitionValues(Element.InternalElementID, x =>
			{
				x.BeginUpdate();
				x.Element = Element;
				x.EndUpdate();
			});
		}

		/// <summary>
		/// Loads the stamm calculation item.
		/// </summary>
		/// <param name="element">The element.</param>
		/// <param name="referenceDate">The reference date.</param>
		public void LoadStammCalculationItem(Element element, DateTime? referenceDate)
		{
			// The calculation repository gets this repository's startup info, so both work in the
			// same login context.
			var repo = DataRepository.Repository<IStammCalculationDataRepository>(_CoreStartupInfo);
			element.StammCalculationDataItems = repo.LoadByElementID(element.InternalElementID, referenceDate);
		}

		/// <summary>
		/// This method gets a single CustomDefinitionValues from the database.
		/// </summary>
		/// <param name="ElementID">associated Element ID</param>
		private ElementCustomDefinitionValues LoadCustomDefinitionValues(Guid ElementID, Action<ElementCustomDefinitionValueItem> doForAll)
		{
			// Runs against the provider's current database directly, without a TransactionManager,
			// so these two reads are not tied to any caller's transaction.
			var db = DataRepository.Provider.CurrentDatabase as Database;
			// Maps custom definition ID to one shared ElementCustomDefinitionItem, so every value
			// row that uses a definition references the same object.
			var customDefinitions = new Hashtable();
			// First query: only the definitions this element has values for, selected through the
			// STAMM_BASE_CUSTOMVALUE subquery on the element ID.
			using (var cmd = db.GetSqlStringCommand(@"Select * From STAMM_BASE_CUSTOMDEFINITION cd
Where cd.STAMM_BASE_CUSTOMDEFINITION_ID In (Select cv.STAMM_BASE_CUSTOMDEFINITION_ID From STAMM_BASE_CUSTOMVALUE cv Where cv.STAMM_BASE_ID = @STAMM_BASE_ID)"))
			{
				db.AddInParameter(cmd, "@STAMM_BASE_ID", DbType.Guid, ElementID);

				using (var reader = new NullableDataReader(db.ExecuteReader(cmd)))
				{
					while (reader.Read())
					{
						// The type test also works as a duplicate guard. A Hashtable indexer
						// returns null for a missing key, so only the first row per definition ID
						// is mapped and added, and Add never sees a repeated key.
						if (!(customDefinitions[reader["STAMM_BASE_CUSTOMDEFINITION_ID"]] is ElementCustomDefinitionItem))
						{
							var customDefinition = new ElementCustomDefinitionItem();
							ElementCustomDefinitionItemHelper.FullMap(customDefinition, reader);
							// Freshly mapped definitions are marked unchanged so they do not count
							// as edits.
							customDefinition.AcceptChanges();
							customDefinitions.Add(reader["STAMM_BASE_CUSTOMDEFINITION_ID"], customDefinition);
						}
					}
				}
			}

			var listVals = new ElementCustomDefinitionValues();
			// Second query: every value row of the element; each row is matched to a definition
			// from the first query by its definition ID.
			using (var cmd = db.GetSqlStringCommand(@"Select * From STAMM_BASE_CUSTOMVALUE cv Where cv.STAMM_BASE_ID = @STAMM_BASE_ID"))
			{
				db.AddInParameter(cmd, "@STAMM_BASE_ID", DbType.Guid, ElementID);

				using (var reader = new NullableDataReader(db.ExecuteReader(cmd)))
				{
					while (reader.Read())
					{
						var item = new ElementCustomDefinitionValueItem();
						ElementCustomDefinitionValueItemHelper.FullMap(item, reader);
						// The first query selected exactly the definitions these value rows
						// reference, so the lookup by the value's definition ID is expected to
						// find an entry.
						item.ElementCustomDefinitionItem = customDefinitions[item.ElementCustomDefinitionID] as ElementCustomDefinitionItem;
						// The back-reference is reassigned for each value, so a definition shared
						// by several values ends up pointing at this element's result list.
						item.ElementCustomDefinitionItem.ElementCustomDefinitionValues = listVals;
						// The caller's hook runs before AcceptChanges, so whatever it sets counts
						// as loaded state.
						doForAll?.Invoke(item);
						item.AcceptChanges();
						listVals.Add(item);
					}
				}
			}

			customDefinitions = null;
			return listVals;
		}

		/// <summary>
		/// This method gets all elements.
		/// </summary>
		public Elements GetElements()
		{
			// Passing no filter makes getElements skip the temp table and load every element
			// together with all its related rows.
			return getElements(null);
		}

		/// <summary>
		/// Builds a where clause from the filter, then runs six reads on one connection inside one
		/// transaction: custom definitions, custom values, dictionary entries, configurator names,
		/// variant fields and finally the elements. The related rows are attached in memory.
		/// Unlimited, unpaged requests embed the where clause in each query. Paged or row-limited
		/// requests first copy the matching IDs into #ElementTempTable, and every query joins on
		/// that table.
		/// </summary>
		private Elements getElements(FilterElementBase filterElement)
		{
			// Only FilterElementPagination instances are paged; any other filter type at most
			// applies a row limit.
			var filter = filterElement as FilterElementPagination;
			var pagination = filter != null;

			IParameterMapper parameterMapper = null;
			object[] parameterValues = null;
			var whereClause = string.Empty;
			var orderby = string.Empty;
			// -1 means no row limit throughout this class. It stays -1 for a null filter and for
			// paged filters, which are bounded by page size instead.
			var maxRowNumber = -1L;
			if (filterElement != null)
			{
				if (!pagination)
				{
					// Example: MaxRowNumber 500 with MaxRowNumberUnlimited false gives 500, which
					// later sends every query through a temp table holding at most 500 IDs; with
					// Unlimited true it stays -1.
					maxRowNumber = filterElement.MaxRowNumberUnlimited ? -1L : filterElement.MaxRowNumber;
				}

				switch (filterElement.FilterMode)
				{
					// Simple query filter: the builder joins its conditions with OR and supplies
					// the parameter mapper, the values and an optional sort column.
					case ElementsFilterMode.QueryWantedTable:
						var filter1 = new FilterQueryBuilder(filterElement, LogicalOperatorType.OR);
						whereClause = filter1.WhereClause;
						parameterMapper = filter1.ParamsMapper;
						parameterValues = (object[])filter1.ParamsValue;
						orderby = filter1.OrderBy;

						break;
					case ElementsFilterMode.AdvancedQueryWantedTable:
						// Advanced filter: the builder receives a clone of the query plus
						// AdvancedWhere, and its conditions are combined with AND.
						var filter2 = new FilterQueryBuilder((FilterQuery)(((FilterQuery)filterElement).Clone() as FilterElement), filterElement.AdvancedWhere, LogicalOperatorType.AND);
						whereClause = filter2.WhereClause;
						parameterMapper = filter2.ParamsMapper;
						parameterValues = (object[])filter2.ParamsValue;
						orderby = filter2.OrderBy;

						break;
					case ElementsFilterMode.CustomQueryWantedTable:
						// Custom query mode takes its where clause from a stored custom query and
						// falls back to AdvancedWhere when none comes back. No parameters are
						// produced, so mapper and values stay null.
						var sqlCustomQueriesRepository = new SqlCustomQueriesRepository(_CoreStartupInfo);
						whereClause = ((FilterElement)filterElement).GetQueryFilterWhereClause(sqlCustomQueriesRepository);
						if (whereClause == null && filterElement.AdvancedWhere != null)
						{
							whereClause = filterElement.AdvancedWhere;
						}

						break;
				}
			}

			// A blank where clause produces no Where keyword at all, so every element is selected.
			string whereString = string.IsNullOrEmpty(whereClause) ? string.Empty : $" Where {whereClause}";

			// All reads below share the TransactionManager's connection. That sharing is required
			// because #ElementTempTable is a session-local temp table, visible only on the
			// connection that created it.
			using (var scope = TransactionUtils.CreateTransactionScopeWrapper())
			{
				using (var tm = DataRepository.Provider.CreateTransaction())
				{
					var db = tm.Database;
					var conn = tm.Connection;

					if (pagination)
					{
						var filterPagenation = filterElement as FilterElementPagination;

						// Paged: fills the temp table with one page of matching IDs and applies
						// the filter's parameters there, once.
						CreateTempTable(db, conn, filterPagenation.PageNumber, filterPagenation.RowsPerPage, whereString, orderby, parameterMapper, parameterValues);
						// The parameters were consumed by the temp-table insert. Every later query
						// only references #ElementTempTable, has no @p placeholders and therefore
						// runs without parameters.
						parameterMapper = null;
						parameterValues = null;
					}
					else if(maxRowNumber != -1)
					{
						// Row-limited: fills the temp table with at most maxRowNumber matching
						// IDs, again consuming the parameters.
						CreateTempTable(db, conn, maxRowNumber, whereString, parameterMapper, parameterValues);
						parameterMapper = null;
						parameterValues = null;
					}

					var customDefinitions = new Hashtable();
					string customDefinitionQuerry;

					// Unlimited and unpaged: the caller's where string is embedded in a STAMM_BASE
					// subquery aliased _main, and the same parameter values are bound again for
					// each of the queries.
					if (maxRowNumber == -1 && !pagination)
					{
						customDefinitionQuerry = string.Format(@"Select * From STAMM_BASE_CUSTOMDEFINITION cd
Where cd.STAMM_BASE_CUSTOMDEFINITION_ID In (Select cv.STAMM_BASE_CUSTOMDEFINITION_ID 
From STAMM_BASE_CUSTOMVALUE cv Where cv.STAMM_BASE_ID in (SELECT _main.STAMM_BASE_ID FROM dbo.STAMM_BASE as _main {0} ))", whereString);
					}
					else
					{
						// Temp-table path: definitions are restricted with EXISTS against the IDs
						// already stored in #ElementTempTable.
						customDefinitionQuerry = @"Select * From STAMM_BASE_CUSTOMDEFINITION cd
Where cd.STAMM_BASE_CUSTOMDEFINITION_ID In (Select cv.STAMM_BASE_CUSTOMDEFINITION_ID 
From STAMM_BASE_CUSTOMVALUE cv Where EXISTS (SELECT * FROM #ElementTempTable tmp WHERE tmp.STAMM_BASE_ID = cv.STAMM_BASE_ID))";
					}

					var customDefinitionRowMapper = ElementCustomDefinitionItemHelper.GetFullMap();
					// The accessor overload is chosen by whether a mapper remains; after either
					// temp-table path both mapper and values are null.
					var customDefinitionAccessor = parameterMapper == null
						? db.CreateConSqlStringAccessor(conn, customDefinitionQuerry, customDefinitionRowMapper)
						: db.CreateConSqlStringAccessor(conn, customDefinitionQuerry, parameterMapper, customDefinitionRowMapper);
					// Null parameter values are replaced by DBNull.Value so the provider sends SQL
					// NULL; the same conversion recurs for each query below.
					IEnumerable<ElementCustomDefinitionItem> customDefinitionColection = parameterValues == null
						? customDefinitionAccessor.Execute()
						: customDefinitionAccessor.Execute(parameterValues.Select(x => x ?? DBNull.Value).ToArray());


					foreach (var item in customDefinitionColection)
					{
						// Same first-row-wins duplicate guard as the single-element loader, keyed
						// by definition ID.
						if (!(customDefinitions[item.ElementCustomDefinitionID] is ElementCustomDefinitionItem))
						{
							item.AcceptChanges();
							customDefinitions.Add(item.ElementCustomDefinitionID, item);
						}
					}

					// Groups custom values into one ElementCustomDefinitionValues collection per
					// element ID.
					var customDefinitionValuesDic = new Hashtable();
					string customDefinitionValueQuerry;

					if (maxRowNumber == -1 && !pagination)
					{
						customDefinitionValueQuerry = string.Format(@"Select * From STAMM_BASE_CUSTOMVALUE cv Where cv.STAMM_BASE_ID in 
                    (SELECT STAMM_BASE_ID FROM dbo.STAMM_BASE as _main {0})", whereString);
					}
					else
					{
						customDefinitionValueQuerry = @"Select * From STAMM_BASE_CUSTOMVALUE cv Where EXISTS (SELECT * FROM #ElementTempTable tmp WHERE tmp.STAMM_BASE_ID = cv.STAMM_BASE_ID)";
					}

					var customDefinitionValueRowMapper = ElementCustomDefinitionValueItemHelper.GetFullMap();
					var customDefinitionValueAccessor = parameterMapper == null
						? db.CreateConSqlStringAccessor(conn, customDefinitionValueQuerry, customDefinitionValueRowMapper)
						: db.CreateConSqlStringAccessor(conn, customDefinitionValueQuerry, parameterMapper, customDefinitionValueRowMapper);
					IEnumerable<ElementCustomDefinitionValueItem> customDefinitionValueColection = parameterValues == null
						? customDefinitionValueAccessor.Execute()
						: customDefinitionValueAccessor.Execute(parameterValues.Select(x => x ?? DBNull.Value).ToArray());

					foreach (var item in customDefinitionValueColection)
					{
						var valcol = customDefinitionValuesDic[item.ElementID] as ElementCustomDefinitionValues;
						if (valcol == null)
						{
							valcol = new ElementCustomDefinitionValues();
							customDefinitionValuesDic.Add(item.ElementID, valcol);
						}

						// Attaches the shared definition object loaded above by its definition ID.
						item.ElementCustomDefinitionItem = customDefinitions[item.ElementCustomDefinitionID] as ElementCustomDefinitionItem;
						// The definition's back-reference is overwritten for every value, so with
						// several elements it refers to the collection of the last element
						// processed that uses it.
						item.ElementCustomDefinitionItem.ElementCustomDefinitionValues = valcol;

						item.AcceptChanges();
						valcol.Add(item);
					}

					// Dictionary entries grouped into a List per InternalElementID, copied into
					// each element's Dictionary later.
					var dictionaryDic = new Hashtable();
					string dictionaryQuerry;

					if (maxRowNumber == -1 && !pagination)
					{
						dictionaryQuerry = string.Format(@"Select * from dbo.STAMM_DICTIONARY
                                        Where STAMM_BASE_ID in (SELECT STAMM_BASE_ID FROM dbo.STAMM_BASE as _main {0})", whereString);
					}
					else
					{
						dictionaryQuerry = "Select * from dbo.STAMM_DICTIONARY sd Where EXISTS (SELECT * FROM #ElementTempTable tmp WHERE tmp.STAMM_BASE_ID = sd.STAMM_BASE_ID)";
					}

					var dictionaryRowMapper = ElementDictionaryEntryHelper.GetFullMap();
					var dictionaryAccessor = parameterMapper == null
						? db.CreateConSqlStringAccessor(conn, dictionaryQuerry, dictionaryRowMapper)
						: db.CreateConSqlStringAccessor(conn, dictionaryQuerry, parameterMapper, dictionaryRowMapper);
					IEnumerable<ElementDictionaryEntry> dictionaryEntryColection = parameterValues == null
						? dictionaryAccessor.Execute()
						: dictionaryAccessor.Execute(parameterValues.Select(x => x ?? DBNull.Value).ToArray());

					foreach (var item in dictionaryEntryColection)
					{
						var dics = dictionaryDic[item.InternalElementID] as List<ElementDictionaryEntry>;
						if (dics == null)
						{
							dics = new List<ElementDictionaryEntry>();
							dictionaryDic.Add(item.InternalElementID, dics);
						}
						item.AcceptChanges();
						dics.Add(item);
					}

					// Maps element ID to a (Name, Description, Version) tuple of the configurator
					// version the element references; elements without FO_CONFIGURATOR_ID get no
					// entry.
					var configuratorNames = new Hashtable();
					string configuratorNameQuerry;
					if (maxRowNumber == -1 && !pagination)
					{
						// Joins the element's FO_CONFIGURATOR version row to its FO_CONFIGURATORKP
						// header, aliasing KFCODE, KFBENENN and VERSION to the names read below.
						configuratorNameQuerry = string.Format(
							@"select s.STAMM_BASE_ID, k.KFCODE as Name, k.KFBENENN as Description, v.VERSION as Version
   FROM dbo.FO_CONFIGURATORKP k, dbo.FO_CONFIGURATOR v, dbo.STAMM_BASE s 
     WHERE S.STAMM_BASE_ID in (SELECT STAMM_BASE_ID FROM dbo.STAMM_BASE as _main {0})
	   AND s.FO_CONFIGURATOR_ID is not null and s.FO_CONFIGURATOR_ID=v.FO_CONFIGURATOR_ID
	     AND k.FO_CONFIGURATORKP_ID=v.FO_CONFIGURATORKP_ID", whereString);
					}
					else
					{
						configuratorNameQuerry =
							@"select s.STAMM_BASE_ID, k.KFCODE as Name, k.KFBENENN as Description, v.VERSION as Version
   FROM dbo.FO_CONFIGURATORKP k, dbo.FO_CONFIGURATOR v, dbo.STAMM_BASE s 
     WHERE EXISTS (SELECT STAMM_BASE_ID FROM #ElementTempTable tmp WHERE tmp.STAMM_BASE_ID = s.STAMM_BASE_ID)
	   AND s.FO_CONFIGURATOR_ID is not null and s.FO_CONFIGURATOR_ID=v.FO_CONFIGURATOR_ID
	     AND k.FO_CONFIGURATORKP_ID=v.FO_CONFIGURATORKP_ID";
					}

					// Read through a raw command on the same connection; the mapper applies
					// parameters only when one remains, which is only on the unlimited path.
					using (var cmd = conn.CreateCommand())
					{
						cmd.CommandText = configuratorNameQuerry;
						parameterMapper?.AssignParameters(cmd, parameterValues);
						using (var reader = new NullableDataReader(cmd.ExecuteReader()))
						{
							while (reader.Read())
							{
								var desc = new Tuple<string, string, string>(reader.GetNullableString("Name"), reader.GetNullableString("Description"), reader.GetNullableString("Version"));
								// Hashtable.Add throws on a repeated key; each STAMM_BASE row
								// holds one FO_CONFIGURATOR_ID, so the join is expected to give
								// one row per element.
								configuratorNames.Add(reader["STAMM_BASE_ID"], desc);
							}
						}
					}

					// Variant fields grouped into a List per InternalElementID in the same way as
					// dictionary entries.
					var variantFields = new Hashtable();
					string variantFieldQuerry;
					if (maxRowNumber == -1 && !pagination)
					{
						variantFieldQuerry = string.Format(@"Select * from dbo.STAMM_BASEVARFIELD
                                        Where STAMM_BASE_ID in (SELECT STAMM_BASE_ID FROM dbo.STAMM_BASE as _main {0})", whereString);
					}
					else
					{
						variantFieldQuerry = "Select * from dbo.STAMM_BASEVARFIELD sd Where EXISTS (SELECT * FROM #ElementTempTable tmp WHERE tmp.STAMM_BASE_ID = sd.STAMM_BASE_ID)";
					}

					var variantFieldMapper = ElementVarFieldHelper.GetFullMap();
					var variantFieldAccessor = parameterMapper == null
						? db.CreateConSqlStringAccessor(conn, variantFieldQuerry, variantFieldMapper)
						: db.CreateConSqlStringAccessor(conn, variantFieldQuerry, parameterMapper, variantFieldMapper);
					IEnumerable<ElementVarField> variantFieldCollection = parameterValues == null
						? variantFieldAccessor.Execute()
						: variantFieldAccessor.Execute(parameterValues.Select(x => x ?? DBNull.Value).ToArray());

					foreach (var item in variantFieldCollection)
					{
						var varfs = variantFields[item.InternalElementID] as List<ElementVarField>;
						if (varfs == null)
						{
							varfs = new List<ElementVarField>();
							variantFields.Add(item.InternalElementID, varfs);
						}
						item.AcceptChanges();
						varfs.Add(item);
					}

					// The sort column is prefixed with _main., so the builder's OrderBy must be a
					// bare STAMM_BASE column. On the paged path this re-applies the page order,
					// which the temp table does not keep.
					var orderBy = string.IsNullOrEmpty(orderby) ? string.Empty : $" Order By _main.{orderby}";
					// The unlimited path applies the where clause directly, while the other path
					// selects only IDs present in #ElementTempTable. Both left-join
					// STAMM_BAUKASTENKP for the construction kit name and type columns.
					var elementQuerry = maxRowNumber == -1 && !pagination
						? $@"Select {(maxRowNumber == -1 ? string.Empty : "Top " + maxRowNumber)} _main.*, bk.NAME as ConstructionKitName, bk.TYP as TypeOfMasterStructure from dbo.STAMM_BASE as _main 
                      left outer join STAMM_BAUKASTENKP bk on bk.STAMM_BAUKASTENKP_ID=_main.STAMM_BAUKASTENKP_ID {whereString} {orderBy}"
						: $@"Select _main.*, bk.NAME as ConstructionKitName, bk.TYP as TypeOfMasterStructure from dbo.STAMM_BASE as _main 
                      left outer join STAMM_BAUKASTENKP bk on bk.STAMM_BAUKASTENKP_ID=_main.STAMM_BAUKASTENKP_ID Where EXISTS (SELECT * FROM #ElementTempTable tmp WHERE tmp.STAMM_BASE_ID = _main.STAMM_BASE_ID) {orderBy}";

					// GetFullMap2 is the element mapping that also reads the joined
					// ConstructionKitName and TypeOfMasterStructure columns.
					var elementRowMapper = ElementHelper.GetFullMap2();
					var elementAccessor = parameterMapper == null
						? db.CreateConSqlStringAccessor(conn, elementQuerry, elementRowMapper)
						: db.CreateConSqlStringAccessor(conn, elementQuerry, parameterMapper, elementRowMapper);
					IEnumerable<Element> elementColection = parameterValues == null
						? elementAccessor.Execute()
						: elementAccessor.Execute(parameterValues.Select(x => x ?? DBNull.Value).ToArray());

					var elements = new Elements();
					foreach (var item in elementColection)
					{
						// Every element gets fresh collections even when nothing matched, so
						// callers never find null custom values, dictionary or variant fields.
						item.ElementCustomDefinitionValues = new ElementCustomDefinitionValues();
						var vals = customDefinitionValuesDic[item.InternalElementID] as ElementCustomDefinitionValues;
						if (vals != null)
						{
							foreach (var val in vals)
							{
								item.ElementCustomDefinitionValues.Add(val);
							}
						}

						item.Dictionary = new ElementDictionaryEntries();
						var dicts = dictionaryDic[item.InternalElementID] as List<ElementDictionaryEntry>;
						if (dicts != null)
						{
							foreach (var dict in dicts)
							{
								item.Dictionary.Add(dict);
								// Dictionary entries and variant fields get their Element
								// back-reference here, because they were mapped before their
								// element existed.
								dict.Element = item;
							}
						}

						item.ElementVarfields = new ElementVarFields();
						var varfs = variantFields[item.InternalElementID] as List<ElementVarField>;
						if (varfs != null)
						{
							foreach (var varf in varfs)
							{
								item.ElementVarfields.Add(varf);
								varf.Element = item;
							}
						}

						// Elements without a configurator keep their mapped configurator
						// properties, since the tuple lookup returns null for them.
						var confId = configuratorNames[item.InternalElementID] as Tuple<string, string,string>;
						if (confId != null)
						{
							item.ConfiguratorName = confId.Item1;
							item.ConfiguratorDescription = confId.Item2;
							item.ConfiguratorVersion = confId.Item3;
						}

						// AcceptChanges comes after all wiring, so the collection and configurator
						// assignments are not pending changes.
						item.AcceptChanges();

						elements.Add(item);
					}
					return elements;
				}
			}
		}

		/// <summary>
		/// Creates #ElementTempTable on the given connection and fills it with matching IDs, at
		/// most maxRowNumber of them or all when it is -1. The where string must already start with
		/// its Where keyword. The insert left-joins STAMM_BAUKASTENKP as bk, so filters may use
		/// that alias. Creating the table twice on one connection fails, so each connection may run
		/// only one of the temp-table builders.
		/// </summary>
		private void CreateTempTable(Database database, DbConnection connection, long maxRowNumber, string where, IParameterMapper parameterMapper, object[] parameterValues)
		{
			string sql = $@"
        CREATE TABLE #ElementTempTable(
             [STAMM_BASE_ID] [uniqueidentifier] PRIMARY KEY
        ) ON [PRIMARY]
";
			using (var cmd1 = database.GetSqlStringCommand(sql))
			{
				// The command is bound to the passed connection, not one from the Database, so the
				// temp table lands in the caller's session.
				cmd1.Connection = connection;
				cmd1.ExecuteNonQuery();
			}

			// Example: 200 becomes "TOP 200"; -1 leaves the select unlimited.
			var top = maxRowNumber == -1 ? string.Empty : $"TOP {maxRowNumber}";

			sql = $@"
                        INSERT INTO #ElementTempTable Select {top} STAMM_BASE_ID from dbo.STAMM_BASE as _main 
                                  left outer join STAMM_BAUKASTENKP bk on bk.STAMM_BAUKASTENKP_ID=_main.STAMM_BAUKASTENKP_ID {where}";

			using (var cmd = database.GetSqlStringCommand(sql))
			{
				cmd.Connection = connection;
				// Filter parameters are bound only to this insert; the create statement has none.
				parameterMapper?.AssignParameters(cmd, parameterValues);
				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Paged variant of the temp-table builder. Page numbers start at 1, and the same
		/// single-use rule applies on the connection.
		/// </summary>
		private void CreateTempTable(Database database, DbConnection connection, long pageNumber, long rowsPerPage, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues)
		{
			string sql = $@"
        CREATE TABLE #ElementTempTable(
             [STAMM_BASE_ID] [uniqueidentifier] PRIMARY KEY
        ) ON [PRIMARY]
";
			using (var cmd1 = database.GetSqlStringCommand(sql))
			{
				cmd1.Connection = connection;
				cmd1.ExecuteNonQuery();
			}

			// Sorts by the filter's column, or by the primary key when none is given, because
			// OFFSET/FETCH requires an ORDER BY. Example: page 3 with 25 rows computes OFFSET (3 -
			// 1) * 25 = 50 and fetches 25, i.e. rows 51 to 75.
			sql = $@"
                        INSERT INTO #ElementTempTable Select STAMM_BASE_ID from dbo.STAMM_BASE as _main 
                                  left outer join STAMM_BAUKASTENKP bk on bk.STAMM_BAUKASTENKP_ID=_main.STAMM_BAUKASTENKP_ID {where}
                        ORDER BY _main.{(string.IsNullOrEmpty(orderby) ? dbFieldNamePrimaryKey : orderby)}
                        OFFSET ({pageNumber} - 1) * {rowsPerPage} ROWS
                        FETCH NEXT {rowsPerPage} ROWS ONLY";

			using (var cmd = database.GetSqlStringCommand(sql))
			{
				cmd.Connection = connection;
				parameterMapper?.AssignParameters(cmd, parameterValues);
				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// This method gets the Headers.
		/// </summary>
		public Elements GetHeaders()
		{
			// No where, order or callback: every STAMM_BASE row mapped to an Element, with no
			// related collections loaded.
			return SelectElements(null, null, null);
		}

		/// <summary>
		/// This method gets the free elements.
		/// </summary>
		public Elements GetFreeElements()
		{
			// Goes through getElements rather than SelectElements, so free elements come back with
			// all their related rows.
			var filterElement = new FilterElementByIsFreeItem
			{
				IsFreeItem = 1
			};
			return getElements(filterElement);
		}

		/// <summary>
		/// This method gets the filtered element data.
		/// </summary>
		public ElementsResponse GetElementsWithFilter(FilterQuery filterElement)
		{
			// Unless NotCheckMaxRowNumber is set, the matching rows are counted first with the
			// same where logic as getElements. If the count exceeds MaxRowNumber, the response
			// carries an error and no data. Example: 1200 matches against a limit of 1000 returns
			// an error tag holding both numbers.
			var query = filterElement as FilterElementBase;
			var response = new ElementsResponse();

			if (!filterElement.NotCheckMaxRowNumber)
			{
				// Stays -1 for filter modes not listed below, and -1 never exceeds a non-negative
				// limit, so those modes skip the check.
				int numberOfRecords = -1;
				switch (query.FilterMode)
				{
					case ElementsFilterMode.QueryWantedTable:
						var filter = new FilterQueryBuilder(query, LogicalOperatorType.OR);
						numberOfRecords = CountElements(filter);
						break;
					case ElementsFilterMode.AdvancedQueryWantedTable:
						// The builder again receives a clone of the filter, as in getElements'
						// advanced branch.
						var filterAdvanced = new FilterQueryBuilder((FilterQuery)(((FilterQuery)query).Clone() as FilterElement), query.AdvancedWhere, LogicalOperatorType.AND);
						numberOfRecords = CountElements(filterAdvanced);
						break;
					case ElementsFilterMode.CustomQueryWantedTable:
						var sqlCustomQueriesRepository = new SqlCustomQueriesRepository(_CoreStartupInfo);
						// Where clause resolved from the stored custom query, falling back to
						// AdvancedWhere, as in getElements.
						var whereClause = ((FilterElement) filterElement).GetQueryFilterWhereClause(sqlCustomQueriesRepository);
						if (whereClause == null && ((FilterElementBase) ((FilterElement) filterElement)).AdvancedWhere != null)
						{
							whereClause = ((FilterElementBase) ((FilterElement) filterElement)).AdvancedWhere;
						}

						numberOfRecords = CountElements(whereClause);
						break;
				}

				if (numberOfRecords > filterElement.MaxRowNumber)
				{
					// The wrapped exception carries no message; callers read NumberOfRecords and
					// FilterMaxRowNumber from the ElementsErrorInfoTag.
					response.ErrorInfo = new CoreErrorInfo(new Exception())
					{
						Tag = new ElementsErrorInfoTag
						{
							NumberOfRecords = numberOfRecords,
							FilterMaxRowNumber = filterElement.MaxRowNumber
						}
					};
					return response;
				}
			}

			// After passing the check, the full load runs with the same filter, so the where
			// clause is built a second time.
			response.ObjectData = getElements((FilterElementBase)filterElement);

			return response;
		}

		/// <summary>
		/// Get element cross references
		/// </summary>
		public CrossReferenceInfo GetCrossReferenceInfo(Guid elementID)
		{
			// Two separate lookups of where an element is used: construction kit headers whose
			// STAMM_BAUKASTEN rows reference it, and proposals whose KONFIG_BASE rows reference
			// it. Both lists start empty, so an unused element yields empty lists, not null.
			var db = DataRepository.Provider.CurrentDatabase as Database;
			var crossReference = new CrossReferenceInfo { ListOfConstructionKitHeader = new ListOfConstructionKitHeader(), ListOfConfigurations = new ListOfConfigurations() };
			using (var cmd = db.GetSqlStringCommand(@"select NAME FROM STAMM_BAUKASTENKP WHERE STAMM_BAUKASTENKP_ID in 
		(SELECT STAMM_BAUKASTENKP_ID FROM STAMM_BAUKASTEN WHERE STAMM_BASE_ID = @STAMM_BASE_ID)"))
			{
				db.AddInParameter(cmd, "@STAMM_BASE_ID", DbType.Guid, elementID);
				// Uses the repository timeout; these commands run on the current database without
				// a TransactionManager.
				cmd.CommandTimeout = CommandTimeout;
				using (var reader = new NullableDataReader(db.ExecuteReader(cmd)))
				{
					while (reader.Read())
					{
						var cr = new CrossReferenceConstructionKitHeader {Name = reader.GetNullableString(0)};
						crossReference.ListOfConstructionKitHeader.Add(cr);
					}
				}
			}

			// Each proposal (KONFIG_BELEG) is paired with its project's PRJBEZ through
			// KONFIG_PROJEKT_ID; columns are read by position below.
			using (var cmd = db.GetSqlStringCommand(@"select p.PRJBEZ, b.BELEGID, b.REFDATUM, b.KONFIG_BELEG_ID FROM KONFIG_BELEG b, KONFIG_PROJEKT p
                WHERE b.KONFIG_PROJEKT_ID=p.KONFIG_PROJEKT_ID and b.KONFIG_BELEG_ID IN (SELECT b.KONFIG_BELEG_ID FROM KONFIG_BASE b WHERE b.STAMM_BASE_ID = @STAMM_BASE_ID)"))
			{
				db.AddInParameter(cmd, "@STAMM_BASE_ID", DbType.Guid, elementID);
				cmd.CommandTimeout = CommandTimeout;
				using (var reader = new NullableDataReader(db.ExecuteReader(cmd)))
				{
					while (reader.Read())
					{
						var cr = new CrossReferenceConfiguration
						{
							ProjectName = reader.GetNullableString(0),
							ProposalName = reader.GetNullableString(1),
							ReferenceDate = reader.GetNullableDateTime(2),
							InternalProposalId = reader.GetGuid(3)
						};
						crossReference.ListOfConfigurations.Add(cr);
					}
				}
			}

			return crossReference;
		}

		/// <summary>
		/// Fills #ElementTempTable from an XML list of IDs instead of a where clause. The primary
		/// key on the table rejects a repeated ID, so such a list makes the insert fail.
		/// </summary>
		private void CreateTempTable1(Database database, DbConnection connection, string xml)
		{
			string sql = @"
        CREATE TABLE #ElementTempTable(
             [STAMM_BASE_ID] [uniqueidentifier] PRIMARY KEY
        ) ON [PRIMARY]";
			using (var cmd1 = database.GetSqlStringCommand(sql))
			{
				cmd1.Connection = connection;
				cmd1.ExecuteNonQuery();
			}

			// Two XML shapes are accepted. For attribute-based fragments, IDs come from
			// STAMM_BASEs/STAMM_BASE/@STAMM_BASE_ID; otherwise from the first STAMM_BASE_ID child
			// of each STAMM_BASE node.
			sql = CoreHelper.IsAttributeBasedXMLFragment(xml) ?
				@"INSERT INTO #ElementTempTable(STAMM_BASE_ID)
SELECT [R].[nref].value('.', 'uniqueidentifier') STAMM_BASE_ID
FROM  @XML_ITEMS.nodes('STAMM_BASEs/STAMM_BASE/@STAMM_BASE_ID') AS R(nref)  OPTION (OPTIMIZE FOR ( @XML_ITEMS = NULL ))" :
				@"INSERT INTO #ElementTempTable(STAMM_BASE_ID)
SELECT [R].[nref].value('STAMM_BASE_ID[1]', 'uniqueidentifier') STAMM_BASE_ID
FROM  @XML_ITEMS.nodes('STAMM_BASE') AS R(nref)  OPTION (OPTIMIZE FOR ( @XML_ITEMS = NULL ))";
			using (var cmd2 = database.GetSqlStringCommand(sql))
			{
				cmd2.Connection = connection;
				cmd2.CommandTimeout = CommandTimeout;
				var param = cmd2.CreateParameter();
				// The parameter is typed DbType.Xml so nodes() can shred it on the server.
				param.DbType = DbType.Xml;
				param.Direction = ParameterDirection.Input;
				param.ParameterName = "@XML_ITEMS";
				param.Value = xml;
				cmd2.Parameters.Add(param);
				cmd2.ExecuteNonQuery();
			}
		}

		/// <summary> 
		/// This method gets the unused information for all elements.
		/// </summary>
		public ListOfUnusedInfo GetUnusedInfoAll(string language)
		{
			return GetUnusedInfoFiltered(null, language);
		}

		/// <summary> 
		/// This method gets the unused information for filtered elements.
		/// </summary>
		public ListOfUnusedInfo GetUnusedInfoFiltered(FilterQuery filterElement, string language)
		{
			// Lists elements that no configuration item (KONFIG_BASE) and no construction kit
			// (STAMM_BAUKASTEN) references, with their description in the given language.
			var query = filterElement as FilterElementBase;
			var whereClause = string.Empty;
			var orderby = string.Empty;
			var parameterMapper = default(IParameterMapper);
			var parameterValues = default(object[]);

			var unusedInfos = new ListOfUnusedInfo();

			using (var scope = TransactionUtils.CreateTransactionScopeWrapper())
			{
				using (var tm = DataRepository.Provider.CreateTransaction())
				{
					var db = tm.Database;
					var conn = tm.Connection;

					if (query != null)
					{
						switch (query.FilterMode)
						{
							case ElementsFilterMode.QueryWantedTable:
								var filter = new FilterQueryBuilder(filterElement, LogicalOperatorType.OR);
								whereClause = filter.WhereClause;
								parameterMapper = filter.ParamsMapper;
								parameterValues = (object[])filter.ParamsValue;
								orderby = filter.OrderBy;

								break;
							case ElementsFilterMode.AdvancedQueryWantedTable:
								// Advanced mode uses AdvancedWhere as written, without parameters
								// and without the builder.
								whereClause = query.AdvancedWhere;
								break;
							case ElementsFilterMode.XMLQueryWantedTable:
								// XML mode loads the listed IDs into the temp table on this
								// connection and filters with EXISTS against it.
								CreateTempTable1(db, conn, query.XmlWhere);
								whereClause = "EXISTS (SELECT * FROM #ElementTempTable tmp WHERE tmp.STAMM_BASE_ID = _main.STAMM_BASE_ID)";
								break;
						}
					}

					// The IS NOT NULL conditions are needed because NOT IN against a set
					// containing NULL returns no rows; one KONFIG_BASE row without an element
					// would otherwise hide every element.
					var whereQuerry = "_main.STAMM_BASE_ID NOT IN (SELECT _kb.STAMM_BASE_ID FROM KONFIG_BASE _kb WHERE _kb.STAMM_BASE_ID is NOT NULL)  AND _main.STAMM_BASE_ID NOT IN (SELECT _sb.STAMM_BASE_ID FROM STAMM_BAUKASTEN _sb WHERE _sb.STAMM_BASE_ID is NOT NULL)";

					// Example: a filter clause F gives "F AND <unused condition>"; without a
					// filter only the unused condition remains.
					var where = string.IsNullOrEmpty(whereClause) ? whereQuerry : $"{whereClause} AND {whereQuerry}";
					// The language is spliced into a SQL string literal, so single quotes are
					// doubled; x'y becomes x''y.
					var languageText = language?.Replace("'", "''");
					// The LEFT JOIN keeps elements that have no text in that language, and isNULL
					// turns their missing OBJTEXT into an empty description.
					var querry = $"Select _main.STAMM_BASE_ID, MATNR, isNULL(OBJTEXT,'') as Description from dbo.STAMM_BASE _main LEFT OUTER JOIN STAMM_DICTIONARY d ON D.STAMM_BASE_ID=_main.STAMM_BASE_ID AND d.SPRACHE='{languageText}' WHERE {where}";
					var unusedInfoMapper = ElementHelper.GetUnusedInfoFullMap();
					var unusedInfoAccessor = parameterMapper == null
						? db.CreateConSqlStringAccessor(conn, querry, unusedInfoMapper)
						: db.CreateConSqlStringAccessor(conn, querry, parameterMapper, unusedInfoMapper);
					IEnumerable<UnusedInfo> unusedInfoColection = parameterValues == null
						? unusedInfoAccessor.Execute()
						: unusedInfoAccessor.Execute(parameterValues.Select(x => x ?? DBNull.Value).ToArray());

					foreach (var item in unusedInfoColection)
					{
						unusedInfos.Add(item);
					}
				}
			}

			return unusedInfos;
		}

		/// <summary>
		/// This method returns a new empty Element
		/// </summary>
		public Element NewElement()
		{
			// New elements get a Guid from the core utilities repository; all indicator fields
			// start at 0, ElementType at "0", and Flags at twelve '0' characters.
			var item = new Element
			{
				InternalElementID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid(),
				Dictionary = new ElementDictionaryEntries(),
				ElementVarfields = new ElementVarFields(),
				ElementType = "0",
				IsPricedItem = 0,
				Flags = new string('0', 12),
				IsLongLeadItem = 0,
				IsExternalSupply = 0,
				IsFixed = 0,
				IsFreeItem = 0,
				IsSumItem = 0,
			};

			// Record-control fields are stamped from the startup info, so this needs the
			// constructor that takes startup info.
			_CoreStartupInfo.AssignRecControlFields(item);
			return item;
		}

		/// <summary> 
		/// This method checks whether the key exists in the database.
		/// </summary>
		/// <param name="elementID">ElementID</param>  
		public bool ElementIDExists(string elementID)
		{
			// Upper is applied to both sides, so IDs that differ only in letter case count as
			// existing; for example "ab1" matches a stored "AB1".
			return CountElements($"Upper({dbFieldNameElementID})=Upper(@p1)", new OneParameterMapper(), new[] { elementID }) > 0;
		}

		/// <summary> 
		/// This method gets the without description information for all elements.
		/// </summary>
		[Obsolete]
		public ListOfWithoutDescriptionInfo GetWithoutDescriptionInfoAll(string language)
		{
			// The obsolete overload without a language list: the column set comes from SYS_CODES
			// instead of the caller.
			return GetWithoutDescriptionInfoFiltered(null, language);
		}

		/// <summary> 
		/// This method gets the without description information for filtered elements.
		/// </summary>
		[Obsolete]
		public ListOfWithoutDescriptionInfo GetWithoutDescriptionInfoFiltered(FilterQuery filterElement, string language)
		{
			// Builds a dynamic PIVOT: one column per language code listed in SYS_CODES group
			// SPRACHESYS for the given language. Each cell is 1 when the element has a
			// STAMM_DICTIONARY text in that language and 0 when it does not.
			var query = filterElement as FilterElementBase;
			var whereClause = string.Empty;
			var orderby = string.Empty;

			var withoutDescriptionInfos = new ListOfWithoutDescriptionInfo();

			using (var scope = TransactionUtils.CreateTransactionScopeWrapper())
			{
				using (var tm = DataRepository.Provider.CreateTransaction())
				{
					var db = tm.Database;
					var conn = tm.Connection;

					if (query != null)
					{
						var mode = query.FilterMode;
						// All three listed modes read IDs from XmlWhere into the temp table; any
						// other mode leaves the pivot unfiltered.
						if (mode == ElementsFilterMode.QueryWantedTable || mode == ElementsFilterMode.AdvancedQueryWantedTable || mode == ElementsFilterMode.XMLQueryWantedTable)
						{
							CreateTempTable1(db, conn, query.XmlWhere);
							whereClause = "EXISTS (SELECT * FROM #ElementTempTable tmp WHERE tmp.STAMM_BASE_ID = _main.STAMM_BASE_ID)";
						}
					}

					var languageText = language?.Replace("'", "''");
					// Four quotes are needed because the language sits in a literal inside the
					// N'...' dynamic SQL, which is itself inside the batch: x'y becomes x''''y,
					// the batch reads it as x''y, and exec reads x'y.
					var languageInnerText = language?.Replace("'", "''''");

					#region 
					// @cols accumulates bracketed codes ordered by posi, e.g. [A],[B]; isnull
					// avoids a leading comma on the first code. The string is then executed with
					// exec. Column 0 is matnr and column 1 objtext in the login language.
					string querry = $@"BEGIN
DECLARE @cols NVARCHAR(2000) , @sql nvarchar(4000)  
SELECT @cols = isnull(@cols + ',', '') + '[' + devs + ']'
FROM sys_codes where DATAGRP='SPRACHESYS' and SPRACHE='{languageText}'
ORDER BY posi
 SET @sql= N'SELECT matnr,objtext, '+@cols + ' from
 (select _main.STAMM_BASE_ID, _main.matnr, c.devs, case when not exists ( SELECT objtext FROM STAMM_DICTIONARY  d WHERE d.STAMM_BASE_ID =_main.STAMM_BASE_ID and sprache = c.devs) then 0 ELSE 1 end as dscr
  FROM STAMM_BASE _main, SYS_CODES c
  where {(string.IsNullOrEmpty(whereClause) ? string.Empty : $"{whereClause} and ")} c.DATAGRP=''SPRACHESYS'' and c.SPRACHE=''{languageInnerText}''
) p
PIVOT
(AVG(dscr) for devs in ('+@cols+')
) as pvt left outer join STAMM_DICTIONARY sd ON sd.STAMM_BASE_ID= pvt.STAMM_BASE_ID and sd.SPRACHE=''{languageInnerText}''';

exec (@sql);
END";

					using (var cmd = db.GetSqlStringCommand(querry))
					{
						// The pivot batch runs on the transaction's connection, so
						// #ElementTempTable from above is visible to the exec.
						cmd.CommandTimeout = CommandTimeout;
						cmd.Connection = conn;
						using (var reader = new NullableDataReader(cmd.ExecuteReader(CommandBehavior.Default)))
						{
							while (reader.Read())
							{
								var withoutDescriptionInfo = new WithoutDescriptionInfo {ElementID = reader.GetNullableString(0), Description = reader.GetNullableString(1)};
								// Columns from index 2 on are the pivoted languages; GetName
								// returns the language code, and a value above 0 becomes true.
								for (var i = 2; i < reader.FieldCount; i++)
								{
									withoutDescriptionInfo.WithoutDescription[reader.GetName(i)] = reader.GetInt32(i) > 0;
								}
								withoutDescriptionInfos.Add(withoutDescriptionInfo);
							}
						}
					}
					#endregion
				}
			}
			return withoutDescriptionInfos;
		}

		/// <summary> 
		/// This method gets the without description information for all elements.
		/// </summary>
		public ListOfWithoutDescriptionInfo GetWithoutDescriptionInfoAll(string language, IList<string> languageList)
		{
			// Checks all elements against the caller's language list.
			return GetWithoutDescriptionInfoFiltered(null, language, languageList);
		}

		/// <summary> 
		/// This method gets the without description information for filtered elements.
		/// </summary>
		public ListOfWithoutDescriptionInfo GetWithoutDescriptionInfoFiltered(FilterQuery filterElement, string language, IList<string> languageList)
		{
			var withoutDescriptionInfos = new ListOfWithoutDescriptionInfo();

			// A null language list returns the empty result before any database work.
			if (languageList == null)
			{
				return withoutDescriptionInfos;
			}

			var selLanguages = string.Empty;
			languageList.ForEach(x =>
			{
				// Each language is wrapped in brackets, with ] doubled so a code stays a single
				// identifier: ["A","B"] gives "[A],[B]". A null entry contributes "[]".
				selLanguages = ((string.IsNullOrEmpty(selLanguages) ? string.Empty : selLanguages + ",") + "[" + x?.Replace("]", "]]") + "]");
			});
			// An empty list produces no columns, and the pivot would have nothing to select, so it
			// returns early.
			if (string.IsNullOrEmpty(selLanguages))
			{
				return withoutDescriptionInfos;
			}

			// Cast to FilterElement, so filter objects of other types run the pivot unfiltered.
			var query = filterElement as FilterElement;
			var whereClause = string.Empty;
			var orderby = string.Empty;

			using (var scope = TransactionUtils.CreateTransactionScopeWrapper())
			{
				using (var tm = DataRepository.Provider.CreateTransaction())
				{
					var db = tm.Database;
					var conn = tm.Connection;

					if (query != null)
					{
						switch (query.FilterMode)
						{
							case ElementsFilterMode.QueryWantedTable:
								var filter = new FilterQueryBuilder(filterElement, LogicalOperatorType.OR);
								var whereString = string.IsNullOrEmpty(filter.WhereClause) ? string.Empty : $" Where {filter.WhereClause}";
								// Query mode copies the builder's matches into the temp table,
								// honouring the row limit, so the pivot below needs no parameters.
								var maxRowNumber = filterElement.MaxRowNumberUnlimited ? -1L : filterElement.MaxRowNumber;
								CreateTempTable(db, conn, maxRowNumber, whereString, filter.ParamsMapper, (object[])filter.ParamsValue);
								whereClause = "EXISTS (SELECT * FROM #ElementTempTable tmp WHERE tmp.STAMM_BASE_ID = _main.STAMM_BASE_ID)";

								break;
							case ElementsFilterMode.AdvancedQueryWantedTable:
							// Advanced and XML modes both take the IDs from XmlWhere.
							case ElementsFilterMode.XMLQueryWantedTable:
								CreateTempTable1(db, conn, query.XmlWhere);
								whereClause = "EXISTS (SELECT * FROM #ElementTempTable tmp WHERE tmp.STAMM_BASE_ID = _main.STAMM_BASE_ID)";
								break;
						}
					}

					// The language list is placed inside SET @cols='...', so its single quotes are
					// doubled once.
					var selLanguagesText = selLanguages.Replace("'", "''");
					var languageInnerText = language?.Replace("'", "''''");

					// @colplus turns the column list into a sum, e.g. [A],[B] into [A]+[B]. Here
					// dscr is 1 when a text is missing, so the final where keeps only elements
					// lacking a description in at least one listed language.
					string querry = $@"BEGIN
DECLARE @cols NVARCHAR(2000), @colplus NVARCHAR(2000) , @sql nvarchar(4000)  
SET @cols='{selLanguagesText}';
SET @colplus= REPLACE(''+@cols+'',',','+')
SET @sql= N'SELECT matnr,objtext, '+@cols + ' from
 (select _main.STAMM_BASE_ID, _main.matnr, c.devs, case when not exists ( SELECT objtext FROM STAMM_DICTIONARY  d WHERE d.STAMM_BASE_ID =_main.STAMM_BASE_ID and sprache = c.devs) then 1 ELSE 0 end as dscr
  FROM STAMM_BASE _main, SYS_CODES c
  where {(string.IsNullOrEmpty(whereClause) ? string.Empty : $"{whereClause} and ")} c.DATAGRP=''SPRACHESYS'' and c.SPRACHE=''{languageInnerText}''
) p
PIVOT
(AVG(dscr) for devs in ('+@cols+')
) as pvt left outer join STAMM_DICTIONARY sd ON sd.STAMM_BASE_ID= pvt.STAMM_BASE_ID and sd.SPRACHE=''{languageInnerText}''
where ('+@colplus+')>0';

exec (@sql);
END";

					using (var cmd = db.GetSqlStringCommand(querry))
					{
						cmd.CommandTimeout = CommandTimeout;
						cmd.Connection = conn;
						using (var reader = new NullableDataReader(cmd.ExecuteReader(CommandBehavior.Default)))
						{
							while (reader.Read())
							{
								var withoutDescriptionInfo = new WithoutDescriptionInfo { ElementID = reader.GetNullableString(0), Description = reader.GetNullableString(1) };
								for (var i = 2; i < reader.FieldCount; i++)
								{
									// A pivoted value above 0 marks that language's description as
									// missing for this element.
									withoutDescriptionInfo.WithoutDescription[reader.GetName(i)] = reader.GetInt32(i) > 0;
								}
								withoutDescriptionInfos.Add(withoutDescriptionInfo);
							}
						}
					}
				}
			}
			return withoutDescriptionInfos;
		}

		/// <summary>
		/// This method gets the calculation view names for the specified user
		/// </summary>
		/// <param name="userID">Current user ID</param>
		public IList<string> GetCalculationViewNames(Guid userID)
		{
			// Delegates to the system views repository under this module's key, passing false
			// through unchanged.
			return DataRepository.Repository<ISystemViewsRepository>(_CoreStartupInfo).GetViewNames(userID, moduleName, false);
		}

		/// <summary>
		/// This method gets the calculation view definition
		/// </summary>
		/// <param name="viewName">Calculation view name</param>
		/// <param name="language">Language ID</param>
		/// <param name="userID">Current user ID</param>
		public IList<ViewColumnDefinition> GetCalculationColumnDefinitions(string viewName, string language, Guid userID)
		{
			// Column definitions come from the same views repository and module key, in the
			// requested language.
			return DataRepository.Repository<ISystemViewsRepository>(_CoreStartupInfo).GetViewColumnDefinitions(moduleName, viewName, language, userID, false);
		}

		/// <summary> 
		/// This method gets Element attribute values.
		/// </summary>
		/// <param name="elementID">Element ID</param> 
		/// <param name="defaultLanguage">Default language</param>
		public ElementAttributeValues GetElementAttributeValues(Guid elementID, string language, string defaultLanguage)
		{
			// The single ID is wrapped for the batch query. A default KeyValuePair has a null
			// Value when the element returned no attributes, so an empty collection is returned
			// instead.
			Guid[] elementIDs = new Guid[] { elementID };
			KeyValuePair <Guid, ElementAttributeValues> elementAttributeValues = GetElementAttributeValuesTHS(elementIDs, language, defaultLanguage).FirstOrDefault();
			return elementAttributeValues.Value ?? new ElementAttributeValues();
		}

		/// <summary> 
		/// This method gets Element attribute values.
		/// </summary>
		/// <param name="elementIDs">Element IDs</param> 
		/// <param name="defaultLanguage">Default language</param>
		public IDictionary<Guid, ElementAttributeValues> GetElementAttributeValuesForElements(IEnumerable<Guid> elementIDs, string language, string defaultLanguage)
		{
			// Cursor-based batch that includes range values; the result is keyed by element ID.
			return GetElementAttributeValuesTHS(elementIDs, language, defaultLanguage);
		}

		/// <summary> 
		/// This method gets Element attribute values.
		/// </summary>
		/// <param name="elementID">Element ID</param> 
		/// <param name="defaultLanguage">Default language</param>
		/// <param name="localAttributeNames">Local attribute names</param>
		public ElementAttributeValues GetElementAttributeValues(Guid elementID, string language, string defaultLanguage, IList<string> localAttributeNames)
		{
			Guid[] elementIDs = new Guid[] { elementID };
			// Uses the name-filtered query, which returns only directly assigned attributes and no
			// range values.
			KeyValuePair<Guid, ElementAttributeValues> elementAttributeValues = GetElementAttributeValues(elementIDs, language, defaultLanguage, localAttributeNames).FirstOrDefault();
			return elementAttributeValues.Value ?? new ElementAttributeValues();
		}

		/// <summary> 
		/// This method gets the Element attribute values.
		/// </summary>
		/// <param name="elementIDs">Element IDs</param> 
		/// <param name="defaultLanguage">Default language</param>
		private IDictionary<Guid, ElementAttributeValues> GetElementAttributeValuesTHS(IEnumerable<Guid> elementIDs, string language, string defaultLanguage)
		{
			// The XML fragment has the vs/v/@a shape that the batch's nodes() calls read. Two
			// result sets come back: range values per attribute definition, then attribute rows.
			// The rows are combined into ElementAttributeValues per element.
			string XMLfromAttribute = CoreHelper.GetXMLFragment(elementIDs, true, "v", "a");
			using (var tm = DataRepository.Provider.CreateTransaction())
			{
				var db = tm.Database as SqlDatabase;
				var valuesDic = new Hashtable();
				IDictionary<Guid, ElementAttributeValues> elementAVDic = new Dictionary<Guid, ElementAttributeValues>();

				// A cursor walks each element from the XML list. It starts at the element's
				// classification, inserts that level's attribute definitions into #RESULTS, and
				// records their IDs in #AddtributeIdTable. It climbs to the PAREN classification
				// only while @WithAncessor is above zero, meaning some definition hangs on a
				// classification that is someone's parent; otherwise it stops after one level. The
				// element's values are then written onto the collected rows. Directly assigned
				// attributes not already collected are appended with negative sequence numbers.
				string sql = @"BEGIN

          declare @ID uniqueidentifier, @STAMM_BASE_ID uniqueidentifier, @ID2 uniqueidentifier, @WithAncessor int

        --Parent exists (use withAccessor) when Count>0
          select @WithAncessor = count(a.STAMM_CLASSIFICATION_id) from STAMM_ATTRDEF a where a.STAMM_CLASSIFICATION_ID  in (SELECT Paren from STAMM_CLASSIFICATION)


        -- insert input element Ids from xml string to temporary table
        --  IF OBJECT_ID('tempdb..#ElementIdTable') IS NOT NULL DROP TABLE #ElementIdTable

          --CREATE TABLE #ElementIdTable(
            --         [STAMM_BASE_ID] [uniqueidentifier] PRIMARY KEY
              --  ) ON [PRIMARY]

          -- use attribute-based XML structure to improve performance when the number of identifiers increases (Sam Sample).
          --INSERT INTO #ElementIdTable(STAMM_BASE_ID)
                    --SELECT [R].[nref].value('Value[1]', 'uniqueidentifier') STAMM_BASE_ID
                    --FROM  @XML_ITEMS.nodes('/Values') AS R(nref) OPTION (OPTIMIZE FOR ( @XML_ITEMS = NULL ))
            --INSERT INTO #ElementIdTable(STAMM_BASE_ID)
                    --SELECT  [R].[Value].value('.', 'uniqueidentifier') as STAMM_BASE_ID
                    --FROM  @XML_ITEMS.nodes('vs/v/@a') AS R(Value) OPTION (OPTIMIZE FOR ( @XML_ITEMS = NULL ))


        --  1) Attribute values

          IF OBJECT_ID('tempdb..#Results') IS NOT NULL DROP TABLE #Results
          CREATE TABLE #RESULTS (
               SequentialNumber integer NOT NULL IDENTITY (1,1),
               InternalElementID uniqueidentifier, 
               AttributeName nvarchar(20) COLLATE DATABASE_DEFAULT ,
               LocalAttributeID uniqueidentifier, 
               LocalAttributeValueID uniqueidentifier,
               STAMM_CLASSIFICATION_ID uniqueidentifier,
               Value nvarchar(120) COLLATE DATABASE_DEFAULT ,
               Description NVARCHAR(255) COLLATE DATABASE_DEFAULT ,
               AttributeType NVARCHAR(20) COLLATE DATABASE_DEFAULT ,
               RangeFrom float,
               Rangeto float,
               FORMAT nvarchar(20) COLLATE DATABASE_DEFAULT ,
               Unit int,
               ClassificationID uniqueidentifier,
               IsViewOnly integer,
               OutputLevel integer,
               Class nvarchar(255) COLLATE DATABASE_DEFAULT )

          IF OBJECT_ID('tempdb..#Results2') IS NOT NULL DROP TABLE #Results2
          CREATE TABLE #RESULTS2 (
               SequentialNumber integer,
               InternalElementID uniqueidentifier, 
               AttributeName nvarchar(20) COLLATE DATABASE_DEFAULT ,
               LocalAttributeID uniqueidentifier, 
               LocalAttributeValueID uniqueidentifier,
               STAMM_CLASSIFICATION_ID uniqueidentifier,
               Value nvarchar(120) COLLATE DATABASE_DEFAULT ,
               Description NVARCHAR(255) COLLATE DATABASE_DEFAULT ,
               AttributeType NVARCHAR(20) COLLATE DATABASE_DEFAULT ,
               RangeFrom float,
               Rangeto float,
               FORMAT nvarchar(20) COLLATE DATABASE_DEFAULT ,
               Unit int,
               ClassificationID uniqueidentifier,
               IsViewOnly integer,
               OutputLevel integer,
               Class nvarchar(255) COLLATE DATABASE_DEFAULT )

          IF OBJECT_ID('tempdb..#AddtributeIdTable') IS NOT NULL DROP TABLE #AddtributeIdTable
          CREATE TABLE #AddtributeIdTable (LocalAttributeID uniqueidentifier)

          --DECLARE t CURSOR FOR SELECT STAMM_BASE_ID from #ElementIdTable
          DECLARE t CURSOR FOR SELECT  [R].[Value].value('.', 'uniqueidentifier') as STAMM_BASE_ID
                    FROM  @XML_ITEMS.nodes('vs/v/@a') AS R(Value) OPTION (OPTIMIZE FOR ( @XML_ITEMS = NULL ))

          OPEN t

          FETCH NEXT FROM t INTO @STAMM_BASE_ID 
          while @@FETCH_STATUS=0
          begin

          DELETE FROM #results

          SELECT @ID =STAMM_CLASSIFICATION_ID FROM STAMM_BASE WHERE STAMM_BASE_ID=@STAMM_BASE_ID

          WHILE @ID is not null
               BEGIN
                 INSERT INTO #results(InternalElementID, LocalAttributeID,AttributeName,Description,AttributeType,RangeFrom,RangeTo,Format,Unit,ClassificationID,IsViewOnly,OutputLevel, Class)
                 select @STAMM_BASE_ID, ad.STAMM_ATTRDEF_ID,ad.NAME,addic.OBJTEXT,
                 ad.DATTYP,ad.RANGEVON,ad.RANGEBIS,ad.FORMAT,ad.SYSEINH, ad.STAMM_CLASSIFICATION_ID,
                 IsNull(ad.VIEWONLY, 0), ad.AUSGLEV,cldic.OBJTEXT
                 FROM STAMM_ATTRDEF ad 
                 inner join STAMM_CLASSIFICATION cl ON cl.STAMM_CLASSIFICATION_ID=ad.STAMM_CLASSIFICATION_ID
                 LEFT OUTER JOIN STAMM_ATTRDEFDICTIONARY addic ON addic.STAMM_ATTRDEF_ID=ad.STAMM_ATTRDEF_ID AND addic.SPRACHE=@LOGIN_SPRACHE
                 LEFT OUTER JOIN STAMM_CLASSDICTIONARY cldic ON cldic.STAMM_CLASSIFICATION_ID=ad.STAMM_CLASSIFICATION_ID AND cldic.SPRACHE=@LOGIN_SPRACHE
                 WHERE @ID =ad.STAMM_CLASSIFICATION_ID 
                 ORDER BY LFD desc;

        -- 2) Attribute value ranges
                INSERT INTO #AddtributeIdTable(LocalAttributeID) select ad.STAMM_ATTRDEF_ID FROM STAMM_ATTRDEF ad WHERE @ID =ad.STAMM_CLASSIFICATION_ID 
        		    and ad.STAMM_ATTRDEF_ID not in (SELECT LocalAttributeID FROM #AddtributeIdTable) ORDER BY LFD desc;

                 IF @WithAncessor > 0
                     SELECT @ID=PAREN FROM STAMM_CLASSIFICATION  WHERE STAMM_CLASSIFICATION_ID=@ID
                 ELSE 
                     SET @ID = null         
               END

          UPDATE res SET res.Value=CASE res.AttributeType WHEN 'T' THEN isNULL(vd.OBJTEXT,v.MWERT) ELSE v.MWERT END, 
                 res.LocalAttributeValueID=v.STAMM_ATTRVAL_ID, res.OutputLevel = v.AUSGLEV, res.IsViewOnly = IsNull(v.VIEWONLY, 0) FROM #results res
               INNER JOIN STAMM_ATTRVAL v ON v.STAMM_BASE_ID=@STAMM_BASE_ID AND v.STAMM_ATTRDEF_ID=res.LocalAttributeID
               LEFT OUTER JOIN STAMM_ATTRVALDICTIONARY vd ON vd.STAMM_ATTRVAL_ID=v.STAMM_ATTRVAL_ID AND vd.SPRACHE=@LOGIN_SPRACHE


          INSERT INTO #results2(SequentialNumber, InternalElementID, AttributeName, LocalAttributeID, LocalAttributeValueID, STAMM_CLASSIFICATION_ID, Value, Description, AttributeType, RangeFrom, Rangeto, FORMAT, Unit, ClassificationID, IsViewOnly, OutputLevel, Class)
          SELECT SequentialNumber, InternalElementID, AttributeName, LocalAttributeID, LocalAttributeValueID, STAMM_CLASSIFICATION_ID, Value, Description, AttributeType, RangeFrom, Rangeto, FORMAT, Unit, ClassificationID, IsViewOnly, OutputLevel, Class 
            FROM #RESULTS
          UNION
          SELECT (-1)*ROW_NUMBER() OVER(ORDER BY v.STAMM_ATTRDEF_ID) as SequentialNumber,@STAMM_BASE_ID,d.NAME,v.STAMM_ATTRDEF_ID, v.STAMM_ATTRVAL_ID,d.STAMM_CLASSIFICATION_ID,
            CASE d.DATTYP WHEN  'T' THEN isNULL(vd.OBJTEXT,v.MWERT) ELSE v.MWERT END,addic.OBJTEXT,
            d.DATTYP,d.RANGEVON,d.RANGEBIS,d.FORMAT,d.SYSEINH, d.STAMM_CLASSIFICATION_ID,
                 IsNull(v.VIEWONLY, 0), v.AUSGLEV,cldic.OBJTEXT
            FROM STAMM_ATTRVAL v INNER JOIN STAMM_ATTRDEF d ON v.STAMM_BASE_ID=@STAMM_BASE_ID AND v.STAMM_ATTRDEF_ID=d.STAMM_ATTRDEF_ID
             LEFT OUTER JOIN STAMM_ATTRVALDICTIONARY vd ON vd.STAMM_ATTRVAL_ID=v.STAMM_ATTRVAL_ID AND vd.SPRACHE=@LOGIN_SPRACHE
               LEFT OUTER JOIN STAMM_ATTRDEFDICTIONARY addic ON addic.STAMM_ATTRDEF_ID=d.STAMM_ATTRDEF_ID AND addic.SPRACHE=@LOGIN_SPRACHE
               LEFT OUTER JOIN STAMM_CLASSDICTIONARY cldic ON cldic.STAMM_CLASSIFICATION_ID=d.STAMM_CLASSIFICATION_ID AND cldic.SPRACHE=@LOGIN_SPRACHE
             WHERE v.STAMM_ATTRDEF_ID not in (select LocalAttributeID FROM #RESULTS)
           order by SequentialNumber desc


            FETCH NEXT FROM t INTO @STAMM_BASE_ID
          end
          CLOSE t
          DEALLOCATE t 

        -- 3)  return resluts

        -- value ranges
          SELECT r.STAMM_ATTRDEF_ID, r.MWERT as Value, coalesce(rd.OBJTEXT,rd0.OBJTEXT) as Description FROM dbo.STAMM_ATTRRANGEVAL r 
                     LEFT OUTER JOIN STAMM_ATTRRANGEVALDICTIONARY rd ON  rd.STAMM_ATTRRANGEVAL_ID=r.STAMM_ATTRRANGEVAL_ID AND rd.SPRACHE=@LOGIN_SPRACHE
                     LEFT OUTER JOIN STAMM_ATTRRANGEVALDICTIONARY rd0 ON  rd0.STAMM_ATTRRANGEVAL_ID=r.STAMM_ATTRRANGEVAL_ID AND rd0.SPRACHE=@SPRACHE
                     WHERE r.STAMM_ATTRDEF_ID in
                     (SELECT LocalAttributeID FROM #AddtributeIdTable
                            UNION
                       SELECT v.STAMM_ATTRDEF_ID FROM STAMM_ATTRVAL v 
                       JOIN STAMM_ATTRDEF d ON v.STAMM_ATTRDEF_ID=d.STAMM_ATTRDEF_ID
                       JOIN @XML_ITEMS.nodes('vs/v/@a') AS x(v) ON v.STAMM_BASE_ID = x.v.value('.', 'uniqueidentifier' ) --use XML vor Ranges (xyz-abc. T5151)
                     ) order by r.LFD; --sort by LFD in Ranges (xyz-abc. T3484)
        -- attribute values
          SELECT * FROM #RESULTS2

        END";
				// DELETE FROM #results clears rows for each element but not the IDENTITY counter,
				// so positive sequence numbers keep rising across the elements of one call.
				using (var cmd = db.GetSqlStringCommand(sql))
				{
					cmd.CommandTimeout = CommandTimeout;
					// The ID list travels as a single XML parameter, so any number of elements
					// needs only one round trip.
					db.AddInParameter(cmd, "@XML_ITEMS", DbType.Xml, XMLfromAttribute);
					db.AddInParameter(cmd, "@LOGIN_SPRACHE", DbType.String, language);
					// Range value descriptions prefer @LOGIN_SPRACHE and fall back to this default
					// language through COALESCE; other texts in this batch use the login language
					// only.
					db.AddInParameter(cmd, "@SPRACHE", DbType.String, defaultLanguage);

					using (var reader = new NullableDataReader(db.ExecuteReader(cmd)))
					{
						// first resultset: Get all value ranges for distinct attributes
						while (reader.Read())
						{
							// Range values grouped by definition ID as (value, description) pairs
							// in the batch's r.LFD order.
							var r = valuesDic[reader["STAMM_ATTRDEF_ID"]] as List<Tuple<string, string>>;
							if (r == null)
							{
								r = new List<Tuple<string, string>>();
								valuesDic.Add(reader["STAMM_ATTRDEF_ID"], r);
							}
							var t = new Tuple<string, string>(reader.GetNullableString("Value"), reader.GetNullableString("Description"));
							r.Add(t);
						}


						// second resultset: Get all elements and there attribute values
						if (reader.NextResult())
						{
							// The second result set is the #RESULTS2 attribute rows, mapped one
							// ElementAttributeValue per row.
							var elementAttributeValueRowMapper = ElementHelper.GetElementAttributeValueFullMap();
							while (reader.Read())
							{
								var value = elementAttributeValueRowMapper.MapRow(reader);
								// Only string-typed attributes receive range values; other types
								// keep an empty RangeValues list.
								if (value.IsString)
								{
									var vals = valuesDic[value.LocalAttributeID] as List<Tuple<string, string>>;
									if (vals != null)
									{
										foreach (var t in vals)
										{
											// A range value starting with ':' names a stored
											// custom query of TYPE 1 in SYS_CUSTOMQUERIES. End is
											// asked for a length one shorter than the value, e.g.
											// 5 characters of a 6-character entry.
											if(t.Item1.StartsWith(":"))
											{
												var querryName = t.Item1.End(t.Item1.Length - ":".Length);
												var customQueryRowMapper = CustomQueryHelper.GetFullMap();
												// Looked up through the same TransactionManager; TOP
												// 1 with SingleOrDefault yields one query or null.
												var customQuery = DataHelper.Query(tm, "Select TOP 1 * from SYS_CUSTOMQUERIES where TYPE = 1 and NAME=@Name", customQueryRowMapper, new { Name = querryName }).SingleOrDefault();
												if (customQuery != null && !string.IsNullOrEmpty(customQuery.Statement))
												{
													try
													{
														// Runs the stored statement as text; the first
														// column of each row becomes both value and
														// description of a range entry.
														using (var customreader = new NullableDataReader(tm.Database.ExecuteReader(CommandType.Text, customQuery.Statement)))
														{

															while (customreader.Read())
															{
																// Convert.ToString turns a DBNull cell into an empty
																// string.
																var column = Convert.ToString(customreader[0]);
																value.RangeValues.Add(new ElementRangeValue { Value = column, Description = column });
															}
														}
													}
													catch
													{

													}
												}
											}
											else
											{
												value.RangeValues.Add(new ElementRangeValue { Value = t.Item1, Description = t.Item2 });
											}
										}
									}
								}

								// SetValue receives the raw Value column, which for text
								// attributes is the login-language text or MWERT.
								value.SetValue(reader.GetNullableString("Value"));

								value.AcceptChanges();

								// Rows are grouped by element; the first row of an element creates
								// its collection.
								if (!elementAVDic.TryGetValue(value.InternalElementID, out ElementAttributeValues values))
								{
									values = new ElementAttributeValues();
									elementAVDic.Add(value.InternalElementID, values);
								}
								values.Add(value);
							}
						}
					}
				}
				return elementAVDic;
			}
		}

		private IDictionary<Guid, ElementAttributeValues> GetElementAttributeValuesTRD(IEnumerable<Guid> elementIDs, string language, string defaultLanguage)
		{
			// Build an XmlStringFragment that contains all the IDs that we want in our query
			string XMLfromAttribute = CoreHelper.GetXMLFragment(elementIDs, true, "v", "a");

			var valuesDic = new Hashtable();
			IDictionary<Guid, ElementAttributeValues> elementAVDic = new Dictionary<Guid, ElementAttributeValues>();
			// First statement: range values of definitions on the ancestor chain, UNION those of
			// directly assigned definitions; UNION drops exact duplicate rows, and the result is
			// ordered by definition LFD, then range LFD. Second statement: hierarchy rows numbered
			// positively by POSI desc, LFD desc; direct-only rows numbered negatively by LFD. All
			// are sorted by SequentialNumber descending. ROW_NUMBER is not partitioned, so
			// numbering runs across all requested elements.
			const string query = @"
                -- 1) 
                -- First query, get the attribute's range values
                -- CTE (Common Table Expression) definition to recursively get the parent classification rows
                -- Ancestors contains the recursive bit
                -- https://docs.microsoft.com/en-us/previous-versions/sql/sql-server-2008-r2/ms186243(v=sql.105)?redirectedfrom=MSDN
                -- PAREN: Parent ID to STAMM_CLASSIFICATION_ID
                -- STAMM_CLASSIFICATION_ID: The STAMM_CLASSIFICATION_ID
                -- POSI: the classification order
                -- ORIG_STAMM_BASE_ID: the STAMM_BASE_ID from inside the recursion
                WITH Ancestors (PAREN, STAMM_CLASSIFICATION_ID, POSI, ORIG_STAMM_BASE_ID) AS (
                    -- Get the classification based on the STAMM_BASE_ID input values
                    SELECT DISTINCT Classif.PAREN, Classif.STAMM_CLASSIFICATION_ID, Classif.POSI, Base.STAMM_BASE_ID
                      FROM STAMM_CLASSIFICATION AS Classif
                        JOIN STAMM_BASE AS Base ON Base.STAMM_CLASSIFICATION_ID = Classif.STAMM_CLASSIFICATION_ID
                        JOIN @XML_ITEMS.nodes('vs/v/@a') AS x(v) ON Base.STAMM_BASE_ID = x.v.value('.', 'uniqueidentifier' )
                    UNION ALL
                    -- This is the recursive bit that joins the ancestors with the definition
                    SELECT Classif.PAREN, Classif.STAMM_CLASSIFICATION_ID, Classif.POSI, def.ORIG_STAMM_BASE_ID
                      FROM STAMM_CLASSIFICATION AS Classif
                      INNER JOIN Ancestors AS def ON Classif.STAMM_CLASSIFICATION_ID = def.PAREN
                )
                -- Get the range value through the hierarchy
                SELECT DISTINCT AttrDef.STAMM_ATTRDEF_ID, AttrRangeVal.MWERT AS Value, COALESCE(AttrRangeValDictUser.OBJTEXT, AttrRangeValDictDefault.OBJTEXT) AS Description,AttrDef.LFD,AttrRangeVal.LFD --add LFDs for sort (T5151)
                  FROM Ancestors
                  -- xyz-abc 24.06.2020 JOIN STAMM_ATTRVAL AS AttrVal ON AttrVal.STAMM_BASE_ID = Ancestors.ORIG_STAMM_BASE_ID
                  JOIN STAMM_ATTRDEF AS AttrDef ON AttrDef.STAMM_CLASSIFICATION_ID = Ancestors.STAMM_CLASSIFICATION_ID -- xyz-abc 24.06.2020 OR AttrDef.STAMM_ATTRDEF_ID = AttrVal.STAMM_ATTRDEF_ID
                  JOIN STAMM_ATTRRANGEVAL AS AttrRangeVal ON AttrRangeVal.STAMM_ATTRDEF_ID = AttrDef.STAMM_ATTRDEF_ID
                  LEFT OUTER JOIN STAMM_ATTRRANGEVALDICTIONARY AS AttrRangeValDictUser ON AttrRangeValDictUser.STAMM_ATTRRANGEVAL_ID = AttrRangeVal.STAMM_ATTRRANGEVAL_ID AND AttrRangeValDictUser.SPRACHE = @LOGIN_SPRACHE
                  LEFT OUTER JOIN STAMM_ATTRRANGEVALDICTIONARY AS AttrRangeValDictDefault ON AttrRangeValDictDefault.STAMM_ATTRRANGEVAL_ID = AttrRangeVal.STAMM_ATTRRANGEVAL_ID AND AttrRangeValDictDefault.SPRACHE = @SPRACHE
                UNION
                  -- Get the range value via the directly assigned attributes -> via STAMM_ATTRVAL
                  SELECT DISTINCT AttrDef.STAMM_ATTRDEF_ID, AttrRangeVal.MWERT AS Value, COALESCE(AttrRangeValDictUser.OBJTEXT, AttrRangeValDictDefault.OBJTEXT) AS Description,AttrDef.LFD,AttrRangeVal.LFD --add LFDs for sort (T5151)
                  FROM STAMM_BASE AS Base
                  JOIN STAMM_ATTRVAL AS AttrVal ON AttrVal.STAMM_BASE_ID = Base.STAMM_BASE_ID
                  JOIN STAMM_ATTRDEF AS AttrDef ON AttrDef.STAMM_ATTRDEF_ID = AttrVal.STAMM_ATTRDEF_ID
                  JOIN STAMM_CLASSIFICATION AS Classif ON Classif.STAMM_CLASSIFICATION_ID = AttrDef.STAMM_CLASSIFICATION_ID
                  JOIN STAMM_ATTRRANGEVAL AS AttrRangeVal ON AttrRangeVal.STAMM_ATTRDEF_ID = AttrDef.STAMM_ATTRDEF_ID
                  LEFT OUTER JOIN STAMM_ATTRRANGEVALDICTIONARY AS AttrRangeValDictUser ON AttrRangeValDictUser.STAMM_ATTRRANGEVAL_ID = AttrRangeVal.STAMM_ATTRRANGEVAL_ID AND AttrRangeValDictUser.SPRACHE = @LOGIN_SPRACHE
                  LEFT OUTER JOIN STAMM_ATTRRANGEVALDICTIONARY AS AttrRangeValDictDefault ON AttrRangeValDictDefault.STAMM_ATTRRANGEVAL_ID = AttrRangeVal.STAMM_ATTRRANGEVAL_ID AND AttrRangeValDictDefault.SPRACHE = @SPRACHE
                  JOIN @XML_ITEMS.nodes('vs/v/@a') AS x(v) ON Base.STAMM_BASE_ID = x.v.value('.', 'uniqueidentifier' )
                ORDER BY AttrDef.LFD,AttrRangeVal.LFD; --add LFDs for sort (T5151)
                -- 2) 
                -- Second query for the local attribute definitions
                  -- PAREN: Parent ID to STAMM_CLASSIFICATION_ID
                  -- STAMM_CLASSIFICATION_ID: The STAMM_CLASSIFICATION_ID
                  -- POSI: the classification order
                  -- ORIG_STAMM_BASE_ID: the STAMM_BASE_ID from inside the recursion
                WITH Ancestors (PAREN, STAMM_CLASSIFICATION_ID, POSI, ORIG_STAMM_BASE_ID) AS (
                    -- Get the classification based on the STAMM_BASE_ID input values
                    SELECT DISTINCT Classif.PAREN, Classif.STAMM_CLASSIFICATION_ID, Classif.POSI, Base.STAMM_BASE_ID
                      FROM STAMM_CLASSIFICATION AS Classif
                        JOIN STAMM_BASE AS Base ON Base.STAMM_CLASSIFICATION_ID = Classif.STAMM_CLASSIFICATION_ID
                        JOIN @XML_ITEMS.nodes('vs/v/@a') AS x(v) ON Base.STAMM_BASE_ID = x.v.value('.', 'uniqueidentifier' )
                    UNION ALL
                    -- This is the recursive bit that joins the ancestors with the definition
                    SELECT Classif.PAREN, Classif.STAMM_CLASSIFICATION_ID, Classif.POSI, def.ORIG_STAMM_BASE_ID
                      FROM STAMM_CLASSIFICATION AS Classif
                      INNER JOIN Ancestors AS def ON Classif.STAMM_CLASSIFICATION_ID = def.PAREN
                )
                SELECT SequentialNumber, InternalElementID, AttributeName, LocalAttributeID, LocalAttributeValueID, STAMM_CLASSIFICATION_ID, Value, Description, AttributeType, RangeFrom, Rangeto, Format, Unit, ClassificationID, 
                        IsViewOnly, OutputLevel, Class
                FROM
                (
                  -- Select the attribute definitions via the classification hierarchy
                  SELECT ROW_NUMBER() OVER(ORDER BY Ancestors.POSI DESC, AttrDef.LFD DESC) AS 'SequentialNumber'
                    , Ancestors.ORIG_STAMM_BASE_ID AS InternalElementID
                    , AttrDef.NAME AS AttributeName
                    , AttrDef.STAMM_ATTRDEF_ID AS LocalAttributeID
                    , AttrVal.STAMM_ATTRVAL_ID AS LocalAttributeValueID
                    , NULL AS STAMM_CLASSIFICATION_ID
                    , CASE AttrDef.DATTYP WHEN 'T' THEN isNULL(AttrValDictUser.OBJTEXT, AttrVal.MWERT) ELSE AttrVal.MWERT END AS Value
                    , COALESCE(AttrDefDictUser.OBJTEXT, AttrDefDictDefault.OBJTEXT) AS Description
                    , AttrDef.DATTYP AS AttributeType
                    , AttrDef.RANGEVON AS RangeFrom
                    , AttrDef.RANGEBIS AS Rangeto
                    , AttrDef.FORMAT
                    , AttrDef.SYSEINH AS Unit
                    , AttrDef.STAMM_CLASSIFICATION_ID AS ClassificationID
                    , ISNULL(AttrVal.ViewOnly,IsNull(AttrDef.VIEWONLY, 0)) AS IsViewOnly
                    , ISNULL(AttrVal.AUSGLEV,AttrDef.AUSGLEV) AS OutputLevel
                    , COALESCE(ClassifUser.OBJTEXT, ClassifDefault.OBJTEXT) AS Class
                  FROM Ancestors
                    JOIN STAMM_ATTRDEF AS AttrDef ON AttrDef.STAMM_CLASSIFICATION_ID = Ancestors.STAMM_CLASSIFICATION_ID
                    LEFT OUTER JOIN STAMM_CLASSDICTIONARY AS ClassifUser ON ClassifUser.STAMM_CLASSIFICATION_ID = AttrDef.STAMM_CLASSIFICATION_ID AND ClassifUser.SPRACHE = @LOGIN_SPRACHE
                    LEFT OUTER JOIN STAMM_CLASSDICTIONARY AS ClassifDefault ON ClassifDefault.STAMM_CLASSIFICATION_ID = AttrDef.STAMM_CLASSIFICATION_ID AND ClassifDefault.SPRACHE = @SPRACHE
                    LEFT OUTER JOIN STAMM_ATTRVAL AS AttrVal ON AttrVal.STAMM_BASE_ID = Ancestors.ORIG_STAMM_BASE_ID AND AttrVal.STAMM_ATTRDEF_ID = AttrDef.STAMM_ATTRDEF_ID
                    LEFT OUTER JOIN STAMM_ATTRDEFDICTIONARY AS AttrDefDictUser ON AttrDefDictUser.STAMM_ATTRDEF_ID = AttrDef.STAMM_ATTRDEF_ID AND AttrDefDictUser.SPRACHE = @LOGIN_SPRACHE
                    LEFT OUTER JOIN STAMM_ATTRDEFDICTIONARY AS AttrDefDictDefault ON AttrDefDictDefault.STAMM_ATTRDEF_ID = AttrDef.STAMM_ATTRDEF_ID AND AttrDefDictDefault.SPRACHE = @SPRACHE
                    LEFT OUTER JOIN STAMM_CLASSDICTIONARY AS ClassDictUser ON ClassDictUser.STAMM_CLASSIFICATION_ID = Ancestors.STAMM_CLASSIFICATION_ID AND ClassDictUser.SPRACHE = @LOGIN_SPRACHE
                    LEFT OUTER JOIN STAMM_CLASSDICTIONARY AS ClassDictDefault ON ClassDictDefault.STAMM_CLASSIFICATION_ID = Ancestors.STAMM_CLASSIFICATION_ID AND ClassDictDefault.SPRACHE = @SPRACHE
                    LEFT OUTER JOIN STAMM_ATTRVALDICTIONARY AS AttrValDictUser ON AttrValDictUser.STAMM_ATTRVAL_ID = AttrVal.STAMM_ATTRVAL_ID AND AttrValDictUser.SPRACHE = @LOGIN_SPRACHE
                    LEFT OUTER JOIN STAMM_ATTRVALDICTIONARY AS AttrValDictDefault ON AttrValDictDefault.STAMM_ATTRVAL_ID = AttrVal.STAMM_ATTRVAL_ID AND AttrValDictDefault.SPRACHE = @SPRACHE
                  UNION ALL
                  -- Select the attributes that are directly assigned to the element
                  SELECT (-1)*ROW_NUMBER() OVER(ORDER BY AttrDef.LFD) AS 'SequentialNumber'
                    , Base.STAMM_BASE_ID AS InternalElementID
                    , AttrDef.NAME AS AttributeName
                    , AttrDef.STAMM_ATTRDEF_ID AS LocalAttributeID
                    , AttrVal.STAMM_ATTRVAL_ID AS LocalAttributeValueID
                    , AttrDef.STAMM_CLASSIFICATION_ID
                    , CASE AttrDef.DATTYP WHEN 'T' THEN isNULL(AttrValDictUser.OBJTEXT, AttrVal.MWERT) ELSE AttrVal.MWERT END AS Value
                    , COALESCE(AttrDefDictUser.OBJTEXT, AttrDefDictDefault.OBJTEXT) AS Description
                    , AttrDef.DATTYP AS AttributeType
                    , AttrDef.RANGEVON AS RangeFrom
                    , AttrDef.RANGEBIS AS Rangeto
                    , AttrDef.FORMAT
                    , AttrDef.SYSEINH AS Unit
                    , AttrDef.STAMM_CLASSIFICATION_ID AS ClassificationID
                    , ISNULL(AttrVal.ViewOnly,IsNull(AttrDef.VIEWONLY, 0)) AS IsViewOnly
                    , ISNULL(AttrVal.AUSGLEV,AttrDef.AUSGLEV) AS OutputLevel                        
                    , COALESCE(ClassifUser.OBJTEXT, ClassifDefault.OBJTEXT) AS Class
                    FROM STAMM_BASE AS Base
                      JOIN STAMM_ATTRVAL AS AttrVal ON AttrVal.STAMM_BASE_ID = Base.STAMM_BASE_ID
                      JOIN STAMM_ATTRDEF AS AttrDef ON AttrDef.STAMM_ATTRDEF_ID = AttrVal.STAMM_ATTRDEF_ID
                      LEFT OUTER JOIN STAMM_CLASSDICTIONARY AS ClassifUser ON ClassifUser.STAMM_CLASSIFICATION_ID = AttrDef.STAMM_CLASSIFICATION_ID AND ClassifUser.SPRACHE = @LOGIN_SPRACHE
                      LEFT OUTER JOIN STAMM_CLASSDICTIONARY AS ClassifDefault ON ClassifDefault.STAMM_CLASSIFICATION_ID = AttrDef.STAMM_CLASSIFICATION_ID AND ClassifDefault.SPRACHE = @SPRACHE
                      LEFT OUTER JOIN STAMM_ATTRVALDICTIONARY AS AttrValDictUser ON AttrValDictUser.STAMM_ATTRVAL_ID = AttrVal.STAMM_ATTRVAL_ID AND AttrValDictUser.SPRACHE = @LOGIN_SPRACHE
                      LEFT OUTER JOIN STAMM_ATTRVALDICTIONARY AS AttrValDictDefault ON AttrValDictDefault.STAMM_ATTRVAL_ID = AttrVal.STAMM_ATTRVAL_ID AND AttrValDictDefault.SPRACHE = @SPRACHE
                      LEFT OUTER JOIN STAMM_ATTRDEFDICTIONARY AS AttrDefDictUser ON AttrDefDictUser.STAMM_ATTRDEF_ID = AttrDef.STAMM_ATTRDEF_ID AND AttrDefDictUser.SPRACHE = @LOGIN_SPRACHE
                      LEFT OUTER JOIN STAMM_ATTRDEFDICTIONARY AS AttrDefDictDefault ON AttrDefDictDefault.STAMM_ATTRDEF_ID = AttrDef.STAMM_ATTRDEF_ID AND AttrDefDictDefault.SPRACHE = @SPRACHE
                      JOIN @XML_ITEMS.nodes('vs/v/@a') AS x(v) ON Base.STAMM_BASE_ID = x.v.value('.', 'uniqueidentifier' )
                      WHERE AttrDef.STAMM_ATTRDEF_ID NOT IN
                      (
                        -- Exclude the attributes that are found via the classification hierarchy
                        SELECT AttrDef.STAMM_ATTRDEF_ID FROM Ancestors
                          JOIN STAMM_ATTRDEF AS AttrDef ON AttrDef.STAMM_CLASSIFICATION_ID = Ancestors.STAMM_CLASSIFICATION_ID
                                and Ancestors.ORIG_STAMM_BASE_ID=Base.STAMM_BASE_ID
                      )
                ) Result
                ORDER BY Result.SequentialNumber DESC
";
			using (var tm = DataRepository.Provider.CreateTransaction())
			{
				var db = tm.Database as SqlDatabase;

				using (var cmd = db.GetSqlStringCommand(query))
				{
					cmd.CommandTimeout = CommandTimeout;
					// Same three parameters as the cursor batch; here both @LOGIN_SPRACHE and
					// @SPRACHE are used for every text column.
					db.AddInParameter(cmd, "@XML_ITEMS", DbType.Xml, XMLfromAttribute);
					db.AddInParameter(cmd, "@LOGIN_SPRACHE", DbType.String, language);
					db.AddInParameter(cmd, "@SPRACHE", DbType.String, defaultLanguage);

					using (var reader = new NullableDataReader(db.ExecuteReader(cmd)))
					{
						// first resultset: Get all value ranges for distinct attributes
						while (reader.Read())
						{
							// Range values grouped per definition ID in the statement's LFD order,
							// as in the cursor variant.
							var r = valuesDic[reader["STAMM_ATTRDEF_ID"]] as List<Tuple<string, string>>;
							if (r == null)
							{
								r = new List<Tuple<string, string>>();
								valuesDic.Add(reader["STAMM_ATTRDEF_ID"], r);
							}
							var t = new Tuple<string, string>(reader.GetNullableString("Value"), reader.GetNullableString("Description"));
							r.Add(t);
						}


						// second resultset: Get all elements and there attribute values
						if (reader.NextResult())
						{
							var elementAttributeValueRowMapper = ElementHelper.GetElementAttributeValueFullMap();
							while (reader.Read())
							{
								var value = elementAttributeValueRowMapper.MapRow(reader);
								// From here on the handling matches GetElementAttributeValuesTHS,
								// including ':' custom-query expansion for string attributes.
								if (value.IsString)
								{
									var vals = valuesDic[value.LocalAttributeID] as List<Tuple<string, string>>;
									if (vals != null)
									{
										foreach (var t in vals)
										{
											if (t.Item1.StartsWith(":"))
											{
												var querryName = t.Item1.End(t.Item1.Length - ":".Length);
												var customQueryRowMapper = CustomQueryHelper.GetFullMap();
												var customQuery = DataHelper.Query(tm, "Select TOP 1 * from SYS_CUSTOMQUERIES where TYPE = 1 and NAME=@Name", customQueryRowMapper, new { Name = querryName }).SingleOrDefault();
												if (customQuery != null && !string.IsNullOrEmpty(customQuery.Statement))
												{
													try
													{
														// The custom statement runs through the same
														// TransactionManager's database, and its first
														// column fills value and description.
														using (var customreader = new NullableDataReader(tm.Database.ExecuteReader(CommandType.Text, customQuery.Statement)))
														{

															while (customreader.Read())
															{
																var column = Convert.ToString(customreader[0]);
																value.RangeValues.Add(new ElementRangeValue { Value = column, Description = column });
															}
														}
													}
													catch
													{

													}
												}
											}
											else
											{
												value.RangeValues.Add(new ElementRangeValue { Value = t.Item1, Description = t.Item2 });
											}
										}
									}
								}

								value.SetValue(reader.GetNullableString("Value"));

								value.AcceptChanges();

								// Grouped by element, so the caller can re-key the groups by
								// configuration item.
								if (!elementAVDic.TryGetValue(value.InternalElementID, out ElementAttributeValues values))
								{
									values = new ElementAttributeValues();
									elementAVDic.Add(value.InternalElementID, values);
								}
								values.Add(value);
							}
						}
					}
				}
				return elementAVDic;
			}
		}

		/// <summary>
		/// This method switch local attribute value
		/// </summary>
		public CoreErrorInfo SwitchLocalAttributeValue(bool active, Guid internalElementID, Guid internalAttributeID)
		{
			// Activating inserts a STAMM_ATTRVAL row for the element and definition, copying
			// VIEWONLY and AUSGLEV defaults from the definition and leaving MWERT unset.
			// Deactivating deletes that row. There is no explicit transaction; the result is null
			// on success, or a CoreErrorInfo wrapping the exception.
			var db = DataRepository.Provider.CurrentDatabase as Database;
			const string sql = @"BEGIN
      declare @VIEWONLY int, @AUSGLEV int
      IF CAST(@ACTIVE AS BIT) = 1
      BEGIN
            SELECT @VIEWONLY=VIEWONLY , @AUSGLEV=AUSGLEV FROM dbo.STAMM_ATTRDEF WHERE STAMM_ATTRDEF_ID=@STAMM_ATTRDEF_ID

            INSERT into dbo.STAMM_ATTRVAL (STAMM_BASE_ID,STAMM_ATTRDEF_ID,VIEWONLY,AUSGLEV,REC_USER,CHG_USER)
                  VALUES (@STAMM_BASE_ID,@STAMM_ATTRDEF_ID,@VIEWONLY,@AUSGLEV,@LOGUSER,@LOGUSER)
      END
      ELSE
            DELETE FROM dbo.STAMM_ATTRVAL WHERE STAMM_BASE_ID=@STAMM_BASE_ID AND STAMM_ATTRDEF_ID=@STAMM_ATTRDEF_ID

END
";
			CoreErrorInfo errorInfo = null;
			try
			{
				using (var cmd = db.GetSqlStringCommand(sql))
				{
					cmd.CommandTimeout = CommandTimeout;
					db.AddInParameter(cmd, "@STAMM_BASE_ID", DbType.Guid, internalElementID);
					db.AddInParameter(cmd, "@STAMM_ATTRDEF_ID", DbType.Guid, internalAttributeID);
					// rec_chg_user is DBNull.Value when no login user exists, so REC_USER and
					// CHG_USER are written as NULL.
					db.AddInParameter(cmd, "@LOGUSER", DbType.Guid, rec_chg_user);
					// @ACTIVE is cast to BIT in the batch, so any true value selects the insert
					// branch.
					db.AddInParameter(cmd, "@ACTIVE", DbType.Boolean, active);

					db.ExecuteNonQuery(cmd);

				}
			}
			catch (Exception ex)
			{
				errorInfo = new CoreErrorInfo(ex);
			}
			return errorInfo;
		}

		/// <summary>
		/// This method saves Element attribute value
		/// </summary>
		public SaveElementAttributeValueResponse Save(ElementAttributeValue item, string defaultLanguage)
		{
			// Saves one attribute value by upsert within its own transaction; failures are
			// reported through response.ErrorInfo rather than thrown.
			var response = new SaveElementAttributeValueResponse();

			try
			{
				using (var tm = DataRepository.Provider.CreateTransaction())
				{
					tm.BeginTransaction();

					// An empty value on a non-view-only attribute is handled first. A hierarchy
					// attribute (@POS >= 0) loses its value row. A directly assigned one (@POS <
					// 0) keeps its row with MWERT cleared and, for text, its translations removed.
					// Text attributes write MWERT, truncated to 120 characters, only in the
					// default language or when it is empty; the per-language text goes to
					// STAMM_ATTRVALDICTIONARY. The no-op UPDATE SET MWERT = MWERT sets @@ROWCOUNT
					// by whether the row exists, which decides the insert.
					using (var cmd = tm.Database.GetSqlStringCommand(@"BEGIN
-- 26.06.2020 {xyz-def
DECLARE @MWERT NVARCHAR(120);

IF ((ISNULL(@VALUE, '') = '') AND (@VIEWONLY = 0))  
BEGIN
-- if value empty and attribute is attribute definitions via the classification hierarchy, then delete this value
   IF @POS >= 0
   BEGIN 
        DELETE FROM STAMM_ATTRVAL WHERE STAMM_ATTRVAL_ID=@STAMM_ATTRVAL_ID
   END
   ELSE
   BEGIN
-- if attribute is directly assigned to the element
      IF @DATATYPE='T'
          DELETE FROM STAMM_ATTRVALDICTIONARY  WHERE STAMM_ATTRVAL_ID=@STAMM_ATTRVAL_ID

      UPDATE STAMM_ATTRVAL SET MWERT = @VALUE, CHG_USER=@LOGUSER, CHG_DATE=GETUTCDATE() WHERE STAMM_ATTRVAL_ID=@STAMM_ATTRVAL_ID
   END   

   RETURN
END
-- }

    
IF @DATATYPE='T'
BEGIN

  --UPDATE STAMM_ATTRVAL SET MWERT = isNULL(MWERT,SUBSTRING(@VALUE, 1,120)), VIEWONLY=@VIEWONLY, AUSGLEV=@AUSGLEV, CHG_USER=@LOGUSER, CHG_DATE=GETUTCDATE()
                --WHERE STAMM_ATTRVAL_ID=@STAMM_ATTRVAL_ID

  SELECT @MWERT = MWERT FROM STAMM_ATTRVAL WHERE STAMM_ATTRVAL_ID=@STAMM_ATTRVAL_ID

  IF @DEFAULT_LANGUAGE = @SPRACHE OR ISNULL(@MWERT, '') = ''
    UPDATE STAMM_ATTRVAL SET MWERT = IIF(@VALUE = NULL, NULL, SUBSTRING(@VALUE,1,120)), VIEWONLY=@VIEWONLY, AUSGLEV=@AUSGLEV, CHG_USER=@LOGUSER, CHG_DATE=GETUTCDATE()
                WHERE STAMM_ATTRVAL_ID=@STAMM_ATTRVAL_ID

  UPDATE STAMM_ATTRVAL SET MWERT = MWERT WHERE STAMM_ATTRVAL_ID=@STAMM_ATTRVAL_ID

  IF @@ROWCOUNT=0
                INSERT INTO STAMM_ATTRVAL(STAMM_ATTRVAL_ID,STAMM_BASE_ID,STAMM_ATTRDEF_ID,MWERT,VIEWONLY,AUSGLEV,REC_USER,CHG_USER)
                               VALUES (@STAMM_ATTRVAL_ID,@STAMM_BASE_ID,@STAMM_ATTRDEF_ID,SUBSTRING(@VALUE, 1,120),@VIEWONLY,@AUSGLEV,@LOGUSER,@LOGUSER)


  UPDATE STAMM_ATTRVALDICTIONARY SET OBJTEXT =@VALUE, CHG_USER=@LOGUSER, CHG_DATE=GETUTCDATE() WHERE
                SPRACHE= @SPRACHE AND STAMM_ATTRVAL_ID=@STAMM_ATTRVAL_ID
  IF @@ROWCOUNT=0
                INSERT INTO STAMM_ATTRVALDICTIONARY (STAMM_ATTRVAL_ID,SPRACHE,OBJTEXT,REC_USER,CHG_USER)
                               VALUES (@STAMM_ATTRVAL_ID,@SPRACHE,@VALUE,@LOGUSER,@LOGUSER)
END
ELSE
BEGIN
  UPDATE STAMM_ATTRVAL SET MWERT = @VALUE, VIEWONLY=@VIEWONLY, AUSGLEV=@AUSGLEV, CHG_USER=@LOGUSER, CHG_DATE=GETUTCDATE()
                WHERE STAMM_ATTRVAL_ID=@STAMM_ATTRVAL_ID


  IF @@ROWCOUNT=0
                INSERT INTO STAMM_ATTRVAL(STAMM_ATTRVAL_ID,STAMM_BASE_ID,STAMM_ATTRDEF_ID,MWERT,VIEWONLY,AUSGLEV,REC_USER,CHG_USER)
                              VALUES (@STAMM_ATTRVAL_ID,@STAMM_BASE_ID,@STAMM_ATTRDEF_ID,@VALUE,@VIEWONLY,@AUSGLEV,@LOGUSER,@LOGUSER)
END
END"))
					{
						cmd.CommandTimeout = CommandTimeout;
						// An existing value row keeps its ID; otherwise a new Guid is used, so the
						// insert branches create the row under this ID.
						var newGuid = item.LocalAttributeValueID ?? DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid();

						// 'T' selects the text branches of the batch; every other type is sent as
						// '*'.
						tm.Database.AddInParameter(cmd, "@DATATYPE", DbType.String, item.IsText ? "T" : "*");
						tm.Database.AddInParameter(cmd, "@STAMM_ATTRDEF_ID", DbType.Guid, item.LocalAttributeID);
						tm.Database.AddInParameter(cmd, "@STAMM_ATTRVAL_ID", DbType.Guid, newGuid);
						tm.Database.AddInParameter(cmd, "@STAMM_BASE_ID", DbType.Guid, item.InternalElementID);
						tm.Database.AddInParameter(cmd, "@VIEWONLY", DbType.Int32, item.IsViewOnly ? 1 : 0);
						tm.Database.AddInParameter(cmd, "@AUSGLEV", DbType.Int32, item.OutputLevel);

						var stValue = item.GetStringValue();
						// Empty strings become null, so the batch's ISNULL(@VALUE,'') test and the
						// inserts treat them as no value.
						if(string.IsNullOrEmpty(stValue))
						{
							stValue = null;
						}

						tm.Database.AddInParameter(cmd, "@VALUE", DbType.String, stValue);
						// The text row's language is the login language captured at construction;
						// defaultLanguage only decides whether MWERT is overwritten.
						tm.Database.AddInParameter(cmd, "@SPRACHE", DbType.String, loginLanguage);
						tm.Database.AddInParameter(cmd, "@LOGUSER", DbType.Guid, rec_chg_user);

						tm.Database.AddInParameter(cmd, "@DEFAULT_LANGUAGE", DbType.String, defaultLanguage);
						// The sign of SequentialNumber tells the batch where the attribute comes
						// from: negative means directly assigned, zero or more means from the
						// classification hierarchy.
						tm.Database.AddInParameter(cmd, "@POS", DbType.Int32, item.SequentialNumber);

						try
						{
							Utility.ExecuteNonQuery(tm, cmd);
							tm.Commit();
							// NewID is the row ID when a value was written or the attribute is
							// directly assigned, and null otherwise. Example: sequence 3, empty
							// value, not view-only means the row is deleted and NewID is null;
							// sequence -2 with an empty value keeps the row and returns newGuid.
							response.ObjectData = new ObjectElementAttributeValueResponse
							{
								OldID = item.LocalAttributeValueID,
								NewID = stValue != null || item.SequentialNumber < 0 ? newGuid : (Guid?)null
							};
						}
						catch (Exception)
						{
							// Rolls back, then rethrows to the outer catch, which turns the
							// exception into the response's ErrorInfo.
							tm.Rollback();
							throw;
						}
					}
				}
			}
			catch (Exception e)
			{
				response.ErrorInfo = new CoreErrorInfo(e);
			}

			return response;
		}

		/// <summary>  
		/// This method copies element from the specified element. 
		/// </summary> 
		public ElementsResponse Copy(Guid copyFromInternalElementID, CopyElementSettings copySettings)
		{
			// Copies an element and the satellite data chosen in copySettings with one batch,
			// inside a transaction scope and an explicit transaction, then reads the new element
			// back.
			var response = new ElementsResponse();

			using (var tscope = TransactionUtils.CreateTransactionScopeWrapper())
			{
				try
				{
					using (var tm = DataRepository.Provider.CreateTransaction())
					{
						tm.BeginTransaction();

						// The copy clears FO_CONFIGURATOR_ID and STAMM_BAUKASTENKP_ID, and drops
						// an ALTERNATIVEREF pointing at the element itself. The new description is
						// inserted in @SPRACHE, and taking over the dictionary skips that language
						// to avoid a second row. Attribute translations are matched old to new by
						// definition ID. Calculation and material rows get sequential IDs one at a
						// time through #GUID_SEQ, because newsequentialid() is allowed only as a
						// column default.
						string sql = @"BEGIN
    DECLARE @oldCalcID uniqueidentifier, @newCalcID uniqueidentifier
    IF OBJECT_ID('tempdb..#CALC') IS NOT NULL DROP TABLE #CALC 
    IF OBJECT_ID('tempdb..#GUID_SEQ') IS NOT NULL DROP TABLE #GUID_SEQ    
    CREATE TABLE #GUID_SEQ(
         [id] [uniqueidentifier] NULL DEFAULT (newsequentialid()),
         [name] [varchar](50)  COLLATE DATABASE_DEFAULT )
 
        --07.05.2021 abc. T4160 Kostengruppe beim Kopieren hinzugefügt, StatusLK ausgeschlossen
       INSERT INTO STAMM_BASE (STAMM_BASE_ID,STAMM_PRODGRP_ID,MATNR,BGRNR,MATART,BUSIFIELD,BESCHART,MEINHEIT,TYPFLAG,GLIEDERP,LANGLAUF,AUSGLEV,GEPREIST,
       NOTIZ,STAMM_CLASSIFICATION_ID,SACHBER,STLMATNR,ZEICHNGNR,FO_CONFIGURATOR_ID,STAMM_BAUKASTENKP_ID,LIEFERZEIT,GEWICHT,MGKOSTENGRP,MENGEHERKUNFT,BOOLS,
       PRODPRGRP,PAREN,FREMDP,STAMM_FIRMA_ID,DEPARTMENT,FIX,SCRIPTID,FLAGS,REFERENZTEXT,ENTRYPOINT,HIDEINNAVIGATOR,PRICEFAMILY,CELOADALWAYS,SERVICEELEMENT,
       SERVICEID,CONSTRTYPE,REC_USER,CHG_USER,FREEITEM,SUMITEM,ALTERNATIVEREF)
       SELECT @newID,@NewProductGroupID,@newMATNR,@BGRNR,MATART,BUSIFIELD,BESCHART,MEINHEIT,TYPFLAG,GLIEDERP,LANGLAUF,AUSGLEV,@IsPriced,
       NOTIZ,STAMM_CLASSIFICATION_ID,SACHBER,STLMATNR,ZEICHNGNR,NULL,NULL,LIEFERZEIT,GEWICHT,MGKOSTENGRP,MENGEHERKUNFT,BOOLS,PRODPRGRP,
       PAREN,FREMDP,STAMM_FIRMA_ID,DEPARTMENT,FIX,SCRIPTID,FLAGS,REFERENZTEXT,ENTRYPOINT,HIDEINNAVIGATOR,PRICEFAMILY,CELOADALWAYS,SERVICEELEMENT,
       SERVICEID,CONSTRTYPE,@LOGUSER,@LOGUSER,FREEITEM,SUMITEM,
        CASE WHEN ALTERNATIVEREF = STAMM_BASE_ID THEN NULL ELSE ALTERNATIVEREF END FROM STAMM_BASE WHERE STAMM_BASE_ID=@oldID
 
       if @TakeOverDictionary=1
           INSERT INTO STAMM_DICTIONARY (STAMM_BASE_ID,SPRACHE,OBJTEXT,REC_USER,CHG_USER)
           SELECT @newID,SPRACHE,OBJTEXT,@LOGUSER,@LOGUSER FROM STAMM_DICTIONARY WHERE STAMM_BASE_ID=@oldID and SPRACHE !=@SPRACHE
       

       INSERT INTO STAMM_DICTIONARY (STAMM_BASE_ID,SPRACHE,OBJTEXT,REC_USER,CHG_USER)
       VALUES (@newID,@SPRACHE,@DESCRIPTION,@LOGUSER,@LOGUSER)
 

       INSERT INTO STAMM_ATTRVAL (STAMM_BASE_ID,STAMM_ATTRDEF_ID,MWERT,VIEWONLY,AUSGLEV,REC_USER,CHG_USER)
       SELECT @newID,STAMM_ATTRDEF_ID,MWERT,VIEWONLY,AUSGLEV,@LOGUSER,@LOGUSER FROM STAMM_ATTRVAL WHERE STAMM_BASE_ID=@oldID
 

       INSERT INTO STAMM_ATTRVALDICTIONARY (STAMM_ATTRVAL_ID,SPRACHE,OBJTEXT,REC_USER,CHG_USER)
       SELECT vn.STAMM_ATTRVAL_ID,SPRACHE,OBJTEXT,@LOGUSER,@LOGUSER FROM STAMM_ATTRVALDICTIONARY do, STAMM_ATTRVAL vo, STAMM_ATTRVAL vn 
       WHERE do.STAMM_ATTRVAL_ID = vo.STAMM_ATTRVAL_ID AND vo.STAMM_BASE_ID=@oldID AND vn.STAMM_BASE_ID=@newID AND vn.STAMM_ATTRDEF_ID=vo.STAMM_ATTRDEF_ID
       

       if @TakeOverTextElement=1
             INSERT INTO STAMM_TEXT (STAMM_BASE_ID,SPRACHE,TBSART,BENENNUNG,TXTAUS,TXTSTAT,TXTIDX,DATE_TRANSLATOR,TRANSLATOR,DATE_CREATOR,CREATOR,
             FILEDATA,REC_USER,CHG_USER,COMPRESSED)
             SELECT @newID,SPRACHE,TBSART,BENENNUNG,TXTAUS,TXTSTAT,TXTIDX,DATE_TRANSLATOR,TRANSLATOR,DATE_CREATOR,CREATOR,
             FILEDATA,@LOGUSER,@LOGUSER,COMPRESSED FROM STAMM_TEXT WHERE STAMM_BASE_ID=@oldID
             

       if @TakeOverCalculation=1
         BEGIN
             SELECT * INTO #CALC FROM STAMM_CALCULATIONDATA WHERE STAMM_BASE_ID=@oldID
             DECLARE newCALC CURSOR FOR SELECT STAMM_CALCULATIONDATA_ID from #calc order by GUEVON
             OPEN newCALC
             FETCH NEXT FROM newCALC into @oldCalcID
             WHILE @@FETCH_STATUS=0
             BEGIN
                    INSERT INTO #GUID_SEQ(name) VALUES('')
                    SELECT @newCalcID=id FROM #GUID_SEQ
                    DELETE FROM #GUID_SEQ
                    UPDATE #CALC SET STAMM_CALCULATIONDATA_ID=@newCalcID, STAMM_BASE_ID=@newID, BAUSTEINID= @newMATNR, REC_USER=@LOGUSER,CHG_USER=@LOGUSER where STAMM_CALCULATIONDATA_ID=@oldCalcID
                    FETCH NEXT FROM newCALC into @oldCalcID
             END
             CLOSE newCALC
             DEALLOCATE newCALC
             INSERT INTO STAMM_CALCULATIONDATA SELECT * FROM #CALC
         END

        if @TakeOverMaterialdata=1
         BEGIN
           --Materialdata    
             SELECT * INTO #MAT FROM STAMM_MATERIALDATA WHERE STAMM_BASE_ID=@oldID
             DECLARE newMAT CURSOR FOR SELECT STAMM_MATERIALDATA_ID from #MAT order by rec_date
             OPEN newMAT
             FETCH NEXT FROM newMAT into @oldCalcID
             WHILE @@FETCH_STATUS=0
             BEGIN
                    INSERT INTO #GUID_SEQ(name) VALUES('')
                    SELECT @newCalcID=id FROM #GUID_SEQ
                    DELETE FROM #GUID_SEQ
                    UPDATE #MAT SET STAMM_MATERIALDATA_ID=@newCalcID, STAMM_BASE_ID=@newID, REC_USER=@LOGUSER,CHG_USER=@LOGUSER where STAMM_MATERIALDATA_ID=@oldCalcID
                    FETCH NEXT FROM newMAT into @oldCalcID
             END
             CLOSE newMAT
             DEALLOCATE newMAT
             INSERT INTO STAMM_MATERIALDATA SELECT * FROM #MAT
         END

        if @TakeOverCustomDefinitions=1
             INSERT INTO STAMM_BASE_CUSTOMVALUE (STAMM_BASE_CUSTOMDEFINITION_ID,STAMM_BASE_ID,CUSTOM_VALUE,REC_USER,CHG_USER)
                SELECT STAMM_BASE_CUSTOMDEFINITION_ID,@newID,CUSTOM_VALUE,@LOGUSER,@LOGUSER FROM STAMM_BASE_CUSTOMVALUE WHERE STAMM_BASE_ID=@oldID
END";

						using (var cmd = tm.Database.GetSqlStringCommand(sql))
						{
							cmd.CommandTimeout = CommandTimeout;

							// The new ID is fetched through the transaction before the batch runs,
							// so it can be bound as @newID and used again for the reload.
							var newIdOfNewElement = DataHelper.GetNewGuid(tm);
							try
							{
								tm.Database.AddInParameter(cmd, "@newID", DbType.Guid, newIdOfNewElement);
								// The new business ID also replaces BAUSTEINID in copied
								// calculation rows.
								tm.Database.AddInParameter(cmd, "@newMATNR", DbType.String, copySettings.NewElementID);
								tm.Database.AddInParameter(cmd, "@oldID", DbType.Guid, copyFromInternalElementID);
								tm.Database.AddInParameter(cmd, "@TakeOverTextElement", DbType.Int32, copySettings.TakeOverTextElement ? 1 : 0);
								tm.Database.AddInParameter(cmd, "@TakeOverCalculation", DbType.Int32, copySettings.TakeOverCalculation ? 1 : 0);
								tm.Database.AddInParameter(cmd, "@TakeOverDictionary", DbType.Int32, copySettings.TakeOverDictionary ? 1 : 0);
								tm.Database.AddInParameter(cmd, "@IsPriced", DbType.Int32, copySettings.PricedElement ? 1 : 0);
								tm.Database.AddInParameter(cmd, "@LOGUSER", DbType.Guid, rec_chg_user);
								tm.Database.AddInParameter(cmd, "@DESCRIPTION", DbType.String, copySettings.NewDescription);
								tm.Database.AddInParameter(cmd, "@SPRACHE", DbType.String, copySettings.LanguageDescription);
								tm.Database.AddInParameter(cmd, "@BGRNR", DbType.String, copySettings.NewCatalogueID);
								tm.Database.AddInParameter(cmd, "@NewProductGroupID", DbType.Guid, copySettings.NewProductGroupID);
								tm.Database.AddInParameter(cmd, "@TakeOverMaterialdata", DbType.Int32, copySettings.TakeOverMaterialdata ? 1 : 0);
								tm.Database.AddInParameter(cmd, "@TakeOverCustomDefinitions", DbType.Int32, copySettings.TakeOverCustomDefinitions ? 1 : 0);

								Utility.ExecuteNonQuery(tm, cmd);
								tm.Commit();

								// The copy is read back by primary key through getElements, so the
								// response holds the new element with its related rows.
								response.ObjectData = getElements(new FilterElementByPrimaryKey
								{
									InternalElementID = newIdOfNewElement
								});

								// Complete is reached only after commit and reload succeed; after
								// any exception the scope is disposed without completing.
								tscope.Complete();
							}
							catch (Exception)
							{
								tm.Rollback();
								throw;
							}
						}
					}
				}
				catch (Exception e)
				{
					response.ErrorInfo = new CoreErrorInfo(e);
				}

				
			}

			return response;
		}

		/// <summary>
		/// This method gets count of  Element data items based on the filter criteria.
		/// </summary>
		public int GetElementsCount(FilterQuery filter)
		{
			// Counts with conditions combined by OR, the same builder settings as the simple query
			// mode.
			var fqb = new FilterQueryBuilder(filter, LogicalOperatorType.OR);
			return CountElements(fqb);
		}

		/// <summary>
		/// This method gets part of Element data items based on the filter criteria for ElementInfos.
		/// </summary>
		public IList<ElementInfo> GetElementInfos(FilterQuery filter)
		{
			// Lightweight listing: element and catalogue IDs, description, and SYS_CODES texts for
			// business field, element group and department. All texts use the filter's Language.
			var fqb = new FilterQueryBuilder(filter, LogicalOperatorType.OR);
			string whereClause = fqb.WhereClause;
			string orderby = fqb.OrderBy;

			var whereString = string.IsNullOrEmpty(whereClause) ? string.Empty : $" Where {whereClause}";
			var orderString = string.IsNullOrEmpty(orderby) ? string.Empty : $" Order By {orderby}";

			var db = DataRepository.Provider.CurrentDatabase as SqlDatabase;
			// Opens its own connection and closes it in finally, independent of any
			// TransactionManager.
			var conn = db.CreateConnection();
			conn.Open();
			var list = new List<ElementInfo>();
			try
			{
				var elementInfoRowMapper = ElementHelper.GetElementInfoFullMap();

				var query = $@"SELECT _main.MATNR as ElementID, _main.BGRNR as CatalogueID, d.OBJTEXT as Description, c.DEVAL as BusinessField, c1.DEVAL as ElementGroup, c2.DEVAL as Department, _main.STAMM_BASE_ID  as InternalElementID
FROM STAMM_BASE _main
LEFT OUTER JOIN STAMM_DICTIONARY d ON d.STAMM_BASE_ID=_main.STAMM_BASE_ID AND d.SPRACHE=@SPRACHE
LEFT OUTER JOIN SYS_CODES c ON c.DATAGRP='BUSIFIELD' AND c.LFD=_main.BUSIFIELD AND c.SPRACHE=@SPRACHE
LEFT OUTER JOIN SYS_CODES c1 ON c1.DATAGRP='MATART' AND c1.LFD=_main.MATART AND c1.SPRACHE=@SPRACHE
LEFT OUTER JOIN SYS_CODES c2 ON c2.DATAGRP='DEPARTMENT' AND c2.LFD=_main.DEPARTMENT AND c2.SPRACHE=@SPRACHE {whereString} {orderString}";

				// SPRACHE is appended after the builder's parameter names, and Language is
				// appended after its values, so the mapper pairs each name with the value at the
				// same position.
				var names = new List<string>(fqb.ParamsName);
				names.Add("SPRACHE");
				// The filter must be a FilterElementInfoBase, since the language is read through
				// that cast.
				var mappedParameterValues = new List<object>(fqb.ParamsValue as object[]) { ((FilterElementInfoBase)filter).Language };
				var mapper = new CustomParameterMapper(names.ToArray());
				IEnumerable<ElementInfo> elementInfoColection = (mapper == null
					? db.CreateConSqlStringAccessor(conn, query, elementInfoRowMapper)
					: db.CreateConSqlStringAccessor(conn, query, mapper, elementInfoRowMapper)).Execute(mappedParameterValues.Select(x => x ?? DBNull.Value).ToArray());

				foreach (var item in elementInfoColection)
				{
					list.Add(item);
				}
			}
			finally
			{
				conn.Close();
				conn.Dispose();
			}
			return list;
		}

		/// <summary>
		/// This method gets all the primary keys for a catalogueID.
		/// </summary>
		/// <param name="catalogueID">Catalogue ID</param>
		/// <returns>List of guids</returns>
		public IList<Guid> GetPrimaryKeysByCatalogueID(string catalogueID)
		{
			// Several elements can share a catalogue ID (BGRNR), so all matching keys are
			// returned; the list is empty when none match.
			var list = new List<Guid>();
			using (var tm = DataRepository.Provider.CreateTransaction())
			{
				string sql = $"Select {dbFieldNamePrimaryKey} from dbo.{dbTableName} Where BGRNR = @p1";
				using (var cmd = tm.Database.GetSqlStringCommand(sql))
				{
					((CustomParameterMapper)new OneParameterMapper()).AssignParameters(cmd, new object[] { catalogueID });
					using (var reader = new NullableDataReader(tm.Database.ExecuteReader(cmd)))
					{
						while (reader.Read())
						{
							list.Add(reader.GetGuid(0));
						}
					}
				}
			}
			return list;
		}

		/// <summary>
		/// This method gets the primary key by elementID.
		/// </summary>
		/// <param name="elementID">Element ID</param>
		/// <returns>List of guids</returns>
		public IList<Guid> GetPrimaryKeysByElementID(string elementID)
		{
			var list = new List<Guid>();
			using (var tm = DataRepository.Provider.CreateTransaction())
			{
				// MATNR is compared with the database collation here, whereas ElementIDExists
				// upper-cases both sides.
				string sql = $"Select {dbFieldNamePrimaryKey} from dbo.{dbTableName} Where MATNR = @p1";
				using (var cmd = tm.Database.GetSqlStringCommand(sql))
				{
					((CustomParameterMapper)new OneParameterMapper()).AssignParameters(cmd, new object[] { elementID });
					using (var reader = new NullableDataReader(tm.Database.ExecuteReader(cmd)))
					{
						while (reader.Read())
						{
							list.Add(reader.GetGuid(0));
						}
					}
				}
			}
			return list;
		}

		/// <summary>
		/// This method gets the Element attribute values by proposal.
		/// </summary>
		/// <param name="internalProposalID">Internal proposal ID</param>
		/// <param name="language">Language ID</param>
		/// <param name="defaultLanguage">Default language ID</param>
		/// <param name="localAttributeNames">Local attribute names</param>
		public IDictionary<Guid, ElementAttributeValues> GetElementAttributeValuesByProposal(Guid internalProposalID, string language, string defaultLanguage, IList<string> localAttributeNames)
		{
			// Collects the proposal's element IDs, loads the directly assigned attributes once per
			// element, then re-keys the result by configuration item.
			IEnumerable<Guid> internalElementIDs = GetInternalElementIDs(internalProposalID);
			IDictionary<Guid, ElementAttributeValues> newDictionary = GetElementAttributeValues(internalElementIDs, language, defaultLanguage, localAttributeNames);
			return BuildElementAttributeValuesByConfigurationItems(newDictionary, internalProposalID, null);
		}

		/// <summary>
		/// This method gets the Element attribute values by proposal.
		/// </summary>
		/// <param name="internalProposalID">Internal proposal ID</param>
		/// <param name="language">Language ID</param>
		/// <param name="defaultLanguage">Default language ID</param>
		public IDictionary<Guid, ElementAttributeValues> GetElementAttributeValuesByProposal(Guid internalProposalID, string language, string defaultLanguage)
		{
			// Same flow, but through the set-based query, which adds hierarchy attributes and
			// range values.
			IEnumerable<Guid> internalElementIDs = GetInternalElementIDs(internalProposalID);
			IDictionary<Guid, ElementAttributeValues> newDictionary = GetElementAttributeValuesTRD(internalElementIDs, language, defaultLanguage);
			return BuildElementAttributeValuesByConfigurationItems(newDictionary, internalProposalID, null);
		}

		/// <summary>
		/// Selecting from STAMM_BASE with IN yields each referenced element once, even when several
		/// configuration items use it.
		/// </summary>
		private IEnumerable<Guid> GetInternalElementIDs(Guid internalProposalID)
		{
			var db = DataRepository.Provider.CurrentDatabase as SqlDatabase;
			const string SQL = @"Select STAMM_BASE_ID from dbo.STAMM_BASE
                                    Where STAMM_BASE_ID in (SELECT STAMM_BASE_ID FROM dbo.KONFIG_BASE
                                    Where KONFIG_BELEG_ID=@p1)";
			IParameterMapper parameterMapper = new OneParameterMapper();
			IRowMapper<Guid> rowMapper = MapBuilder.SingleMapBuilder<Guid>.Build();
			return db.CreateSqlStringAccessor(SQL, parameterMapper, rowMapper).Execute(internalProposalID);
		}

		/// <summary>
		/// Maps each configuration item (KONFIG_BASE_ID) of the proposal to its element's attribute
		/// collection. Null componentIDs means all items. Items without an element, or whose
		/// element has no attributes, are left out. Items sharing an element share the same
		/// collection instance.
		/// </summary>
		private IDictionary<Guid, ElementAttributeValues> BuildElementAttributeValuesByConfigurationItems(IDictionary<Guid, ElementAttributeValues> elementAVdic, Guid internalProposalID, IList<Guid> componentIDs)
		{
			var db = DataRepository.Provider.CurrentDatabase as SqlDatabase;
			var newAvDic = new Dictionary<Guid, ElementAttributeValues>();
			const string sql = @"SELECT KONFIG_BASE_ID as ComponentID, STAMM_BASE_ID as InternalElementID FROM dbo.KONFIG_BASE Where KONFIG_BELEG_ID=@p1";
			IParameterMapper mapper = new OneParameterMapper();
			IRowMapper<WorkClass> rmap = MapBuilder<WorkClass>.BuildAllProperties();
			foreach (var v in db.CreateSqlStringAccessor(sql, mapper, rmap).Execute(internalProposalID))
			{
				if (componentIDs == null || componentIDs.Contains(v.ComponentID))
				{
					ElementAttributeValues values;
					if (v.InternalElementID != null && elementAVdic.TryGetValue((Guid)v.InternalElementID, out values))
					{
						newAvDic.Add(v.ComponentID, values);
					}
				}
			}
			return newAvDic;
		}

		/// <summary>
		/// Row shape for the KONFIG_BASE lookup. InternalElementID is nullable because a
		/// configuration item can lack an element; BeforeSave sets it to NULL when an element is
		/// deleted.
		/// </summary>
		public class WorkClass
		{
			public Guid ComponentID { get; set; }
			public Guid? InternalElementID { get; set; }
		}

		/// <summary>
		/// This method gets the Element attribute values by configuration items.
		/// </summary>
		/// <param name="internalProposalID">Internal proposal ID</param>
		/// <param name="language">Language ID</param>
		/// <param name="defaultLanguage">Default language ID</param>
		/// <param name="componentIDs">Component IDs</param>
		/// <param name="internalElementIDs">Internal element IDs</param>
		/// <param name="localAttributeNames">Local attribute names</param>
		public IDictionary<Guid, ElementAttributeValues> GetElementAttributeValuesByConfigurationItems(Guid internalProposalID, string language, string defaultLanguage, IList<Guid> componentIDs, IList<Guid> internalElementIDs, IList<string> localAttributeNames)
		{
			// Reads only directly assigned attributes, optionally limited to the given names, for
			// the listed elements; componentIDs then chooses which items appear.
			IDictionary<Guid, ElementAttributeValues> dic = GetElementAttributeValues(internalElementIDs, language, defaultLanguage, localAttributeNames);
			return BuildElementAttributeValuesByConfigurationItems(dic, internalProposalID, componentIDs);
		}

		public IDictionary<Guid, ElementAttributeValues> GetElementAttributeValuesByConfigurationItems(Guid internalProposalID, string language, string defaultLanguage, IList<Guid> componentIDs, IList<Guid> internalElementIDs)
		{
			// Same as above but through the set-based query with range values, and without a name
			// filter.
			IDictionary<Guid, ElementAttributeValues> dic = GetElementAttributeValuesTRD(internalElementIDs, language, defaultLanguage);
			return BuildElementAttributeValuesByConfigurationItems(dic, internalProposalID, componentIDs);
		}

		/// <summary>
		/// This method deletes Element identified by primary keys 
		/// </summary>
		/// <param name="internalElementIDs">IDs of elements to delete</param>
		public CoreErrorInfo DeleteElements(IList<Guid> internalElementIDs)
		{
			// Deletes many elements in one transaction. The IDs are loaded from XML into
			// #ElementIdTable; PAREN and SERVICEID references from other elements are set to NULL
			// so no row points at a deleted one; then the rows are removed. Returns null on
			// success.
			var db = DataRepository.Provider.CurrentDatabase as SqlDatabase;

			// Build an XmlStringFragment that contains all the IDs that we want in our query
			string xmlFragment = CoreHelper.GetXMLFragment(internalElementIDs, true, "v", "a");

			// The primary key on #ElementIdTable rejects a repeated ID in the list, which makes
			// the whole batch fail and roll back.
			const string sql = @"BEGIN

-- insert input element Ids from xml string to temporary table
  IF OBJECT_ID('tempdb..#ElementIdTable') IS NOT NULL DROP TABLE #ElementIdTable

  CREATE TABLE #ElementIdTable(
             [STAMM_BASE_ID] [uniqueidentifier] PRIMARY KEY
        ) ON [PRIMARY]

  -- use attribute-based XML structure to improve performance when the number of identifiers increases.
  --INSERT INTO #ElementIdTable(STAMM_BASE_ID)
            --SELECT [R].[nref].value('Value[1]', 'uniqueidentifier') STAMM_BASE_ID
            --FROM  @XML_ITEMS.nodes('/Values') AS R(nref) OPTION (OPTIMIZE FOR ( @XML_ITEMS = NULL ))
  INSERT INTO #ElementIdTable(STAMM_BASE_ID)
            SELECT  [R].[Value].value('.', 'uniqueidentifier') as STAMM_BASE_ID
            FROM  @XML_ITEMS.nodes('vs/v/@a') AS R(Value) OPTION (OPTIMIZE FOR ( @XML_ITEMS = NULL ))


UPDATE STAMM_BASE SET PAREN =NULL WHERE PAREN in (SELECT STAMM_BASE_ID FROM #ElementIdTable);
UPDATE STAMM_BASE SET SERVICEID =NULL WHERE SERVICEID in (SELECT STAMM_BASE_ID FROM #ElementIdTable);
DELETE FROM STAMM_BASE WHERE STAMM_BASE_ID in (SELECT STAMM_BASE_ID FROM #ElementIdTable);

    END";

			CoreErrorInfo errorInfo = null;

			try
			{
				using (var tm = DataRepository.Provider.CreateTransaction())
				{
					tm.BeginTransaction();

					using (var cmd = tm.Database.GetSqlStringCommand(sql))
					{
						cmd.CommandTimeout = CommandTimeout;

						// The XML is bound as a DbType.Xml parameter so nodes() can shred it.
						DbParameter param = cmd.CreateParameter();
						param.DbType = DbType.Xml;
						param.Direction = ParameterDirection.Input;
						param.ParameterName = "@XML_ITEMS";
						param.Value = xmlFragment;
						cmd.Parameters.Add(param);

						try
						{
							Utility.ExecuteNonQuery(tm, cmd);
							tm.Commit();
						}
						catch
						{
							// Rolls back, then rethrows to the outer catch, which converts the
							// exception to CoreErrorInfo.
							tm.Rollback();
							throw;
						}
					}
				}
			}
			catch (Exception e)
			{
				errorInfo = new CoreErrorInfo(e);
			}
			return errorInfo;
		}
		#endregion

		#region private functions

		/// <summary>
		/// Returns only directly assigned attributes (rows in STAMM_ATTRVAL) without range values,
		/// optionally restricted to given names. Sequence numbers are positive, ordered by
		/// definition LFD.
		/// </summary>
		IDictionary<Guid, ElementAttributeValues> GetElementAttributeValues(IEnumerable<Guid> elementIDs, string language, string defaultLanguage, IList<string> attrNames)
		{
			IDictionary<Guid, ElementAttributeValues> dic = new Dictionary<Guid, ElementAttributeValues>();

			// Build an XmlStringFragment that contains all the IDs that we want in our query
			string xmlFragment = CoreHelper.GetXMLFragment(elementIDs, true, "v", "a");

			string xmlAttrNameFragment = string.Empty;

			/* Change Selection for specific attributes */
			string whereInAttributes = "";
			// A null or empty name list means no restriction; the extra batch section, join and
			// parameter are added only when names exist.
			if (attrNames != null && attrNames.Count != 0)
			{
				xmlAttrNameFragment = CoreHelper.GetXMLFragment(attrNames, true, "n", "a");
				// Inside the batch, definitions whose NAME matches a name in the ns/n/@a fragment
				// are serialized FOR XML AUTO as attr/w/@j into @xml_attribs. The final join reads
				// that shape back, comparing names as NVARCHAR(50).
				whereInAttributes = @"
declare @xml_attribs xml
set @xml_attribs = (
select STAMM_ATTRDEF_ID as j from STAMM_ATTRDEF w 
JOIN @XML_ATTR_NAME.nodes('ns/n/@a') AS R(Value) ON w.NAME = [R].[Value].value('.','NVARCHAR(50)')
for xml auto,ROOT('attr') );
";
			}

			string sql = $@"
begin
                   {whereInAttributes}
                   -- Select the attributes that are directly assigned to the element
		   SELECT ROW_NUMBER() OVER(ORDER BY AttrDef.LFD) AS 'SequentialNumber'
                    , Base.STAMM_BASE_ID AS InternalElementID
                    , AttrDef.NAME AS AttributeName
                    , AttrDef.STAMM_ATTRDEF_ID AS LocalAttributeID
                    , AttrVal.STAMM_ATTRVAL_ID AS LocalAttributeValueID
                    , AttrDef.STAMM_CLASSIFICATION_ID
                    , CASE AttrDef.DATTYP WHEN 'T' THEN isNULL(AttrValDictUser.OBJTEXT, AttrVal.MWERT) ELSE AttrVal.MWERT END AS Value
                    , COALESCE(AttrDefDictUser.OBJTEXT, AttrDefDictDefault.OBJTEXT) AS Description
                    , AttrDef.DATTYP AS AttributeType
                    , AttrDef.RANGEVON AS RangeFrom
                    , AttrDef.RANGEBIS AS Rangeto
                    , AttrDef.FORMAT
                    , AttrDef.SYSEINH AS Unit
                    , AttrDef.STAMM_CLASSIFICATION_ID AS ClassificationID
                    , ISNULL(AttrVal.ViewOnly,IsNull(AttrDef.VIEWONLY, 0)) AS IsViewOnly
                    , ISNULL(AttrVal.AUSGLEV,AttrDef.AUSGLEV) AS OutputLevel                        
                    , COALESCE(ClassifUser.OBJTEXT, ClassifDefault.OBJTEXT) AS Class
                    FROM STAMM_BASE AS Base
                      JOIN STAMM_ATTRVAL AS AttrVal ON AttrVal.STAMM_BASE_ID = Base.STAMM_BASE_ID
                      JOIN STAMM_ATTRDEF AS AttrDef ON AttrDef.STAMM_ATTRDEF_ID = AttrVal.STAMM_ATTRDEF_ID
                      LEFT OUTER JOIN STAMM_CLASSDICTIONARY AS ClassifUser ON ClassifUser.STAMM_CLASSIFICATION_ID = AttrDef.STAMM_CLASSIFICATION_ID AND ClassifUser.SPRACHE = @LOGIN_SPRACHE
                      LEFT OUTER JOIN STAMM_CLASSDICTIONARY AS ClassifDefault ON ClassifDefault.STAMM_CLASSIFICATION_ID = AttrDef.STAMM_CLASSIFICATION_ID AND ClassifDefault.SPRACHE = @SPRACHE
                      LEFT OUTER JOIN STAMM_ATTRVALDICTIONARY AS AttrValDictUser ON AttrValDictUser.STAMM_ATTRVAL_ID = AttrVal.STAMM_ATTRVAL_ID AND AttrValDictUser.SPRACHE = @LOGIN_SPRACHE
                      LEFT OUTER JOIN STAMM_ATTRVALDICTIONARY AS AttrValDictDefault ON AttrValDictDefault.STAMM_ATTRVAL_ID = AttrVal.STAMM_ATTRVAL_ID AND AttrValDictDefault.SPRACHE = @SPRACHE
                      LEFT OUTER JOIN STAMM_ATTRDEFDICTIONARY AS AttrDefDictUser ON AttrDefDictUser.STAMM_ATTRDEF_ID = AttrDef.STAMM_ATTRDEF_ID AND AttrDefDictUser.SPRACHE = @LOGIN_SPRACHE
                      LEFT OUTER JOIN STAMM_ATTRDEFDICTIONARY AS AttrDefDictDefault ON AttrDefDictDefault.STAMM_ATTRDEF_ID = AttrDef.STAMM_ATTRDEF_ID AND AttrDefDictDefault.SPRACHE = @SPRACHE
                      JOIN @XML_ITEMS.nodes('vs/v/@a') AS x(v) ON Base.STAMM_BASE_ID = x.v.value('.', 'uniqueidentifier' )
					  {(string.IsNullOrEmpty(xmlAttrNameFragment) ? "" : "JOIN @XML_ATTRIBS.nodes('attr/w/@j') AS y(w) ON AttrDef.STAMM_ATTRDEF_ID= y.w.value('.','uniqueidentifier')")};
end
            ";

			using (var tm = DataRepository.Provider.CreateTransaction())
			{
				using (var cmd = tm.Database.GetSqlStringCommand(sql))
				{
					cmd.CommandTimeout = CommandTimeout;
					tm.Database.AddInParameter(cmd, "@XML_ITEMS", DbType.Xml, xmlFragment);
					tm.Database.AddInParameter(cmd, "@LOGIN_SPRACHE", DbType.String, language);
					tm.Database.AddInParameter(cmd, "@SPRACHE", DbType.String, defaultLanguage);
					// @XML_ATTR_NAME is added only when the batch contains the name section that
					// declares and reads it.
					if (!string.IsNullOrEmpty(xmlAttrNameFragment)) tm.Database.AddInParameter(cmd, "@XML_ATTR_NAME", DbType.Xml, xmlAttrNameFragment);

					using (var reader = new NullableDataReader(tm.Database.ExecuteReader(cmd)))
					{
						var rowMapper = ElementHelper.GetElementAttributeValueFullMap();
						while (reader.Read())
						{
							var value = rowMapper.MapRow(reader);
							// SetValue receives the login-language text for text attributes,
							// otherwise MWERT.
							value.SetValue(reader.GetNullableString("Value"));

							value.AcceptChanges();

							ElementAttributeValues values;
							if (!dic.TryGetValue(value.InternalElementID, out values))
							{
								values = new ElementAttributeValues();
								dic.Add(value.InternalElementID, values);
							}
							values.Add(value);
						}
					}
				}
			}
			return dic;
		}
		#endregion

		#region construction and base repository

		/// <summary>
		/// Creates the repository.
		/// </summary>
		public SqlElementsRepository()
		{
			// Without startup info, OnCreated leaves the login language null and the user as
			// DBNull.Value.
			OnCreated();
		}

		/// <summary>
		/// Copies login language, user and timeout once, so it must run after _CoreStartupInfo is
		/// set, and later changes to the startup info are not picked up.
		/// </summary>
		private void OnCreated()
		{
			var coreStartupInfo = _CoreStartupInfo;
			loginLanguage = coreStartupInfo?.LoginLanguage;
			rec_chg_user = coreStartupInfo?.LoginUserID;
			// A missing user becomes DBNull.Value so it can be bound directly as a SQL parameter
			// value.
			rec_chg_user = rec_chg_user ?? DBNull.Value;
			CommandTimeout = DataRepository.Provider.DefaultCommandTimeout;
		}

		/// <summary>
		/// Creates the repository for the given startup information.
		/// </summary>
		/// <param name="coreStartupInfo">The startup information.</param>
		public SqlElementsRepository(ICoreStartupInfo coreStartupInfo)
		{
			// The startup info is stored before OnCreated reads the login values from it.
			_CoreStartupInfo = coreStartupInfo;
			OnCreated();
		}

		/// <summary>
		/// Gets the current provider.
		/// </summary>
		public ILeegooBuilderProvider CurrentProvider
		{
			get
			{
				return DataRepository.Provider;
			}
		}

		/// <summary>
		/// This method gets a single Element by its primary key.
		/// </summary>
		public Element LoadByPrimaryKey(Guid primaryKeyValue)
		{
			// The key column is qualified with the table name so it stays unambiguous when the
			// control-field variant joins SYS_BENUTZER twice.
			return SelectElements($"{dbTableName}.{dbFieldNamePrimaryKey}=@p1", null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null).SingleOrDefault();
		}

		/// <summary>
		/// This method selects the Elements matching the given where clause.
		/// </summary>
		public Elements SelectElements(string where, string orderby, Action<Element> doForAll)
		{
			return SelectElements(where, orderby, null, null, doForAll);
		}

		/// <summary>
		/// This method gets a single Element by its primary key, optionally with its control fields.
		/// </summary>
		public Element LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
		{
			// With isQueryControlFields true, the element also carries ModifierName and
			// CreatorName from SYS_BENUTZER.
			return SelectElements($"{dbTableName}.{dbFieldNamePrimaryKey}=@p1", null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null, isQueryControlFields).SingleOrDefault();
		}

		/// <summary>
		/// This method selects the Elements matching the given where clause, optionally with their control fields.
		/// </summary>
		public Elements SelectElements(string where, string orderby, Action<Element> doForAll, bool isQueryControlFields)
		{
			return SelectElements(where, orderby, null, null, doForAll, isQueryControlFields);
		}

		/// <summary>
		/// This method selects the Elements matching the given filter, optionally with their control fields.
		/// </summary>
		public Elements SelectElements(FilterQueryBuilder fqb, Action<Element> doForAll, bool isQueryControlFields)
		{
			// The builder's row limit becomes TOP n; unlimited maps to -1, which omits TOP.
			var maxRowNumber = fqb.MaxRowNumberUnlimited ? -1L : fqb.MaxRowNumber;
			return SelectElements(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, (object[])fqb.ParamsValue, doForAll, isQueryControlFields);
		}

		/// <summary>
		/// This method selects the Elements matching the given where clause and parameters, optionally with their control fields.
		/// </summary>
		public Elements SelectElements(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<Element> doForAll, bool isQueryControlFields)
		{
			// -1 means no row limit.
			return SelectElements(-1L, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
		}

		/// <summary>
		/// This method selects the Elements matching the given filter.
		/// </summary>
		public Elements SelectElements(FilterQueryBuilder fqb, Action<Element> doForAll)
		{
			var maxRowNumber = fqb.MaxRowNumberUnlimited ? -1L : fqb.MaxRowNumber;
			return SelectElements(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, (object[])fqb.ParamsValue, doForAll, false);
		}

		/// <summary>
		/// This method selects the Elements matching the given where clause and parameters.
		/// </summary>
		public Elements SelectElements(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<Element> doForAll)
		{
			return SelectElements(-1L, where, orderby, parameterMapper, parameterValues, doForAll, false);
		}

		/// <summary>
		/// This method selects at most the given number of Elements matching the given where clause and parameters.
		/// </summary>
		public Elements SelectElements(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<Element> doForAll, bool isQueryControlFields)
		{
			// GetFullMap1 also reads the joined ModifierName and CreatorName columns; GetFullMap
			// reads the plain table columns.
			var rowMapper = isQueryControlFields ? ElementHelper.GetFullMap1() : ElementHelper.GetFullMap();
			var elements = new Elements();
			var provider = DataRepository.Provider;
			using (var tm = provider.CreateTransaction())
			{
				var whereString = string.IsNullOrEmpty(where) ? string.Empty : $" Where {where}";
				var orderString = string.IsNullOrEmpty(orderby) ? string.Empty : $" Order By {orderby}";
				// Example: 50 with where "X=@p1" gives "Select Top 50 * from dbo.<table> Where
				// X=@p1".
				var top = MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber;
				var sql = isQueryControlFields
					? $"Select {top} {dbTableName}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{dbTableName} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={dbTableName}.CHG_USER\r\n    \t\t   \t\tLeft Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={dbTableName}.REC_USER {whereString}{orderString}"
					: $"Select {top} * from dbo.{dbTableName}{whereString}{orderString}";

				using (var cmd = tm.Database.GetSqlStringCommand(sql))
				{
					cmd.CommandTimeout = provider.DefaultCommandTimeout;
					if (parameterMapper != null)
					{
						// When a mapper is given, parameterValues must not be null; null entries
						// are sent as DBNull.Value.
						parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
					}

					using (var reader = new NullableDataReader(tm.Database.ExecuteReader(cmd)))
					{
						while (reader.Read())
						{
							var element = rowMapper.MapRow(reader);
							// The callback runs before AcceptChanges, so its changes count as
							// loaded state.
							doForAll?.Invoke(element);
							element.AcceptChanges();
							elements.Add(element);
						}
					}
				}
			}
			return elements;
		}

		/// <summary>
		/// This method saves a single Element.
		/// </summary>
		public CoreErrorInfo Save(Element element)
		{
			var elements = new List<Element>();
			elements.Add(element);
			// A single element goes through the list overload, so it gets the same transaction and
			// error handling.
			return Save((IList<Element>)elements);
		}

		/// <summary>
		/// This method saves the given Elements in one transaction.
		/// </summary>
		public CoreErrorInfo Save(IList<Element> elements)
		{
			// All elements save in one transaction: null on success; on any failure everything is
			// rolled back and the exception is returned as CoreErrorInfo.
			CoreErrorInfo errorInfo = null;
			using (var tm = DataRepository.Provider.CreateTransaction())
			{
				tm.BeginTransaction();
				try
				{
					Save(tm, elements);
					tm.Commit();
				}
				catch (Exception e)
				{
					tm.Rollback();
					errorInfo = new CoreErrorInfo(e);
				}
			}
			return errorInfo;
		}

		internal void Save(TransactionManager trm, Element element)
		{
			var elements = new List<Element>();
			elements.Add(element);
			Save(trm, (IList<Element>)elements);
		}

		internal void Save(TransactionManager trm, IList<Element> elements)
		{
			// DataHelper.Save receives BeforeSave and AfterSave as hooks and a no-op for the third
			// callback, all within the caller's TransactionManager.
			DataHelper.Save(trm, elements, (tm, p) => BeforeSave(tm, p), (tm, p) => AfterSave(tm, p), p => { }, _CoreStartupInfo);
		}

		private void BeforeSave(TransactionManager tm, Element element)
		{
			// For a deleted element, references from other elements (PAREN, SERVICEID) and from
			// configuration items (KONFIG_BASE) are set to NULL first, so those rows survive with
			// a null link.
			if (element.State() == ObjectState.Deleted)
			{
				using (var cmd = tm.Connection.CreateCommand())
				{
					cmd.CommandTimeout = CommandTimeout;
					cmd.CommandText = @"
BEGIN
update STAMM_BASE set PAREN=NULL WHERE PAREN=@STAMM_BASE_ID;
update STAMM_BASE set SERVICEID=NULL WHERE SERVICEID=@STAMM_BASE_ID;
update KONFIG_BASE set STAMM_BASE_ID=NULL WHERE STAMM_BASE_ID=@STAMM_BASE_ID;
END";
					tm.Database.AddInParameter(cmd, "@STAMM_BASE_ID", DbType.Guid, element.InternalElementID);
					Utility.ExecuteNonQuery(tm, cmd);
				}
			}
		}

		private void AfterSave(TransactionManager tm, Element element)
		{
			element.ElementVarfields?.ForEach(x =>
			{
				// Added variant fields still holding an empty Guid get a database-generated ID
				// before they are written.
				if (x.State() == ObjectState.Added && x.ElementVarfieldID == Guid.Empty)
				{
					x.ElementVarfieldID = DataHelper.GetNewGuid(tm);
				}
			});

			// Variant fields and dictionary entries are saved after the element, in the same
			// transaction, with no hooks.
			DataHelper.Save<ElementVarField>(tm, element.ElementVarfields, null, null, null, _CoreStartupInfo);
			DataHelper.Save<ElementDictionaryEntry>(tm, element.Dictionary, null, null, null, _CoreStartupInfo);
		}

		/// <summary>
		/// This method counts the Elements matching the given filter.
		/// </summary>
		public int CountElements(FilterQueryBuilder fqb)
		{
			// Counts with the builder's where clause and parameters; its row limit is not applied.
			return CountElements(fqb.WhereClause, fqb.ParamsMapper, (object[])fqb.ParamsValue);
		}

		/// <summary>
		/// This method counts the Elements matching the given where clause.
		/// </summary>
		public int CountElements(string where)
		{
			// No parameters: the where clause must be complete SQL text.
			return CountElements(where, null, null);
		}

		/// <summary>
		/// This method counts the Elements matching the given where clause and parameters.
		/// </summary>
		public int CountElements(string where, IParameterMapper parameterMapper, object[] parameterValues)
		{
			var count = -1;
			var provider = DataRepository.Provider;
			using (var tm = provider.CreateTransaction())
			{
				var whereString = string.IsNullOrEmpty(where) ? string.Empty : $" Where {where}";
				// The where clause sits inside a derived table aliased _main, so conditions
				// written against _main work the same as in getElements.
				var sql = $"select count(0) from (Select * from dbo.{dbTableName} as _main{whereString}) as _sq_";
				using (var cmd = tm.Database.GetSqlStringCommand(sql))
				{
					cmd.CommandTimeout = provider.DefaultCommandTimeout;
					// Parameters are bound only when values are given, and then a mapper is
					// required.
					if (parameterValues != null)
					{
						parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
					}
					// count(0) returns a SQL int, which matches the cast to int.
					count = (int)tm.Database.ExecuteScalar(cmd);
				}
			}
			return count;
		}
		#endregion
	}
}

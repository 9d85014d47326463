/*
 * Loads a proposal's complete configuration tree, and builds and saves calculation grid data for
 * configuration items. LoadConfiguration reads many related tables in one batched command and
 * groups each result set into Hashtable fields keyed by element or component ID. It then reads the
 * configuration rows ordered by parent and position and builds the tree, with DoForAll attaching
 * the grouped data to each item as it is created. The GetCalculationDataForBranch overloads turn
 * configuration items into one row of cells per item. Each cell's value comes from the item, its
 * calculation data or its VK collections, according to the column's category.
 * SaveCalculationInputData applies edited cells back onto the tree and calculation data and saves
 * them together.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using System.Xml.XPath;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Attributes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Elements;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using ZENSANIA.DataContainers;
using FieldCategory = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums.FieldCategory;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configuration
{
	public partial class SqlConfigurationRepository: IConfigurationRepository
	{
		/// <summary>
		/// Copied from the provider default by OnCreated and applied to the commands that
		/// LoadConfiguration runs.
		/// </summary>
		private int _commandTimeout;
		#region repositories
		private SqlConfigCalculationDataRepository ConfigCalculationDataRepository;
		#endregion repositories

		/// <summary>
		/// These lookup fields are filled by LoadConfiguration and read by DoForAll while the tree
		/// is built, so DoForAll depends on data prepared earlier in that same call.
		/// </summary>
		private Hashtable h_tableKonfElementsDic;
		private Hashtable h_tableKonfElements;
		private Hashtable h_tableKonfDictionary;
		private Hashtable h_tableKonfCalcData;
		private Dictionary<Guid, List<StammCalculationDataItem>> h_tableStammCalcData;
		private Hashtable h_tableElementCustDef;
		private Hashtable h_tableElementCustDefVals;
		private Hashtable h_tableCompCustDef;
		private Hashtable h_tableCompCustDefVals;
		private Hashtable h_tableCompVarFields;
		private Hashtable h_tableElementVarFields;

		#region Implementation of IConfigurationRepository
		/// <summary>
		/// Delegates to the global attributes repository, passing fallbackLanguage through
		/// unchanged.
		/// </summary>
		public void LoadGlobalAttributes(ConfigurationItem confItem, string fallbackLanguage = null)
		{
			DataRepository.Repository<IGlobalAttributesRepository>(_CoreStartupInfo)
				.LoadGlobalAttributesToConfigurationitem(confItem, fallbackLanguage);
		}

		public void LoadLocalAttributes(ConfigurationItem confItem)
		{
			DataRepository.Repository<ILocalAttributesRepository>(_CoreStartupInfo)
				.LoadLocalAttributesToConfigurationitem(confItem);
		}

		public void LoadConfigurationToProposal(Proposal proposal)
		{
			proposal.Configuration = LoadConfiguration(proposal.InternalProposalID, proposal);
		}

		public Core.Configuration.Configuration LoadConfiguration(Guid internalProposalId)
		{
			return LoadConfiguration(internalProposalId, null);
		}

		public Core.Configuration.Configuration LoadConfiguration(Guid internalProposalId, Proposal proposal)
		{
			var db = (SqlDatabase)DataRepository.Provider.CurrentDatabase;
			// The login language from _CoreStartupInfo selects which element and component
			// dictionary rows are loaded.
			var language = _CoreStartupInfo.LoginLanguage;

			// Load advanced data with all needed stuff

			string sql = @"
                            -- Load Table Element Custom Definition Item
                            Select * From STAMM_BASE_CUSTOMDEFINITION cd
                                Where cd.STAMM_BASE_CUSTOMDEFINITION_ID In (Select cv.STAMM_BASE_CUSTOMDEFINITION_ID 
                                    From STAMM_BASE_CUSTOMVALUE cv Where cv.STAMM_BASE_ID in (SELECT STAMM_BASE_ID FROM dbo.KONFIG_BASE
                                            Where KONFIG_BELEG_ID=@KONFIG_BELEG_ID))

                            -- Load Element Custom Definition Values
                            Select * From STAMM_BASE_CUSTOMVALUE cv Where cv.STAMM_BASE_ID in 
                                (SELECT STAMM_BASE_ID FROM dbo.KONFIG_BASE Where KONFIG_BELEG_ID=@KONFIG_BELEG_ID)

                            -- Load Elements Dictionary
                            Select * from dbo.STAMM_DICTIONARY
                                        Where STAMM_BASE_ID in (SELECT STAMM_BASE_ID FROM dbo.KONFIG_BASE
                                        Where KONFIG_BELEG_ID=@KONFIG_BELEG_ID) AND SPRACHE=@SPRACHE

                            -- Load Elements
                            Select * from dbo.STAMM_BASE
                                        Where STAMM_BASE_ID in (SELECT STAMM_BASE_ID FROM dbo.KONFIG_BASE
                                        Where KONFIG_BELEG_ID=@KONFIG_BELEG_ID)

                            -- Load ConfigurationDictionary
                            Select * from dbo.KONFIG_DICTIONARY
                                        Where KONFIG_BASE_ID in (SELECT KONFIG_BASE_ID FROM dbo.KONFIG_BASE
                                        Where KONFIG_BELEG_ID=@KONFIG_BELEG_ID) AND SPRACHE=@SPRACHE

                            -- Load ConfigCalculationData
                            Select * from dbo.KONFIG_CALCULATIONDATA
                                        Where KONFIG_BASE_ID in (SELECT KONFIG_BASE_ID FROM dbo.KONFIG_BASE
                                        Where KONFIG_BELEG_ID=@KONFIG_BELEG_ID)

                            -- Load StammCalculationData
                            Select * from dbo.STAMM_CALCULATIONDATA
                                        Where STAMM_BASE_ID in (SELECT STAMM_BASE_ID FROM dbo.KONFIG_BASE
                                        Where KONFIG_BELEG_ID=@KONFIG_BELEG_ID) 
                                        AND ISNUll(PASSIV, 0) = 0  
                                        AND ISNULL(@REFDATE, GETDATE()) BETWEEN ISNULL(GUEVON, ISNULL(@REFDATE, GETDATE())) AND ISNULL(GUEBIS, CONVERT(DATETIME,'9999-12-31' ,110 ))

                            -- Load Component Custom Definition
                            Select * From KONFIG_BASE_CUSTOMDEFINITION cd
                                    Where cd.KONFIG_BASE_CUSTOMDEFINITION_ID In (Select cv.KONFIG_BASE_CUSTOMDEFINITION_ID 
                                        From KONFIG_BASE_CUSTOMVALUE cv Where cv.KONFIG_BASE_ID in (SELECT KONFIG_BASE_ID FROM dbo.KONFIG_BASE
                                            Where KONFIG_BELEG_ID=@KONFIG_BELEG_ID))

                            -- Load Component Custom Definition Values
                            Select * From KONFIG_BASE_CUSTOMVALUE cv Where cv.KONFIG_BASE_ID in (SELECT KONFIG_BASE_ID FROM dbo.KONFIG_BASE
                                        Where KONFIG_BELEG_ID=@KONFIG_BELEG_ID)

                            -- Load Component VarFields
                            Select * from dbo.KONFIG_BASEVARFIELD
                                        Where KONFIG_BASE_ID in (SELECT KONFIG_BASE_ID FROM dbo.KONFIG_BASE
                                            Where KONFIG_BELEG_ID=@KONFIG_BELEG_ID)

                            -- Load ElementVarFields XYZ, 23.04.2019
                            Select * from dbo.STAMM_BASEVARFIELD
                                        Where STAMM_BASE_ID in (SELECT STAMM_BASE_ID FROM dbo.KONFIG_BASE
                                        Where KONFIG_BELEG_ID=@KONFIG_BELEG_ID)

                            ";
			// The eleven SELECTs return eleven result sets in the order they are written, and the
			// read blocks below consume them in exactly that order. Adding, removing or reordering
			// a query means changing both the SQL and the blocks.
			using (var cmd = db.GetSqlStringCommand(sql))
			{
				cmd.CommandTimeout = _commandTimeout;
				db.AddInParameter(cmd, "@KONFIG_BELEG_ID", DbType.Guid, internalProposalId);
				db.AddInParameter(cmd, "@SPRACHE", DbType.String, language);
				// A null reference date makes the STAMM_CALCULATIONDATA filter use GETDATE(). A
				// missing GUEVON or GUEBIS bound counts as open, and a row with a null PASSIV is
				// treated as active.
				db.AddInParameter(cmd, "@REFDATE", DbType.DateTime, proposal?.ReferenceDate);

				using (var reader = db.ExecuteReader(cmd))
				{
					using (var nullReader = new NullableDataReader(reader))
					{
						#region element custom definition
						h_tableElementCustDef = new Hashtable();
						while (nullReader.Read())
						{
							// Definitions are kept once per ID. The values block that follows
							// looks them up here, which is why this set is read first.
							if (h_tableElementCustDef[nullReader["STAMM_BASE_CUSTOMDEFINITION_ID"]] == null)
							{
								var data1 = new ElementCustomDefinitionItem();
								ElementCustomDefinitionItemHelper.FullMap(data1, nullReader);
								data1.AcceptChanges();
								h_tableElementCustDef.Add(nullReader["STAMM_BASE_CUSTOMDEFINITION_ID"], data1);
							}
						}
						#endregion element custom definition

						#region element custom definition values
						// Load element custom definition values
						if (nullReader.NextResult())
						{
							h_tableElementCustDefVals = new Hashtable();
							while (nullReader.Read())
							{
								// Values are grouped per STAMM_BASE_ID. A definition referenced by
								// several elements ends up pointing at the group of the element
								// whose value was read last.
								var elementCustomDefinitionValues = h_tableElementCustDefVals[nullReader["STAMM_BASE_ID"]] as ElementCustomDefinitionValues;
								if (elementCustomDefinitionValues == null)
								{
									elementCustomDefinitionValues = new ElementCustomDefinitionValues();
									h_tableElementCustDefVals.Add(nullReader["STAMM_BASE_ID"], elementCustomDefinitionValues);
								}
								var data2 = new ElementCustomDefinitionValueItem();
								ElementCustomDefinitionValueItemHelper.FullMap(data2, nullReader);
								data2.ElementCustomDefinitionItem =
								h_tableElementCustDef[data2.ElementCustomDefinitionID] as ElementCustomDefinitionItem;
								data2.ElementCustomDefinitionItem.ElementCustomDefinitionValues = elementCustomDefinitionValues;
								data2.AcceptChanges();
								elementCustomDefinitionValues.Add(data2);
							}
						}
						#endregion element custom definition values

						#region element dictionary
						// Load element dictionary
						if (nullReader.NextResult())
						{
							h_tableKonfElementsDic = new Hashtable();
							while (nullReader.Read())
							{
								List<ElementDictionaryEntry> dic = (List<ElementDictionaryEntry>)h_tableKonfElementsDic[nullReader["STAMM_BASE_ID"]];
								if (dic == null)
								{
									dic = new List<ElementDictionaryEntry>();
									h_tableKonfElementsDic.Add(nullReader["STAMM_BASE_ID"], dic);
								}
								var data = new ElementDictionaryEntry();
								ElementDictionaryEntryHelper.FullMap(data, nullReader);
								data.AcceptChanges();
								dic.Add(data);
							}
						}
						#endregion element dictionary

						#region elements
						// Load elements
						if (nullReader.NextResult())
						{
							h_tableKonfElements = new Hashtable();
							while (nullReader.Read())
							{
								// Elements are grouped by STAMM_BASE_ID, and each Element gets a
								// fresh ElementCustomDefinitionValues collection. The value items
								// grouped in the previous block for its ID are copied into it,
								// while the items themselves stay shared.
								List<Element> elements = (List<Element>)h_tableKonfElements[nullReader["STAMM_BASE_ID"]];
								ElementCustomDefinitionValues vals = null;
								if (elements == null)
								{
									elements = new List<Element>();
									h_tableKonfElements.Add(nullReader["STAMM_BASE_ID"], elements);
									vals = h_tableElementCustDefVals[nullReader["STAMM_BASE_ID"]] as ElementCustomDefinitionValues;
								}
								var data = new Element();
								ElementHelper.FullMap(data, nullReader);
								data.ElementCustomDefinitionValues = new ElementCustomDefinitionValues();
								if (vals != null)
								{
									foreach (var item in vals)
									{
										data.ElementCustomDefinitionValues.Add(item);
									}
								}
								data.AcceptChanges();
								elements.Add(data);
							}
						}
						#endregion elements

						#region component dictionary
						// Load component dictionary
						if (nullReader.NextResult())
						{
							h_tableKonfDictionary = new Hashtable();
							while (nullReader.Read())
							{
								var dic = (List<ComponentDictionaryEntry>)h_tableKonfDictionary[nullReader["KONFIG_BASE_ID"]];
								if (dic == null)
								{
									dic = new List<ComponentDictionaryEntry>();
									h_tableKonfDictionary.Add(nullReader["KONFIG_BASE_ID"], dic);
								}
								var data = new ComponentDictionaryEntry();
								ComponentDictionaryEntryHelper.FullMap(data, nullReader);
								data.AcceptChanges();
								dic.Add(data);
							}
						}
						#endregion component dictionary

						#region config calc
						// Load konfig calculation data
						if (nullReader.NextResult())
						{
							h_tableKonfCalcData = new Hashtable();
							while (nullReader.Read())
							{
								// Only the first calculation data row per component is kept; later
								// rows for the same KONFIG_BASE_ID are skipped, so each component
								// has at most one.
								if (h_tableKonfCalcData[nullReader["KONFIG_BASE_ID"]] == null)
								{
									var data = new ConfigCalculationDataItem();
									ConfigCalculationDataItemHelper.FullMap2(data, nullReader);
									data.AcceptChanges();
									h_tableKonfCalcData[nullReader["KONFIG_BASE_ID"]] = data;
								}
							}
						}
						#endregion config calc

						#region master calc
						// Load stamm calculation data
						if (nullReader.NextResult())
						{
							h_tableStammCalcData = new Dictionary<Guid, List<StammCalculationDataItem>>();
							while (nullReader.Read())
							{
								// Rows whose STAMM_BASE_ID is not a Guid are skipped; the others
								// are grouped into lists keyed by that Guid.
								var stamm_base_id = ((IDataRecord)nullReader)["STAMM_BASE_ID"];
								if (stamm_base_id is Guid cggstamm_base_id)
								{
									List<StammCalculationDataItem> stamm_calc = null;
									if (!h_tableStammCalcData.ContainsKey(cggstamm_base_id))
									{
										stamm_calc = new List<StammCalculationDataItem>();
										h_tableStammCalcData[cggstamm_base_id] = stamm_calc;
									}
									else
									{
										stamm_calc = h_tableStammCalcData[cggstamm_base_id];
									}
									var data = new StammCalculationDataItem();
									StammCalculationDataItemHelper.FullMap2(data, nullReader);
									data.AcceptChanges();
									stamm_calc.Add(data);
								}
							}
						}
						#endregion master calc

						#region component custom definitions
						// Load konfig custom definitions
						if (nullReader.NextResult())
						{
							h_tableCompCustDef = new Hashtable();
							while (nullReader.Read())
							{
								if (h_tableCompCustDef[nullReader["KONFIG_BASE_CUSTOMDEFINITION_ID"]] == null)
								{
									var data = new ComponentCustomDefinitionItem();
									ComponentCustomDefinitionItemHelper.FullMap(data, nullReader);
									data.AcceptChanges();
									h_tableCompCustDef.Add(nullReader["KONFIG_BASE_CUSTOMDEFINITION_ID"], data);
								}
							}
						}
						#endregion component custom definitions

						#region component custom definition values
						// Load konfig custom definition values
						if (nullReader.NextResult())
						{
							h_tableCompCustDefVals = new Hashtable();
							while (nullReader.Read())
							{
								var components = h_tableCompCustDefVals[nullReader["KONFIG_BASE_ID"]] as ComponentCustomDefinitionValues;
								if (components == null)
								{
									components = new ComponentCustomDefinitionValues();
									h_tableCompCustDefVals.Add(nullReader["KONFIG_BASE_ID"], components);
								}
								var data = new ComponentCustomDefinitionValueItem();
								ComponentCustomDefinitionValueItemHelper.FullMap(data, nullReader);
								// A value is linked to its definition by ID, and the definition is
								// pointed at the values group of its component.
								data.ComponentCustomDefinitionItem = h_tableCompCustDef[data.ComponentCustomDefinitionID] as ComponentCustomDefinitionItem;
								data.ComponentCustomDefinitionItem.ComponentCustomDefinitionValues = components;
								data.AcceptChanges();
								components.Add(data);
							}
						}
						#endregion component custom definition values

						#region component varfields
						// Load konfig varfields
						if (nullReader.NextResult())
						{
							h_tableCompVarFields = new Hashtable();
							while (nullReader.Read())
							{
								var components = h_tableCompVarFields[nullReader["KONFIG_BASE_ID"]] as ComponentVarFields;
								if (components == null)
								{
									components = new ComponentVarFields();
									h_tableCompVarFields.Add(nullReader["KONFIG_BASE_ID"], components);
								}
								var data = new ComponentVarField();
								ComponentVarFieldHelper.FullMap(data, nullReader);
								data.AcceptChanges();
								components.Add(data);
							}
						}
						#endregion component varfields

						#region element varfields
						// Load element varfields
						if (nullReader.NextResult())
						{
							h_tableElementVarFields = new Hashtable();
							while (nullReader.Read())
							{
								var elements = h_tableElementVarFields[nullReader["STAMM_BASE_ID"]] as ElementVarFields;
								if (elements == null)
								{
									elements = new ElementVarFields();
									h_tableElementVarFields.Add(nullReader["STAMM_BASE_ID"], elements);
								}
								var data = new ElementVarField();
								ElementVarFieldHelper.FullMap(data, nullReader);
								data.AcceptChanges();
								elements.Add(data);
							}
						}
						#endregion element varfields
					}
				}
			}

			// Load data in sorted order to create and initialize the treestructure
			var selectSortExpression = string.Format("{0}, {1}", dbFieldNameParent, dbFieldNamePosi);
			// The proposal ID is bound as @KONFIG_BELEG_ID below; only the column name is
			// formatted into the text.
			var selectWhereExpression = string.Format("{0}=@KONFIG_BELEG_ID", dbFieldNameInternalProposalID, internalProposalId);
			var selectWhereClause = string.IsNullOrEmpty(selectWhereExpression) ? string.Empty : string.Format(" Where {0}", selectWhereExpression);
			var selectOrderClause = string.IsNullOrEmpty(selectSortExpression) ? string.Empty : string.Format(" Order By {0}", selectSortExpression);

			DataSet dtSet;
			// The rows go into a DataSet because the tree creator works on a DataTable.
			using (var cmd = db.GetSqlStringCommand("Select * from dbo." + dbTableName + selectWhereClause + selectOrderClause))
			{
				cmd.CommandTimeout = _commandTimeout;
				db.AddInParameter(cmd, "@KONFIG_BELEG_ID", DbType.Guid, internalProposalId);
				dtSet = db.ExecuteDataSet(cmd);
			}
			// Only the first table of the DataSet is used, and both are disposed once the tree is
			// built.
			var dtTable = dtSet.Tables[0];

			var treeConf = new Core.Configuration.Configuration();

			// Create the tree structure
			treeConf.BeginInit();
			// Rows are linked through KONFIG_BASE_ID and the parent column PAREN. The callback
			// sets Proposal first, then DoForAll maps the row and attaches the grouped data, so
			// each item is complete before EndInit.
			new TreeStructureCreator("KONFIG_BASE_ID", "PAREN").CreateAllTreeStructureItems<ConfigurationItem>
				(treeConf, dtTable, (x, y) => { x.Proposal = proposal; DoForAll(x, y); });
			treeConf.EndInit();

			dtTable.Dispose();
			dtSet.Dispose();
			// The lookup tables are dropped once every item has taken its data.
			h_tableKonfElementsDic = null;
			h_tableKonfElements = null;
			h_tableKonfDictionary = null;
			h_tableStammCalcData = null;
			h_tableKonfCalcData = null;
			h_tableCompCustDef = null;
			h_tableCompCustDefVals = null;
			h_tableCompVarFields = null;
			h_tableElementVarFields = null;

			return treeConf;
		}

		/// <summary>
		/// Runs once per configuration row during tree creation. Each collection it assigns is new,
		/// so data already on confItem is replaced and a missing group gives an empty collection.
		/// StammCalculationDataItems is the exception: it is null when the element has no
		/// calculation rows.
		/// </summary>
		private void DoForAll(ConfigurationItem confItem, DataRow dataRow)
		{
			ConfigurationItemHelper.FullMap(confItem, dataRow);

			// Attach dictionary
			confItem.Dictionary = new ComponentDictionary();
			// Dictionary entries, custom values, calculation data and varfields are all matched by
			// ComponentID against KONFIG_BASE_ID.
			var dictEntries = (List<ComponentDictionaryEntry>)h_tableKonfDictionary[confItem.ComponentID];
			if (dictEntries != null)
			{
				foreach (var item in dictEntries)
				{
					confItem.Dictionary.Add(item);
					item.ConfigurationItem = confItem;
				}
			}

			// Attach component custom definitions
			confItem.ComponentCustomDefinitionValues = new ComponentCustomDefinitionValues();
			var components = h_tableCompCustDefVals[confItem.ComponentID] as ComponentCustomDefinitionValues;
			if (components != null)
			{
				foreach (var item in components)
				{
					confItem.ComponentCustomDefinitionValues.Add(item);
					item.ConfigurationItem = confItem;
					// Accepted again after the back-reference is set, so the accepted state
					// includes the link to confItem.
					item.AcceptChanges();
				}
			}

			// Attach element
			if (confItem.InternalElementID != null)
			{
				// Configuration items that reference the same element receive the same Element
				// instance from this list. If the list held several elements, confItem.Element
				// would end up as the last one.
				var elements = (List<Element>)h_tableKonfElements[confItem.InternalElementID];
				if (elements != null)
				{
					foreach (var item in elements)
					{
						// A fresh dictionary is built on each visit, so a shared Element is
						// refilled rather than given duplicate entries.
						item.Dictionary = new ElementDictionaryEntries();
						var items = (List<ElementDictionaryEntry>)h_tableKonfElementsDic[item.InternalElementID];
						if (items != null)
						{
							foreach (var dictitem in items)
							{
								item.Dictionary.Add(dictitem);
								dictitem.Element = item;
								dictitem.AcceptChanges();
							}
						}
						// The lookup key is the configuration's InternalElementID, which matches
						// this element's key. Without data, StammCalculationDataItems is set to
						// null.
						h_tableStammCalcData.TryGetValue((Guid)confItem.InternalElementID, out var dictElements);
						item.StammCalculationDataItems = dictElements;
						confItem.Element = item;
						item.AcceptChanges();
					}
				}
			}

			// Attach calculation data
			confItem.ConfigCalculationData = new ConfigCalculationData();
			// At most one calculation data item exists per component, because the load kept only
			// the first row.
			var calcdata = (ConfigCalculationDataItem)h_tableKonfCalcData[confItem.ComponentID];
			if (calcdata != null)
			{
				confItem.ConfigCalculationData.Add(calcdata);
			}

			// Attach getConfigElement
			confItem.ComponentVarfields = new ComponentVarFields();
			var konfigVarfields = h_tableCompVarFields[confItem.ComponentID] as ComponentVarFields;
			if (konfigVarfields != null)
			{
				foreach (var item in konfigVarfields)
				{
					confItem.ComponentVarfields.Add(item);
					item.ConfigurationItem = confItem;
					item.AcceptChanges();
				}
			}

			// Attach getConfigElementVarFields
			if (confItem.Element != null)
				confItem.Element.ElementVarfields = new ElementVarFields();
			// ElementVarfields was reset just above, so an element without matching rows ends up
			// with an empty collection.
			if (confItem.Element != null && confItem.InternalElementID != null)
			{
				var elementVarfields = h_tableElementVarFields[confItem.InternalElementID] as ElementVarFields;
				if (elementVarfields != null)
				{
					foreach (var item in elementVarfields)
					{
						confItem.Element.ElementVarfields.Add(item);
						item.Element = confItem.Element;
						item.AcceptChanges();
					}
				}
			}
		}

		public IList<string> GetCalculationViewNames(Guid userId)
		{
			// Views are looked up under the ConfigurationEditor module name held in moduleName.
			return DataRepository.Repository<ISystemViewsRepository>(_CoreStartupInfo)
				.GetViewNames(userId, moduleName, false);
		}

		public IList<ViewColumnDefinition> GetCalculationColumnDefinitions(string viewName, string language, Guid userId)
		{
			return DataRepository.Repository<ISystemViewsRepository>(_CoreStartupInfo)
				.GetViewColumnDefinitions(moduleName, viewName, language, userId, false);
		}

		static ConcurrentDictionary<string, PropertyInfo> ConfigurationItemDatabaseFields;

		/// <summary>
		/// Lazily built static map from database field name to ConfigurationItem property.
		/// Concurrent first calls may each build one, and the last assignment is the one kept.
		/// </summary>
		private static ConcurrentDictionary<string, PropertyInfo> GetConfigurationItemDatabaseFields()
		{
			if (ConfigurationItemDatabaseFields == null)
			{
				ConfigurationItemDatabaseFields = new ConcurrentDictionary<string, PropertyInfo>
					(DataHelper.GetDatabaseFieldsByTypeProperties(typeof(ConfigurationItem)));
			}
			return ConfigurationItemDatabaseFields;
		}

		private IDictionary<string, PropertyInfo> dbFieldsCCDI;
		/// <summary>
		/// Per-instance lazy cache of ConfigCalculationDataItem's field-to-property map. It tells
		/// mapped columns apart from user columns kept in CalculationFields.
		/// </summary>
		private IDictionary<string, PropertyInfo> DbFieldsCCDI
		{
			get
			{
				if (dbFieldsCCDI == null)
				{
					dbFieldsCCDI = DataHelper.GetDatabaseFieldsByTypeProperties(typeof(ConfigCalculationDataItem));
				}
				return dbFieldsCCDI;
			}
		}

		private IDictionary<string, PropertyInfo> dbFieldsSCDI;
		/// <summary>
		/// The same per-instance lazy cache for StammCalculationDataItem, used when calculation
		/// values come from master data.
		/// </summary>
		private IDictionary<string, PropertyInfo> DbFieldsSCDI
		{
			get
			{
				if (dbFieldsSCDI == null)
				{
					dbFieldsSCDI = DataHelper.GetDatabaseFieldsByTypeProperties(typeof(StammCalculationDataItem));
				}
				return dbFieldsSCDI;
			}
		}

		/// <summary>
		/// Builds one grid row keyed by ComponentID with one cell per column that has a FieldName.
		/// Columns without a name produce no cell, while a name that matches nothing still yields
		/// an empty cell.
		/// </summary>
		private RowDataObject GetCalculationDataForBranch(ConfigurationItem confItem, IEnumerable<ViewColumnDefinition> colDefs)
		{
			var fieldProps = GetConfigurationItemDatabaseFields();
			var result = new RowDataObject(confItem.ComponentID);

			var vkValues = confItem.VKField;
			var vkTextValues = confItem.VKTextField;

			ConfigCalculationDataItem ccd = null;
			StammCalculationDataItem scd = null;
			// Calculation sources are looked up only when some column needs them. The component's
			// own data wins, and the element's first master calculation item is used only when the
			// component has none.
			if (colDefs.Any(x => x.FieldCategory == FieldCategory.Calculation))
			{
				if (confItem.ConfigCalculationData != null && confItem.ConfigCalculationData.Count > 0)
				{
					ccd = confItem.ConfigCalculationData[0];
				}
				if ((ccd == null) && (confItem.Element != null))
				{
					scd = confItem.Element.StammCalculationDataItems?.FirstOrDefault();
				}
			}

			foreach (var item in colDefs)
			{
				if (!string.IsNullOrEmpty(item.FieldName))
				{
					var cell = new CellDataObject();
					if (item.IsViewOnly)
					{
						cell.CellDataObjectFlag = CellDataObjectFlag.ViewOnly;
					}
					switch (item.FieldCategory)
					{
						case FieldCategory.Main:
							PropertyInfo prop = null;
							if (fieldProps.TryGetValue(item.FieldName, out prop))
							{
								// Main values are read by reflection from the configuration item
								// and converted to the column's data type.
								cell.Value = FieldDataTypeHelper.ConvertFieldValue(
									item.DataType, fieldProps[item.FieldName].GetValue(confItem, null));
							}
							break;
						case FieldCategory.Calculation:
							if (ccd != null)
							{
								PropertyInfo prop1 = null;
								// User columns (the table's columns that are no member of the item) are its CalculationFields.
								if (DbFieldsCCDI.TryGetValue(item.FieldName, out prop1) || ccd.CalculationFields.ContainsKey(item.FieldName))
								{
									// Values from the component's calculation data are taken
									// without conversion and get the ConfigCalculationData flag on
									// top of any ViewOnly flag. Values from master data below are
									// converted and get no flag.
									cell.Value = prop1 != null ? prop1.GetValue(ccd, null) : ccd.CalculationFields[item.FieldName].Value;
									cell.CellDataObjectFlag = cell.CellDataObjectFlag | CellDataObjectFlag.ConfigCalculationData;
								}
							}
							else if (scd != null)
							{
								PropertyInfo prop2 = null;
								if (DbFieldsSCDI.TryGetValue(item.FieldName, out prop2) || scd.CalculationFields.ContainsKey(item.FieldName))
								{
									cell.Value = FieldDataTypeHelper.ConvertFieldValue(
										item.DataType, prop2 != null ? prop2.GetValue(scd, null) : scd.CalculationFields[item.FieldName].Value);
								}
							}
							break;
						case FieldCategory.VKField:
							decimal? vkValue = null;
							// The first character of the column name is dropped to form the key;
							// for example, a column named "xE01" reads VKField entry "E01". A
							// missing key leaves the cell empty.
							var vkName = item.FieldName.Substring(1);
							if (vkValues.TryGetValue(vkName, ref vkValue))
							{
								cell.Value = FieldDataTypeHelper.ConvertFieldValue(item.DataType, vkValue);
							}
							break;
						case FieldCategory.VKText:
							string vkTextValue = null;
							var vkTextName = item.FieldName.Substring(1);
							if (vkTextValues.TryGetValue(vkTextName, ref vkTextValue))
							{
								cell.Value = FieldDataTypeHelper.ConvertFieldValue(item.DataType, vkTextValue);
							}
							break;
						default:
							break;
					}
					result.CellDataObjects.Add(cell);
				}
			}

			return result;
		}

		private RowDataObject GetCalculationDataForBranch(Guid componentId, IList<ViewColumnDefinition> colDefs)
		{
			// LoadByPrimaryKey returns a bare item from the table, without the dictionary, element
			// or calculation data that LoadConfiguration attaches.
			var confItem = LoadByPrimaryKey(componentId);
			return GetCalculationDataForBranch(confItem, colDefs);
		}

		public CalculationData GetCalculationDataForBranch(TreeStructureItem<ConfigurationItem> treeItem, string viewName, string language, Guid userId)
		{
			var result = new CalculationData()
			{
				RowDataObjects = new List<RowDataObject>()
			};

			// The column definitions and every row are read inside one transaction scope wrapper.
			using (TransactionUtils.CreateTransactionScopeWrapper())
			{
				result.Columns = GetCalculationColumnDefinitions(viewName, language, userId);

				// Adds one row for each item the depth-first enumerator yields, in that order.
				foreach (var item in treeItem.DepthFirstTreeItemEnumerator)
				{
					result.RowDataObjects.Add(GetCalculationDataForBranch(item.Value, result.Columns));
				}
			}

			return result;
		}

		public CalculationData GetCalculationDataForBranch(Guid internalProposalId, string viewName, string language, Guid userId)
		{
			var result = new CalculationData()
			{
				RowDataObjects = new List<RowDataObject>()
			};

			var db = (SqlDatabase)DataRepository.Provider.CurrentDatabase;

			// Load data in sorted order to create and initialize the treestructure
			var selectSortExpression = dbFieldNameParent + ", " + dbFieldNamePosi;
			var selectWhereExpression = dbFieldNameInternalProposalID + "=@p1";
			// Example: the statement reads "Select * from dbo.T Where <proposal column>=@p1 Order
			// By <parent column>, <position column>". Its single parameter is bound to
			// internalProposalId through OneParameterMapper.
			var selectExpression = "Select * from dbo." + dbTableName + " Where " + selectWhereExpression + " Order By " + selectSortExpression;

			var rowMapper = ConfigurationItemHelper.GetFullMap();
			var rowParameterMapper = new OneParameterMapper();
			var ds = db.CreateSqlStringAccessor<ConfigurationItem>(selectExpression, rowParameterMapper, rowMapper);

			using (TransactionUtils.CreateTransactionScopeWrapper())
			{
				result.Columns = GetCalculationColumnDefinitions(viewName, language, userId);
				// Items arrive as a flat list in parent-then-position order, with no tree. Only
				// local attributes are loaded for each, so the data that DoForAll attaches
				// elsewhere is absent.
				foreach (var item in ds.Execute(internalProposalId))
				{
					LoadLocalAttributes(item);
					result.RowDataObjects.Add(GetCalculationDataForBranch(item, result.Columns));
				}
			}

			return result;
		}

		/// <summary>
		/// Rows follow breadth-first order with the root skipped, and the column definitions are
		/// read outside any transaction scope. A tree without a root yields only the columns.
		/// </summary>
		public CalculationData GetCalculationDataForBranch(Core.Configuration.Configuration treeConf, string viewName, string language, Guid userId)
		{
			var result = new CalculationData()
			{
				RowDataObjects = new List<RowDataObject>(),
				Columns = GetCalculationColumnDefinitions(viewName, language, userId)
			};

			if (treeConf?.Root?.RootTreeItem?.BreadthFirstEnumerator != null)
			{
				foreach (var item in treeConf.Root.RootTreeItem.BreadthFirstEnumerator.Skip(1))
				{
					if (item != null)
					{
						result.RowDataObjects.Add(GetCalculationDataForBranch(item, result.Columns));
					}
				}
			}

			return result;
		}

		public ResultType SaveCalculationInputData(Core.Configuration.Configuration conf, IEnumerable<CellDataObjectUpdateInfo> data, Guid userId)
		{
			var result = ResultType.Success;

			var stRepo = DataRepository.Repository<IStammCalculationDataRepository>(_CoreStartupInfo);
			var ccdRepo = DataRepository.Repository<IConfigCalculationDataRepository>(_CoreStartupInfo);
			var cachedCalcData = new Dictionary<Guid, ConfigCalculationDataItem>();

			var inputData = new List<CellDataObjectUpdateInfo>(data);
			// Cells are grouped by component, but each cell still looks up its item by ComponentID
			// in the tree; cells whose component is not in the tree are ignored.
			foreach (var dataObject in data.GroupBy(vd => vd.ComponentID).Select(g => g))
			{
				foreach (var item in dataObject)
				{
					switch (item.FieldCategory)
					{
						case Core.System.FieldCategory.Main:
							{
								var confItem = conf.FindInBreadth(x => (x.ComponentID == item.ComponentID));
								if (confItem != null)
								{
									DataHelper.GetPropertyByFieldName(typeof(ConfigurationItem), item.Fieldname)
										.SetValue(confItem, item.Value, null);

									// Setting MENGE (matched case-insensitively) also rewrites
									// VKField entry E01 as ten times the new value; for example, 3
									// becomes 30.
									if ("MENGE".Equals(item.Fieldname.ToUpper()))
									{
										var vkField = confItem.VKField;
										// BeginUpdate and EndUpdate bracket every write to a VK
										// collection in this method.
										vkField.BeginUpdate();
										vkField["E01"] = 10 * Convert.ToDecimal(item.Value);
										vkField.EndUpdate();
									}
								}
							}
							break;
						case Core.System.FieldCategory.VKField:
							{
								var configT = conf.FindInBreadth(x => (x.ComponentID == item.ComponentID));
								if (configT != null)
								{
									var vkField = configT.VKField;
									vkField.BeginUpdate();
									// As when reading, the field name without its first character
									// forms the key, and the value is converted to decimal.
									vkField[item.Fieldname.Substring(1)] = Convert.ToDecimal(item.Value);
									vkField.EndUpdate();
								}
							}
							break;
						case Core.System.FieldCategory.Calculation:
							{
								var confItem = conf.FindInBreadth(x => (x.ComponentID == item.ComponentID));
								if (confItem != null)
								{
									ConfigCalculationDataItem ccd = null;
									// Each component's calculation data is fetched or created once
									// and cached. Several cells of the same component therefore
									// edit one object, which is saved once.
									if (!cachedCalcData.TryGetValue(confItem.ComponentID, out ccd))
									{
										ccd = ccdRepo.LoadByComponentID(confItem.ComponentID);
										if (ccd == null)
										{
											ccd = new ConfigCalculationDataItem();
											ccd.ComponentID = confItem.ComponentID;
											ccd.ComponentCalculationDataID = DataRepository.Repository<ICoreUtilsRepository>(_CoreStartupInfo).GetNewGuid();
											// A new item gets ElementID and its creation and
											// modification stamps only when the element has master
											// calculation data valid at the proposal's reference
											// date. Otherwise only its own ID and ComponentID are
											// set.
											if ((confItem.Element != null) && ((stRepo.LoadByElementID(confItem.Element.InternalElementID, confItem.Proposal?.ReferenceDate)).FirstOrDefault() != null))
											{
												ccd.ElementID = confItem.ElementID;
												ccd.CreateDate = DateTime.UtcNow;
												ccd.Creator = userId;
												ccd.ModifyDate = ccd.CreateDate;
												ccd.Modifier = userId;
											}
										}
										cachedCalcData[confItem.ComponentID] = ccd;
									}

									var property = DataHelper.GetPropertyByFieldName(typeof(ConfigCalculationDataItem), item.Fieldname);
									if (property != null)
										property.SetValue(ccd, item.Value, null);
									// A user column goes to the item's CalculationFields (a new item has none of them yet).
									else if (ccd.CalculationFields[item.Fieldname] is { } field)
										field.Value = item.Value;
									else
										ccd.CalculationFields.Add(item.Fieldname, new CalculationField(item.Fieldname, FieldDataType.Unknown) { Value = item.Value });
								}
							}
							break;
						case Core.System.FieldCategory.VKText:
							{
								var confItem = conf.FindInBreadth(x => (x.ComponentID == item.ComponentID));
								if (confItem != null)
								{
									var vkField = confItem.VKTextField;
									vkField.BeginUpdate();
									// The value is stored as the string from Convert.ToString,
									// under the field name without its first character.
									vkField[item.Fieldname.Substring(1)] = Convert.ToString(item.Value);
									vkField.EndUpdate();
								}
							}
							break;
						default:
							break;
					}
				}
			}
			try
			{
				// All cached calculation data is saved first, then the whole configuration, in one
				// transaction scope; Complete is reached only if neither throws.
				using (var scope = TransactionUtils.CreateTransactionScopeWrapper())
				{
					foreach (var item in cachedCalcData)
					{
						ccdRepo.Save(item.Value);
					}
					DataRepository.Repository<IConfigurationRepository>(_CoreStartupInfo).Save(conf);

					scope.Complete();
				}
			}
			catch
			{
				// Any exception leaves the scope uncompleted and is reported only as
				// ResultType.Error; the exception itself is not passed on.
				result = ResultType.Error;
			}

			return result;
		}

		#endregion Implementation of IConfigurationRepository
	}
}

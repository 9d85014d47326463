/*
 * Loads a component's custom definition values and the text documents of a configuration's
 * elements and components from SQL, and saves a set of configuration items. Each loader runs a
 * parameterized query and groups the rows in a Hashtable keyed by a database ID. It then attaches
 * those groups to objects already in memory, and every loaded object is accepted so it starts out
 * unchanged. The document loaders take the proposal ID from the first item below the tree root and
 * treat the whole tree as belonging to that proposal. The shorter public overloads all funnel into
 * one private method per kind that takes a nullable language and document type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Common;
using System.Data;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using Z.ExtensionMethods;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using System.Collections;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Documents;
using ZENSANIA.DataContainers;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configuration
{
	public partial class SqlConfigurationRepository: IConfigurationRepository 
	{
		/// <summary>
		/// Scratch lookup from element ID to that element's document list; it is set only while a
		/// LoadElementsDocuments call runs and is nulled at its end.
		/// </summary>
		private Hashtable h_tableKonfElementDoc;
		/// <summary>
		/// Same scratch role for component documents, keyed by component ID, during
		/// LoadComponentsDocuments.
		/// </summary>
		private Hashtable h_tableKonfComponentDoc;

		#region Implementation of IConfigurationRepository
		public void LoadCustomDefinitionValues(ConfigurationItem confItem)
		{
			// The callback sets each value's back-reference to confItem before the value is
			// accepted. The new collection replaces whatever the item held, and it is empty, not
			// null, when the component has no values.
			confItem.ComponentCustomDefinitionValues = LoadCustomDefinitionValues(confItem.ComponentID, x => x.ConfigurationItem = confItem);
		}

		/// <summary>
		/// Runs two queries for one component: first the definitions its values point at, then the
		/// values themselves. The values are linked to those definitions through a local Hashtable.
		/// </summary>
		private ComponentCustomDefinitionValues LoadCustomDefinitionValues(Guid componentId, Action<ComponentCustomDefinitionValueItem> doForAll)
		{
			var db = (SqlDatabase)DataRepository.Provider.CurrentDatabase;
			Hashtable h_tableKonfCustDef = new Hashtable();

			using (DbCommand cmd = db.GetSqlStringCommand(
				@"Select * From KONFIG_BASE_CUSTOMDEFINITION cd
Where cd.KONFIG_BASE_CUSTOMDEFINITION_ID In (Select cv.KONFIG_BASE_CUSTOMDEFINITION_ID From KONFIG_BASE_CUSTOMVALUE cv Where cv.KONFIG_BASE_ID = @KONFIG_BASE_ID)"))
			{
				// Add parameters
				db.AddInParameter(cmd, "@KONFIG_BASE_ID", DbType.Guid, componentId);

				// Execute and populate object
				using (IDataReader reader = db.ExecuteReader(cmd))
				{
					using (var nullReader = new NullableDataReader(reader))
					{
						while (nullReader.Read())
						{
							// A definition ID seen earlier keeps its first mapped object, so
							// duplicate rows never make Add throw.
							if ((h_tableKonfCustDef[nullReader["KONFIG_BASE_CUSTOMDEFINITION_ID"]] == null))
							{
								ComponentCustomDefinitionItem data = new ComponentCustomDefinitionItem();
								ComponentCustomDefinitionItemHelper.FullMap(data, nullReader);
								data.AcceptChanges();
								h_tableKonfCustDef.Add(nullReader["KONFIG_BASE_CUSTOMDEFINITION_ID"], data);
							}
						}
					}
				}
			}

			ComponentCustomDefinitionValues result = new ComponentCustomDefinitionValues();

			using (DbCommand cmd = db.GetSqlStringCommand(
				@"Select * From KONFIG_BASE_CUSTOMVALUE cv Where cv.KONFIG_BASE_ID = @KONFIG_BASE_ID"))
			{
				// Add parameters
				db.AddInParameter(cmd, "@KONFIG_BASE_ID", DbType.Guid, componentId);

				// Execute and populate object
				using (IDataReader reader = db.ExecuteReader(cmd))
				{
					using (var nullReader = new NullableDataReader(reader))
					{
						while (nullReader.Read())
						{
							ComponentCustomDefinitionValueItem data = new ComponentCustomDefinitionValueItem();
							ComponentCustomDefinitionValueItemHelper.FullMap(data, nullReader);
							// A value whose definition was not loaded keeps a null
							// ComponentCustomDefinitionItem and is still added to the result.
							data.ComponentCustomDefinitionItem = h_tableKonfCustDef[data.ComponentCustomDefinitionID] as ComponentCustomDefinitionItem;
							if (data.ComponentCustomDefinitionItem != null)
							{
								// Every definition that is found points back at the single result
								// collection, so a definition shared by several values references
								// the same list those values are in.
								data.ComponentCustomDefinitionItem.ComponentCustomDefinitionValues = result;
							}
							// Runs before AcceptChanges, so whatever the callback sets becomes
							// part of the accepted state.
							doForAll?.Invoke(data);
							data.AcceptChanges();
							result.Add(data);
						}
					}
				}
			}

			// Return results
			h_tableKonfCustDef = null; // Clear temporary container
			return result;
		}

		public void LoadElementsDocuments(Core.Configuration.Configuration conf)
		{
			// Passing null for both filters selects the private overload, since only its int?
			// parameter accepts null; no language or type condition is added.
			LoadElementsDocuments(conf, null, null);
		}

		public void LoadElementsDocuments(Core.Configuration.Configuration conf, int documentType)
		{
			LoadElementsDocuments(conf, null, documentType);
		}

		public void LoadElementsDocuments(Core.Configuration.Configuration conf, string language)
		{
			LoadElementsDocuments(conf, language, null);
		}

		public void LoadElementsDocuments(Core.Configuration.Configuration conf, string language, int documentType)
		{
			// The cast to int? is what selects the private overload; without it, this call would
			// resolve to this same method again.
			LoadElementsDocuments(conf, language, (int?)documentType);
		}

		public void LoadComponentsDocuments(Core.Configuration.Configuration conf)
		{
			LoadComponentsDocuments(conf, null, null);
		}

		public void LoadComponentsDocuments(Core.Configuration.Configuration conf, int documentType)
		{
			LoadComponentsDocuments(conf, null, documentType);
		}

		public void LoadComponentsDocuments(Core.Configuration.Configuration conf, string language)
		{
			LoadComponentsDocuments(conf, language, null);
		}

		public void LoadComponentsDocuments(Core.Configuration.Configuration conf, string language, int documentType)
		{
			LoadComponentsDocuments(conf, language, (int?)documentType);
		}

		#endregion Implementation of IConfigurationRepository

		public CoreErrorInfo Save(IEnumerable<ConfigurationItem> items)
		{
			CoreErrorInfo result = null;
			try
			{
				// Returns null on success; any exception from the save is caught and returned as a
				// CoreErrorInfo instead of propagating.
				items.Save(null, AfterSave, null, _CoreStartupInfo);
			}
			catch (Exception e)
			{
				result = new CoreErrorInfo(e);
			}
			return result;
		}

		private void LoadElementsDocuments(Core.Configuration.Configuration conf, string language, int? documentType)
		{
			// Skip(1) drops the tree root, so the first real item supplies the proposal ID used
			// for the whole query. An empty tree, or an item without a proposal ID, leaves every
			// element untouched.
			var item = conf.Root.RootTreeItem.DepthFirstEnumerator.Skip(1).FirstOrDefault();
			if (item == null) return;

			var proposalId = item.InternalProposalID;
			if (proposalId == null) return;

			var db = (SqlDatabase)DataRepository.Provider.CurrentDatabase;
			h_tableKonfElementDoc = new Hashtable();

			// Example: language "de" and type 3 give " AND (SPRACHE=@SPRACHE OR SPRACHE='*') AND
			// TBSART=@TBSART", where a SPRACHE of '*' matches any requested language. Both
			// conditions are appended after the proposal condition.
			string languageClause = string.Empty;
			if (!string.IsNullOrEmpty(language))
			{
				languageClause += " AND (SPRACHE=@SPRACHE OR SPRACHE='*')";
			}
			if (documentType != null)
			{
				languageClause += " AND TBSART=@TBSART";
			}

			using (var cmd = db.GetSqlStringCommand(
				string.Format(@"Select * From STAMM_TEXT cd
                                                               Where cd.STAMM_BASE_ID in (SELECT STAMM_BASE_ID FROM dbo.KONFIG_BASE
                                        Where KONFIG_BELEG_ID=@KONFIG_BELEG_ID {0})", languageClause)))
			{
				// Add parameters
				db.AddInParameter(cmd, "@KONFIG_BELEG_ID", DbType.Guid, proposalId);
				// Parameters are added under the same conditions that built the clause, so every
				// placeholder in the SQL gets a value and no unused parameter is sent.
				if (!string.IsNullOrEmpty(language))
				{
					db.AddInParameter(cmd, "@SPRACHE", DbType.String, language);
				}
				if (documentType != null)
				{
					db.AddInParameter(cmd, "@TBSART", DbType.Int32, documentType);
				}

				// Execute and populate object
				using (IDataReader reader = db.ExecuteReader(cmd))
				{
					using (var nullReader = new NullableDataReader(reader))
					{
						while (nullReader.Read())
						{
							// Rows are grouped by STAMM_BASE_ID, and the first row for an ID
							// creates its list.
							List<ElementDocumentItem> stamm_doc = (List<ElementDocumentItem>)h_tableKonfElementDoc[nullReader["STAMM_BASE_ID"]];
							if (stamm_doc == null)
							{
								stamm_doc = new List<ElementDocumentItem>();
								h_tableKonfElementDoc.Add(nullReader["STAMM_BASE_ID"], stamm_doc);
							}
							ElementDocumentItem data = new ElementDocumentItem();
							ElementDocumentItemHelper.FullMap(data, nullReader);
							data.AcceptChanges();
							stamm_doc.Add(data);
						}
					}
				}
			}

			// Only items that have an Element with at least one document row get a new
			// ElementDocuments; every other item keeps what it had.
			foreach (var configurationItem in conf.Root.RootTreeItem.DepthFirstEnumerator.Skip(1))
			{
				if (configurationItem.Element != null)
				{
					List<ElementDocumentItem> items = h_tableKonfElementDoc[configurationItem.Element.InternalElementID] as List<ElementDocumentItem>;
					if (items != null)
					{
						configurationItem.Element.ElementDocuments = new ElementDocuments(items);
					}
				}
			}

			// Return results
			h_tableKonfElementDoc = null; // Clear temporary container
		}

		private void LoadComponentsDocuments(Core.Configuration.Configuration conf, string language, int? documentType)
		{
			var item = conf.Root.RootTreeItem.DepthFirstEnumerator.Skip(1).FirstOrDefault();
			if (item == null || item.InternalProposalID == null) return;

			var proposalId = item.InternalProposalID.Value;

			var db = (SqlDatabase)DataRepository.Provider.CurrentDatabase;
			h_tableKonfComponentDoc = new Hashtable();

			string languageClause = string.Empty;
			if (!string.IsNullOrEmpty(language))
			{
				languageClause += " AND (SPRACHE=@SPRACHE OR SPRACHE='*')";
			}
			if (documentType != null)
			{
				languageClause += " AND TBSART=@TBSART";
			}

			using (var cmd = db.GetSqlStringCommand(
				string.Format(@"Select * From KONFIG_TEXT cd
                                                               Where cd.KONFIG_BASE_ID in (SELECT KONFIG_BASE_ID FROM dbo.KONFIG_BASE
                                        Where KONFIG_BELEG_ID=@KONFIG_BELEG_ID {0})", languageClause)))
			{
				// Add parameters
				db.AddInParameter(cmd, "@KONFIG_BELEG_ID", DbType.Guid, proposalId);
				if (!string.IsNullOrEmpty(language))
				{
					db.AddInParameter(cmd, "@SPRACHE", DbType.String, language);
				}
				if (documentType != null)
				{
					db.AddInParameter(cmd, "@TBSART", DbType.Int32, documentType);
				}

				// Execute and populate object
				using (IDataReader reader = db.ExecuteReader(cmd))
				{
					using (var nullReader = new NullableDataReader(reader))
					{
						while (nullReader.Read())
						{
							List<ComponentDocument> konfig_doc = (List<ComponentDocument>)h_tableKonfComponentDoc[nullReader["KONFIG_BASE_ID"]];
							if (konfig_doc == null)
							{
								konfig_doc = new List<ComponentDocument>();
								h_tableKonfComponentDoc.Add(nullReader["KONFIG_BASE_ID"], konfig_doc);
							}
							ComponentDocument data = new ComponentDocument();
							ComponentDocumentHelper.FullMap(data, nullReader);
							data.AcceptChanges();
							konfig_doc.Add(data);
						}
					}
				}
			}

			// Unlike the element pass, every item below the root is considered here, matched by
			// ComponentID against KONFIG_BASE_ID; items without rows keep their current documents.
			foreach (var configurationItem in conf.Root.RootTreeItem.DepthFirstEnumerator.Skip(1))
			{
				List<ComponentDocument> items = h_tableKonfComponentDoc[configurationItem.ComponentID] as List<ComponentDocument>;
				if (items != null)
				{
					configurationItem.ComponentDocuments = new ComponentDocuments(items);
				}
			}

			// Return results
			h_tableKonfComponentDoc = null; // Clear temporary container
		}

	}
}

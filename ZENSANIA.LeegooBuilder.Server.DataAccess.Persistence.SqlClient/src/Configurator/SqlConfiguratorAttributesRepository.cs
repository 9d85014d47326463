/*
 * Reads, saves and counts configurator attribute rows in SQL Server through the Enterprise Library
 * data block. Load and LoadByNameWithValuesAndDictionaries first run one batch of four queries
 * that fills four instance-level lookup tables keyed by Guid. DoForAll then attaches the looked-up
 * dictionary entries, values and text entries to each attribute, and the tables are set back to
 * null. Because of this shared state, the tables must be filled before DoForAll runs on the same
 * instance. Every attribute query ends in the seven-argument SelectConfiguratorAttributes, which
 * builds the SELECT text, binds parameters and maps rows; saving goes through a transaction and
 * DataHelper.Save.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using ZENSANIA.BasicHelpers.Extensions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configurator.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary;
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configurator
{	
	/// <summary>
	/// This class is the data repository class for the ConfiguratorAttribute object. 
	/// </summary>	
	public class SqlConfiguratorAttributesRepository : IConfiguratorAttributesRepository
	{
		/// <summary>
		/// These column and table names are resolved once, when the type is initialised, from the
		/// metadata DataHelper reads off ConfiguratorAttribute. They are then pasted into the SQL
		/// text built by the select methods.
		/// </summary>
		private static String dbFieldNameConfiguratorID = DataHelper.GetFieldName(typeof(ConfiguratorAttribute), "ConfiguratorID"); // the db field name for Configurator-ID.
		private static String dbFieldNameSequentialNumber = DataHelper.GetFieldName(typeof(ConfiguratorAttribute), "SequentialNumber"); // the db field name for Sequential-Number.
		private static String dbFieldNameAttributeName = DataHelper.GetFieldName(typeof(ConfiguratorAttribute), "Name"); // the db field name for Name.
		/// <summary>
		/// Single() requires ConfiguratorAttribute to declare exactly one key property; with none
		/// or several it throws, and type initialisation fails for the whole repository.
		/// </summary>
		private static String dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(ConfiguratorAttribute), DataHelper.KeyPropertiesCache(typeof(ConfiguratorAttribute)).Single().Name); // the db field name for the primary key property.
		private static String dbTableName = DataHelper.GetTableName(typeof(ConfiguratorAttribute)); // the db table name.
		/// <summary>
		/// Set by OnCreated from the provider's default timeout and applied only to the batch
		/// commands in Load and LoadByNameWithValuesAndDictionaries; SelectConfiguratorAttributes
		/// and CountConfiguratorAttributes read the provider default directly.
		/// </summary>
		private int CommandTimeout;

		// 08.09.2015 Bugfix: Der DictionaryEntries für ConfiguratorAttribute fehlten nach Laden.
		private DictionarySmartWrapper<Guid, List<ConfiguratorAttributeDictionaryEntry>> h_tableConfAttrDictionary;
		/// <summary>
		/// Together with the field above, these four tables map a parent Guid to the child rows
		/// read for it. They are non-null only while a Load call is running, so one Load must
		/// finish before another starts on the same instance.
		/// </summary>
		private DictionarySmartWrapper<Guid, List<ConfiguratorAttributeValueDictionaryEntry>> h_tableConfAttrValsDictionary;
		private DictionarySmartWrapper<Guid, List<ConfiguratorAttributeValue>> h_tableConfAttrVals;
		private DictionarySmartWrapper<Guid, List<ConfiguratorTextAttributeDictionaryEntry>> h_tableConfiguratorTextAttributeDictionary;
		private ICoreStartupInfo _CoreStartupInfo;

		#region Load by Config
		/// <summary>
		/// Returns all Attributes of the given Configurator
		/// </summary>
		/// <param name="configuratorID"></param>
		public ConfiguratorAttributes Load(Guid configuratorID)
		{
			// Passing null for both language and version drops both optional filters, so every
			// dictionary language and every version range is loaded.
			return Load(configuratorID, null, null);
		}


		/// <summary>
		/// Takes two database round trips: one batch for the child rows of all attributes of the
		/// configurator, then an attribute select whose per-row callback links those children. An
		/// empty language or version counts the same as null.
		/// </summary>
		public ConfiguratorAttributes Load(Guid configuratorID, string language, string version)
		{
			// A dedicated connection is opened here because the batch command is run directly on
			// it rather than through the provider's transaction manager.
			SqlDatabase db = (SqlDatabase)DataRepository.Provider.CurrentDatabase;
			DbConnection dbConnection = db.CreateConnection();
			dbConnection.Open();

			// The four result sets come back in this order, and the reader below consumes them in
			// the same order. Placeholder {0} adds the language filter to the three dictionary
			// queries, and {1} adds the version filter to the value query only. For example,
			// language set and version null gives " AND SPRACHE=@SPRACHE" on the dictionary
			// queries, while values are filtered only by configurator and sorted by LFDW.
			string sql = String.Format(@"
BEGIN
-- ConfiguratorAttributeDictionary
Select * from dbo.FO_MERKMALDEFDICTIONARY
                                    Where FO_MERKMALDEF_ID in (SELECT FO_MERKMALDEF_ID FROM dbo.FO_MERKMALDEF
                                    Where FO_CONFIGURATORKP_ID=@FO_CONFIGURATORKP_ID){0}

-- ConfiguratorAttributeValueDictionary
Select * From FO_MERKMALVALDICTIONARY 
                                    Where FO_MERKMALVAL_ID in (Select FO_MERKMALVAL_ID from dbo.FO_MERKMALVAL
                                    Where FO_MERKMALDEF_ID in (SELECT FO_MERKMALDEF_ID FROM dbo.FO_MERKMALDEF
                                    Where FO_CONFIGURATORKP_ID=@FO_CONFIGURATORKP_ID)){0}

-- ConfiguratorAttributeValues
Select * from dbo.FO_MERKMALVAL
                                    Where FO_MERKMALDEF_ID in (SELECT FO_MERKMALDEF_ID FROM dbo.FO_MERKMALDEF
                                    Where FO_CONFIGURATORKP_ID=@FO_CONFIGURATORKP_ID){1} Order By LFDW  -- JD 29.10.2015 Sortierung nach LFDW hinzugefügt (#251)

-- ConfiguratorTextAttributeDictionaryEntry
Select * from dbo.FO_TEXTMERKMALDICTIONARY
                                    Where FO_MERKMALDEF_ID in (SELECT FO_MERKMALDEF_ID FROM dbo.FO_MERKMALDEF
                                    Where FO_CONFIGURATORKP_ID=@FO_CONFIGURATORKP_ID){0}
END
", string.IsNullOrEmpty(language) ? string.Empty : " AND SPRACHE=@SPRACHE",
 string.IsNullOrEmpty(version) ? string.Empty : " AND @VERSION BETWEEN GUEVON AND GUEBIS");

			// Parameters are added only for the filters that were pasted into the text above; a
			// declared parameter that the text never uses would have no effect, but a referenced
			// one that was never declared would fail.
			using (DbCommand dbCommand = db.GetSqlStringCommand(sql))
			{
				dbCommand.Connection = dbConnection;
				dbCommand.CommandTimeout = CommandTimeout;
				// Every subquery in the batch shares this single configurator parameter.
				db.AddInParameter(dbCommand, "@FO_CONFIGURATORKP_ID", DbType.Guid, configuratorID);
				if (!string.IsNullOrEmpty(language)) db.AddInParameter(dbCommand, "@SPRACHE", DbType.String, language);
				if (!string.IsNullOrEmpty(version)) db.AddInParameter(dbCommand, "@VERSION", DbType.String, version);

				// 08.09.2015 Bugfix: Der DictionaryEntries für ConfiguratorAttribute fehlten nach Laden.
				this.h_tableConfAttrDictionary = new DictionarySmartWrapper<Guid, List<ConfiguratorAttributeDictionaryEntry>>(new global::System.Collections.Generic.Dictionary<Guid, List<ConfiguratorAttributeDictionaryEntry>>());
				this.h_tableConfAttrValsDictionary = new DictionarySmartWrapper<Guid, List<ConfiguratorAttributeValueDictionaryEntry>>(new global::System.Collections.Generic.Dictionary<Guid, List<ConfiguratorAttributeValueDictionaryEntry>>());
				this.h_tableConfAttrVals = new DictionarySmartWrapper<Guid, List<ConfiguratorAttributeValue>>(new global::System.Collections.Generic.Dictionary<Guid, List<ConfiguratorAttributeValue>>());
				this.h_tableConfiguratorTextAttributeDictionary = new DictionarySmartWrapper<Guid, List<ConfiguratorTextAttributeDictionaryEntry>>(new global::System.Collections.Generic.Dictionary<Guid, List<ConfiguratorTextAttributeDictionaryEntry>>());

				// The lookup tables are created fresh just above, before reading, so rows from an
				// earlier call never mix with this one.
				using (NullableDataReader reader = new NullableDataReader(dbCommand.ExecuteReader()))
				{
					// ConfiguratorAttributeDictionary
					while (reader.Read())
					{
						// Attribute dictionary entries are grouped by their owning attribute's ID,
						// which DoForAll later uses as the key.
						Guid key = reader.GetGuid("FO_MERKMALDEF_ID");

						// A null result is treated as an absent key: a new list is created and
						// registered through the underlying Dictionary, and later rows with the
						// same key append to it.
						List<ConfiguratorAttributeDictionaryEntry> list = this.h_tableConfAttrDictionary[key];

						if (list == null)
						{
							list = new List<ConfiguratorAttributeDictionaryEntry>();
							this.h_tableConfAttrDictionary.Dictionary.Add(key, list);
						}

						ConfiguratorAttributeDictionaryEntry value = new ConfiguratorAttributeDictionaryEntry();
						ConfiguratorAttributeDictionaryEntryHelper.FullMap(value, reader);
						// AcceptChanges marks the freshly mapped entry as unchanged, so loading it
						// is not seen as an edit.
						value.AcceptChanges();

						list.Add(value);
					}


					// ConfiguratorAttributeValueDictionary
					if (reader.NextResult())
					while (reader.Read())
					{
						// Value dictionary entries are keyed by value ID, not attribute ID,
						// because the next result set attaches them to each value as it is read.
						Guid key = reader.GetGuid("FO_MERKMALVAL_ID");

						List<ConfiguratorAttributeValueDictionaryEntry> list = this.h_tableConfAttrValsDictionary[key];

						if (list == null)
						{
							list = new List<ConfiguratorAttributeValueDictionaryEntry>();
							this.h_tableConfAttrValsDictionary.Dictionary.Add(key, list);
						}

						ConfiguratorAttributeValueDictionaryEntry value = new ConfiguratorAttributeValueDictionaryEntry();
						ConfiguratorAttributeValueDictionaryEntryHelper.FullMap(value, reader);
						value.AcceptChanges();

						list.Add(value);
					}


					// ConfiguratorAttributeValues
					if (reader.NextResult())
					while (reader.Read())
					{
						// Values are grouped by attribute ID; within a group they keep the LFDW
						// order of the query.
						Guid key = reader.GetGuid("FO_MERKMALDEF_ID");

						List<ConfiguratorAttributeValue> list = this.h_tableConfAttrVals[key];

						if (list == null)
						{
							list = new List<ConfiguratorAttributeValue>();
							this.h_tableConfAttrVals.Dictionary.Add(key, list);
						}

						ConfiguratorAttributeValue value = new ConfiguratorAttributeValue();
						ConfiguratorAttributeValueHelper.FullMap(value, reader);

						// Every value gets a dictionary object, left empty when no entries exist,
						// so callers need not handle null.
						value.Dictionary = new ConfiguratorAttributeValueDictionary();

						// This lookup only works because the value dictionary result set was fully
						// read before the value rows; reordering the batch would leave every
						// value's dictionary empty.
						List<ConfiguratorAttributeValueDictionaryEntry> dicValueList = this.h_tableConfAttrValsDictionary[value.AttributeValueID]; // Guid = AttributeValueID
						if (dicValueList != null)
						{
							foreach (ConfiguratorAttributeValueDictionaryEntry dicValue in dicValueList)
							{
								value.Dictionary.Add(dicValue);

								dicValue.BeginUpdate();
								dicValue.ConfiguratorAttributeValue = value;
								dicValue.EndUpdate();
							}
						}

						// AcceptChanges runs after the dictionary and back-references are
						// attached, so the linking itself is not recorded as a change.
						value.AcceptChanges();
						list.Add(value);
					}


					// ConfiguratorTextAttributeDictionary
					if (reader.NextResult())
					while (reader.Read())
					{
						// Text dictionary entries are grouped by attribute ID for DoForAll.
						Guid key = reader.GetGuid("FO_MERKMALDEF_ID");

						List<ConfiguratorTextAttributeDictionaryEntry> list = this.h_tableConfiguratorTextAttributeDictionary[key];

						if (list == null)
						{
							list = new List<ConfiguratorTextAttributeDictionaryEntry>();
							this.h_tableConfiguratorTextAttributeDictionary.Dictionary.Add(key, list);
						}

						ConfiguratorTextAttributeDictionaryEntry value = new ConfiguratorTextAttributeDictionaryEntry();
						ConfiguratorTextAttributeDictionaryEntryHelper.FullMap(value, reader);
						value.AcceptChanges();

						list.Add(value);
					}

				}
			}

			// The connection is closed only after the reader and command have been disposed by
			// their using blocks.
			dbConnection.Close();
			dbConnection.Dispose();

			ConfiguratorAttributes ls;
			// Attributes are selected ordered by sequential number; with a version, only those
			// whose GUEVON to GUEBIS range contains it are kept.
			if (string.IsNullOrEmpty(version))
			{
				ls = SelectConfiguratorAttributes(
				  SqlConfiguratorAttributesRepository.dbFieldNameConfiguratorID + "=@p1",
				  SqlConfiguratorAttributesRepository.dbFieldNameSequentialNumber,
				  new OneParameterMapper(),
				  new object[] { configuratorID },
				  delegate(ConfiguratorAttribute x) { DoForAll(x); });
			}
			else
			{
				// The version is bound as @p2 by a two-parameter mapper, so the same range rule as
				// the batch's value query applies to the attributes themselves.
				ls = SelectConfiguratorAttributes(
				  SqlConfiguratorAttributesRepository.dbFieldNameConfiguratorID + "=@p1 AND @p2 BETWEEN GUEVON AND GUEBIS",
				  SqlConfiguratorAttributesRepository.dbFieldNameSequentialNumber,
				  new TwoParameterMapper(),
				  new object[] { configuratorID, version },
				  delegate(ConfiguratorAttribute x) { DoForAll(x); });
			}

			// 08.09.2015 Bugfix: Der DictionaryEntries für ConfiguratorAttribute fehlten nach Laden.
			this.h_tableConfAttrVals = null;
			// Together with the line above, this releases all four lookup tables once every
			// attribute has been linked; DoForAll after this point would fail on a null table.
			this.h_tableConfAttrDictionary = null;
			this.h_tableConfAttrValsDictionary = null;
			this.h_tableConfiguratorTextAttributeDictionary = null;


			// Child rows whose parent attribute was not returned, for example one outside the
			// version range, are simply dropped with the tables.
			return ls;
		}

		/// <summary>
		/// Replaces the attribute's three child collections with new ones built from the lookup
		/// tables, keyed by ConfiguratorAttributeID, and sets each child's back-reference to the
		/// attribute. It depends on the tables being filled by the caller.
		/// </summary>
		private void DoForAll(ConfiguratorAttribute confAttr)
		{
			confAttr.Dictionary = new ConfiguratorAttributeDictionary();

			// With no entries for this ID, the dictionary stays empty rather than null.
			List<ConfiguratorAttributeDictionaryEntry> dicList = this.h_tableConfAttrDictionary[confAttr.ConfiguratorAttributeID]; // Guid = ConfiguratorAttributeID
			if (dicList != null)
			{
				foreach (ConfiguratorAttributeDictionaryEntry dic in dicList)
				{
					confAttr.Dictionary.Add(dic);

					dic.BeginUpdate();
					dic.ConfiguratorAttribute = confAttr;
					dic.EndUpdate();
				}
			}

			// Values are added in the order they sit in the list, which in Load is the LFDW order
			// from the batch.
			confAttr.ConfiguratorAttributeValues = new ConfiguratorAttributeValues();

			List<ConfiguratorAttributeValue> valList = this.h_tableConfAttrVals[confAttr.ConfiguratorAttributeID]; // Guid = ConfiguratorAttributeID
			if (valList != null)
			{
				foreach (ConfiguratorAttributeValue val in valList)
				{
					confAttr.ConfiguratorAttributeValues.Add(val);

					val.BeginUpdate();
					val.ConfiguratorAttribute = confAttr;
					val.EndUpdate();
				}
			}

			// Text dictionary entries are linked in the same way as the attribute dictionary
			// above.
			confAttr.TextAttributeDictionary = new ConfiguratorTextAttributeDictionary();

			List<ConfiguratorTextAttributeDictionaryEntry> dicValueList = this.h_tableConfiguratorTextAttributeDictionary[confAttr.ConfiguratorAttributeID]; // Guid = ConfiguratorAttributeID
			if (dicValueList != null)
			{
				foreach (ConfiguratorTextAttributeDictionaryEntry dicValue in dicValueList)
				{
					confAttr.TextAttributeDictionary.Add(dicValue);

					dicValue.BeginUpdate();
					dicValue.ConfiguratorAttribute = confAttr;
					dicValue.EndUpdate();
				}
			}
		}
		#endregion

		#region Load by Attribute
		/// <summary>
		/// Returns the first Attribute of the given Configurator with the given Name
		/// </summary>
		/// <param name="configuratorID"></param>
		/// <param name="attributeName"></param>
		public ConfiguratorAttribute LoadByName(Guid configuratorID, string attributeName)
		{
			// With no ORDER BY in the underlying select, "first" is whichever row the server
			// returns first; ElementAtOrDefault(0) yields null when none match.
			return LoadAttributesByName(configuratorID, attributeName).ElementAtOrDefault(0);
		}

		/// <summary>
		/// Unlike Load, this looks up a single attribute by name first and then loads only that
		/// attribute's children, keyed by its ID. It applies no version filter and no value
		/// ordering. It returns null without touching the database a second time when the name is
		/// not found.
		/// </summary>
		public ConfiguratorAttribute LoadByNameWithValuesAndDictionaries(Guid configuratorID, string attributeName, string language)
		{
			// This first query yields an attribute whose children are not yet linked; the batch
			// below supplies them.
			ConfiguratorAttribute result = LoadByName(configuratorID, attributeName);
			if (result == null)
				return null;


			// As in Load, the batch runs on its own opened connection outside the provider's
			// transaction manager.
			SqlDatabase db = (SqlDatabase)DataRepository.Provider.CurrentDatabase;
			DbConnection dbConnection = db.CreateConnection();
			dbConnection.Open();

			// Here {0} adds the language filter only to the attribute dictionary and value
			// dictionary queries; the value and text dictionary queries are filtered by attribute
			// alone.
			string sql = String.Format(@"
BEGIN
-- ConfiguratorAttributeDictionary
Select * from dbo.FO_MERKMALDEFDICTIONARY
                                    Where FO_MERKMALDEF_ID=@MERKMALID{0}

-- ConfiguratorAttributeValueDictionary
Select * From FO_MERKMALVALDICTIONARY 
                                    Where FO_MERKMALVAL_ID in (Select FO_MERKMALVAL_ID from dbo.FO_MERKMALVAL
                                    Where FO_MERKMALDEF_ID=@MERKMALID){0}

-- ConfiguratorAttributeValues
Select * from dbo.FO_MERKMALVAL Where FO_MERKMALDEF_ID=@MERKMALID

-- ConfiguratorTextAttributeDictionaryEntry
Select * from dbo.FO_TEXTMERKMALDICTIONARY Where FO_MERKMALDEF_ID=@MERKMALID

END
", string.IsNullOrEmpty(language) ? string.Empty : " AND SPRACHE=@SPRACHE");

			using (DbCommand dbCommand = db.GetSqlStringCommand(sql))
			{
				dbCommand.Connection = dbConnection;
				dbCommand.CommandTimeout = CommandTimeout;
				// All four queries are keyed on the ID of the attribute found above.
				db.AddInParameter(dbCommand, "@MERKMALID", DbType.Guid, result.ConfiguratorAttributeID);
				// The batch text refers to @SPRACHE in its first two queries only when a language
				// is given, so this parameter is added only then.
				if (!string.IsNullOrEmpty(language)) db.AddInParameter(dbCommand, "@SPRACHE", DbType.String, language);

				// 08.09.2015 Bugfix: Der DictionaryEntries für ConfiguratorAttribute fehlten nach Laden.
				this.h_tableConfAttrDictionary = new DictionarySmartWrapper<Guid, List<ConfiguratorAttributeDictionaryEntry>>(new global::System.Collections.Generic.Dictionary<Guid, List<ConfiguratorAttributeDictionaryEntry>>());
				this.h_tableConfAttrValsDictionary = new DictionarySmartWrapper<Guid, List<ConfiguratorAttributeValueDictionaryEntry>>(new global::System.Collections.Generic.Dictionary<Guid, List<ConfiguratorAttributeValueDictionaryEntry>>());
				this.h_tableConfAttrVals = new DictionarySmartWrapper<Guid, List<ConfiguratorAttributeValue>>(new global::System.Collections.Generic.Dictionary<Guid, List<ConfiguratorAttributeValue>>());
				this.h_tableConfiguratorTextAttributeDictionary = new DictionarySmartWrapper<Guid, List<ConfiguratorTextAttributeDictionaryEntry>>(new global::System.Collections.Generic.Dictionary<Guid, List<ConfiguratorTextAttributeDictionaryEntry>>());

				// The lookup tables are recreated just above; the reading below mirrors Load, so
				// the value dictionary set again must precede the value set.
				using (NullableDataReader reader = new NullableDataReader(dbCommand.ExecuteReader()))
				{
					// ConfiguratorAttributeDictionary
					while (reader.Read())
					{
						Guid key = reader.GetGuid("FO_MERKMALDEF_ID");

						List<ConfiguratorAttributeDictionaryEntry> list = this.h_tableConfAttrDictionary[key];

						if (list == null)
						{
							list = new List<ConfiguratorAttributeDictionaryEntry>();
							this.h_tableConfAttrDictionary.Dictionary.Add(key, list);
						}

						ConfiguratorAttributeDictionaryEntry value = new ConfiguratorAttributeDictionaryEntry();
						ConfiguratorAttributeDictionaryEntryHelper.FullMap(value, reader);
						value.AcceptChanges();

						list.Add(value);
					}


					// ConfiguratorAttributeValueDictionary
					if (reader.NextResult())
					while (reader.Read())
					{
						Guid key = reader.GetGuid("FO_MERKMALVAL_ID");

						List<ConfiguratorAttributeValueDictionaryEntry> list = this.h_tableConfAttrValsDictionary[key];

						if (list == null)
						{
							list = new List<ConfiguratorAttributeValueDictionaryEntry>();
							this.h_tableConfAttrValsDictionary.Dictionary.Add(key, list);
						}

						ConfiguratorAttributeValueDictionaryEntry value = new ConfiguratorAttributeValueDictionaryEntry();
						ConfiguratorAttributeValueDictionaryEntryHelper.FullMap(value, reader);
						value.AcceptChanges();

						list.Add(value);
					}


					// ConfiguratorAttributeValues
					if (reader.NextResult())
					while (reader.Read())
					{
						// Every value row here belongs to the one attribute, so this table ends up
						// with at most one key.
						Guid key = reader.GetGuid("FO_MERKMALDEF_ID");

						List<ConfiguratorAttributeValue> list = this.h_tableConfAttrVals[key];

						if (list == null)
						{
							list = new List<ConfiguratorAttributeValue>();
							this.h_tableConfAttrVals.Dictionary.Add(key, list);
						}

						ConfiguratorAttributeValue value = new ConfiguratorAttributeValue();
						ConfiguratorAttributeValueHelper.FullMap(value, reader);

						value.Dictionary = new ConfiguratorAttributeValueDictionary();

						// Relies on the value dictionary result set having been fully read
						// already, as in Load.
						List<ConfiguratorAttributeValueDictionaryEntry> dicValueList = this.h_tableConfAttrValsDictionary[value.AttributeValueID]; // Guid = AttributeValueID
						if (dicValueList != null)
						{
							foreach (ConfiguratorAttributeValueDictionaryEntry dicValue in dicValueList)
							{
								value.Dictionary.Add(dicValue);

								dicValue.BeginUpdate();
								dicValue.ConfiguratorAttributeValue = value;
								dicValue.EndUpdate();
							}
						}

						value.AcceptChanges();
						list.Add(value);
					}


					// ConfiguratorTextAttributeDictionary
					if (reader.NextResult())
					while (reader.Read())
					{
						Guid key = reader.GetGuid("FO_MERKMALDEF_ID");

						List<ConfiguratorTextAttributeDictionaryEntry> list = this.h_tableConfiguratorTextAttributeDictionary[key];

						if (list == null)
						{
							list = new List<ConfiguratorTextAttributeDictionaryEntry>();
							this.h_tableConfiguratorTextAttributeDictionary.Dictionary.Add(key, list);
						}

						ConfiguratorTextAttributeDictionaryEntry value = new ConfiguratorTextAttributeDictionaryEntry();
						ConfiguratorTextAttributeDictionaryEntryHelper.FullMap(value, reader);
						value.AcceptChanges();

						list.Add(value);
					}

				}
			}

			dbConnection.Close();
			dbConnection.Dispose();

			// DoForAll is called directly because the attribute was loaded before the tables
			// existed, so no select callback could link it.
			DoForAll(result);

			// 08.09.2015 Bugfix: Der DictionaryEntries für ConfiguratorAttribute fehlten nach Laden.
			this.h_tableConfAttrVals = null;
			// Releases the lookup tables once the single attribute is linked, as in Load.
			this.h_tableConfAttrDictionary = null;
			this.h_tableConfAttrValsDictionary = null;
			this.h_tableConfiguratorTextAttributeDictionary = null;

			return result;
		}


		/// <summary>
		/// Returns attributes without children; a null configurator ID widens the search to
		/// attributes of that name in every configurator.
		/// </summary>
		public ConfiguratorAttributes LoadAttributesByName(Guid? configuratorID, string attributeName)
		{
			if (configuratorID.HasValue)
			{
				return SelectConfiguratorAttributes(
				  string.Format("{0}=@p1 and {1}=@p2", SqlConfiguratorAttributesRepository.dbFieldNameConfiguratorID, SqlConfiguratorAttributesRepository.dbFieldNameAttributeName),
				  null,
				  new TwoParameterMapper(),
				  new object[] { configuratorID, attributeName },
				  null);
			}
			else
			{
				// Only the name is bound here, so the result may contain attributes from several
				// configurators.
				return SelectConfiguratorAttributes(
				  SqlConfiguratorAttributesRepository.dbFieldNameAttributeName + "=@p1",
				  null,
				  new OneParameterMapper(),
				  new object[] { attributeName },
				  null);
			}
		}

		#endregion
		#region Constructors and Initializers
		/// <summary>
		/// Leaves _CoreStartupInfo null, and that null is what Save passes on to DataHelper.Save.
		/// </summary>
		public SqlConfiguratorAttributesRepository()
		{
			OnCreated();
		}

		private void OnCreated()
		{
			// The timeout is read once at construction; later changes to the provider default do
			// not reach the batch commands of this instance.
			this.CommandTimeout = DataRepository.Provider.DefaultCommandTimeout;
		}

		/// <summary>
		/// The startup info is kept only to be handed to DataHelper.Save.
		/// </summary>
		public SqlConfiguratorAttributesRepository(ICoreStartupInfo coreStartupInfo)
		{
			this._CoreStartupInfo = coreStartupInfo;
			OnCreated();
		}
		#endregion

		/// <summary>
		/// Each read returns whatever DataRepository.Provider holds at that moment.
		/// </summary>
		public ILeegooBuilderProvider CurrentProvider
		{
			get
			{
				return DataRepository.Provider;
			}
		}

		/// <summary>
		/// Loads a ConfiguratorAttribute object.
		/// </summary>
		/// <param name="primaryKeyValue">underlying Primary Key.</param>
		/// <returns>ConfiguratorAttribute which maps to a underlying data store specific ConfiguratorAttribute.</returns> 
		public ConfiguratorAttribute LoadByPrimaryKey(Guid primaryKeyValue)
		{
			// The key column is qualified with the table name. SingleOrDefault returns null when
			// no row matches and throws if more than one does.
			return this.SelectConfiguratorAttributes(
			  String.Format("{0}.{1}=@p1", dbTableName, SqlConfiguratorAttributesRepository.dbFieldNamePrimaryKey),
			  null,
			  new PrimaryKeyParameterMapper(),
			  new object[] { primaryKeyValue },
			  null).SingleOrDefault();
		}

		#region Selects
		/// <summary>
		/// Returns the ConfiguratorAttribute collection. Only use this if you are dealing with small amounts of rows from the database.
		/// </summary>
		/// <param name="where">The filter by clause.</param>
		/// <param name="orderBy">The order by clause.</param>
		/// <returns>Collection of ConfiguratorAttribute \see ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ConfiguratorAttributes.</returns>
		public ConfiguratorAttributes SelectConfiguratorAttributes(string where, string orderby, Action<ConfiguratorAttribute> doForAll)
		{
			// Passing null mapper and values means the where text must carry no parameter
			// placeholders.
			return SelectConfiguratorAttributes(where, orderby, null, null, doForAll);
		}

		/// <summary>
		/// Loads a ConfiguratorAttribute object.
		/// </summary>
		/// <param name="primaryKeyValue">underlying Primary Key.</param>
		/// <returns>ConfiguratorAttribute which maps to a underlying data store specific ConfiguratorAttribute.</returns> 
		public ConfiguratorAttribute LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
		{
			return this.SelectConfiguratorAttributes(
			  String.Format("{0}.{1}=@p1", dbTableName, SqlConfiguratorAttributesRepository.dbFieldNamePrimaryKey),
			  null,
			  new PrimaryKeyParameterMapper(),
			  new object[] { primaryKeyValue },
			  null, isQueryControlFields).SingleOrDefault();
		}

		/// <summary>
		/// Returns the ConfiguratorAttribute collection. Only use this if you are dealing with small amounts of rows from the database.
		/// </summary>
		/// <param name="where">The filter by clause.</param>
		/// <param name="orderBy">The order by clause.</param>
		/// <returns>Collection of ConfiguratorAttribute \see ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ConfiguratorAttributes.</returns>
		public ConfiguratorAttributes SelectConfiguratorAttributes(string where, string orderby, Action<ConfiguratorAttribute> doForAll, bool isQueryControlFields)
		{
			return SelectConfiguratorAttributes(where, orderby, null, null, doForAll, isQueryControlFields);
		}

		public ConfiguratorAttributes SelectConfiguratorAttributes(FilterQueryBuilder fqb, Action<ConfiguratorAttribute> doForAll, bool isQueryControlFields)
		{
			// An unlimited builder maps to -1, the value the core select treats as "no TOP
			// clause".
			var val = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
			return SelectConfiguratorAttributes(val, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
		}
		/// <summary>
		/// Returns the ConfiguratorAttribute collection. Only use this if you are dealing with small amounts of rows from the database.
		/// </summary>
		/// <param name="where">The filter by clause.</param>
		/// <param name="orderBy">The order by clause.</param>
		/// <returns>Collection of ConfiguratorAttribute \see ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ConfiguratorAttributes.</returns>
		public ConfiguratorAttributes SelectConfiguratorAttributes(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ConfiguratorAttribute> doForAll, bool isQueryControlFields)
		{
			// -1 means no row limit.
			return SelectConfiguratorAttributes(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
		}

		public ConfiguratorAttributes SelectConfiguratorAttributes(FilterQueryBuilder fqb, Action<ConfiguratorAttribute> doForAll)
		{
			var val = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
			return SelectConfiguratorAttributes(val, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
		}

		public ConfiguratorAttributes SelectConfiguratorAttributes(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ConfiguratorAttribute> doForAll)
		{
			return SelectConfiguratorAttributes(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
		}


		public ConfiguratorAttributes SelectConfiguratorAttributes(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ConfiguratorAttribute> doForAll, bool isQueryControlFields)
		{
			// The control-field query adds ModifierName and CreatorName columns, so it needs the
			// mapper from GetFullMap1 instead of the plain GetFullMap.
			var rmfc = isQueryControlFields ? ConfiguratorAttributeHelper.GetFullMap1() : ConfiguratorAttributeHelper.GetFullMap();

			var rtn = new ConfiguratorAttributes();
			var provider = DataRepository.Provider;

			using (var trm = provider.CreateTransaction())
			{
				// The where and order by texts are pasted verbatim after their keywords, so
				// callers write plain SQL fragments using the @p1, @p2 names their mapper binds.
				var whereApp = string.IsNullOrEmpty(where) ? string.Empty : String.Format(" Where {0}", where);
				var orderbyApp = string.IsNullOrEmpty(orderby) ? string.Empty : String.Format(" Order By {0}", orderby);

				// Example: MaxRowNumber 50 with where "X=@p1" gives "Select Top 50 * from
				// dbo.<table> Where X=@p1". The control-field variant left-joins SYS_BENUTZER
				// twice on CHG_USER and REC_USER. Rows with no matching user are still returned,
				// with null names.
				var sql = isQueryControlFields ? String.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}", 
				(MaxRowNumber == -1) ? string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, whereApp, orderbyApp) :
				 String.Format("Select {0} * from dbo.{1}{2}{3}", 
				 (MaxRowNumber == -1) ? string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, whereApp, orderbyApp);
				using (var cmd = trm.Database.GetSqlStringCommand(sql))
				{
					cmd.CommandTimeout = provider.DefaultCommandTimeout;
					// Null parameter values are replaced with DBNull.Value so they are sent as SQL
					// NULL; without a mapper the values are ignored.
					if (parameterMapper != null) parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
					using (var reader = new Data.NullableReader.NullableDataReader(trm.Database.ExecuteReader(cmd)))
					{
						while (reader.Read())
						{
							var configuratorAttribute = rmfc.MapRow(reader);
							// The callback runs before AcceptChanges, so anything it attaches,
							// such as the children linked by DoForAll, does not leave the
							// attribute marked as changed.
							if (doForAll != null) doForAll(configuratorAttribute);
							// Rows are added in reader order, so the caller's order by decides the
							// collection order.
							configuratorAttribute.AcceptChanges();
							rtn.Add(configuratorAttribute);
						}
					}
				}
			}
			return rtn;
		}
		#endregion



		#region Save methods


		public CoreErrorInfo Save(ConfiguratorAttribute configuratorAttribute)
		{
			// Wraps the single attribute in a list so both overloads share one transactional path.
			var tempList = new List<ConfiguratorAttribute >();
			tempList.Add(configuratorAttribute);
			return Save(tempList);
		}

		/// <summary>
		/// This method saves the instantiated ConfiguratorAttribute objects.
		/// </summary>
		/// <param name="configuratorAttributes">Use these existing instances of ConfiguratorAttribute to save.</param>
		public CoreErrorInfo Save(IList<ConfiguratorAttribute> configuratorAttributes)
		{
			// Stays null on success; errors are reported through the return value instead of being
			// thrown.
			CoreErrorInfo retval = null;

			using (var trm = DataRepository.Provider.CreateTransaction())
			{
				trm.BeginTransaction();
				try
				{
					// The list is saved inside one transaction, so either all attributes are
					// committed or, on any exception, none are.
					Save(trm, configuratorAttributes);

					trm.Commit();

				}
				catch (global::System.Exception err)
				{
					// The exception is rolled back and wrapped in CoreErrorInfo, so callers must
					// check the returned value rather than catch.
					trm.Rollback();
					retval = new CoreErrorInfo(err);
				}
			}
			return retval;
		}

		/// <summary>
		/// Lets callers that already hold a transaction save one attribute within it; committing or
		/// rolling back is left to them.
		/// </summary>
		internal void Save(TransactionManager trm, ConfiguratorAttribute configuratorAttribute)
		{
			var lsc = new List<ConfiguratorAttribute >();
			lsc.Add(configuratorAttribute);
			Save(trm, lsc);
		}

		internal void Save(TransactionManager trm, IList<ConfiguratorAttribute> configuratorAttributes)
		{
			// The three empty delegates mean this entity adds no extra steps of its own to
			// DataHelper.Save, which receives the startup info given to the constructor.
			DataHelper.Save(trm, configuratorAttributes, delegate(TransactionManager tm, ConfiguratorAttribute p)
			{
			}, delegate(TransactionManager tm, ConfiguratorAttribute p)
			{
			}, delegate(ConfiguratorAttribute p)
			{
			},
			_CoreStartupInfo);
		}

		#endregion

		#region Count

		public int CountConfiguratorAttributes(FilterQueryBuilder fqb)
		{
			// Only the builder's filter and parameters are used; its row limit and ordering play
			// no part in a count.
			return this.CountConfiguratorAttributes(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
		}

		public int CountConfiguratorAttributes(string where)
		{
			return CountConfiguratorAttributes(where, null, null);
		}

		/// <summary>
		/// Counts ConfiguratorAttribute rows given a filter.
		/// </summary>
		/// <param name="where">The filter expression.</param>
		/// <returns>An integer indicating the amount of rows in the underlying data storage.</returns>
		public int CountConfiguratorAttributes(string where, IParameterMapper parameterMapper, object[] parameterValues)
		{
			// This starting value is overwritten by the scalar result whenever the query runs.
			int val = -1;
			var provider = DataRepository.Provider;

			using (var trm = provider.CreateTransaction())
			{
				var whereApp = string.IsNullOrEmpty(where) ? string.Empty : String.Format(" Where {0}", where);

				// The filter is applied inside a subquery aliased _main, so where text may refer
				// to columns through that alias. Example: where "X=@p1" gives "select count(0)
				// from (Select * from dbo.<table> as _main Where X=@p1) as _sq_".
				var sql = String.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, whereApp);
				using (var cmd = trm.Database.GetSqlStringCommand(sql))
				{
					cmd.CommandTimeout = provider.DefaultCommandTimeout;
					// Parameters are bound only when values are supplied, with nulls sent as
					// DBNull.Value as in the select.
					if (parameterValues != null) parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
					// COUNT returns a SQL int, which arrives boxed as an int and can be unboxed
					// directly.
					val = (int)trm.Database.ExecuteScalar(cmd);
				}
			}
			return val;
		}



		#endregion
	}
}

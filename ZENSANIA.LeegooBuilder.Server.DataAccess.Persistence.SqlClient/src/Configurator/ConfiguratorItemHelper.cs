/*
 * Loads a configurator item's related data from repositories and maps database rows onto
 * ConfiguratorItem fields. LoadRelatedData is the entry point. It fills versions, attribute
 * groups, formulas and lookups on the calling thread. It then runs three worker threads and waits
 * for all of them: one for GUI definitions and the construction kit header, one for attributes,
 * one for rule headers. Each Load method assigns one property of the item from a repository
 * resolved through the startup info. The mapping half offers two routes over the same columns: a
 * field-to-column row mapper built by GetMapContext, and hand-written FullMap methods reading
 * through a nullable reader.
 */
using System;
using System.Linq;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configurator
{
	public static class ConfiguratorItemHelper
	{
		/// <summary>
		/// Loads all configurator data at once.
		/// The load process is multi-threaded in order to speed up the loading process.
		/// </summary>
		internal static void LoadRelatedData(this ConfiguratorItem item, ICoreStartupInfo coreStartupInfo, string language, string version, LoadConfiguratorMode loadConfiguratorMode)
		{
			// Versions must be loaded before the worker threads start, because LoadGUIDefinitions
			// looks up the requested version in item.ConfiguratorVersions.
			LoadConfiguratorVersions(item, coreStartupInfo, version);
			LoadConfiguratorAttributeGroups(item, coreStartupInfo, language);
			LoadConfiguratorFormulas(item, coreStartupInfo);
			LoadConfiguratorLookups(item, coreStartupInfo);

			// Load configurators asynchronously for higher performance
			var threadList = new global::System.Collections.Generic.List<global::System.Threading.Thread>();
			StartInNewThread(() =>
			{
				// GUI definitions and the construction kit header are only loaded in edit mode,
				// and GUI definitions also need HasGUIConfigurator; in any other mode this worker
				// finishes without loading anything.
				if (item.HasGUIConfigurator && loadConfiguratorMode == LoadConfiguratorMode.EditConfigurator)
				{
					LoadGUIDefinitions(item, coreStartupInfo, version, language);
				}
				if (loadConfiguratorMode == LoadConfiguratorMode.EditConfigurator)
				{
					LoadConstructionKitHeader(item, coreStartupInfo, language);
				}
			}, threadList, "LoadVersions");
			StartInNewThread(() => LoadConfiguratorAttributes(item, coreStartupInfo, language, version), threadList, "LoadAttributes");
			StartInNewThread(() => LoadRuleHeaders(item, coreStartupInfo, version, loadConfiguratorMode), threadList, "LoadRules");

			// Waits by polling IsAlive every 10 ms, so the method returns only after all three
			// workers have finished; an exception thrown inside a worker is not caught here and
			// does not reach the caller.
			foreach (var thread in threadList)
			{
				while (thread.IsAlive)
				{
					global::System.Threading.Thread.Sleep(10);
				}
			}
		}

		internal static void LoadConfiguratorVersions(this ConfiguratorItem item, ICoreStartupInfo coreStartupInfo, string version)
		{
			// A null or empty version loads every version of the configurator; otherwise the
			// repository is called with the version as an extra filter.
			item.ConfiguratorVersions = string.IsNullOrEmpty(version)
				? DataRepository.Repository<IConfiguratorVersionsRepository>(coreStartupInfo).Load(item.ConfiguratorID)
				: DataRepository.Repository<IConfiguratorVersionsRepository>(coreStartupInfo).Load(item.ConfiguratorID, version);

			// Each loaded version gets a back-reference to its owning item, set inside a
			// BeginUpdate/EndUpdate pair.
			foreach (var configData in item.ConfiguratorVersions)
			{
				configData.BeginUpdate();
				configData.ConfiguratorItem = item;
				configData.EndUpdate();
			}
		}

		internal static void LoadConfiguratorAttributeGroups(this ConfiguratorItem item, ICoreStartupInfo coreStartupInfo, string language)
		{
			item.ConfiguratorAttributeGroups = DataRepository.Repository<IConfiguratorAttributeGroupsRepository>(coreStartupInfo).Load(item.ConfiguratorID, language);
		}

		internal static void LoadConfiguratorAttributes(this ConfiguratorItem item, ICoreStartupInfo coreStartupInfo, string language, string version)
		{
			item.ConfiguratorAttributes = DataRepository.Repository<IConfiguratorAttributesRepository>(coreStartupInfo).Load(item.ConfiguratorID, language, version);
		}

		internal static void LoadRuleHeaders(this ConfiguratorItem item, ICoreStartupInfo coreStartupInfo, string version, LoadConfiguratorMode loadConfiguratorMode)
		{
			// Consume mode asks the repository for the CompleteRuleCache logic type; every other
			// mode passes null for it.
			if (loadConfiguratorMode == LoadConfiguratorMode.ConsumeConfigurator)
			{
				item.RuleHeaders = DataRepository.Repository<Core.Configurator.Logic.IRuleHeadersRepository>(coreStartupInfo).Load(item.ConfiguratorID, version, RuleHeaderLogicType.CompleteRuleCache);
			}
			else
			{
				item.RuleHeaders = DataRepository.Repository<Core.Configurator.Logic.IRuleHeadersRepository>(coreStartupInfo).Load(item.ConfiguratorID, version, null);
			}
		}

		internal static void LoadConstructionKitHeader(this ConfiguratorItem item, ICoreStartupInfo coreStartupInfo, string language)
		{
			// The header assignment and the language setup of its elements run inside one
			// BeginUpdate/EndUpdate pair on the item.
			item.BeginUpdate();
			// The header is looked up by MasterStructureID, not by ConfiguratorID.
			item.ConstructionKitHeader = DataRepository.Repository<Core.Constructionkit.IConstructionKitHeadersRepository>(coreStartupInfo).Load(item.MasterStructureID, language);
			if (item.ConstructionKitHeader?.ConstructionKit != null)
			{
				// Walks the kit's InDepth sequence and switches each element's dictionary entry to
				// the requested language; kit items without an Element are skipped.
				foreach (var kitItem in item.ConstructionKitHeader.ConstructionKit.InDepth)
				{
					kitItem.Element?.SetCurrentDictionaryEntry(language);
				}
			}

			item.EndUpdate();
		}

		internal static void LoadConfiguratorFormulas(this ConfiguratorItem item, ICoreStartupInfo coreStartupInfo)
		{
			item.ConfiguratorFormulas = DataRepository.Repository<IConfiguratorFormulasRepository>(coreStartupInfo).Load(item.ConfiguratorID);
		}

		internal static void LoadConfiguratorLookups(this ConfiguratorItem item, ICoreStartupInfo coreStartupInfo)
		{
			item.ConfiguratorLookups = DataRepository.Repository<IConfiguratorLookupsRepository>(coreStartupInfo).Load(item.ConfiguratorID);
		}

		/// <summary>
		/// Attaches GUI definitions to the loaded version whose string equals the given one. It
		/// returns without loading when the version is null or empty or when no version matches.
		/// Example: with loaded versions "1" and "2", version "2" fills GuiDefinitions of the "2"
		/// item only, and "3" loads nothing. The comparison is ordinal, and the first match wins.
		/// </summary>
		internal static void LoadGUIDefinitions(this ConfiguratorItem item, ICoreStartupInfo coreStartupInfo, string version, string language)
		{
			if (string.IsNullOrEmpty(version))
			{
				return;
			}

			var configVersionItem = item.ConfiguratorVersions.FirstOrDefault(versionItem => versionItem.Version == version);
			if (configVersionItem == null)
			{
				return;
			}

			configVersionItem.GuiDefinitions = DataRepository.Repository<IGUIDefinitionsRepository>(coreStartupInfo).LoadGUIDefinitions(configVersionItem.ConfiguratorVersionID, language);
		}

		/// <summary>
		/// Creates, names and starts a thread for the delegate and records it in the list so
		/// LoadRelatedData can wait on it; the name only labels the thread.
		/// </summary>
		private static void StartInNewThread(global::System.Threading.ThreadStart start, global::System.Collections.Generic.List<global::System.Threading.Thread> threadList, string threadName)
		{
			var thread = new global::System.Threading.Thread(start)
			{
				Name = threadName
			};

			thread.Start();
			threadList.Add(thread);
		}

		/// <summary>
		/// Builds the field-to-column map for the base columns; GetFullMap builds it unchanged and
		/// GetFullMap1 extends it. These twenty columns must stay in step with
		/// FullMap(INullableReader).
		/// </summary>
		public static Persistence.Data.MapBuilder.IFieldMapBuilderContext<ConfiguratorItem> GetMapContext()
		{
			return Persistence.Data.MapBuilder.FieldMapBuilder<ConfiguratorItem>.MapNoFields()
				.Map(b => b._ConfiguratorID).ToColumn("FO_CONFIGURATORKP_ID")
				.Map(b => b._KFID).ToColumn("KFID")
				.Map(b => b._Name).ToColumn("KFCODE")
				.Map(b => b._MasterStructureID).ToColumn("STAMM_BAUKASTENKP_ID")
				.Map(b => b._Description).ToColumn("KFBENENN")
				.Map(b => b._IsAttributeDefinition).ToColumn("TOPFKZ")
				.Map(b => b._AttributeDefinitionID).ToColumn("TOPFID")
				.Map(b => b._ProductCodeMask).ToColumn("PRODCODEMASK")
				.Map(b => b._VariantCodeMask).ToColumn("VARICODEMASK")
				.Map(b => b._InfoText).ToColumn("INFOTEXT")
				.Map(b => b._HasGUI).ToColumn("HASGUI")
				.Map(b => b._RuleText).ToColumn("RULETEXT")
				.Map(b => b._BoolProperties).ToColumn("BOOLPROPERTIES")
				.Map(b => b._CreateDate).ToColumn("REC_DATE")
				.Map(b => b._ModifyDate).ToColumn("CHG_DATE")
				.Map(b => b._Creator).ToColumn("REC_USER")
				.Map(b => b._Modifier).ToColumn("CHG_USER")
				.Map(b => b._ConfiguringExpandLevel).ToColumn("CONFIGURINGEXPANDLEVEL")
				.Map(b => b._BusinessField).ToColumn("BUSIFIELD")
				.Map(b => b._Department).ToColumn("DEPARTMENT");
		}

		public static Microsoft.Practices.EnterpriseLibrary.Data.IRowMapper<ConfiguratorItem> GetFullMap()
		{
			return GetMapContext().Build();
		}

		/// <summary>
		/// Adds the CreatorName and ModifierName columns, which the base map omits, for result sets
		/// that carry them.
		/// </summary>
		public static Microsoft.Practices.EnterpriseLibrary.Data.IRowMapper<ConfiguratorItem> GetFullMap1()
		{
			return GetMapContext()
				.Map(b => b._CreatorName).ToColumn(@"CreatorName")
				.Map(b => b._ModifierName).ToColumn(@"ModifierName")
				.Build();
		}

		/// <summary>
		/// Fills the base fields through FullMap first, then the two name columns.
		/// </summary>
		public static void FullMap1(this ConfiguratorItem entity, Persistence.Data.NullableReader.INullableReader reader)
		{
			entity.FullMap(reader);
			entity._CreatorName = reader.GetNullableString("CreatorName");
			entity._ModifierName = reader.GetNullableString("ModifierName");
		}

		public static void FullMap1(this ConfiguratorItem entity, global::System.Data.DataRow dataRow)
		{
			entity.FullMap1(new Persistence.Data.NullableReader.NullableDataRowReader(dataRow));
		}

		/// <summary>
		/// Wraps the row in a NullableDataRowReader, so DataRow and reader input go through one
		/// mapping.
		/// </summary>
		public static void FullMap(this ConfiguratorItem entity, global::System.Data.DataRow dataRow)
		{
			entity.FullMap(new Persistence.Data.NullableReader.NullableDataRowReader(dataRow));
		}

		public static void FullMap(this ConfiguratorItem entity, Persistence.Data.NullableReader.INullableReader reader)
		{
			// Unlike every other column here, the key is read through the non-nullable GetGuid.
			entity._ConfiguratorID = reader.GetGuid("FO_CONFIGURATORKP_ID");
			entity._KFID = reader.GetNullableString("KFID");
			entity._Name = reader.GetNullableString("KFCODE");
			entity._MasterStructureID = reader.GetNullableGuid("STAMM_BAUKASTENKP_ID");
			entity._Description = reader.GetNullableString("KFBENENN");
			entity._IsAttributeDefinition = reader.GetNullableInt32("TOPFKZ");
			entity._AttributeDefinitionID = reader.GetNullableGuid("TOPFID");
			entity._ProductCodeMask = reader.GetNullableString("PRODCODEMASK");
			entity._VariantCodeMask = reader.GetNullableString("VARICODEMASK");
			entity._InfoText = reader.GetNullableString("INFOTEXT");
			entity._HasGUI = reader.GetNullableInt32("HASGUI");
			entity._RuleText = reader.GetNullableString("RULETEXT");
			entity._BoolProperties = reader.GetNullableString("BOOLPROPERTIES");
			entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
			entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
			entity._Creator = reader.GetNullableGuid("REC_USER");
			entity._Modifier = reader.GetNullableGuid("CHG_USER");
			entity._ConfiguringExpandLevel = reader.GetNullableInt32("CONFIGURINGEXPANDLEVEL");
			entity._BusinessField = reader.GetNullableInt32("BUSIFIELD");
			entity._Department = reader.GetNullableInt32("DEPARTMENT");
		}
	}
}

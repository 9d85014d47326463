/*
 * Every load goes through Select, which builds one SQL statement on the global attribute table. It
 * left-joins FO_MERKMALDEF for the attribute name and, when control fields are asked for,
 * SYS_BENUTZER twice for the creator's and modifier's user names. Select binds @p1/@p2 and the
 * array lists, then turns each row into a GlobalAttribute marked as unchanged. The public loads
 * differ only in their where clause and in how they wrap the list. Save writes in one transaction
 * and reports a failure as a return value instead of throwing.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Attributes
{
	/// <summary>
	/// Reads and writes the global attributes of components (KONFIG_DATAGLOBAL); the name of each
	/// attribute comes from its configurator attribute (FO_MERKMALDEF.NAME).
	/// </summary>
	public class SqlGlobalAttributesRepository : IGlobalAttributesRepository
	{
		/// <summary>
		/// Taken once from GlobalAttribute's mapping and shared by every instance.
		/// </summary>
		private static string dbTableName = DataHelper.GetTableName(typeof(GlobalAttribute));

		/// <summary>
		/// Handed on to DataHelper.Save; it stays null when the parameterless constructor is used.
		/// </summary>
		private ICoreStartupInfo _CoreStartupInfo;

		public SqlGlobalAttributesRepository()
		{
		}

		public SqlGlobalAttributesRepository(ICoreStartupInfo coreStartupInfo)
		{
			_CoreStartupInfo = coreStartupInfo;
		}

		public ILeegooBuilderProvider CurrentProvider
		{
			get { return DataRepository.Provider; }
		}

		public void LoadGlobalAttributesToConfigurationitem(ConfigurationItem confItem, string fallbackLanguage = null)
		{
			// Replaces the item's whole GlobalAttributes with those loaded for its ComponentID.
			confItem.GlobalAttributes = LoadGlobalAttributes(confItem.ComponentID);
		}

		public GlobalAttributes LoadGlobalAttributes(Guid componentID)
		{
			return new GlobalAttributes(Select("g.KONFIG_BASE_ID=@p1", false, componentID));
		}

		public GlobalAttributesDictionary GetGlobalAttributes(IList<Guid> componentIDs, List<string> globalAttributeNames = null)
		{
			// p1 is null, so no @p1 is bound; the ids fill {@ID}, and a null or empty name list
			// means no name filter.
			return ToDictionary(Select("g.KONFIG_BASE_ID in ({@ID})", false, null, ids: componentIDs, names: globalAttributeNames));
		}

		public GlobalAttributes LoadByConfiguratorAttributeID(Guid? componentID, Guid configuratorAttributeID)
		{
			// Without a componentID, the result holds that configurator attribute's values across
			// all components.
			return componentID.HasValue
				? new GlobalAttributes(Select("g.FO_MERKMALDEF_ID=@p1 and g.KONFIG_BASE_ID=@p2", false, configuratorAttributeID, componentID.Value))
				: new GlobalAttributes(Select("g.FO_MERKMALDEF_ID=@p1", false, configuratorAttributeID));
		}

		public GlobalAttributesDictionary GetGlobalAttributeValuesByProposal(Guid internalProposalID, List<string> globalAttributeNames)
		{
			return ToDictionary(Select("g.KONFIG_BELEG_ID=@p1", false, internalProposalID, names: globalAttributeNames));
		}

		public GlobalAttributes LoadForDataCardsByConfiguratorID(Guid componentID, Guid configuratorID)
		{
			// The condition on the joined definition row keeps only attributes defined for that
			// configurator.
			return new GlobalAttributes(Select("g.KONFIG_BASE_ID=@p1 and d.FO_CONFIGURATORKP_ID=@p2", false, componentID, configuratorID));
		}

		public GlobalAttribute LoadByPrimaryKey(Guid primaryKey)
		{
			return LoadByPrimaryKey(primaryKey, false);
		}

		public GlobalAttribute LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields)
		{
			// Returns null when no row matches; SingleOrDefault throws if more than one does.
			return Select("g.KONFIG_DATAGLOBAL_ID=@p1", isQueryControlFields, primaryKey).SingleOrDefault();
		}

		public CoreErrorInfo Save(GlobalAttribute globalAttribute)
		{
			return Save(new List<GlobalAttribute> { globalAttribute });
		}

		/// <summary>
		/// Writes the list in one transaction; the error is returned, null means success.
		/// </summary>
		public CoreErrorInfo Save(IList<GlobalAttribute> globalAttribute)
		{
			using (TransactionManager trm = DataRepository.Provider.CreateTransaction())
			{
				trm.BeginTransaction();
				try
				{
					DataHelper.Save(trm, globalAttribute, null, null, x => x.AcceptChanges(), _CoreStartupInfo);
					trm.Commit();
				}
				catch (Exception ex)
				{
					// Any exception rolls back the whole list and comes back wrapped in
					// CoreErrorInfo, so callers must check the result.
					trm.Rollback();
					return new CoreErrorInfo(ex);
				}
			}
			return null;
		}

		private static GlobalAttributesDictionary ToDictionary(IEnumerable<GlobalAttribute> attributes)
		{
			var result = new GlobalAttributesDictionary();
			// Rows without a ComponentID are dropped. For example, rows for components A, A and B
			// give two entries, A holding two attributes.
			foreach (var group in attributes.Where(x => x.ComponentID.HasValue).GroupBy(x => x.ComponentID.Value))
				result[group.Key] = new GlobalAttributes(group);
			return result;
		}

		// where uses @p1/@p2 for the values, {@ID} for the id list; names restrict to attributes of those names.
		private List<GlobalAttribute> Select(string where, bool isQueryControlFields, object p1, object p2 = null, IList<Guid> ids = null, List<string> names = null)
		{
			// The joins are outer joins, so an attribute without a matching definition still comes
			// back, with a null AttributeName.
			var sql = "Select g.*, d.NAME As AttributeName" + (isQueryControlFields ? ", b.USERNAME As ModifierName, c.USERNAME As CreatorName" : string.Empty)
				+ " From dbo." + dbTableName + " g Left Outer Join dbo.FO_MERKMALDEF d On d.FO_MERKMALDEF_ID=g.FO_MERKMALDEF_ID"
				+ (isQueryControlFields ? " Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID=g.CHG_USER Left Outer Join SYS_BENUTZER c On c.SYS_BENUTZER_ID=g.REC_USER" : string.Empty)
				+ " Where " + where + (names != null && names.Count > 0 ? " and d.NAME in ({@NAME})" : string.Empty);
			var result = new List<GlobalAttribute>();
			using (var trm = DataRepository.Provider.CreateTransaction())
			using (DbCommand dbCommand = trm.Database.GetSqlStringCommand(sql))
			{
				dbCommand.CommandTimeout = DataRepository.Provider.DefaultCommandTimeout;
				// A value is bound only when given.
				if (p1 != null)
					Utility.AddParameter(dbCommand, "@p1", p1);
				if (p2 != null)
					Utility.AddParameter(dbCommand, "@p2", p2);
				if (ids != null)
					trm.Database.AddArrayParameters(dbCommand, "@ID", ids);
				// The name array is bound under the same condition that adds "d.NAME in ({@NAME})"
				// above, so the placeholder and its parameters always go together.
				if (names != null && names.Count > 0)
					trm.Database.AddArrayParameters(dbCommand, "@NAME", names);
				using (var reader = new NullableDataReader(trm.Database.ExecuteReader(dbCommand)))
				{
					while (reader.Read())
					{
						var attribute = new GlobalAttribute();
						attribute.FullMap(reader);
						if (isQueryControlFields)
						{
							// These columns exist only when the control-field joins were added to
							// the query.
							attribute._ModifierName = reader.GetNullableString("ModifierName");
							attribute._CreatorName = reader.GetNullableString("CreatorName");
						}
						attribute.Name = reader.GetNullableString("AttributeName");
						// Called after Name and the user names are set, so the loaded object does
						// not count as changed.
						attribute.AcceptChanges();
						result.Add(attribute);
					}
				}
			}
			return result;
		}
	}
}

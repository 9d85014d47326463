/*
 * Maps configuration-entry rows onto ConfigEntry objects. The mapped fields cover the entry ID,
 * the component ID, _CheckoutDate, _CheckoutUserID, status, description and the audit columns. It
 * offers the same two paths as the other helpers: a FieldMapBuilder context built into IRowMapper
 * instances, and FullMap extensions that read columns by name. The "1" variants add CreatorName
 * and ModifierName, and DataRow overloads wrap a NullableDataRowReader.
 */
using System.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Parameter;
using ZENSANIA.DataTransfer;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence;
using Microsoft.Practices.EnterpriseLibrary.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configuration
{
	public static class ConfigEntryHelper
	{
		/// <summary>
		/// Ten columns are mapped here, the same ten that FullMap reads below. DATST feeds
		/// _CheckoutDate and SYS_BENUTZER_ID feeds _CheckoutUserID, so renaming either column means
		/// changing both places.
		/// </summary>
		public static IFieldMapBuilderContext<ConfigEntry> GetMapContext()
		{
			return FieldMapBuilder<ConfigEntry>.MapNoFields()
				.Map(b => b._EntryID).ToColumn("KONFIG_ENTRY_ID").Map(b => b._ComponentID).ToColumn("KONFIG_BASE_ID").Map(b => b._CheckoutDate).ToColumn("DATST").Map(b => b._CheckoutUserID).ToColumn("SYS_BENUTZER_ID").Map(b => b._Status).ToColumn("STATUS").Map(b => b._Description).ToColumn("DESCRIPTION").Map(b => b._CreateDate).ToColumn("REC_DATE").Map(b => b._ModifyDate).ToColumn("CHG_DATE").Map(b => b._Creator).ToColumn("REC_USER").Map(b => b._Modifier).ToColumn("CHG_USER");
		}

		public static IRowMapper<ConfigEntry> GetFullMap()
		{
			return GetMapContext().Build();
		}

		public static IRowMapper<ConfigEntry> GetFullMap1()
		{
			// Extends a fresh base context with the two name columns, so this mapper lines up with
			// FullMap1.
			return GetMapContext()
				.Map(b => b._CreatorName).ToColumn("CreatorName").Map(b => b._ModifierName).ToColumn("ModifierName").Build();
		}

		public static void FullMap1(this ConfigEntry entity, INullableReader reader)
		{
			// Base columns are delegated to FullMap. Only the two display-name columns are read
			// here.
			entity.FullMap(reader);
			entity._CreatorName = reader.GetNullableString("CreatorName");
			entity._ModifierName = reader.GetNullableString("ModifierName");
		}

		public static void FullMap1(this ConfigEntry entity, DataRow dataRow)
		{
			entity.FullMap1(new NullableDataRowReader(dataRow));
		}

		public static void FullMap(this ConfigEntry entity, DataRow dataRow)
		{
			entity.FullMap(new NullableDataRowReader(dataRow));
		}

		/// <summary>
		/// _EntryID is the only field read with GetGuid. _Status comes back as a nullable Int32,
		/// and every other column also accepts null.
		/// </summary>
		public static void FullMap(this ConfigEntry entity, INullableReader reader)
		{
			entity._EntryID = reader.GetGuid("KONFIG_ENTRY_ID");
			entity._ComponentID = reader.GetNullableGuid("KONFIG_BASE_ID");
			entity._CheckoutDate = reader.GetNullableDateTime("DATST");
			entity._CheckoutUserID = reader.GetNullableGuid("SYS_BENUTZER_ID");
			entity._Status = reader.GetNullableInt32("STATUS");
			entity._Description = reader.GetNullableString("DESCRIPTION");
			entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
			entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
			entity._Creator = reader.GetNullableGuid("REC_USER");
			entity._Modifier = reader.GetNullableGuid("CHG_USER");
		}
	}
}

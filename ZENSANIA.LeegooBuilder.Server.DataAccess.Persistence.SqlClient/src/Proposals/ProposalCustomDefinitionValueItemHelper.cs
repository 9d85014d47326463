/*
 * Maps rows of proposal custom value records onto ProposalCustomDefinitionValueItem entities. It
 * can build a reusable row mapper from column-to-field mappings, or fill an existing entity from
 * an INullableReader or a DataRow. The "1" variants add the CreatorName and ModifierName columns
 * to the eight base columns. The DataRow overloads wrap the row in a NullableDataRowReader and
 * hand it to the matching reader overload. Column names are therefore written twice, in
 * GetMapContext and in FullMap(reader), and both lists must be changed together.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using Microsoft.Practices.EnterpriseLibrary.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using System.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Proposals
{
	public static class ProposalCustomDefinitionValueItemHelper
	{
		/// <summary>
		/// MapNoFields starts from an empty mapping, so only the fields listed here are mapped. The
		/// context is returned unbuilt so that callers such as GetFullMap1 can add mappings before
		/// calling Build.
		/// </summary>
		public static IFieldMapBuilderContext<ProposalCustomDefinitionValueItem> GetMapContext()
		{
			return FieldMapBuilder<ProposalCustomDefinitionValueItem>
				.MapNoFields()
				.Map(b => b._ProposalCustomValuesItemID).ToColumn("KONFIG_BELEG_CUSTOMVALUE_ID")
				.Map(b => b._ProposalCustomDefinitionID).ToColumn("KONFIG_BELEG_CUSTOMDEFINITION_ID")
				.Map(b => b._ProposalID).ToColumn("KONFIG_BELEG_ID")
				.Map(b => b._StringValue).ToColumn("CUSTOM_VALUE")
				.Map(b => b._CreateDate).ToColumn("REC_DATE")
				.Map(b => b._ModifyDate).ToColumn("CHG_DATE")
				.Map(b => b._Creator).ToColumn("REC_USER")
				.Map(b => b._Modifier).ToColumn("CHG_USER");
		}

        public static IRowMapper<ProposalCustomDefinitionValueItem> GetFullMap()
        {
            return GetMapContext().Build();
        }

		/// <summary>
		/// Reuses the eight base mappings and adds the two name columns before building.
		/// </summary>
		public static IRowMapper<ProposalCustomDefinitionValueItem> GetFullMap1()
		{
			return GetMapContext()
				.Map(b => b._CreatorName).ToColumn("CreatorName")
				.Map(b => b._ModifierName).ToColumn("ModifierName")
				.Build();
		}

		/// <summary>
		/// Maps the full details of ProposalCustomDefinitionValueItem and the additional fields defined
		/// </summary>
		public static void FullMap1(this ProposalCustomDefinitionValueItem entity, INullableReader reader)
		{
			// Fills the base fields through the reader overload first, then sets only the two name
			// fields.
			FullMap(entity, reader);
			entity._CreatorName = reader.GetNullableString("CreatorName");
			entity._ModifierName = reader.GetNullableString("ModifierName");
		}

		/// <summary>
		/// Maps the full details of ProposalCustomDefinitionValueItem and the additional fields defined
		/// </summary>
		public static void FullMap1(this ProposalCustomDefinitionValueItem entity, DataRow dataRow)
		{
			entity.FullMap1(new NullableDataRowReader(dataRow));
		}

		/// <summary>
		/// Maps the full details of ProposalCustomDefinitionValueItem
		/// </summary>
		public static void FullMap(this ProposalCustomDefinitionValueItem entity, DataRow dataRow)
		{
			entity.FullMap(new NullableDataRowReader(dataRow));
		}

		/// <summary>
		/// Maps the full details of ProposalCustomDefinitionValueItem
		/// </summary>
		public static void FullMap(this ProposalCustomDefinitionValueItem entity, INullableReader reader)
		{
			// The three IDs use GetGuid rather than a nullable read, unlike the value, date and
			// user columns.
			entity._ProposalCustomValuesItemID = reader.GetGuid("KONFIG_BELEG_CUSTOMVALUE_ID");
			entity._ProposalCustomDefinitionID = reader.GetGuid("KONFIG_BELEG_CUSTOMDEFINITION_ID");
			entity._ProposalID = reader.GetGuid("KONFIG_BELEG_ID");
			entity._StringValue = reader.GetNullableString("CUSTOM_VALUE");
			entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
			entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
			entity._Creator = reader.GetNullableGuid("REC_USER");
			entity._Modifier = reader.GetNullableGuid("CHG_USER");
		}
	}
}

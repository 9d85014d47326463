/*
 * Maps rows of attribute group dictionary entries onto ConfiguratorAttributeGroupDictionaryEntry
 * objects. GetMapContext lists the field-to-column pairs that GetFullMap builds as they stand.
 * GetFullMap1 first extends them with CreatorName and ModifierName. The FullMap and FullMap1
 * extensions fill an existing entity directly from an INullableReader, and their DataRow overloads
 * wrap the row and delegate. The builder and the hand-written readers repeat the same column
 * names, so both must change together.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configurator.Dictionary
{
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using global::System.Data;

    public static class ConfiguratorAttributeGroupDictionaryEntryHelper
    {
        /// <summary>
        /// Only the fields listed after MapNoFields are mapped, and each call returns a new chain
        /// that callers may extend.
        /// </summary>
        public static IFieldMapBuilderContext<ConfiguratorAttributeGroupDictionaryEntry> GetMapContext()
        {
            return FieldMapBuilder<ConfiguratorAttributeGroupDictionaryEntry>
                .MapNoFields()
                .Map(b => b._AttributeGroupDictionaryID).ToColumn("FO_MERKMALGRPDICTIONARY_ID")
                .Map(b => b._AttributeGroupID).ToColumn("FO_MERKMALGRP_ID")
                .Map(b => b._Language).ToColumn("SPRACHE")
                .Map(b => b._Description).ToColumn("OBJTEXT")
                .Map(b => b._CreateDate).ToColumn("REC_DATE")
                .Map(b => b._ModifyDate).ToColumn("CHG_DATE")
                .Map(b => b._Creator).ToColumn("REC_USER")
                .Map(b => b._Modifier).ToColumn("CHG_USER");
        }

        public static IRowMapper<ConfiguratorAttributeGroupDictionaryEntry> GetFullMap()
        {
            return GetMapContext().Build();
        }

        /// <summary>
        /// Builds a mapper for queries that also return the creator and modifier names alongside
        /// the base columns.
        /// </summary>
        public static IRowMapper<ConfiguratorAttributeGroupDictionaryEntry> GetFullMap1()
        {
            return GetMapContext()
                .Map(b => b._CreatorName).ToColumn("CreatorName")
                .Map(b => b._ModifierName).ToColumn("ModifierName")
                .Build();
        }

        public static void FullMap1(this ConfiguratorAttributeGroupDictionaryEntry entity, INullableReader reader)
        {
            // FullMap sets the base fields, and the two name columns are layered on afterwards
            // from the same reader.
            entity.FullMap(reader);
            entity._CreatorName = reader.GetNullableString("CreatorName");
            entity._ModifierName = reader.GetNullableString("ModifierName");
        }

        public static void FullMap1(this ConfiguratorAttributeGroupDictionaryEntry entity, DataRow dataRow)
        {
            // Goes through NullableDataRowReader so DataRow input follows the same reader logic.
            entity.FullMap1(new NullableDataRowReader(dataRow));
        }

        public static void FullMap(this ConfiguratorAttributeGroupDictionaryEntry entity, DataRow dataRow)
        {
            entity.FullMap(new NullableDataRowReader(dataRow));
        }

        public static void FullMap(this ConfiguratorAttributeGroupDictionaryEntry entity, INullableReader reader)
        {
            // Read with GetGuid, unlike the other fields, so the group entry ID is not nullable.
            entity._AttributeGroupDictionaryID = reader.GetGuid("FO_MERKMALGRPDICTIONARY_ID");
            entity._AttributeGroupID = reader.GetNullableGuid("FO_MERKMALGRP_ID");
            entity._Language = reader.GetNullableString("SPRACHE");
            entity._Description = reader.GetNullableString("OBJTEXT");
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
            entity._Creator = reader.GetNullableGuid("REC_USER");
            entity._Modifier = reader.GetNullableGuid("CHG_USER");
        }
    }
}

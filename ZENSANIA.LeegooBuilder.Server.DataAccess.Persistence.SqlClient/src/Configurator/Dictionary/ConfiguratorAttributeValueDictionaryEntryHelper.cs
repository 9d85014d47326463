/*
 * Fills ConfiguratorAttributeValueDictionaryEntry objects from rows of attribute value dictionary
 * entries. GetMapContext gives the base field-to-column list. GetFullMap builds that list into a
 * row mapper, and GetFullMap1 builds it after adding CreatorName and ModifierName. FullMap reads
 * the base columns by hand from an INullableReader, and FullMap1 runs FullMap and then reads the
 * two name columns. Because the column names appear both in the builder chain and in FullMap, keep
 * the two lists in step.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configurator.Dictionary
{
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using global::System.Data;

    public static class ConfiguratorAttributeValueDictionaryEntryHelper
    {
        /// <summary>
        /// MapNoFields leaves every field unmapped unless it is listed below, and a new chain is
        /// started on each call.
        /// </summary>
        public static IFieldMapBuilderContext<ConfiguratorAttributeValueDictionaryEntry> GetMapContext()
        {
            return FieldMapBuilder<ConfiguratorAttributeValueDictionaryEntry>
                .MapNoFields()
                .Map(b => b._AttributeValueDictionaryID).ToColumn("FO_MERKMALVALDICTIONARY_ID")
                .Map(b => b._AttributeValueID).ToColumn("FO_MERKMALVAL_ID")
                .Map(b => b._Language).ToColumn("SPRACHE")
                .Map(b => b._Description).ToColumn("OBJTEXT")
                .Map(b => b._CreateDate).ToColumn("REC_DATE")
                .Map(b => b._ModifyDate).ToColumn("CHG_DATE")
                .Map(b => b._Creator).ToColumn("REC_USER")
                .Map(b => b._Modifier).ToColumn("CHG_USER");
        }

        public static IRowMapper<ConfiguratorAttributeValueDictionaryEntry> GetFullMap()
        {
            return GetMapContext().Build();
        }

        /// <summary>
        /// Extends a fresh base context with the two name columns, so the resulting mapper expects
        /// them in each row.
        /// </summary>
        public static IRowMapper<ConfiguratorAttributeValueDictionaryEntry> GetFullMap1()
        {
            return GetMapContext()
                .Map(b => b._CreatorName).ToColumn("CreatorName")
                .Map(b => b._ModifierName).ToColumn("ModifierName")
                .Build();
        }

        public static void FullMap1(this ConfiguratorAttributeValueDictionaryEntry entity, INullableReader reader)
        {
            // Order matters only in that the base fields come from FullMap; the names are then
            // added from the same reader.
            entity.FullMap(reader);
            entity._CreatorName = reader.GetNullableString("CreatorName");
            entity._ModifierName = reader.GetNullableString("ModifierName");
        }

        public static void FullMap1(this ConfiguratorAttributeValueDictionaryEntry entity, DataRow dataRow)
        {
            entity.FullMap1(new NullableDataRowReader(dataRow));
        }

        public static void FullMap(this ConfiguratorAttributeValueDictionaryEntry entity, DataRow dataRow)
        {
            // DataRow input is adapted through NullableDataRowReader and handled by the reader
            // overload.
            entity.FullMap(new NullableDataRowReader(dataRow));
        }

        public static void FullMap(this ConfiguratorAttributeValueDictionaryEntry entity, INullableReader reader)
        {
            // The value entry ID uses GetGuid, so unlike the other fields it is not nullable.
            entity._AttributeValueDictionaryID = reader.GetGuid("FO_MERKMALVALDICTIONARY_ID");
            entity._AttributeValueID = reader.GetNullableGuid("FO_MERKMALVAL_ID");
            entity._Language = reader.GetNullableString("SPRACHE");
            entity._Description = reader.GetNullableString("OBJTEXT");
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
            entity._Creator = reader.GetNullableGuid("REC_USER");
            entity._Modifier = reader.GetNullableGuid("CHG_USER");
        }
    }
}

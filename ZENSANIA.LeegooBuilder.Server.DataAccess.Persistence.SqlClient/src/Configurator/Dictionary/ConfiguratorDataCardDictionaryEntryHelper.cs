/*
 * Maps rows of data card dictionary entries onto ConfiguratorDataCardDictionaryEntry objects.
 * GetMapContext defines the base field-to-column pairs. GetFullMap builds them unchanged, and
 * GetFullMap1 first adds CreatorName and ModifierName. The FullMap extensions copy the base
 * columns straight from an INullableReader or a wrapped DataRow, and FullMap1 adds the two name
 * columns after them. Since the builder chain and FullMap both spell out the columns, a change to
 * one needs the same change in the other.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configurator.Dictionary
{
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using global::System.Data;

    public static class ConfiguratorDataCardDictionaryEntryHelper
    {
        /// <summary>
        /// After MapNoFields only the listed fields are mapped; each call yields a new chain, so
        /// extending it elsewhere does not affect this base list.
        /// </summary>
        public static IFieldMapBuilderContext<ConfiguratorDataCardDictionaryEntry> GetMapContext()
        {
            return FieldMapBuilder<ConfiguratorDataCardDictionaryEntry>
                .MapNoFields()
                .Map(b => b._ConfiguratorDataCardDictionaryEntryID).ToColumn("FO_CONFIGURATOR_DATACARDDICTIONARY_ID")
                .Map(b => b._ConfiguratorDataCardID).ToColumn("FO_CONFIGURATOR_DATACARD_ID")
                .Map(b => b._Language).ToColumn("SPRACHE")
                .Map(b => b._Description).ToColumn("OBJTEXT")
                .Map(b => b._CreateDate).ToColumn("REC_DATE")
                .Map(b => b._ModifyDate).ToColumn("CHG_DATE")
                .Map(b => b._Creator).ToColumn("REC_USER")
                .Map(b => b._Modifier).ToColumn("CHG_USER");
        }

        public static IRowMapper<ConfiguratorDataCardDictionaryEntry> GetFullMap()
        {
            return GetMapContext().Build();
        }

        /// <summary>
        /// Produces a mapper for rows that also carry the creator and modifier names in addition to
        /// the base columns.
        /// </summary>
        public static IRowMapper<ConfiguratorDataCardDictionaryEntry> GetFullMap1()
        {
            return GetMapContext()
                .Map(b => b._CreatorName).ToColumn("CreatorName")
                .Map(b => b._ModifierName).ToColumn("ModifierName")
                .Build();
        }

        public static void FullMap1(this ConfiguratorDataCardDictionaryEntry entity, INullableReader reader)
        {
            // Base fields are set by FullMap, and the two name columns are then read from the same
            // reader.
            entity.FullMap(reader);
            entity._CreatorName = reader.GetNullableString("CreatorName");
            entity._ModifierName = reader.GetNullableString("ModifierName");
        }

        public static void FullMap1(this ConfiguratorDataCardDictionaryEntry entity, DataRow dataRow)
        {
            // Adapts the DataRow with NullableDataRowReader and passes it to the reader-based
            // FullMap1.
            entity.FullMap1(new NullableDataRowReader(dataRow));
        }

        public static void FullMap(this ConfiguratorDataCardDictionaryEntry entity, DataRow dataRow)
        {
            entity.FullMap(new NullableDataRowReader(dataRow));
        }

        public static void FullMap(this ConfiguratorDataCardDictionaryEntry entity, INullableReader reader)
        {
            // Both IDs here are read with GetGuid, so neither the entry ID nor the data card ID is
            // nullable. In the other helpers the parent ID uses a nullable getter.
            entity._ConfiguratorDataCardDictionaryEntryID = reader.GetGuid("FO_CONFIGURATOR_DATACARDDICTIONARY_ID");
            entity._ConfiguratorDataCardID = reader.GetGuid("FO_CONFIGURATOR_DATACARD_ID");
            entity._Language = reader.GetNullableString("SPRACHE");
            entity._Description = reader.GetNullableString("OBJTEXT");
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
            entity._Creator = reader.GetNullableGuid("REC_USER");
            entity._Modifier = reader.GetNullableGuid("CHG_USER");
        }
    }
}

/*
 * Turns database rows of attribute dictionary entries into ConfiguratorAttributeDictionaryEntry
 * objects in two parallel ways. GetMapContext declares field-to-column pairs, which GetFullMap and
 * GetFullMap1 build into row mappers. The FullMap extension methods copy the same columns by hand
 * from an INullableReader or a DataRow. The "1" variants add the CreatorName and ModifierName
 * columns to the base set. Both paths name the same columns, so a column renamed in one must be
 * renamed in the other.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configurator.Dictionary
{
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using global::System.Data;

    public static class ConfiguratorAttributeDictionaryEntryHelper
    {
        /// <summary>
        /// Starts from MapNoFields so only the listed fields get mapped. Each call begins a new
        /// chain, so mappings a caller adds do not leak into later results.
        /// </summary>
        public static IFieldMapBuilderContext<ConfiguratorAttributeDictionaryEntry> GetMapContext()
        {
            return FieldMapBuilder<ConfiguratorAttributeDictionaryEntry>
                .MapNoFields()
                .Map(b => b._AttributeDefinitionDictionaryID).ToColumn("FO_MERKMALDEFDICTIONARY_ID")
                .Map(b => b._ConfiguratorAttributeID).ToColumn("FO_MERKMALDEF_ID")
                .Map(b => b._Language).ToColumn("SPRACHE")
                .Map(b => b._Description).ToColumn("OBJTEXT")
                .Map(b => b._CreateDate).ToColumn("REC_DATE")
                .Map(b => b._ModifyDate).ToColumn("CHG_DATE")
                .Map(b => b._Creator).ToColumn("REC_USER")
                .Map(b => b._Modifier).ToColumn("CHG_USER");
        }

        public static IRowMapper<ConfiguratorAttributeDictionaryEntry> GetFullMap()
        {
            return GetMapContext().Build();
        }

        /// <summary>
        /// Adds the two name columns to a fresh context before Build. Rows read with this mapper
        /// must therefore carry CreatorName and ModifierName as well as the base columns.
        /// </summary>
        public static IRowMapper<ConfiguratorAttributeDictionaryEntry> GetFullMap1()
        {
            return GetMapContext()
                .Map(b => b._CreatorName).ToColumn("CreatorName")
                .Map(b => b._ModifierName).ToColumn("ModifierName")
                .Build();
        }

        public static void FullMap1(this ConfiguratorAttributeDictionaryEntry entity, INullableReader reader)
        {
            // Fills the base fields first, then reads the two name columns from the same reader.
            entity.FullMap(reader);
            entity._CreatorName = reader.GetNullableString("CreatorName");
            entity._ModifierName = reader.GetNullableString("ModifierName");
        }

        public static void FullMap1(this ConfiguratorAttributeDictionaryEntry entity, DataRow dataRow)
        {
            // Wraps the row in a NullableDataRowReader so the reader-based overload does the work.
            entity.FullMap1(new NullableDataRowReader(dataRow));
        }

        public static void FullMap(this ConfiguratorAttributeDictionaryEntry entity, DataRow dataRow)
        {
            entity.FullMap(new NullableDataRowReader(dataRow));
        }

        public static void FullMap(this ConfiguratorAttributeDictionaryEntry entity, INullableReader reader)
        {
            // The entry ID is the only field here read with GetGuid instead of a nullable getter.
            entity._AttributeDefinitionDictionaryID = reader.GetGuid("FO_MERKMALDEFDICTIONARY_ID");
            entity._ConfiguratorAttributeID = reader.GetNullableGuid("FO_MERKMALDEF_ID");
            entity._Language = reader.GetNullableString("SPRACHE");
            entity._Description = reader.GetNullableString("OBJTEXT");
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
            entity._Creator = reader.GetNullableGuid("REC_USER");
            entity._Modifier = reader.GetNullableGuid("CHG_USER");
        }
    }
}

/*
 * Maps configurator data card rows onto ConfiguratorDataCard fields in two ways: through a row
 * mapper built from GetMapContext, or through FullMap extension methods that read a nullable
 * reader column by column. Both paths use the same eight column names, so a column added to one
 * must be added to the other. GetFullMap1 and FullMap1 add the CreatorName and ModifierName
 * columns on top of the base set, so a query must return those columns for them to work. The
 * DataRow overloads only wrap the row in a NullableDataRowReader and pass it to the reader
 * versions.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using global::System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configurator
{
    public static class ConfiguratorDataCardHelper 
    {
        /// <summary>
        /// Returns the context before Build so that callers can chain more column mappings first,
        /// as GetFullMap1 does.
        /// </summary>
        public static IFieldMapBuilderContext<ConfiguratorDataCard> GetMapContext()
        {
            return FieldMapBuilder<ConfiguratorDataCard>.MapNoFields()
                .Map(b => b._ConfiguratorDataCardID).ToColumn("FO_CONFIGURATOR_DATACARD_ID")
                .Map(b => b._ConfiguratorID).ToColumn("FO_CONFIGURATORKP_ID")
                .Map(b => b._SequentialNumber).ToColumn("LFD")
                .Map(b => b._ConfiguratorAttributeID).ToColumn("FO_MERKMALDEF_ID")
                .Map(b => b._CreateDate).ToColumn("REC_DATE")
                .Map(b => b._ModifyDate).ToColumn("CHG_DATE")
                .Map(b => b._Creator).ToColumn("REC_USER")
                .Map(b => b._Modifier).ToColumn("CHG_USER");
        }

        public static IRowMapper<ConfiguratorDataCard> GetFullMap()
        {
            return GetMapContext().Build();
        }

        /// <summary>
        /// Each call starts again from GetMapContext and adds the two user-name columns, so the
        /// built mapper needs all ten columns in the row.
        /// </summary>
        public static IRowMapper<ConfiguratorDataCard> GetFullMap1()
        {
            return GetMapContext()
                .Map(b => b._CreatorName).ToColumn("CreatorName")
                .Map(b => b._ModifierName).ToColumn("ModifierName")
                .Build();
        }

        public static void FullMap1(this ConfiguratorDataCard entity, INullableReader reader)
        {
            // Reuses the base column reads, so any change to FullMap applies to both variants
            // before the name columns are set.
            entity.FullMap(reader);
            entity._CreatorName = reader.GetNullableString("CreatorName");
            entity._ModifierName = reader.GetNullableString("ModifierName");
        }

        public static void FullMap1(this ConfiguratorDataCard entity, DataRow dataRow)
        {
            entity.FullMap1(new NullableDataRowReader(dataRow));
        }

        public static void FullMap(this ConfiguratorDataCard entity, DataRow dataRow)
        {
            entity.FullMap(new NullableDataRowReader(dataRow));
        }

        public static void FullMap(this ConfiguratorDataCard entity, INullableReader reader)
        {
            // The two key columns are read with GetGuid, unlike every other column here, which
            // uses a nullable accessor, so the entity expects both keys to hold a value.
            entity._ConfiguratorDataCardID = reader.GetGuid("FO_CONFIGURATOR_DATACARD_ID");
            entity._ConfiguratorID = reader.GetGuid("FO_CONFIGURATORKP_ID");
            entity._SequentialNumber = reader.GetNullableInt32("LFD");
            entity._ConfiguratorAttributeID = reader.GetNullableGuid("FO_MERKMALDEF_ID");
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
            entity._Creator = reader.GetNullableGuid("REC_USER");
            entity._Modifier = reader.GetNullableGuid("CHG_USER");
        }
    }
}

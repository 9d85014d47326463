#nullable enable
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configurator
{
    /// <summary>
    /// Summary Description for <see cref="ConfiguratorVersionItem"/>
    /// </summary>
    public static class ConfiguratorVersionItemHelper
    {
        /// <summary>
        /// Baut den fluent MapBuilder für <see cref="ConfiguratorVersionItem"/> auf.
        /// </summary>
        public static IFieldMapBuilderContext<ConfiguratorVersionItem> GetMapContext()
        {
            // Only the columns listed here are mapped because MapNoFields starts empty. The column
            // names must stay in step with FullMap below, since both paths fill the same fields.
            return FieldMapBuilder<ConfiguratorVersionItem>
                .MapNoFields()
                .Map(c => c._ConfiguratorVersionID).ToColumn("FO_CONFIGURATOR_ID")
                .Map(c => c._ConfiguratorID).ToColumn("FO_CONFIGURATORKP_ID")
                .Map(c => c._Version).ToColumn("VERSION")
                .Map(c => c._Remark).ToColumn("BEMERKUNG")
                .Map(c => c._ReleaseStatus).ToColumn("FREIG")
                .Map(c => c._CreateDate).ToColumn("REC_DATE")
                .Map(c => c._ModifyDate).ToColumn("CHG_DATE")
                .Map(c => c._Creator).ToColumn("REC_USER")
                .Map(c => c._Modifier).ToColumn("CHG_USER");
        }

        /// <summary>
        /// Baut den vollständigen fluent Mapper für <see cref="ConfiguratorVersionItem"/> auf.
        /// </summary>
        public static IRowMapper<ConfiguratorVersionItem> GetFullMap()
        {
            // Each call builds a new mapper. It covers only the table columns, so the two
            // user-name fields stay unset.
            return GetMapContext().Build();
        }

        /// <summary>
        /// Baut den vollständigen fluent Mapper für <see cref="ConfiguratorVersionItem"/> inklusive Benutzernamen auf.
        /// </summary>
        public static IRowMapper<ConfiguratorVersionItem> GetFullMap1()
        {
            // This extends the shared context, so the query must return CreatorName and
            // ModifierName columns in addition to every table column.
            return GetMapContext()
                .Map(c => c._CreatorName)
                    .ToColumn("CreatorName")
                .Map(c => c._ModifierName)
                    .ToColumn("ModifierName")
                .Build();
        }

        /// <summary>
        /// Im Nachhinein gewünscht für spezielle Reader in Abfragen. Führt Erweiterung durch.
        /// </summary>
        public static void FullMap1(this ConfiguratorVersionItem entity, INullableReader reader)
        {
            // The base columns are filled first. The two name columns are then layered on top,
            // which keeps this in line with GetFullMap1.
            entity.FullMap(reader);
            entity._CreatorName = reader.GetNullableString("CreatorName");
            entity._ModifierName = reader.GetNullableString("ModifierName");
        }
        /// <summary>
        /// Im Nachhinein gewünscht für spezielle Reader in Abfragen. Führt Erweiterung durch.
        /// </summary>
        public static void FullMap1(this ConfiguratorVersionItem entity, DataRow dataRow)
        {
            // This wraps the row so that DBNull values arrive as null through the same nullable
            // reader path.
            FullMap1(entity, new NullableDataRowReader(dataRow));
        }

        /// <summary>
        /// Füllt die Daten des Objekts anhand der <see cref="DataRow"/>.
        /// </summary>
        public static void FullMap(this ConfiguratorVersionItem entity, DataRow dataRow) => entity.FullMap(new NullableDataRowReader(dataRow));

        /// <summary>
        /// Füllt die Daten des Objekts anhand des <see cref="INullableReader"/>.
        /// </summary>
        public static void FullMap(this ConfiguratorVersionItem entity, INullableReader reader)
        {
            // The version ID is the only column read as non-nullable. Every other column may hold
            // null and maps to a nullable field.
            entity._ConfiguratorVersionID = reader.GetGuid("FO_CONFIGURATOR_ID");
            entity._ConfiguratorID = reader.GetNullableGuid("FO_CONFIGURATORKP_ID");
            entity._Version = reader.GetNullableString("VERSION");
            entity._Remark = reader.GetNullableString("BEMERKUNG");
            // FREIG is read as a nullable integer. No range or meaning is enforced here.
            entity._ReleaseStatus = reader.GetNullableInt32("FREIG");
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
            entity._Creator = reader.GetNullableGuid("REC_USER");
            entity._Modifier = reader.GetNullableGuid("CHG_USER");
        }
    }
}

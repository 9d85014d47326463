/*
 * Fills ConfigMaterialDataItem objects from database rows, either field by field through a
 * nullable reader or through row mappers built from a field map builder. FullMap reads eleven
 * fixed columns, and FullMap1 adds the creator and modifier names on top of it. FullMap2 runs
 * FullMap and then turns every other column in the result into a CalculationField. GetMapContext
 * states the same column-to-field pairs for the builder, and GetFullMap and GetFullMap1 build
 * mappers from it. A lazily created dictionary of the type's database-field properties is shared
 * by all FullMap2 calls.
 */
using System.Collections.Concurrent;
using System.Data;
using System.Reflection;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using Microsoft.Practices.EnterpriseLibrary.Data;


namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configuration
{
    public static class ConfigMaterialDataItemHelper
    {
        /// <summary>
        /// Cache of property lookups keyed by column name. It stays null until
        /// GetConfigMaterialDataItemDatabaseFields first runs.
        /// </summary>
        static ConcurrentDictionary<string, PropertyInfo> ConfigMaterialDataItemDatabaseFields;

        public static void FullMap2(this ConfigMaterialDataItem entity, NullableDataReader reader)
        {
            // The fixed columns are assigned first. The loop then only adds the columns that are
            // not property-backed.
            entity.FullMap(reader);
            var databaseFields = GetConfigMaterialDataItemDatabaseFields();
            // The schema table has one row per result column, in column order, so row i describes
            // column i and gives its AllowDBNull flag.
            DataTable dt = reader.GetSchemaTable();

            for (int i = 0; i < reader.FieldCount; i++)
            {
                var fieldName = reader.GetName(i);
                PropertyInfo databaseField;
                // The key test uses the default string comparer, which is ordinal and
                // case-sensitive. A column such as "benennung" would therefore be added as a
                // calculation field even though "BENENNUNG" is mapped.
                if(!databaseFields.TryGetValue(fieldName,out databaseField))
                {
                    var allowNull = dt.Rows[i].Field<bool>("AllowDBNull");
                    var field = new CalculationField(fieldName, reader.GetDataTypeName(i).GetFieldDataType(allowNull), reader.GetNullableValue(i));
                    entity.CalculationFields.Add(fieldName, field);
                }
            }
        }

        internal static ConcurrentDictionary<string, PropertyInfo> GetConfigMaterialDataItemDatabaseFields()
        {
            if (ConfigMaterialDataItemDatabaseFields == null)
            {
                // The dictionary is created from the type's properties only once. Later calls
                // return the same instance.
                ConfigMaterialDataItemDatabaseFields = new ConcurrentDictionary<string, PropertyInfo>(typeof(ConfigMaterialDataItem).GetDatabaseFieldsByTypeProperties());
            }

            return ConfigMaterialDataItemDatabaseFields;
        }

        public static IFieldMapBuilderContext<ConfigMaterialDataItem> GetMapContext()
        {
            // MapNoFields starts from an empty map, so only the columns listed here are mapped.
            // These names match the ones FullMap reads by hand.
            return FieldMapBuilder<ConfigMaterialDataItem>.MapNoFields()
                .Map(b => b._ComponentMaterialDataID).ToColumn("KONFIG_MATERIALDATA_ID")
                .Map(b => b._ComponentID).ToColumn("KONFIG_BASE_ID")
                .Map(b => b._SequentialNumber).ToColumn("LFD")
                .Map(b => b._MaterialDataID).ToColumn("ID")
                .Map(b => b._Description).ToColumn("BENENNUNG")
                .Map(b => b._Remark).ToColumn("BEMERKUNG")
                .Map(b => b._Quantity).ToColumn("MENGE")
                .Map(b => b._CreateDate).ToColumn("REC_DATE")
                .Map(b => b._ModifyDate).ToColumn("CHG_DATE")
                .Map(b => b._Creator).ToColumn("REC_USER")
                .Map(b => b._Modifier).ToColumn("CHG_USER");
        }

        public static IRowMapper<ConfigMaterialDataItem> GetFullMap()
        {
            return GetMapContext().Build();
        }

        public static IRowMapper<ConfigMaterialDataItem> GetFullMap1()
        {
            // Extends the base context with two columns named exactly like the properties, for
            // example "CreatorName".
            return GetMapContext()
                .Map(b => b._CreatorName).ToColumn(nameof(ConfigMaterialDataItem.CreatorName))
                .Map(b => b._ModifierName).ToColumn(nameof(ConfigMaterialDataItem.ModifierName))
                .Build();
        }
        public static void FullMap1(this ConfigMaterialDataItem entity, INullableReader reader)
        {
            entity.FullMap(reader);
            entity._CreatorName = reader.GetNullableString(nameof(ConfigMaterialDataItem.CreatorName));
            entity._ModifierName = reader.GetNullableString(nameof(ConfigMaterialDataItem.ModifierName));

        }
        public static void FullMap1(this ConfigMaterialDataItem entity, DataRow dataRow)
        {
            // Wraps the DataRow in a reader, so row input and reader input share one mapping.
            entity.FullMap1(new NullableDataRowReader(dataRow));
        }

        public static void FullMap(this ConfigMaterialDataItem entity, DataRow dataRow)
        {
            entity.FullMap(new NullableDataRowReader(dataRow));
        }
        public static void FullMap(this ConfigMaterialDataItem entity, INullableReader reader)
        {
            // This is the only column read with a non-nullable getter. Every other field accepts a
            // missing value.
            entity._ComponentMaterialDataID = reader.GetGuid("KONFIG_MATERIALDATA_ID");
            entity._ComponentID = reader.GetNullableGuid("KONFIG_BASE_ID");
            entity._SequentialNumber = reader.GetNullableInt32("LFD");
            entity._MaterialDataID = reader.GetNullableString("ID");
            entity._Description = reader.GetNullableString("BENENNUNG");
            entity._Remark = reader.GetNullableString("BEMERKUNG");
            entity._Quantity = reader.GetNullableDouble("MENGE");
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
            entity._Creator = reader.GetNullableGuid("REC_USER");
            entity._Modifier = reader.GetNullableGuid("CHG_USER");
        }
    }
}

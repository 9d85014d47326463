/*
 * Maps material-data rows onto StammMaterialDataItem through builder-made row mappers or
 * hand-written FullMap extension methods, and the DataRow overloads route through a
 * NullableDataRowReader. FullMap2 also keeps every result column that is not backed by a
 * database-field property, storing it in the entity's CalculationFields with a data type taken
 * from the reader's schema. The set of known database fields is built once from the type's
 * properties and then shared by all calls through a static dictionary.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Collections.Concurrent;
using System.Data;
using System.Linq.Expressions;
using System.Reflection;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Elements
{
    public static class StammMaterialDataItemHelper
    {
        /// <summary>
        /// Keyed by column name; it stays null until the first call to
        /// GetStammMaterialDataItemDatabaseFields and is then reused.
        /// </summary>
        private static ConcurrentDictionary<string, PropertyInfo> StammMaterialDataItemDatabaseFields = null;

        /// <summary>
        /// Takes the concrete NullableDataReader because it needs the schema table, field count,
        /// names and type names. The standard fields are mapped first, and each remaining unknown
        /// column becomes a calculation field. For example, if a query returns the eleven standard
        /// columns plus one extra column X, one entry keyed "X" is added.
        /// </summary>
        public static void FullMap2(this StammMaterialDataItem entity, NullableDataReader reader)
        {
            entity.FullMap((INullableReader)reader);
            var dbFields = StammMaterialDataItemHelper.GetStammMaterialDataItemDatabaseFields();
            // The schema table holds one row per result column in ordinal order, so Rows[i]
            // describes the same column as GetName(i).
            var schemaTable = reader.GetSchemaTable();
            for (int i = 0; i < reader.FieldCount; i++)
            {
                var colName = reader.GetName(i);
                PropertyInfo temp;
                // The dictionary uses the default string comparer, so the lookup is ordinal and
                // case-sensitive, and a column whose casing differs from the known field name is
                // treated as a calculation field.
                if (!dbFields.TryGetValue(colName, out temp))
                {
                    // The nullability flag goes into the field data type alongside the database
                    // type name.
                    var allowNull = schemaTable.Rows[i].Field<bool>("AllowDBNull");

                    CalculationField calcField = new CalculationField(colName, FieldDataTypeHelper.GetFieldDataType(reader.GetDataTypeName(i), allowNull), reader.GetNullableValue(i));
                    entity.CalculationFields.Add(colName, calcField);

                }
            }

        }

        internal static ConcurrentDictionary<string, PropertyInfo> GetStammMaterialDataItemDatabaseFields()
        {


            // Built from the type's properties through DataHelper, and later calls return the same
            // instance.
            if (StammMaterialDataItemDatabaseFields == null)
                StammMaterialDataItemDatabaseFields = new ConcurrentDictionary<string, PropertyInfo>(DataHelper.GetDatabaseFieldsByTypeProperties(typeof(StammMaterialDataItem)));

            return StammMaterialDataItemDatabaseFields;
        }

        /// <summary>
        /// MapNoFields starts empty, so only these eleven fields are filled; the unbuilt context
        /// lets GetFullMap1 add the name columns.
        /// </summary>
        public static IFieldMapBuilderContext<StammMaterialDataItem> GetMapContext()
        {
            return FieldMapBuilder<StammMaterialDataItem>
                .MapNoFields()
                .Map(b => b._StammMaterialDataID).ToColumn("STAMM_MATERIALDATA_ID")
                .Map(b => b._InternalElementID).ToColumn("STAMM_BASE_ID")
                .Map(b => b._SequentialNumber).ToColumn("LFD")
                .Map(b => b._MaterialDataID).ToColumn("ID")
                .Map(b => b._Description).ToColumn("BENENNUNG")
                .Map(b => b._Remark).ToColumn("BEMERKUNG")
                .Map(b => b._Quantity).ToColumn("MENGE")
                .Map(b => b._CreateDate).ToColumn("REC_DATE")
                .Map(b => b._ModifyDate).ToColumn("CHG_DATE")
                .Map(b => b._Creator).ToColumn("REC_USER")
                .Map(b => b._Modifier).ToColumn("CHG_USER")
                ;

        }

        public static IRowMapper<StammMaterialDataItem> GetFullMap()
        {
            return StammMaterialDataItemHelper.GetMapContext()
                .Build();
        }

        /// <summary>
        /// The query must also return CreatorName and ModifierName.
        /// </summary>
        public static IRowMapper<StammMaterialDataItem> GetFullMap1()
        {
            return StammMaterialDataItemHelper.GetMapContext()
                .Map(b => b._CreatorName).ToColumn("CreatorName")
                .Map(b => b._ModifierName).ToColumn("ModifierName")
                .Build();
        }
        public static void FullMap1(this StammMaterialDataItem entity, INullableReader reader)
        {
            //Zuerst die Standard-Felder des StammdatensatzEintrags
            entity.FullMap(reader);

            entity._CreatorName = reader.GetNullableString("CreatorName");
            entity._ModifierName = reader.GetNullableString("ModifierName");

        }

        /// <summary>
        /// The row is wrapped so that DataRow input takes the same reader path.
        /// </summary>
        public static void FullMap1(this StammMaterialDataItem entity, DataRow dataRow)
        {
            entity.FullMap1(new NullableDataRowReader(dataRow));
        }

        public static void FullMap(this StammMaterialDataItem entity, DataRow dataRow)
        {
            entity.FullMap(new NullableDataRowReader(dataRow));
        }

        /// <summary>
        /// Twin of GetMapContext over the same eleven columns, so keep the two in step. Only
        /// STAMM_MATERIALDATA_ID is non-nullable, and MENGE is read as a nullable double.
        /// </summary>
        public static void FullMap(this StammMaterialDataItem entity, INullableReader reader)
        {
            entity._StammMaterialDataID = reader.GetGuid("STAMM_MATERIALDATA_ID");
            entity._InternalElementID = reader.GetNullableGuid("STAMM_BASE_ID");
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

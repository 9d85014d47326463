/*
 * Maps database rows onto StammCalculationDataItem in two parallel ways: a FieldMapBuilder row
 * mapper (GetMapContext, GetFullMap, GetFullMap1) and direct reader assignments (FullMap,
 * FullMap1). Both use the same eleven column names, so a column change has to be made in both.
 * FullMap2 also turns every result column that is not a known database field into a
 * CalculationField, checking names against a lazily built, cached dictionary. The "1" variants add
 * CreatorName and ModifierName, which only queries joining the user table provide.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Concurrent;
using System.Linq.Expressions;
using System.Reflection;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using System.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Elements {
    public static class StammCalculationDataItemHelper {

        /// <summary>
        /// Null until the first call to GetStammCalculationDataItemDatabaseFields; after that it is
        /// shared by all callers.
        /// </summary>
        private static ConcurrentDictionary<String, PropertyInfo> StammCalculationDataItemDatabaseFields;
        /// <summary>
        /// Fills the fixed fields first, then adds every other column as a CalculationField, with
        /// nullability taken from AllowDBNull in schema row i for column ordinal i.
        /// </summary>
        public static void FullMap2(this StammCalculationDataItem entity, NullableDataReader reader) {
            FullMap(entity, reader);
            var cflds = GetStammCalculationDataItemDatabaseFields();
            var dt = reader.GetSchemaTable();
            for (var i = 0; i < reader.FieldCount; i++) {
                var colName = reader.GetName(i);
                PropertyInfo _;
                if (!cflds.TryGetValue(colName, out _)) {
                    var isNullable = dt.Rows[i].Field<bool>("AllowDBNull");
                    var cf = new CalculationField(colName, FieldDataTypeHelper.GetFieldDataType(reader.GetDataTypeName(i), isNullable), reader.GetNullableValue(i));
                    entity.CalculationFields.Add(colName, cf);
                }
            }

        }
        /// <summary>
        /// There is no lock, so two threads may each build the dictionary and the last one assigned
        /// is kept. Lookups use the default string comparer, which is case-sensitive.
        /// </summary>
        internal static ConcurrentDictionary<String, PropertyInfo> GetStammCalculationDataItemDatabaseFields() {
            if (StammCalculationDataItemDatabaseFields == null) {
                StammCalculationDataItemDatabaseFields = new ConcurrentDictionary<String, PropertyInfo>(DataHelper.GetDatabaseFieldsByTypeProperties(typeof(StammCalculationDataItem)));
            }
            return StammCalculationDataItemDatabaseFields;
        }

        /// <summary>
        /// MapNoFields starts empty, so only the listed columns are set. The context is returned
        /// before Build so that GetFullMap1 can add two more columns; each call builds a new
        /// context.
        /// </summary>
        public static IFieldMapBuilderContext<StammCalculationDataItem> GetMapContext() {
            return FieldMapBuilder<StammCalculationDataItem>.MapNoFields()
                .Map(b => b._ElementCalculationDataID).ToColumn("STAMM_CALCULATIONDATA_ID")
                .Map(b => b._InternalElementID).ToColumn("STAMM_BASE_ID")
                .Map(b => b._ElementID).ToColumn("BAUSTEINID")
                .Map(b => b._ValidFrom).ToColumn("GUEVON")
                .Map(b => b._ValidTo).ToColumn("GUEBIS")
                .Map(b => b._IsPassiv).ToColumn("PASSIV")
                .Map(b => b._Remark).ToColumn("BEMERKUNG")
                .Map(b => b._CreateDate).ToColumn("REC_DATE")
                .Map(b => b._ModifyDate).ToColumn("CHG_DATE")
                .Map(b => b._Creator).ToColumn("REC_USER")
                .Map(b => b._Modifier).ToColumn("CHG_USER");
        }
        public static IRowMapper<StammCalculationDataItem> GetFullMap() {
            return GetMapContext().Build();
        }

        /// <summary>
        /// For result sets that have CreatorName and ModifierName columns, such as the join on the
        /// user table.
        /// </summary>
        public static IRowMapper<StammCalculationDataItem> GetFullMap1() {
            return GetMapContext().Map(t => t._CreatorName).ToColumn("CreatorName")
                                .Map(t => t._ModifierName).ToColumn("ModifierName").Build();
        }
        public static void FullMap1(this StammCalculationDataItem entity, INullableReader reader) {
            FullMap(entity, reader);
            entity._CreatorName = reader.GetNullableString("CreatorName");
            entity._ModifierName = reader.GetNullableString("ModifierName");
        }
        /// <summary>
        /// Wraps the DataRow in a nullable reader so it shares the reader-based mapping.
        /// </summary>
        public static void FullMap1(this StammCalculationDataItem entity, DataRow dataRow) {
            FullMap1(entity, new NullableDataRowReader(dataRow));
        }

        public static void FullMap(this StammCalculationDataItem entity, DataRow dataRow) {
            FullMap(entity, new NullableDataRowReader(dataRow));
        }
        public static void FullMap(this StammCalculationDataItem entity, INullableReader reader) {

            // Only the primary key is read with the non-nullable GetGuid, so that column must hold
            // a value; every other column may be null.
            entity._ElementCalculationDataID = reader.GetGuid("STAMM_CALCULATIONDATA_ID");
            entity._InternalElementID = reader.GetNullableGuid("STAMM_BASE_ID");
            entity._ElementID = reader.GetNullableString("BAUSTEINID");
            entity._ValidFrom = reader.GetNullableDateTime("GUEVON");
            entity._ValidTo = reader.GetNullableDateTime("GUEBIS");
            entity._IsPassiv = reader.GetNullableInt32("PASSIV");
            entity._Remark = reader.GetNullableString("BEMERKUNG");
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
            entity._Creator = reader.GetNullableGuid("REC_USER");
            entity._Modifier = reader.GetNullableGuid("CHG_USER");
        }
    }
}

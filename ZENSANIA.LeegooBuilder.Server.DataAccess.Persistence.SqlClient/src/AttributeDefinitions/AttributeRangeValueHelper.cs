/*
 * Fills AttributeRangeValue objects from database rows, either through a row mapper built from the
 * fluent column map in GetMapContext or through the by-name reads in FullMap. The "1" variants add
 * the CreatorName and ModifierName columns to the eight base columns. The DataRow overloads wrap
 * the row in a NullableDataRowReader so mapping by row and by reader share one path.
 */
using System.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeDefinitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Z.ExtensionMethods;


namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.AttributeDefinitions
{
    public static class AttributeRangeValueHelper
    {
        /// <summary>
        /// Starts from an empty map and lists the eight base columns that FullMap also reads, so
        /// the two lists must be kept in step.
        /// </summary>
        public static IFieldMapBuilderContext<AttributeRangeValue> GetMapContext()
        {
            return FieldMapBuilder<AttributeRangeValue>
                .MapNoFields()
                .Map(b => b._AttributeRangeValueID).ToColumn("STAMM_ATTRRANGEVAL_ID")
                .Map(b => b._LocalAttributeID).ToColumn("STAMM_ATTRDEF_ID")
                .Map(b => b._SequentialNumber).ToColumn("LFD")
                .Map(b => b._StringValue).ToColumn("MWERT")
                .Map(b => b._CreateDate).ToColumn("REC_DATE")
                .Map(b => b._ModifyDate).ToColumn("CHG_DATE")
                .Map(b => b._Creator).ToColumn("REC_USER")
                .Map(b => b._Modifier).ToColumn("CHG_USER")
                ;
        }

        public static IRowMapper<AttributeRangeValue> GetFullMap()
        {
            return GetMapContext().Build();
        }

        /// <summary>
        /// The name columns are added to a new context on each call, so the mapper from GetFullMap
        /// is unaffected.
        /// </summary>
        public static IRowMapper<AttributeRangeValue> GetFullMap1()
        {
            var mapBuilder = GetMapContext()
                .Map(b => b._CreatorName).ToColumn("CreatorName")
                .Map(b => b._ModifierName).ToColumn("ModifierName");

            return mapBuilder.Build();
        }

        public static void FullMap1(this AttributeRangeValue entity, INullableReader reader)
        {
            FullMap(entity, reader);
            entity._CreatorName = reader.GetNullableString("CreatorName");
            entity._ModifierName = reader.GetNullableString("ModifierName");
        }

        public static void FullMap1(this AttributeRangeValue entity, DataRow dataRow)
        {
            FullMap1(entity, new NullableDataRowReader(dataRow));
        }

        /// <summary>
        /// Wrapping the DataRow lets DataTable results reuse the reader-based FullMap instead of a
        /// second copy of the column reads.
        /// </summary>
        public static void FullMap(this AttributeRangeValue entity, DataRow dataRow)
        {
            FullMap(entity, new NullableDataRowReader(dataRow));
        }

        public static void FullMap(this AttributeRangeValue entity, INullableReader reader)
        {
            entity._AttributeRangeValueID = reader.GetGuid("STAMM_ATTRRANGEVAL_ID");
            // Both the range-value ID and the definition ID are read as required Guids, so each
            // range value is expected to carry a definition link.
            entity._LocalAttributeID = reader.GetGuid("STAMM_ATTRDEF_ID");
            entity._SequentialNumber = reader.GetNullableInt32("LFD");
            // MWERT holds the string form of the range entry and may be null.
            entity._StringValue = reader.GetNullableString("MWERT");
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
            entity._Creator = reader.GetNullableGuid("REC_USER");
            entity._Modifier = reader.GetNullableGuid("CHG_USER");
        }
    }
}

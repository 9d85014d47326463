/*
 * Fills AttributeDefinitionValueItem objects from database rows, either through a row mapper built
 * from the fluent column map in GetMapContext or through the by-name reads in FullMap. GetFullMap1
 * and FullMap1 extend the base set with the CreatorName and ModifierName columns. The DataRow
 * overloads wrap the row in a NullableDataRowReader and then delegate to the reader overloads.
 */
using System.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeDefinitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Z.ExtensionMethods;


namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.AttributeDefinitions
{
    public static class AttributeDefinitionValueItemHelper
    {
        /// <summary>
        /// Starts from an empty map and lists the eleven base columns, the same set that FullMap
        /// reads, so any column change is needed in both places.
        /// </summary>
        public static IFieldMapBuilderContext<AttributeDefinitionValueItem> GetMapContext()
        {
            return FieldMapBuilder<AttributeDefinitionValueItem>
                .MapNoFields()
                .Map(b => b._LocalAttributeValueID).ToColumn("STAMM_ATTRVAL_ID")
                .Map(b => b._InternalElementID).ToColumn("STAMM_BASE_ID")
                .Map(b => b._LocalAttributeID).ToColumn("STAMM_ATTRDEF_ID")
                .Map(b => b._Value).ToColumn("MWERT")
                .Map(b => b._IsViewOnly).ToColumn("VIEWONLY")
                .Map(b => b._OutputLevel).ToColumn("AUSGLEV")
                .Map(b => b._LFDNR).ToColumn("LFDNR")
                .Map(b => b._CreateDate).ToColumn("REC_DATE")
                .Map(b => b._ModifyDate).ToColumn("CHG_DATE")
                .Map(b => b._Creator).ToColumn("REC_USER")
                .Map(b => b._Modifier).ToColumn("CHG_USER")
                ;
        }

        public static IRowMapper<AttributeDefinitionValueItem> GetFullMap()
        {
            return GetMapContext().Build();
        }

        /// <summary>
        /// Builds a separate mapper from a fresh context, so the plain GetFullMap mapper keeps
        /// working for queries that do not return the name columns.
        /// </summary>
        public static IRowMapper<AttributeDefinitionValueItem> GetFullMap1()
        {
            var mapBuilder = GetMapContext()
                .Map(b => b._CreatorName).ToColumn("CreatorName")
                .Map(b => b._ModifierName).ToColumn("ModifierName");

            return mapBuilder.Build();
        }

        /// <summary>
        /// Runs FullMap first and then reads the two name columns, so the reader must expose both
        /// the base columns and the name columns.
        /// </summary>
        public static void FullMap1(this AttributeDefinitionValueItem entity, INullableReader reader)
        {
            FullMap(entity, reader);
            entity._CreatorName = reader.GetNullableString("CreatorName");
            entity._ModifierName = reader.GetNullableString("ModifierName");
        }

        public static void FullMap1(this AttributeDefinitionValueItem entity, DataRow dataRow)
        {
            FullMap1(entity, new NullableDataRowReader(dataRow));
        }

        public static void FullMap(this AttributeDefinitionValueItem entity, DataRow dataRow)
        {
            FullMap(entity, new NullableDataRowReader(dataRow));
        }

        public static void FullMap(this AttributeDefinitionValueItem entity, INullableReader reader)
        {
            // Only the value ID is read as a required Guid. The definition link in
            // STAMM_ATTRDEF_ID is nullable here, unlike in AttributeRangeValue rows.
            entity._LocalAttributeValueID = reader.GetGuid("STAMM_ATTRVAL_ID");
            entity._InternalElementID = reader.GetNullableGuid("STAMM_BASE_ID");
            entity._LocalAttributeID = reader.GetNullableGuid("STAMM_ATTRDEF_ID");
            // MWERT is stored as the string read from the row, with no conversion.
            entity._Value = reader.GetNullableString("MWERT");
            entity._IsViewOnly = reader.GetNullableInt32("VIEWONLY");
            entity._OutputLevel = reader.GetNullableInt32("AUSGLEV");
            entity._LFDNR = reader.GetNullableString("LFDNR");
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
            entity._Creator = reader.GetNullableGuid("REC_USER");
            entity._Modifier = reader.GetNullableGuid("CHG_USER");
        }
    }
}

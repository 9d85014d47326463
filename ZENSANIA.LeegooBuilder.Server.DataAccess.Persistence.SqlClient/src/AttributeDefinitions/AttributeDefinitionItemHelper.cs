/*
 * Fills AttributeDefinitionItem objects from database rows in two ways: through row mappers built
 * from a fluent column map, or by reading columns by name from an INullableReader or a DataRow.
 * GetMapContext holds the base column map, which GetFullMap builds unchanged and GetFullMap1
 * extends with the creator and modifier name columns. FullMap reads the same base columns by hand.
 * FullMap1 adds the two name columns on top, while FullMap2 adds two existence flags instead. The
 * DataRow overloads wrap the row in a NullableDataRowReader so both inputs go through one reading
 * path.
 */
using System.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeDefinitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Z.ExtensionMethods;


namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.AttributeDefinitions
{
    public static class AttributeDefinitionItemHelper
    {
        /// <summary>
        /// Expects a result set that carries the base columns plus LocalAttributeExists and
        /// AttributeDefinitionValueExists. Each flag becomes true only when its value is exactly 1,
        /// so 0 and 2 both give false. The creator and modifier names are not read here.
        /// </summary>
        public static void FullMap2(this AttributeDefinitionItem entity, INullableReader reader)
        {
            FullMap(entity, reader);
            entity.LocalAttributeExists = reader.GetInt32("LocalAttributeExists") == 1;
            entity.AttributeDefinitionValueExists = reader.GetInt32("AttributeDefinitionValueExists") == 1;
        }

        /// <summary>
        /// MapNoFields starts from an empty map, so only the columns listed here are mapped. The
        /// list matches the columns FullMap reads, so a column added or renamed in one place must
        /// change in the other to keep both paths in step.
        /// </summary>
        public static IFieldMapBuilderContext<AttributeDefinitionItem> GetMapContext()
        {
            return FieldMapBuilder<AttributeDefinitionItem>
                .MapNoFields()
                .Map(b => b._LocalAttributeID).ToColumn("STAMM_ATTRDEF_ID")
                .Map(b => b._InternalClassificationID).ToColumn("STAMM_CLASSIFICATION_ID")
                .Map(b => b._SequentialNumber).ToColumn("LFD")
                .Map(b => b._AttributeName).ToColumn("NAME")
                .Map(b => b._Unit).ToColumn("SYSEINH")
                .Map(b => b._AttributeType).ToColumn("DATTYP")
                .Map(b => b._RangeFrom).ToColumn("RANGEVON")
                .Map(b => b._RangeTo).ToColumn("RANGEBIS")
                .Map(b => b._Format).ToColumn("FORMAT")
                .Map(b => b._RangeForStringValues).ToColumn("RANGE")
                .Map(b => b._OutputLevel).ToColumn("AUSGLEV")
                .Map(b => b._IsViewOnly).ToColumn("VIEWONLY")
                .Map(b => b._LFDNR).ToColumn("LFDNR")
                .Map(b => b._CreateDate).ToColumn("REC_DATE")
                .Map(b => b._ModifyDate).ToColumn("CHG_DATE")
                .Map(b => b._Creator).ToColumn("REC_USER")
                .Map(b => b._Modifier).ToColumn("CHG_USER")
                .Map(b => b._AlternativeFlag).ToColumn("ALTERNATIVEFLAG")
                ;
        }

        public static IRowMapper<AttributeDefinitionItem> GetFullMap()
        {
            return GetMapContext().Build();
        }

        /// <summary>
        /// Extends a fresh base context with the two name columns, for queries that return
        /// CreatorName and ModifierName alongside the base columns.
        /// </summary>
        public static IRowMapper<AttributeDefinitionItem> GetFullMap1()
        {
            var mapBuilder = GetMapContext()
                .Map(b => b._CreatorName).ToColumn("CreatorName")
                .Map(b => b._ModifierName).ToColumn("ModifierName");

            return mapBuilder.Build();
        }

        public static void FullMap1(this AttributeDefinitionItem entity, INullableReader reader)
        {
            FullMap(entity, reader);
            entity._CreatorName = reader.GetNullableString("CreatorName");
            entity._ModifierName = reader.GetNullableString("ModifierName");
        }

        public static void FullMap1(this AttributeDefinitionItem entity, DataRow dataRow)
        {
            FullMap1(entity, new NullableDataRowReader(dataRow));
        }

        public static void FullMap(this AttributeDefinitionItem entity, DataRow dataRow)
        {
            FullMap(entity, new NullableDataRowReader(dataRow));
        }

        public static void FullMap(this AttributeDefinitionItem entity, INullableReader reader)
        {
            // The ID is the only column here read with the non-nullable GetGuid, so it is treated
            // as required while every other column may be null.
            entity._LocalAttributeID = reader.GetGuid("STAMM_ATTRDEF_ID");
            entity._InternalClassificationID = reader.GetNullableGuid("STAMM_CLASSIFICATION_ID");
            entity._SequentialNumber = reader.GetNullableInt32("LFD");
            entity._AttributeName = reader.GetNullableString("NAME");
            entity._Unit = reader.GetNullableInt32("SYSEINH");
            entity._AttributeType = reader.GetNullableString("DATTYP");
            // Numeric range bounds are read as nullable doubles, while the text-based range in
            // RANGE is read separately as a string.
            entity._RangeFrom = reader.GetNullableDouble("RANGEVON");
            entity._RangeTo = reader.GetNullableDouble("RANGEBIS");
            entity._Format = reader.GetNullableString("FORMAT");
            entity._RangeForStringValues = reader.GetNullableString("RANGE");
            entity._OutputLevel = reader.GetNullableInt32("AUSGLEV");
            // The view-only flag stays a nullable integer and is not turned into a bool.
            entity._IsViewOnly = reader.GetNullableInt32("VIEWONLY");
            entity._LFDNR = reader.GetNullableString("LFDNR");
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
            entity._Creator = reader.GetNullableGuid("REC_USER");
            entity._Modifier = reader.GetNullableGuid("CHG_USER");
            entity._AlternativeFlag = reader.GetNullableInt32("ALTERNATIVEFLAG");
        }
    }
}

/*
 * Copies database rows into element-class objects, either through row mappers produced by the
 * builder methods or through the hand-written FullMap extension methods that read each column from
 * an INullableReader. The DataRow overloads wrap the row in a NullableDataRowReader and hand off
 * to the reader-based methods, so both input kinds share one mapping. The FullMap1 and GetFullMap1
 * variants first map the base column set and then add the joined CreatorName and ModifierName
 * columns.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ElementClasses;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using Microsoft.Practices.EnterpriseLibrary.Data;


namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.ElementClasses
{
    public static class ElementClassItemHelper
    {
        /// <summary>
        /// Fills all three properties; LocalAttributeID is read as a non-nullable Guid, while both
        /// descriptions may come back null.
        /// </summary>
        public static void FullMap(this AttrDefWhereLocalAttributeExists entity, INullableReader reader)
        {
            entity.LocalAttributeID = reader.GetGuid("LocalAttributeID");
            entity.DescriptionElementClass = reader.GetNullableString("DescriptionElementClass");
            entity.DescriptionAttributeDefinition = reader.GetNullableString("DescriptionAttributeDefinition");
        }

        /// <summary>
        /// Maps every property by name, so the query's column names must match the property names
        /// of ElementClassItemInUse, unlike the explicit column lists below.
        /// </summary>
        public static IRowMapper<ElementClassItemInUse> GetElementAttributeValueFullMap()
        {
            return MapBuilder<ElementClassItemInUse>
                .MapAllProperties()
                .Build();
        }

        /// <summary>
        /// Returns the unbuilt context so callers can add mappings before Build; MapNoFields starts
        /// empty, so only these nine fields are filled and any other property keeps its default.
        /// </summary>
        public static IFieldMapBuilderContext<ElementClassItem> GetMapContext()
        {
            return FieldMapBuilder<ElementClassItem>
                .MapNoFields()
                .Map(b => b._InternalClassificationID).ToColumn("STAMM_CLASSIFICATION_ID")
                .Map(b => b._SequentialNumber).ToColumn("POSI")
                .Map(b => b._ParentInternalClassificationID).ToColumn("PAREN")
                .Map(b => b._BusinessField).ToColumn("BUSIFIELD")
                .Map(b => b._LFDNR).ToColumn("LFDNR")
                .Map(b => b._CreateDate).ToColumn("REC_DATE")
                .Map(b => b._ModifyDate).ToColumn("CHG_DATE")
                .Map(b => b._Creator).ToColumn("REC_USER")
                .Map(b => b._Modifier).ToColumn("CHG_USER")

            ;

        }

        public static IRowMapper<ElementClassItem> GetFullMap()
        {
            return ElementClassItemHelper.GetMapContext()
                .Build();
        }

        /// <summary>
        /// Needs a query that returns CreatorName and ModifierName in addition to the nine base
        /// columns.
        /// </summary>
        public static IRowMapper<ElementClassItem> GetFullMap1()
        {
            return ElementClassItemHelper.GetMapContext()
                .Map(b => b._CreatorName).ToColumn("CreatorName")
                .Map(b => b._ModifierName).ToColumn("ModifierName")
                .Build();
        }

        /// <summary>
        /// Reader-based counterpart of GetFullMap1, and both name columns may be null.
        /// </summary>
        public static void FullMap1(this ElementClassItem entity, INullableReader reader)
        {
            //Zuerst die Standard-Felder der ElementClassen
            entity.FullMap(reader);

            //Die zusätzlichen Felder für ElementClassItem
            entity._CreatorName = reader.GetNullableString("CreatorName");
            entity._ModifierName = reader.GetNullableString("ModifierName");

        }

        /// <summary>
        /// Wrapping the row lets DataRow input reuse the reader-based mapping unchanged.
        /// </summary>
        public static void FullMap1(this ElementClassItem entity, global::System.Data.DataRow dataRow)
        {
            entity.FullMap1(new NullableDataRowReader(dataRow));
        }

        public static void FullMap(this ElementClassItem entity, global::System.Data.DataRow dataRow)
        {
            entity.FullMap(new NullableDataRowReader(dataRow));
        }

        /// <summary>
        /// Hand-written twin of GetMapContext over the same nine columns, so a column added to one
        /// list must also be added to the other. Only STAMM_CLASSIFICATION_ID is read as
        /// non-nullable.
        /// </summary>
        public static void FullMap(this ElementClassItem entity, INullableReader reader)
        {
            entity._InternalClassificationID = reader.GetGuid("STAMM_CLASSIFICATION_ID");
            entity._SequentialNumber = reader.GetNullableInt32("POSI");
            entity._ParentInternalClassificationID = reader.GetNullableGuid("PAREN");
            entity._BusinessField = reader.GetNullableInt32("BUSIFIELD");
            entity._LFDNR = reader.GetNullableString("LFDNR");
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
            entity._Creator = reader.GetNullableGuid("REC_USER");
            entity._Modifier = reader.GetNullableGuid("CHG_USER");

        }

    }


}

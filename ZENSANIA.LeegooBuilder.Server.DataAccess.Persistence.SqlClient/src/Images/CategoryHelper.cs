/*
 * Maps the database columns of a category row onto the Category entity's fields, in two ways. The
 * first way builds row mappers from a shared field-map context. The second way uses extension
 * methods that copy values straight from an INullableReader. In both, the "1" variants take the
 * base mapping of seven columns and add the creator and modifier names. The DataRow overloads wrap
 * the row in a NullableDataRowReader and hand it to the reader-based methods.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Images
{
    public static class CategoryHelper
    {
        /// <summary>
        /// Starts from an empty map and adds the seven base columns. GetFullMap builds this context
        /// as it is, while GetFullMap1 adds further columns before building.
        /// </summary>
        public static IFieldMapBuilderContext<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Images.Category> GetMapContext()
        {
            return FieldMapBuilder<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Images.Category>
                .MapNoFields()
                .Map(e=> e._CategoryID).ToColumn("STAMM_CATEGORIES_ID")
                .Map(e=> e._ParentID).ToColumn("PARENT")
                .Map(e=> e._Type).ToColumn("TYPE")
                .Map(e=> e._CreateDate).ToColumn("REC_DATE")
                .Map(e=> e._ModifyDate).ToColumn("CHG_DATE")
                .Map(e=> e._Creator).ToColumn("REC_USER")
                .Map(e=> e._Modifier).ToColumn("CHG_USER")
            ;
        }

        public static IRowMapper<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Images.Category> GetFullMap()
        {
            return GetMapContext().Build();
        }

        /// <summary>
        /// The result set must also supply the CreatorName and ModifierName columns, which are
        /// usually joined in from elsewhere, or this mapper cannot fill those fields.
        /// </summary>
        public static IRowMapper<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Images.Category> GetFullMap1()
        {
            return GetMapContext()
                .Map(e=> e._CreatorName).ToColumn("CreatorName")
                .Map(e=> e._ModifierName).ToColumn("ModifierName")
                .Build();
        }

        public static void FullMap1(this ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Images.Category entity, INullableReader reader)
        {
            // Fills the seven base fields first, so FullMap1 sets everything that FullMap sets
            // plus the two names.
            entity.FullMap(reader);
			entity._CreatorName = reader.GetNullableString("CreatorName");
			entity._ModifierName = reader.GetNullableString("ModifierName");
        }

        public static void FullMap1(this ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Images.Category entity, DataRow dataRow)
        {
            // Wraps the row so that DataRow input follows the same reader-based path as any other
            // INullableReader.
            entity.FullMap1(new NullableDataRowReader(dataRow));
        }

        public static void FullMap(this ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Images.Category entity, DataRow dataRow)
        {
            entity.FullMap(new NullableDataRowReader(dataRow));
        }

        public static void FullMap(this ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Images.Category entity, INullableReader reader)
        {
                // Only the ID is read with the non-nullable GetGuid. The other six columns accept
                // database nulls and leave the field null.
                entity._CategoryID = reader.GetGuid("STAMM_CATEGORIES_ID");
				entity._ParentID = reader.GetNullableGuid("PARENT");
				entity._Type = reader.GetNullableInt32("TYPE");
				entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
				entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
				entity._Creator = reader.GetNullableGuid("REC_USER");
				entity._Modifier = reader.GetNullableGuid("CHG_USER");
        }
    }
}

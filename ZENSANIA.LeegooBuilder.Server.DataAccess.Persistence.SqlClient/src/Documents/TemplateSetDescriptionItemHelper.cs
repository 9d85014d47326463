/*
 * Maps TemplateSetDescriptionItem fields to database columns in two parallel ways: fluent row
 * mappers built from a shared field-to-column context, and extension methods that fill an existing
 * entity from an INullableReader or a DataRow. The "1" variants add CreatorName and ModifierName
 * on top of the base columns. Both paths name the same columns, so a column change must be made in
 * both.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.Utils.Extensions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Documents
{
    public static class TemplateSetDescriptionItemHelper
    {
        public static IFieldMapBuilderContext<TemplateSetDescriptionItem> GetMapContext()
        {
            // MapNoFields starts from an empty map, so only the fields listed here are read; a new
            // column needs an entry here and in FullMap below.
            return FieldMapBuilder<TemplateSetDescriptionItem>.MapNoFields()
            .Map(b => b._CommentID).ToColumn("STAMM_DGCOMMENT_ID")
            .Map(b => b._TextModuleID).ToColumn("STAMM_DGTEXTMODULE_ID")
            .Map(b => b._Language).ToColumn("LANGUAGE")
            .Map(b => b._Comment).ToColumn("TCOMMENT")
            .Map(b => b._TemplateHeaderID).ToColumn("STAMM_DGTEMPLATEKP_ID")
            .Map(b => b._ProfileID).ToColumn("SYS_PROFILE_ID")
            .Map(b => b._CreateDate).ToColumn("REC_DATE")
            .Map(b => b._ModifyDate).ToColumn("CHG_DATE")
            .Map(b => b._Creator).ToColumn("REC_USER")
            .Map(b => b._Modifier).ToColumn("CHG_USER");
        }
        public static IRowMapper<TemplateSetDescriptionItem> GetFullMap()
        {
            return GetMapContext().Build();
        }
        public static IRowMapper<TemplateSetDescriptionItem> GetFullMap1()
        {
            // Extends the base context, so the result set must also carry the columns CreatorName
            // and ModifierName.
            return GetMapContext()
            .Map(b => b._CreatorName).ToColumn("CreatorName")
            .Map(b => b._ModifierName).ToColumn("ModifierName")
            .Build();
        }
        /// <summary>
        /// Runs FullMap first so that all base columns are read, then adds only the two name
        /// columns.
        /// </summary>
        public static void FullMap1(this TemplateSetDescriptionItem entity, INullableReader reader)
        {
            FullMap(entity, reader);
            entity._CreatorName = reader.GetNullableString("CreatorName");
            entity._ModifierName = reader.GetNullableString("ModifierName");
        }
        /// <summary>
        /// Wrapping the DataRow in NullableDataRowReader lets DataRow input go through the same
        /// reader-based mapping.
        /// </summary>
        public static void FullMap1(this TemplateSetDescriptionItem entity, global::System.Data.DataRow dataRow)
        {
            FullMap1(entity, new NullableDataRowReader(dataRow));
        }
        public static void FullMap(this TemplateSetDescriptionItem entity, global::System.Data.DataRow dataRow)
        {
            FullMap(entity, new NullableDataRowReader(dataRow));
        }
        public static void FullMap(this TemplateSetDescriptionItem entity, INullableReader reader)
        {
            // The comment ID is the only column read as a non-nullable Guid; every other column
            // here is read with a nullable getter.
            entity._CommentID = reader.GetGuid("STAMM_DGCOMMENT_ID");
            entity._TextModuleID = reader.GetNullableGuid("STAMM_DGTEXTMODULE_ID");
            entity._Language = reader.GetNullableString("LANGUAGE");
            entity._Comment = reader.GetNullableString("TCOMMENT");
            entity._TemplateHeaderID = reader.GetNullableGuid("STAMM_DGTEMPLATEKP_ID");
            entity._ProfileID = reader.GetNullableGuid("SYS_PROFILE_ID");
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
            entity._Creator = reader.GetNullableGuid("REC_USER");
            entity._Modifier = reader.GetNullableGuid("CHG_USER");
        }


    }
}

/*
 * Maps database rows onto ElementCustomDefinitionItem in two parallel ways: as Enterprise Library
 * IRowMapper objects built from a fluent field-to-column chain, and as extension methods that copy
 * columns by hand from an INullableReader or a DataRow. The base column set is declared twice,
 * once in GetMapContext and once in FullMap(INullableReader), so the two lists must be kept in
 * step when a column changes. The "1" variants add the CreatorName and ModifierName columns on top
 * of that base set. FullMap2 adds a Description column instead, and only through the reader path.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Elements
{
    public static class ElementCustomDefinitionItemHelper
    {
        /// <summary>
        /// Fills the base columns through FullMap first and then reads the extra "Description"
        /// column into the Description property, so the result set must contain all fourteen base
        /// columns plus Description.
        /// </summary>
        public static void FullMap2(this global::ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements.ElementCustomDefinitionItem entity, global::ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.INullableReader reader)
        {
            entity.FullMap(reader);
            entity.Description = reader.GetNullableString("Description");
        }

        /// <summary>
        /// Builds the base column chain of fourteen field-to-column pairs, in the same order that
        /// FullMap reads them. The context is returned unbuilt so that callers such as GetFullMap1
        /// can append further Map/ToColumn pairs before calling Build.
        /// </summary>
        public static global::ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder.IFieldMapBuilderContext<global::ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements.ElementCustomDefinitionItem> GetMapContext()
        {
            return global::ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder.FieldMapBuilder<global::ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements.ElementCustomDefinitionItem>.MapNoFields().Map(b => b._ElementCustomDefinitionID).ToColumn("STAMM_BASE_CUSTOMDEFINITION_ID").Map(b => b._CustomFieldName).ToColumn("FIELDNAME").Map(b => b._CustomFieldDescription).ToColumn("TERM_ID").Map(b => b._CustomPropertyName).ToColumn("PROPERTYNAME").Map(b => b._CustomDataType).ToColumn("DATATYPE").Map(b => b._CustomFieldLength).ToColumn("FIELDLENGTH").Map(b => b._DataGroup).ToColumn("DATAGRP").Map(b => b._CreateDate).ToColumn("REC_DATE").Map(b => b._ModifyDate).ToColumn("CHG_DATE").Map(b => b._Creator).ToColumn("REC_USER").Map(b => b._Modifier).ToColumn("CHG_USER").Map(b => b._SequentialNumber).ToColumn("LFD").Map(b => b._CustomFieldScale).ToColumn("FIELDSCALE").Map(b => b._Unit).ToColumn("UNIT");
        }

        /// <summary>
        /// Builds a row mapper that covers only the base columns, for queries that do not select
        /// the creator and modifier name columns.
        /// </summary>
        public static global::Microsoft.Practices.EnterpriseLibrary.Data.IRowMapper<global::ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements.ElementCustomDefinitionItem> GetFullMap()
        {
            return ElementCustomDefinitionItemHelper.GetMapContext().Build();
        }

        /// <summary>
        /// Appends CreatorName and ModifierName to a context obtained from its own GetMapContext
        /// call and then builds it, so the query must return both columns in addition to the base
        /// set.
        /// </summary>
        public static global::Microsoft.Practices.EnterpriseLibrary.Data.IRowMapper<global::ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements.ElementCustomDefinitionItem> GetFullMap1()
        {
            return ElementCustomDefinitionItemHelper.GetMapContext().Map(b => b._CreatorName).ToColumn("CreatorName").Map(b => b._ModifierName).ToColumn("ModifierName").Build();
        }

        /// <summary>
        /// Mirrors GetFullMap1 for the reader path: the base columns are filled by FullMap, then
        /// the two name columns are read as nullable strings.
        /// </summary>
        public static void FullMap1(this global::ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements.ElementCustomDefinitionItem entity, global::ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.INullableReader reader)
        {
            entity.FullMap(reader);
            entity._CreatorName = reader.GetNullableString("CreatorName");
            entity._ModifierName = reader.GetNullableString("ModifierName");
        }

        /// <summary>
        /// Wraps the row in a NullableDataRowReader so that DataRow input goes through the same
        /// column reads as reader input.
        /// </summary>
        public static void FullMap1(this global::ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements.ElementCustomDefinitionItem entity, global::System.Data.DataRow dataRow)
        {
            FullMap1(entity, new global::ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.NullableDataRowReader(dataRow));
        }

        /// <summary>
        /// Same wrapping for the base-only mapping, so DataRow and reader callers get identical
        /// field values.
        /// </summary>
        public static void FullMap(this global::ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements.ElementCustomDefinitionItem entity, global::System.Data.DataRow dataRow)
        {
            entity.FullMap(new global::ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.NullableDataRowReader(dataRow));
        }

        /// <summary>
        /// The ID is read with GetGuid, while every other column uses a GetNullable* getter. The
        /// column names here must match the ToColumn names in GetMapContext.
        /// </summary>
        public static void FullMap(this global::ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements.ElementCustomDefinitionItem entity, global::ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.INullableReader reader)
        {
            entity._ElementCustomDefinitionID = reader.GetGuid("STAMM_BASE_CUSTOMDEFINITION_ID");
            entity._CustomFieldName = reader.GetNullableString("FIELDNAME");
            // The TERM_ID column is stored in _CustomFieldDescription as a nullable string, so the
            // field name and the column name do not line up.
            entity._CustomFieldDescription = reader.GetNullableString("TERM_ID");
            entity._CustomPropertyName = reader.GetNullableString("PROPERTYNAME");
            entity._CustomDataType = reader.GetNullableString("DATATYPE");
            entity._CustomFieldLength = reader.GetNullableInt32("FIELDLENGTH");
            entity._DataGroup = reader.GetNullableString("DATAGRP");
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
            entity._Creator = reader.GetNullableGuid("REC_USER");
            entity._Modifier = reader.GetNullableGuid("CHG_USER");
            entity._SequentialNumber = reader.GetNullableInt32("LFD");
            entity._CustomFieldScale = reader.GetNullableInt32("FIELDSCALE");
            entity._Unit = reader.GetNullableInt32("UNIT");
        }
    }
}

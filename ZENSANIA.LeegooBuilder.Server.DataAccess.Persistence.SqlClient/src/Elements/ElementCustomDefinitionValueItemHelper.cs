/*
 * Maps rows onto ElementCustomDefinitionValueItem, either through a built Enterprise Library
 * IRowMapper or through hand-written extension methods over an INullableReader or a DataRow.
 * GetMapContext and FullMap(INullableReader) each list the same eight columns, and both lists must
 * change together. The "1" variants add the CreatorName and ModifierName columns. The DataRow
 * overloads only wrap the row and then delegate to the reader overloads.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Elements
{
    public static class ElementCustomDefinitionValueItemHelper
    {
        /// <summary>
        /// Declares the eight base column pairs in the same order as FullMap reads them, and leaves
        /// the chain open so GetFullMap1 can extend it before Build.
        /// </summary>
        public static global::ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder.IFieldMapBuilderContext<global::ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements.ElementCustomDefinitionValueItem> GetMapContext()
        {
            return global::ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder.FieldMapBuilder<global::ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements.ElementCustomDefinitionValueItem>.MapNoFields().Map(b => b._ElementCustomValuesItemID).ToColumn("STAMM_BASE_CUSTOMVALUE_ID").Map(b => b._ElementCustomDefinitionID).ToColumn("STAMM_BASE_CUSTOMDEFINITION_ID").Map(b => b._ElementID).ToColumn("STAMM_BASE_ID").Map(b => b._StringValue).ToColumn("CUSTOM_VALUE").Map(b => b._CreateDate).ToColumn("REC_DATE").Map(b => b._ModifyDate).ToColumn("CHG_DATE").Map(b => b._Creator).ToColumn("REC_USER").Map(b => b._Modifier).ToColumn("CHG_USER");
        }

        public static global::Microsoft.Practices.EnterpriseLibrary.Data.IRowMapper<global::ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements.ElementCustomDefinitionValueItem> GetFullMap()
        {
            return ElementCustomDefinitionValueItemHelper.GetMapContext().Build();
        }

        /// <summary>
        /// Appends the two name columns to its own base chain and builds it, so the query must
        /// return the base columns plus CreatorName and ModifierName.
        /// </summary>
        public static global::Microsoft.Practices.EnterpriseLibrary.Data.IRowMapper<global::ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements.ElementCustomDefinitionValueItem> GetFullMap1()
        {
            return ElementCustomDefinitionValueItemHelper.GetMapContext().Map(b => b._CreatorName).ToColumn("CreatorName").Map(b => b._ModifierName).ToColumn("ModifierName").Build();
        }

        /// <summary>
        /// Runs the base mapping first and then reads the two name columns, matching what
        /// GetFullMap1 maps.
        /// </summary>
        public static void FullMap1(this global::ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements.ElementCustomDefinitionValueItem entity, global::ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.INullableReader reader)
        {
            entity.FullMap(reader);
            entity._CreatorName = reader.GetNullableString("CreatorName");
            entity._ModifierName = reader.GetNullableString("ModifierName");
        }

        /// <summary>
        /// Both DataRow overloads wrap the row in a NullableDataRowReader, so they share their
        /// column reads with the reader overloads.
        /// </summary>
        public static void FullMap1(this global::ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements.ElementCustomDefinitionValueItem entity, global::System.Data.DataRow dataRow)
        {
            FullMap1(entity, new global::ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.NullableDataRowReader(dataRow));
        }

        public static void FullMap(this global::ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements.ElementCustomDefinitionValueItem entity, global::System.Data.DataRow dataRow)
        {
            entity.FullMap(new global::ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.NullableDataRowReader(dataRow));
        }

        /// <summary>
        /// The three ID columns are read with GetGuid, while the value and the audit columns use
        /// GetNullable* getters.
        /// </summary>
        public static void FullMap(this global::ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements.ElementCustomDefinitionValueItem entity, global::ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.INullableReader reader)
        {
            entity._ElementCustomValuesItemID = reader.GetGuid("STAMM_BASE_CUSTOMVALUE_ID");
            entity._ElementCustomDefinitionID = reader.GetGuid("STAMM_BASE_CUSTOMDEFINITION_ID");
            entity._ElementID = reader.GetGuid("STAMM_BASE_ID");
            // CUSTOM_VALUE is read as a nullable string into _StringValue.
            entity._StringValue = reader.GetNullableString("CUSTOM_VALUE");
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
            entity._Creator = reader.GetNullableGuid("REC_USER");
            entity._Modifier = reader.GetNullableGuid("CHG_USER");
        }
    }
}

/*
 * Maps TemplateSetEntry fields to database columns in two parallel ways. One is a builder-based
 * IRowMapper for Enterprise Library row mapping. The other is the hand-written FullMap methods,
 * which copy values from an INullableReader or a DataRow. Both paths name the same twelve columns,
 * so a column change has to be made in both or they will fill different fields. The "1" variants
 * add CreatorName and ModifierName on top of the base set, and the query must then return those
 * two columns as well.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Documents {
    public static class TemplateSetEntryHelper {
        /// <summary>
        /// Starts from MapNoFields and pairs each field with its column explicitly. It returns the
        /// unbuilt context so callers can append more mappings before calling Build.
        /// </summary>
        public static IFieldMapBuilderContext<TemplateSetEntry> GetMapContext() {
            return FieldMapBuilder<TemplateSetEntry>.MapNoFields().Map(b => b._TemplateID).ToColumn("STAMM_DGTEMPLATE_ID").Map(b => b._SequentialNumber).ToColumn("POSI").Map(b => b._ImageIndex).ToColumn("IMAGEIDX").Map(b => b._IsInSummary).ToColumn("INSUMMARY").Map(b => b._TemplateHeaderID).ToColumn("STAMM_DGTEMPLATEKP_ID").Map(b => b._TextModuleID).ToColumn("STAMM_DGTEXTMODULE_ID").Map(b => b._CreateDate).ToColumn("REC_DATE").Map(b => b._ModifyDate).ToColumn("CHG_DATE").Map(b => b._Creator).ToColumn("REC_USER").Map(b => b._Modifier).ToColumn("CHG_USER").Map(b => b._LFDNR).ToColumn("LFDNR").Map(b => b._Parent_TemplateID).ToColumn("PARENT_DGTEMPLATE_ID");
        }

        public static IRowMapper<TemplateSetEntry> GetFullMap() {
            return GetMapContext().Build();
        }

        /// <summary>
        /// Extends the base context with the two name columns, so the mapped rows must include
        /// CreatorName and ModifierName.
        /// </summary>
        public static IRowMapper<TemplateSetEntry> GetFullMap1() {
            return GetMapContext().Map(b => b._CreatorName).ToColumn("CreatorName").Map(b => b._ModifierName).ToColumn("ModifierName").Build();
        }

        /// <summary>
        /// Runs the base mapping first and then reads the two names, so the reader must expose all
        /// fourteen columns.
        /// </summary>
        public static void FullMap1(this TemplateSetEntry entity, INullableReader reader) {
            FullMap(entity, reader);
            entity._CreatorName = reader.GetNullableString("CreatorName");
            entity._ModifierName = reader.GetNullableString("ModifierName");
        }

        public static void FullMap1(this TemplateSetEntry entity, global::System.Data.DataRow dataRow) {
            FullMap1(entity, new NullableDataRowReader((dataRow)));
        }

        /// <summary>
        /// Wraps the row in a NullableDataRowReader so DataRow callers share the reader path and
        /// its single column list.
        /// </summary>
        public static void FullMap(this TemplateSetEntry entity, global::System.Data.DataRow dataRow) {
            FullMap(entity, new NullableDataRowReader((dataRow)));
        }

        public static void FullMap(this TemplateSetEntry entity, INullableReader reader) {
            // Only the template ID uses the non-nullable GetGuid; every other column here goes
            // through a nullable getter and may come back null.
            entity._TemplateID = reader.GetGuid("STAMM_DGTEMPLATE_ID");
            entity._SequentialNumber = reader.GetNullableInt32("POSI");
            entity._ImageIndex = reader.GetNullableInt32("IMAGEIDX");
            entity._IsInSummary = reader.GetNullableInt32("INSUMMARY");
            entity._TemplateHeaderID = reader.GetNullableGuid("STAMM_DGTEMPLATEKP_ID");
            entity._TextModuleID = reader.GetNullableGuid("STAMM_DGTEXTMODULE_ID");
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
            entity._Creator = reader.GetNullableGuid("REC_USER");
            entity._Modifier = reader.GetNullableGuid("CHG_USER");
            entity._LFDNR = reader.GetNullableString("LFDNR");
            entity._Parent_TemplateID = reader.GetNullableGuid("PARENT_DGTEMPLATE_ID");
        }
    }
}

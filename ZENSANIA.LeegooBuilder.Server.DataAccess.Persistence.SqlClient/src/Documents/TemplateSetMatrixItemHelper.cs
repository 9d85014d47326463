/*
 * Maps TemplateSetMatrixItem, which holds a template header ID, a company ID and a business field,
 * to its database columns. The builder chain in GetMapContext and the hand-written FullMap both
 * list the same eight columns, so edits must be made in both. The "1" variants append CreatorName
 * and ModifierName. The DataRow overloads wrap the row and reuse the reader path.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Documents {
    public static class TemplateSetMatrixItemHelper {
        public static IFieldMapBuilderContext<TemplateSetMatrixItem> GetMapContext() {
            // Maps the eight base columns in the same order FullMap reads them. It returns the
            // context unbuilt so GetFullMap1 can extend it.
            return FieldMapBuilder<TemplateSetMatrixItem>.MapNoFields().Map(b => b._TemplateMatrixID).ToColumn("STAMM_DGTEMPLATEKPMATRIX_ID").Map(b => b._TemplateHeaderID).ToColumn("STAMM_DGTEMPLATEKP_ID").Map(b => b._BusinessField).ToColumn("BUSIFIELD").Map(b => b._CompanyID).ToColumn("STAMM_FIRMA_ID").Map(b => b._CreateDate).ToColumn("REC_DATE").Map(b => b._ModifyDate).ToColumn("CHG_DATE").Map(b => b._Creator).ToColumn("REC_USER").Map(b => b._Modifier).ToColumn("CHG_USER");
        }

        public static IRowMapper<TemplateSetMatrixItem> GetFullMap() {
            return GetMapContext().Build();
        }

        /// <summary>
        /// Adds the two name columns to the base eight before building the mapper.
        /// </summary>
        public static IRowMapper<TemplateSetMatrixItem> GetFullMap1() {
            return GetMapContext().Map(b => b._CreatorName).ToColumn("CreatorName").Map(b => b._ModifierName).ToColumn("ModifierName").Build();
        }

        /// <summary>
        /// Fills the base fields first and then the names, so the reader must supply ten columns.
        /// </summary>
        public static void FullMap1(this TemplateSetMatrixItem entity, INullableReader reader) {
            FullMap(entity, reader);
            entity._CreatorName = reader.GetNullableString("CreatorName");
            entity._ModifierName = reader.GetNullableString("ModifierName");
        }

        public static void FullMap1(this TemplateSetMatrixItem entity, global::System.Data.DataRow dataRow) {
            FullMap1(entity, new NullableDataRowReader((dataRow)));
        }

        public static void FullMap(this TemplateSetMatrixItem entity, global::System.Data.DataRow dataRow) {
            FullMap(entity, new NullableDataRowReader((dataRow)));
        }

        public static void FullMap(this TemplateSetMatrixItem entity, INullableReader reader) {
            // Only the matrix ID is read as a non-nullable Guid. The header, business field and
            // company are nullable, so an item can come back without any of them.
            entity._TemplateMatrixID = reader.GetGuid("STAMM_DGTEMPLATEKPMATRIX_ID");
            entity._TemplateHeaderID = reader.GetNullableGuid("STAMM_DGTEMPLATEKP_ID");
            entity._BusinessField = reader.GetNullableInt32("BUSIFIELD");
            entity._CompanyID = reader.GetNullableGuid("STAMM_FIRMA_ID");
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
            entity._Creator = reader.GetNullableGuid("REC_USER");
            entity._Modifier = reader.GetNullableGuid("CHG_USER");
        }
    }
}

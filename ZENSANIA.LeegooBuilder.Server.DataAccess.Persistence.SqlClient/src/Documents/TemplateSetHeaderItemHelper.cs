/*
 * Maps TemplateSetHeaderItem fields to database columns and loads the header's template set
 * matrix. GetMapContext builds the column mapping that GetFullMap and GetFullMap1 turn into
 * Enterprise Library row mappers. The FullMap overloads copy the same fourteen columns by hand
 * from an INullableReader or a DataRow. Both paths repeat the column names, so they must change
 * together. The "1" variants also read CreatorName and ModifierName, which the source query has to
 * supply.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Documents {
    public static class TemplateSetHeaderItemHelper {
        /// <summary>
        /// Looks up the matrix repository from DataRepository with the startup info on every call
        /// and hands it the header item. The company ID and business field are passed along, and
        /// the repository's LoadToTemplateSetHeaderItem does the actual loading.
        /// </summary>
        public static void LoadTemplateSetMatrix(this TemplateSetHeaderItem headerItem, ICoreStartupInfo coreStartupInfo, Guid CompanyID, int BusinessField) {
            var _TemplateSetMatrixRepository = DataRepository.Repository<ITemplateSetMatrixRepository>(coreStartupInfo);
            _TemplateSetMatrixRepository.LoadToTemplateSetHeaderItem(headerItem, CompanyID, BusinessField);
        }

        public static IFieldMapBuilderContext<TemplateSetHeaderItem> GetMapContext() {
            // The SUBSEQUENT, SECTION and LOCKING columns feed fields whose names read as flags.
            // FullMap reads these as nullable Int32 rather than bool, so the builder mapping must
            // agree with that type.
            return FieldMapBuilder<TemplateSetHeaderItem>.MapNoFields().Map(b => b._TemplateHeaderID).ToColumn("STAMM_DGTEMPLATEKP_ID").Map(b => b._Language).ToColumn("SPRACHE").Map(b => b._Name).ToColumn("NAME").Map(b => b._TextModuleID).ToColumn("STAMM_DGTEXTMODULE_ID").Map(b => b._Description).ToColumn("BENENNUNG").Map(b => b._ProfileID).ToColumn("SYS_PROFILE_ID").Map(b => b._IsSubsequent).ToColumn("SUBSEQUENT").Map(b => b._IsMultipleHeaderAllowed).ToColumn("SECTION").Map(b => b._IsLocked).ToColumn("LOCKING").Map(b => b._CreateDate).ToColumn("REC_DATE").Map(b => b._ModifyDate).ToColumn("CHG_DATE").Map(b => b._Creator).ToColumn("REC_USER").Map(b => b._Modifier).ToColumn("CHG_USER").Map(b => b._STRID).ToColumn("STRID");
        }

        public static IRowMapper<TemplateSetHeaderItem> GetFullMap() {
            return GetMapContext().Build();
        }

        /// <summary>
        /// Reuses the base context and appends the two name columns before building the mapper.
        /// </summary>
        public static IRowMapper<TemplateSetHeaderItem> GetFullMap1() {
            return GetMapContext().Map(b => b._CreatorName).ToColumn("CreatorName").Map(b => b._ModifierName).ToColumn("ModifierName").Build();
        }

        /// <summary>
        /// Fills the fourteen base fields first and then the names, so the reader needs all sixteen
        /// columns.
        /// </summary>
        public static void FullMap1(this TemplateSetHeaderItem entity, INullableReader reader) {
            FullMap(entity, reader);
            entity._CreatorName = reader.GetNullableString("CreatorName");
            entity._ModifierName = reader.GetNullableString("ModifierName");
        }

        public static void FullMap1(this TemplateSetHeaderItem entity, global::System.Data.DataRow dataRow) {
            FullMap1(entity, new NullableDataRowReader((dataRow)));
        }

        /// <summary>
        /// Only wraps the row in a NullableDataRowReader and delegates, keeping one column list for
        /// both input kinds.
        /// </summary>
        public static void FullMap(this TemplateSetHeaderItem entity, global::System.Data.DataRow dataRow) {
            FullMap(entity, new NullableDataRowReader((dataRow)));
        }

        public static void FullMap(this TemplateSetHeaderItem entity, INullableReader reader) {
            // The header ID is the only value read with the non-nullable GetGuid; every other
            // column may be null in the row.
            entity._TemplateHeaderID = reader.GetGuid("STAMM_DGTEMPLATEKP_ID");
            entity._Language = reader.GetNullableString("SPRACHE");
            entity._Name = reader.GetNullableString("NAME");
            entity._TextModuleID = reader.GetNullableGuid("STAMM_DGTEXTMODULE_ID");
            entity._Description = reader.GetNullableString("BENENNUNG");
            entity._ProfileID = reader.GetNullableGuid("SYS_PROFILE_ID");
            entity._IsSubsequent = reader.GetNullableInt32("SUBSEQUENT");
            entity._IsMultipleHeaderAllowed = reader.GetNullableInt32("SECTION");
            entity._IsLocked = reader.GetNullableInt32("LOCKING");
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
            entity._Creator = reader.GetNullableGuid("REC_USER");
            entity._Modifier = reader.GetNullableGuid("CHG_USER");
            entity._STRID = reader.GetNullableString("STRID");
        }
    }
}

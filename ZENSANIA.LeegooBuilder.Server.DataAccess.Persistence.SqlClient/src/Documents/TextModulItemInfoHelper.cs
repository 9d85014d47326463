/*
 * Maps rows of the same text module table into the lighter TextModulItemInfo objects, either
 * through a built field map or through FullMap extension methods that read columns by name.
 * Compared with the full item mapping, FILEDATA and LFDNR are left out entirely and there is no
 * after-map step, so no file content is read or transformed here. GetFullMap1 and FullMap1 extend
 * the base mapping with CreatorName and ModifierName, which here are properties rather than
 * underscore fields.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Documents
{
    /// <summary>
    /// Hilfsklasse für die Erstellung von Textmodul Item Info Objektinstanzen. 
    /// </summary>
    public static class TextModulItemInfoHelper
    {
        /// <summary>
        /// Returns the chain directly because there is no follow-up hook; fourteen columns are
        /// mapped, and the absence of FILEDATA keeps file content out of these objects.
        /// </summary>
        public static IFieldMapBuilderContext<TextModulItemInfo> GetMapContext()
        {
            // StammDgtextmodule -> TextModulItemInfo
            return
                FieldMapBuilder<TextModulItemInfo>.MapNoFields()
                    .Map(b => b._TextModuleID).ToColumn("STAMM_DGTEXTMODULE_ID")
                    .Map(b => b._Language).ToColumn("SPRACHE")
                    .Map(b => b._DocType).ToColumn("DOKART")
                    .Map(b => b._Description).ToColumn("BENENNUNG")
                    .Map(b => b._Remark).ToColumn("BEMERKUNG")
                
                    .Map(b => b._ProfileID).ToColumn("SYS_PROFILE_ID")
                    .Map(b => b._IsSubsequent).ToColumn("SUBSEQUENT")
                    .Map(b => b._CreateDate).ToColumn("REC_DATE")
                    .Map(b => b._ModifyDate).ToColumn("CHG_DATE")
                    .Map(b => b._Creator).ToColumn("REC_USER")
                    .Map(b => b._Modifier).ToColumn("CHG_USER")
                    .Map(b => b._FileExtension).ToColumn("FILEEXT")
                    .Map(b => b._MultipleCallableFlag).ToColumn("MULTIPLECALLABLEFLAG")
                    .Map(b => b._Compressed).ToColumn("COMPRESSED")
                ;
        }
        

        public static IRowMapper<TextModulItemInfo> GetFullMap()
        {
            // Base mapper for queries that return only the fourteen columns above.
            return GetMapContext().Build();
        }

        public static IRowMapper<TextModulItemInfo> GetFullMap1()
        {
            // Extends a fresh context with the two name columns before Build, so rows read with
            // this mapper are expected to carry CreatorName and ModifierName.
            return GetMapContext()
                .Map(b => b.CreatorName).ToColumn("CreatorName")
                .Map(b => b.ModifierName).ToColumn("ModifierName")
                .Build();
        }

        public static void FullMap1(this TextModulItemInfo entity, Data.NullableReader.INullableReader reader)
        {
            // Base fields first, then the two names; plain FullMap does not read them, so it
            // leaves CreatorName and ModifierName untouched.
            entity.FullMap(reader);
            entity.CreatorName = reader.GetNullableString("CreatorName");
            entity.ModifierName = reader.GetNullableString("ModifierName");
        }

        public static void FullMap1(this TextModulItemInfo entity, DataRow dataRow)
        {
            // Routes DataRow input through NullableDataRowReader so both FullMap1 overloads share
            // the reader logic.
            entity.FullMap1(new Data.NullableReader.NullableDataRowReader(dataRow));
        }

        public static void FullMap(this TextModulItemInfo entity, DataRow dataRow)
        {
            // Same wrapping for the base mapping, keeping the column reads in one place.
            entity.FullMap(new Data.NullableReader.NullableDataRowReader(dataRow));
        }

        public static void FullMap(this TextModulItemInfo entity, Data.NullableReader.INullableReader reader)
        {
            // Only the ID column is read with a non-nullable getter; all the others may be DBNull
            // and come back as null.
            entity._TextModuleID = reader.GetGuid("STAMM_DGTEXTMODULE_ID");
            entity._Language = reader.GetNullableString("SPRACHE");
            entity._DocType = reader.GetNullableInt32("DOKART");
            entity._Description = reader.GetNullableString("BENENNUNG");
            entity._Remark = reader.GetNullableString("BEMERKUNG");
            entity._ProfileID = reader.GetNullableGuid("SYS_PROFILE_ID");
            entity._IsSubsequent = reader.GetNullableInt32("SUBSEQUENT");
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
            entity._Creator = reader.GetNullableGuid("REC_USER");
            entity._Modifier = reader.GetNullableGuid("CHG_USER");
            entity._FileExtension = reader.GetNullableString("FILEEXT");
            entity._MultipleCallableFlag = reader.GetNullableString("MULTIPLECALLABLEFLAG");
            // Unlike the full item, no file data is touched afterwards, so COMPRESSED is only
            // copied as a value.
            entity._Compressed = reader.GetNullableInt32("COMPRESSED");
        }
    }
}

/*
 * Turns rows of the text module table into TextModulItem objects in two ways: GetMapContext
 * declares a field-to-column map that GetFullMap or GetFullMap1 build into a row mapper, and the
 * FullMap extension methods set the same fields by hand from a nullable reader or a DataRow. In
 * both ways FILEDATA is not kept as read. The map binds _FileData to a function, and FullMap
 * overwrites it at the end, each through CoreCompressionUtils.GetFileData. The "1" variants add
 * the CreatorName and ModifierName columns on top of the base mapping, so the query feeding them
 * has to supply those two columns.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;


namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Documents
{
    /// <summary>
    /// Hilfsklasse für die Erstellung von Textmodul Item Objektinstanzen. 
    /// </summary>
    public static class TextModulItemHelper
    {
        /// <summary>
        /// Starts from MapNoFields, so only the sixteen columns listed here are mapped; callers
        /// such as GetFullMap1 extend the returned context before building it.
        /// </summary>
        public static IFieldMapBuilderContext<TextModulItem> GetMapContext()
        {
            // StammDgtextmodule -> TextmodulItem
            var mapContext =
                FieldMapBuilder<TextModulItem>.MapNoFields()
                    .Map(b => b._TextModuleID).ToColumn("STAMM_DGTEXTMODULE_ID")
                    .Map(b => b._Language).ToColumn("SPRACHE")
                    .Map(b => b._DocType).ToColumn("DOKART")
                    .Map(b => b._Description).ToColumn("BENENNUNG")
                    .Map(b => b._Remark).ToColumn("BEMERKUNG")
                    .Map(b => b._FileData).ToColumn("FILEDATA")
                    .Map(b => b._ProfileID).ToColumn("SYS_PROFILE_ID")
                    .Map(b => b._IsSubsequent).ToColumn("SUBSEQUENT")
                    .Map(b => b._CreateDate).ToColumn("REC_DATE")
                    .Map(b => b._ModifyDate).ToColumn("CHG_DATE")
                    .Map(b => b._Creator).ToColumn("REC_USER")
                    .Map(b => b._Modifier).ToColumn("CHG_USER")
                    .Map(b => b._FileExtension).ToColumn("FILEEXT")
                    .Map(b => b._LFDNR).ToColumn("LFDNR")
                    .Map(b => b._MultipleCallableFlag).ToColumn("MULTIPLECALLABLEFLAG")
                    .Map(b => b._Compressed).ToColumn("COMPRESSED")
                ;

            // The hook has to run after the plain mappings, because it removes the FILEDATA
            // mapping declared above and installs a computed one in its place.
            AfterGetMapContext(mapContext);
            return mapContext;
        }

        /// <summary>
        /// Logik, die nach dem Mappen der Properties zusätzlich ausgeführt werden soll.
        /// <remarks>
        /// Verwendung nach Bedarf.
        /// </remarks>
        /// <param name="mapContext"></param>
        /// </summary>
        static void AfterGetMapContext(IFieldMapBuilderContext<TextModulItem> mapContext)
        {
            // Drops the direct FILEDATA-to-_FileData mapping so that the next line can bind
            // _FileData to CoreCompressionUtils.GetFileData instead of the raw column value.
            mapContext.DoNotMap(b => b._FileData);
            mapContext.Map(b => b._FileData).WithFunc(CoreCompressionUtils.GetFileData);
            
        }
       
        
        public static IRowMapper<TextModulItem> GetFullMap()
        {
            // Base mapper without CreatorName and ModifierName, for queries that return only the
            // sixteen columns above.
            return GetMapContext().Build();
        }

        public static IRowMapper<TextModulItem> GetFullMap1()
        {
            // Adds the two name columns to a fresh base context before Build; the computed
            // _FileData mapping from AfterGetMapContext is kept.
            return GetMapContext()
                .Map(b => b._CreatorName).ToColumn("CreatorName")
                .Map(b => b._ModifierName).ToColumn("ModifierName")
                .Build();
        }

        public static void FullMap1(this TextModulItem entity, Data.NullableReader.INullableReader reader)
        {
            // Fills the base fields first, so _FileData has already been replaced through
            // GetFileData before the two name strings are read.
            entity.FullMap(reader);
            entity._CreatorName = reader.GetNullableString("CreatorName");
            entity._ModifierName = reader.GetNullableString("ModifierName");
        }

        public static void FullMap1(this TextModulItem entity, DataRow dataRow)
        {
            // Wraps the row in a NullableDataRowReader so DataRow input follows the same
            // reader-based path as the overload above.
            entity.FullMap1(new Data.NullableReader.NullableDataRowReader(dataRow));
        }

        public static void FullMap(this TextModulItem entity, DataRow dataRow)
        {
            // Same wrapping as for FullMap1, so DataRow and reader input share one set of column
            // reads.
            entity.FullMap(new Data.NullableReader.NullableDataRowReader(dataRow));
        }

        public static void FullMap(this TextModulItem entity, Data.NullableReader.INullableReader reader)
        {
            // Only the ID uses the non-nullable GetGuid; every other column goes through a
            // nullable getter or an explicit DBNull check.
            entity._TextModuleID = reader.GetGuid("STAMM_DGTEXTMODULE_ID");
            entity._Language = reader.GetNullableString("SPRACHE");
            entity._DocType = reader.GetNullableInt32("DOKART");
            entity._Description = reader.GetNullableString("BENENNUNG");
            entity._Remark = reader.GetNullableString("BEMERKUNG");
            // FILEDATA is taken as raw bytes, with DBNull giving null; this value is provisional,
            // because AfterFullMap replaces it.
            entity._FileData = reader.IsDBNull("FILEDATA") ? null : (byte[])reader.GetValue("FILEDATA");
            entity._ProfileID = reader.GetNullableGuid("SYS_PROFILE_ID");
            entity._IsSubsequent = reader.GetNullableInt32("SUBSEQUENT");
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
            entity._Creator = reader.GetNullableGuid("REC_USER");
            entity._Modifier = reader.GetNullableGuid("CHG_USER");
            entity._FileExtension = reader.GetNullableString("FILEEXT");
            entity._LFDNR = reader.GetNullableString("LFDNR");
            entity._MultipleCallableFlag = reader.GetNullableString("MULTIPLECALLABLEFLAG");
            entity._Compressed = reader.GetNullableInt32("COMPRESSED");
            // Must stay last: GetFileData receives the whole entity, so every field, including
            // _Compressed and the raw _FileData, has to be set before it runs.
            AfterFullMap(entity, reader);
        }

        private static void AfterFullMap(TextModulItem entity, Data.NullableReader.INullableReader reader)
        {
            entity._FileData = CoreCompressionUtils.GetFileData(entity);
            
        }

        
    }
}

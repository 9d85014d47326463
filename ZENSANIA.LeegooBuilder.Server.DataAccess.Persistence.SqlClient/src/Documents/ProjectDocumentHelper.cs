/*
 * Builds row mappers and hand-written readers that fill ProjectDocument fields from the columns of
 * a result row. GetMapContext holds the shared column list and, through AfterGetMapContext, ties
 * _Filedata to CoreCompressionUtils.GetFileData. GetFullMap, GetFullMap1 and GetFullMap2 build
 * mappers from that context: the last two add CreatorName and ModifierName, and GetFullMap2 also
 * excludes _Filedata. The FullMap overloads do the same work by hand through an INullableReader,
 * wrapping a DataRow in NullableDataRowReader first, and end by handing the entity to
 * CoreCompressionUtils.GetFileData. FullMap1 runs FullMap and then reads the two name columns.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Documents
{
    using global::System.Data;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
    using Microsoft.Practices.EnterpriseLibrary.Data;

    /// <summary>
    /// Hilfsmethoden für <see cref="ProjectDocument"/>.
    /// </summary>
    public static class ProjectDocumentHelper
    {
        /// <summary>
        /// Gibt die Tabellen und Feldermappings für <see cref="ProjectDocument"/> zurück..
        /// </summary>
        /// <returns>Tabellen und Feldermappings für <see cref="ProjectDocument"/>.</returns>
        public static IRowMapper<ProjectDocument> GetFullMap2()
        {
            // GetMapContext starts again from FieldMapBuilder.MapNoFields on each call, so the
            // DoNotMap here affects only this mapper. The mapper built here leaves _Filedata
            // unset, even though AfterGetMapContext attached the GetFileData function to it, and
            // fills the creator and modifier names from the CreatorName and ModifierName columns.
            var tm = ProjectDocumentHelper.GetMapContext()
                .DoNotMap(b => b._Filedata)
                .Map(b => b._CreatorName).ToColumn("CreatorName")
                .Map(b => b._ModifierName).ToColumn("ModifierName")
                .Build();

            // The mapper is already built, so callers can no longer change its field list.
            return tm;
        }

        /// <summary>
        /// Gibt das Tabellen und Feldermapping für <see cref="ProjectDocument"/> zurück.
        /// </summary>
        /// <returns>Mapping</returns>
        public static IFieldMapBuilderContext<ProjectDocument> GetMapContext()
        {
            // MapNoFields starts from an empty map, so only the fields listed below are mapped,
            // each to the named column of the row. The direct FILEDATA entry is handled again by
            // AfterGetMapContext right after this chain.
            var tm = FieldMapBuilder<ProjectDocument>
                .MapNoFields()
                .Map(b => b._ProjectTextID).ToColumn("KONFIG_TEXTPROJEKT_ID")
                .Map(b => b._InternalProjectID).ToColumn("KONFIG_PROJEKT_ID")
                .Map(b => b._SequentialNumber).ToColumn("POSI")
                .Map(b => b._Language).ToColumn("SPRACHE")
                .Map(b => b._Description).ToColumn("BENENNUNG")
                .Map(b => b._Remark).ToColumn("BEMERKUNG")
                .Map(b => b._Company1ID).ToColumn("STAMM_FIRMA_ID1")
                .Map(b => b._Person1ID).ToColumn("STAMM_KONTAKT_ID1")
                .Map(b => b._Company2ID).ToColumn("STAMM_FIRMA_ID2")
                .Map(b => b._Person2ID).ToColumn("STAMM_KONTAKT_ID2")
                .Map(b => b._Filedata).ToColumn("FILEDATA")
                .Map(b => b._CreateDate).ToColumn("REC_DATE")
                .Map(b => b._ModifyDate).ToColumn("CHG_DATE")
                .Map(b => b._Creator).ToColumn("REC_USER")
                .Map(b => b._Modifier).ToColumn("CHG_USER")
                .Map(b => b._RecordType).ToColumn("TYPE")
                .Map(b => b._Parent).ToColumn("PARENT")
                .Map(b => b._CopyRelevant).ToColumn("COPYRELEVANT")
                .Map(b => b._Compressed).ToColumn("COMPRESSED")
                ;
            // The hook runs after the plain column list, so its DoNotMap and WithFunc calls act on
            // the FILEDATA entry made above.
            ProjectDocumentHelper.AfterGetMapContext(tm);
            // The context is returned unbuilt so that the GetFullMap variants can add or exclude
            // fields before calling Build.
            return tm;
        }

        /// <summary>
        /// This is the mapper counterpart of AfterFullMap: on both paths, _Filedata gets the value
        /// of CoreCompressionUtils.GetFileData.
        /// </summary>
        private static void AfterGetMapContext(IFieldMapBuilderContext<ProjectDocument> mapContext)
        {
            // The direct column mapping is dropped before the function mapping is added. In this
            // order, _Filedata ends up with the function and not with the raw column.
            mapContext.DoNotMap(b => b._Filedata);
            mapContext.Map(b => b._Filedata).WithFunc(CoreCompressionUtils.GetFileData);
        }

        /// <summary>
        /// Gibt die Tabellen und Feldermappings für <see cref="ProjectDocument"/> zurück.
        /// </summary>
        /// <returns>Tabellen und Feldermappings für <see cref="ProjectDocument"/>.</returns>
        public static IRowMapper<ProjectDocument> GetFullMap()
        {
            // Base fields only, with _Filedata from GetFileData. _CreatorName and _ModifierName
            // are not mapped here.
            return ProjectDocumentHelper.GetMapContext().Build();
        }

        /// <summary>
        /// Gibt die Tabellen und Feldermappings für <see cref="ProjectDocument"/> zurück..
        /// </summary>
        /// <returns>Tabellen und Feldermappings für <see cref="ProjectDocument"/>.</returns>
        public static IRowMapper<ProjectDocument> GetFullMap1()
        {
            // This is the same as GetFullMap2 except that the _Filedata function mapping is kept.
            // The rows therefore need the FILEDATA column as well as CreatorName and ModifierName.
            var tm = ProjectDocumentHelper.GetMapContext()
                .Map(b => b._CreatorName).ToColumn("CreatorName")
                .Map(b => b._ModifierName).ToColumn("ModifierName")
                .Build();

            return tm;
        }

        /// <summary>
        /// Liest die Datenbankfelder in ein <see cref="ProjectDocument"/>-Objekt ein.
        /// </summary>
        /// <param name="entity">Zielobjekt.</param>
        /// <param name="reader">Quelle der Felder.</param>
        public static void FullMap1(this ProjectDocument entity, INullableReader reader)
        {
            // FullMap runs first, including its GetFileData step, and only then are the two names
            // read. The result matches GetFullMap1, not GetFullMap2, because _Filedata is filled.
            FullMap(entity, reader);
            entity._CreatorName = reader.GetNullableString("CreatorName");
            entity._ModifierName = reader.GetNullableString("ModifierName");
        }

        /// <summary>
        /// Liest die Datenbankfelder in ein <see cref="ProjectDocument"/>-Objekt ein.
        /// </summary>
        /// <param name="entity">Zielobjekt.</param>
        /// <param name="dataRow">Quelle für Felder.</param>
        public static void FullMap1(this ProjectDocument entity, DataRow dataRow)
        {
            // Wrapping the DataRow lets the DataRow and reader overloads share one reading path.
            entity.FullMap1(new NullableDataRowReader(dataRow));
        }

        /// <summary>
        /// Liest die Datenbankfelder in ein <see cref="ProjectDocument"/>-Objekt ein.
        /// </summary>
        /// <param name="entity">Zielobjekt.</param>
        /// <param name="dataRow">Quelle für Felder.</param>
        public static void FullMap(this ProjectDocument entity, DataRow dataRow)
        {
            // Same wrapping as FullMap1, so a DataRow is read exactly like any other
            // INullableReader source.
            entity.FullMap(new NullableDataRowReader(dataRow));
        }

        /// <summary>
        /// Liest die Datenbankfelder in ein <see cref="ProjectDocument"/>-Objekt ein.
        /// </summary>
        /// <param name="entity">Zielobjekt.</param>
        /// <param name="reader">Quelle für Felder.</param>
        public static void FullMap(this ProjectDocument entity, INullableReader reader)
        {
            // The key is read with GetGuid, unlike the other Guid columns, which all use
            // GetNullableGuid.
            entity._ProjectTextID = reader.GetGuid("KONFIG_TEXTPROJEKT_ID");
            entity._InternalProjectID = reader.GetNullableGuid("KONFIG_PROJEKT_ID");
            entity._SequentialNumber = reader.GetNullableInt32("POSI");
            entity._Language = reader.GetNullableString("SPRACHE");
            entity._Description = reader.GetNullableString("BENENNUNG");
            entity._Remark = reader.GetNullableString("BEMERKUNG");
            entity._Company1ID = reader.GetNullableGuid("STAMM_FIRMA_ID1");
            entity._Person1ID = reader.GetNullableGuid("STAMM_KONTAKT_ID1");
            entity._Company2ID = reader.GetNullableGuid("STAMM_FIRMA_ID2");
            entity._Person2ID = reader.GetNullableGuid("STAMM_KONTAKT_ID2");
            // A DBNull gives null. Any other value is cast straight to byte[], so a FILEDATA value
            // of another type throws InvalidCastException.
            entity._Filedata = reader.IsDBNull("FILEDATA") ? null : (byte[])reader.GetValue("FILEDATA");
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
            entity._Creator = reader.GetNullableGuid("REC_USER");
            entity._Modifier = reader.GetNullableGuid("CHG_USER");
            entity._RecordType = reader.GetNullableInt32("TYPE");
            entity._Parent = reader.GetNullableGuid("PARENT");
            entity._CopyRelevant = reader.GetNullableInt32("COPYRELEVANT");
            entity._Compressed = reader.GetNullableInt32("COMPRESSED");

            // This runs last because GetFileData receives the whole entity, so every column, among
            // them FILEDATA and COMPRESSED, is already assigned when it is called.
            AfterFullMap(entity, reader);
        }

        private static void AfterFullMap(ProjectDocument entity, INullableReader reader)
        {
            // Overwrites the bytes read from FILEDATA with whatever
            // CoreCompressionUtils.GetFileData returns for this entity.
            entity._Filedata = CoreCompressionUtils.GetFileData(entity);
        }
    }
}

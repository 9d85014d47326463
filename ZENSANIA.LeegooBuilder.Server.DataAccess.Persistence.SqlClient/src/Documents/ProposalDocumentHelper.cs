/*
 * Builds row mappers and hand-written readers that fill ProposalDocument fields from the columns
 * of a result row. Compared with a project document, it also covers template name, set and type,
 * DOKART, STATFRG, SUBSEQUENT, SPRACHE2 and SYS_PROFILE_ID. GetMapContext holds the shared column
 * list and, through AfterGetMapContext, ties _Filedata to CoreCompressionUtils.GetFileData.
 * GetFullMap builds that context as is; GetFullMap1 and GetFullMap2 add CreatorName and
 * ModifierName, and GetFullMap2 also excludes _Filedata. The FullMap overloads read the same
 * columns by hand through an INullableReader, and FullMap1 adds the two names after FullMap has
 * finished.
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
    /// Hilfsmethoden für <see cref="ProposalDocument"/>.
    /// </summary>
    public static class ProposalDocumentHelper
    {
        /// <summary>
        /// Gibt die Tabellen und Feldermappings für <see cref="ProposalDocument"/> zurück..
        /// </summary>
        /// <returns>Tabellen und Feldermappings für <see cref="ProposalDocument"/>.</returns>
        public static IRowMapper<ProposalDocument> GetFullMap2()
        {
            // Nur die letzten 2 Felder sind neu beim Aufbau einer Kopie
            var tm = ProposalDocumentHelper.GetMapContext()
                .DoNotMap(b => b._Filedata)
                .Map(b => b._CreatorName).ToColumn("CreatorName")
                .Map(b => b._ModifierName).ToColumn("ModifierName")
                .Build();

            // DoNotMap is applied on top of a context in which AfterGetMapContext has already
            // attached the GetFileData function. The returned mapper therefore leaves _Filedata
            // unset and fills only the base fields plus the two names.
            return tm;
        }

        /// <summary>
        /// Gibt das Tabellen und Feldermapping für <see cref="ProposalDocument"/> zurück.
        /// </summary>
        /// <returns>Mapping</returns>
        public static IFieldMapBuilderContext<ProposalDocument> GetMapContext()
        {
            // MapNoFields starts from an empty map, so a new ProposalDocument column is read by
            // the mappers only once it is added to this chain. It must also be added to the
            // hand-written FullMap below, because the two paths are kept in step by hand.
            var tm = FieldMapBuilder<ProposalDocument>
                .MapNoFields()
                .Map(b => b._ProposalTextID).ToColumn("KONFIG_TEXTBELEG_ID")
                .Map(b => b._InternalProposalID).ToColumn("KONFIG_BELEG_ID")
                .Map(b => b._SequentialNumber).ToColumn("POSI")
                .Map(b => b._Language).ToColumn("SPRACHE")
                .Map(b => b._TemplateName).ToColumn("VORLAGENAME")
                .Map(b => b._TemplateSet).ToColumn("VORLAGENSET")
                .Map(b => b._TemplateType).ToColumn("VORLAGETYP")
                .Map(b => b._DocType).ToColumn("DOKART")
                .Map(b => b._Description).ToColumn("BENENNUNG")
                .Map(b => b._Remark).ToColumn("BEMERKUNG")
                .Map(b => b._IsReleased).ToColumn("STATFRG")
                .Map(b => b._Company1ID).ToColumn("STAMM_FIRMA_ID1")
                .Map(b => b._Person1ID).ToColumn("STAMM_KONTAKT_ID1")
                .Map(b => b._Company2ID).ToColumn("STAMM_FIRMA_ID2")
                .Map(b => b._Person2ID).ToColumn("STAMM_KONTAKT_ID2")
                .Map(b => b._CanDoSubsequentialGenerationOfDocuments).ToColumn("SUBSEQUENT")
                .Map(b => b._Filedata).ToColumn("FILEDATA")
                .Map(b => b._CreateDate).ToColumn("REC_DATE")
                .Map(b => b._ModifyDate).ToColumn("CHG_DATE")
                .Map(b => b._Creator).ToColumn("REC_USER")
                .Map(b => b._Modifier).ToColumn("CHG_USER")
                .Map(b => b._RecordType).ToColumn("TYPE")
                .Map(b => b._Parent).ToColumn("PARENT")
                .Map(b => b._CopyRelevant).ToColumn("COPYRELEVANT")
                .Map(b => b._Compressed).ToColumn("COMPRESSED")
                .Map(b => b._SecondLanguage).ToColumn("SPRACHE2")
                .Map(b => b._ProfileID).ToColumn("SYS_PROFILE_ID")
                ;
            // The hook runs after the full column list, so its calls act on the direct FILEDATA
            // entry made above.
            ProposalDocumentHelper.AfterGetMapContext(tm);
            // The context stays unbuilt so that the GetFullMap variants can still add or exclude
            // fields.
            return tm;
        }

        /// <summary>
        /// This is the mapper counterpart of AfterFullMap: on both paths, _Filedata gets the value
        /// of CoreCompressionUtils.GetFileData.
        /// </summary>
        private static void AfterGetMapContext(IFieldMapBuilderContext<ProposalDocument> mapContext)
        {
            // Drop first, then add. In this order, _Filedata ends up with the function mapping and
            // not the raw FILEDATA column.
            mapContext.DoNotMap(b => b._Filedata);
            mapContext.Map(b => b._Filedata).WithFunc(CoreCompressionUtils.GetFileData);
        }

        /// <summary>
        /// Gibt die Tabellen und Feldermappings für <see cref="ProposalDocument"/> zurück.
        /// </summary>
        /// <returns>Tabellen und Feldermappings für <see cref="ProposalDocument"/>.</returns>
        public static IRowMapper<ProposalDocument> GetFullMap()
        {
            // Base fields with _Filedata from GetFileData. _CreatorName and _ModifierName stay
            // unmapped.
            return ProposalDocumentHelper.GetMapContext().Build();
        }

        /// <summary>
        /// Gibt die Tabellen und Feldermappings für <see cref="ProposalDocument"/> zurück..
        /// </summary>
        /// <returns>Tabellen und Feldermappings für <see cref="ProposalDocument"/>.</returns>
        public static IRowMapper<ProposalDocument> GetFullMap1()
        {
            // Nur die letzten 2 Felder sind neu beim Aufbau einer Kopie
            var tm = ProposalDocumentHelper.GetMapContext()
                .Map(b => b._CreatorName).ToColumn("CreatorName")
                .Map(b => b._ModifierName).ToColumn("ModifierName")
                .Build();

            // Unlike GetFullMap2, this mapper keeps the _Filedata function mapping, so rows need
            // FILEDATA as well as CreatorName and ModifierName.
            return tm;
        }

        /// <summary>
        /// Liest die Datenbankfelder in ein <see cref="ProposalDocument"/>-Objekt ein.
        /// </summary>
        /// <param name="entity">Zielobjekt.</param>
        /// <param name="reader">Quelle der Felder.</param>
        public static void FullMap1(this ProposalDocument entity, INullableReader reader)
        {
            // FullMap, including its GetFileData step, completes before the name columns are read.
            // The result matches a row read with GetFullMap1.
            entity.FullMap(reader);
            entity._CreatorName = reader.GetNullableString("CreatorName");
            entity._ModifierName = reader.GetNullableString("ModifierName");
        }

        /// <summary>
        /// Liest die Datenbankfelder in ein <see cref="ProposalDocument"/>-Objekt ein.
        /// </summary>
        /// <param name="entity">Zielobjekt.</param>
        /// <param name="dataRow">Quelle für Felder.</param>
        public static void FullMap1(this ProposalDocument entity, DataRow dataRow)
        {
            // Wrapping the DataRow routes it through the same INullableReader overload as any
            // other source.
            entity.FullMap1(new NullableDataRowReader(dataRow));
        }

        /// <summary>
        /// Liest die Datenbankfelder in ein <see cref="ProposalDocument"/>-Objekt ein.
        /// </summary>
        /// <param name="entity">Zielobjekt.</param>
        /// <param name="dataRow">Quelle für Felder.</param>
        public static void FullMap(this ProposalDocument entity, DataRow dataRow)
        {
            // Same wrapping as FullMap1, so DataRow and reader input are read identically.
            entity.FullMap(new NullableDataRowReader(dataRow));
        }

        /// <summary>
        /// Liest die Datenbankfelder in ein <see cref="ProposalDocument"/>-Objekt ein.
        /// </summary>
        /// <param name="entity">Zielobjekt.</param>
        /// <param name="reader">Quelle für Felder.</param>
        public static void FullMap(this ProposalDocument entity, INullableReader reader)
        {
            // Only the key uses GetGuid. All other Guid columns here, including SYS_PROFILE_ID,
            // use GetNullableGuid.
            entity._ProposalTextID = reader.GetGuid("KONFIG_TEXTBELEG_ID");
            entity._InternalProposalID = reader.GetNullableGuid("KONFIG_BELEG_ID");
            entity._SequentialNumber = reader.GetNullableInt32("POSI");
            entity._Language = reader.GetNullableString("SPRACHE");
            entity._TemplateName = reader.GetNullableString("VORLAGENAME");
            entity._TemplateSet = reader.GetNullableString("VORLAGENSET");
            entity._TemplateType = reader.GetNullableString("VORLAGETYP");
            // DOKART, STATFRG and SUBSEQUENT are read as nullable Int32 values, as in the mapper
            // list, not as bool or enum.
            entity._DocType = reader.GetNullableInt32("DOKART");
            entity._Description = reader.GetNullableString("BENENNUNG");
            entity._Remark = reader.GetNullableString("BEMERKUNG");
            entity._IsReleased = reader.GetNullableInt32("STATFRG");
            entity._Company1ID = reader.GetNullableGuid("STAMM_FIRMA_ID1");
            entity._Person1ID = reader.GetNullableGuid("STAMM_KONTAKT_ID1");
            entity._Company2ID = reader.GetNullableGuid("STAMM_FIRMA_ID2");
            entity._Person2ID = reader.GetNullableGuid("STAMM_KONTAKT_ID2");
            entity._CanDoSubsequentialGenerationOfDocuments = reader.GetNullableInt32("SUBSEQUENT");
            // A DBNull gives null. Any other value is cast directly to byte[], so a FILEDATA value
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
            // SPRACHE2 and SYS_PROFILE_ID are read after COMPRESSED but still before AfterFullMap,
            // so GetFileData sees them set as well.
            entity._SecondLanguage = reader.GetNullableString("SPRACHE2");
            entity._ProfileID = reader.GetNullableGuid("SYS_PROFILE_ID");

            // This runs last because GetFileData receives the whole entity, so every column read
            // above is assigned before it is called.
            AfterFullMap(entity, reader);
        }

        private static void AfterFullMap(ProposalDocument entity, INullableReader reader)
        {
            // Overwrites the bytes read from FILEDATA with whatever
            // CoreCompressionUtils.GetFileData returns for this entity.
            entity._Filedata = CoreCompressionUtils.GetFileData(entity);
        }
    }
}

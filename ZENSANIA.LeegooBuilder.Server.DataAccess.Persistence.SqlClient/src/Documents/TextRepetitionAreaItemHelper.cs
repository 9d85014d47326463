/*
 * Turns rows with the STAMM_DGTEXTWDH_ID column set into TextRepetitionAreaItem objects, either
 * through a declarative row mapper or by hand. GetMapContext chains field-to-column pairs, then
 * AfterGetMapContext swaps the plain FILEDATA mapping for a func mapping to
 * CoreCompressionUtils.GetFileData. The FullMap overloads read the same columns through an
 * INullableReader and finish with AfterFullMap, which passes the filled entity to that same
 * GetFileData. As a result, both paths end with _FileData produced by that helper. GetFullMap1 and
 * FullMap1 add the CreatorName and ModifierName columns on top.
 */
using System.Data;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using Microsoft.Practices.EnterpriseLibrary.Data;
using ZENSANIA.DataTransfer;
using Z.ExtensionMethods;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Documents
{
    public static class TextRepetitionAreaItemHelper
    {
        public static IFieldMapBuilderContext<TextRepetitionAreaItem> GetMapContext()
        {
            // Maps every stored column. The FILEDATA entry is listed here like the rest, but its
            // column mapping is replaced in AfterGetMapContext before the context is returned.
            var mapContext = FieldMapBuilder<TextRepetitionAreaItem>.MapNoFields().Map(b => b._TextRepetitionTypeID).ToColumn("STAMM_DGTEXTWDH_ID")
                .Map(b => b._Type).ToColumn("WDHART")
                .Map(b => b._Description).ToColumn("BENENNUNG")
                .Map(b => b._Option1).ToColumn("OPTION1")
                .Map(b => b._Option2).ToColumn("OPTION2")
                .Map(b => b._Option3).ToColumn("OPTION3")
                .Map(b => b._Option4).ToColumn("OPTION4")
                .Map(b => b._Option5).ToColumn("OPTION5")
                .Map(b => b._Option6).ToColumn("OPTION6")
                .Map(b => b._Option7).ToColumn("OPTION7")
                .Map(b => b._Option8).ToColumn("OPTION8")
                .Map(b => b._Option9).ToColumn("OPTION9")
                .Map(b => b._Option10).ToColumn("OPTION10")
                .Map(b => b._Option11).ToColumn("OPTION11")
                .Map(b => b._OutputLevel).ToColumn("LEVEL")
                .Map(b => b._ShowLevelOnly).ToColumn("OLEVEL")
                .Map(b => b._ShowAOSelect).ToColumn("AOSELECT")
                .Map(b => b._DeleteEmptyAttributeRow).ToColumn("DEL_ATTRIB")
                .Map(b => b._ProposalType).ToColumn("BELEGART")
                .Map(b => b._ShowIfPriceFlag).ToColumn("KALKFLAG")
                .Map(b => b._PrintViewOnlyAttribute).ToColumn("VIEWONLY")
                .Map(b => b._OperandForAttributeQuery).ToColumn("OPERAND")
                .Map(b => b._ShowIfLangTextExists).ToColumn("IFLANGTEXT")
                .Map(b => b._OutputLevelOfAttribute).ToColumn("AUSGLEVATTRIB")
                .Map(b => b._ExecuteIfShowIncoTerms).ToColumn("SHOWINCOTERMS")
                .Map(b => b._ExecuteIfShowDiscount).ToColumn("SHOWDISCOUNT")
                .Map(b => b._ExecuteIfShowTax).ToColumn("SHOWTAX")
                .Map(b => b._ShowSubDescription).ToColumn("SHOWSUBBEN")
                .Map(b => b._ShowIfGroupCharacteristic).ToColumn("GRUPPIERUNG")
                .Map(b => b._CalculationFieldValue).ToColumn("EFIELDVALUE")
                .Map(b => b._CalculationField).ToColumn("EFIELD")
                .Map(b => b._OperandForCalculationFieldQuery).ToColumn("EOPERAND")
                .Map(b => b._ShowIfPosno).ToColumn("HASPOSNO")
                .Map(b => b._OutputIncludeLevel).ToColumn("INKLUSIVLEVEL")
                .Map(b => b._ShowAttributeWithInputStatus).ToColumn("VIEW_INPUT_STATUS")
                .Map(b => b._ShowAttributeWithRequirementClass).ToColumn("VIEW_REQUIREMENT_CLASS")
                .Map(b => b._FileData).ToColumn("FILEDATA")
                .Map(b => b._CreateDate).ToColumn("REC_DATE")
                .Map(b => b._ModifyDate).ToColumn("CHG_DATE")
                .Map(b => b._Creator).ToColumn("REC_USER")
                .Map(b => b._Modifier).ToColumn("CHG_USER")
                .Map(b => b._Comment).ToColumn("KOMMENTAR")
                .Map(b => b._Compressed).ToColumn("COMPRESSED")
                .Map(b => b._WhbStartConditions).ToColumn("WHBSTART_CONDITIONS")
                .Map(b => b._Remark).ToColumn("BEMERKUNG")
                .Map(b => b._Linking).ToColumn("VERKNUEPFUNG")
                .Map(b => b._EntryComponentAlways).ToColumn("ENTRYCOMPONENTALWAYS");

            // Runs before the context is handed out, so GetFullMap and GetFullMap1 both build with
            // the FILEDATA replacement already in place.
            AfterGetMapContext(mapContext);

            return mapContext;
        }

        private static void AfterGetMapContext(IFieldMapBuilderContext<TextRepetitionAreaItem> mapContext)
        {
            // Removes the column mapping for _FileData that GetMapContext set up. This makes the
            // func below the field's only mapping, rather than a second mapping for the same
            // member.
            mapContext.DoNotMap(b => b._FileData);

            // The built mapper fills _FileData from CoreCompressionUtils.GetFileData instead of
            // straight from the FILEDATA column. AfterFullMap applies the same helper, which keeps
            // the mapper and FullMap results in step.
            mapContext.Map(b => b._FileData).WithFunc(CoreCompressionUtils.GetFileData);
        }

        public static IRowMapper<TextRepetitionAreaItem> GetFullMap()
        {
            return GetMapContext().Build();
        }

        public static IRowMapper<TextRepetitionAreaItem> GetFullMap1()
        {
            // Adds the two user-name columns to the base chain, which already carries the FILEDATA
            // func mapping. Rows for this mapper must include CreatorName and ModifierName.
            return GetMapContext().Map(b => b._CreatorName).ToColumn("CreatorName")
                    .Map(b => b._ModifierName).ToColumn("ModifierName")
                    .Build();
        }
        public static void FullMap1(this TextRepetitionAreaItem entity, DataRow dataRow)
        {
            // Wraps the DataRow in a NullableDataRowReader so the row and reader overloads share
            // one body.
            entity.FullMap1(new NullableDataRowReader(dataRow));
        }
        public static void FullMap1(this TextRepetitionAreaItem entity, INullableReader reader)
        {
            // FullMap already ends with AfterFullMap, so _FileData is processed before the two
            // name fields are set here.
            entity.FullMap(reader);
            entity._CreatorName = reader.GetNullableString("CreatorName");
            entity._ModifierName = reader.GetNullableString("ModifierName");
        }

        public static void FullMap(this TextRepetitionAreaItem entity, DataRow dataRow)
        {
            entity.FullMap(new NullableDataRowReader(dataRow));
        }

        public static void FullMap(this TextRepetitionAreaItem entity, INullableReader reader)
        {
            // The ID is read with the non-nullable GetGuid, while every other scalar column uses a
            // nullable getter, so the row is expected to hold a value here.
            entity._TextRepetitionTypeID = reader.GetGuid("STAMM_DGTEXTWDH_ID");
            entity._Type = reader.GetNullableInt32("WDHART");
            entity._Description = reader.GetNullableString("BENENNUNG");
            entity._Option1 = reader.GetNullableString("OPTION1");
            entity._Option2 = reader.GetNullableString("OPTION2");
            entity._Option3 = reader.GetNullableString("OPTION3");
            entity._Option4 = reader.GetNullableString("OPTION4");
            entity._Option5 = reader.GetNullableString("OPTION5");
            entity._Option6 = reader.GetNullableString("OPTION6");
            entity._Option7 = reader.GetNullableString("OPTION7");
            entity._Option8 = reader.GetNullableString("OPTION8");
            entity._Option9 = reader.GetNullableString("OPTION9");
            entity._Option10 = reader.GetNullableString("OPTION10");
            entity._Option11 = reader.GetNullableString("OPTION11");
            entity._OutputLevel = reader.GetNullableString("LEVEL");
            entity._ShowLevelOnly = reader.GetNullableString("OLEVEL");
            entity._ShowAOSelect = reader.GetNullableString("AOSELECT");
            entity._DeleteEmptyAttributeRow = reader.GetNullableString("DEL_ATTRIB");
            entity._ProposalType = reader.GetNullableInt32("BELEGART");
            entity._ShowIfPriceFlag = reader.GetNullableInt32("KALKFLAG");
            entity._PrintViewOnlyAttribute = reader.GetNullableInt32("VIEWONLY");
            entity._OperandForAttributeQuery = reader.GetNullableString("OPERAND");
            entity._ShowIfLangTextExists = reader.GetNullableInt32("IFLANGTEXT");
            entity._OutputLevelOfAttribute = reader.GetNullableString("AUSGLEVATTRIB");
            entity._ExecuteIfShowIncoTerms = reader.GetNullableInt32("SHOWINCOTERMS");
            entity._ExecuteIfShowDiscount = reader.GetNullableInt32("SHOWDISCOUNT");
            entity._ExecuteIfShowTax = reader.GetNullableInt32("SHOWTAX");
            entity._ShowSubDescription = reader.GetNullableInt32("SHOWSUBBEN");
            entity._ShowIfGroupCharacteristic = reader.GetNullableString("GRUPPIERUNG");
            entity._CalculationFieldValue = reader.GetNullableString("EFIELDVALUE");
            entity._CalculationField = reader.GetNullableString("EFIELD");
            entity._OperandForCalculationFieldQuery = reader.GetNullableString("EOPERAND");
            entity._ShowIfPosno = reader.GetNullableInt32("HASPOSNO");
            entity._OutputIncludeLevel = reader.GetNullableString("INKLUSIVLEVEL");
            entity._ShowAttributeWithInputStatus = reader.GetNullableInt32("VIEW_INPUT_STATUS");
            entity._ShowAttributeWithRequirementClass = reader.GetNullableInt32("VIEW_REQUIREMENT_CLASS");
            // Binary columns go through IsDBNull and GetValue with a cast instead of a typed
            // getter. A database null gives a null array, and otherwise the value is cast to
            // byte[]. This raw value is later overwritten by AfterFullMap.
            entity._FileData = reader.IsDBNull("FILEDATA") ? null : (byte[])reader.GetValue("FILEDATA");
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
            entity._Creator = reader.GetNullableGuid("REC_USER");
            entity._Modifier = reader.GetNullableGuid("CHG_USER");
            // KOMMENTAR is also kept as raw bytes. Unlike FILEDATA, it is not passed through the
            // compression helper afterwards.
            entity._Comment = reader.IsDBNull("KOMMENTAR") ? null : (byte[])reader.GetValue("KOMMENTAR");
            // _Compressed is set before AfterFullMap runs, so it is already filled when the entity
            // is handed to GetFileData.
            entity._Compressed = reader.GetNullableInt32("COMPRESSED");
            entity._WhbStartConditions = reader.GetNullableString("WHBSTART_CONDITIONS");
            entity._Remark = reader.GetNullableString("BEMERKUNG");
            entity._Linking = reader.GetNullableInt32("VERKNUEPFUNG");
            entity._EntryComponentAlways = reader.GetNullableInt32("ENTRYCOMPONENTALWAYS");

            // Runs last so the helper receives a fully populated entity. Moving this call earlier
            // would hand it fields still at their defaults.
            AfterFullMap(entity, reader);
        }

        private static void AfterFullMap(TextRepetitionAreaItem entity, INullableReader reader)
        {
            // Replaces the raw bytes read from FILEDATA with the value GetFileData derives from
            // the whole entity. This matches the func mapping set in AfterGetMapContext.
            entity._FileData = CoreCompressionUtils.GetFileData(entity);
        }
    }
}

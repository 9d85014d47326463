/*
 * Maps rows of the Excel file parameter table onto ConfiguratorExcelFileParameter objects in two
 * ways. One is a fluent field-map builder that yields reusable row mappers; the other is a set of
 * extension methods that copy columns by name from a nullable reader or a DataRow. Both paths use
 * the same ten column names, and the "1" variants add the two user-name columns that only the
 * joined query returns. The DataRow overloads wrap the row in a reader and delegate, so every
 * column read happens in the reader-based methods.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configurator
{
	using global::System.Data;
	using global::System.Data.Common;
    using global::System.Data.SqlClient;
    using global::System.Transactions;
    using global::System.Linq.Expressions;
    using Microsoft.Practices.EnterpriseLibrary.Data;

	using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
	// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.TaxDatModelLogRel;
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence;
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
	
	
    public static class ConfiguratorExcelFileParameterHelper
    {

        public static IFieldMapBuilderContext<ConfiguratorExcelFileParameter> GetMapContext()
        {
            // Starts from an empty map so only the listed columns are bound, and returns the
            // context unbuilt so callers can append further columns before calling Build.
            return FieldMapBuilder<ConfiguratorExcelFileParameter>.MapNoFields()
				            .Map(b => b._ExcelParamsID).ToColumn("FO_EXCELPARAMS_ID")
				            .Map(b => b._ExcelFilesID).ToColumn("FO_EXCELFILES_ID")
				            .Map(b => b._ParameterID).ToColumn("PARAMID")
				            .Map(b => b._ParameterName).ToColumn("PARAMNAME")
				            .Map(b => b._SheetNumber).ToColumn("SHEETNR")
				            .Map(b => b._Cell).ToColumn("CELL")
				            .Map(b => b._CreateDate).ToColumn("REC_DATE")
				            .Map(b => b._ModifyDate).ToColumn("CHG_DATE")
				            .Map(b => b._Creator).ToColumn("REC_USER")
				            .Map(b => b._Modifier).ToColumn("CHG_USER");
		}


        public static IRowMapper<ConfiguratorExcelFileParameter> GetFullMap()
        {
           return GetMapContext().Build();
        }

        public static IRowMapper<ConfiguratorExcelFileParameter> GetFullMap1()
        {
           // Adds CreatorName and ModifierName, which exist only when the query joins the user
           // table, so this mapper fits the joined select and not the plain one.
           return GetMapContext()
				            .Map(b => b._CreatorName).ToColumn("CreatorName")
				            .Map(b => b._ModifierName).ToColumn("ModifierName")
				            .Build();
        }

        public static void FullMap1(this ConfiguratorExcelFileParameter entity, Data.NullableReader.INullableReader reader){
            // Base columns are read first and the two joined names after, so the entity ends with
            // all twelve fields set from one reader.
            entity.FullMap(reader);
            entity._CreatorName = reader.GetNullableString("CreatorName");
            entity._ModifierName = reader.GetNullableString("ModifierName");
		}

        public static void FullMap1(this ConfiguratorExcelFileParameter entity, DataRow dataRow){
            entity.FullMap1(new Data.NullableReader.NullableDataRowReader(dataRow));
        }

        public static void FullMap(this ConfiguratorExcelFileParameter entity, DataRow dataRow){
            entity.FullMap(new Data.NullableReader.NullableDataRowReader(dataRow));
        }

        public static void FullMap(this ConfiguratorExcelFileParameter entity, Data.NullableReader.INullableReader reader){
            // The key is read as a non-nullable Guid, unlike every other column here, so a row
            // whose key is NULL cannot be mapped by this method.
            entity._ExcelParamsID = reader.GetGuid("FO_EXCELPARAMS_ID");
            entity._ExcelFilesID = reader.GetNullableGuid("FO_EXCELFILES_ID");
            entity._ParameterID = reader.GetNullableString("PARAMID");
            entity._ParameterName = reader.GetNullableString("PARAMNAME");
            entity._SheetNumber = reader.GetNullableInt32("SHEETNR");
            entity._Cell = reader.GetNullableString("CELL");
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
            entity._Creator = reader.GetNullableGuid("REC_USER");
            entity._Modifier = reader.GetNullableGuid("CHG_USER");
		}

    }
}

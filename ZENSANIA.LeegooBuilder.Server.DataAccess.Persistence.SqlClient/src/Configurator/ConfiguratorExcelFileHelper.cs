/*
 * Maps rows of the Excel-file table onto ConfiguratorExcelFile objects in two ways. One is a
 * declarative field map built with FieldMapBuilder, which yields an IRowMapper. The other is a set
 * of FullMap extension methods that read the same columns one by one from an INullableReader.
 * GetMapContext holds the ten base column bindings; GetFullMap builds them as they stand, while
 * GetFullMap1 adds the CreatorName and ModifierName columns. The DataRow overloads wrap the row in
 * a NullableDataRowReader and forward to the reader overloads, so both input kinds fill the same
 * fields.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configurator
{
    public static class ConfiguratorExcelFileHelper
    {
        /// <summary>
        /// 获得从类 ConfiguratorExcelFile创建易用映射上下文.
        /// </summary>       
        /// <returns>ConfiguratorExcelFile易用映射上下文.</returns>
        public static IFieldMapBuilderContext<ConfiguratorExcelFile> GetMapContext()
        {
            // MapNoFields starts from an empty map, so only the columns listed here are bound and
            // any other property keeps its default value; callers may add further bindings before
            // calling Build, as GetFullMap1 does.
            return FieldMapBuilder<ConfiguratorExcelFile>
                   .MapNoFields()   //从类ConfiguratorExcelFile创建映射.
                   .Map(b => b._ExcelFilesID).ToColumn("FO_EXCELFILES_ID")
                   .Map(b => b._ExcelName).ToColumn("EXCELNAME")
                   .Map(b => b._ConfiguratorID).ToColumn("FO_CONFIGURATORKP_ID")
                   .Map(b => b._Description).ToColumn("DESCRIPTION")
                   .Map(b => b._ExcelData).ToColumn("EXCELDATA")
                   .Map(b => b._IsGlobal).ToColumn("GLOBALUSE")
                   .Map(b => b._CreateDate).ToColumn("REC_DATE")
                   .Map(b => b._ModifyDate).ToColumn("CHG_DATE")
                   .Map(b => b._Creator).ToColumn("REC_USER")
                   .Map(b => b._Modifier).ToColumn("CHG_USER")
                   ;
        }
        /// <summary>
        /// 获得从类ConfiguratorExcelFile创建的易用映射器.
        /// </summary>       
        /// <returns>易用映射器.</returns>
        public static IRowMapper<ConfiguratorExcelFile> GetFullMap()
        {
            // Builds the base bindings unchanged, so the name fields stay unset even when the
            // result set has name columns.
            return GetMapContext().Build();
        }

        /// <summary>
        /// 获得从类ConfiguratorExcelFile创建的易用映射器，包括创建、修改的用户姓名.
        /// </summary>       
        /// <returns>易用映射器.</returns>
        public static IRowMapper<ConfiguratorExcelFile> GetFullMap1()
        {
            // The two extra bindings point at aliased columns, so this mapper fits only a result
            // set that carries columns named CreatorName and ModifierName, such as a query that
            // joins user names.
            return GetMapContext()
                  .Map(b => b._CreatorName).ToColumn("CreatorName")
                  .Map(b => b._ModifierName).ToColumn("ModifierName")
                  .Build();
        }

        /// <summary>
        /// Map ConfiguratorExcelFile properties to reader columns.(searching control field)
        /// </summary>
        /// <param name="entity">ConfiguratorExcelFile entity.</param>
        /// <param name="reader">System.Data.Common.DbDataReader object.</param>
        public static void FullMap1(this ConfiguratorExcelFile entity, INullableReader reader)
        {
            // FullMap fills the ten base fields first; only the two name fields are then set on
            // top, which keeps this method in step with GetFullMap1.
            entity.FullMap(reader);
            entity._CreatorName = reader.GetNullableString("CreatorName");
            entity._ModifierName = reader.GetNullableString("ModifierName");
        }

        /// <summary>
        /// Retrive row into dataRow.
        /// </summary>
        /// <param name="entity">ConfiguratorExcelFile object.</param>
        /// <param name="dataRow">System.Data.DataRow receives the resulting row.</param>
        public static void FullMap1(this ConfiguratorExcelFile entity, DataRow dataRow)
        {
            // Wraps the DataRow so the same nullable getters used for readers work on an in-memory
            // row.
            entity.FullMap1(new NullableDataRowReader(dataRow));
        }

        /// <summary>
        /// Retrive row into dataRow.
        /// </summary>
        /// <param name="entity">ConfiguratorExcelFile object.</param>
        /// <param name="dataRow">System.Data.DataRow receives the resulting row.</param>
        public static void FullMap(this ConfiguratorExcelFile entity, DataRow dataRow)
        {
            entity.FullMap(new NullableDataRowReader(dataRow));
        }

        /// <summary>
        /// Map ConfiguratorExcelFile properties to reader columns.
        /// </summary>
        /// <param name="entity">ConfiguratorExcelFile entity.</param>
        /// <param name="reader">System.Data.Common.DbDataReader.</param>
        public static void FullMap(this ConfiguratorExcelFile entity, INullableReader reader)
        {
            // The key is the only column read through GetGuid rather than a nullable getter; every
            // other column here is allowed to be null.
            entity._ExcelFilesID = reader.GetGuid("FO_EXCELFILES_ID");
            entity._ExcelName = reader.GetNullableString("EXCELNAME");
            entity._ConfiguratorID = reader.GetNullableGuid("FO_CONFIGURATORKP_ID");
            entity._Description = reader.GetNullableString("DESCRIPTION");
            // No nullable getter for binary data is used, so the column is tested with IsDBNull
            // first and the raw value is cast to byte[]; a null column leaves _ExcelData null
            // instead of DBNull.
            entity._ExcelData = reader.IsDBNull("EXCELDATA") ? null : (byte[])reader.GetValue("EXCELDATA");
            // GLOBALUSE is read as a nullable integer, not as a bool, matching the type bound in
            // GetMapContext.
            entity._IsGlobal = reader.GetNullableInt32("GLOBALUSE");
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
            entity._Creator = reader.GetNullableGuid("REC_USER");
            entity._Modifier = reader.GetNullableGuid("CHG_USER");
        }
    }
}

using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.AddressData
{
    /// <summary>
    ///  Statyczna klasa do obsługi mapowania obiektu CompanyCustomDefinitionValueItem.<br/>
    /// </summary>
    public static class CompanyCustomDefinitionValueItemHelper
    {
        #region MAPPING

        /// <summary>
        /// Metoda ładuje wszystkie wartości w obiekcie 'entity' przy użyciu danych z DataRow. 
        /// </summary>
        /// <param name="entity">Obiekt encji, który zostanie wypełniony danymi.</param>
        /// <param name="dataRow">Wiersz danych, z którego zostaną pobrane wartości dla pól w obiekcie 'entity'.</param>
        /// <seealso cref="CompanyCustomDefinitionValueItem"/> 
        public static void FullMap(this CompanyCustomDefinitionValueItem entity, global::System.Data.DataRow dataRow)
        {
            FullMap(entity, new NullableDataRowReader(dataRow));
        }

        public static void FullMap(this CompanyCustomDefinitionValueItem entity, INullableReader reader)
        {
            // The value key, definition key and company key are read with GetGuid; the value text,
            // dates and user IDs are nullable.
            entity._CompanyCustomValuesItemID = reader.GetGuid("STAMM_FIRMA_CUSTOMVALUE_ID");
            entity._CompanyCustomDefinitionID = reader.GetGuid("STAMM_FIRMA_CUSTOMDEFINITION_ID");
            entity._InternalCompanyID = reader.GetGuid("STAMM_FIRMA_ID");
            // The value is always held as a string, whatever data type its definition declares.
            entity._StringValue = reader.GetNullableString("CUSTOM_VALUE");
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
            entity._Creator = reader.GetNullableGuid("REC_USER");
            entity._Modifier = reader.GetNullableGuid("CHG_USER");

        }

        /// <summary>
        /// Starts from MapNoFields, so a field is loaded only if it is listed here; keep this list
        /// in step with FullMap.
        /// </summary>
        public static IFieldMapBuilderContext<CompanyCustomDefinitionValueItem> GetMapContext()
        {
            return FieldMapBuilder<CompanyCustomDefinitionValueItem>
                .MapNoFields()
                .Map(b => b._CompanyCustomValuesItemID).ToColumn("STAMM_FIRMA_CUSTOMVALUE_ID")
                .Map(b => b._CompanyCustomDefinitionID).ToColumn("STAMM_FIRMA_CUSTOMDEFINITION_ID")
                .Map(b => b._InternalCompanyID).ToColumn("STAMM_FIRMA_ID")
                .Map(b => b._StringValue).ToColumn("CUSTOM_VALUE")
                .Map(b => b._CreateDate).ToColumn("REC_DATE")
                .Map(b => b._ModifyDate).ToColumn("CHG_DATE")
                .Map(b => b._Creator).ToColumn("REC_USER")
                .Map(b => b._Modifier).ToColumn("CHG_USER")
                ;

        }

        /// <summary>
        /// Builds a new row mapper on each call from the shared map context.
        /// </summary>
        public static IRowMapper<CompanyCustomDefinitionValueItem> GetFullMap()
        {
            return GetMapContext().Build();
        }

        #endregion

        #region MAPPING 1


        /// <summary>
        /// Metoda ładuje wszystkie wartości w obiekcie 'entity' przy użyciu danych z DataRow. 
        /// </summary>
        /// <param name="entity">Obiekt encji, który zostanie wypełniony danymi.</param>
        /// <param name="dataRow">Wiersz danych, z którego zostaną pobrane wartości dla pól w obiekcie 'entity'.</param>
        /// <seealso cref="CompanyCustomDefinitionValueItem"/> 
        public static void FullMap1(this CompanyCustomDefinitionValueItem entity, global::System.Data.DataRow dataRow)
        {
            FullMap1(entity, new NullableDataRowReader(dataRow));
        }

        public static void FullMap1(this CompanyCustomDefinitionValueItem entity, INullableReader reader)
        {
            // Maps the base columns first, then the creator and modifier names, which the query
            // must return under these exact names.
            FullMap(entity, reader);
            entity._CreatorName = reader.GetNullableString("CreatorName");
            entity._ModifierName = reader.GetNullableString("ModifierName");
        }

        /// <summary>
        /// Adds the two name columns to the base context, so the result set must contain them as
        /// well as every base column.
        /// </summary>
        public static IRowMapper<CompanyCustomDefinitionValueItem> GetFullMap1()
        {
            return GetMapContext()
                .Map(b => b._CreatorName).ToColumn("CreatorName")
                .Map(b => b._ModifierName).ToColumn("ModifierName")
                .Build();
        }


        #endregion MAPPING 1
    }
}

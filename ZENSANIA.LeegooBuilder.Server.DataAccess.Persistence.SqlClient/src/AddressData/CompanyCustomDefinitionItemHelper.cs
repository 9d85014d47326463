/*
 * Fills CompanyCustomDefinitionItem objects from database rows in two ways: imperative FullMap
 * methods that read each column through an INullableReader, and declarative row mappers built from
 * one shared field-to-column map context. The base mapping covers thirteen columns, and the "1"
 * variants add the creator and modifier names on top of it. The DataRow overloads wrap the row in
 * a NullableDataRowReader and reuse the reader overloads, so the column names live in two places:
 * FullMap and GetMapContext.
 */
using System.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.AddressData
{
    /// <summary>
    ///  Statyczna klasa do obsługi mapowania obiektu CompanyCustomDefinitionItem.<br/>
    /// </summary>
    public static class CompanyCustomDefinitionItemHelper
    {
        #region MAPPING

        /// <summary>
        /// Metoda ładuje wszystkie wartości w obiekcie 'entity' przy użyciu danych z DataRow. 
        /// </summary>
        /// <param name="entity">Obiekt encji, który zostanie wypełniony danymi.</param>
        /// <param name="dataRow">Wiersz danych, z którego zostaną pobrane wartości dla pól w obiekcie 'entity'.</param>
        /// <seealso cref="CompanyCustomDefinitionItem"/> 
        public static void FullMap(this CompanyCustomDefinitionItem entity, DataRow dataRow)
        {
            // Adapts the DataRow to INullableReader so that one reader-based implementation
            // handles both data sources.
            FullMap(entity, new NullableDataRowReader(dataRow));
        }

        public static void FullMap(this CompanyCustomDefinitionItem entity, INullableReader reader)
        {
            // Only the ID is read with GetGuid rather than a nullable getter, so this column is
            // expected to hold a value; every other column may be NULL.
            entity._CompanyCustomDefinitionID = reader.GetGuid("STAMM_FIRMA_CUSTOMDEFINITION_ID");
            entity._CustomFieldName = reader.GetNullableString("FIELDNAME");
            // The description field is taken from the TERM_ID column, not from a column named
            // after it; GetMapContext keeps the same pairing.
            entity._CustomFieldDescription = reader.GetNullableString("TERM_ID");
            entity._CustomPropertyName = reader.GetNullableString("PROPERTYNAME");
            entity._CustomDataType = reader.GetNullableString("DATATYPE");
            entity._CustomFieldLength = reader.GetNullableInt32("FIELDLENGTH");
            entity._DataGroup = reader.GetNullableString("DATAGRP");
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
            entity._Creator = reader.GetNullableGuid("REC_USER");
            entity._Modifier = reader.GetNullableGuid("CHG_USER");
            entity._SequentialNumber = reader.GetNullableInt32("LFD");
            entity._CustomFieldScale = reader.GetNullableInt32("FIELDSCALE");

        }
        /// <summary>
        /// Runs the base mapping and then sets the public Description property. GetMapContext has
        /// no entry for Description, so only this method fills it.
        /// </summary>
        public static void FullMap2(this CompanyCustomDefinitionItem entity, INullableReader reader)
        {
            FullMap(entity, reader);
            entity.Description = reader.GetNullableString("Description");
        }

        /// <summary>
        /// Lists the same thirteen field-to-column pairs as FullMap(INullableReader); when a column
        /// is added or renamed, both places must change together.
        /// </summary>
        public static IFieldMapBuilderContext<CompanyCustomDefinitionItem> GetMapContext()
        {
            return FieldMapBuilder<CompanyCustomDefinitionItem>
                .MapNoFields()
                .Map(b => b._CompanyCustomDefinitionID).ToColumn("STAMM_FIRMA_CUSTOMDEFINITION_ID")
                .Map(b => b._CustomFieldName).ToColumn("FIELDNAME")
                .Map(b => b._CustomFieldDescription).ToColumn("TERM_ID")
                .Map(b => b._CustomPropertyName).ToColumn("PROPERTYNAME")
                .Map(b => b._CustomDataType).ToColumn("DATATYPE")
                .Map(b => b._CustomFieldLength).ToColumn("FIELDLENGTH")
                .Map(b => b._DataGroup).ToColumn("DATAGRP")
                .Map(b => b._CreateDate).ToColumn("REC_DATE")
                .Map(b => b._ModifyDate).ToColumn("CHG_DATE")
                .Map(b => b._Creator).ToColumn("REC_USER")
                .Map(b => b._Modifier).ToColumn("CHG_USER")
                .Map(b => b._SequentialNumber).ToColumn("LFD")
                .Map(b => b._CustomFieldScale).ToColumn("FIELDSCALE")
                ;

        }

        /// <summary>
        /// Produces the base row mapper, which is the declarative counterpart of FullMap.
        /// </summary>
        public static IRowMapper<CompanyCustomDefinitionItem> GetFullMap()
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
        /// <seealso cref="CompanyCustomDefinitionItem"/> 
        public static void FullMap1(this CompanyCustomDefinitionItem entity, DataRow dataRow)
        {
            // Follows the same DataRow-to-reader delegation as FullMap, but routes to the extended
            // mapping.
            FullMap1(entity, new NullableDataRowReader(dataRow));
        }

        public static void FullMap1(this CompanyCustomDefinitionItem entity, INullableReader reader)
        {
            FullMap(entity, reader);
            // CreatorName and ModifierName are read after the base columns, so the row must carry
            // these two extra columns besides the base ones.
            entity._CreatorName = reader.GetNullableString("CreatorName");
            entity._ModifierName = reader.GetNullableString("ModifierName");
        }

        public static IRowMapper<CompanyCustomDefinitionItem> GetFullMap1()
        {
            // Adds the two name columns to the base context, so this mapper reads the same columns
            // as FullMap1.
            return GetMapContext()
                .Map(b => b._CreatorName).ToColumn("CreatorName")
                .Map(b => b._ModifierName).ToColumn("ModifierName")
                .Build();
        }
 

        #endregion MAPPING 1
    }
}

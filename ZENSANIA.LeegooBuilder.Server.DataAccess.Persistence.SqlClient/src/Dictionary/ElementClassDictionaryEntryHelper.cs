/*
 * Turns result rows into ElementClassDictionaryEntry objects in two ways: a row mapper built from
 * field-to-column bindings, and extension methods that copy columns into an existing entity from
 * an INullableReader or a DataRow. Both ways use the same eight base columns, and the variants
 * ending in 1 also read CreatorName and ModifierName. The DataRow overloads wrap the row in a
 * NullableDataRowReader and pass it to the reader overloads.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using System.Collections.Generic;
using System.Data.Common;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using System.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Dictionary
{
    public static class ElementClassDictionaryEntryHelper
    {
        public static IFieldMapBuilderContext<ElementClassDictionaryEntry> GetMapContext()
        {
            // These column names must stay in step with those read in FullMap(INullableReader), or
            // the mapper and the extension methods will fill entities differently.
            return FieldMapBuilder<ElementClassDictionaryEntry>.MapNoFields().Map(b => b._StammClassDictionaryID).ToColumn("STAMM_CLASSDICTIONARY_ID").Map(b => b._InternalClassificationID).ToColumn("STAMM_CLASSIFICATION_ID").Map(b => b._Language).ToColumn("SPRACHE").Map(b => b._Description).ToColumn("OBJTEXT").Map(b => b._CreateDate).ToColumn("REC_DATE").Map(b => b._ModifyDate).ToColumn("CHG_DATE").Map(b => b._Creator).ToColumn("REC_USER").Map(b => b._Modifier).ToColumn("CHG_USER");
        }

        public static Microsoft.Practices.EnterpriseLibrary.Data.IRowMapper<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.ElementClassDictionaryEntry> GetFullMap()
        {
            // Each call builds a new context and a new mapper.
            return GetMapContext().Build();
        }

        public static Microsoft.Practices.EnterpriseLibrary.Data.IRowMapper<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.ElementClassDictionaryEntry> GetFullMap1()
        {
            // Adds the two name columns to the base bindings, so a query used with this mapper
            // must also return CreatorName and ModifierName.
            return GetMapContext().Map(b => b._CreatorName).ToColumn("CreatorName").Map(b => b._ModifierName).ToColumn("ModifierName").Build();
        }

        public static void FullMap1(this ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.ElementClassDictionaryEntry entity, INullableReader reader)
        {
            // Fills the base columns first, then the two name columns.
            FullMap(entity, reader);
            entity._CreatorName = reader.GetNullableString("CreatorName");
            entity._ModifierName = reader.GetNullableString("ModifierName");
        }

        public static void FullMap1(this ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.ElementClassDictionaryEntry entity, global::System.Data.DataRow dataRow)
        {
            entity.FullMap1(new NullableDataRowReader(dataRow));
        }

        public static void FullMap(this ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.ElementClassDictionaryEntry entity, global::System.Data.DataRow dataRow)
        {
            entity.FullMap(new NullableDataRowReader(dataRow));
        }

        public static void FullMap(this ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.ElementClassDictionaryEntry entity, INullableReader reader)
        {
            // Only the dictionary ID is read with a non-nullable getter, while every other column
            // allows NULL.
            entity._StammClassDictionaryID = reader.GetGuid("STAMM_CLASSDICTIONARY_ID");
            entity._InternalClassificationID = reader.GetNullableGuid("STAMM_CLASSIFICATION_ID");
            entity._Language = reader.GetNullableString("SPRACHE");
            entity._Description = reader.GetNullableString("OBJTEXT");
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
            entity._Creator = reader.GetNullableGuid("REC_USER");
            entity._Modifier = reader.GetNullableGuid("CHG_USER");
        }

    }
}

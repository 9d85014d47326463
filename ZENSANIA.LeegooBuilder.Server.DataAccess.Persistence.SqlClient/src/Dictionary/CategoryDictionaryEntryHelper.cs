/*
 * Maps rows of the category dictionary table onto CategoryDictionaryEntry objects, following the
 * same pattern as the Excel-file helper. GetMapContext binds eight columns. GetFullMap builds them
 * as they stand, while GetFullMap1 also binds CreatorName and ModifierName. The FullMap and
 * FullMap1 extension methods do the same by hand from an INullableReader or a DataRow.
 * SqlCategoryDictionaryRepository picks GetFullMap1 when its query joins user names and GetFullMap
 * otherwise.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Collections.Generic;
using System.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Dictionary
{
    public static class CategoryDictionaryEntryHelper
    {
        public static IFieldMapBuilderContext<CategoryDictionaryEntry> GetMapContext()
        {
            // Starting from no fields means a property not listed below is never read from the
            // row.
            return FieldMapBuilder<CategoryDictionaryEntry>.MapNoFields()   //从类CategoryDictionaryEntry创建映射.
            //建立映射的字段列
            .Map(b => b._CategoryDictionaryID).ToColumn("STAMM_CATEGORIESDICTIONARY_ID")       //定义主键
            .Map(b => b._CategoryID).ToColumn("STAMM_CATEGORIES_ID")
            .Map(b => b._Language).ToColumn("SPRACHE")                                          //语言.
            .Map(b => b._Description).ToColumn("TEXT")      //说明.
            .Map(b => b._CreateDate).ToColumn("REC_DATE")      //创建.
            .Map(b => b._ModifyDate).ToColumn("CHG_DATE")      //变更.
            .Map(b => b._Creator).ToColumn("REC_USER")        //记录用户.
            .Map(b => b._Modifier).ToColumn("CHG_USER")        //变更用户.
            ;
        }
        public static IRowMapper<CategoryDictionaryEntry> GetFullMap()
        {
            return GetMapContext().Build();
        }
        public static IRowMapper<CategoryDictionaryEntry> GetFullMap1()
        {
            // Adds the two aliased name columns on top of the base bindings; the result set must
            // contain both columns, which the repository's control-field query supplies through
            // its joins.
            return GetMapContext().Map(b => b._CreatorName).ToColumn("CreatorName")
                  .Map(b => b._ModifierName).ToColumn("ModifierName")
                  .Build();
        }
        public static void FullMap1(this CategoryDictionaryEntry entity, INullableReader reader)
        {
            // Base fields are filled first, then the two name fields, mirroring what GetFullMap1
            // binds.
            entity.FullMap(reader);
            entity._CreatorName = reader.GetNullableString("CreatorName");
            entity._ModifierName = reader.GetNullableString("ModifierName");
        }

        /// <summary>
        /// Retrive row into dataRow.
        /// </summary>
        /// <param name="entity">CategoryDictionaryEntry object.</param>
        /// <param name="dataRow">dataRow receives the resulting row.</param>
        public static void FullMap1(this CategoryDictionaryEntry entity, DataRow dataRow)
        {
            // The DataRow is wrapped so the nullable getters work on an in-memory row, then the
            // reader overload does the work.
            entity.FullMap1(new NullableDataRowReader(dataRow));
        }

        /// <summary>
        /// Retrive row into dataRow.
        /// </summary>
        /// <param name="entity">CategoryDictionaryEntry object.</param>
        /// <param name="dataRow">dataRow receives the resulting row.</param>
        public static void FullMap(this CategoryDictionaryEntry entity, DataRow dataRow)
        {
            entity.FullMap(new NullableDataRowReader(dataRow));
        }

        public static void FullMap(this CategoryDictionaryEntry entity, INullableReader reader)
        {
            // The key column is read with GetGuid while all other columns use nullable getters, so
            // only the key is treated as always present.
            entity._CategoryDictionaryID = reader.GetGuid("STAMM_CATEGORIESDICTIONARY_ID");
            entity._CategoryID = reader.GetNullableGuid("STAMM_CATEGORIES_ID");
            entity._Language = reader.GetNullableString("SPRACHE");
            entity._Description = reader.GetNullableString("TEXT");
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
            entity._Creator = reader.GetNullableGuid("REC_USER");
            entity._Modifier = reader.GetNullableGuid("CHG_USER");
        }
    }
}

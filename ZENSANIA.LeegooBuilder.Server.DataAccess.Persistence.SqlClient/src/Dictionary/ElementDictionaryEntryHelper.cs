/*
 * Element dictionary result rows become ElementDictionaryEntry objects along two routes that must
 * stay in step: a row mapper built from a column-to-field map, and extension methods that assign
 * the same fields by hand. GetMapContext holds the base map of eight columns; GetFullMap builds it
 * unchanged and GetFullMap1 appends the two user-name columns before building. The DataRow
 * overloads wrap the row in NullableDataRowReader and forward to the INullableReader overloads,
 * where the column reads actually happen. Each "1" variant differs from its plain form only by the
 * CreatorName and ModifierName columns.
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
    /// <summary>
    /// Maps element dictionary rows onto ElementDictionaryEntry through a built row mapper or by
    /// filling an existing entity from a reader or DataRow.
    /// </summary>
    public static class ElementDictionaryEntryHelper
    {
        /// <summary>
        /// Both GetFullMap and GetFullMap1 call this anew, which lets the second append its two
        /// columns to the same base list before building.
        /// </summary>
        public static IFieldMapBuilderContext<ElementDictionaryEntry> GetMapContext()
        {
            // STAMM_BASE_ID feeds _InternalElementID; keep these pairs in step with FullMap below.
            return FieldMapBuilder<ElementDictionaryEntry>.MapNoFields().Map(b => b._StammDictionaryID).ToColumn("STAMM_DICTIONARY_ID").Map(b => b._InternalElementID).ToColumn("STAMM_BASE_ID").Map(b => b._Language).ToColumn("SPRACHE").Map(b => b._Description).ToColumn("OBJTEXT").Map(b => b._CreateDate).ToColumn("REC_DATE").Map(b => b._ModifyDate).ToColumn("CHG_DATE").Map(b => b._Creator).ToColumn("REC_USER").Map(b => b._Modifier).ToColumn("CHG_USER");
        }

        /// <summary>
        /// For queries that return only the eight base columns; a new mapper is built on each call,
        /// with nothing cached here.
        /// </summary>
        public static Microsoft.Practices.EnterpriseLibrary.Data.IRowMapper<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.ElementDictionaryEntry> GetFullMap()
        {
            return GetMapContext().Build();
        }

        public static Microsoft.Practices.EnterpriseLibrary.Data.IRowMapper<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.ElementDictionaryEntry> GetFullMap1()
        {
            // Only for queries that also select the CreatorName and ModifierName columns.
            return GetMapContext().Map(b => b._CreatorName).ToColumn("CreatorName").Map(b => b._ModifierName).ToColumn("ModifierName").Build();
        }

        public static void FullMap1(this ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.ElementDictionaryEntry entity, INullableReader reader)
        {
            // Reuses the base mapping, so any column added to FullMap is also picked up here.
            FullMap(entity, reader);
            // Both names are read with the nullable getter, so a row with no creator or modifier
            // name does not stop the mapping of the base fields already set.
            entity._CreatorName = reader.GetNullableString("CreatorName");
            entity._ModifierName = reader.GetNullableString("ModifierName");
        }

        /// <summary>
        /// Wrapping the row lets DataRow sources share the reader-based code instead of a second
        /// copy of the column list.
        /// </summary>
        public static void FullMap1(this ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.ElementDictionaryEntry entity, global::System.Data.DataRow dataRow)
        {
            entity.FullMap1(new NullableDataRowReader(dataRow));
        }

        /// <summary>
        /// Fills the entity passed in and returns nothing; the caller keeps ownership of both
        /// entity and row.
        /// </summary>
        public static void FullMap(this ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.ElementDictionaryEntry entity, global::System.Data.DataRow dataRow)
        {
            entity.FullMap(new NullableDataRowReader(dataRow));
        }

        /// <summary>
        /// All eight base fields are assigned on every call, so whatever the entity held before is
        /// replaced.
        /// </summary>
        public static void FullMap(this ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.ElementDictionaryEntry entity, INullableReader reader)
        {
            // Read as a non-nullable Guid; all other columns allow null.
            entity._StammDictionaryID = reader.GetGuid("STAMM_DICTIONARY_ID");
            entity._InternalElementID = reader.GetNullableGuid("STAMM_BASE_ID");
            entity._Language = reader.GetNullableString("SPRACHE");
            entity._Description = reader.GetNullableString("OBJTEXT");
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
            entity._Creator = reader.GetNullableGuid("REC_USER");
            entity._Modifier = reader.GetNullableGuid("CHG_USER");
        }

    }
}

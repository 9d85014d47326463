/*
 * GuidefsDictionaryEntry objects are filled from result rows by two routes whose column lists must
 * agree: a row mapper built from the field map in GetMapContext, and FullMap extension methods
 * that assign each field by name. GetFullMap builds the base map as is, while GetFullMap1 extends
 * the same context with CreatorName and ModifierName first. Each DataRow overload wraps its row in
 * NullableDataRowReader and defers to the matching INullableReader overload, so only those two
 * overloads read columns. FullMap1 runs FullMap before adding the names, which keeps the base and
 * extended paths from drifting apart.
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
    /// Maps configurator screen definition dictionary rows onto GuidefsDictionaryEntry through a
    /// built row mapper or by filling an existing entity.
    /// </summary>
    public static class GuidefsDictionaryEntryHelper
    {
        /// <summary>
        /// Eight column-to-field pairs; the builder chain starts from MapNoFields, so only columns
        /// named here are mapped.
        /// </summary>
        public static IFieldMapBuilderContext<GuidefsDictionaryEntry> GetMapContext()
        {
            // FO_GUIDEFS_ID is the owning screen definition; the column list must match the one in
            // FullMap.
            return FieldMapBuilder<GuidefsDictionaryEntry>.MapNoFields().Map(b => b._ConfiguratorGUIDefinitionDictionaryID).ToColumn("FO_GUIDEFSDICTIONARY_ID").Map(b => b._ConfiguratorGUIDefinitionID).ToColumn("FO_GUIDEFS_ID").Map(b => b._Language).ToColumn("SPRACHE").Map(b => b._Description).ToColumn("OBJTEXT").Map(b => b._CreateDate).ToColumn("REC_DATE").Map(b => b._ModifyDate).ToColumn("CHG_DATE").Map(b => b._Creator).ToColumn("REC_USER").Map(b => b._Modifier).ToColumn("CHG_USER");
        }

        /// <summary>
        /// Use this when the query selects the base columns only, with no joined user names.
        /// </summary>
        public static Microsoft.Practices.EnterpriseLibrary.Data.IRowMapper<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.GuidefsDictionaryEntry> GetFullMap()
        {
            return GetMapContext().Build();
        }

        /// <summary>
        /// Builds from a fresh GetMapContext call, then appends two pairs, giving ten mapped
        /// columns in total.
        /// </summary>
        public static Microsoft.Practices.EnterpriseLibrary.Data.IRowMapper<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.GuidefsDictionaryEntry> GetFullMap1()
        {
            // Expects the result set to carry CreatorName and ModifierName in addition to the base
            // columns.
            return GetMapContext().Map(b => b._CreatorName).ToColumn("CreatorName").Map(b => b._ModifierName).ToColumn("ModifierName").Build();
        }

        public static void FullMap1(this ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.GuidefsDictionaryEntry entity, INullableReader reader)
        {
            // Base fields first, then the user display names.
            FullMap(entity, reader);
            // These two are read as nullable strings, in the same way as the text columns of the
            // base mapping.
            entity._CreatorName = reader.GetNullableString("CreatorName");
            entity._ModifierName = reader.GetNullableString("ModifierName");
        }

        /// <summary>
        /// Converts the DataRow so the extended mapping runs through the same reader overload as
        /// live reader results.
        /// </summary>
        public static void FullMap1(this ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.GuidefsDictionaryEntry entity, global::System.Data.DataRow dataRow)
        {
            entity.FullMap1(new NullableDataRowReader(dataRow));
        }

        public static void FullMap(this ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.GuidefsDictionaryEntry entity, global::System.Data.DataRow dataRow)
        {
            // Forwards to the reader overload below; the row is only read, and the entity is
            // changed in place.
            entity.FullMap(new NullableDataRowReader(dataRow));
        }

        /// <summary>
        /// Every base field is overwritten on each call, so reusing one entity for several rows
        /// keeps only the last row's values.
        /// </summary>
        public static void FullMap(this ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.GuidefsDictionaryEntry entity, INullableReader reader)
        {
            // Read as a non-nullable Guid; every other column is read as nullable.
            entity._ConfiguratorGUIDefinitionDictionaryID = reader.GetGuid("FO_GUIDEFSDICTIONARY_ID");
            // FO_GUIDEFS_ID is the column read into _ConfiguratorGUIDefinitionID.
            entity._ConfiguratorGUIDefinitionID = reader.GetNullableGuid("FO_GUIDEFS_ID");
            entity._Language = reader.GetNullableString("SPRACHE");
            entity._Description = reader.GetNullableString("OBJTEXT");
            // REC_DATE and REC_USER fill the create fields, CHG_DATE and CHG_USER the modify
            // fields, matching the pairs in GetMapContext.
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
            entity._Creator = reader.GetNullableGuid("REC_USER");
            entity._Modifier = reader.GetNullableGuid("CHG_USER");
        }

    }
}

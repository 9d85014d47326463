/*
 * Maps rows from the localisation tables onto header and entry objects, in a custom and a standard
 * variant that differ only in their ID column names and, for entries, in a tooltip column that
 * only the custom variant maps. Each helper offers two parallel routes: field-map builders that
 * yield an IRowMapper, and FullMap methods that copy column values through an INullableReader. The
 * "1" variants of both routes add the CreatorName and ModifierName columns on top of the base
 * columns, so they suit only queries that return those two extra columns. The header helpers also
 * load a header's child entries through a repository, keyed by the header ID.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Linq.Expressions;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System
{
    /// <summary>
    /// Helpers for custom localisation headers, whose key is read from SYS_CUSTOMLOCALISATIONKP_ID
    /// rather than the SYS_LOCALISATIONKP_ID used by the standard header helper.
    /// </summary>
    public static class LanguageCustomTableHeaderItemHelper
    {
        /// <summary>
        /// Fetches the custom entries that belong to this header and replaces whatever list the
        /// header held before. The lookup uses LocalisationHeaderID, so the header must already
        /// carry its ID, for example after FullMap, or the query runs with an unset key.
        /// </summary>
        public static void LoadLanguageCustomTableEntries(this LanguageCustomTableHeaderItem headerItem, ICoreStartupInfo coreStartupInfo)
        {            
            headerItem.LanguageCustomTableEntries = DataRepository.Repository<ILanguageCustomTableEntriesRepository>(coreStartupInfo).GetByHeaderID(headerItem.LocalisationHeaderID);
        }
        /// <summary>
        /// Starts a fresh chain with no fields mapped and links each backing field to its column;
        /// the result stays open so GetFullMap1 can append more columns before building.
        /// </summary>
        public static IFieldMapBuilderContext<LanguageCustomTableHeaderItem> GetMapContext()
        {
            return FieldMapBuilder<LanguageCustomTableHeaderItem>.MapNoFields()
               .Map(b => b._LocalisationHeaderID).ToColumn("SYS_CUSTOMLOCALISATIONKP_ID")
               .Map(b => b._Description).ToColumn("TERM_ID")
               .Map(b => b._ObjectType).ToColumn("OBJ_TYP")
               .Map(b => b._Property).ToColumn("PROPERTY")
               .Map(b => b._DoNotTranslate).ToColumn("TRANSLATE_NOT")
               .Map(b => b._CreateDate).ToColumn("REC_DATE")
               .Map(b => b._ModifyDate).ToColumn("CHG_DATE")
               .Map(b => b._Creator).ToColumn("REC_USER")
               .Map(b => b._Modifier).ToColumn("CHG_USER")
               .Map(b => b._FunctionNumber).ToColumn("FUNCTION_NO");
        }
        /// <summary>
        /// Base row mapper for queries that return only the table's own columns.
        /// </summary>
        public static IRowMapper<LanguageCustomTableHeaderItem> GetFullMap()
        {
            return GetMapContext().Build();
        }

        /// <summary>
        /// Calls GetMapContext again and adds the two name columns before building, so the plain
        /// GetFullMap mapper still maps only the base columns.
        /// </summary>
        public static IRowMapper<LanguageCustomTableHeaderItem> GetFullMap1()
        {
            return GetMapContext()
                .Map(b => b._CreatorName).ToColumn("CreatorName")
                .Map(b => b._ModifierName).ToColumn("ModifierName")
                .Build();
        }

        /// <summary>
        /// Fills the base fields first and then the two name columns, matching the column set of
        /// GetFullMap1 for callers that read rows by hand.
        /// </summary>
        public static void FullMap1(this LanguageCustomTableHeaderItem entity, INullableReader reader)
        {
            FullMap(entity, reader);

            entity._CreatorName = reader.GetNullableString("CreatorName");
            entity._ModifierName = reader.GetNullableString("ModifierName");
        }

        /// <summary>
        /// Wraps the DataRow so DataRow callers go through the same reader-based mapping as other
        /// readers.
        /// </summary>
        public static void FullMap1(this LanguageCustomTableHeaderItem entity, DataRow dataRow)
        {
            FullMap1(entity, new NullableDataRowReader(dataRow));
        }

        /// <summary>
        /// DataRow entry point for the base mapping, delegating to the reader overload below.
        /// </summary>
        public static void FullMap(this LanguageCustomTableHeaderItem entity, DataRow dataRow)
        {
            FullMap(entity, new NullableDataRowReader(dataRow));
        }

        /// <summary>
        /// Must stay in step with GetMapContext: any column added there has to be added here too,
        /// or the builder route and the reader route fill different fields.
        /// </summary>
        public static void FullMap(this LanguageCustomTableHeaderItem entity, INullableReader reader)
        {
            // The key is read with the non-nullable GetGuid, unlike every other column here, so
            // this method relies on rows whose key column is set.
            entity._LocalisationHeaderID = reader.GetGuid("SYS_CUSTOMLOCALISATIONKP_ID");
            entity._Description = reader.GetNullableString("TERM_ID");
            entity._ObjectType = reader.GetNullableString("OBJ_TYP");
            entity._Property = reader.GetNullableString("PROPERTY");
            // TRANSLATE_NOT is read as a nullable int rather than a bool, so callers test its
            // value themselves.
            entity._DoNotTranslate = reader.GetNullableInt32("TRANSLATE_NOT");
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
            // Creator and modifier hold user GUIDs; the readable names come only from the "1"
            // variants.
            entity._Creator = reader.GetNullableGuid("REC_USER");
            entity._Modifier = reader.GetNullableGuid("CHG_USER");
            entity._FunctionNumber = reader.GetNullableInt32("FUNCTION_NO");
        }
    }

    /// <summary>
    /// Helpers for custom localisation entries; each entry points at its custom header through
    /// SYS_CUSTOMLOCALISATIONKP_ID.
    /// </summary>
    public static class LanguageCustomTableEntryHelper
    {
        /// <summary>
        /// Unlike the standard entry mapping, this one also maps TOOLTIP.
        /// </summary>
        public static IFieldMapBuilderContext<LanguageCustomTableEntry> GetMapContext()
        {
            return FieldMapBuilder<LanguageCustomTableEntry>.MapNoFields()
               .Map(b => b._LocalisationID).ToColumn("SYS_CUSTOMLOCALISATION_ID")
               .Map(b => b._LocalisationHeaderID).ToColumn("SYS_CUSTOMLOCALISATIONKP_ID")
               .Map(b => b._Language).ToColumn("SPRACHE")
               .Map(b => b._Term).ToColumn("TERM")
               .Map(b => b._CreateDate).ToColumn("REC_DATE")
               .Map(b => b._ModifyDate).ToColumn("CHG_DATE")
               .Map(b => b._Creator).ToColumn("REC_USER")
               .Map(b => b._Modifier).ToColumn("CHG_USER")
               .Map(b => b._Status).ToColumn("STATUS")
               .Map(b => b._Tooltip).ToColumn("TOOLTIP");
        }
        public static IRowMapper<LanguageCustomTableEntry> GetFullMap()
        {
            return GetMapContext().Build();
        }

        /// <summary>
        /// Extends the base context with the two name columns, which must appear in the query's
        /// result.
        /// </summary>
        public static IRowMapper<LanguageCustomTableEntry> GetFullMap1()
        {
            return GetMapContext()
                .Map(b => b._CreatorName).ToColumn("CreatorName")
                .Map(b => b._ModifierName).ToColumn("ModifierName")
                .Build();
        }

        /// <summary>
        /// Runs the base mapping first; the name columns are extra fields, so no base value is
        /// overwritten.
        /// </summary>
        public static void FullMap1(this LanguageCustomTableEntry entity, INullableReader reader)
        {
            FullMap(entity, reader);

            entity._CreatorName = reader.GetNullableString("CreatorName");
            entity._ModifierName = reader.GetNullableString("ModifierName");
        }

        public static void FullMap1(this LanguageCustomTableEntry entity, DataRow dataRow)
        {
            FullMap1(entity, new NullableDataRowReader(dataRow));
        }

        public static void FullMap(this LanguageCustomTableEntry entity, DataRow dataRow)
        {
            FullMap(entity, new NullableDataRowReader(dataRow));
        }

        /// <summary>
        /// Both IDs use the non-nullable GetGuid; a row lacking either cannot be mapped into an
        /// entry.
        /// </summary>
        public static void FullMap(this LanguageCustomTableEntry entity, INullableReader reader)
        {
            entity._LocalisationID = reader.GetGuid("SYS_CUSTOMLOCALISATION_ID");
            // This value is the same ID that LoadLanguageCustomTableEntries passes to
            // GetByHeaderID.
            entity._LocalisationHeaderID = reader.GetGuid("SYS_CUSTOMLOCALISATIONKP_ID");
            entity._Language = reader.GetNullableString("SPRACHE");
            entity._Term = reader.GetNullableString("TERM");
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
            entity._Creator = reader.GetNullableGuid("REC_USER");
            entity._Modifier = reader.GetNullableGuid("CHG_USER");
            entity._Status = reader.GetNullableInt32("STATUS");
            // TOOLTIP is read only for custom entries; the standard entry helper has no such
            // field.
            entity._Tooltip = reader.GetNullableString("TOOLTIP");
        }
    }

    /// <summary>
    /// Helpers for standard localisation headers, mirroring the custom header helper but keyed on
    /// SYS_LOCALISATIONKP_ID.
    /// </summary>
    public static class LanguageTableHeaderItemHelper
    {
        /// <summary>
        /// Loads the standard entries for this header through ILanguageTableEntriesRepository,
        /// replacing any list already assigned; LocalisationHeaderID has to be populated first.
        /// </summary>
        public static void LoadLanguageTableEntries(this LanguageTableHeaderItem headerItem, ICoreStartupInfo coreStartupInfo)
        {
            headerItem.LanguageTableEntries = DataRepository
                .Repository<ILanguageTableEntriesRepository>(coreStartupInfo)
                .GetByHeaderID(headerItem.LocalisationHeaderID);
        }
        /// <summary>
        /// Same column layout as the custom header except for the key column name.
        /// </summary>
        public static IFieldMapBuilderContext<LanguageTableHeaderItem> GetMapContext()
        {
            return FieldMapBuilder<LanguageTableHeaderItem>.MapNoFields()
               .Map(b => b._LocalisationHeaderID).ToColumn("SYS_LOCALISATIONKP_ID")
               .Map(b => b._Description).ToColumn("TERM_ID")
               .Map(b => b._ObjectType).ToColumn("OBJ_TYP")
               .Map(b => b._Property).ToColumn("PROPERTY")
               .Map(b => b._DoNotTranslate).ToColumn("TRANSLATE_NOT")
               .Map(b => b._CreateDate).ToColumn("REC_DATE")
               .Map(b => b._ModifyDate).ToColumn("CHG_DATE")
               .Map(b => b._Creator).ToColumn("REC_USER")
               .Map(b => b._Modifier).ToColumn("CHG_USER")
               .Map(b => b._FunctionNumber).ToColumn("FUNCTION_NO");
        }
        public static IRowMapper<LanguageTableHeaderItem> GetFullMap()
        {
            return GetMapContext().Build();
        }

        /// <summary>
        /// Adds CreatorName and ModifierName to a newly built base context before building.
        /// </summary>
        public static IRowMapper<LanguageTableHeaderItem> GetFullMap1()
        {
            return GetMapContext()
                .Map(b => b._CreatorName).ToColumn("CreatorName")
                .Map(b => b._ModifierName).ToColumn("ModifierName")
                .Build();
        }

        /// <summary>
        /// Base fields first, then the two name columns that GetFullMap1 also maps.
        /// </summary>
        public static void FullMap1(this LanguageTableHeaderItem entity, INullableReader reader)
        {
            FullMap(entity, reader);

            entity._CreatorName = reader.GetNullableString("CreatorName");
            entity._ModifierName = reader.GetNullableString("ModifierName");
        }

        /// <summary>
        /// Adapts a DataRow to the reader interface for the extended mapping.
        /// </summary>
        public static void FullMap1(this LanguageTableHeaderItem entity, DataRow dataRow)
        {
            FullMap1(entity, new NullableDataRowReader(dataRow));
        }

        public static void FullMap(this LanguageTableHeaderItem entity, DataRow dataRow)
        {
            FullMap(entity, new NullableDataRowReader(dataRow));
        }

        /// <summary>
        /// Keep in step with GetMapContext above; the column list here is repeated by hand.
        /// </summary>
        public static void FullMap(this LanguageTableHeaderItem entity, INullableReader reader)
        {
            // Non-nullable read for the key, nullable reads for every other column.
            entity._LocalisationHeaderID = reader.GetGuid("SYS_LOCALISATIONKP_ID");
            entity._Description = reader.GetNullableString("TERM_ID");
            entity._ObjectType = reader.GetNullableString("OBJ_TYP");
            entity._Property = reader.GetNullableString("PROPERTY");
            entity._DoNotTranslate = reader.GetNullableInt32("TRANSLATE_NOT");
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
            entity._Creator = reader.GetNullableGuid("REC_USER");
            entity._Modifier = reader.GetNullableGuid("CHG_USER");
            entity._FunctionNumber = reader.GetNullableInt32("FUNCTION_NO");
        }
    }

    /// <summary>
    /// Helpers for standard localisation entries, linked to their header through
    /// SYS_LOCALISATIONKP_ID.
    /// </summary>
    public static class LanguageTableEntryHelper
    {
        /// <summary>
        /// Nine base columns: the custom entry mapping's columns minus TOOLTIP.
        /// </summary>
        public static IFieldMapBuilderContext<LanguageTableEntry> GetMapContext()
        {
            return FieldMapBuilder<LanguageTableEntry>.MapNoFields()
               .Map(b => b._LocalisationID).ToColumn("SYS_LOCALISATION_ID")
               .Map(b => b._LocalisationHeaderID).ToColumn("SYS_LOCALISATIONKP_ID")
               .Map(b => b._Language).ToColumn("SPRACHE")
               .Map(b => b._Term).ToColumn("TERM")
               .Map(b => b._CreateDate).ToColumn("REC_DATE")
               .Map(b => b._ModifyDate).ToColumn("CHG_DATE")
               .Map(b => b._Creator).ToColumn("REC_USER")
               .Map(b => b._Modifier).ToColumn("CHG_USER")
               .Map(b => b._Status).ToColumn("STATUS");
        }
        public static IRowMapper<LanguageTableEntry> GetFullMap()
        {
            return GetMapContext().Build();
        }

        /// <summary>
        /// Extended mapper for queries that also return CreatorName and ModifierName.
        /// </summary>
        public static IRowMapper<LanguageTableEntry> GetFullMap1()
        {
            return GetMapContext()
                .Map(b => b._CreatorName).ToColumn("CreatorName")
                .Map(b => b._ModifierName).ToColumn("ModifierName")
                .Build();
        }

        /// <summary>
        /// Base mapping followed by the two name columns.
        /// </summary>
        public static void FullMap1(this LanguageTableEntry entity, INullableReader reader)
        {
            FullMap(entity, reader);

            entity._CreatorName = reader.GetNullableString("CreatorName");
            entity._ModifierName = reader.GetNullableString("ModifierName");
        }

        public static void FullMap1(this LanguageTableEntry entity, DataRow dataRow)
        {
            FullMap1(entity, new NullableDataRowReader(dataRow));
        }

        /// <summary>
        /// DataRow entry point for the base mapping.
        /// </summary>
        public static void FullMap(this LanguageTableEntry entity, DataRow dataRow)
        {
            FullMap(entity, new NullableDataRowReader(dataRow));
        }

        /// <summary>
        /// Reader-based twin of GetMapContext; a column added to one must be added to the other.
        /// </summary>
        public static void FullMap(this LanguageTableEntry entity, INullableReader reader)
        {
            entity._LocalisationID = reader.GetGuid("SYS_LOCALISATION_ID");
            // Header link used by LoadLanguageTableEntries when it looks entries up by header ID.
            entity._LocalisationHeaderID = reader.GetGuid("SYS_LOCALISATIONKP_ID");
            entity._Language = reader.GetNullableString("SPRACHE");
            entity._Term = reader.GetNullableString("TERM");
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
            entity._Creator = reader.GetNullableGuid("REC_USER");
            entity._Modifier = reader.GetNullableGuid("CHG_USER");
            // STATUS is kept as a nullable int, so a row without a status leaves the field empty
            // instead of zero.
            entity._Status = reader.GetNullableInt32("STATUS");
        }
    }
}

/*
 * Turns database rows into Project objects in two ways: by building an IRowMapper from a
 * field-to-column map, or by reading each column straight from an INullableReader or DataRow. Both
 * paths use the same column names. Both then replace the raw FILEDATA value with whatever
 * CoreCompressionUtils.GetFileData returns for the project, so a column added to one path should
 * also be added to the other. The variants ending in 1 also read CreatorName and ModifierName, so
 * the query behind them must return those two columns.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Projects
{
    public static class ProjectHelper
    {
        public static IFieldMapBuilderContext<Project> GetMapContext()
        {
            // MapNoFields starts from an empty map, so only the fields listed here are filled;
            // each Map/ToColumn pair binds one private field to one result column.
            var result = FieldMapBuilder<Project>.MapNoFields()
                    .Map(b => b._InternalProjectID).ToColumn("KONFIG_PROJEKT_ID")
                    .Map(b => b._LFDNR).ToColumn("LFDNR")
                    .Map(b => b._ProjectID).ToColumn("PRJNUM")
                    .Map(b => b._Description).ToColumn("PRJBEZ")
                    .Map(b => b._ProjectDate).ToColumn("PRJDAT")
                    .Map(b => b._BusinessField).ToColumn("BUSIFIELD")
                    .Map(b => b._ParentID).ToColumn("PAREN")
                    .Map(b => b._ProjectType).ToColumn("PRJTYP")
                    .Map(b => b._Note).ToColumn("NOTIZ")
                    .Map(b => b._ProjectCode).ToColumn("PRJCODE")
                    .Map(b => b._Company2ID).ToColumn("STAMM_FIRMA_ID2")
                    .Map(b => b._Company1ID).ToColumn("STAMM_FIRMA_ID1")
                    .Map(b => b._OwnerID).ToColumn("SYS_BENUTZER_ID")
                    .Map(b => b._InstallationCountry).ToColumn("INSTALLCTRY")
                    .Map(b => b._IsInvalide).ToColumn("INVALIDE")
                    .Map(b => b._IsCustomerDefault).ToColumn("CUSTOMERDEFAULT")
                    .Map(b => b._Description2).ToColumn("PRJBEZ_U")
                    .Map(b => b._CreateDate).ToColumn("REC_DATE")
                    .Map(b => b._ModifyDate).ToColumn("CHG_DATE")
                    .Map(b => b._Creator).ToColumn("REC_USER")
                    .Map(b => b._Modifier).ToColumn("CHG_USER")
                    .Map(b => b._SFPhase).ToColumn("SFPHASE")
                    .Map(b => b._SFNoProposal).ToColumn("SFNOPROPOSAL")
                    .Map(b => b._SFNoReport).ToColumn("SFNOREPORT")
                    .Map(b => b._SFPriority).ToColumn("SFPRIORITY")
                    .Map(b => b._SFProjectExit).ToColumn("SFPROJECTEXIT")
                    .Map(b => b._SFProjectWon).ToColumn("SFPROJECTWON")
                    .Map(b => b._FileData).ToColumn("FILEDATA")
                    .Map(b => b._Compressed).ToColumn("COMPRESSED")
                    .Map(b => b._ExternalId).ToColumn("EXTERNALID")
					;

            // The hook runs after every mapping is in place, so it can replace the FILEDATA
            // mapping set just above.
            AfterGetMapContext(result);

            return result;
        }

        private static void AfterGetMapContext(IFieldMapBuilderContext<Project> mapContext)
        {
            // Removes the plain column mapping of _FileData before the next line maps it again
            // through a function, so the field ends up with a single mapping that goes through
            // GetFileData.
            mapContext.DoNotMap(b => b._FileData);
            mapContext.Map(b => b._FileData).WithFunc(CoreCompressionUtils.GetFileData);
        }


        /// <summary>
        /// A new context is built on every call, so each returned mapper is separate and the shared
        /// helpers keep no state between calls.
        /// </summary>
        public static IRowMapper<Project> GetFullMap()
        {
            var context = GetMapContext();
            return context.Build();
        }

        /// <summary>
        /// Starts from the same base map, then adds the two name columns; rows passed to this
        /// mapper must contain CreatorName and ModifierName.
        /// </summary>
        public static IRowMapper<Project> GetFullMap1()
        {
            var context = GetMapContext();
            // Add Special Fields
            context.Map(b => b._CreatorName).ToColumn("CreatorName");
            context.Map(b => b._ModifierName).ToColumn("ModifierName");
            return context.Build();
        }
        /// <summary>
        /// Fills every base field first, including the FILEDATA step, and only then sets the two
        /// name fields.
        /// </summary>
        public static void FullMap1(this Project entity, INullableReader reader)
        {
            FullMap(entity, reader);
            // Map Special Fields
            entity._CreatorName = reader.GetNullableString("CreatorName");
            entity._ModifierName = reader.GetNullableString("ModifierName");
        }

        /// <summary>
        /// Wraps the row in NullableDataRowReader so DataRow input goes through the same
        /// reader-based code as other sources.
        /// </summary>
        public static void FullMap1(this Project entity, DataRow dataRow)
        {
            FullMap1(entity, new NullableDataRowReader(dataRow));
        }

        /// <summary>
        /// Same wrapping as FullMap1 above, without the two name columns.
        /// </summary>
        public static void FullMap(this Project entity, DataRow dataRow)
        {
            FullMap(entity, new NullableDataRowReader(dataRow));
        }

        public static void FullMap(this Project entity, INullableReader reader)
        {
            // Uses GetGuid rather than GetNullableGuid, so KONFIG_PROJEKT_ID is the one column
            // this method expects to be non-null; no null check is made for it here.
            entity._InternalProjectID = reader.GetGuid("KONFIG_PROJEKT_ID");
            entity._LFDNR = reader.GetNullableString("LFDNR");
            entity._ProjectID = reader.GetNullableString("PRJNUM");
            entity._Description = reader.GetNullableString("PRJBEZ");
            entity._ProjectDate = reader.GetNullableDateTime("PRJDAT");
            entity._BusinessField = reader.GetNullableInt32("BUSIFIELD");
            entity._ParentID = reader.GetNullableGuid("PAREN");
            entity._ProjectType = reader.GetNullableInt32("PRJTYP");
            entity._Note = reader.GetNullableString("NOTIZ");
            entity._ProjectCode = reader.GetNullableString("PRJCODE");
            entity._Company2ID = reader.GetNullableGuid("STAMM_FIRMA_ID2");
            entity._Company1ID = reader.GetNullableGuid("STAMM_FIRMA_ID1");
            entity._OwnerID = reader.GetNullableGuid("SYS_BENUTZER_ID");
            entity._InstallationCountry = reader.GetNullableInt32("INSTALLCTRY");
            entity._IsInvalide = reader.GetNullableInt32("INVALIDE");
            entity._IsCustomerDefault = reader.GetNullableInt32("CUSTOMERDEFAULT");
            entity._Description2 = reader.GetNullableString("PRJBEZ_U");
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
            entity._Creator = reader.GetNullableGuid("REC_USER");
            entity._Modifier = reader.GetNullableGuid("CHG_USER");
            entity._SFPhase = reader.GetNullableInt32("SFPHASE");
            entity._SFNoProposal = reader.GetNullableInt32("SFNOPROPOSAL");
            entity._SFNoReport = reader.GetNullableInt32("SFNOREPORT");
            entity._SFPriority = reader.GetNullableInt32("SFPRIORITY");
            entity._SFProjectExit = reader.GetNullableInt32("SFPROJECTEXIT");
            entity._SFProjectWon = reader.GetNullableInt32("SFPROJECTWON");
            // Holds the raw FILEDATA bytes, or null when the column is DBNull; AfterFullMap
            // replaces this value once every field is set.
            entity._FileData = (reader.IsDBNull("FILEDATA") ? null : (byte[])reader.GetValue("FILEDATA")); 
            entity._Compressed = reader.GetNullableInt32("COMPRESSED");
            entity._ExternalId = reader.GetNullableString("EXTERNALID");
            // Called last so that GetFileData receives a fully populated entity, _Compressed
            // included, rather than a partly mapped one.
            AfterFullMap(entity, reader);
        }

        private static void AfterFullMap(Project entity, INullableReader reader)
        {
            // Overwrites the raw bytes with the result GetFileData computes from the whole entity,
            // matching the function mapping used in AfterGetMapContext.
            entity._FileData = CoreCompressionUtils.GetFileData(entity);
        }
    }
}

/*
 * Maps database rows to FavoriteProposal entities in two parallel ways: a row mapper built from an
 * explicit column-to-field map, and extension methods that fill an existing entity from an
 * INullableReader or a DataRow. GetMapContext declares the base columns, GetFullMap builds them,
 * and GetFullMap1 adds CreatorName and ModifierName on top. FullMap reads the same columns by
 * hand, and FullMap1 runs it before reading the two name columns, so a column change must be made
 * in both paths.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Proposals
{
    public static class FavoriteProposalHelper
    {
        public static IFieldMapBuilderContext<FavoriteProposal> GetMapContext()
        {
            var mapper = FieldMapBuilder<FavoriteProposal>
                // No Default mappings
                .MapNoFields()
                .Map(b => b._ProposalFavoriteID).ToColumn("KONFIG_FAVORITEBELEG_ID")
                .Map(b => b._UserID).ToColumn("SYS_BENUTZER_ID")
                .Map(b => b._InternalProposalID).ToColumn("KONFIG_BELEG_ID")
                .Map(b => b._CreateDate).ToColumn("REC_DATE")
                .Map(b => b._ModifyDate).ToColumn("CHG_DATE")
                .Map(b => b._Creator).ToColumn("REC_USER")
                .Map(b => b._Modifier).ToColumn("CHG_USER")
                ;
            return mapper;
        }
        public static IRowMapper<FavoriteProposal> GetFullMap()
        {
            return GetMapContext().Build();
        }
        /// <summary>
        /// Starts from a fresh base context from GetMapContext and adds the two name columns, so
        /// rows given to this mapper must carry CreatorName and ModifierName as well as every base
        /// column.
        /// </summary>
        public static IRowMapper<FavoriteProposal> GetFullMap1()
        {
            var mapper = GetMapContext()
                .Map(b => b._CreatorName).ToColumn("CreatorName")
                .Map(b=>b._ModifierName).ToColumn("ModifierName")
                ;
            return mapper.Build();
        }
		
		public static void FullMap1(this FavoriteProposal entity, INullableReader reader)
        {
            entity.FullMap(reader);
            entity._CreatorName = reader.GetNullableString("CreatorName");
            entity._ModifierName = reader.GetNullableString("ModifierName");
        }
        /// <summary>
        /// The DataRow overloads wrap the row in a NullableDataRowReader so both sources go through
        /// the same reader-based mapping.
        /// </summary>
        public static void FullMap1(this FavoriteProposal entity, DataRow dataRow)
        {
            entity.FullMap1(new NullableDataRowReader(dataRow));
        }
        public static void FullMap(this FavoriteProposal entity, DataRow dataRow)
        {
            entity.FullMap(new NullableDataRowReader(dataRow));
        }
        public static void FullMap(this FavoriteProposal entity, INullableReader reader)
        {
            // Only the key is read with GetGuid, the non-nullable getter; every other column goes
            // through a nullable getter.
            entity._ProposalFavoriteID = reader.GetGuid("KONFIG_FAVORITEBELEG_ID");
            entity._UserID = reader.GetNullableGuid("SYS_BENUTZER_ID");
            entity._InternalProposalID = reader.GetNullableGuid("KONFIG_BELEG_ID");
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
            entity._Creator = reader.GetNullableGuid("REC_USER");
            entity._Modifier = reader.GetNullableGuid("CHG_USER");
        }
    }
}

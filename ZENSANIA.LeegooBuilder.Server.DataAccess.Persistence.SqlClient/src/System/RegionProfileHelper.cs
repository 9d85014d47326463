/*
 * Maps region-profile database rows onto RegionProfile entities in two ways: a built row mapper
 * from a field-to-column map, and extension methods that copy values from a nullable reader or a
 * DataRow. Both paths use the same fifteen column names, so a renamed column must be changed in
 * both places. The "1" variants add CreatorName and ModifierName on top of the base mapping, and
 * the query behind them must return those two columns as well.
 */
using System.Diagnostics.CodeAnalysis;
using System.Data;
using System.Data.SqlTypes;
using Microsoft.Practices.EnterpriseLibrary.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System
{
    public static class RegionProfileHelper
    {

        #region Public Methods

        public static IFieldMapBuilderContext<RegionProfile> GetMapContext()
        {
            // Returns the unbuilt context so callers can add further columns before Build, as
            // GetFullMap1 does.
            return FieldMapBuilder<RegionProfile>
                .MapNoFields()
                .Map(map=>map._ProfileID).ToColumn("SYS_PROFILE_ID")
                .Map(map=>map._Code).ToColumn("PROFCODE")
                .Map(map=>map._Name).ToColumn("PROFILNAME")
                .Map(map=>map._Description).ToColumn("DESCRIPTION")
                .Map(map=>map._DecimalSeparator).ToColumn("SEPDECIMAL")
                .Map(map=>map._Digits).ToColumn("DECIMALCOUNT")
                .Map(map=>map._ThousandSeparator).ToColumn("SEPTHOUSEND")
                .Map(map=>map._UseImperial).ToColumn("METRIC")
                .Map(map=>map._DateFormat).ToColumn("DATEMASK")
                .Map(map=>map._LoginFlag).ToColumn("SHOWLOGIN")
                .Map(map=>map._PricePostFix).ToColumn("PRICEPOSTFIX")
                .Map(map=>map._CreateDate).ToColumn("REC_DATE")
                .Map(map=>map._ModifyDate).ToColumn("CHG_DATE")
                .Map(map=>map._Creator).ToColumn("REC_USER")
                .Map(map=>map._Modifier).ToColumn("CHG_USER");
        }

        public static IRowMapper<RegionProfile> GetFullMap()
        {
            // Builds with the fifteen base columns only.
            return GetMapContext().Build();
            
        }

        public static IRowMapper<RegionProfile> GetFullMap1()
        {
            // Each call gets a fresh base context, so adding the two name columns here leaves
            // GetFullMap unchanged.
            return GetMapContext()
                .Map(map => map._CreatorName).ToColumn("CreatorName")
                .Map(map => map._ModifierName).ToColumn("ModifierName")
                .Build();
        }


        /// <summary>
        /// Fullmappt diese Entity.
        /// </summary>
        public static void FullMap1(this RegionProfile entity, INullableReader reader)
        {
            // The base mapping runs first, then only the two name fields are set on top of it.
            FullMap(entity, reader);
            entity._CreatorName = reader.GetNullableString("CreatorName");
            entity._ModifierName = reader.GetNullableString("ModifierName");
        }

        /// <summary>
        /// Mappt einen DataRow auf diese Entity.
        /// </summary>
        public static void FullMap1(this RegionProfile entity, DataRow dataRow)
        {
            // Wrapping the row in a NullableDataRowReader sends DataRow input through the same
            // reader-based mapping.
            FullMap1(entity, new NullableDataRowReader(dataRow));
        }

        /// <summary>
        /// Mappt einen DataRow auf diese Entity.
        /// </summary>
        public static void FullMap(this RegionProfile entity, DataRow dataRow)
        {
            // Same wrapping as FullMap1, so DataRow and reader input fill the entity identically.
            FullMap(entity, new NullableDataRowReader(dataRow));
        }

        /// <summary>
        /// Mappt diese Entity.
        /// </summary>
        public static void FullMap(this RegionProfile entity, INullableReader reader)
        {
            // The only read here without a nullable getter, so the row is expected to carry a
            // value for this column.
            entity._ProfileID =  reader.GetGuid("SYS_PROFILE_ID");
            entity._Code =   reader.GetNullableInt32("PROFCODE");
            entity._Name =  reader.GetNullableString("PROFILNAME");
            entity._Description =  reader.GetNullableString("DESCRIPTION");
            entity._DecimalSeparator =  reader.GetNullableString("SEPDECIMAL");
            entity._Digits =  reader.GetNullableString("DECIMALCOUNT");
            entity._ThousandSeparator =  reader.GetNullableString("SEPTHOUSEND");
            entity._UseImperial =   reader.GetNullableInt32("METRIC");
            entity._DateFormat =  reader.GetNullableString("DATEMASK");
            entity._LoginFlag =   reader.GetNullableInt32("SHOWLOGIN");
            entity._PricePostFix =  reader.GetNullableString("PRICEPOSTFIX");
            // The audit dates and users are nullable, so rows without audit data still map.
            entity._CreateDate =  reader.GetNullableDateTime("REC_DATE");
            entity._ModifyDate =  reader.GetNullableDateTime("CHG_DATE");
            entity._Creator =  reader.GetNullableGuid("REC_USER");
            entity._Modifier =  reader.GetNullableGuid("CHG_USER");
        }

        #endregion
    }
}

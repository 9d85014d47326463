/*
 * Maps custom query rows onto DBEntity.CustomQuery in two ways: a row mapper built from
 * column-to-field rules, or FullMap extension methods that read each column from an
 * INullableReader. The DataRow overloads wrap the row in a NullableDataRowReader and delegate to
 * the reader-based methods. The column list appears in both GetMapContext and FullMap, and the two
 * have to match. GetFullMap1 and FullMap1 add CreatorName and ModifierName on top of the base set.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System
{
    using global::System.Data;
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
    using DBEntity = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;

    public static class CustomQueryHelper
    {
        /// <summary>
        /// Returns the context unbuilt, so a caller can add more rules before Build, as GetFullMap1
        /// does.
        /// </summary>
        public static Data.MapBuilder.IFieldMapBuilderContext<DBEntity.CustomQuery> GetMapContext()
        {
            return Data.MapBuilder.FieldMapBuilder<DBEntity.CustomQuery>.MapNoFields()
                .Map(b => b._CustomQueryID).ToColumn("SYS_CUSTOMQUERIES_ID")
                .Map(b => b._Type).ToColumn("TYPE")
                .Map(b => b._Name).ToColumn("NAME")
                .Map(b => b._Description).ToColumn("DESCRIPTION")
                .Map(b => b._Statement).ToColumn("STATEMENT")
                .Map(b => b._ElseValue).ToColumn("ELSEVALUE")
                .Map(b => b._CreateDate).ToColumn("REC_DATE")
                .Map(b => b._ModifyDate).ToColumn("CHG_DATE")
                .Map(b => b._Creator).ToColumn("REC_USER")
                .Map(b => b._Modifier).ToColumn("CHG_USER");
        }

        public static IRowMapper<DBEntity.CustomQuery> GetFullMap()
        {
            // Rebuilds the mapper on every call, using only the base columns.
            return GetMapContext().Build();
        }

        public static IRowMapper<DBEntity.CustomQuery> GetFullMap1()
        {
            return GetMapContext()
                .Map(b => b._CreatorName).ToColumn("CreatorName")
                .Map(b => b._ModifierName).ToColumn("ModifierName")
                .Build();
		}

		public static void FullMap1(this DBEntity.CustomQuery entity, INullableReader reader)
		{
			// FullMap fills the base fields first. CreatorName and ModifierName are then read as
			// nullable strings, matching the two extra rules in GetFullMap1.
			entity.FullMap(reader);
            entity._CreatorName = reader.GetNullableString("CreatorName");
            entity._ModifierName = reader.GetNullableString("ModifierName");
		}

		public static void FullMap1(this DBEntity.CustomQuery entity, DataRow dataRow)
		{
			FullMap1(entity, new NullableDataRowReader(dataRow));
		}

        public static void FullMap(this DBEntity.CustomQuery entity, DataRow dataRow)
        {
            // Wraps the row so it shares the reader-based mapping below.
            FullMap(entity, new NullableDataRowReader(dataRow));
        }

        public static void FullMap(this DBEntity.CustomQuery entity, INullableReader reader)
        {
            // Only the key is read with GetGuid. Every other column, including the statement text
            // and ElseValue, goes through a nullable getter.
            entity._CustomQueryID = reader.GetGuid("SYS_CUSTOMQUERIES_ID");
            entity._Type = reader.GetNullableInt32("TYPE");
            entity._Name = reader.GetNullableString("NAME");
            entity._Description = reader.GetNullableString("DESCRIPTION");
            entity._Statement = reader.GetNullableString("STATEMENT");
            entity._ElseValue = reader.GetNullableString("ELSEVALUE");
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
            entity._Creator = reader.GetNullableGuid("REC_USER");
            entity._Modifier = reader.GetNullableGuid("CHG_USER");
        }
    }
}

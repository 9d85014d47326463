/*
 * Fills FavoriteProject entities from query results in two parallel ways. GetMapContext,
 * GetFullMap and GetFullMap1 produce row mappers from chained field-to-column bindings, while the
 * FullMap and FullMap1 extension methods copy each column by hand from an INullableReader or a
 * DataRow. Both paths name the same seven base columns, so a column change in one must be repeated
 * in the other. The "1" variants add CreatorName and ModifierName on top of the base set, so the
 * query feeding them must return those two columns as well.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Abstraction;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.Expressions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder.Extensions;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder.Codegen;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.SqlGenerator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Projects
{
    public static class FavoriteProjectHelper
    {
		/// <summary>
		/// Returns the chain without calling Build, so GetFullMap can build it as-is and
		/// GetFullMap1 can append further columns first.
		/// </summary>
		public static IFieldMapBuilderContext<FavoriteProject> GetMapContext()
		{
			IFieldMapBuilderContext<FavoriteProject> context = FieldMapBuilder<FavoriteProject>
				.MapNoFields()
				.Map(b => b._ProjectFavoriteID).ToColumn("KONFIG_FAVORITEPROJEKT_ID")
				.Map(b => b._UserID).ToColumn("SYS_BENUTZER_ID")
				.Map(b => b._InternalProjectID).ToColumn("KONFIG_PROJEKT_ID")
				.Map(b => b._CreateDate).ToColumn("REC_DATE")
				.Map(b => b._ModifyDate).ToColumn("CHG_DATE")
				.Map(b => b._Creator).ToColumn("REC_USER")
				.Map(b => b._Modifier).ToColumn("CHG_USER");
			return context;
		}

		public static IRowMapper<FavoriteProject> GetFullMap()
		{
			return GetMapContext().Build();
		}

		public static IRowMapper<FavoriteProject> GetFullMap1()
		{
			return GetMapContext()
				.Map(b => b._CreatorName).ToColumn("CreatorName")
				.Map(b => b._ModifierName).ToColumn("ModifierName")
				.Build();
		}

		/// <summary>
		/// Runs the base FullMap first and then reads the two name columns, so the reader must
		/// expose CreatorName and ModifierName in addition to the base columns.
		/// </summary>
		public static void FullMap1(this FavoriteProject entity, INullableReader reader)
		{
			entity.FullMap(reader);
			entity._CreatorName = reader.GetNullableString("CreatorName");
			entity._ModifierName = reader.GetNullableString("ModifierName");
		}
				
		/// <summary>
		/// Wraps the row in a NullableDataRowReader so the DataRow overloads reuse the reader-based
		/// column logic.
		/// </summary>
		public static void FullMap1(this FavoriteProject entity, DataRow dataRow)
		{
			entity.FullMap1(new NullableDataRowReader(dataRow));
		}

		public static void FullMap(this FavoriteProject entity, DataRow dataRow)
		{
			entity.FullMap(new NullableDataRowReader(dataRow));
		}

		public static void FullMap(this FavoriteProject entity, INullableReader reader)
		{
			// Only the favorite ID is read with GetGuid rather than a nullable getter, so that
			// column is treated as required, while user, project, dates and audit users may be
			// null.
			entity._ProjectFavoriteID = reader.GetGuid("KONFIG_FAVORITEPROJEKT_ID");
			entity._UserID = reader.GetNullableGuid("SYS_BENUTZER_ID");
			entity._InternalProjectID = reader.GetNullableGuid("KONFIG_PROJEKT_ID");
			entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
			entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
			entity._Creator = reader.GetNullableGuid("REC_USER");
			entity._Modifier = reader.GetNullableGuid("CHG_USER");
		}
	}
}

/*
 * Maps database rows to ConfigurationProtocol entities in two ways: a builder-based IRowMapper and
 * hand-written extension methods that read the same columns through an INullableReader. The base
 * mapping covers the key, property name, action, reference, language, old and new values,
 * information, record-control dates and users, and comment. The "1" variants also fill CreatorName
 * and ModifierName, so they fit only result sets that carry those two columns. The DataRow
 * overloads wrap the row in a NullableDataRowReader and delegate to the reader overloads.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
#region Auto generated code
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configuration
{
	public static class ConfigurationProtocolHelper
	{
		/// <summary>
		/// MapNoFields starts from an empty mapping, so only the columns listed here are mapped.
		/// Each call returns a fresh context, which lets GetFullMap1 append more columns before
		/// building.
		/// </summary>
		public static ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder.IFieldMapBuilderContext<ConfigurationProtocol> GetMapContext()
		{
				return ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder.FieldMapBuilder<ConfigurationProtocol>
						.MapNoFields()
						.Map(b => b._ConfigurationProtocolID).ToColumn("KONFIG_PROTOKOLL_ID")
						.Map(b => b._PropertyName).ToColumn("PROPERTYNAME")
						.Map(b => b._Action).ToColumn("ACTION")
						.Map(b => b._ReferenceID).ToColumn("REFERENCEID")
						.Map(b => b._Language).ToColumn("LANGUAGE")
						.Map(b => b._OldValue).ToColumn("OLDVALUE")
						.Map(b => b._NewValue).ToColumn("NEWVALUE")
						.Map(b => b._Information).ToColumn("INFORMATION")
						.Map(b => b._CreateDate).ToColumn("REC_DATE")
						.Map(b => b._ModifyDate).ToColumn("CHG_DATE")
						.Map(b => b._Creator).ToColumn("REC_USER")
						.Map(b => b._Modifier).ToColumn("CHG_USER")
						.Map(b => b._Comment).ToColumn("COMMENT")
						;
		}
		public static IRowMapper<ConfigurationProtocol> GetFullMap()
		{
				return GetMapContext().Build();
		}
	 
		/// <summary>
		/// Adds the CreatorName and ModifierName columns to the base mapping. Use it only with
		/// queries that return both columns, such as a query joined to the user table.
		/// </summary>
		public static IRowMapper<ConfigurationProtocol> GetFullMap1()
		{
				return GetMapContext()
					.Map(b => b._CreatorName).ToColumn("CreatorName")
					.Map(b => b._ModifierName).ToColumn("ModifierName")
					.Build();
		}
	 
	 
		public static void FullMap1(this ConfigurationProtocol entity, ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.INullableReader reader) 
		{
			// Fills every base field first through FullMap, then the two name fields.
			entity.FullMap(reader);
			entity._CreatorName = reader.GetNullableString("CreatorName");
			entity._ModifierName = reader.GetNullableString("ModifierName");
		}
		public static void FullMap1(this ConfigurationProtocol entity, DataRow dataRow) 
		{
			entity.FullMap1(new ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.NullableDataRowReader(dataRow));
		}
		public static void FullMap(this ConfigurationProtocol entity, DataRow dataRow) 
		{
			entity.FullMap(new ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.NullableDataRowReader(dataRow));
		}
		public static void FullMap(this ConfigurationProtocol entity, ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.INullableReader reader) 
		{
			// The key column is read with the non-nullable GetGuid, while every other column here
			// uses a nullable getter.
			entity._ConfigurationProtocolID = reader.GetGuid("KONFIG_PROTOKOLL_ID");
			entity._PropertyName = reader.GetNullableString("PROPERTYNAME");
			entity._Action = reader.GetNullableString("ACTION");
			entity._ReferenceID = reader.GetNullableGuid("REFERENCEID");
			entity._Language = reader.GetNullableString("LANGUAGE");
			entity._OldValue = reader.GetNullableString("OLDVALUE");
			entity._NewValue = reader.GetNullableString("NEWVALUE");
			entity._Information = reader.GetNullableString("INFORMATION");
			entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
			entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
			entity._Creator = reader.GetNullableGuid("REC_USER");
			entity._Modifier = reader.GetNullableGuid("CHG_USER");
			entity._Comment = reader.GetNullableString("COMMENT");
		}
	}
}
#endregion

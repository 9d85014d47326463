/*
 * Maps SysSettingItem entities from result columns in two parallel ways: a builder-based row map
 * from GetMapContext, and direct field assignment through the FullMap extension methods.
 * GetFullMap1 and FullMap1 extend the plain mapping with CreatorName and ModifierName columns. The
 * DataRow overloads wrap the row in NullableDataRowReader so that both input kinds share the
 * reader path.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Global
{
	/// <summary>
	/// 表 SYS_SETTING 字段和类型相关帮助类。
	/// </summary>
	public static class SysSettingItemHelper
	{
		#region GetMapContext.

		/// <summary>
		/// 映射上下文。
		/// </summary>
		public static ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder.IFieldMapBuilderContext<SysSettingItem> GetMapContext()
		{
			// This column list must stay in step with FullMap below, which reads the same columns
			// by hand; SYS_SETTINGS_ID is the only non-nullable Guid.
			return ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder.FieldMapBuilder<SysSettingItem>.MapNoFields()
				.Map<global::System.Guid>( b => b._SystemSettingID).ToColumn("SYS_SETTINGS_ID")				
				.Map<global::System.String>( b => b._ParameterName).ToColumn("PARAMETER")				
				.Map<global::System.String>( b => b._Value).ToColumn("VALUE")				
				.Map<global::System.DateTime?>( b => b._CreateDate).ToColumn("REC_DATE")				
				.Map<global::System.DateTime?>( b => b._ModifyDate).ToColumn("CHG_DATE")				
				.Map<global::System.Guid?>( b => b._Creator).ToColumn("REC_USER")				
				.Map<global::System.Guid?>( b => b._Modifier).ToColumn("CHG_USER")				
				.Map<global::System.String>( b => b._Remark).ToColumn("REMARK");
		}

		#endregion.


		/// <summary>
		/// 返回表中所以字段。
		/// </summary>
		public static IRowMapper<SysSettingItem> GetFullMap()
		{
			return GetMapContext().Build();
		}

		/// <summary>
		/// 返回表中所有字段和相关属性。
		/// </summary>
		public static IRowMapper<SysSettingItem> GetFullMap1()
		{
			// The two extra columns are the aliases returned by a query that joins the user table,
			// such as the control-field query in SqlUserLoginsRepository.
			return GetMapContext()
				.Map<String>(b => b._CreatorName).ToColumn("CreatorName")
				.Map<String>(b => b._ModifierName).ToColumn("ModifierName")
				.Build();
		}

		/// <summary>
		/// 完整映射，并映射相关参数列。
		/// </summary>
		public static void FullMap1(this SysSettingItem entity, INullableReader reader)
		{
			// The table fields are filled first through FullMap, and then the two name columns are
			// added on top.
			entity.FullMap(reader);
			entity._CreatorName = reader.GetNullableString("CreatorName");
			entity._ModifierName = reader.GetNullableString("ModifierName");
		}

		/// <summary>
		/// 完整映射字段和相关参数列。
		/// </summary>
		public static void FullMap1(this SysSettingItem entity, global::System.Data.DataRow dataRow)
		{
			// The DataRow is adapted to INullableReader so that both kinds of input use one
			// mapping.
			entity.FullMap1(new ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.NullableDataRowReader(dataRow));
		}

		/// <summary>
		/// 完整映射，只映射表中字段。
		/// </summary>
		public static void FullMap(this SysSettingItem entity, global::System.Data.DataRow dataRow)
		{
			entity.FullMap(new ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.NullableDataRowReader(dataRow));
		}

		/// <summary>
		/// 完整映射，只映射表中字段。
		/// </summary>
		public static void FullMap(this SysSettingItem entity, INullableReader reader)
		{                     
			// Only SYS_SETTINGS_ID is read with GetGuid; every other column goes through a
			// nullable getter, matching the types declared in GetMapContext.
			entity._SystemSettingID = reader.GetGuid("SYS_SETTINGS_ID");				
			entity._ParameterName = reader.GetNullableString("PARAMETER");				
			entity._Value = reader.GetNullableString("VALUE");				
			entity._CreateDate = reader.GetNullableDateTime("REC_DATE");				
			entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");				
			entity._Creator = reader.GetNullableGuid("REC_USER");				
			entity._Modifier = reader.GetNullableGuid("CHG_USER");				
			entity._Remark = reader.GetNullableString("REMARK");				
		}
	}
}

/*
 * Maps rows onto UserLogin, both as a built Enterprise Library IRowMapper and through FullMap
 * extension methods that read an INullableReader or a DataRow. GetMapContext and
 * FullMap(INullableReader) list the same nine columns in the same order, and they must stay
 * matched. The "1" variants add the CreatorName and ModifierName columns, and the DataRow
 * overloads wrap the row in a NullableDataRowReader before delegating.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Global
{
    public static class UserLoginHelper
    {
        /// <summary>
        /// Declares the nine base column pairs, with TYPE placed last, and returns the open chain
        /// so GetFullMap1 can extend it before Build.
        /// </summary>
        public static global::ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder.IFieldMapBuilderContext<global::ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global.UserLogin> GetMapContext()
        {
            return global::ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder.FieldMapBuilder<global::ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global.UserLogin>.MapNoFields().Map(b => b._LoginUserID).ToColumn("SYS_BENUTZER_LOGIN_ID").Map(b => b._LBUserID).ToColumn("SYS_BENUTZER_ID").Map(b => b._LoginDate).ToColumn("LOGIN_DATE").Map(b => b._Checksum).ToColumn("CHECKSUM").Map(b => b._CreateDate).ToColumn("REC_DATE").Map(b => b._ModifyDate).ToColumn("CHG_DATE").Map(b => b._Creator).ToColumn("REC_USER").Map(b => b._Modifier).ToColumn("CHG_USER").Map(b => b._Type).ToColumn("TYPE");
        }

        public static global::Microsoft.Practices.EnterpriseLibrary.Data.IRowMapper<global::ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global.UserLogin> GetFullMap()
        {
            return UserLoginHelper.GetMapContext().Build();
        }

        /// <summary>
        /// Adds the CreatorName and ModifierName columns to its own base chain and builds it, so
        /// those columns must be present in the result set.
        /// </summary>
        public static global::Microsoft.Practices.EnterpriseLibrary.Data.IRowMapper<global::ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global.UserLogin> GetFullMap1()
        {
            return UserLoginHelper.GetMapContext().Map(b => b._CreatorName).ToColumn("CreatorName").Map(b => b._ModifierName).ToColumn("ModifierName").Build();
        }

        /// <summary>
        /// Runs the base mapping first and then reads the two name columns as nullable strings.
        /// </summary>
        public static void FullMap1(this global::ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global.UserLogin entity, global::ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.INullableReader reader)
        {
            entity.FullMap(reader);
            entity._CreatorName = reader.GetNullableString("CreatorName");
            entity._ModifierName = reader.GetNullableString("ModifierName");
        }

        public static void FullMap1(this global::ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global.UserLogin entity, global::System.Data.DataRow dataRow)
        {
            FullMap1(entity, new global::ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.NullableDataRowReader(dataRow));
        }

        /// <summary>
        /// Wraps the row so the DataRow path shares the reader path's column reads.
        /// </summary>
        public static void FullMap(this global::ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global.UserLogin entity, global::System.Data.DataRow dataRow)
        {
            entity.FullMap(new global::ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.NullableDataRowReader(dataRow));
        }

        /// <summary>
        /// SYS_BENUTZER_LOGIN_ID is read with GetGuid, while SYS_BENUTZER_ID, CHECKSUM, TYPE and
        /// the audit columns use GetNullable* getters.
        /// </summary>
        public static void FullMap(this global::ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global.UserLogin entity, global::ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.INullableReader reader)
        {
            entity._LoginUserID = reader.GetGuid("SYS_BENUTZER_LOGIN_ID");
            entity._LBUserID = reader.GetNullableGuid("SYS_BENUTZER_ID");
            entity._LoginDate = reader.GetNullableDateTime("LOGIN_DATE");
            entity._Checksum = reader.GetNullableString("CHECKSUM");
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
            entity._Creator = reader.GetNullableGuid("REC_USER");
            entity._Modifier = reader.GetNullableGuid("CHG_USER");
            // TYPE is read as a nullable int into _Type, after the audit columns, which matches
            // its last position in GetMapContext.
            entity._Type = reader.GetNullableInt32("TYPE");
        }
    }
}

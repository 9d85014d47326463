/*
 * Maps rows onto UnitsItem through two matching paths: a built Enterprise Library IRowMapper and
 * FullMap extension methods over an INullableReader or a DataRow. The nine base columns are listed
 * both in GetMapContext and in FullMap(INullableReader), so adding or renaming a column means
 * editing both. FullMap1 and GetFullMap1 extend the base set with the CreatorName and ModifierName
 * columns. The DataRow overloads delegate through a NullableDataRowReader.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Global
{
    public static class UnitsItemHelper
    {
        /// <summary>
        /// Declares the nine base column pairs and returns the open chain, so GetFullMap1 can add
        /// its two name columns before Build.
        /// </summary>
        public static global::ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder.IFieldMapBuilderContext<global::ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global.UnitsItem> GetMapContext()
        {
            return global::ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder.FieldMapBuilder<global::ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global.UnitsItem>.MapNoFields().Map(b => b._UnitsItemID).ToColumn("SYS_UNITS_ID").Map(b => b._SysUnit).ToColumn("SYSEINH").Map(b => b._SysUnit2).ToColumn("SYSEINH2").Map(b => b._Factor).ToColumn("FAKTOR").Map(b => b._Format).ToColumn("FORMAT").Map(b => b._CreateDate).ToColumn("REC_DATE").Map(b => b._ModifyDate).ToColumn("CHG_DATE").Map(b => b._Creator).ToColumn("REC_USER").Map(b => b._Modifier).ToColumn("CHG_USER");
        }

        public static global::Microsoft.Practices.EnterpriseLibrary.Data.IRowMapper<global::ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global.UnitsItem> GetFullMap()
        {
            return UnitsItemHelper.GetMapContext().Build();
        }

        /// <summary>
        /// Extends its own base chain with the two name columns, so it requires a query that
        /// selects both of them.
        /// </summary>
        public static global::Microsoft.Practices.EnterpriseLibrary.Data.IRowMapper<global::ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global.UnitsItem> GetFullMap1()
        {
            return UnitsItemHelper.GetMapContext().Map(b => b._CreatorName).ToColumn("CreatorName").Map(b => b._ModifierName).ToColumn("ModifierName").Build();
        }

        /// <summary>
        /// Fills the base fields through FullMap, then reads the two name columns, keeping the
        /// reader path equal to GetFullMap1.
        /// </summary>
        public static void FullMap1(this global::ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global.UnitsItem entity, global::ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.INullableReader reader)
        {
            entity.FullMap(reader);
            entity._CreatorName = reader.GetNullableString("CreatorName");
            entity._ModifierName = reader.GetNullableString("ModifierName");
        }

        public static void FullMap1(this global::ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global.UnitsItem entity, global::System.Data.DataRow dataRow)
        {
            FullMap1(entity, new global::ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.NullableDataRowReader(dataRow));
        }

        /// <summary>
        /// Wraps the row so the DataRow path reuses the reader column reads.
        /// </summary>
        public static void FullMap(this global::ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global.UnitsItem entity, global::System.Data.DataRow dataRow)
        {
            entity.FullMap(new global::ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.NullableDataRowReader(dataRow));
        }

        /// <summary>
        /// Only SYS_UNITS_ID is read with GetGuid; every other column goes through a GetNullable*
        /// getter.
        /// </summary>
        public static void FullMap(this global::ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global.UnitsItem entity, global::ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.INullableReader reader)
        {
            entity._UnitsItemID = reader.GetGuid("SYS_UNITS_ID");
            entity._SysUnit = reader.GetNullableInt32("SYSEINH");
            entity._SysUnit2 = reader.GetNullableInt32("SYSEINH2");
            // FAKTOR is the only double in this mapping, read through GetNullableDouble into
            // _Factor.
            entity._Factor = reader.GetNullableDouble("FAKTOR");
            entity._Format = reader.GetNullableString("FORMAT");
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
            entity._Creator = reader.GetNullableGuid("REC_USER");
            entity._Modifier = reader.GetNullableGuid("CHG_USER");
        }
    }
}

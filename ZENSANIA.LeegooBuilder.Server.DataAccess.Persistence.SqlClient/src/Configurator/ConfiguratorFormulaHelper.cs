/*
 * Maps configurator formula rows onto ConfiguratorFormula fields, either through a row mapper
 * built from GetMapContext or through FullMap extension methods that read a nullable reader column
 * by column. The nine base column names appear in both places and must stay matched. GetFullMap1
 * and FullMap1 add the CreatorName and ModifierName columns on top of the base set. The DataRow
 * overloads wrap the row in a NullableDataRowReader before passing it on.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using global::System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;


namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configurator
{
    public static class ConfiguratorFormulaHelper 
    {
        /// <summary>
        /// Returned before Build so that GetFullMap1 can append mappings; each call starts again
        /// from MapNoFields.
        /// </summary>
        public static IFieldMapBuilderContext<ConfiguratorFormula> GetMapContext()
        {
            return FieldMapBuilder<ConfiguratorFormula>.MapNoFields()
                .Map(b => b._FormulaID).ToColumn("FO_FORMEL_ID")
                .Map(b => b._ConfiguratorID).ToColumn("FO_CONFIGURATORKP_ID")
                .Map(b => b._Name).ToColumn("NAME")
                .Map(b => b._FormulaText).ToColumn("FORMEL")
                .Map(b => b._Comment).ToColumn("COMMENT_")
                .Map(b => b._CreateDate).ToColumn("REC_DATE")
                .Map(b => b._ModifyDate).ToColumn("CHG_DATE")
                .Map(b => b._Creator).ToColumn("REC_USER")
                .Map(b => b._Modifier).ToColumn("CHG_USER");
        }

        public static IRowMapper<ConfiguratorFormula> GetFullMap()
        {
            return GetMapContext().Build();
        }

        public static IRowMapper<ConfiguratorFormula> GetFullMap1()
        {
            return GetMapContext()
                .Map(b => b._CreatorName).ToColumn("CreatorName")
                .Map(b => b._ModifierName).ToColumn("ModifierName")
                .Build();
        }

        public static void FullMap1(this ConfiguratorFormula entity, INullableReader reader)
        {
            // Base columns are read first through FullMap, and the two name columns are then set
            // on top of them.
            entity.FullMap(reader);
            entity._CreatorName = reader.GetNullableString("CreatorName");
            entity._ModifierName = reader.GetNullableString("ModifierName");
        }

        public static void FullMap1(this ConfiguratorFormula entity, DataRow dataRow)
        {
            entity.FullMap1(new NullableDataRowReader(dataRow));
        }

        public static void FullMap(this ConfiguratorFormula entity, DataRow dataRow)
        {
            entity.FullMap(new NullableDataRowReader(dataRow));
        }

        public static void FullMap(this ConfiguratorFormula entity, INullableReader reader)
        {
            // Only the formula key uses GetGuid; unlike in the data card helper,
            // FO_CONFIGURATORKP_ID is read here as a nullable Guid.
            entity._FormulaID = reader.GetGuid("FO_FORMEL_ID");
            entity._ConfiguratorID = reader.GetNullableGuid("FO_CONFIGURATORKP_ID");
            entity._Name = reader.GetNullableString("NAME");
            entity._FormulaText = reader.GetNullableString("FORMEL");
            entity._Comment = reader.GetNullableString("COMMENT_");
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
            entity._Creator = reader.GetNullableGuid("REC_USER");
            entity._Modifier = reader.GetNullableGuid("CHG_USER");
        }
    }
}

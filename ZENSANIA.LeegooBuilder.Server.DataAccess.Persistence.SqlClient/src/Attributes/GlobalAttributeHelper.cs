/*
 * Maps database columns onto Core.Attributes.GlobalAttribute fields in two parallel ways: a
 * declarative row mapper built with FieldMapBuilder, and extension methods that copy each column
 * by hand through an INullableReader. GetFullMap builds the base column map, while GetFullMap1
 * adds the CreatorName and ModifierName columns to that same context before building. FullMap1
 * runs FullMap first and then reads the same two name columns. The DataRow overloads wrap the row
 * in a NullableDataRowReader and hand off to the reader overloads. The column list is therefore
 * written twice, here and in FullMap, and the two must be kept in step.
 */
using System.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Attributes
{
    public static class GlobalAttributeHelper
    {
        /// <summary>
        ///     Gibt die <see cref="IFieldMapBuilderContext{TEntity}" /> für die Klasse zurück.
        /// </summary>
        /// <returns>Der <see cref="IFieldMapBuilderContext{TEntity}" />.</returns>
        public static IFieldMapBuilderContext<Core.Attributes.GlobalAttribute> GetMapContext()
        {
            // Every column name here has a matching read in FullMap(INullableReader), so a field
            // added or renamed in one list has to be changed in the other too.
            var map = FieldMapBuilder<Core.Attributes.GlobalAttribute>.MapNoFields()
                    .Map(b => b._GlobalConfigurationAttributeID).ToColumn("KONFIG_DATAGLOBAL_ID")
                    .Map(b => b._ComponentID).ToColumn("KONFIG_BASE_ID")
                    .Map(b => b._InternalProposalID).ToColumn("KONFIG_BELEG_ID")
                    .Map(b => b._ConfiguratorAttributeID).ToColumn("FO_MERKMALDEF_ID")
                    .Map(b => b._AttributeValue).ToColumn("TDATA")
                    .Map(b => b._ValueSource).ToColumn("SCSOURCE")
                    .Map(b => b._SpecialRequirement).ToColumn("TEXTSOND")
                    .Map(b => b._InformationText).ToColumn("TEXTINFO")
                    .Map(b => b._Unit).ToColumn("SYSEINH")
                    .Map(b => b._RequirementStatus).ToColumn("REQSTATUS")
                    .Map(b => b._IsInvisible).ToColumn("INVISIBLE")
                    .Map(b => b._VariableDataType).ToColumn("DATTYP")
                    .Map(b => b._AttributeValueID).ToColumn("FO_MERKMALVAL_ID")
                    .Map(b => b._CreateDate).ToColumn("REC_DATE")
                    .Map(b => b._ModifyDate).ToColumn("CHG_DATE")
                    .Map(b => b._Creator).ToColumn("REC_USER")
                    .Map(b => b._Modifier).ToColumn("CHG_USER")
                ;
            // The context is returned unbuilt so that callers such as GetFullMap1 can chain
            // further Map calls before Build.
            return map;
        }

        /// <summary>
        ///     Gets the full map.
        /// </summary>
        /// <returns>IRowMapper&lt;GlobalAttribute&gt;.</returns>
        public static IRowMapper<Core.Attributes.GlobalAttribute> GetFullMap()
        {
            // Only the base columns are mapped, so _CreatorName and _ModifierName are not set by
            // this mapper even when the result set has those columns.
            return GetMapContext().Build();
        }

        /// <summary>
        ///     Gets the full map1.
        /// </summary>
        /// <returns>IRowMapper&lt;GlobalAttribute&gt;.</returns>
        public static IRowMapper<Core.Attributes.GlobalAttribute> GetFullMap1()
        {
            // The two extra mappings follow the same column names that FullMap1 reads, which keeps
            // the row-mapper path and the manual path in step.
            var map =
                GetMapContext().Map(b => b._CreatorName).ToColumn("CreatorName")
                    .Map(b => b._ModifierName).ToColumn("ModifierName")
                    .Build();
            return map;
        }

        /// <summary>
        ///     Fullmaps the specified <see cref="Core.Attributes.GlobalAttribute" />.
        /// </summary>
        /// <param name="entity">
        ///     The <see cref="Core.Attributes.GlobalAttribute" />.
        /// </param>
        /// <param name="reader">
        ///     The <see cref="INullableReader" />.
        /// </param>
        public static void FullMap1(this Core.Attributes.GlobalAttribute entity, INullableReader reader)
        {
            // The base columns are read first, and then the two name columns, which the source row
            // is expected to carry, for example from a query that also selects the user names.
            entity.FullMap(reader);
            entity._CreatorName = reader.GetNullableString("CreatorName");
            entity._ModifierName = reader.GetNullableString("ModifierName");
        }

        /// <summary>
        ///     Fullmaps the specified <see cref="Core.Attributes.GlobalAttribute" />.
        /// </summary>
        /// <param name="entity">
        ///     The <see cref="Core.Attributes.GlobalAttribute" />.
        /// </param>
        /// <param name="dataRow">
        ///     The <see cref="DataRow" />.
        /// </param>
        public static void FullMap1(this Core.Attributes.GlobalAttribute entity, DataRow dataRow)
        {
            // The row is wrapped so the DataRow path reuses the reader overload and its single
            // list of column reads.
            entity.FullMap1(new NullableDataRowReader(dataRow));
        }

        /// <summary>
        ///     Fullmaps the specified <see cref="Core.Attributes.GlobalAttribute" />.
        /// </summary>
        /// <param name="entity">
        ///     The <see cref="Core.Attributes.GlobalAttribute" />.
        /// </param>
        /// <param name="dataRow">
        ///     The <see cref="DataRow" />.
        /// </param>
        public static void FullMap(this Core.Attributes.GlobalAttribute entity, DataRow dataRow)
        {
            // Same wrapping as FullMap1(DataRow), but without the two name columns.
            entity.FullMap(new NullableDataRowReader(dataRow));
        }

        /// <summary>
        ///     Fullmaps the specified <see cref="Core.Attributes.GlobalAttribute" />.
        /// </summary>
        /// <param name="entity">
        ///     The <see cref="Core.Attributes.GlobalAttribute" />.
        /// </param>
        /// <param name="reader">
        ///     The <see cref="INullableReader" />.
        /// </param>
        public static void FullMap(this Core.Attributes.GlobalAttribute entity, INullableReader reader)
        {
            // The key column is the only one read with a non-nullable getter. Every other column
            // goes through a GetNullable getter.
            entity._GlobalConfigurationAttributeID = reader.GetGuid("KONFIG_DATAGLOBAL_ID");
            entity._ComponentID = reader.GetNullableGuid("KONFIG_BASE_ID");
            entity._InternalProposalID = reader.GetNullableGuid("KONFIG_BELEG_ID");
            entity._ConfiguratorAttributeID = reader.GetNullableGuid("FO_MERKMALDEF_ID");
            entity._AttributeValue = reader.GetNullableString("TDATA");
            // SCSOURCE, SYSEINH, REQSTATUS and INVISIBLE are all read as nullable Int32, so
            // _IsInvisible holds an integer rather than a bool.
            entity._ValueSource = reader.GetNullableInt32("SCSOURCE");
            entity._SpecialRequirement = reader.GetNullableString("TEXTSOND");
            entity._InformationText = reader.GetNullableString("TEXTINFO");
            entity._Unit = reader.GetNullableInt32("SYSEINH");
            entity._RequirementStatus = reader.GetNullableInt32("REQSTATUS");
            entity._IsInvisible = reader.GetNullableInt32("INVISIBLE");
            // DATTYP is read as a string and is stored without any conversion.
            entity._VariableDataType = reader.GetNullableString("DATTYP");
            entity._AttributeValueID = reader.GetNullableGuid("FO_MERKMALVAL_ID");
            // The audit columns come last: two timestamps read as nullable DateTime, then the
            // creating and changing user IDs read as nullable Guid.
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
            entity._Creator = reader.GetNullableGuid("REC_USER");
            entity._Modifier = reader.GetNullableGuid("CHG_USER");
        }
    }
}

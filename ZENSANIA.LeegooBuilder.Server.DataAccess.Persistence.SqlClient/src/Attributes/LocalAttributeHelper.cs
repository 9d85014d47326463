using System.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Attributes
{
    /// <summary>
    /// Local counterpart of GlobalAttributeHelper. It uses the KONFIG_DATALOCAL_ID,
    /// STAMM_ATTRDEF_ID and STAMM_ATTRVAL_ID columns and has no requirement, text or visibility
    /// columns. The column map and FullMap must list the same columns.
    /// </summary>
    public static class LocalAttributeHelper 
    {
        /// <summary>
        ///     Gibt die <see cref="IFieldMapBuilderContext{TEntity}" /> für die Klasse zurück.
        /// </summary>
        /// <returns>Der <see cref="IFieldMapBuilderContext{TEntity}" />.</returns>
        public static IFieldMapBuilderContext<Core.Attributes.LocalAttribute> GetMapContext()
        {
            // Maps only the listed columns, starting from none. SCSOURCE comes last here, while in
            // FullMap it is also set last, so the two lists line up entry by entry for comparison.
            var map = FieldMapBuilder<Core.Attributes.LocalAttribute>.MapNoFields()
                    .Map(b => b._LocalConfigurationAttributeID).ToColumn("KONFIG_DATALOCAL_ID")
                    .Map(b => b._ComponentID).ToColumn("KONFIG_BASE_ID")
                    .Map(b => b._InternalProposalID).ToColumn("KONFIG_BELEG_ID")
                    .Map(b => b._LocalAttributeID).ToColumn("STAMM_ATTRDEF_ID")
                    .Map(b => b._AttributeValue).ToColumn("TDATA")
                    .Map(b => b._Unit).ToColumn("SYSEINH")
                    .Map(b => b._VariableDataType).ToColumn("DATTYP")
                    .Map(b => b._LocalAttributeValueID).ToColumn("STAMM_ATTRVAL_ID")
                    .Map(b => b._CreateDate).ToColumn("REC_DATE")
                    .Map(b => b._ModifyDate).ToColumn("CHG_DATE")
                    .Map(b => b._Creator).ToColumn("REC_USER")
                    .Map(b => b._Modifier).ToColumn("CHG_USER")
                    .Map(b => b._ValueSource).ToColumn("SCSOURCE")
                ;
            return map;
        }

        /// <summary>
        ///     Gets the full map.
        /// </summary>
        /// <returns>IRowMapper&lt;LocalAttribute&gt;.</returns>
        public static IRowMapper<Core.Attributes.LocalAttribute> GetFullMap()
        {
            // Base map without the name columns; GetFullMap1 is the one to use when those columns
            // are selected.
            return GetMapContext().Build();
        }

        /// <summary>
        ///     Gets the full map1.
        /// </summary>
        /// <returns>IRowMapper&lt;LocalAttribute&gt;.</returns>
        public static IRowMapper<Core.Attributes.LocalAttribute> GetFullMap1()
        {
            // Adds the name columns to a newly built context, so the base map from GetFullMap
            // stays unchanged.
            var map =
                GetMapContext().Map(b => b._CreatorName).ToColumn("CreatorName")
                    .Map(b => b._ModifierName).ToColumn("ModifierName")
                    .Build();
            return map;
        }

        /// <summary>
        ///     Fullmaps the specified <see cref="Core.Attributes.LocalAttribute" />.
        /// </summary>
        /// <param name="entity">
        ///     The <see cref="Core.Attributes.LocalAttribute" />.
        /// </param>
        /// <param name="reader">
        ///     The <see cref="INullableReader" />.
        /// </param>
        public static void FullMap1(this Core.Attributes.LocalAttribute entity, INullableReader reader)
        {
            // Fills the base fields first and then adds the user names. The source must include
            // CreatorName and ModifierName, unlike a source used for FullMap alone.
            entity.FullMap(reader);
            entity._CreatorName = reader.GetNullableString("CreatorName");
            entity._ModifierName = reader.GetNullableString("ModifierName");
        }

        /// <summary>
        ///     Fullmaps the specified <see cref="Core.Attributes.LocalAttribute" />.
        /// </summary>
        /// <param name="entity">
        ///     The <see cref="Core.Attributes.LocalAttribute" />.
        /// </param>
        /// <param name="dataRow">
        ///     The <see cref="DataRow" />.
        /// </param>
        public static void FullMap1(this Core.Attributes.LocalAttribute entity, DataRow dataRow)
        {
            // Routes a table row through the same reader-based mapping used for data readers.
            entity.FullMap1(new NullableDataRowReader(dataRow));
        }

        /// <summary>
        ///     Fullmaps the specified <see cref="Core.Attributes.LocalAttribute" />.
        /// </summary>
        /// <param name="entity">
        ///     The <see cref="Core.Attributes.LocalAttribute" />.
        /// </param>
        /// <param name="dataRow">
        ///     The <see cref="DataRow" />.
        /// </param>
        public static void FullMap(this Core.Attributes.LocalAttribute entity, DataRow dataRow)
        {
            // Plain variant without user names, for rows whose query did not join them.
            entity.FullMap(new NullableDataRowReader(dataRow));
        }

        /// <summary>
        ///     Fullmaps the specified <see cref="Core.Attributes.LocalAttribute" />.
        /// </summary>
        /// <param name="entity">
        ///     The <see cref="Core.Attributes.LocalAttribute" />.
        /// </param>
        /// <param name="reader">
        ///     The <see cref="INullableReader" />.
        /// </param>
        public static void FullMap(this Core.Attributes.LocalAttribute entity, INullableReader reader)
        {
            // Only the row ID is read as non-nullable, so a row without KONFIG_DATALOCAL_ID cannot
            // be mapped; null in every other column leaves the field null.
            entity._LocalConfigurationAttributeID = reader.GetGuid("KONFIG_DATALOCAL_ID");
            entity._ComponentID = reader.GetNullableGuid("KONFIG_BASE_ID");
            entity._InternalProposalID = reader.GetNullableGuid("KONFIG_BELEG_ID");
            entity._LocalAttributeID = reader.GetNullableGuid("STAMM_ATTRDEF_ID");
            entity._AttributeValue = reader.GetNullableString("TDATA");
            entity._Unit = reader.GetNullableInt32("SYSEINH");
            entity._VariableDataType = reader.GetNullableString("DATTYP");
            entity._LocalAttributeValueID = reader.GetNullableGuid("STAMM_ATTRVAL_ID");
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
            entity._Creator = reader.GetNullableGuid("REC_USER");
            entity._Modifier = reader.GetNullableGuid("CHG_USER");
            entity._ValueSource = reader.GetNullableInt32("SCSOURCE");
        }
    }
}

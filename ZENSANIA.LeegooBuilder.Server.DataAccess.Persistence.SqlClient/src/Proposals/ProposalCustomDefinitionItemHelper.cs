/*
 * Maps database rows to ProposalCustomDefinitionItem entities, which hold a custom field's name,
 * property name, data type, length, scale, data group and sequence number plus audit columns.
 * GetMapContext declares the base column map, GetFullMap builds it, and GetFullMap1 adds
 * CreatorName and ModifierName. The reader-based FullMap fills the same base columns by hand, and
 * FullMap1 and FullMap2 each run it first and then read extra columns: the user names, or a
 * Description. Both mapping paths must name the same columns to stay consistent.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Proposals
{
    public static class ProposalCustomDefinitionItemHelper
    {
        /// <summary>
        /// Reads all base columns through FullMap and then Description, so the reader must expose a
        /// Description column alongside the base ones.
        /// </summary>
        public static void FullMap2(this ProposalCustomDefinitionItem entity, INullableReader reader)
        {
            entity.FullMap(reader);
            entity.Description = reader.GetNullableString("Description");
        }
        public static IFieldMapBuilderContext<ProposalCustomDefinitionItem> GetMapContext()
        {
            var mapper = FieldMapBuilder<ProposalCustomDefinitionItem>
                // No Default mappings
                .MapNoFields()
                .Map(b => b._ProposalCustomDefinitionID).ToColumn("KONFIG_BELEG_CUSTOMDEFINITION_ID")
                .Map(b => b._CustomFieldName).ToColumn("FIELDNAME")
                .Map(b => b._CustomFieldDescription).ToColumn("TERM_ID")
                .Map(b => b._CustomPropertyName).ToColumn("PROPERTYNAME")
                .Map(b => b._CustomDataType).ToColumn("DATATYPE")
                .Map(b => b._CustomFieldLength).ToColumn("FIELDLENGTH")
                .Map(b => b._DataGroup).ToColumn("DATAGRP")
                .Map(b => b._CreateDate).ToColumn("REC_DATE")
                .Map(b => b._ModifyDate).ToColumn("CHG_DATE")
                .Map(b => b._Creator).ToColumn("REC_USER")
                .Map(b => b._Modifier).ToColumn("CHG_USER")
                .Map(b=>b._SequentialNumber).ToColumn("LFD")
                .Map(b=>b._CustomFieldScale).ToColumn("FIELDSCALE")
                ;
            return mapper;
        }
        public static IRowMapper<ProposalCustomDefinitionItem> GetFullMap()
        {
            return GetMapContext().Build();
        }
        /// <summary>
        /// Adds the two name columns to a fresh base context, so rows given to this mapper must
        /// carry CreatorName and ModifierName besides every base column.
        /// </summary>
        public static IRowMapper<ProposalCustomDefinitionItem> GetFullMap1()
        {
            var mapper = GetMapContext()
                .Map(b => b._CreatorName).ToColumn("CreatorName")
                .Map(b=>b._ModifierName).ToColumn("ModifierName")
                ;
            return mapper.Build();
        }
		
		/// <summary>
		/// FullMap runs first so the key, audit dates and audit user Guids are set before the
		/// display names are read from their own columns.
		/// </summary>
		public static void FullMap1(this ProposalCustomDefinitionItem entity, INullableReader reader)
        {
            entity.FullMap(reader);

            entity._CreatorName = reader.GetNullableString("CreatorName");
            entity._ModifierName = reader.GetNullableString("ModifierName");
        }
        public static void FullMap1(this ProposalCustomDefinitionItem entity, DataRow dataRow)
        {
            entity.FullMap1(new NullableDataRowReader(dataRow));
        }
        public static void FullMap(this ProposalCustomDefinitionItem entity, DataRow dataRow)
        {
            entity.FullMap(new NullableDataRowReader(dataRow));
        }
        public static void FullMap(this ProposalCustomDefinitionItem entity, INullableReader reader)
        {
            // Only the key uses GetGuid, the non-nullable getter; every other column goes through
            // a nullable getter, with FIELDLENGTH, LFD and FIELDSCALE read as nullable Int32 and
            // the rest as strings, dates or Guids.
            entity._ProposalCustomDefinitionID = reader.GetGuid("KONFIG_BELEG_CUSTOMDEFINITION_ID");
            entity._CustomFieldName = reader.GetNullableString("FIELDNAME");
            entity._CustomFieldDescription = reader.GetNullableString("TERM_ID");
            entity._CustomPropertyName = reader.GetNullableString("PROPERTYNAME");
            entity._CustomDataType = reader.GetNullableString("DATATYPE");
            entity._CustomFieldLength = reader.GetNullableInt32("FIELDLENGTH");
            entity._DataGroup = reader.GetNullableString("DATAGRP");
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
            entity._Creator = reader.GetNullableGuid("REC_USER");
            entity._Modifier = reader.GetNullableGuid("CHG_USER");
            entity._SequentialNumber = reader.GetNullableInt32("LFD");
            entity._CustomFieldScale = reader.GetNullableInt32("FIELDSCALE");
        }
    }
}

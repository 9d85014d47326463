/*
 * Maps configurator attribute value rows onto ConfiguratorAttributeValue objects. It does this
 * either through a FieldMapBuilder map built into an IRowMapper or through extension methods
 * reading from an INullableReader or a DataRow wrapped in NullableDataRowReader. The base mapping
 * covers 17 columns, and the variants ending in 1 also read CreatorName and ModifierName. The
 * column list is written twice, in GetMapContext and in FullMap, so both must change together.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configurator
    {
#pragma warning disable 1591, OPENEDGE2563

    public static class ConfiguratorAttributeValueHelper
        {
        /// <summary>
        /// FO_MERKMALDEF_ID is the same column name ConfiguratorAttributeHelper uses for its
        /// attribute key, tying each value row to an attribute row by name.
        /// </summary>
        public static IFieldMapBuilderContext<ConfiguratorAttributeValue> GetMapContext()
            {
            return FieldMapBuilder<ConfiguratorAttributeValue>.MapNoFields()
                .Map(b => b._AttributeValueID).ToColumn("FO_MERKMALVAL_ID")
                .Map(b => b._ConfiguratorAttributeID).ToColumn("FO_MERKMALDEF_ID")
                .Map(b => b._SequentialNumber).ToColumn("LFDW")
                .Map(b => b._AttributeValue).ToColumn("MWERT")
                .Map(b => b._IsDefault).ToColumn("DEFAU")
                .Map(b => b._Comment).ToColumn("COMMENT_")
                .Map(b => b._NotMultiSelectable).ToColumn("NOTMULTISELECTABLE")
                .Map(b => b._ValidFrom).ToColumn("GUEVON")
                .Map(b => b._ValidTo).ToColumn("GUEBIS")
                .Map(b => b._ImageID).ToColumn("STAMM_IMAGES_ID")
                .Map(b => b._FileData).ToColumn("FILEDATA")
                .Map(b => b._FileDataStatus).ToColumn("FILEDATAKZ")
                .Map(b => b._CreateDate).ToColumn("REC_DATE")
                .Map(b => b._ModifyDate).ToColumn("CHG_DATE")
                .Map(b => b._Creator).ToColumn("REC_USER")
                .Map(b => b._Modifier).ToColumn("CHG_USER")
                .Map(b => b._flags).ToColumn("FLAGS");
            }

        public static IRowMapper<ConfiguratorAttributeValue> GetFullMap()
            {
            return GetMapContext().Build();
            }

        /// <summary>
        /// Adds the two name columns to the shared base context, so the query feeding this mapper
        /// must supply CreatorName and ModifierName besides the base columns.
        /// </summary>
        public static IRowMapper<ConfiguratorAttributeValue> GetFullMap1()
            {
            return GetMapContext()
                .Map(b => b._CreatorName).ToColumn("CreatorName")
                .Map(b => b._ModifierName).ToColumn("ModifierName")
                .Build();
            }

        public static void FullMap1(this ConfiguratorAttributeValue entity, INullableReader reader)
            {
            // Runs the base mapping first and then sets only the two name fields, so base columns
            // are never read twice.
            entity.FullMap(reader);
            entity._CreatorName = reader.GetNullableString("CreatorName");
            entity._ModifierName = reader.GetNullableString("ModifierName");
            }

        public static void FullMap1(this ConfiguratorAttributeValue entity, DataRow dataRow)
            {
            entity.FullMap1(new NullableDataRowReader(dataRow));
            }

        public static void FullMap(this ConfiguratorAttributeValue entity, DataRow dataRow)
            {
            entity.FullMap(new NullableDataRowReader(dataRow));
            }

        public static void FullMap(this ConfiguratorAttributeValue entity, INullableReader reader)
            {
            // The value key is the only column read with GetGuid; everything else uses nullable
            // getters and may be absent as null.
            entity._AttributeValueID = reader.GetGuid("FO_MERKMALVAL_ID");
            entity._ConfiguratorAttributeID = reader.GetNullableGuid("FO_MERKMALDEF_ID");
            entity._SequentialNumber = reader.GetNullableInt32("LFDW");
            entity._AttributeValue = reader.GetNullableString("MWERT");
            // DEFAU and NOTMULTISELECTABLE stay nullable ints with no conversion to bool, so null
            // and zero remain different values.
            entity._IsDefault = reader.GetNullableInt32("DEFAU");
            entity._Comment = reader.GetNullableString("COMMENT_");
            entity._NotMultiSelectable = reader.GetNullableInt32("NOTMULTISELECTABLE");
            entity._ValidFrom = reader.GetNullableString("GUEVON");
            entity._ValidTo = reader.GetNullableString("GUEBIS");
            entity._ImageID = reader.GetNullableGuid("STAMM_IMAGES_ID");
            // DBNull in FILEDATA yields a null array. Any other value is cast straight to byte[],
            // and that cast throws InvalidCastException if the column holds something else.
            entity._FileData = (reader.IsDBNull("FILEDATA")) ? null : (byte[])reader.GetValue("FILEDATA");
            entity._FileDataStatus = reader.GetNullableInt32("FILEDATAKZ");
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
            entity._Creator = reader.GetNullableGuid("REC_USER");
            entity._Modifier = reader.GetNullableGuid("CHG_USER");
            // FLAGS is stored as a single nullable int; no individual bits are read or interpreted
            // here.
            entity._flags = reader.GetNullableInt32("FLAGS");
            }        
        }        
        
#pragma warning restore 1591, OPENEDGE2563
    }

/*
 * Maps configurator attribute rows onto ConfiguratorAttribute objects. It either builds a
 * FieldMapBuilder field map into an IRowMapper, or uses extension methods that read each column
 * from an INullableReader or a DataRow wrapped in NullableDataRowReader. Both paths cover the same
 * 32 base columns. The variants ending in 1 add the CreatorName and ModifierName columns on top.
 * GetMapContext and FullMap spell out the column list separately, so any column change has to be
 * made in both or the two paths will fill the entity differently.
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

    public static class ConfiguratorAttributeHelper
        {
        /// <summary>
        /// FO_MERKMALGRP_ID is the same column name ConfiguratorAttributeGroupHelper maps as its
        /// group key, and FO_MERKMALDEF_ID is the same name ConfiguratorAttributeValueHelper maps
        /// as a value's attribute reference.
        /// </summary>
        public static IFieldMapBuilderContext<ConfiguratorAttribute> GetMapContext()
            {
            return FieldMapBuilder<ConfiguratorAttribute>.MapNoFields()
                .Map(b => b._ConfiguratorAttributeID).ToColumn("FO_MERKMALDEF_ID")
                .Map(b => b._ConfiguratorID).ToColumn("FO_CONFIGURATORKP_ID")
                .Map(b => b._AttributeGroupID).ToColumn("FO_MERKMALGRP_ID")
                .Map(b => b._SequentialNumber).ToColumn("LFDM")
                .Map(b => b._Name).ToColumn("NAME")
                .Map(b => b._Unit).ToColumn("SYSEINH")
                .Map(b => b._AttributeType).ToColumn("DATTYP")
                .Map(b => b._RangeNumberFrom).ToColumn("RANGEVON")
                .Map(b => b._RangeNumberTo).ToColumn("RANGEBIS")
                .Map(b => b._Format).ToColumn("FORMAT")
                .Map(b => b._DefaultNumber).ToColumn("DEFAUNUM")
                .Map(b => b._ValidFrom).ToColumn("GUEVON")
                .Map(b => b._ValidTo).ToColumn("GUEBIS")
                .Map(b => b._Comment).ToColumn("COMMENT_")
                .Map(b => b._MultiSelect).ToColumn("MULSEL")
                .Map(b => b._RequestClass).ToColumn("REQCLASS")
                .Map(b => b._RequestStatus).ToColumn("REQSTATUS")
                .Map(b => b._Inheritance).ToColumn("SUPERP")
                .Map(b => b._OutputLevel).ToColumn("AUSGLEV")
                .Map(b => b._ImageID).ToColumn("STAMM_IMAGES_ID")
                .Map(b => b._Leading).ToColumn("FUEHREND")
                .Map(b => b._MustFill).ToColumn("MUSTFILL")
                .Map(b => b._SourceConfiguratorID).ToColumn("FREMDTOPFID")
                .Map(b => b._FileData).ToColumn("FILEDATA")
                .Map(b => b._FileDataStatus).ToColumn("FILEDATAKZ")
                .Map(b => b._CreateDate).ToColumn("REC_DATE")
                .Map(b => b._ModifyDate).ToColumn("CHG_DATE")
                .Map(b => b._Creator).ToColumn("REC_USER")
                .Map(b => b._Modifier).ToColumn("CHG_USER")
                .Map(b => b._NoGUI).ToColumn("NOGUI")
                .Map(b => b._DefaultText).ToColumn("DEFAULTTEXT")
                .Map(b => b._Fixed).ToColumn("FIXED");
            }

        public static IRowMapper<ConfiguratorAttribute> GetFullMap()
            {
            return GetMapContext().Build();
            }

        /// <summary>
        /// Extends the shared base context with the two name columns, so the query must join in or
        /// otherwise supply CreatorName and ModifierName for this mapper.
        /// </summary>
        public static IRowMapper<ConfiguratorAttribute> GetFullMap1()
            {
            return GetMapContext()
                .Map(b => b._CreatorName).ToColumn("CreatorName")
                .Map(b => b._ModifierName).ToColumn("ModifierName")
                .Build();
            }

        public static void FullMap1(this ConfiguratorAttribute entity, INullableReader reader)
            {
            // Delegates the 32 base columns to FullMap before setting the names, so both FullMap1
            // overloads stay in step with the base mapping.
            entity.FullMap(reader);
            entity._CreatorName = reader.GetNullableString("CreatorName");
            entity._ModifierName = reader.GetNullableString("ModifierName");
            }

        public static void FullMap1(this ConfiguratorAttribute entity, DataRow dataRow)
            {
            // Converts the DataRow into a NullableDataRowReader and goes through the reader
            // overload, so there is only one column-by-column implementation.
            entity.FullMap1(new NullableDataRowReader(dataRow));
            }

        public static void FullMap(this ConfiguratorAttribute entity, DataRow dataRow)
            {
            entity.FullMap(new NullableDataRowReader(dataRow));
            }

        public static void FullMap(this ConfiguratorAttribute entity, INullableReader reader)
            {
            // Only the attribute key is read with GetGuid rather than a nullable getter, so rows
            // are expected to carry a key while every other column may be null.
            entity._ConfiguratorAttributeID = reader.GetGuid("FO_MERKMALDEF_ID");
            entity._ConfiguratorID = reader.GetNullableGuid("FO_CONFIGURATORKP_ID");
            entity._AttributeGroupID = reader.GetNullableGuid("FO_MERKMALGRP_ID");
            entity._SequentialNumber = reader.GetNullableInt32("LFDM");
            entity._Name = reader.GetNullableString("NAME");
            entity._Unit = reader.GetNullableInt32("SYSEINH");
            entity._AttributeType = reader.GetNullableString("DATTYP");
            // Range bounds and the default number are read as nullable doubles, so a missing bound
            // stays null instead of turning into zero.
            entity._RangeNumberFrom = reader.GetNullableDouble("RANGEVON");
            entity._RangeNumberTo = reader.GetNullableDouble("RANGEBIS");
            entity._Format = reader.GetNullableString("FORMAT");
            entity._DefaultNumber = reader.GetNullableDouble("DEFAUNUM");
            // Validity columns are read as plain nullable strings; no date conversion happens
            // here.
            entity._ValidFrom = reader.GetNullableString("GUEVON");
            entity._ValidTo = reader.GetNullableString("GUEBIS");
            entity._Comment = reader.GetNullableString("COMMENT_");
            // The integer switches from here on stay nullable ints, so a database null is kept
            // distinct from a stored zero.
            entity._MultiSelect = reader.GetNullableInt32("MULSEL");
            entity._RequestClass = reader.GetNullableInt32("REQCLASS");
            entity._RequestStatus = reader.GetNullableInt32("REQSTATUS");
            entity._Inheritance = reader.GetNullableInt32("SUPERP");
            entity._OutputLevel = reader.GetNullableInt32("AUSGLEV");
            entity._ImageID = reader.GetNullableGuid("STAMM_IMAGES_ID");
            entity._Leading = reader.GetNullableInt32("FUEHREND");
            entity._MustFill = reader.GetNullableInt32("MUSTFILL");
            entity._SourceConfiguratorID = reader.GetNullableGuid("FREMDTOPFID");
            // FILEDATA is read through IsDBNull and GetValue instead of a typed getter. DBNull
            // yields a null array, and a non-null value that is not a byte array makes the cast
            // throw an InvalidCastException.
            entity._FileData = (reader.IsDBNull("FILEDATA")) ? null : (byte[])reader.GetValue("FILEDATA");
            entity._FileDataStatus = reader.GetNullableInt32("FILEDATAKZ");
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
            entity._Creator = reader.GetNullableGuid("REC_USER");
            entity._Modifier = reader.GetNullableGuid("CHG_USER");
            entity._NoGUI = reader.GetNullableInt32("NOGUI");
            entity._DefaultText = reader.GetNullableString("DEFAULTTEXT");
            entity._Fixed = reader.GetNullableInt32("FIXED");
            }        
        }        
        
#pragma warning restore 1591, OPENEDGE2563
    }

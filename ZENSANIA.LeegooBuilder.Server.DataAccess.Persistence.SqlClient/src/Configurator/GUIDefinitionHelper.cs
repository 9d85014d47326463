/*
 * Fills GUIDefinition entities from database rows in two ways: a fluent field map built into an
 * IRowMapper, and extension methods that copy columns from an INullableReader or a DataRow into an
 * existing entity. GetMapContext holds the shared column-to-field pairs. GetFullMap builds that
 * context unchanged, while GetFullMap1 adds CreatorName and ModifierName before building. The
 * DataRow overloads wrap the row in a NullableDataRowReader and delegate, and FullMap1 calls
 * FullMap before setting the two name fields. Both paths list the same columns by hand, so a
 * column change has to be made in GetMapContext and in FullMap alike.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using Microsoft.Practices.EnterpriseLibrary.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using System.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configurator
{
    /// <summary>
    /// Summary Description for <see cref="GUIDefinition"/>
    /// </summary>
    public static class GUIDefinitionHelper
    {
        /// <summary>
        /// Baut den fluent MapBuilder für <see cref="GUIDefinition"/> auf.
        /// </summary>
        public static IFieldMapBuilderContext<GUIDefinition> GetMapContext()
        {
            // The chain starts from MapNoFields and names every column explicitly, so it must be
            // kept in step with the reads in FullMap below.
            return FieldMapBuilder<GUIDefinition>
                .MapNoFields()
                .Map(c => c._ConfiguratorGUIDefinitionID).ToColumn("FO_GUIDEFS_ID")
                .Map(c => c._GUIDEFID).ToColumn("GUIDEFID")
                .Map(c => c._ConfiguratorVersionID).ToColumn("FO_CONFIGURATOR_ID")
                .Map(c => c._ObjectName).ToColumn("OBJ_NAME")
                .Map(c => c._ObjectType).ToColumn("OBJ_TYP")
                .Map(c => c._ParentGUIDefinitionID).ToColumn("PARENT")
                .Map(c => c._Left).ToColumn("POSX")
                .Map(c => c._Top).ToColumn("POSY")
                .Map(c => c._Width).ToColumn("SIZEX")
                .Map(c => c._Height).ToColumn("SIZEY")
                .Map(c => c._GUIProperties).ToColumn("PROPERTIES")
                .Map(c => c._ImageID).ToColumn("STAMM_IMAGES_ID")
                .Map(c => c._CreateDate).ToColumn("REC_DATE")
                .Map(c => c._ModifyDate).ToColumn("CHG_DATE")
                .Map(c => c._Creator).ToColumn("REC_USER")
                .Map(c => c._Modifier).ToColumn("CHG_USER")
                .Map(c => c._SequentialNumber).ToColumn("POSI");
        }

        /// <summary>
        /// Baut den vollständigen fluent Mapper für <see cref="GUIDefinition"/> auf.
        /// </summary>
        public static IRowMapper<GUIDefinition> GetFullMap()
        {
            // Differs from GetFullMap1 only in leaving out the CreatorName and ModifierName
            // columns.
            return GetMapContext().Build();
        }

        /// <summary>
        /// Baut den vollständigen fluent Mapper für <see cref="GUIDefinition"/> inklusive Benutzernamen auf.
        /// </summary>
        public static IRowMapper<GUIDefinition> GetFullMap1()
        {
            // A result set used with this mapper has to supply the CreatorName and ModifierName
            // columns in addition to every column of GetMapContext.
            return GetMapContext()
                .Map(c => c._CreatorName)
                    .ToColumn("CreatorName")
                .Map(c => c._ModifierName)
                    .ToColumn("ModifierName")
                .Build();
        }

        /// <summary>
        /// Im Nachhinein gewünscht für spezielle Reader in Abfragen. Führt Erweiterung durch.
        /// </summary>
        public static void FullMap1(this GUIDefinition entity, INullableReader reader)
        {
            // FullMap sets every base column first; it does not write _CreatorName or
            // _ModifierName, so the two lines below only add to its result.
            entity.FullMap(reader);
            entity._CreatorName = reader.GetNullableString("CreatorName");
            entity._ModifierName = reader.GetNullableString("ModifierName");
        }
        /// <summary>
        /// Im Nachhinein gewünscht für spezielle Reader in Abfragen. Führt Erweiterung durch.
        /// </summary>
        public static void FullMap1(this GUIDefinition entity, DataRow dataRow)
        {
            // Wrapping the row lets the DataRow overload reuse the reader logic, so both overloads
            // read the same columns.
            FullMap1(entity, new NullableDataRowReader(dataRow));
        }

        /// <summary>
        /// Füllt die Daten des Objekts anhand der <see cref="DataRow"/>.
        /// </summary>
        public static void FullMap(this GUIDefinition entity, DataRow dataRow) => entity.FullMap(new NullableDataRowReader(dataRow));

        /// <summary>
        /// Füllt die Daten des Objekts anhand des <see cref="INullableReader"/>.
        /// </summary>
        public static void FullMap(this GUIDefinition entity, INullableReader reader)
        {
            // This is the only column read with GetGuid instead of a nullable getter; the rest may
            // yield null values.
            entity._ConfiguratorGUIDefinitionID = reader.GetGuid("FO_GUIDEFS_ID");
            entity._GUIDEFID = reader.GetNullableString("GUIDEFID");
            entity._ConfiguratorVersionID = reader.GetNullableGuid("FO_CONFIGURATOR_ID");
            entity._ObjectName = reader.GetNullableString("OBJ_NAME");
            entity._ObjectType = reader.GetNullableString("OBJ_TYP");
            entity._ParentGUIDefinitionID = reader.GetNullableGuid("PARENT");
            // Positions and sizes pair by axis: POSX feeds _Left and SIZEX feeds _Width, while
            // POSY feeds _Top and SIZEY feeds _Height.
            entity._Left = reader.GetNullableInt32("POSX");
            entity._Top = reader.GetNullableInt32("POSY");
            entity._Width = reader.GetNullableInt32("SIZEX");
            entity._Height = reader.GetNullableInt32("SIZEY");
            entity._GUIProperties = reader.GetNullableString("PROPERTIES");
            entity._ImageID = reader.GetNullableGuid("STAMM_IMAGES_ID");
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
            entity._Creator = reader.GetNullableGuid("REC_USER");
            entity._Modifier = reader.GetNullableGuid("CHG_USER");
            // POSI is stored in _SequentialNumber, matching the last pair in GetMapContext.
            entity._SequentialNumber = reader.GetNullableInt32("POSI");
        }
    }
}

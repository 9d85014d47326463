/*
 * Maps image rows to StammImageItem entities in two ways: declarative row mappers built from one
 * shared column map, and extension methods that copy columns into an existing entity by hand.
 * GetMapContext binds thirteen fields to their columns. GetFullMap builds that map unchanged,
 * GetFullMap1 adds the CreatorName and ModifierName columns, and GetFullMap2 drops the image data,
 * legacy id and audit fields. The FullMap extensions do the same work for a nullable reader or a
 * DataRow, and FullMap1 adds the two name columns on top of FullMap.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Linq;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Images;
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Images {
	/// <summary>
	/// Helper Class for mapping from an IDataRecord to an StammImageItem entity.
	/// </summary>
	public static class StammImageItemHelper {

        /// <summary>
        /// Leaves out six of the shared mappings, keeping id, file type, description, width,
        /// height, hash code and category, for queries that return only those seven columns.
        /// </summary>
        public static IRowMapper<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Images.StammImageItem> GetFullMap2()
        {
            return GetMapContext()
                .DoNotMap(x => x._LegacyImageID)
                .DoNotMap(x => x._ImageData)
                .DoNotMap(x => x._Modifier)
                .DoNotMap(x => x._ModifyDate)
                .DoNotMap(x => x._Creator)
                .DoNotMap(x => x._CreateDate)
                .Build();
        }

        /// <summary>
        /// Starts from MapNoFields, so only the fields listed here are mapped; the other builders
        /// add to or remove from this list.
        /// </summary>
        public static IFieldMapBuilderContext<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Images.StammImageItem> GetMapContext() {

            return
				FieldMapBuilder<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Images.StammImageItem>.
                    MapNoFields().
                        Map(b => b._ImageID).ToColumn("STAMM_IMAGES_ID").
                        Map(b => b._LegacyImageID).ToColumn("IMAGEID").
                        Map(b => b._FileType).ToColumn("FILETYPE").
                        Map(b => b._ImageData).ToColumn("IMAGEDATA").
                        Map(b => b._CreateDate).ToColumn("REC_DATE").
                        Map(b => b._ModifyDate).ToColumn("CHG_DATE").
                        Map(b => b._Creator).ToColumn("REC_USER").
                        Map(b => b._Modifier).ToColumn("CHG_USER").
                        Map(b => b._Description).ToColumn("DESCRIPTION").
                        Map(b => b._Width).ToColumn("WIDTH").
                        Map(b => b._Height).ToColumn("HEIGHT").
                        Map(b => b._HashCode).ToColumn("HASHCODE").
                        Map(b => b._CategoryID).ToColumn("STAMM_CATEGORIES_ID")
                        ;
		}

		public static IRowMapper<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Images.StammImageItem> GetFullMap() {
			return
				GetMapContext().
                    Build()
					;
		}

        /// <summary>
        /// Extends the shared map with the two name columns, so the query must also return
        /// CreatorName and ModifierName.
        /// </summary>
        public static IRowMapper<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Images.StammImageItem> GetFullMap1()
        {
            return
                GetMapContext().
                    Map(b => b._CreatorName).ToColumn("CreatorName").
                    Map(b => b._ModifierName).ToColumn("ModifierName").
                    Build()
                    ;
        }

		/// <summary>
		/// Runs FullMap first, then reads the two name columns, so the reader must contain both.
		/// </summary>
		public static void FullMap1(this ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Images.StammImageItem entity, INullableReader reader) {
			var e = entity;
            e.FullMap(reader);
            e._CreatorName = reader.GetNullableString("CreatorName");
            e._ModifierName = reader.GetNullableString("ModifierName");
		}

		/// <summary>
		/// Wraps the row in NullableDataRowReader so DataRow input goes through the same
		/// reader-based mapping.
		/// </summary>
		public static void FullMap1(this ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Images.StammImageItem entity, global::System.Data.DataRow dataRow) {
			FullMap1(entity, new NullableDataRowReader(dataRow));
		}

		public static void FullMap(this ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Images.StammImageItem entity, global::System.Data.DataRow dataRow) {
			FullMap(entity, new NullableDataRowReader(dataRow));
		}

		public static void FullMap(this ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Images.StammImageItem entity, INullableReader reader) {
			var e = entity;
            // STAMM_IMAGES_ID is read with the non-nullable GetGuid, unlike the other columns.
            e._ImageID = reader.GetGuid("STAMM_IMAGES_ID");
            e.LegacyImageID = reader.GetNullableString("IMAGEID");
            e._FileType = reader.GetNullableInt32("FILETYPE");
            // IMAGEDATA is checked for DB null first and otherwise cast to a byte array, so a null
            // column leaves _ImageData null.
            e._ImageData = reader.IsDBNull("IMAGEDATA") ? null : (byte[]) reader.GetValue("IMAGEDATA");
            e._CreateDate = reader.GetNullableDateTime("REC_DATE");
            e._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
            e._Creator = reader.GetNullableGuid("REC_USER");
            e._Modifier = reader.GetNullableGuid("CHG_USER");
            e._Description = reader.GetNullableString("DESCRIPTION");
            e._Width = reader.GetNullableInt32("WIDTH");
            e._Height = reader.GetNullableInt32("HEIGHT");
            e._HashCode = reader.GetNullableString("HASHCODE");
            e._CategoryID = reader.GetNullableGuid("STAMM_CATEGORIES_ID");
		}
	}
}

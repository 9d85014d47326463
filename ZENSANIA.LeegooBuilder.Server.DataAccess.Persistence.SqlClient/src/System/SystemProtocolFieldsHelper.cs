/*
 * Maps SystemProtocolFields entities to and from database rows, in two parallel ways. One builds a
 * mapper through the field-map builder, and the other is a set of extension methods that copy
 * columns by hand from an INullableReader or a DataRow. Both use the same column names, so a
 * column added or renamed in one must be changed in the other too. The "1" variants add the
 * CreatorName and ModifierName columns on top of the base set. These columns must be present in
 * the source row.
 */
using System.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Linq.Expressions;
using System.Data.Common;

using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.Specification;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System
{
    public static class SystemProtocolFieldsHelper
    {
        /// <summary>
        /// Binds each entity field to its column by expression. The result is unbuilt, so callers
        /// can keep chaining Map calls before Build, as GetFullMap1 does.
        /// </summary>
        public static IFieldMapBuilderContext<SystemProtocolFields> GetMapContext() {
            return FieldMapBuilder<SystemProtocolFields>.MapNoFields()
                	
                    .Map(b=>b._SystemProtocolFieldsID).ToColumn("SYS_PROTOKOLLFIELDS_ID")
                    .Map(b=>b._PropertyName).ToColumn("PROPERTYNAME")
                    .Map(b=>b._Modus).ToColumn("MODUS")
                    .Map(b=>b._Action).ToColumn("ACTION")
                    .Map(b=>b._CreateDate).ToColumn("REC_DATE")
                    .Map(b=>b._ModifyDate).ToColumn("CHG_DATE")
                    .Map(b=>b._Creator).ToColumn("REC_USER")
                    .Map(b=>b._Modifier).ToColumn("CHG_USER")
                    .Map(b=>b._CommentMode).ToColumn("COMMENTMODE");
        }
        public static IRowMapper<SystemProtocolFields> GetFullMap() {
            return GetMapContext().Build();
        }
	    /// <summary>
	    /// Extends the base map with the two name columns, so it needs a result set that returns
	    /// CreatorName and ModifierName next to the table columns.
	    /// </summary>
	    public static IRowMapper<SystemProtocolFields> GetFullMap1() {
            return GetMapContext().
                    Map(b=>b._CreatorName).ToColumn("CreatorName")
                    .Map(b=>b._ModifierName).ToColumn("ModifierName")
            .Build();
        }

	    /// <summary>
	    /// Fills the base fields through FullMap first, then the two name fields. A missing name
	    /// column therefore shows up only after the base fields are set.
	    /// </summary>
	    public static void FullMap1(this SystemProtocolFields entity, INullableReader reader) { 
            entity.FullMap(reader);
            entity._CreatorName = reader.GetNullableString("CreatorName"); 
            entity._ModifierName = reader.GetNullableString("ModifierName"); 
        }
        public static void FullMap1(this SystemProtocolFields entity, DataRow dataRow) {
            entity.FullMap1(new NullableDataRowReader(dataRow));
        }
        public static void FullMap(this SystemProtocolFields entity, DataRow dataRow) {
            entity.FullMap(new NullableDataRowReader(dataRow));
        }
        /// <summary>
        /// Only the ID is read with the non-nullable GetGuid. Every other column goes through a
        /// GetNullable reader.
        /// </summary>
        public static void FullMap(this SystemProtocolFields entity, INullableReader reader) {						 
            entity._SystemProtocolFieldsID = reader.GetGuid("SYS_PROTOKOLLFIELDS_ID"); 
            entity._PropertyName = reader.GetNullableString("PROPERTYNAME"); 
            entity._Modus = reader.GetNullableInt32("MODUS"); 
            entity._Action = reader.GetNullableString("ACTION"); 
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE"); 
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE"); 
            entity._Creator = reader.GetNullableGuid("REC_USER"); 
            entity._Modifier = reader.GetNullableGuid("CHG_USER"); 
            entity._CommentMode = reader.GetNullableInt32("COMMENTMODE"); 
        }			
    }
}

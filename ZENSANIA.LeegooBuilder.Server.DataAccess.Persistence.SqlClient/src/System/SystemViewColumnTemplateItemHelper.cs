/*
 * Maps SystemViewColumnTemplateItem entities to and from database rows. A fluent field map yields
 * IRowMapper instances, and hand-written extension methods copy the same columns from an
 * INullableReader or a DataRow. The two mappings list the same twenty columns under the same names
 * and must be kept in step when one changes. The "1" variants also read CreatorName and
 * ModifierName, so they only work on result sets that include those two columns. The DataRow
 * overloads wrap the row in a NullableDataRowReader and pass it to the reader-based overloads,
 * which do the real work.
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
    public static class SystemViewColumnTemplateItemHelper
    {
        /// <summary>
        /// Field names do not always match column names. For example, _PropertyPath is bound to
        /// PROPERTYNAME and _SequentialNumber to POSI, so look up the column here rather than
        /// guessing it from the property.
        /// </summary>
        public static IFieldMapBuilderContext<SystemViewColumnTemplateItem> GetMapContext() {
            return FieldMapBuilder<SystemViewColumnTemplateItem>.MapNoFields()
                	
                    .Map(b=>b._SystemViewColumnTemplateItemID).ToColumn("SYS_CUSTOMIZEAVAILABLE_ID")
                    .Map(b=>b._ModuleName).ToColumn("MODNAME")
                    .Map(b=>b._ClassName).ToColumn("CLASSNAME")
                    .Map(b=>b._PropertyPath).ToColumn("PROPERTYNAME")
                    .Map(b=>b._TableName).ToColumn("TABNAME")
                    .Map(b=>b._FieldName).ToColumn("FIELDNAME")
                    .Map(b=>b._SequentialNumber).ToColumn("POSI")
                    .Map(b=>b._Rule).ToColumn("RULE")
                    .Map(b=>b._Comment).ToColumn("COMMENT")
                    .Map(b=>b._FieldDataTypeCode).ToColumn("DATATYP")
                    .Map(b=>b._CreateDate).ToColumn("REC_DATE")
                    .Map(b=>b._ModifyDate).ToColumn("CHG_DATE")
                    .Map(b=>b._Creator).ToColumn("REC_USER")
                    .Map(b=>b._Modifier).ToColumn("CHG_USER")
                    .Map(b=>b._IsViewOnly).ToColumn("VIEWONLY")
                    .Map(b=>b._Digits).ToColumn("NACHKOMMASTELLEN")
                    .Map(b=>b._Fixed).ToColumn("FIXED")
                    .Map(b=>b._Status).ToColumn("STATUS")
                    .Map(b=>b._FieldCategory).ToColumn("FIELDCATEGORY")
                    .Map(b=>b._SysCodeFunctionType).ToColumn("SYSCODE_FUNC_TYPE");
        }
        public static IRowMapper<SystemViewColumnTemplateItem> GetFullMap() {
            return GetMapContext().Build();
        }
	    /// <summary>
	    /// Continues the chain from GetMapContext with the two name columns before building.
	    /// Calling Build here instead of in GetMapContext is what lets this extension happen.
	    /// </summary>
	    public static IRowMapper<SystemViewColumnTemplateItem> GetFullMap1() {
            return GetMapContext().
                    Map(b=>b._CreatorName).ToColumn("CreatorName")
                    .Map(b=>b._ModifierName).ToColumn("ModifierName")
            .Build();
        }

	    /// <summary>
	    /// Calls FullMap for the twenty base columns, then sets the two name fields from the same
	    /// reader.
	    /// </summary>
	    public static void FullMap1(this SystemViewColumnTemplateItem entity, INullableReader reader) { 
            entity.FullMap(reader);
            entity._CreatorName = reader.GetNullableString("CreatorName"); 
            entity._ModifierName = reader.GetNullableString("ModifierName"); 
        }
        /// <summary>
        /// Goes through FullMap1 on the reader, so a DataRow gets exactly the same fields as a data
        /// reader.
        /// </summary>
        public static void FullMap1(this SystemViewColumnTemplateItem entity, DataRow dataRow) {
            entity.FullMap1(new NullableDataRowReader(dataRow));
        }
        public static void FullMap(this SystemViewColumnTemplateItem entity, DataRow dataRow) {
            entity.FullMap(new NullableDataRowReader(dataRow));
        }
        /// <summary>
        /// The ID column is read with GetGuid, unlike the rest, which use the nullable getters.
        /// Each other field may come back as null when its column holds DBNull.
        /// </summary>
        public static void FullMap(this SystemViewColumnTemplateItem entity, INullableReader reader) {						 
            entity._SystemViewColumnTemplateItemID = reader.GetGuid("SYS_CUSTOMIZEAVAILABLE_ID"); 
            entity._ModuleName = reader.GetNullableString("MODNAME"); 
            entity._ClassName = reader.GetNullableString("CLASSNAME"); 
            entity._PropertyPath = reader.GetNullableString("PROPERTYNAME"); 
            entity._TableName = reader.GetNullableString("TABNAME"); 
            entity._FieldName = reader.GetNullableString("FIELDNAME"); 
            entity._SequentialNumber = reader.GetNullableInt32("POSI"); 
            entity._Rule = reader.GetNullableString("RULE"); 
            entity._Comment = reader.GetNullableString("COMMENT"); 
            entity._FieldDataTypeCode = reader.GetNullableInt32("DATATYP"); 
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE"); 
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE"); 
            entity._Creator = reader.GetNullableGuid("REC_USER"); 
            entity._Modifier = reader.GetNullableGuid("CHG_USER"); 
            // _IsViewOnly, _Fixed and the other flag-like columns are read as nullable Int32, not
            // bool. They keep whatever integer the column holds.
            entity._IsViewOnly = reader.GetNullableInt32("VIEWONLY"); 
            entity._Digits = reader.GetNullableInt32("NACHKOMMASTELLEN"); 
            entity._Fixed = reader.GetNullableInt32("FIXED"); 
            // _Status is read as a string, while the neighbouring code columns are integers.
            entity._Status = reader.GetNullableString("STATUS"); 
            entity._FieldCategory = reader.GetNullableInt32("FIELDCATEGORY"); 
            entity._SysCodeFunctionType = reader.GetNullableInt32("SYSCODE_FUNC_TYPE"); 
        }			
    }
}

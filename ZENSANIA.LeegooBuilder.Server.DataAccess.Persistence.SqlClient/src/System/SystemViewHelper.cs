/*
 * Maps rows of the table behind SystemView onto the entity's backing fields in two ways.
 * GetMapContext and the two GetFullMap methods build an IRowMapper through the fluent field-map
 * builder. The FullMap extension methods instead fill an existing entity straight from an
 * INullableReader or a DataRow. Each way has a "1" variant that also reads the CreatorName and
 * ModifierName columns, which the base table does not provide. The DataRow overloads wrap the row
 * and delegate to the reader overloads, so there is one reader-based mapping for both kinds of
 * input.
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
    /// <summary>
    /// Row mapping for SystemView, one configured view column with its layout and formatting. The
    /// builder context and FullMap must stay column-for-column identical.
    /// </summary>
    public static class SystemViewHelper
    {
        /// <summary>
        /// MapNoFields starts from an empty map, so only the columns listed in this chain are read.
        /// Each call starts a new chain, and GetFullMap1 appends its two user-name columns to its
        /// own call's result.
        /// </summary>
        public static IFieldMapBuilderContext<SystemView> GetMapContext() {
            return FieldMapBuilder<SystemView>.MapNoFields()
                	
                    .Map(b=>b._SystemViewItemID).ToColumn("SYS_CUSTOMIZEPO_ID")
                    .Map(b=>b._SystemViewHeaderID).ToColumn("SYS_CUSTOMIZEKP_ID")
                    .Map(b=>b._ModuleName).ToColumn("MODNAME")
                    .Map(b=>b._ReferenceName).ToColumn("TABNAME")
                    .Map(b=>b._FieldName).ToColumn("FIELDNAME")
                    .Map(b=>b._Status).ToColumn("STATUS")
                    .Map(b=>b._SequentialNumber).ToColumn("POSI")
                    .Map(b=>b._IsViewOnly).ToColumn("VIEWONLY")
                    .Map(b=>b._PricingRequirement).ToColumn("ANWEISUNG")
                    .Map(b=>b._Digits).ToColumn("NACHKOMMASTELLEN")
                    .Map(b=>b._PricingDialogView).ToColumn("VIEWCODE")
                    .Map(b=>b._DataType).ToColumn("DATATYP")
                    .Map(b=>b._CreateDate).ToColumn("REC_DATE")
                    .Map(b=>b._ModifyDate).ToColumn("CHG_DATE")
                    .Map(b=>b._Creator).ToColumn("REC_USER")
                    .Map(b=>b._Modifier).ToColumn("CHG_USER")
                    .Map(b=>b._ReferenceNumber).ToColumn("TABNO")
                    .Map(b=>b._Fixed).ToColumn("FIXED")
                    .Map(b=>b._FieldCategory).ToColumn("FIELDCATEGORY")
                    .Map(b=>b._Comment).ToColumn("COMMENT")
                    .Map(b=>b._Alignment).ToColumn("ALIGNMENT")
                    .Map(b=>b._FontFormat).ToColumn("FONTFORMAT")
                    .Map(b=>b._Required).ToColumn("REQUIRED")
                    .Map(b=>b._Title).ToColumn("TITLE")
                    .Map(b=>b._EditableAfterRelease).ToColumn("EDITAFTERRELEASE")
                    .Map(b=>b._SysCodeFunctionType).ToColumn("SYSCODE_FUNC_TYPE")
                    .Map(b=>b._FontAttributes).ToColumn("FONT_ATTRIBUTES");
        }
        public static IRowMapper<SystemView> GetFullMap() {
            // Maps only the 27 base columns, so it fits a plain select on the table without the
            // user-name joins.
            return GetMapContext().Build();
        }
	    /// <summary>
	    /// Same as GetFullMap plus the joined user names; the query has to supply CreatorName and
	    /// ModifierName or the mapping cannot read them.
	    /// </summary>
	    public static IRowMapper<SystemView> GetFullMap1() {
            // The two extra columns are query aliases, not table columns, so this mapper needs a
            // statement that selects them under exactly these names.
            return GetMapContext().
                    Map(b=>b._CreatorName).ToColumn("CreatorName")
                    .Map(b=>b._ModifierName).ToColumn("ModifierName")
            .Build();
        }

	    /// <summary>
	    /// Runs FullMap first so the user names are added on top of a fully filled entity.
	    /// </summary>
	    public static void FullMap1(this SystemView entity, INullableReader reader) { 
            entity.FullMap(reader);
            // GetNullableString lets a missing user name map to null instead of failing the row.
            entity._CreatorName = reader.GetNullableString("CreatorName"); 
            entity._ModifierName = reader.GetNullableString("ModifierName"); 
        }
        public static void FullMap1(this SystemView entity, DataRow dataRow) {
            // Wrapping the DataRow in NullableDataRowReader lets DataSet rows reuse the
            // reader-based FullMap1, so both inputs get the same field handling.
            entity.FullMap1(new NullableDataRowReader(dataRow));
        }
        public static void FullMap(this SystemView entity, DataRow dataRow) {
            // Same wrapping as the FullMap1 overload above, for the base columns only.
            entity.FullMap(new NullableDataRowReader(dataRow));
        }
        public static void FullMap(this SystemView entity, INullableReader reader) {						 
            // Read as a non-nullable Guid, so a row without an id cannot be mapped; the header id
            // on the next line may be null.
            entity._SystemViewItemID = reader.GetGuid("SYS_CUSTOMIZEPO_ID"); 
            entity._SystemViewHeaderID = reader.GetNullableGuid("SYS_CUSTOMIZEKP_ID"); 
            entity._ModuleName = reader.GetNullableString("MODNAME"); 
            entity._ReferenceName = reader.GetNullableString("TABNAME"); 
            entity._FieldName = reader.GetNullableString("FIELDNAME"); 
            entity._Status = reader.GetNullableString("STATUS"); 
            // POSI feeds _SequentialNumber as a nullable int, so an unset position stays null
            // rather than becoming 0.
            entity._SequentialNumber = reader.GetNullableInt32("POSI"); 
            // VIEWONLY and the later flag-like columns such as FIXED are read as nullable ints,
            // not bools, so the entity keeps whatever integer is stored.
            entity._IsViewOnly = reader.GetNullableInt32("VIEWONLY"); 
            entity._PricingRequirement = reader.GetNullableString("ANWEISUNG"); 
            entity._Digits = reader.GetNullableInt32("NACHKOMMASTELLEN"); 
            entity._PricingDialogView = reader.GetNullableString("VIEWCODE"); 
            entity._DataType = reader.GetNullableString("DATATYP"); 
            // Both audit dates are nullable, so rows without timestamps still map.
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE"); 
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE"); 
            // REC_USER and CHG_USER hold only user ids. The readable names come only through the
            // "1" variants, which read them from the joined columns.
            entity._Creator = reader.GetNullableGuid("REC_USER"); 
            entity._Modifier = reader.GetNullableGuid("CHG_USER"); 
            entity._ReferenceNumber = reader.GetNullableInt32("TABNO"); 
            entity._Fixed = reader.GetNullableInt32("FIXED"); 
            entity._FieldCategory = reader.GetNullableInt32("FIELDCATEGORY"); 
            entity._Comment = reader.GetNullableString("COMMENT"); 
            // Alignment, Required, Title and EditableAfterRelease are nullable ints, so null stays
            // distinct from zero.
            entity._Alignment = reader.GetNullableInt32("ALIGNMENT"); 
            // FONTFORMAT and FONT_ATTRIBUTES are separate string columns.
            entity._FontFormat = reader.GetNullableString("FONTFORMAT"); 
            entity._Required = reader.GetNullableInt32("REQUIRED"); 
            entity._Title = reader.GetNullableInt32("TITLE"); 
            entity._EditableAfterRelease = reader.GetNullableInt32("EDITAFTERRELEASE"); 
            entity._SysCodeFunctionType = reader.GetNullableInt32("SYSCODE_FUNC_TYPE"); 
            // FONT_ATTRIBUTES is the last of 27 columns. This method and GetMapContext list the
            // same columns in the same order, which keeps a side-by-side check simple when a
            // column is added.
            entity._FontAttributes = reader.GetNullableString("FONT_ATTRIBUTES"); 
        }			
    }
}

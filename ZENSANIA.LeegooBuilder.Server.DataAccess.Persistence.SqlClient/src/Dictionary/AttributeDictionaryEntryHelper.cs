/*
 * Fills AttributeDictionaryEntry objects from rows in two parallel ways. GetMapContext lists
 * field-to-column pairs, and GetFullMap and GetFullMap1 build those pairs into row mappers. The
 * FullMap extension methods copy the same columns by hand from a DataRow or an INullableReader.
 * The "1" variants of both paths add the CreatorName and ModifierName columns on top of the base
 * set, so rows they read must carry those two extra columns.
 */
using System.Data;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using Microsoft.Practices.EnterpriseLibrary.Data;
using ZENSANIA.DataTransfer;
using Z.ExtensionMethods;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Dictionary
{
  public static class AttributeDictionaryEntryHelper
  {
    /// <summary>
    /// Starts from MapNoFields, so only the eight columns chained here are mapped. The context is
    /// returned unbuilt so callers can append more pairs before calling Build.
    /// </summary>
    public static IFieldMapBuilderContext<AttributeDictionaryEntry> GetMapContext()
    {
      return FieldMapBuilder<AttributeDictionaryEntry>.MapNoFields()
                                                           .Map(b => b._AttributeDefitionDictionaryID).ToColumn("STAMM_ATTRDEFDICTIONARY_ID")
                                                           .Map(b => b._LocalAttributeID).ToColumn("STAMM_ATTRDEF_ID")
                                                           .Map(b => b._Language).ToColumn("SPRACHE")
                                                           .Map(b => b._Description).ToColumn("OBJTEXT")
                                                           .Map(b => b._CreateDate).ToColumn("REC_DATE")
                                                           .Map(b => b._ModifyDate).ToColumn("CHG_DATE")
                                                           .Map(b => b._Creator).ToColumn("REC_USER")
                                                           .Map(b => b._Modifier).ToColumn("CHG_USER");
    }

    public static IRowMapper<AttributeDictionaryEntry> GetFullMap()
    {
      return GetMapContext().Build();
    }

    public static IRowMapper<AttributeDictionaryEntry> GetFullMap1()
    {
      // Extends the base chain with the two name columns before building. Rows passed to this
      // mapper need CreatorName and ModifierName besides the eight base columns.
      return GetMapContext().Map(b => b._CreatorName).ToColumn("CreatorName")
                                  .Map(b => b._ModifierName).ToColumn("ModifierName")
                                  .Build();
    }
    public static void FullMap1(this AttributeDictionaryEntry entity, DataRow dataRow)
    {
      // Wraps the DataRow in a NullableDataRowReader so the row and reader overloads share one
      // body.
      entity.FullMap1(new NullableDataRowReader(dataRow));
    }
    public static void FullMap1(this AttributeDictionaryEntry entity, INullableReader reader)
    {
      // Base columns are copied first, and the two name fields are then set on top of them.
      entity.FullMap(reader);
      entity._CreatorName = reader.GetNullableString("CreatorName");
      entity._ModifierName = reader.GetNullableString("ModifierName");
    }

    public static void FullMap(this AttributeDictionaryEntry entity, DataRow dataRow)
    {
      entity.FullMap(new NullableDataRowReader(dataRow));
    }

    public static void FullMap(this AttributeDictionaryEntry entity, INullableReader reader)
    {
      // The ID is read with GetGuid rather than a nullable getter, unlike every other column here,
      // so the row is expected to hold a value in this column.
      entity._AttributeDefitionDictionaryID = reader.GetGuid("STAMM_ATTRDEFDICTIONARY_ID");
      entity._LocalAttributeID = reader.GetNullableGuid("STAMM_ATTRDEF_ID");
      entity._Language = reader.GetNullableString("SPRACHE");
      entity._Description = reader.GetNullableString("OBJTEXT");
      entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
      entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
      entity._Creator = reader.GetNullableGuid("REC_USER");
      entity._Modifier = reader.GetNullableGuid("CHG_USER");
    }
  }
}

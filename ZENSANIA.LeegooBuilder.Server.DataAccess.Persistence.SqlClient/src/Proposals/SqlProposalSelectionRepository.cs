/*
 * Searches attribute definitions and their allowed values in two sets of tables: the STAMM_*
 * attribute tables and the FO_* configurator tables. Each public method takes the Enterprise
 * Library SqlDatabase from DataRepository.Provider and builds a SQL text command. It applies the
 * timeout captured at construction, binds its parameters, and maps each row by property name into
 * a result collection. FindAttributesByDescription picks one of two query texts depending on
 * whether a language is given, and must bind @SPRACHE only in that case. The timeout is the only
 * state kept between calls.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Proposals
{
  // using ZENSANIA.DataTransfer.CoreData.Proposals;
  using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
  using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
  using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
  using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;

  using global::System.Data;
  using global::System.Linq;

  using Microsoft.Practices.EnterpriseLibrary.Data;
  using Microsoft.Practices.EnterpriseLibrary.Data.Sql;

  public class SqlProposalSelectionRepository : IProposalSelectionRepository
  {
    /// <summary>
    /// Read once in the constructor, so a later change to the provider's default timeout does not
    /// reach an existing instance.
    /// </summary>
    private readonly int _commandTimeout;

    public SqlProposalSelectionRepository()
    {
      _commandTimeout =
          DataRepository.Provider.DefaultCommandTimeout;
    }

    public ILeegooBuilderProvider CurrentProvider
    {
      get
      {
        return DataRepository.Provider;
      }
    }

    public FindAttributeInfos FindAttributesByDescription(string description, string language = null)
    {
      var list = new FindAttributeInfos();

      // The cast requires the current database to be a SqlDatabase; any other type throws
      // InvalidCastException here.
      var db = (SqlDatabase)DataRepository.Provider.CurrentDatabase;
      var query = this.GetFindAttributesByDescriptionQuery(language);
      using (var cmd = db.GetSqlStringCommand(query))
      {
        cmd.CommandTimeout = _commandTimeout;
        // Only the language-specific query text contains @SPRACHE, so the parameter is bound only
        // when that text was chosen. The same IsNullOrEmpty test drives both choices, which keeps
        // the query and its parameters in step.
        if (!string.IsNullOrEmpty(language))
        {
          db.AddInParameter(cmd, "@SPRACHE", DbType.String, language);
        }

        // Wrapping the term in % makes LIKE match it anywhere in the name or text, e.g. "volt"
        // becomes "%volt%". A null description concatenates as empty, giving "%%", which matches
        // every non-null value.
        db.AddInParameter(cmd, "@DESCR", DbType.String, "%" + description + "%");

        using (var reader = db.ExecuteReader(cmd))
        using (var nullableReader = new NullableDataReader(reader))
        {
          var mapper = MapBuilder<FindAttributeInfo>
             .MapAllProperties()
             .Build();

          while (nullableReader.Read())
          {
            FindAttributeInfo item = mapper.MapRow(reader);
            list.Add(item);
          }

          return list;
        }
      }
    }

    /// <summary>
    /// Both variants append configurator attributes (Source 1) to STAMM_ATTRDEF attributes (Source
    /// 0). A configurator attribute is taken only through its lowest FO_MERKMALDEF_ID per name, and
    /// only if no STAMM_ATTRDEF row has that name. "order by 1,2" sorts by Source, then Name, so
    /// Source 0 rows come first.
    /// </summary>
    private string GetFindAttributesByDescriptionQuery(string language)
    {
      if (!string.IsNullOrEmpty(language))
      {
        return @"
-- local attributes (specific language)
SELECT distinct 0 as Source, Name, OBJTEXT as Description, Dattyp as AttributeType, RangeVon as RangeNumberFrom, RangeBis as RangeNumberTo,
Range, Format, SYSEINH as Unit, '' as Configurator FROM STAMM_ATTRDEF def, STAMM_ATTRDEFDICTIONARY dic
WHERE (dic.OBJTEXT LIKE @DESCR OR def.Name LIKE @DESCR) and
dic.STAMM_ATTRDEF_ID=def.STAMM_ATTRDEF_ID
and dic.SPRACHE=@SPRACHE
union all  -- global attributes (specific language)
SELECT 1 as Source, def.Name, OBJTEXT as Description, Dattyp as AttributeType, RangeVon as RangeNumberFrom, RangeBis as RangeNumberTo,
'' as Range, Format, SYSEINH as Unit, kp.KFCODE as Configurator FROM FO_MERKMALDEF def, FO_MERKMALDEFDICTIONARY dic, FO_CONFIGURATORKP kp,
(select min(FO_MERKMALDEF_ID) foid, NAME FROM FO_MERKMALDEF GROUP BY NAME having name not in (select name from STAMM_ATTRDEF)) nam
WHERE def.FO_MERKMALDEF_ID = nam.foid and
(dic.OBJTEXT LIKE @DESCR OR def.Name LIKE @DESCR) and
dic.FO_MERKMALDEF_ID=def.FO_MERKMALDEF_ID and def.FO_CONFIGURATORKP_ID=kp.FO_CONFIGURATORKP_ID
and dic.SPRACHE=@SPRACHE
order by 1,2
";
      }
      else
      {
        return @"
-- local attributes (all languages)
SELECT distinct 0 as Source, Name, OBJTEXT as Description, Dattyp as AttributeType, RangeVon as RangeNumberFrom, RangeBis as RangeNumberTo,
Range, Format, SYSEINH as Unit, '' as Configurator FROM STAMM_ATTRDEF def, STAMM_ATTRDEFDICTIONARY dic
WHERE (dic.OBJTEXT LIKE @DESCR OR def.Name LIKE @DESCR) and
dic.STAMM_ATTRDEF_ID=def.STAMM_ATTRDEF_ID
union all  -- global attributes (all languages)
SELECT 1 as Source, def.Name, OBJTEXT as Description, Dattyp as AttributeType, RangeVon as RangeNumberFrom, RangeBis as RangeNumberTo,
'' as Range, Format, SYSEINH as Unit, kp.KFCODE as Configurator FROM FO_MERKMALDEF def, FO_MERKMALDEFDICTIONARY dic, FO_CONFIGURATORKP kp,
(select min(FO_MERKMALDEF_ID) foid, NAME FROM FO_MERKMALDEF GROUP BY NAME having name not in (select name from STAMM_ATTRDEF)) nam
WHERE def.FO_MERKMALDEF_ID = nam.foid and
(dic.OBJTEXT LIKE @DESCR OR def.Name LIKE @DESCR) and
dic.FO_MERKMALDEF_ID=def.FO_MERKMALDEF_ID and def.FO_CONFIGURATORKP_ID=kp.FO_CONFIGURATORKP_ID
order by 1,2
";
      }
    }

    public FindAttributeValueInfos GetAttributeValuesByName(string attributeName, string language)
    {
      var list = new FindAttributeValueInfos();

      var db = (SqlDatabase)DataRepository.Provider.CurrentDatabase;

      // The first branch needs a dictionary row in the requested language. The second left-joins,
      // so configurator values without text in that language still appear, with a null
      // Description. UNION also drops rows that are identical across the two branches.
      using (var cmd = db.GetSqlStringCommand(
          @"SELECT 0 as Source, v.[MWERT] as Value, dic.[OBJTEXT] as Description, def.Name as AttributeName FROM [dbo].[STAMM_ATTRDEF] def, [dbo].[STAMM_ATTRRANGEVAL] v, [dbo].[STAMM_ATTRRANGEVALDICTIONARY] dic
WHERE v.STAMM_ATTRDEF_ID=def.STAMM_ATTRDEF_ID and def.NAME=@NAME
and dic.STAMM_ATTRRANGEVAL_ID=v.STAMM_ATTRRANGEVAL_ID 
and dic.SPRACHE=@SPRACHE 
union
SELECT distinct 1 as Source, v.[MWERT] as Value, dic.[OBJTEXT] as Description, def.Name as AttributeName FROM [dbo].[FO_MERKMALDEF] def, [dbo].[FO_MERKMALVAL] v LEFT JOIN [dbo].[FO_MERKMALVALDICTIONARY] dic
ON v.FO_MERKMALVAL_ID=dic.FO_MERKMALVAL_ID and dic.SPRACHE=@SPRACHE WHERE def.NAME=@NAME and def.FO_MERKMALDEF_ID=v.FO_MERKMALDEF_ID  
"))
      {
        cmd.CommandTimeout = _commandTimeout;
        db.AddInParameter(cmd, "@SPRACHE", DbType.String, language);
        db.AddInParameter(cmd, "@NAME", DbType.String, attributeName);

        using (var reader = db.ExecuteReader(cmd))
        using (var nullableReader = new NullableDataReader(reader))
        {
          var mapper = MapBuilder<FindAttributeValueInfo>
             .MapAllProperties()
             .Build();

          while (nullableReader.Read())
          {
            FindAttributeValueInfo item = mapper.MapRow(reader);

            // Falls back to the raw value so untranslated entries still show text, e.g. value
            // "230" with no dictionary text gets Description "230".
            if (string.IsNullOrEmpty(item.Description))
            {
              item.Description = item.Value;
            }

            // Compares rows after the fallback above, on Value, Description and AttributeName but
            // not Source. When a Source 0 row and a Source 1 row match on those fields, only the
            // first one read is kept. Any scans the whole list for each row, so the loop grows
            // quadratically with the number of rows.
            if (!list.Any(x => x.Value == item.Value && x.Description == item.Description && x.AttributeName == item.AttributeName))
            {
              list.Add(item);
            }
          }

          return list;
        }
      }
    }
  }
}

/*
 * Describes a person search. Direct equality and LIKE clauses on person columns are joined with
 * AND, and a custom clause excludes chosen contact IDs. FilterPersonByCompanyID adds an exact
 * match on the owning company's Guid.
 */
using System.Runtime.Serialization;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData
{
  // ****************************
  // Begin of Class Person
  // ****************************

  // Alle Personenabfrage-Parameter
  [DataContract]
  public class FilterPerson : FilterQuery
  {
    /// <summary>
    /// Sorts by the PERSONID column unless OrderBy is changed.
    /// </summary>
    public FilterPerson()
    {
      OrderBy = "PERSONID";
    }

    #region FilterPerson Properties
    [DataMember]
    [FilterQueryClause(DbField = "TYPE", DbTable = "", EqualityOperator = EqualityOperatorType.Equal, LogicalOperator = LogicalOperatorType.And)]
    public int? PersonType { get; set; }

    [DataMember]
    [FilterQueryClause(DbField = "GESCHLECHT", DbTable = "", EqualityOperator = EqualityOperatorType.Equal, LogicalOperator = LogicalOperatorType.And)]
    public int? Gender { get; set; }

    [DataMember]
    [FilterQueryClause(DbField = "NAME", DbTable = "", EqualityOperator = EqualityOperatorType.Like, LogicalOperator = LogicalOperatorType.And)]
    public string Name { get; set; }
    
    [DataMember]
    [FilterQueryClause(DbField = "VORNAME", DbTable = "", EqualityOperator = EqualityOperatorType.Like, LogicalOperator = LogicalOperatorType.And)]
    public string FirstName { get; set; }
    
    [DataMember]
    [FilterQueryClause(DbField = "NAMESC", DbTable = "", EqualityOperator = EqualityOperatorType.Like, LogicalOperator = LogicalOperatorType.And)]
    public string ShortName { get; set; }
    
    /// <summary>
    /// Compares STATUS directly for equality, so rows with a null STATUS never match a set value.
    /// </summary>
    [DataMember]
    [FilterQueryClause(DbField = "STATUS", DbTable = "", EqualityOperator = EqualityOperatorType.Equal, LogicalOperator = LogicalOperatorType.And)]
    public int? IsActive { get; set; }
    
    [DataMember]
    [FilterQueryClause(DbField = "ABT", DbTable = "", EqualityOperator = EqualityOperatorType.Like, LogicalOperator = LogicalOperatorType.And, Order = 1)]
    public string Department { get; set; }

    [DataMember]
    [CustomFilterQueryClause(UseNullValue = true, MethodGetWhere = "GetExcludePersonIDsWhereClause", Order = 2)]
    public List<Guid> ExcludePersonIDs { get; set; }
    #endregion

    #region Assign
    /// <summary>
    /// The source must be a FilterPerson, otherwise filter is null. The list reference is shared,
    /// not copied.
    /// </summary>
    public override void Assign(FilterQuery source)
    {
      base.Assign(source);
      var filter = source as FilterPerson;
      ExcludePersonIDs = filter.ExcludePersonIDs;
    }

    #endregion

    /// <summary>
    /// For example, two Guids give STAMM_KONTAKT_ID_1 and STAMM_KONTAKT_ID_2 with matching values.
    /// The column is qualified with STAMM_KONTAKT. A null or empty list gives null, so no condition
    /// is added.
    /// </summary>
    public CustomWhereClause GetExcludePersonIDsWhereClause()
    {
      CustomWhereClause result = null;

      if (ExcludePersonIDs?.Count > 0)
      {
        result = new CustomWhereClause();
        int indexParam = 0;
        var paramNames = ExcludePersonIDs.Select(x => string.Format("STAMM_KONTAKT_ID_{0}", ++indexParam)).ToArray();
        result.WhereClause = "(not (STAMM_KONTAKT.STAMM_KONTAKT_ID in (" + string.Join(",", paramNames.Select(x => DataProvider.SqlParameterSymbol + x)) + ")))";
        result.ParamsName = paramNames;
        // Cast<object> is needed because ToArray on a List<Guid> yields Guid[], which cannot be
        // used as object[]: array covariance does not apply to value types.
        result.ParamsValue = ExcludePersonIDs.Cast<object>().ToArray();
      }

      return result;
    }
  }
  // ****************************
  // End of Class Person
  // ****************************

  public class FilterPersonByCompanyID : FilterPerson
  {
    #region FilterPersonByCompanyID Properties
    /// <summary>
    /// Matches STAMM_FIRMA_ID exactly. Unlike the inherited properties, it carries no DataMember
    /// attribute.
    /// </summary>
    [FilterQueryClause(DbField = "STAMM_FIRMA_ID", DbTable = "", EqualityOperator = EqualityOperatorType.Equal, LogicalOperator = LogicalOperatorType.And)]
    public Guid? CompanyID { get; set; }
    #endregion
  }
}

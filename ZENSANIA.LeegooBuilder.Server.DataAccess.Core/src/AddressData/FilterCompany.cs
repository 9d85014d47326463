/*
 * Describes a company search. Properties marked with FilterQueryClause compare a column by
 * equality or LIKE and are joined with AND. Properties marked with CustomFilterQueryClause name a
 * Get…WhereClause method that returns a parameterized CustomWhereClause. Placeholders are built
 * from DataProvider.SqlParameterSymbol plus a parameter name. Each method returns null when its
 * property is unset, which gives no condition for that property. The Order values on the
 * attributes place the Zip, IsPassive and exclusion clauses.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData
{
  // ****************************
  // Begin of Class Company
  // ****************************

  // Alle Firmenabfrage-Parameter
  [DataContract]
  public class FilterCompany : FilterQuery
  {    
    /// <summary>
    /// Sorts by the FIRMAID column unless OrderBy is changed.
    /// </summary>
    public FilterCompany()
    {
      OrderBy = "FIRMAID";
    }
    

    #region FilterCompany Properties
    [DataMember]
    [FilterQueryClause(DbField = "FIRMAART", DbTable = "", EqualityOperator = EqualityOperatorType.Equal, LogicalOperator = LogicalOperatorType.And)]
    public int? CompanyType { get; set; }

    /// <summary>
    /// Backing field for IsInterestedParty, the only property in this class that raises a
    /// property-changed notification when set.
    /// </summary>
    private bool? _IsInterestedParty;
    [DataMember]
    [CustomFilterQueryClause(UseNullValue = true, MethodGetWhere = "GetIsInterestedPartyWhereClause", LogicalOperator = LogicalOperatorType.And)]
    public bool? IsInterestedParty
    {
      get { return _IsInterestedParty; }
      set
      {
        _IsInterestedParty = value;
        RaisePropertyChanged("IsInterestedParty");
      }
    }

    [DataMember]
    [FilterQueryClause(DbField = "LAND", DbTable = "", EqualityOperator = EqualityOperatorType.Equal, LogicalOperator = LogicalOperatorType.And)]
    public int? Country { get; set; }
    
    [DataMember]
    [FilterQueryClause(DbField = "FIRMAID", DbTable = "", EqualityOperator = EqualityOperatorType.Like, LogicalOperator = LogicalOperatorType.And)]
    public string CompanyID { get; set; }
    
    [DataMember]
    [FilterQueryClause(DbField = "MATCHCODE", DbTable = "", EqualityOperator = EqualityOperatorType.Like, LogicalOperator = LogicalOperatorType.And)]
    public string MatchCode { get; set; }
    
    [DataMember]
    [FilterQueryClause(DbField = "NAME1", DbTable = "", EqualityOperator = EqualityOperatorType.Like, LogicalOperator = LogicalOperatorType.And)]
    public string Name { get; set; }
    
    [DataMember]
    [FilterQueryClause(DbField = "ORT", DbTable = "", EqualityOperator = EqualityOperatorType.Like, LogicalOperator = LogicalOperatorType.And)]
    public string Town { get; set; }
    
    [DataMember]
    [FilterQueryClause(DbField = "PLZ", DbTable = "", EqualityOperator = EqualityOperatorType.Like, Order = 1, LogicalOperator = LogicalOperatorType.And)]
    public string Zip { get; set; }
    
    /// <summary>
    /// Goes through GetIsPassiveWhereClause instead of a plain comparison so that a null STATUS can
    /// be treated as 0.
    /// </summary>
    [DataMember]
    [CustomFilterQueryClause(UseNullValue = true, MethodGetWhere = "GetIsPassiveWhereClause", LogicalOperator = LogicalOperatorType.And, Order = 2)]
    public int? IsPassive { get; set; }

    [DataMember]
    [CustomFilterQueryClause(UseNullValue = true, MethodGetWhere = "GetExcludeCompanyIDsWhereClause", Order = 3)]
    public List<string> ExcludeCompanyIDs { get; set; }
    #endregion

    #region Assign
    /// <summary>
    /// The source must be a FilterCompany, otherwise filter is null. The exclusion list is copied
    /// by reference, so later changes to it show up in both filters.
    /// </summary>
    public override void Assign(FilterQuery source)
    {
      base.Assign(source);
      var filter = source as FilterCompany;

      IsInterestedParty = filter.IsInterestedParty;
      ExcludeCompanyIDs = filter.ExcludeCompanyIDs;
    }

    #endregion
    
    /// <summary>
    /// Keeps rows whose STATUS differs from IsPassive. For example, IsPassive = 1 keeps rows with
    /// STATUS null, 0 or 2 and drops rows with STATUS 1.
    /// </summary>
    public CustomWhereClause GetIsPassiveWhereClause()
    {
      CustomWhereClause result = null;

      if (IsPassive.HasValue)
      {
        result = new CustomWhereClause();
        // ISNULL turns a missing STATUS into 0 before the comparison, so such rows match whenever
        // IsPassive is not 0.
        result.WhereClause = string.Format("ISNULL(STATUS, 0) <> {0}STATUS", DataProvider.SqlParameterSymbol);
        result.ParamsName = new string[] {"STATUS"};
        result.ParamsValue = new object[] { IsPassive };
      }

      return result;
    }

    /// <summary>
    /// Three cases: null adds no condition, true matches INTERESSENTP equal to true, and false
    /// matches every row where it is not true, including rows where it is null.
    /// </summary>
    public CustomWhereClause GetIsInterestedPartyWhereClause()
    {
      CustomWhereClause result = null;

      if (IsInterestedParty.HasValue)
      {
        if (IsInterestedParty.Value)
        {
          result = new CustomWhereClause();
          result.WhereClause = string.Format("INTERESSENTP = {0}INTERESSENTP", DataProvider.SqlParameterSymbol);
          result.ParamsName = new string[] { "INTERESSENTP" };
          result.ParamsValue = new object[] { IsInterestedParty };
        }
        else
        {
          result = new CustomWhereClause();
          // In SQL, NOT over a comparison with NULL is unknown and drops the row, so rows with a
          // null INTERESSENTP are added explicitly. The parameter is bound to true while the
          // comparison is negated.
          result.WhereClause = "(not (INTERESSENTP=" + DataProvider.SqlParameterSymbol + "INTERESSENTP) or (INTERESSENTP is null))";
          result.ParamsName = new string[] { "INTERESSENTP" };
          result.ParamsValue = new object[] { true };
        }
      }

      return result;
    }

    /// <summary>
    /// Adds one parameter per excluded ID. For example, ["A","B"] gives the names FIRMAID_1 and
    /// FIRMAID_2, the clause (not (FIRMAID in (pFIRMAID_1,pFIRMAID_2))) where p is the parameter
    /// symbol, and the values A and B. A null or empty list gives null.
    /// </summary>
    public CustomWhereClause GetExcludeCompanyIDsWhereClause()
    {
      CustomWhereClause result = null;

      if (ExcludeCompanyIDs?.Count > 0)
      {
        result = new CustomWhereClause();
        int indexParam = 0;
        // The counter goes up inside the lambda, and ToArray runs it exactly once. Numbering
        // therefore starts at 1 and each name lines up with the value at the same position in
        // ParamsValue.
        var paramNames = ExcludeCompanyIDs.Select(x => string.Format("FIRMAID_{0}", ++indexParam)).ToArray();
        result.WhereClause = "(not (FIRMAID in (" + string.Join(",", paramNames.Select(x => DataProvider.SqlParameterSymbol + x)) + ")))";
        result.ParamsName = paramNames;
        result.ParamsValue = ExcludeCompanyIDs.ToArray();
      }

      return result;
    }
  }
  // ****************************
  // End of Class Company
  // ****************************
}

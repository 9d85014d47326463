/*
 * Describes a company search as a FilterQuery. Each public property carries a FilterQueryClause
 * attribute that names a database field, a comparison and a logical operator, and each is a data
 * member. The numeric criteria are nullable ints compared with Equal, the text criteria are
 * strings compared with Like, and STATUS is compared with NotEqual. The constructor gives
 * IsPassive a starting value, and every other property starts out null.
 */
using System;
using System.Runtime.Serialization;
using System.Linq.Expressions;

using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData
{
    #region Filters

    [DataContract]
    public class FilterCompanySelection : FilterQuery
    {
        /// <summary>
        /// IsPassive is given 1 here instead of being left null, so a freshly built filter already
        /// holds a value for its STATUS NotEqual clause. A caller can still overwrite it or clear
        /// it.
        /// </summary>
        public FilterCompanySelection()
        {
            IsPassive = 1;
        }

        /// <summary>
        /// CompanyType1 opens a round bracket and carries Or, and CompanyType2 closes it with And,
        /// so the two FIRMAART comparisons are declared as one bracketed group.
        /// </summary>
        [DataMember]
        [FilterQueryClause(DbTable = "", RoundBracket = RoundBracketType.Open, DbField = "FIRMAART", EqualityOperator = EqualityOperatorType.Equal, LogicalOperator = LogicalOperatorType.Or)]
        public global::System.Int32? CompanyType1 { get; set; }

        [DataMember]
        [FilterQueryClause(DbTable = "", DbField = "FIRMAART", EqualityOperator = EqualityOperatorType.Equal, RoundBracket = RoundBracketType.Close, LogicalOperator = LogicalOperatorType.And)]
        public global::System.Int32? CompanyType2 { get; set; }

        [DataMember]
        [FilterQueryClause(DbTable = "", DbField = "INTERESSENTP", EqualityOperator = EqualityOperatorType.Equal, LogicalOperator = LogicalOperatorType.And)]
        public global::System.Int32? IsInterestedParty { get; set; }

        [DataMember]
        [FilterQueryClause(DbTable = "", DbField = "LAND", EqualityOperator = EqualityOperatorType.Equal, LogicalOperator = LogicalOperatorType.And)]
        public global::System.Int32? Country { get; set; }

        [DataMember]
        [FilterQueryClause(DbTable = "", DbField = "FIRMAID", EqualityOperator = EqualityOperatorType.Like, LogicalOperator = LogicalOperatorType.And)]
        public String CompanyID { get; set; }

        [DataMember]
        [FilterQueryClause(DbTable = "", DbField = "MATCHCODE", EqualityOperator = EqualityOperatorType.Like, LogicalOperator = LogicalOperatorType.And)]
        public String MatchCode { get; set; }

        [DataMember]
        [FilterQueryClause(DbTable = "", DbField = "NAME1", EqualityOperator = EqualityOperatorType.Like, LogicalOperator = LogicalOperatorType.And)]
        public String Name { get; set; }

        [DataMember]
        [FilterQueryClause(DbTable = "", DbField = "ORT", EqualityOperator = EqualityOperatorType.Like, LogicalOperator = LogicalOperatorType.And)]
        public String Town { get; set; }

        /// <summary>
        /// Zip and IsPassive are the only clauses given an Order, 1 and 2. IsPassive is also the
        /// only clause that declares no LogicalOperator.
        /// </summary>
        [DataMember]
        [FilterQueryClause(DbTable = "", DbField = "PLZ", EqualityOperator = EqualityOperatorType.Like, Order = 1, LogicalOperator = LogicalOperatorType.And)]
        public String Zip { get; set; }

        [DataMember]
        [FilterQueryClause(DbTable = "", DbField = "STATUS", EqualityOperator = EqualityOperatorType.NotEqual, Order = 2)]
        public global::System.Int32? IsPassive { get; set; }
    }

    #endregion

}

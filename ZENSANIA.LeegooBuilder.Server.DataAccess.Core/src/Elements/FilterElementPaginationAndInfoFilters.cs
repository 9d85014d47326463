/*
 * Declares the filters used to query elements: a pagination filter, and a chain of info filters
 * built on FilterQuery that add language, user-rights and element-state conditions. A property
 * either maps straight to a column through FilterQueryClause or names, as a string in
 * CustomFilterQueryClause, a method that returns a CustomWhereClause. That clause is SQL text plus
 * parallel ParamsName and ParamsValue arrays, whose names must match the placeholders built from
 * DataProvider.SqlParameterSymbol. Each builder reads the current property value and returns
 * either a clause or null. All conditions are joined with AND, and the three derived filters
 * repeat the same priced and lock builders, differing only in how they exclude kit roots.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.ComponentModel;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements
{
    using global::System;
    using global::System.Xml.Serialization;
    using global::System.Runtime.Serialization;
    using global::System.ComponentModel;
    
    
    /// <summary>
    /// Adds a page number and a rows-per-page count to FilterElement; both are plain stored longs
    /// with no range checks, so zero or negative values pass through as given.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute()]
    public class FilterElementPagination : ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements.FilterElement {
        
        private long PageNumberField;
        
        private long RowsPerPageField;
        
        /// <summary>
        /// Each pagination filter built in code starts with the inherited NotCheckMaxRowNumber set
        /// to true; DataContractSerializer does not run constructors, so this default is not
        /// applied when an instance is deserialized.
        /// </summary>
        public FilterElementPagination() {
            this.NotCheckMaxRowNumber = true;
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public long PageNumber {
            get {
                return this.PageNumberField;
            }
            set {
                this.PageNumberField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public long RowsPerPage {
            get {
                return this.RowsPerPageField;
            }
            set {
                this.RowsPerPageField = value;
            }
        }
    }



    
    /// <summary>
    /// Adds a Language value to FilterQuery and carries it through Assign and Clone, so copies of
    /// any derived filter keep the language.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute()]
    public class FilterElementInfoBase : FilterQuery {
        
        private string LanguageField;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Language {
            get {
                return this.LanguageField;
            }
            set {
                this.LanguageField = value;
            }
        }
        
        /// <summary>
        /// The source must be a FilterElementInfoBase or a subclass of it; for any other
        /// FilterQuery the cast throws InvalidCastException. The base fields are copied first, then
        /// Language.
        /// </summary>
        public override void Assign(FilterQuery source) {
            base.Assign(source);
            this.Language = ((FilterElementInfoBase)(source)).Language;
        }
        
        /// <summary>
        /// Relies on base.Clone returning an instance of this runtime type; otherwise the as cast
        /// gives null and setting Language throws NullReferenceException.
        /// </summary>
        public override object Clone() {
            FilterElementInfoBase res = (FilterElementInfoBase)(base.Clone() as FilterElementInfoBase);
            res.Language = this.Language;
            return res;
        }
    }



    
    /// <summary>
    /// Adds user-rights conditions. Business field and department map straight to columns, while
    /// OwnEmpty and OwnBusinessFieldOfProductGroup build their SQL through named methods; all of
    /// them join with AND.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute()]
    public class FilterElementInfoBaseAwareUserRights : FilterElementInfoBase, IAwareUserRightsFilterElementBase {
        
        private int? _OwnBusinessField;
        
        private int? _OwnDepartment;
        
        private int? _OwnBusinessFieldOfProductGroup;
        
        /// <summary>
        /// The attribute names GetOwnEmptyWhereClause as a string, so renaming the method means
        /// changing this string too; UseNullValue is false here, while every other custom clause in
        /// this file sets it to true.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [CustomFilterQueryClause(UseNullValue=false, MethodGetWhere="GetOwnEmptyWhereClause", LogicalOperator=LogicalOperatorType.And)]
        public bool OwnEmpty {
            get;
            set;
        }
        
        /// <summary>
        /// When OwnEmpty is true, it compares STAMM_BASE_ID with a Guid newly generated on each
        /// call; no stored id can be expected to equal a fresh random Guid, so the condition
        /// matches no rows. When OwnEmpty is false, it returns null and gives no clause.
        /// </summary>
        public CustomWhereClause GetOwnEmptyWhereClause() {
            CustomWhereClause cwc = null;
            if (this.OwnEmpty) {
                cwc = new CustomWhereClause();
                // The placeholder is DataProvider.SqlParameterSymbol followed by the name, and
                // that name must equal the ParamsName entry at the same index; every builder in
                // this file follows this pattern.
                cwc.WhereClause = ("_main.STAMM_BASE_ID = " + (DataProvider.SqlParameterSymbol + "STAMM_BASE_ID"));
                cwc.ParamsName = new string[] {
                        "STAMM_BASE_ID"};
                cwc.ParamsValue = new object[] {
                        global::System.Guid.NewGuid()};
            }
            return cwc;
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [FilterQueryClause(DbField="BUSIFIELD", DbTable="_main", EqualityOperator=EqualityOperatorType.Equal, LogicalOperator=LogicalOperatorType.And)]
        public int? OwnBusinessField {
            get {
                return this._OwnBusinessField;
            }
            // Each setter passes the property name to RaisePropertyChanged as a literal string, so
            // the string has to follow any rename of the property.
            set {
                this._OwnBusinessField = value;
                this.RaisePropertyChanged("OwnBusinessField");
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [FilterQueryClause(DbField="DEPARTMENT", DbTable="", EqualityOperator=EqualityOperatorType.Equal, LogicalOperator=LogicalOperatorType.And)]
        public int? OwnDepartment {
            get {
                return this._OwnDepartment;
            }
            set {
                this._OwnDepartment = value;
                this.RaisePropertyChanged("OwnDepartment");
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [CustomFilterQueryClause(UseNullValue=true, MethodGetWhere="GetProductGroupIDWhereClause", LogicalOperator=LogicalOperatorType.And)]
        public int? OwnBusinessFieldOfProductGroup {
            get {
                return this._OwnBusinessFieldOfProductGroup;
            }
            set {
                this._OwnBusinessFieldOfProductGroup = value;
                this.RaisePropertyChanged("OwnBusinessFieldOfProductGroup");
            }
        }
        
        /// <summary>
        /// Keeps only elements whose product group, looked up in STAMM_PRODGRP, has a BUSIFIELD
        /// equal to the value; for example, 3 keeps elements in product groups of business field 3.
        /// A null value returns no clause.
        /// </summary>
        public CustomWhereClause GetProductGroupIDWhereClause() {
            CustomWhereClause res = null;
            if (this.OwnBusinessFieldOfProductGroup.HasValue) {
                res = new CustomWhereClause();
                res.WhereClause = string.Concat("_main.STAMM_PRODGRP_ID in (SELECT STAMM_PRODGRP_ID FROM STAMM_PRODGRP WHERE BUSIFIELD = ", DataProvider.SqlParameterSymbol, "BUSIFIELD)");
                res.ParamsName = new string[] {
                        "BUSIFIELD"};
                res.ParamsValue = new object[] {
                        this.OwnBusinessFieldOfProductGroup};
            }
            return res;
        }
    }



    
    /// <summary>
    /// Element filter that by default keeps unpriced, unlocked elements ordered by MATNR, and whose
    /// kit clause excludes any element that appears in a STAMM_BAUKASTEN row with PAREN null.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute()]
    public class FilterElementInfoWhereNotPricedAndNotMasterStructure : FilterElementInfoBaseAwareUserRights {
        
        private global::System.Nullable<bool> _IsPricedItem;
        
        private global::System.Nullable<bool> _WithGeneralLock;
        
        /// <summary>
        /// Setting IsPricedItem and WithGeneralLock to false switches both conditions on; a caller
        /// sets them to null to make their builders return null instead.
        /// </summary>
        public FilterElementInfoWhereNotPricedAndNotMasterStructure() {
            this.OrderBy = "MATNR";
            this.IsPricedItem = false;
            this.WithGeneralLock = false;
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [CustomFilterQueryClause(UseNullValue=true, MethodGetWhere="GetInternalElementIDWhereClause", LogicalOperator=LogicalOperatorType.And)]
        public global::System.Nullable<global::System.Guid> InternalElementID {
            get;
            set;
        }

        /// <summary>
        /// Builds the exclusion on every call. Without InternalElementID it is the bare NOT IN with
        /// empty parameter arrays; with one, that element is let back in through an OR. For
        /// example, a kit root X would be excluded, but setting InternalElementID to X keeps it.
        /// </summary>
        public CustomWhereClause GetInternalElementIDWhereClause() {
            var cwc = new CustomWhereClause();
            var whereClause = "_main.STAMM_BASE_ID NOT IN(SELECT STAMM_BASE_ID FROM STAMM_BAUKASTEN WHERE PAREN IS NULL)";
            if (!InternalElementID.HasValue)
            {
                cwc.WhereClause = whereClause;
                cwc.ParamsName = new string[0];
                cwc.ParamsValue = new object[0];
            }
            else 
            { 
                // The parentheses keep the OR together when this clause is joined with AND to the
                // other conditions.
                cwc.WhereClause = string.Format("({0} OR _main.STAMM_BASE_ID = @STAMM_BASE_ID)", whereClause);
                cwc.ParamsName = new[] { "STAMM_BASE_ID" };
                cwc.ParamsValue = new object[] { InternalElementID };
            }
            return cwc;
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [CustomFilterQueryClause(UseNullValue=true, MethodGetWhere="GetIsPricedItemWhereClause", LogicalOperator=LogicalOperatorType.And)]
        public global::System.Nullable<bool> IsPricedItem {
            get {
                return this._IsPricedItem;
            }
            set {
                this._IsPricedItem = value;
                this.RaisePropertyChanged("IsPricedItem");
            }
        }
        
        /// <summary>
        /// Handles three cases. Null gives no clause. True keeps rows whose GEPREIST, with null
        /// read as 0, equals true. False negates that same test: for a null GEPREIST, isNULL gives
        /// 0, the test 0 = true fails, and NOT makes it pass, so the row counts as unpriced.
        /// </summary>
        public CustomWhereClause GetIsPricedItemWhereClause() {
            CustomWhereClause res = null;
            if (this.IsPricedItem.HasValue) {
                if (this.IsPricedItem.Value) {
                    res = new CustomWhereClause();
                    res.WhereClause = string.Format("isNULL(GEPREIST,0) = {0}GEPREIST", DataProvider.SqlParameterSymbol);
                    res.ParamsName = new string[] { "GEPREIST" };
                    res.ParamsValue = new object[] { this.IsPricedItem };
                }
                else {
                    res = new CustomWhereClause();
                    res.WhereClause = FilterBaseFormatter.UnaryOperatorToSql(UnaryOperatorType.Not, string.Format("isNULL(GEPREIST,0) = {0}GEPREIST", DataProvider.SqlParameterSymbol));
                    res.ParamsName = new string[] { "GEPREIST" };
                    // The parameter stays true in the false branch because the NOT, not the value,
                    // inverts the test.
                    res.ParamsValue = new object[] { true};
                }
            }
            return res;
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [CustomFilterQueryClause(UseNullValue=true, MethodGetWhere="GetWithGeneralLockWhereClause", LogicalOperator=LogicalOperatorType.And)]
        public global::System.Nullable<bool> WithGeneralLock {
            get {
                return this._WithGeneralLock;
            }
            set {
                this._WithGeneralLock = value;
                this.RaisePropertyChanged("WithGeneralLock");
            }
        }
        
        /// <summary>
        /// Compares one character of FLAGS, taken with the provider's Substring function, against
        /// the parameter. A null WithGeneralLock gives no clause.
        /// </summary>
        public CustomWhereClause GetWithGeneralLockWhereClause() {
            CustomWhereClause res = null;
            if (this.WithGeneralLock.HasValue) {
                if (this.WithGeneralLock.Value) {
                    res = new CustomWhereClause();
                    res.WhereClause = string.Format("{0} = {1}WITHGENERALLOCK", DataProvider.FormatFunction(FunctionOperatorType.Substring, new string[] { "FLAGS", "2-1", "1" })
                        , DataProvider.SqlParameterSymbol);
                    res.ParamsName = new string[] { "WITHGENERALLOCK" };
                    res.ParamsValue = new object[] { this.WithGeneralLock };
                }
                else {
                    res = new CustomWhereClause();
                    // The IsNull alternative is needed because a comparison against a null FLAGS
                    // is unknown in SQL and NOT keeps it unknown, which would drop rows that have
                    // no flags; with the alternative, those rows count as unlocked.
                    res.WhereClause = string.Concat("(", FilterBaseFormatter.UnaryOperatorToSql(UnaryOperatorType.Not, string.Format("{0} = {1}WITHGENERALLOCK", DataProvider.FormatFunction(FunctionOperatorType.Substring, new string[] { "FLAGS", "2-1", "1" })
                        , DataProvider.SqlParameterSymbol)), " OR ", DataProvider.FormatFunction(FunctionOperatorType.IsNull, new string[] { "FLAGS" }), ")");
                    res.ParamsName = new string[] { "WITHGENERALLOCK" };
                    res.ParamsValue = new object[] { true };
                }
            }
            return res;
        }
    }
    
    /// <summary>
    /// Same as the filter above except for its kit exclusion, which only removes roots whose
    /// STAMM_BAUKASTENKP header has a TYP other than 4, so roots of type 4 stay in the result.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute()]
    public class FilterElementInfoWhereNotPricedAndNotMainMasterStructure : FilterElementInfoBaseAwareUserRights {
        
        private global::System.Nullable<bool> _IsPricedItem;
        
        private global::System.Nullable<bool> _WithGeneralLock;
        
        public FilterElementInfoWhereNotPricedAndNotMainMasterStructure() {
            this.OrderBy = "MATNR";
            this.IsPricedItem = false;
            this.WithGeneralLock = false;
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [CustomFilterQueryClause(UseNullValue=true, MethodGetWhere="GetInternalElementIDWhereClause", LogicalOperator=LogicalOperatorType.And)]
        public global::System.Nullable<global::System.Guid> InternalElementID {
            get;
            set;
        }

        /// <summary>
        /// Joins each STAMM_BAUKASTEN root row to its header. A header with TYP 4, or with a null
        /// TYP (where the comparison is unknown), leaves the element out of the subquery, so the
        /// element is kept; any other TYP excludes it. InternalElementID works as in the sibling
        /// filter.
        /// </summary>
        public CustomWhereClause GetInternalElementIDWhereClause()
        {
            var cwc = new CustomWhereClause();
            var whereClause = "_main.STAMM_BASE_ID NOT IN(SELECT p.STAMM_BASE_ID FROM STAMM_BAUKASTEN p, STAMM_BAUKASTENKP kp WHERE p.PAREN IS NULL AND p.STAMM_BAUKASTENKP_ID=kp.STAMM_BAUKASTENKP_ID AND kp.TYP != 4)";
            if (!InternalElementID.HasValue) 
            {
                cwc.WhereClause = whereClause;
                cwc.ParamsName = new string[0];
                cwc.ParamsValue = new object[0];
            }
            else
            { 
                cwc.WhereClause = $"({whereClause} OR _main.STAMM_BASE_ID = @STAMM_BASE_ID)";
                cwc.ParamsName = new[] { "STAMM_BASE_ID" };
                cwc.ParamsValue = new object[] { InternalElementID };
            }
            return cwc;
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [CustomFilterQueryClause(UseNullValue=true, MethodGetWhere="GetIsPricedItemWhereClause", LogicalOperator=LogicalOperatorType.And)]
        public global::System.Nullable<bool> IsPricedItem {
            get {
                return this._IsPricedItem;
            }
            set {
                this._IsPricedItem = value;
                this.RaisePropertyChanged("IsPricedItem");
            }
        }
        
        /// <summary>
        /// The same priced builder appears in three classes with small differences, so each copy
        /// has to be edited on its own.
        /// </summary>
        public CustomWhereClause GetIsPricedItemWhereClause() {
            CustomWhereClause res = null;
            if (this.IsPricedItem.HasValue) {
                if (this.IsPricedItem.Value) {
                    res = new CustomWhereClause();
                    res.WhereClause = string.Format("isNULL(GEPREIST,0) = {0}GEPREIST", DataProvider.SqlParameterSymbol);
                    res.ParamsName = new string[] { "GEPREIST" };
                    res.ParamsValue = new object[] { this.IsPricedItem };
                }
                else {
                    res = new CustomWhereClause();
                    res.WhereClause = FilterBaseFormatter.UnaryOperatorToSql(UnaryOperatorType.Not, string.Format("isNULL(GEPREIST,0) = {0}GEPREIST", DataProvider.SqlParameterSymbol));
                    res.ParamsName = new string[] { "GEPREIST" };
                    res.ParamsValue = new object[] { true};
                }
            }
            return res;
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [CustomFilterQueryClause(UseNullValue=true, MethodGetWhere="GetWithGeneralLockWhereClause", LogicalOperator=LogicalOperatorType.And)]
        public global::System.Nullable<bool> WithGeneralLock {
            get {
                return this._WithGeneralLock;
            }
            set {
                this._WithGeneralLock = value;
                this.RaisePropertyChanged("WithGeneralLock");
            }
        }
        
        /// <summary>
        /// Same lock test as the sibling filter: when WithGeneralLock is false, a null FLAGS counts
        /// as unlocked.
        /// </summary>
        public CustomWhereClause GetWithGeneralLockWhereClause() {
            CustomWhereClause res = null;
            if (this.WithGeneralLock.HasValue) {
                if (this.WithGeneralLock.Value) {
                    res = new CustomWhereClause();
                    res.WhereClause = string.Format("{0} = {1}WITHGENERALLOCK", DataProvider.FormatFunction(FunctionOperatorType.Substring, new string[] { "FLAGS", "2-1", "1" })
                        , DataProvider.SqlParameterSymbol);
                    res.ParamsName = new string[] { "WITHGENERALLOCK" };
                    res.ParamsValue = new object[] { this.WithGeneralLock };
                }
                else {
                    res = new CustomWhereClause();
                    res.WhereClause = string.Concat("(", FilterBaseFormatter.UnaryOperatorToSql(UnaryOperatorType.Not, string.Format("{0} = {1}WITHGENERALLOCK", DataProvider.FormatFunction(FunctionOperatorType.Substring, new string[] { "FLAGS", "2-1", "1" })
                        , DataProvider.SqlParameterSymbol)), " OR ", DataProvider.FormatFunction(FunctionOperatorType.IsNull, new string[] { "FLAGS" }), ")");
                    res.ParamsName = new string[] { "WITHGENERALLOCK" };
                    res.ParamsValue = new object[] { true };
                }
            }
            return res;
        }
    }
    
    /// <summary>
    /// Differs from the sibling filters in leaving out the kit-root exclusion and, in the priced
    /// case, the isNULL wrapping of GEPREIST.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute()]
    public class FilterElementInfoWhereNotPricedAndNotLocked : FilterElementInfoBaseAwareUserRights {
        
        private global::System.Nullable<bool> _IsPricedItem;
        
        private global::System.Nullable<bool> _WithGeneralLock;
        
        /// <summary>
        /// Same defaults as the sibling filters: ordered by MATNR, with the priced and lock
        /// conditions switched on as false.
        /// </summary>
        public FilterElementInfoWhereNotPricedAndNotLocked() {
            this.OrderBy = "MATNR";
            this.IsPricedItem = false;
            this.WithGeneralLock = false;
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [CustomFilterQueryClause(UseNullValue=true, MethodGetWhere="GetIsPricedItemWhereClause", LogicalOperator=LogicalOperatorType.And)]
        public global::System.Nullable<bool> IsPricedItem {
            get {
                return this._IsPricedItem;
            }
            set {
                this._IsPricedItem = value;
                this.RaisePropertyChanged("IsPricedItem");
            }
        }
        
        public CustomWhereClause GetIsPricedItemWhereClause() {
            CustomWhereClause res = null;
            if (this.IsPricedItem.HasValue) {
                if (this.IsPricedItem.Value) {
                    res = new CustomWhereClause();
                    // Without isNULL, rows with a null GEPREIST do not match; the negated false
                    // condition wraps GEPREIST in isNULL so they count as unpriced.
                    res.WhereClause = string.Format("GEPREIST = {0}GEPREIST", DataProvider.SqlParameterSymbol);
                    res.ParamsName = new string[] { "GEPREIST" };
                    res.ParamsValue = new object[] { this.IsPricedItem };
                }
                else {
                    // Between them the two branches cover every row: true matches GEPREIST equal
                    // to true, and false matches every other row, including rows where GEPREIST is
                    // null.
                    res = new CustomWhereClause();
                    res.WhereClause = FilterBaseFormatter.UnaryOperatorToSql(UnaryOperatorType.Not, string.Format("isNULL(GEPREIST,0) = {0}GEPREIST", DataProvider.SqlParameterSymbol));
                    res.ParamsName = new string[] { "GEPREIST" };
                    res.ParamsValue = new object[] { true};
                }
            }
            return res;
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [CustomFilterQueryClause(UseNullValue=true, MethodGetWhere="GetWithGeneralLockWhereClause", LogicalOperator=LogicalOperatorType.And)]
        public global::System.Nullable<bool> WithGeneralLock {
            get {
                return this._WithGeneralLock;
            }
            set {
                this._WithGeneralLock = value;
                this.RaisePropertyChanged("WithGeneralLock");
            }
        }
        
        /// <summary>
        /// Same lock test as the siblings: a null FLAGS counts as unlocked when WithGeneralLock is
        /// false.
        /// </summary>
        public CustomWhereClause GetWithGeneralLockWhereClause() {
            CustomWhereClause res = null;
            if (this.WithGeneralLock.HasValue) {
                if (this.WithGeneralLock.Value) {
                    res = new CustomWhereClause();
                    res.WhereClause = string.Format("{0} = {1}WITHGENERALLOCK", DataProvider.FormatFunction(FunctionOperatorType.Substring, new string[] { "FLAGS", "2-1", "1" })
                        , DataProvider.SqlParameterSymbol);
                    res.ParamsName = new string[] { "WITHGENERALLOCK" };
                    res.ParamsValue = new object[] { this.WithGeneralLock };
                }
                else {
                    res = new CustomWhereClause();
                    res.WhereClause = string.Concat("(", FilterBaseFormatter.UnaryOperatorToSql(UnaryOperatorType.Not, string.Format("{0} = {1}WITHGENERALLOCK", DataProvider.FormatFunction(FunctionOperatorType.Substring, new string[] { "FLAGS", "2-1", "1" })
                        , DataProvider.SqlParameterSymbol)), " OR ", DataProvider.FormatFunction(FunctionOperatorType.IsNull, new string[] { "FLAGS" }), ")");
                    res.ParamsName = new string[] { "WITHGENERALLOCK" };
                    res.ParamsValue = new object[] { true };
                }
            }
            return res;
        }
    }
    
    /// <summary>
    /// Filter over master and alternative elements, ordered by MATNR and without the user-rights
    /// conditions.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute()]
    public class FilterElementInfoWhereMasterElements : FilterElementInfoBase {
        
        public FilterElementInfoWhereMasterElements() {
            this.OrderBy = "MATNR";
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [CustomFilterQueryClause(UseNullValue=true, MethodGetWhere="GetMasterElementsWhereClause", LogicalOperator=LogicalOperatorType.And)]
        public global::System.Nullable<global::System.Guid> ElementMasterID {
            get;
            set;
        }
        
        /// <summary>
        /// Always returns a clause. Without ElementMasterID it keeps rows whose ALTERNATIVEREF
        /// points to themselves; with an id it keeps the other rows that point to that id. For
        /// example, if master M has ALTERNATIVEREF M and A and B point to M, no id gives M, and id
        /// M gives A and B.
        /// </summary>
        public CustomWhereClause GetMasterElementsWhereClause() {
            CustomWhereClause res = new CustomWhereClause();
            if (!this.ElementMasterID.HasValue) {
                res.WhereClause = "_main.ALTERNATIVEREF = _main.STAMM_BASE_ID";
                
                res.ParamsName = new string[] {
                              };
                res.ParamsValue = new object[] {
                               };
            }
            else {
                // Excluding the row whose own STAMM_BASE_ID is the master keeps the master out of
                // its own list of alternatives.
                res.WhereClause = string.Concat("_main.ALTERNATIVEREF = ", (DataProvider.SqlParameterSymbol + "ALTERNATIVEREF and _main.ALTERNATIVEREF <> _main.STAMM_BASE_ID")
                        , "");
                res.ParamsName = new string[] {
                        "ALTERNATIVEREF"};
                res.ParamsValue = new object[] {
                        this.ElementMasterID};
            }
            return res;
        }
    }
    
    /// <summary>
    /// General element search: the user-rights conditions plus a description match in
    /// STAMM_DICTIONARY for the filter's Language, ordered by MATNR.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute()]
    public class FilterElementInfo : FilterElementInfoBaseAwareUserRights {
        
        private string _Description;
        
        public FilterElementInfo() {
            this.OrderBy = "MATNR";
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [CustomFilterQueryClause(MethodGetWhere="GetDescriptionWhereClause", Order=1)]
        public string Description {
            get {
                return this._Description;
            }
            set {
                this._Description = value;
                this.RaisePropertyChanged("Description");
            }
        }
        
        /// <summary>
        /// Matches elements that have STAMM_DICTIONARY text in the given language containing
        /// Description, using LIKE with percent signs on both sides, so pump becomes %pump%. A null
        /// Description formats to %%, which matches any non-null text in that language, and a
        /// percent sign or underscore inside Description acts as a LIKE wildcard.
        /// </summary>
        public CustomWhereClause GetDescriptionWhereClause() {
            CustomWhereClause res = new CustomWhereClause();
            res.WhereClause = string.Format(" _main.STAMM_BASE_ID in (\r\nselect sd.STAMM_BASE_ID from STAMM_BASE sb, STAMM_DICTIONARY sd\r\nwhere sb.STAMM_BASE_ID = sd.STAMM_BASE_ID and sd.OBJTEXT like {0}OBJTEXT and sd.SPRACHE = {0}LANGUAGE) ", DataProvider.SqlParameterSymbol);
            res.ParamsName = new string[] { "OBJTEXT", "LANGUAGE" };
            res.ParamsValue = new object[] { String.Format("%{0}%", Description), this.Language };
            return res;
        }
    }
}

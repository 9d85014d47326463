/*
 * Describes project search criteria as properties whose attributes name a column, a comparison and
 * how the condition is joined. Criteria that one column cannot express are built by methods named
 * in CustomFilterQueryClause or by overrides of base hooks; they return a CustomWhereClause
 * holding SQL text plus parallel arrays of parameter names and values, with values bound as
 * parameters rather than written into the text. FilterProject adds favorites and custom-definition
 * subqueries to the shared project and proposal filter, while Filter2Project restricts results to
 * an explicit set of project IDs sent as one XML parameter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml;
using System.Xml.Serialization;
using Z.ExtensionMethods;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.FilterBase;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects
{
    /// <summary>
    /// This represents the entity object 'FilterProject'.
    /// </summary>
    [DataContract]
    [IsScriptRelevant]
    public class FilterProject : FilterProjectAndProposalBase
    {
        #region DataMember

        #region ProjectDate

        /// <summary>
        /// ProjectDateFrom and ProjectDateUntil both target PRJDAT, one with GreaterOrEqual and one
        /// with LessOrEqual, so setting both gives an inclusive date range; the upper bound carries
        /// Order = 1 and no explicit LogicalOperator.
        /// </summary>
        [DataMember]
        [FilterQueryClause(DbField = "PRJDAT", EqualityOperator = EqualityOperatorType.GreaterOrEqual, LogicalOperator = LogicalOperatorType.And)]
        public DateTime? ProjectDateFrom { get; set; }

        [DataMember]
        [FilterQueryClause(DbField = "PRJDAT", EqualityOperator = EqualityOperatorType.LessOrEqual, Order = 1)]
        public DateTime? ProjectDateUntil { get; set; }

        #endregion ProjectDate

        #region ParentID

        [DataMember]
        [FilterQueryClause(DbField = "PAREN", EqualityOperator = EqualityOperatorType.Equal, LogicalOperator = LogicalOperatorType.And)]
        public Guid? ParentID { get; set; }

        #endregion ParentID
        #region InternalProjectID

        /// <summary>
        /// Exact match on the project key, unlike ProjectID below, which compares the project
        /// number with Like.
        /// </summary>
        [DataMember]
        [FilterQueryClause(DbField = "KONFIG_PROJEKT_ID", EqualityOperator = EqualityOperatorType.Equal, LogicalOperator = LogicalOperatorType.And)]
        public Guid? InternalProjectID { get; set; }

        #endregion InternalProjectID

        #region ProjectID

        [DataMember]
        [FilterQueryClause(DbField = "PRJNUM", EqualityOperator = EqualityOperatorType.Like, LogicalOperator = LogicalOperatorType.And)]
        public string ProjectID { get; set; }

        #endregion ProjectID

        #region Description

        [DataMember]
        [FilterQueryClause(DbField = "PRJBEZ", EqualityOperator = EqualityOperatorType.Like, LogicalOperator = LogicalOperatorType.And)]
        public string Description { get; set; }

        #endregion Description

        #region FavoriteUser

        /// <summary>
        /// MethodGetWhere names GetFavoriteWhereClause by string, so renaming that method requires
        /// updating this attribute.
        /// </summary>
        [DataMember]
        [CustomFilterQueryClause(UseNullValue=true, MethodGetWhere = "GetFavoriteWhereClause", LogicalOperator = LogicalOperatorType.And)]
        public Guid? FavoriteUserID { get; set; }

        public CustomWhereClause GetFavoriteWhereClause()
        {
            // No user means no condition: null is returned and the favorites restriction is left
            // out.
            if (FavoriteUserID == null) 
                return null;

            // Keeps projects listed in the favorites table for the given user. The parameter
            // prefix comes from DataProvider, so with a prefix of @ the text ends in
            // SYS_BENUTZER_ID = @USERID, and the ID itself is bound through ParamsValue.
            string customWhereClause = "(KONFIG_PROJEKT_ID in (select KONFIG_PROJEKT_ID from KONFIG_FAVORITEPROJEKT where SYS_BENUTZER_ID = " + DataProvider.SqlParameterSymbol + "USERID))";

            CustomWhereClause customDefinitionWhereClause = new CustomWhereClause();
            customDefinitionWhereClause.WhereClause = customWhereClause;
            // ParamsName and ParamsValue are parallel arrays: the name at each position is bound
            // to the value at the same position.
            customDefinitionWhereClause.ParamsName = new string[] { "USERID" };
            customDefinitionWhereClause.ParamsValue = new object[] { FavoriteUserID };
            return customDefinitionWhereClause;
        }

        #endregion FavoriteUser

        #region ProjectCode

        [DataMember]
        [FilterQueryClause(DbField = "PRJCODE", EqualityOperator = EqualityOperatorType.Like, LogicalOperator = LogicalOperatorType.And)]
        public string ProjectCode { get; set; }

        #endregion ProjectCode

        #region Note

        [DataMember]
        [FilterQueryClause(DbField = "NOTIZ", EqualityOperator = EqualityOperatorType.Like, LogicalOperator = LogicalOperatorType.And)]
        public string Note { get; set; }

        #endregion Note

        #region ProjectType

        [DataMember]
        [FilterQueryClause(DbField = "PRJTYP", EqualityOperator = EqualityOperatorType.Equal, LogicalOperator = LogicalOperatorType.And)]
        public int? ProjectType { get; set; }

        #endregion ProjectType

        #region SFPhase

        [DataMember]
        [FilterQueryClause(DbField = "SFPHASE", EqualityOperator = EqualityOperatorType.Equal, LogicalOperator = LogicalOperatorType.And)]
        public int? SFPhase { get; set; }

        #endregion SFPhase

        #region Description2

        [DataMember]
        [FilterQueryClause(DbField = "PRJBEZ_U", EqualityOperator = EqualityOperatorType.Like, LogicalOperator = LogicalOperatorType.And)]
        public string Description2 { get; set; }

        #endregion Description2

        #region SFNoReport

        [DataMember]
        [FilterQueryClause(DbField = "SFNOREPORT", EqualityOperator = EqualityOperatorType.Equal, LogicalOperator = LogicalOperatorType.And)]
        public int? SFNoReport { get; set; }

        #endregion SFNoReport

        #region SFPRIORITY

        [DataMember]
        [FilterQueryClause(DbField = "SFPRIORITY", EqualityOperator = EqualityOperatorType.Equal, LogicalOperator = LogicalOperatorType.And)]
        public int? SFPriority { get; set; }

        #endregion SFPRIORITY

        #region Owner
        /// <summary>
        /// Filters on the project's own user column, distinct from FavoriteUserID, which looks the
        /// user up in the favorites table.
        /// </summary>
        [DataMember]
        [FilterQueryClause(DbField = "SYS_BENUTZER_ID", EqualityOperator = EqualityOperatorType.Equal, LogicalOperator = LogicalOperatorType.And)]
        public Guid? OwnerID { get; set; }
        #endregion Owner

        #endregion DataMember

        #region CustomDefinition Handling

        /// <summary>
        /// Get the complete single where clause for a custom definition query clause. This allows a subselect to find values which are stored in the according customvalue table.
        /// </summary>
        /// <param name="fieldName">fieldName = The property name of the value</param>
        /// <param name="fieldValue">fieldValue = The value of the property which is searched with LIKE, wrapped in wildcards.</param>
        /// <param name="index">index = The index used to make the parameter names unique.</param>
        protected override CustomWhereClause GetCustomDefinitionSingleWhereClause(string fieldName, object fieldValue, int index)
        {
            // A missing property name, a null value or an empty string yields no clause, so unset
            // custom fields add no condition.
            if (string.IsNullOrEmpty(fieldName) || fieldValue == null) return null;
            if (fieldValue is string stringValue && string.IsNullOrEmpty(stringValue)) return null;

            // The index suffix keeps parameter names unique when several custom fields end up in
            // one query; index 2 gives PROPERTYNAME2 and VALUE2.
            string customWhereClause = BuildCustomDefinitionSubQueryWhereClause($"PROPERTYNAME{index}", $"VALUE{index}");

            CustomWhereClause customDefinitionWhereClause = new CustomWhereClause();
            customDefinitionWhereClause.WhereClause = customWhereClause;
            customDefinitionWhereClause.ParamsName = new string[] { $"PROPERTYNAME{index}", $"VALUE{index}" };
            // The value is wrapped in % wildcards for a contains-style Like match; interpolation
            // formats non-strings too, so 42 becomes %42% and abc becomes %abc%.
            customDefinitionWhereClause.ParamsValue = new object[] { fieldName, $"%{fieldValue}%" };
            return customDefinitionWhereClause;
        }

        /// <summary>
        /// Matches a project when any of its custom values, joined to its definition by ID, has the
        /// given property name and a value like the given pattern; both parameter names are
        /// appended to the provider's prefix.
        /// </summary>
        protected override string BuildCustomDefinitionSubQueryWhereClause(string customPropertyNameParameter, string customValueParameter)
        {
            return "(KONFIG_PROJEKT_ID in (select val.KONFIG_PROJEKT_ID from KONFIG_PROJEKT_CUSTOMVALUE val, KONFIG_PROJEKT_CUSTOMDEFINITION def where val.KONFIG_PROJEKT_CUSTOMDEFINITION_ID = def.KONFIG_PROJEKT_CUSTOMDEFINITION_ID and def.PROPERTYNAME = " + DataProvider.SqlParameterSymbol + customPropertyNameParameter + " and val.CUSTOM_VALUE like " + DataProvider.SqlParameterSymbol + customValueParameter + "))";
        }

        #endregion CustomDefinition Handling
    }

    /// <summary>
    /// Derives from FilterQuery directly, so it carries only the requested-ID criterion and none of
    /// the project or proposal fields.
    /// </summary>
    [DataContract]
    public class Filter2Project : FilterQuery
    {
        #region DataMember
        private IEnumerable<Guid> _RequestedProjects;

        /// <summary>
        /// UseNullValue = true with LogicalOperator None; the clause comes from
        /// GetRequestedProjectsClause, named here by string.
        /// </summary>
        [DataMember]
        [CustomFilterQueryClause(UseNullValue = true, MethodGetWhere = "GetRequestedProjectsClause", LogicalOperator = LogicalOperatorType.None)]
        public IEnumerable<Guid> RequestedProjects {
            get
            {
                return _RequestedProjects;
            }
            set
            {
                _RequestedProjects = value;
                // Notifies through the base class after every assignment, even when the same
                // sequence is assigned again.
                this.RaisePropertyChanged("RequestedProjects");
            }
        }

        public CustomWhereClause GetRequestedProjectsClause()
        {
            CustomWhereClause whereClause = null;
            // Only a null sequence skips the clause; an empty but non-null sequence still produces
            // it.
            if (RequestedProjects != null)
            {
                // Uses SQL Server XML methods: nodes('/Values') yields each Values element and
                // value('Value[1]', 'uniqueidentifier') reads its first Value child as a GUID. The
                // parameter is written here with a literal @, not DataProvider.SqlParameterSymbol.
                var customWhereClause = "(KONFIG_PROJEKT_ID in (SELECT nref.value('Value[1]', 'uniqueidentifier') KONFIG_PROJEKT_ID FROM @XML_ITEMS.nodes('/Values') AS R(nref)))";

                CustomWhereClause customItemWhereClause = new CustomWhereClause();
                customItemWhereClause.WhereClause = customWhereClause;
                customItemWhereClause.ParamsName = new string[] { "XML_ITEMS" };
                // The whole ID list goes out as a single parameter typed DbType.Xml, so the SQL
                // text stays the same whatever the number of IDs; the element name Value passed to
                // GetXMLFragment is the one the query reads.
                customItemWhereClause.ParamsValue = new object[]
                {
                    new CustomParamValue() { ParamType = DbType.Xml, ParamValue = CoreHelper.GetXMLFragment<Guid>(RequestedProjects, false, "Value", "a") }
                };
                whereClause = customItemWhereClause;
            }
            return whereClause;
        }

        #endregion DataMember
    }
}

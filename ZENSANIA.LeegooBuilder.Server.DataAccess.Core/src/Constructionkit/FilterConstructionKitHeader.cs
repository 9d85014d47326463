// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Generated;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Core;
using System;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit
{
    [global::System.Runtime.Serialization.DataContract]
    public class FilterConstructionKitHeaderBase : FilterQuery
    {
        /// <summary>
        /// Sets the default sort to the NAME column of the main table alias; callers can still
        /// overwrite OrderBy after construction.
        /// </summary>
        public FilterConstructionKitHeaderBase()
        {
            this.OrderBy = $"{DataProvider.MainTableNameAlias}.NAME";
        }
        /// <summary>
        /// Serialized filter value; nothing in this class turns it into a where clause.
        /// </summary>
        [global::System.Runtime.Serialization.DataMember]
        public string Language { get; set; }
    }

    [global::System.Runtime.Serialization.DataContract]
    public class FilterConstructionKitHeader : FilterConstructionKitHeaderBase
    {
        [global::System.Runtime.Serialization.DataMember]
        [CustomFilterQueryClauseAttribute(UseNullValue = false, MethodGetWhere = nameof(FilterConstructionKitHeader.GetOwnEmptyWhereClause), LogicalOperator = LogicalOperatorType.And)]
        public bool OwnEmpty { get; set; }
        /// <summary>
        /// Builds the clause that the CustomFilterQueryClause attribute on OwnEmpty names. When
        /// OwnEmpty is true, it compares STAMM_BAUKASTENKP_ID with a freshly generated Guid that an
        /// existing row practically never holds, so the query returns no headers.
        /// </summary>
        public CustomWhereClause GetOwnEmptyWhereClause()
        {
            if (this.OwnEmpty)
            {
                return new CustomWhereClause
                {
                    WhereClause = $"{DataProvider.MainTableNameAlias}.STAMM_BAUKASTENKP_ID = " + DataProvider.SqlParameterSymbol + "STAMM_BAUKASTENKP_ID",
                    ParamsName = new string[] { "STAMM_BAUKASTENKP_ID" },
                    ParamsValue = new object[] { Guid.NewGuid() }
                };
            }
            // OwnEmpty is false, so this filter adds no condition.
            return null;
        }

        /// <summary>
        /// Declarative equality filter on the TYP column of the main table, joined to the other
        /// conditions with AND.
        /// </summary>
        [global::System.Runtime.Serialization.DataMember]
        [FilterQueryClauseAttribute(DbField = "TYP", DbTable = DataProvider.MainTableNameAlias, EqualityOperator = EqualityOperatorType.Equal, LogicalOperator = LogicalOperatorType.And)]
        public int? TypeOfMasterStructure { get; set; }

        [global::System.Runtime.Serialization.DataMember]
        [CustomFilterQueryClauseAttribute(UseNullValue = true, MethodGetWhere = nameof(FilterConstructionKitHeader.GetBusinessFieldOfRootElementProductGroupWhereClause), LogicalOperator = LogicalOperatorType.And)]
        public int? BusinessFieldOfRootElementProductGroup { get; set; }
        /// <summary>
        /// Limits STAMM_BASE rows to product groups whose BUSIFIELD matches, using a subquery. The
        /// value is passed as the BUSIFIELD parameter rather than written into the SQL; for
        /// example, 3 binds BUSIFIELD = 3.
        /// </summary>
        public CustomWhereClause GetBusinessFieldOfRootElementProductGroupWhereClause()
        {
            if (this.BusinessFieldOfRootElementProductGroup.HasValue)
            {
                return new CustomWhereClause
                {
                    WhereClause = "STAMM_BASE.STAMM_PRODGRP_ID in (SELECT STAMM_PRODGRP_ID FROM STAMM_PRODGRP WHERE BUSIFIELD = " + DataProvider.SqlParameterSymbol + "BUSIFIELD)",
                    ParamsName = new string[] { "BUSIFIELD" },
                    ParamsValue = new object[] { this.BusinessFieldOfRootElementProductGroup }
                };
            }
            // No business field given, so no subquery restriction is applied.
            return null;
        }
    }
}

/*
 * Filter for product group queries that sorts by POSI and can narrow the result by business field,
 * or add a clause built by GetOwnEmptyWhereClause when OwnEmpty is set. The attributes on each
 * property describe how it maps to a condition on the _main table, joined with AND.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ProductGroups
{   
	/// <summary>
    /// This class holds filter informations to filter product groups.
    /// The result is ordered by the field POSI.
	/// </summary>
    [IsScriptRelevant]
    [DataContract()]
    public class FilterProductGroup :  FilterQuery
    {
        

        public FilterProductGroup()
        {
            OrderBy = "POSI";
        }

        /// <summary>
        /// The attribute names GetOwnEmptyWhereClause as a string, so renaming that method means
        /// changing this value too.
        /// </summary>
        [DataMember()]
        [CustomFilterQueryClauseAttribute(UseNullValue = false, MethodGetWhere = "GetOwnEmptyWhereClause", LogicalOperator = LogicalOperatorType.And)]
        public bool OwnEmpty { get; set; }

        public CustomWhereClause GetOwnEmptyWhereClause()
        {
            CustomWhereClause where = null;

            // When OwnEmpty is false the result is null; when true the clause binds a parameter
            // holding a GUID generated anew on each call.
            if (OwnEmpty)
            {

                where = new CustomWhereClause();
                where.WhereClause = "_main.STAMM_PRODGRP_ID = " + DataProvider.SqlParameterSymbol + "STAMM_PRODGRP_ID";
                where.ParamsName = new string[] { "STAMM_PRODGRP_ID" };
                where.ParamsValue = new object[] { Guid.NewGuid() };
            }
            return where;
        }

        int? _BusinessField;
        [DataMember()]
        [FilterQueryClauseAttribute(DbField = "BUSIFIELD", DbTable = "_main",
            EqualityOperator = EqualityOperatorType.Equal, LogicalOperator = LogicalOperatorType.And)]
        public int? BusinessField 
        {
            get
            {
                return _BusinessField;
            }
            set
            {
                _BusinessField = value;
                RaisePropertyChanged("BusinessField");
            }
        }
    }
}

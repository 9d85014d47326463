/*
 * Two property bags: one holds a where-clause text with arrays of parameter names and values, the
 * other holds a single value with its System.Data DbType.
 */
using System;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core
{
    public class CustomWhereClause
    {
        public string WhereClause { get; set; }
        public string[] ParamsName { get; set; }
        public Object[] ParamsValue { get; set; }
        public CustomWhereClause()
        { }
    }
    public class CustomParamValue
    {
        public global::System.Data.DbType ParamType { get; set; }
        public Object ParamValue { get; set; }

        public CustomParamValue()
        {
        }
    }
}

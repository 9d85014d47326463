/*
 * Bundles a column name, parameter name, optional parameter expression, type and value. The
 * shorter constructors chain into the full one and pass null for whatever they omit.
 */
using System;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core
{
    public struct CustomParam
    {
        public string ColumnName;
        public string ParamName;
        public string ParamExpression;
        public Type Type;
        public object Value;

        public CustomParam(string columnName, string paramName, string paramExpression, Type type, object value)
        {
            this.ColumnName = columnName;
            // A null parameter name falls back to the column name, so new CustomParam("Id",
            // typeof(int), 5) gets ParamName "Id".
            this.ParamName = paramName != null ? paramName : columnName;
            this.ParamExpression = paramExpression;
            this.Type = type;
            this.Value = value;
        }

        public CustomParam(string columnName, string paramName, Type type, object value)
            : this(columnName, paramName, null, type, value)
        {
        }

        public CustomParam(string columnName, Type type, object value)
            : this(columnName, null, type, value)
        {
        }
    }

}

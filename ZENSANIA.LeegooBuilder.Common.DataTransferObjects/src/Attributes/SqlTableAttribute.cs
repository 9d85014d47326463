using System;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes
{
    /// <summary>
    /// Specifies in concrete data models which table name is used for the class
    /// this simplifies database manipulation
    /// </summary>
    public class SqlTableAttribute : Attribute
    {
        public string TableName { get; set; }

        /// <summary>
        /// Without AttributeUsage, this is usable on any target, once each, and inherited by
        /// derived classes.
        /// </summary>
        public SqlTableAttribute(string tableName)
        {
            TableName = tableName;
        }
    }
}

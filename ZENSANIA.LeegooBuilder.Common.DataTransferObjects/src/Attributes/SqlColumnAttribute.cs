using System;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes
{
    /// <summary>
    /// Specifies in concrete data models which column name is used for the property
    /// this simplifies database manipulation
    /// </summary>
    public class SqlColumnAttribute : Attribute
    {
        public string ColumnName { get; set; }

        /// <summary>
        /// Without AttributeUsage, this applies to any target, once per target, and is inherited.
        /// </summary>
        public SqlColumnAttribute(string columnName)
        {
            ColumnName = columnName;
        }
    }
}

/*
 * Describes one complement table column by name, data type and selectability.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ComplementTables
{
    public class ColumnInfoItem
    {
        public ColumnInfoItem(string name, string dataType = null)
        {
            Name = name;
            DataType = dataType;
        }
        public string Name { get; set; }

        public string DataType { get; set; }

        public bool IsSelectable { get; set; }

        /// <summary>
        /// For example, Name "Price" with DataType "decimal" gives "Price (decimal)", and a null
        /// DataType gives "Price ()".
        /// </summary>
        public string NameReadable
        {
            get { return Name + " (" + DataType + ")"; }
        }
    }
}

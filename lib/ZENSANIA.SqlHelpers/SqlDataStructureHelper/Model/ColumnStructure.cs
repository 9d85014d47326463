namespace ZENSANIA.SqlDataStructureHelper.Model
{
    public class ColumnStructure
    {
        public string Name { get; set; }

        public string DataType { get; set; }

        /// <summary>Character or byte length; null where the type has none, -1 for max.</summary>
        public int? MaxLength { get; set; }

        public bool IsNullable { get; set; }

        /// <summary>Type with length and nullability, e.g. "nvarchar(50) NULL".</summary>
        public override string ToString()
        {
            return DataType + (MaxLength.HasValue ? "(" + (MaxLength.Value < 0 ? "max" : MaxLength.Value.ToString()) + ")" : "") + (IsNullable ? " NULL" : " NOT NULL");
        }
    }
}

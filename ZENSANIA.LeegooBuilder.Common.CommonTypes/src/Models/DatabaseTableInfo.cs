/*
 * Holds data size, index size and row count for one database table in a schema. ToString returns
 * only the table name, without the schema.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    public class DatabaseTableInfo
    {
        public string TableName { get; set; }

        public double DataSize { get; set; }

        public double IndexSize { get; set; }

        public long NumberOfRows { get; set; }

        public string SchemaName { get; set; }

        public override string ToString()
        {
            return TableName;
        }
    }
}

/*
 * Bundles a table with paging (Skip, Top), a distinct flag and two filter strings for a query
 * request. ToString shows the table name, or an empty string when it is null, and throws if Table
 * itself is null.
 */
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomTables
{
    [DataContract]
    public class TableQuery
    {
        public TableQuery(Table table)
        {
            this.Table = table;
        }

        [DataMember]
        public Table Table { get; set; }

        [DataMember]
        public string FilterString { get; set; }

        [DataMember]
        public bool Distinct { get; set; }

        [DataMember]
        public int Skip { get; set; }

        [DataMember]
        public int Top { get; set; }

        [DataMember]
        public string FilterCriteria { get; set; }

        public override string ToString()
        {

            if (this.Table.TableName != null)
                return this.Table.TableName;
            else
                return "";
        }

        /// <summary>
        /// Copies the query options only and leaves Table as it is, so a query can take another
        /// query's settings while keeping its own table.
        /// </summary>
        public void Assign(TableQuery source)
        {
            this.Skip = source.Skip;
            this.Top = source.Top;
            this.Distinct = source.Distinct;
            this.FilterString = source.FilterString;
            this.FilterCriteria = source.FilterCriteria;
        }
    }
}

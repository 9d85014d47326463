/*
 * Pairs a table with a DataTable holding its pending row changes. CustomSqlQueryResponse is a
 * response that carries a DataTable as its payload.
 */
using System.Data;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomTables
{
    [DataContract]
    public class ResultData
    {
        public ResultData() { }

        public ResultData(Table table)
        {
            Table = table;
        }

        [DataMember]
        public Table Table { get; set; }

        [DataMember]
        public global::System.Data.DataTable Changes { get; set; }

    }

    [DataContract]
    public class CustomSqlQueryResponse : CoreResponse<DataTable>
    {

    }
}

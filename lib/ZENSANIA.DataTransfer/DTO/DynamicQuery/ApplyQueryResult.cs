using System.Runtime.Serialization;
using ZENSANIA.DataTransfer.DTO.Common;

namespace ZENSANIA.DataTransfer.DTO.DynamicQuery
{
    /// <summary>The rows a dynamic query gave, with the total count and the query that made them.</summary>
    [DataContract]
    public class ApplyQueryResult<T>
    {
        public ApplyQueryResult()
        {
        }

        public ApplyQueryResult(T value, QueryInfo queryInfo)
        {
            Value = value;
            QueryInfo = queryInfo;
        }

        [DataMember]
        public T Value { get; set; }

        [DataMember]
        public int TotalCount { get; set; }

        [DataMember]
        public QueryInfo QueryInfo { get; set; }

        /// <summary>The query as lambda text.</summary>
        [DataMember]
        public string Query { get; set; }

        /// <summary>Identifies the query for later look-ups (its serialized form).</summary>
        [DataMember]
        public string QueryID { get; set; }

        [DataMember]
        public object Columns { get; set; }

        [DataMember]
        public object Data { get; set; }

        [DataMember]
        public object MainObjectID { get; set; }

        [DataMember]
        public string DebugCode { get; set; }
    }
}

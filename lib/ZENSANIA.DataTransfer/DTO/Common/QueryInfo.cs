using System.Runtime.Serialization;

namespace ZENSANIA.DataTransfer.DTO.Common
{
    /// <summary>Description of an executed query: its root entity and where a requested item was found.</summary>
    [DataContract]
    public class QueryInfo
    {
        [DataMember]
        public string RootEntityName { get; set; }

        /// <summary>Position of the item asked for with a query index; null when it is not in the result.</summary>
        [DataMember]
        public int? SelectedItemAtIndex { get; set; }
    }
}

using System.Runtime.Serialization;

namespace ZENSANIA.DataTransfer.DTO.DynamicQuery
{
    /// <summary>What a dynamic query selects: conditions, sort order, paging, properties and includes.</summary>
    [DataContract]
    public class QuerySettings
    {
        [DataMember]
        public List<QueryWhere> Where { get; set; } = new List<QueryWhere>();

        [DataMember]
        public List<QuerySort> Sorts { get; set; } = new List<QuerySort>();

        [DataMember]
        public int? Skip { get; set; }

        [DataMember]
        public int? Take { get; set; }

        /// <summary>Names of the navigation properties to load.</summary>
        [DataMember]
        public List<string> Includes { get; set; }

        [DataMember]
        public PropertySelection PropertySelection { get; set; }

        [DataMember]
        public string DistinctBy { get; set; }

        /// <summary>True for a list loaded as a tree (parents with their children), false for a flat list.</summary>
        [DataMember]
        public bool? Hierarchical { get; set; }

        /// <summary>Names of the properties to aggregate.</summary>
        [DataMember]
        public List<string> Aggregates { get; set; }

        /// <summary>Asks for the position of one item in the sorted result.</summary>
        [DataMember]
        public QueryIndex QueryIndex { get; set; }
    }

    [DataContract]
    public class QuerySort
    {
        [DataMember]
        public string Field { get; set; }

        /// <summary>The same as Field; callers use both names.</summary>
        public string FieldName { get => Field; set => Field = value; }

        [DataMember]
        public bool Descending { get; set; }

        /// <summary>Descending as a direction; callers use both forms.</summary>
        public QuerySortDirection Direction
        {
            get => Descending ? QuerySortDirection.Descending : QuerySortDirection.Ascending;
            set => Descending = value == QuerySortDirection.Descending;
        }
    }

    public enum QuerySortDirection
    {
        Ascending,
        Descending
    }

    [DataContract]
    public class PropertySelection
    {
        [DataMember]
        public List<string> Properties { get; set; } = new List<string>();
    }

    /// <summary>An item identified by the value of one property.</summary>
    [DataContract]
    public class QueryIndex
    {
        public QueryIndex()
        {
        }

        public QueryIndex(string propertyName, object value)
        {
            PropertyName = propertyName;
            Value = value;
        }

        [DataMember]
        public string PropertyName { get; set; }

        [DataMember]
        public object Value { get; set; }
    }
}

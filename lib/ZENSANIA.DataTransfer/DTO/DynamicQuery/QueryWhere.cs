using System.Runtime.Serialization;
using ZENSANIA.DataTransfer.DTO.DynamicCollection;

namespace ZENSANIA.DataTransfer.DTO.DynamicQuery
{
    /// <summary>One condition of a dynamic query: field, operator and value, or a group of conditions.</summary>
    [DataContract]
    public class QueryWhere
    {
        public enum PredicateOperator
        {
            Equal,
            NotEqual,
            GreaterThan,
            GreaterThanOrEqual,
            LessThan,
            LessThanOrEqual,
            Contains,
            Like
        }

        public enum PredicateCondition
        {
            And,
            Or
        }

        /// <summary>How this condition joins the ones before it.</summary>
        [DataMember]
        public PredicateCondition Condition { get; set; }

        [DataMember]
        public string Field { get; set; }

        /// <summary>The same as Field; callers use both names.</summary>
        public string FieldName { get => Field; set => Field = value; }

        [DataMember]
        public PredicateOperator Operator { get; set; }

        [DataMember]
        public SerializableObject Value { get; set; }

        /// <summary>True when the condition is the group in <see cref="Predicate"/>.</summary>
        [DataMember]
        public bool IsComplex { get; set; }

        [DataMember]
        public List<QueryWhere> Predicate { get; set; }

        /// <summary>Replaces the ending <paramref name="oldEnding"/> of the key with <paramref name="newEnding"/>.</summary>
        public static void ReplaceInKey(ref string key, string oldEnding, string newEnding)
        {
            if (key != null && key.EndsWith(oldEnding))
                key = key.Substring(0, key.Length - oldEnding.Length) + newEnding;
        }
    }
}

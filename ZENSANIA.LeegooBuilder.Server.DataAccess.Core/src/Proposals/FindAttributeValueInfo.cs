/*
 * Serializable record of one attribute value, carrying a numeric source, the value text, a
 * description and an attribute name as plain data.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals
{
    using global::System.Runtime.Serialization;

    [DataContract]
    public class FindAttributeValueInfo
    {
        [DataMember]
        public int Source { get; set; }

        [DataMember]
        public string Value { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string AttributeName { get; set; }
    }
}

/*
 * Serializable record describing one attribute: its numeric source, name, description, type,
 * numeric range bounds, range text, format, unit and configurator, plus a nested
 * FindAttributeValueInfos collection for its values.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals
{
    using global::System.Runtime.Serialization;

    [DataContract]
    public class FindAttributeInfo
    {
        [DataMember]
        public int Source { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string AttributeType { get; set; }

        /// <summary>
        /// Both numeric bounds are nullable, so either one can be absent independently of the Range
        /// text.
        /// </summary>
        [DataMember]
        public double? RangeNumberFrom { get; set; }

        [DataMember]
        public double? RangeNumberTo { get; set; }

        [DataMember]
        public string Range { get; set; }

        [DataMember]
        public string Format { get; set; }

        [DataMember]
        public int? Unit { get; set; }

        [DataMember]
        public FindAttributeValueInfos AttributeValues { get; set; }

        [DataMember]
        public string Configurator { get; set; }

    }
}

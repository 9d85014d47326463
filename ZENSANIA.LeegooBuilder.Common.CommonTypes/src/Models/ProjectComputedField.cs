/*
 * Data contract for one named project value, carrying its raw and formatted text, a background
 * color string and a read-only flag.
 */
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    [DataContract]
    public class ProjectComputedField
    {
        [DataMember]
        public string PropertyName { get; set; }

        [DataMember]
        public string PropertyValue { get; set; }

        [DataMember]
        public string BackgroundColor { get; set; }

        [DataMember]
        public bool IsReadOnly { get; set; }

        [DataMember]
        public string FormattedPropertyValue { get; set; }


    }
}

/*
 * Carries a message as a term id, its text, and the values to substitute into it.
 */
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    [DataContract]
    public class MessageInfo
    {
        [DataMember]
        public string TermId { get; set; }

        [DataMember]
        public string MessageText { get; set; }

        [DataMember]
        public object[] SubsitutionFields { get; set; }
    }
}

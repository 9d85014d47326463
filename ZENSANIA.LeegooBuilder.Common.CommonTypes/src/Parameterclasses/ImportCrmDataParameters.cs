/*
 * Carries CRM data for an import together with a StartId and a StartObjectClassName, all three
 * serialized as data members.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.CrmGateway;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    [DataContract]
    public class ImportCrmDataParameters
    {
        [DataMember]
        public string StartId { get; set; }

        [DataMember]
        public string StartObjectClassName { get; set; }

        [DataMember]
        public CrmData CrmData { get; set; }
    }
}

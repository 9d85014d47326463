/*
 * Data contract requesting the pricing configuration of one proposal by its internal id, with
 * flags to force a refresh and to include element class items.
 */
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    [DataContract]
    public class GetPricingConfigurationParameters
    {
        [DataMember]
        public Guid InternalProposalId { get; set; }

        [DataMember]
        public bool ForceRefreshConfiguration { get; set; }

        [DataMember]
        public bool IncludeElementClassItems { get; set; }
    }
}

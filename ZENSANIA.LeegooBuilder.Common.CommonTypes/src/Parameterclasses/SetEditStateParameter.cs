/*
 * Carries a proposal ID, the configuration item IDs within it and the new edit state, as an
 * ordered, serializable data contract.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    [Serializable]
    [DataContract]
    public class SetEditStateParameter
    {
        [DataMember(Order = 10)]
        public Guid InternalProposalId { get; set; }

        [DataMember(Order = 20)]
        public List<Guid> ConfigurationItemIds { get; set; }

        [DataMember(Order = 30)]
        public EditState NewEditState { get; set; }
    }
}

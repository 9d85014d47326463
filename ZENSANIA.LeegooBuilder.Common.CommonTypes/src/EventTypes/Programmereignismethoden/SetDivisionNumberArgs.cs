/*
 * Data-contract arguments carrying only the proposal for the set-division-number event; code must
 * build it with a proposal, since no parameterless constructor exists.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden
{
    [DataContract]
    public class SetDivisionNumberArgs
    {
        [DataMember]
        public Proposal Proposal { get; set; }

        public SetDivisionNumberArgs(Proposal proposal)
        {
            Proposal = proposal;
        }
    }
}

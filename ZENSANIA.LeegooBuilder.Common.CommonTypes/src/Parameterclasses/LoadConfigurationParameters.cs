/*
 * Asks to load a proposal's configuration, with flags to skip making it the current proposal and
 * to force a complete load.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    public class LoadConfigurationParameters
    {
        public Proposal Proposal { get; set; }
        public bool DontSetProposalAsCurrentProposal { get; set; }
        public bool ForceCompleteLoadForConcurrentEngineering { get; set; } = false;
    }
}

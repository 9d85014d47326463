/*
 * Proposal-only script arguments; the base constructor copies the proposal's id and Configuration
 * unless the proposal is null.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class CalculatedArgs : CustomScriptArgs
{
    public CalculatedArgs(Proposal proposal) : base(proposal)
    {
    }
}

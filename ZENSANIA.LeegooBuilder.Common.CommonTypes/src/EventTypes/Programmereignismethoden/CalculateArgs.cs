/*
 * Adds a CalculationType to the shared script arguments; the base constructor fills the proposal
 * data, and CalculationType keeps its enum default until a caller assigns it.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class CalculateArgs : CustomScriptArgs
{
    public CalculateArgs(Proposal proposal) : base(proposal)
    {
    }

    /// <summary>
    /// Indicates why the calculation occurs
    /// </summary>
    public CalculationType CalculationType { get; set; }
}

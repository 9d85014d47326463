/*
 * Reports which proposal was entered and from which navigation source. The return type has no
 * members.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class ProposalEnteredArgs(Proposal proposal, NavigationSource navigationSource)
{
    #region Properties

    /// <summary>
    /// Editor holds the navigationSource constructor value.
    /// </summary>
    public Proposal Proposal { get; set; } = proposal;

    /// <summary>
    /// Gets or sets the editor.
    /// </summary>
    /// <value>
    /// The editor.
    /// </value>
    public NavigationSource Editor { get; set; } = navigationSource;

    #endregion
}

public class ProposalEnteredReturnArgs
{
}

using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

/// <summary>
/// Raised before a proposal is entered; the hook can stop that through the return arguments.
/// </summary>
public class ProposalEnteringArgs(Proposal proposal, NavigationSource navigationSource)
{
    #region Properties

    /// <summary>
    /// Gets or sets the offer.
    /// </summary>
    /// <value>
    /// The offer.
    /// </value>
    public Proposal Proposal { get; set; } = proposal;

    /// <summary>
    /// Gets or sets the navigationSource.
    /// </summary>
    /// <value>
    /// The editor.
    /// </value>
    public NavigationSource Editor { get; set; } = navigationSource;

    #endregion
}

public class ProposalEnteringReturnArgs
{
    /// <summary>
    /// Gets or sets a value indicating whether [abort entering].
    /// </summary>
    /// <value>
    /// <c>true</c> if [abort entering]; otherwise, <c>false</c>.
    /// </value>
    public bool AbortEntering { get; set; }

    /// <summary>
    /// Gets or sets the abort message.
    /// </summary>
    /// <value>
    /// The abort message.
    /// </value>
    public string AbortMessage { get; set; }
}

using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using EntityProposal = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Proposal;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class LoadProposalsArgs
{
    /// <summary>
    /// Gets or sets the proposals.
    /// </summary>
    /// <value>
    /// The proposals.
    /// </value>
    public IQueryable<Proposal> Proposals { get; set; }

    /// <summary>
    /// Project infos that are already loaded are handed over so a hook can filter proposals by
    /// project.
    /// </summary>
    public IEnumerable<ProjectInfo> LoadedProjectInfos { get; set; }
}

/// <summary>
/// The Ef variant carries the entity proposal type rather than the data-access proposal.
/// </summary>
public class LoadProposalsEfArgs
{
    /// <summary>
    /// Gets or sets the proposals.
    /// </summary>
    /// <value>
    /// The proposals.
    /// </value>
    public IQueryable<EntityProposal> Proposals { get; set; }
}

public class LoadProposalsReturnArgs
{
    /// <summary>
    /// Gets or sets the filtered proposals.
    /// </summary>
    /// <value>
    /// The filtered proposals.
    /// </value>
    public IQueryable<Proposal> FilteredProposals { get; set; }
}

public class LoadProposalsEfReturnArgs
{
    /// <summary>
    /// Gets or sets the filtered proposals.
    /// </summary>
    /// <value>
    /// The filtered proposals.
    /// </value>
    public IQueryable<EntityProposal> FilteredProposals { get; set; }
}

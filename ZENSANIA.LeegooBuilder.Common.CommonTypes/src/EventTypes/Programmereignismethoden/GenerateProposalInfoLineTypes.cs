/*
 * Holds the input and result of building a proposal info line. The input names the target view,
 * the proposal and a title. The result wraps the produced line string.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class GenerateProposalInfoLineArgs
{
    public GenerateProposalInfoLineArgs(NavigationTargets targetView, Proposal proposal, string title)
    {
        Proposal = proposal;
        TargetView = targetView;
        Title = title;
    }

    public Proposal Proposal { get; set; }
    /// <summary>
    /// The setter is private, so the target view stays fixed after construction.
    /// </summary>
    public NavigationTargets TargetView { get; private set; }
    public string Title { get; set; }
}

public class GenerateProposalInfoLineReturnArgs
{
    public GenerateProposalInfoLineReturnArgs(string proposalInfoLine)
    {
        ProposalInfoLine = proposalInfoLine;
    }

    /// <summary>
    /// Set only through the constructor, so a handler must build a new instance to supply the line.
    /// </summary>
    public string ProposalInfoLine { get; private set; }
}

/*
 * One proposal history record holding the proposal id, a display description and a context. It is
 * written as three fields joined by character 14 and read back by the string constructor.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

#pragma warning disable 1591
// ReSharper disable once CheckNamespace
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;

public class ProposalHistoryEntry
{
    public ProposalHistoryEntry(Proposal proposal, ProposalHistoryContext context)
    {
        InternalProposalId = proposal.InternalProposalID;
        Description = $"{proposal.ProposalID} {proposal.Title} {proposal.Company2?.Displayname}";
        Description = Description.Replace(Separator, ' ');
        // Separators become spaces and spaces become non-breaking spaces, so the description never
        // splits into extra fields.
        Description = Description.Replace(' ', '\u00A0');
        Context = context;
    }

    public ProposalHistoryEntry(string serializedEntry)
    {
        // A bad id throws FormatException and fewer than three fields throw
        // IndexOutOfRangeException; an unknown context name falls back to Editor.
        var split = serializedEntry.Split(Separator);
        InternalProposalId = Guid.Parse(split[0]);
        Description = split[1];
        Context = Enum.TryParse(split[2], out ProposalHistoryContext context) ? context : ProposalHistoryContext.Editor;
    }

    public Guid InternalProposalId { get; }

    public string Description { get; }

    public ProposalHistoryContext Context { get; }

    private readonly Char Separator = Convert.ToChar(((char)14).ToString());

    public String SerializeToString()
    {
        return $"{InternalProposalId}{Separator}{Description}{Separator}{Context}";
    }

    public string GlyphItemPath
    {
        get { return "/Images/Icons/Proposal_32x32.png"; }
    }
}

/*
 * Bundles the per-generation settings that are passed to every solver alongside Scope. These are
 * the proposal being rendered, its revision history, logging, options, cancellation and a
 * recursion limit. All properties are init-only, so a value cannot change once the record is
 * built.
 */
using System.Threading;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ProposalHelper;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Model;

public record Environment
{
    /// <summary>
    /// Defaults to None, so generation cannot be cancelled unless a token is supplied.
    /// </summary>
    public CancellationToken CancellationToken { get; init; } = CancellationToken.None;
    public GenerationMode GenerationMode { get; init; } = GenerationMode.Normal;
    public GenerationOptions GenerationOptions { get; init; }
    public GenerationLog Log { get; init; }
    public int MaxDocumentRecursionDepth { get; init; }
    public Proposal Proposal { get; init; }
    public ProposalRevisionHistory ProposalRevisionHistory { get; init; }
}

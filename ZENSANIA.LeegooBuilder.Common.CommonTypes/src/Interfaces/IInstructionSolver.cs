using System;
using System.Threading.Tasks;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;

/// <summary>
/// Defines the contract for solving instructions and processing text elements within a proposal context.
/// This interface supports both synchronous and asynchronous operations to retrieve or manipulate instructions and associated content.
/// </summary>
public interface IInstructionSolver
{
    /// <summary>
    /// Synchronously solves the specified instruction by retrieving or processing its content.
    /// </summary>
    /// <param name="args">A <see cref="SolveInstructionArgs"/> object containing parameters required to derive the instruction solution.</param>
    /// <returns>A result containing the solved instruction as a string, or an error if the operation fails.</returns>
    Result<string> Solve(SolveInstructionArgs args);

    /// <summary>
    /// Asynchronously solves the specified instruction by retrieving or processing its content.
    /// </summary>
    /// <param name="args">A <see cref="SolveInstructionArgs"/> object containing parameters required to derive the instruction solution.</param>
    /// <returns>A task containing a result with the solved instruction as a string, or an error if the operation fails.</returns>
    Task<Result<string>> SolveAsync(SolveInstructionArgs args);

    /// <summary>
    /// Synchronously retrieves the long text associated with a specific configuration item and proposal.
    /// </summary>
    /// <param name="proposalID">The unique identifier of the proposal.</param>
    /// <param name="configurationItem">The configuration item whose long text is to be retrieved.</param>
    /// <param name="language">The language code for the requested text.</param>
    /// <param name="textElementType">The specific text element type (e.g., "Title,"ShortText" or Description").</param>
    /// <returns>A result containing the long text as a string, or an error if retrieval fails.</returns>
    Result<string> GetLongtext(Guid proposalID, IConfigurationItem configurationItem, string language,
        string textElementType);
}

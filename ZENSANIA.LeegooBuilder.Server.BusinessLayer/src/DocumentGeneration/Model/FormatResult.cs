/*
 * Wraps any nested result body with a format instruction, so formatting can nest.
 */
using System.Text.Json.Serialization;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Model
{
    public record FormatResult(FormatInstruction Instruction, ProcessingResult Body) : ProcessingResult
    {
    }
}

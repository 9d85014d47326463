/*
 * Holds plain text as a result, and InteractionResult derives from it.
 */
using System.Text.Json.Serialization;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Model
{
    public record TextResult(string Text) : ProcessingResult
    {
    }
}

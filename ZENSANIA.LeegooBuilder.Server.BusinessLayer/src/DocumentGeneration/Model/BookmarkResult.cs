/*
 * Pairs a bookmark name with a nested processing result as its body.
 */
using System.Text.Json.Serialization;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Model
{
    public record BookmarkResult(string Name, ProcessingResult Body) : ProcessingResult
    {
    }
}

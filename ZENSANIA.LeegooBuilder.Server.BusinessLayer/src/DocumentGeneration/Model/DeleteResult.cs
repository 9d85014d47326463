/*
 * A processing result that carries only a delete mode, with no text or body.
 */
using System.Text.Json.Serialization;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Model
{
    public record DeleteResult(DeleteMode Mode) : ProcessingResult
    {
    }
}

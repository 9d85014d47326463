/*
 * Wraps a single Error value so a failure travels as a processing result.
 */
using System.Text.Json.Serialization;
using ZENSANIA.DataTransfer.DTO.Common;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Model
{
    public record ErrorResult(Error Error) : ProcessingResult
    {
    }
}

/*
 * Pairs interactive area info with a sub-document typed only as object, unchecked at compile time.
 */
using System.Text.Json.Serialization;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Model
{
    public record SubDocumentResult(InteractiveAreaInfo Info, object Document) : ProcessingResult
    {
    }
}

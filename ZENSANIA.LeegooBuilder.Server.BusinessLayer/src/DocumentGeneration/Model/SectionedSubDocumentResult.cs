/*
 * Shaped like SubDocumentResult but a separate record type, so type matching and record equality
 * tell them apart.
 */
using System.Text.Json.Serialization;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Model
{
    public record SectionedSubDocumentResult(InteractiveAreaInfo Info, object Document) : ProcessingResult
    {
    }
}

/*
 * A text result that also carries interactive area info, passing Text to TextResult's constructor.
 */
using System.Text.Json.Serialization;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Model
{
    public record InteractionResult(InteractiveAreaInfo Info, string Text) : TextResult(Text)
    {
    }
}

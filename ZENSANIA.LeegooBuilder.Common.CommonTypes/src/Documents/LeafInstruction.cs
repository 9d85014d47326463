/*
 * Base for instructions without children; its flattened list is just the node itself.
 */
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;

public abstract class LeafInstruction : Instruction
{
    [JsonIgnore] [IgnoreDataMember]
    public override List<Instruction?> InDepth => [this];
}

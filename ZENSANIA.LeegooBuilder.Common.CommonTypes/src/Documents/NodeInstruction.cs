using System.Runtime.Serialization;
using System.Text.Json.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;

/// <summary>
/// An instruction with sub-instructions. Children lists the direct slots, including null ones, and
/// RemoveChild empties a slot.
/// </summary>
public abstract class NodeInstruction : Instruction
{
    #region Properties

    [JsonIgnore] [IgnoreDataMember]
    public abstract List<Instruction?> Children { get; }
    
    #endregion

    /// <summary>
    /// ResolveVariables therefore does no replacement on a node copy, even when variables are
    /// supplied.
    /// </summary>
    protected override void ApplyOwnVariables(IDictionary<string, string?> vars)
    {
        // NodeInstruction subclasses have no simple string properties to replace.
        // Their children are handled via ApplyVariables() in each subclass.
    }

    #region Public Methods

    public abstract void RemoveChild(Instruction? child);

    #endregion
}

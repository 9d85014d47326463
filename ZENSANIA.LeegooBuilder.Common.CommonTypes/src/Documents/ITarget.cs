namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;

/// <summary>
/// Target of an instruction in a document.
/// </summary>
public interface ITarget
{
    /// <summary>
    /// Text of the target.
    /// </summary>
    string Text { get; set; }

    /// <summary>
    /// Range of the target.
    /// </summary>
    object Range { get; }
}

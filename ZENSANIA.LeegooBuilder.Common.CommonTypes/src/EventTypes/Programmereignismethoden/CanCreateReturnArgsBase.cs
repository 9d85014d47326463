namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

/// Base class
/// <summary>
/// For TypeSafe scripting ctx
/// </summary>
public class CanCreateReturnArgsBase
{
    /// <summary>
    /// Controls whether creation is possible.
    /// </summary>
    public bool CanCreate { get; set; }
    /// <summary>
    /// If creation is not possible, the ErrorMessage should be set.
    /// </summary>
    public string ErrorMessage { get; set; }
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="canCreate">Flag indicating whether it is possible to create a block</param>
    /// <param name="errorMessage">core reason why the block cannot be added (e.g. not enough free spaces in the Fussleiste)</param>
    public CanCreateReturnArgsBase(bool canCreate, string errorMessage = null)
    {
        // There is no parameterless constructor, so every result must choose CanCreate explicitly.
        CanCreate = canCreate;
        // ErrorMessage defaults to null and is expected when canCreate is false.
        ErrorMessage = errorMessage;
    }
}

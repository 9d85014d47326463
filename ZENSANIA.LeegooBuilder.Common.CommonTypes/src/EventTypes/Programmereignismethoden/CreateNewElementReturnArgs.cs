/*
 * Forwards canCreate and the optional errorMessage, defaulting to null, to
 * CanCreateReturnArgsBase.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class CreateNewElementReturnArgs : CanCreateReturnArgsBase
{
    public CreateNewElementReturnArgs(bool canCreate, string errorMessage = null) : base(canCreate, errorMessage)
    {
    }
}

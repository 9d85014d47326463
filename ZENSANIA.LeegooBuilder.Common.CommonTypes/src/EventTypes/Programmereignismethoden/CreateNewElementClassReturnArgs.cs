/*
 * Forwards canCreate and an optional errorMessage, null unless given, to CanCreateReturnArgsBase.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class CreateNewElementClassReturnArgs : CanCreateReturnArgsBase
{
    public CreateNewElementClassReturnArgs(bool canCreate, string errorMessage = null) : base(canCreate, errorMessage)
    {
    }
}

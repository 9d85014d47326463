/*
 * Forwards canCreate and an optional errorMessage, null by default, to CanCreateReturnArgsBase.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class CreateNewProductGroupReturnArgs : CanCreateReturnArgsBase
{
    public CreateNewProductGroupReturnArgs(bool canCreate, string errorMessage = null) : base(canCreate, errorMessage)
    {
    }
}

/*
 * Forwards canCreate and an optional errorMessage, which is null when omitted, to
 * CanCreateReturnArgsBase.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class CreateNewProductConstructionKitReturnArgs : CanCreateReturnArgsBase
{
    public CreateNewProductConstructionKitReturnArgs(bool canCreate, string errorMessage = null) : base(canCreate, errorMessage)
    {
    }
}

/*
 * Forwards canCreate and the optional errorMessage, null by default, to CanCreateReturnArgsBase.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class CreateNewConfiguratorReturnArgs : CanCreateReturnArgsBase
{
    public CreateNewConfiguratorReturnArgs(bool canCreate, string errorMessage = null) : base(canCreate, errorMessage)
    {
    }
}

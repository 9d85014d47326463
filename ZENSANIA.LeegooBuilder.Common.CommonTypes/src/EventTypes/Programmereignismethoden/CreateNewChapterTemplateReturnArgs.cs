/*
 * Passes canCreate and an optional errorMessage, null by default, unchanged to
 * CanCreateReturnArgsBase.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class CreateNewChapterTemplateReturnArgs : CanCreateReturnArgsBase
{
    public CreateNewChapterTemplateReturnArgs(bool canCreate, string errorMessage = null) : base(canCreate, errorMessage)
    {
    }
}

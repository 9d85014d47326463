/*
 * Declares no members, so an instance carries no data.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class CreateNewChapterTemplateArgs
{
}

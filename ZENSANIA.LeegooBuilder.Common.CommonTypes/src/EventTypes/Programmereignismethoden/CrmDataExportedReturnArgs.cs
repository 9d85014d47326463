/*
 * Declares no members, so it carries no data back.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class CrmDataExportedReturnArgs
{
}

/*
 * Declares no members, so an instance returns no data.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class CrmDataImportedReturnArgs
{
}

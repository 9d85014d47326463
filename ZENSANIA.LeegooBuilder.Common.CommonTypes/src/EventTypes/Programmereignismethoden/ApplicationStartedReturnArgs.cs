/*
 * Empty result type for the application-started event; it carries nothing back.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class ApplicationStartedReturnArgs
{
}

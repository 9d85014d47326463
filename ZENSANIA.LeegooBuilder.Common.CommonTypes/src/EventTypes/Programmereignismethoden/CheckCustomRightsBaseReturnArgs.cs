/*
 * Empty non-generic base used by the generic rights-check result type.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public abstract class CheckCustomRightsBaseReturnArgs
{
}

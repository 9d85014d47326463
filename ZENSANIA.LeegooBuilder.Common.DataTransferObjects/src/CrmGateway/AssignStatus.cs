/*
 * Assignment state; Unknown is zero, so default values read as Unknown.
 */
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway
{
    [IsScriptRelevant]
    public enum AssignStatus
    {
        Unknown = 0,
        Assigned,
        NotAssigned
    }
}

/*
 * Direction of an assignment; AssignFromCrm is zero and therefore the default.
 */
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway
{
    [IsScriptRelevant]
    public enum AssignmentDirection
    {
        AssignFromCrm,
        AssignToCrm,
        AssignTwoWay
    }
}

/*
 * Names two user group kinds, stored as int values 0 and 1.
 */
using System.Dynamic;
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core
{
    public enum LBUserGroupType : int
    {
        GroupsRights = 0,
        UserGroups = 1,
    }
}

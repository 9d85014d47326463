/*
 * A named list of UserTableInfo items that adds no members to List.
 */
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.TravelMode
{
    public class UserTableInfos : List<UserTableInfo>
    {
    }
}

/*
 * A named list of TravelingUserInfo items that adds no members to List.
 */
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.TravelMode
{
    public class TravelingUserInfos : List<TravelingUserInfo>
    {
    }
}

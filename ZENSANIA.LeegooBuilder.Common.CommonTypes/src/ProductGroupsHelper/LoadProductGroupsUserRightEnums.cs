/*
 * Rights for loading product groups. None is 0 and the others are single bits that can be ORed
 * together.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ProductGroupsHelper
{
    [IsScriptRelevant]
    public enum LoadProductGroupsUserRightEnums
    {
        None = 0,
        AllProductGroups = 0x01,
        OwnBusifieldProductGroups = 0x02,
        LoadNoneBusinessField = 0x04,
    }
}

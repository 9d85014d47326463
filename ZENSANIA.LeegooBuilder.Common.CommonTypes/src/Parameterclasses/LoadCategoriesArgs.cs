/*
 * When the caller leaves Type unset, it starts as the enum value cast from -1 instead of the
 * enum's zero member.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    public class LoadCategoriesArgs
    {
        public CategoryType Type { get; set; } = (CategoryType)(-1);
    }
}

/*
 * Category kinds; Any is -1, below the zero None default.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    public enum CategoryType
    {
        Any = -1,
        None = 0,
        Image = 1,
        Template = 2,
    }
}

/*
 * Three information text states; None is 0 and so the default value.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants
{
    public enum InformationTextStatus
    {
        None = 0,

        Existing = 1,

        Important = 2
    }
}

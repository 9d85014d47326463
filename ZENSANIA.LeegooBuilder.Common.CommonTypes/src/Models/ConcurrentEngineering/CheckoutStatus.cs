/*
 * Checkout state of an item relative to the logged-in user.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.ConcurrentEngineering
{
    [IsScriptRelevant]
    public enum CheckoutStatus
    {
        None,
        ByLoginUser,
        ByOtherUser,
        ByLoginUserViewOnly,
        /// <summary>
        /// These aliases share the values of ByLoginUser, ByLoginUserViewOnly and None, so they
        /// compare equal to those members.
        /// </summary>
        OwnCheckout = ByLoginUser,
        OwnCheckedOutViewOnly = ByLoginUserViewOnly,
        NotCheckedOut = None
    }    
}

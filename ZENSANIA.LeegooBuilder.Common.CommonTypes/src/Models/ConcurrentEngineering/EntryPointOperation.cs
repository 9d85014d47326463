/*
 * Lists concurrent-engineering operations visible to scripts; the later members are aliases
 * sharing the first five numbers, so Checkout and CheckoutComponent both equal 0.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.ConcurrentEngineering
{
    /// <summary>
    /// Concurrent-engineering operations; the view-only pair matches Checkout and Checkin.
    /// </summary>
    [IsScriptRelevant]
    public enum EntryPointOperation
    {
        Checkout,
        Checkin,
        SetDescription,
        CheckoutViewOnly,
        CheckinViewOnly,
        /// <summary>
        /// Aliases add no new values, so comparisons should use values rather than names.
        /// </summary>
        CheckoutComponent = Checkout,
        CheckinComponent = Checkin,
        SetCheckoutDescription = SetDescription,
        CheckoutComponentViewOnly = CheckoutViewOnly,
    }
}

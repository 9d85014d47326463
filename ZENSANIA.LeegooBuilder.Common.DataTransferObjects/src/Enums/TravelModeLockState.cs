/*
 * Names the travel-mode lock state of an item, with alias names sharing the numbers 0 to 3.
 */
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums
{
	[IsScriptRelevant]
	public enum TravelModeLockState
	{
		/// <summary>
		/// NotInTravelMode (0) is the default.
		/// </summary>
		NotInTravelMode = 0,
		CheckedOutForTravelingByOtherUser = 1,
		CheckedOutForTravelingWithFullAccess = 2,
		CheckedOutForTravelingWithViewOnly = 3,
		LockedByOtherUser = CheckedOutForTravelingByOtherUser,
		LockedAsViewOnly = CheckedOutForTravelingWithViewOnly,
		NoLock = NotInTravelMode, Lock = CheckedOutForTravelingWithFullAccess,
		/// <summary>
		/// UnSynced (4) is the only value with a single name.
		/// </summary>
		UnSynced = 4
	}
}

/*
 * Lock states for script use; NotLocked is 0, so an unset value means unlocked, and the
 * travel-mode states are 3 to 5.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects; 

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.TravelMode;

[IsScriptRelevant]    
 public enum LockStatus
{
    NotLocked = 0,
    Corrupt = 1,
    Locked = 2,
    TravelModeLockedAsViewOnly = 3,
    TravelModeUnSynced = 4,
    TravelModeLockedByOtherUser = 5,
    MarkedForAchiving = 6,
    Achiving = 7,
    CheckedoutComponents = 8
}

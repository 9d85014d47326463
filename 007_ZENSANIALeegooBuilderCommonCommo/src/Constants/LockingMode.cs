namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants
{
    /// <summary>
    /// How SetLockOnProposal / SetLockOnElement change the lock on an object.
    /// </summary>
    public enum LockingMode
    {
        Lock,
        Unlock,
        Force,
        ForceUnlock,
        ExclusiveLock,
        RemoveLock,
        Short
    }
}

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core
{
    /// <summary>
    /// How a lock on a proposal or element is set or released.
    /// </summary>
    public enum LockingMode
    {
        Lock,
        Unlock,
        Force,
        Short,
        ExclusiveLock,
        RemoveLock,
        ForceUnlock
    }
}

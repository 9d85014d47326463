using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Configurations
{
    /// <summary>
    /// Ends the change operations of the configuration service. Nothing begins a change operation
    /// on the server side, so there is no pending state to close and ending reports no error.
    /// </summary>
    public static class StateSynchronizer
    {
        public static void ChangeEndOperation(out CoreErrorInfo coreErrorInfo)
        {
            coreErrorInfo = null;
        }
    }
}

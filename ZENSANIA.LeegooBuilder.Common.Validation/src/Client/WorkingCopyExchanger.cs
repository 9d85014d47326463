using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;

namespace ZENSANIA.LeegooBuilder.Common.Validation.Client
{
    /// <summary>
    /// The working copies handed out to child (concurrent engineering) sessions, by the component id
    /// of the configuration item they were taken from. Empty until a working copy is handed out.
    /// </summary>
    public static class WorkingCopyExchanger
    {
        public static Dictionary<Guid?, ConfigurationItem> ChildWorkingCopies { get; } = new();
    }
}

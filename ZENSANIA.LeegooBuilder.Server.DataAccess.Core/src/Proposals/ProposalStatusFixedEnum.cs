namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals
{
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
    using global::System;

    /// <summary>
    /// Enum which references the list of proposal status items in sys_proposal_status_fixed table.
    /// </summary>
    [Flags]
    [IsScriptRelevant]
    public enum ProposalStatusFixedEnum
    {
        /// <summary>
        /// Although the enum is marked Flags, MarkedForExport is 3, which equals Released |
        /// Unshare. For that reason, compare values with equality.
        /// </summary>
        Unused = 0,
        Released = 1,
        Unshare = 2,
        MarkedForExport = 3
    }
}

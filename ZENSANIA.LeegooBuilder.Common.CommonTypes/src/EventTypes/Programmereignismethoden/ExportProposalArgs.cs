/*
 * Carries a proposal ID, an error report flag, a proposal number with its total, and an OnLog
 * callback taking LogEntry values; the summary shows only the ID and the flag.
 */
using System;
using ZENSANIA.DataTransfer.DTO.Common;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class ExportProposalArgs
{
    public override string ToString()
    {
        return $"ProposalId = {ProposalId}, " +
               $"IsErrorReport = {IsErrorReport}";
    }

    public Guid ProposalId { get; set; }
    public bool IsErrorReport { get; set; }
    public int ProposalNumber { get; set; }
    public int ProposalNumberTotal { get; set; }
    public Action<LogEntry> OnLog { get; set; }
}

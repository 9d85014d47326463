/*
 * Arguments for the serial-print-starting event, carrying the serial print and the proposal; the
 * alias ties Proposal to the type in the Proposals namespace.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using Proposal = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.Proposal;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden
{
    public class SerialPrintStartingArgs
    {
        public SerialPrint SerialPrint { get; set; }

        public Proposal Proposal { get; set; }

        public SerialPrintStartingArgs()
        {
        }
    }
}

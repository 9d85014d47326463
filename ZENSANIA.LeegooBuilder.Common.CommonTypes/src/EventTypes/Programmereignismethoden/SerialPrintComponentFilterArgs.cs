/*
 * Arguments for the serial print component filter event, holding the serial print and the
 * proposal; the using alias fixes Proposal to the type in the Proposals namespace.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using Proposal = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.Proposal;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden
{
    public class SerialPrintComponentFilterArgs
    {
        public SerialPrint SerialPrint { get; set; }

        public Proposal Proposal { get; set; }

        public SerialPrintComponentFilterArgs()
        {
        }
    }
}

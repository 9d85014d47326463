/*
 * Result of the serial-print-starting event; ExecuteSerialPrint starts true unless a handler
 * clears it.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden
{
    public class SerialPrintStartingResult
    {
        public bool ExecuteSerialPrint { get; set; } = true;

        public SerialPrintStartingResult()
        {
        }
    }
}

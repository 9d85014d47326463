/*
 * Result of the serial print component filter: a list of configuration items, null until a handler
 * assigns one.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden
{
    public class SerialPrintComponentFilterResult
    {
        public List<ConfigurationItem> Items { get; set; }

        public SerialPrintComponentFilterResult()
        {
        }
    }
}

/*
 * Script-relevant arguments for value substitution: a proposal and a configuration item that must
 * be set, an optional parameter string, language options and a shared variables map.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using System.Collections.Concurrent;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden
{
    [IsScriptRelevant]
    public class SubstituteValueArgs
    {
        /// <summary>
        /// The required modifier makes object initializers set Proposal and ConfigurationItem, even
        /// though a parameterless constructor exists.
        /// </summary>
        public required Proposal Proposal { get; set; }

        public required ConfigurationItem ConfigurationItem { get; set; }

        public string Parameter { get; set; }

        public LanguageOptions LanguageOptions { get; set; } = new LanguageOptions();

        // Value is a string and dictionaries do not allow by-ref items
        public ConcurrentDictionary<string, string> Variables { get; set; } = new ConcurrentDictionary<string, string>();

        public SubstituteValueArgs()
        {
        }
    }
}

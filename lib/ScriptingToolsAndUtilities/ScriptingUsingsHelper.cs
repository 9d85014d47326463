/*
 * Adds namespace names to a list the caller owns and passes in: a fixed default set, a fixed set
 * for the assembly-attribute part of a script, and the additional usings of a script
 * configuration. Each method appends only names the list does not hold yet, so repeated or
 * combined calls leave existing entries in place and add no duplicates. Unlike
 * ScriptingImportsHelper, the check here is ordinal and case-sensitive.
 */
using ZENSANIA.DataTransfer.Model.Scripts;

namespace ScriptingToolsAndUtilities
{
    /// <summary>
    /// The namespaces every script gets as usings (bare names, no "using" and no ";").
    /// </summary>
    public static class ScriptingUsingsHelper
    {
        /// <summary>
        /// The order here is the order in which AddUsings appends the missing names.
        /// </summary>
        private static readonly string[] DefaultUsings =
        {
            "System",
            "System.Collections",
            "System.Collections.Generic",
            "System.ComponentModel",
            "System.Data",
            "System.Diagnostics",
            "System.Globalization",
            "System.IO",
            "System.Linq",
            "System.Linq.Expressions",
            "System.Reflection",
            "System.Text",
            "System.Text.RegularExpressions",
            "System.Threading",
            "System.Threading.Tasks",
            "System.Xml",
            "System.Xml.Linq",
            "ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes",
            "ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden",
            "ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Scripting",
            "ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces",
            "ZENSANIA.LeegooBuilder.Common.CommonTypes.Models",
            "ZENSANIA.LeegooBuilder.Common.CommonTypes.ProjectHelper",
            "ZENSANIA.LeegooBuilder.Common.CommonTypes.ProposalHelper",
            "ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine",
            "ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals"
        };

        /// <summary>
        /// "System.Reflection" is also a default using, so when AddUsings and AddStaticUsings both
        /// run on one list, the second call skips it.
        /// </summary>
        private static readonly string[] StaticUsings =
        {
            "System.Reflection",
            "System.Runtime.CompilerServices",
            "System.Runtime.Versioning"
        };

        /// <summary>
        /// Adds the default usings that the list does not hold yet.
        /// </summary>
        public static void AddUsings(List<string> usings)
        {
            AddMissing(usings, DefaultUsings);
        }

        /// <summary>
        /// Adds the usings of the generated assembly-info part of a script (assembly attributes).
        /// </summary>
        public static void AddStaticUsings(List<string> usings)
        {
            AddMissing(usings, StaticUsings);
        }

        /// <summary>
        /// Adds the additional usings of the script configuration.
        /// </summary>
        public static void AddCustomUsings(List<string> usings, ScriptConfiguration scriptConfiguration)
        {
            // A null configuration or null list gives an empty sequence, so nothing is added;
            // blank names are dropped and the rest trimmed, so " System.Net " becomes "System.Net"
            // and then matches an existing entry.
            var names = scriptConfiguration?.AdditionalUsings?
                .Where(x => !string.IsNullOrWhiteSpace(x?.Name))
                .Select(x => x.Name.Trim()) ?? Enumerable.Empty<string>();
            AddMissing(usings, names);
        }

        private static void AddMissing(List<string> usings, IEnumerable<string> names)
        {
            foreach (var name in names)
            {
                // Default string equality is used, so "system.linq" is added beside "System.Linq";
                // a name repeated within names is added only once, because the list grows during
                // the loop.
                if (!usings.Contains(name))
                {
                    usings.Add(name);
                }
            }
        }
    }
}

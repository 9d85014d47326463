/*
 * Dictionary of CustomScriptField values keyed by string whose indexer yields null for an unknown
 * key instead of throwing, with an owner reference left out of data-contract serialization.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
    public class CustomScriptFields : Dictionary<string, CustomScriptField>
    {
        [IgnoreDataMember]
        public IObjectWithChangeTracker Owner { get; set; }

        /// <summary>
        /// Hides the base indexer: a missing key reads as null, and writing adds or replaces an
        /// entry.
        /// </summary>
        public new CustomScriptField this[string key] 
        {
            get 
            {
                CustomScriptField value;
                if (!this.TryGetValue(key, out value))
                    return null;
                return value;
            }

            set
            {
                base[key] = value;
            }
        }
    }
}

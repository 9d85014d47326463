/*
 * Declares a typed container of ConfigEntry objects. Its three constructors start empty or forward
 * a list or any sequence to the LeegooBuilderContainer base, and it adds no members of its own.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration
{
    using global::System;
    using global::System.ComponentModel;
    using global::System.Linq;
    using global::System.Xml.Serialization;
    using global::System.Runtime.Serialization;
    using global::System.Collections.Generic;
    using global::System.Text;

    public class ConfigEntries : LeegooBuilderContainer<ConfigEntry>
    {
        public ConfigEntries()
        {
        }
        public ConfigEntries(List<ConfigEntry> list)
            : base(list)
        {
        }

        public ConfigEntries(IEnumerable<ConfigEntry> collection)
            : base(collection)
        {
        }
    }
}

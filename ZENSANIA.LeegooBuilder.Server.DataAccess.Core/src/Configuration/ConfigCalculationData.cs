/*
 * Declares a typed container of ConfigCalculationDataItem entries. Its three constructors start
 * empty or pass a list or any sequence straight to the LeegooBuilderContainer base, and it adds no
 * members of its own.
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

    public class ConfigCalculationData : LeegooBuilderContainer<ConfigCalculationDataItem>
    {
        public ConfigCalculationData()
        {
        }

        public ConfigCalculationData(List<ConfigCalculationDataItem> list)
            : base(list)
        {
        }

        public ConfigCalculationData(IEnumerable<ConfigCalculationDataItem> collection)
            : base(collection)
        {
        }
    }
}

/*
 * Data contracts for resetting pricing data. The request carries the configuration items, column
 * definitions and two flags that decide whether lock flags and pricing instructions are reset as
 * well. The reply lists the ids of the updated configuration items.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    [DataContract]
    public class ResetPricingDataReturnParameter
    {
        [DataMember]
        public List<Guid> UpdatedConfigurationItems { get; set; }
    }

    [DataContract]
    public class ResetPricingDataParameter
    {
        [DataMember]
        public IList<ConfigurationItem> ConfigurationItems { get; set; }

        [DataMember]
        public List<IViewColumnDefinition> ColumnDefinitions { get; set; }

        [DataMember]
        public bool ResetLockFlag { get; set; }

        [DataMember]
        public bool ResetPricingInstructions { get; set; }
    }
}

/*
 * Carries one line of a configurator status report across a data contract: its type, position,
 * description, catalogue and element ids, and optional old and new quantities. Information is
 * computed from the two quantities rather than stored.
 */
using System;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses
{
    [DataContract]
    public class StatusReportItemInfo
    {
        [DataMember]
        public StatusReportItemType Type { get; set; }

        [DataMember]
        public String Position { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public double? OldQuantity { get; set; }

        [DataMember]
        public double? NewQuantity { get; set; }

        /// <summary>
        /// Only when both quantities are set, for example 2 and 5, does this return "2 -&gt; 5",
        /// formatted with the current culture; otherwise it returns null.
        /// </summary>
        public String Information
        {
            get
            {
                if (OldQuantity.HasValue && NewQuantity.HasValue)
                {
                    return string.Format("{0} -> {1}", OldQuantity, NewQuantity);
                }
                return null;
            }
        }

        /// <summary>
        /// Has no DataMember, so the data contract serializer leaves it out.
        /// </summary>
        public Guid ChangedComponentID { get; set; }

        [DataMember]
        public string CatalogueID { get; set; }

        [DataMember]
        public String ElementID { get; set; }
    }
}

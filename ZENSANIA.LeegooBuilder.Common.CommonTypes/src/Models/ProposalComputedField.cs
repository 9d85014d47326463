using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    /// <summary>
    /// Carries one computed proposal value together with its display state.
    /// </summary>
    [DataContract]
    public class ProposalComputedField
    {
        /// <summary>
        /// Proposal-property name to update.
        /// </summary>
        [DataMember]
        public string PropertyName { get; set; }

        /// <summary>
        /// Converted value.
        /// </summary>
        [DataMember]
        public string PropertyValue { get; set; }

        /// <summary>
        /// Background color, default white.
        /// </summary>
        [DataMember]
        public string BackgroundColor { get; set; }

        /// <summary>
        /// If property is read-only in UI.
        /// </summary>
        [DataMember]
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Was PropertyValue was changed by user.
        /// </summary>
        [DataMember]
        public bool IsManuallyChanged { get; set; }

        /// <summary>
        /// This has no DataMember attribute, so it is not serialized and arrives empty on the
        /// receiving side.
        /// </summary>
        public string FormattedPropertyValue { get; set; }
    }
}

/*
 * Serializable mode for a related claim.
 */
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    [DataContract]
    public enum RelatedClaimMode
    {
        [EnumMember]
        Disables,
        [EnumMember]
        Enables,
        /// <summary>
        /// Enabled is an alias of Enables without EnumMember. EnabledButReadOnly gets value 2.
        /// </summary>
        Enabled = Enables,
        [EnumMember]
        EnabledButReadOnly
    }
}

using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements
{
    /// <summary>
    /// Modes of the filterquery
    /// </summary>
    [DataContract]
    public enum ElementsFilterMode
    {
        /// <summary>
        /// Member order fixes the underlying values, so reordering changes stored or sent numbers.
        /// </summary>
        [EnumMember]
        Basic,
        [EnumMember]
        Advanced,
        [EnumMember]
        Query,
        [EnumMember]
        FullText,
        [EnumMember]
        Xml
    }
}

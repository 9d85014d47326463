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
        Xml,
        // names the repositories use
        QueryWantedTable = Basic, AdvancedQueryWantedTable = Advanced, CustomQueryWantedTable = Query, XMLQueryWantedTable = Xml,
        // names the business layer uses: the where text of the advanced filter, and the long-text (full text) search
        FilterQuery = Advanced, FilterQueryWithOuterJoin = FullText
    }
}

/*
 * Data contracts for moving configuration items within a proposal. The request names the proposal,
 * the ids of the items to move, a reference item id, an insert mode and an origin. The reply lists
 * the ids of the items that were moved. The explicit Order values fix the sequence of members when
 * serializing.
 */
using System.Runtime.Serialization;

using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    [Serializable]
    [DataContract]
    public class MoveConfigurationItemsParameters 
    {
        [DataMember(Order = 10)]
        public Guid InternalProposalId { get; set; }

        [DataMember(Order = 20)]
        public List<Guid> ConfigurationItemIds {get; set;}

        [DataMember(Order = 30)]
        public Guid ReferenceItemId { get; set; }

        [DataMember(Order = 40)]
        public TreeStructureItemInsertMode InsertMode { get; set; }

        [DataMember(Order = 50)]
        public ConfigurationItemOrigin Origin { get; set; }
    }

    [Serializable]
    [DataContract]
    public class MoveConfigurationItemsReturnParameters
    { 
        [DataMember(Order = 10)]
        public List<Guid> MovedConfigurationItems { get; set; }      
    }
}

/*
 * Maps integer keys to LBUser entries as a dictionary that data-contract serialization writes
 * under its own names for the collection, each entry, key and value.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals
{
    [CollectionDataContract(Name = "LBUsersOfProposal", ItemName = "LBUsersOfProposalProperty", KeyName = "LBUserSetFlag", ValueName = "LBUserItem")]
    public class LBUsersOfProposal : Dictionary<int, LBUser>
    {
        public LBUsersOfProposal() { }
    }
}

/*
 * Bundles the persons, companies and LBUser entries tied to a proposal, together with an optional
 * error record, into one data-contract result object.
 */
using System.Runtime.Serialization;

using Z.ExtensionMethods;

using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals
{
    [DataContract]
    public class ProposalReturns
    {
        /// <summary>
        /// All three collections start empty rather than null, so callers can add entries at once;
        /// their private setters keep outside code from replacing them.
        /// </summary>
        public ProposalReturns()
        {
            PersonsOfProposal = new PersonsOfProposal();
            CompaniesOfProposal = new CompaniesOfProposal();
            LBUsersOfProposal = new LBUsersOfProposal();
        }

        [DataMember] public PersonsOfProposal PersonsOfProposal { get; private set; }
        [DataMember] public CompaniesOfProposal CompaniesOfProposal { get; private set; }
        [DataMember] public LBUsersOfProposal LBUsersOfProposal { get; private set; }

        /// <summary>
        /// Not set by the constructor, so it stays null unless assigned.
        /// </summary>
        [DataMember] public CoreErrorInfo CoreErrorInfo { get; set; }
    }
}

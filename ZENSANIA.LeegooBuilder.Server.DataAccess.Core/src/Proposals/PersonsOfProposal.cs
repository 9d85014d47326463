namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals
{
    using global::System.Collections.Generic;

    using global::System.Runtime.Serialization;

    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;

    /// <summary>
    /// Speichert Personendaten zu einem Angebot (Key ist das Person-Nr. in der DB
    /// er)
    /// </summary>
    [CollectionDataContract(Name = @"PersonsOfProposal", ItemName = @"PersonsOfProposalProperty", KeyName = @"PersonSetFlag", ValueName = @"PersonItem")]
    public class PersonsOfProposal : Dictionary<int, PersonItem>
    {
    }
}

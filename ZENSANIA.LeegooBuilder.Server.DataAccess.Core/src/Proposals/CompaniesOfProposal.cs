namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals
{
    using global::System.Collections.Generic;

    using global::System.Runtime.Serialization;

    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;

    /// <summary>
    /// Speichert Firmendaten zu einem Angebot (Key ist die Firmen-Nr. in der DB)
    /// </summary>
    [CollectionDataContract(Name = @"CompaniesOfProposal", ItemName = @"CompaniesOfProposalProperty", KeyName = @"CompanySetFlag", ValueName = @"CompanyItem")]
    public class CompaniesOfProposal : Dictionary<int, CompanyItem>
    {
    }
}

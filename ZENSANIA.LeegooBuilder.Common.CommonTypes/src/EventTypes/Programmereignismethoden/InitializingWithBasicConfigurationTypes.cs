/*
 * Offers a proposal and its main configurations to a handler. The handler answers with the main
 * configuration it selects.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class InitializingWithBasicConfigurationArgs(Proposal proposal, ConstructionKitHeaders mainConfigurations)
{
    public Proposal Proposal { get; set; } = proposal;
    public ConstructionKitHeaders MainConfigurations { get; set; } = mainConfigurations;
}

/// <summary>
/// The primary-constructor value seeds the property, which stays settable afterwards.
/// </summary>
public class InitializingWithBasicConfigurationReturnArgs(ConstructionKitHeader selectedMainConfiguration)
{
    public ConstructionKitHeader SelectedMainConfiguration { get; set; } = selectedMainConfiguration;
}

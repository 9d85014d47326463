using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

/// <summary>
/// Only the members marked DataMember are part of the data contract.
/// </summary>
[Serializable]
[IsScriptRelevant]
public class PriceListClosedArgs
{
    /// <summary>
    /// Gets or sets the offer.
    /// </summary>
    /// <value>
    /// The offer.
    /// </value>
    [DataMember]
    public Proposal Proposal { get; set; }

    /// <summary>
    /// Gets or sets the configuration tree context.
    /// </summary>
    /// <value>
    /// The configuration tree context.
    /// </value>
    [DataMember]
    public ConfigurationTreeContext ConfigurationTreeContext { get; set; }

    /// <summary>
    /// Gets or sets the root element.
    /// </summary>
    /// <value>
    /// The root element.
    /// </value>
    [DataMember]
    public ConfigurationItem RootElement { get; set; }

    /// <summary>
    /// Gets or sets the root element ID.
    /// </summary>
    /// <value>
    /// The root element ID.
    /// </value>
    [DataMember]
    public string RootElementID { get; set; }

    /// <summary>
    /// Gets or sets the master structure ID.
    /// </summary>
    /// <value>
    /// The master structure ID.
    /// </value>
    [DataMember]
    public Guid? MasterStructureID { get; set; }
}

/// <summary>
/// The hook lists the components that should be expanded once the price list closes.
/// </summary>
[Serializable]
[IsScriptRelevant]
public class PriceListClosedReturnArgs
{
    /// <summary>
    /// Gets or sets the component I ds to expand.
    /// </summary>
    /// <value>
    /// The component I ds to expand.
    /// </value>
    [DataMember]
    public List<Guid> ComponentIDsToExpand { get; set; }
}

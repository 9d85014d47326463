/*
 * Groups a protocol definition, configuration items, a proposal, configurator attribute info and
 * comment text into one object. It holds no logic, so each property stays null until set.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;

using Server.DataAccess.Core.Configuration;
using Server.DataAccess.Core.Proposals;

public class ProtocolCommentSettings
{
    public ConfigurationProtocolDefinitionInfo ProtocolDefinitionInfo
    {
        get;
        set;
    }
    public List<ConfigurationItem> ConfigurationItems
    {
        get;
        set;
    }
    public Proposal Proposal
    {
        get;
        set;
    }
    public ConfiguratorAttributeInfo ConfiguratorAttributeInfo
    {
        get;
        set;
    }
    public string Comment
    {
        get;
        set;
    }
}

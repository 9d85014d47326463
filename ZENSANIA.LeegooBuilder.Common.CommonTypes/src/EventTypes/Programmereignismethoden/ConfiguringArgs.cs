/*
 * Data contract holding the proposal and configuration item given to its constructor; both are
 * DataMember properties, so data contract serialization carries them, and neither is checked for
 * null.
 */
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

[DataContract]
public class ConfiguringArgs
{
    [DataMember]
    public Proposal Proposal { get; set; }
    [DataMember]
    public ConfigurationItem ConfigurationItem { get; set; }

    public ConfiguringArgs(Proposal proposal, ConfigurationItem configurationItem)
    {
        Proposal = proposal;
        ConfigurationItem = configurationItem;
    }
}

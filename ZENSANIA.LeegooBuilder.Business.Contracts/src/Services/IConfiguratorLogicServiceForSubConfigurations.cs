using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;

namespace ZENSANIA.LeegooBuilder.Business.Contracts.Services
{
	/// <summary>
	/// Adds to the configurator logic contract the operations used when configuring
	/// subconfigurations on third-level structure items.
	/// </summary>
	public interface IConfiguratorLogicServiceForSubConfigurations : IConfiguratorLogicService
	{
    /// <summary>
    /// Raises the event that signals the user stopped the run. This lets a running subconfiguration
    /// pass end early.
    /// </summary>
    void CallStoppedByUserEvent();

    /// <summary>
    /// The whole branch is the third level structure item (not only the first, as ConfigureStructureItemLogic does)
    /// The subconfigurators are configurators which belong to/were configured with a third-level structure item
    /// (for example a belt, material handling, etc.)
    /// 
    /// </summary>
    /// <param name="configurationTreeItemForConfigurator"></param>
    /// <param name="subConfigurationSettings"></param>
    /// <returns></returns>
    SubConfigurationStatus RunConfigureSubConfigurations(TreeStructureItem<ConfigurationItem> configurationTreeItemForConfigurator, SubConfigurationSettings subConfigurationSettings);

    /// <summary>
    /// Assigns null Configurator version to the current proposal.
    /// </summary>
    void ClearConfiguratorVersion();
	}
}

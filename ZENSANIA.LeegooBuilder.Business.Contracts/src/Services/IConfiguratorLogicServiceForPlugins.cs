namespace ZENSANIA.LeegooBuilder.Business.Contracts.Services
{
	/// <summary>
	/// The configurator logic contract as handed to plugins and scripts; it adds no members.
	/// </summary>
	public interface IConfiguratorLogicServiceForPlugins : IConfiguratorLogicService
	{
	}
}

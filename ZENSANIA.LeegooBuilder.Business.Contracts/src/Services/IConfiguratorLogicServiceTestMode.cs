namespace ZENSANIA.LeegooBuilder.Business.Contracts.Services
{
	/// <summary>
	/// The configurator logic contract used by configurator maintenance to test the configurator
	/// being edited; it adds no members.
	/// </summary>
	public interface IConfiguratorLogicServiceTestMode : IConfiguratorLogicService
	{
	}
}

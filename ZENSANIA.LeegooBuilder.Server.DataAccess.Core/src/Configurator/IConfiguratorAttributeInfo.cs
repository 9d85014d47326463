namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator
{
	/// <summary>
	/// The value of a configurator attribute as the configurator logic reads it.
	/// </summary>
	public interface IConfiguratorAttributeInfo
	{
		bool AttributeValueAsBoolean { get; }

		object AttributeValueAsObject { get; }
	}
}

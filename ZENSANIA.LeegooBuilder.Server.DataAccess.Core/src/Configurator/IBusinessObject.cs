namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator
{
	/// <summary>
	/// Marks the configurator's business objects.
	/// </summary>
	public interface IBusinessObject
	{
	}
}

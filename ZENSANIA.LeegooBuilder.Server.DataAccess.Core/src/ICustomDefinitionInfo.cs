namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core
{
	/// <summary>
	/// A custom definition item (of companies, projects, proposals, elements, ...).
	/// </summary>
	public interface ICustomDefinitionInfo : IBaseCustomDefinitionInfo
	{
	}
}

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core
{
	/// <summary>
	/// Common interface for all repositories.
	/// </summary>
	public interface IBaseRepository
	{
		#region Properties

		/// <summary>
		/// Gets the current provider.
		/// </summary>
		ILeegooBuilderProvider CurrentProvider { get; }

		#endregion
	}
}

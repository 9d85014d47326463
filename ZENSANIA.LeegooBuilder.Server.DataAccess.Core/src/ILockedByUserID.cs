namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core
{
	/// <summary>
	/// Common interface for LockedByUserIDItem which have a lock system
	/// </summary>
	public interface ILockedByUserID : IObjectWithChangeTracker
	{
		#region Properties

		/// <summary>
		/// Returns the name of the correct property
		/// </summary>
		string LockedByUserIDPropertyName { get; }

		#endregion
	}
}

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core
{
	/// <summary>
	/// Common interface for objects which have a change tracker
	/// </summary>
	public interface IObjectWithChangeTracker
    {
		#region Properties

		/// <summary>
		/// Tracks the modification state of the object for saving.
		/// </summary>
		ObjectChangeTracker ChangeTracker { get; }

		#endregion
	}
}

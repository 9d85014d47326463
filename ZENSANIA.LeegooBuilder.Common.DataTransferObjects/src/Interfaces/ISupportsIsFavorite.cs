namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces
{
	/// <summary>
	/// Marks an entity as a favorite.
	/// </summary>
	public interface ISupportsIsFavorite
	{
		/// <summary>
		/// if this flag is set then this proposal was made for sale force
		/// </summary>
		bool IsFavorite { get; set; }
	}
}

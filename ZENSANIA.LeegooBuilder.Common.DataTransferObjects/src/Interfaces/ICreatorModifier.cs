namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces
{
	using System;

	/// <summary>
	/// Audit fields; all are nullable and therefore unset until first saved.
	/// </summary>
	public interface ICreatorModifier
	{
		/// <summary>
		/// The creation date
		/// </summary>
		DateTime? CreateDate { get; set; }

		/// <summary>
		/// The last modification date
		/// </summary>
		DateTime? ModifyDate { get; set; }

		/// <summary>
		/// The creator user ID
		/// </summary>
		Guid? CreatorID { get; set; }

		/// <summary>
		/// The last modifying user ID
		/// </summary>
		Guid? ModifierID { get; set; }
	}
}

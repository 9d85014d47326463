using System;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core
{
	/// <summary>
	/// Creator and modifier fields for a row, all nullable so that unsaved rows can leave them
	/// unset.
	/// </summary>
	public interface IControlFields : IBaseControlFields
	{
		#region Properties

		/// <summary>
		/// Gets or sets the id of the person who created this datarow.
		/// </summary>
		Guid? Creator { get; set; }

		/// <summary>
		/// Gets or sets the date when this datarow was created.
		/// </summary>
		DateTime? CreateDate { set;  get; }

		/// <summary>
		/// Gets or sets the id of the person who last modified this datarow.
		/// </summary>
		Guid? Modifier { get; set; }

		/// <summary>
		/// Gets or sets the date when this datarow was last modified.
		/// </summary>
		DateTime? ModifyDate { set; get; }

		/// <summary>
		/// Gets or sets the name of the creator.
		/// </summary>
		string? CreatorName { get; set; }

		/// <summary>
		/// Gets or sets the name of the modifier.
		/// </summary>
		string? ModifierName { get; set; }

		#endregion
	}
}

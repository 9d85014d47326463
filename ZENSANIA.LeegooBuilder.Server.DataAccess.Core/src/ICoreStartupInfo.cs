using System;
using System.Globalization;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core
{
	/// <summary>
	/// Represents the core startup info required to fill control fields.
	/// </summary>
	public interface ICoreStartupInfo
	{
		#region Properties

		/// <summary>
		/// Gets or sets the unique ID of the login user.
		/// </summary>
		Guid? LoginUserID { get; set; }

		/// <summary>
		/// Gets or sets the selected language.
		/// </summary>
		string? LoginLanguage { get; set; }

		/// <summary>
		/// The culture of the logged-in user; it may be null.
		/// </summary>
		CultureInfo? LoginCulture { get; set; }

		#endregion

		#region Methods

		/// <summary>
		/// Assigns the record creation specific control fields to the object.
		/// </summary>
		/// <param name="item">The item.</param>
		void AssignRecControlFields(IControlFields item);

		/// <summary>
		/// Assigns the change operation specific control fields to the object.
		/// </summary>
		/// <param name="item">The item.</param>
		void AssignChgControlFields(IControlFields item);

		#endregion
	}
}

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core
{
	/// <summary>
	/// The minimum control field contract; IControlFields extends it with creator and modifier
	/// data.
	/// </summary>
	public interface IBaseControlFields
	{
		#region Properties

		/// <summary>
		/// Gets a value indicating whether this instance is lock update.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is lock update; otherwise, <c>false</c>.
		/// </value>
		bool IsLockUpdate { get; }

		#endregion
	}
}

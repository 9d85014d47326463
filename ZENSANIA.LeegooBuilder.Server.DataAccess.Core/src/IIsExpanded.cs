/*
 * Declares a single read-write IsExpanded flag for implementing objects.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core
{
	public interface IIsExpanded
	{
		#region Properties

		bool IsExpanded { get; set; }

		#endregion
	}
}

/*
 * Exposes the flags as a single string rather than an enum.
 */
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces
{
	public interface IHasFlags
	{
		string Flags { get; set; }
	}
}

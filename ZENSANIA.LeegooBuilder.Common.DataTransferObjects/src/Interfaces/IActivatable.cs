/*
 * Adds an IsActive switch that data contract serialization skips.
 */
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces
{
	using System.Runtime.Serialization;

	public interface IActivatable
	{
		[IgnoreDataMember]
		bool IsActive { get; set; }
	}
}

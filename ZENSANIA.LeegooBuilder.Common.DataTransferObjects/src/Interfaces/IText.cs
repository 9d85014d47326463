/*
 * Read-only text identity and last change time on top of the audit members.
 */
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces
{
	using System;

	public interface IText : ICreatorModifier, ILBEntity
	{
		Guid TextID { get; }
		DateTime? LastChangeDate { get; }
	}
}

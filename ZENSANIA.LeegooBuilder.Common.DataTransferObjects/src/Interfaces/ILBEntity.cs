/*
 * Extends ICreatorModifier with the creator and modifier as concrete LBUser objects beside their
 * IDs.
 */
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces
{
	using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
	using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;

	public interface ILBEntity : ICreatorModifier
	{
		LBUser Creator { get; set; }

		LBUser Modifier { get; set; }
	}
}

/*
 * Holds one language's component description together with four substituted variants of it, each
 * filled and read by other code.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses
{
	using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;

	public class DescriptionCharacteristicsClass
	{
		public string Language { get; set; }

		public string Description { get; set; }

		public string SubstitutedDescription { get; set; }

		public string SubstitutedDescriptionWithoutComment { get; set; }

		public string SubstitutedDescriptionWithQuantity { get; set; }

		public string SubstitutedDescriptionWithQuantityTotalEffective { get; set; }
	}
}

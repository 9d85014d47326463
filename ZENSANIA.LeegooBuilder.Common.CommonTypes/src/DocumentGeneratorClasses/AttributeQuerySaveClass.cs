/*
 * Pairs a clear flag with the integer result of a three-button dialog.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses
{
	public class AttributeQuerySaveClass
	{
		public bool Clear { get; set; }

		public int DialogThreeButtonResult { get; set; }
	}
}

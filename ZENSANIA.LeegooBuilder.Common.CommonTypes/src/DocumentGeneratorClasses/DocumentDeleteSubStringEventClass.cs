/*
 * Carries a text span as start and end positions, plus a Delete flag.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses
{
	public class DocumentDeleteSubStringEventClass
	{
		public int StartPosition { get; set; }

		public int EndPosition { get; set; }

		public bool Delete { get; set; }
	}
}

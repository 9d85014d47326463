/*
 * Process-wide static flags for the document generator; each one starts false, and any setter
 * changes it for every later reader.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses
{
	public static class DocumentGeneratorProperties
	{
		public static bool DeleteLastNewLineChanged { get; set; } = false;

		public static bool DoNotDeleteEmptyPages { get; set; } = false;

		public static bool MultiThreading { get; set; } = false;

		public static bool Testmode { get; set; } = false;

		public static bool ChangeFieldColor { get; set; } = false;
	}
}

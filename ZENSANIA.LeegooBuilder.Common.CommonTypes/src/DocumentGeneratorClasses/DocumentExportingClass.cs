/*
 * Carries a document format and name for export, plus a SuppressAskToOpen flag.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses
{
	public class DocumentExportingClass
	{
		public string DocumentFormat { get; set; }

		public string DocumentName { get; set; }

		public bool SuppressAskToOpen { get; set; }
	}
}

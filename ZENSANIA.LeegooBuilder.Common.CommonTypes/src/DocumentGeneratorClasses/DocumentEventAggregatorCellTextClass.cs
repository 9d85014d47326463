/*
 * Two event payloads that each carry a sender name and an arbitrary object, plus either a text
 * start position or RTF text.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses
{
	public class RepetitionAreaEventArgClass
	{
		public string Sender { get; set; }

		public object EventAggregatorObject { get; set; }

		public int TextStartPosition { get; set; }
	}

	public class DocumentEventAggregatorCellTextClass
	{
		public string Sender { get; set; }

		public object EventAggregatorObject { get; set; }

		public string RTFText { get; set; }
	}
}

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses
{
	/// <summary>
	/// Holds one progress report: a message, a state, and counts with current indexes for document
	/// sets and repetition areas.
	/// </summary>
	public class DocumentGeneratorProgressInfo
	{
		public string Message { get; set; }

		public DocumentGeneratorProgressState State { get; set; }

		/// <summary>
		/// Returns the number of DocumentSets do generate
		/// </summary>
		public int DocumentSetsCount { get; set; }

		/// <summary>
		/// Returns the index of the actual DocumentSet 
		/// </summary>
		public int nDocumentSet { get; set; }

		/// <summary>
		/// Returns the number of RepetitionAreas in the actual DocumentSet
		/// </summary>
		public int RepetitionAreasCount { get; set; }

		/// <summary>
		/// Returns the index of the actual RepetitionArea in the actual DocumentSet
		/// </summary>
		public int nRepetitionArea { get; set; }
	}
}

/*
 * Bundles an optional cancellation token with two progress reporters: one for structured progress
 * info and one for a plain integer.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses
{
	using System;
	using System.Threading;

	public class DocumentGeneratorTaskControlData
	{
		public CancellationToken? CancellationToken { get; set; }

		public IProgress<DocumentGeneratorProgressInfo> Progress { get; set; }

		public IProgress<int> ProgressComposition { get; set; }
	}
}

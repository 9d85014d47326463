using System.Collections.Generic;
using ZENSANIA.BasicHelpers;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants
{
	/// <summary>
	/// Class for returned values while executing process pricing.
	/// </summary>
	public class ProcessPricingResult
	{

		#region Construct / Deconstruct

		/// <summary>
		/// -cTor
		/// </summary>
		public ProcessPricingResult()
		{
			// Warnings starts as an empty list, so callers can add to it without checking for
			// null.
			Warnings = new List<string>();
		}

		#endregion

		#region Properties

		/// <summary>
		/// Status of executed process pricing.
		/// </summary>
		public ExecuteProcessPricingResult Status
		{
			get; set;
		}

		/// <summary>
		/// Warning list with return messages.
		/// </summary>
		public List<string> Warnings
		{
			get; set;
		}

		#endregion

	}
}

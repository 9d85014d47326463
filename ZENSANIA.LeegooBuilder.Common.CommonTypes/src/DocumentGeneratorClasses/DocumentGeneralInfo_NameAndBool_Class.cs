namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses
{
	/// <summary>
	/// Pairs a text control name with an integer status.
	/// </summary>
	public class DocumentGeneralInfo_NameAndBool_Class
	{
		/// <summary>
		/// Returns the name of the text control
		/// </summary>
		public string TextControlName { get; set; }

		public int Status { get; set; }


	}
}

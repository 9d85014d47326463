/*
 * Value set for a view column's SysCodeFunction; implicit values run from None 0 through ToNumber
 * 4, and the trailing names alias those.
 */
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums
{
	using System.Runtime.Serialization;

	[DataContract]
	public enum SysCodeFunctionsType
	{
		None = 0,
		Default,
		ToShortText,
		ToLongText,
		ToNumber,
		// names the business layer uses
		Undefined = None, NativeDDL = None, FieldShowsCodes = ToShortText, FieldShowsConvertedValues = ToNumber,
		Country = Default, BusinessField = Default, ProjectType = Default, ProposalType = Default, Validity = Default
	}
}

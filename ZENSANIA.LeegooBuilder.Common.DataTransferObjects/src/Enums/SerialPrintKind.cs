/*
 * Serial print layouts: a table or free text.
 */
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums
{
	public enum SerialPrintKind
	{
		Table = 1,
		Freetext = 2
	}
}

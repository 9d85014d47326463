/*
 * Pairs a text-control table cell with its edited content held as raw bytes.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses
{
	using TXTextControl;

	public class DocumentEditedTableCellContentClass
	{
		public TableCell SelectedTabelCell { get; set; }

		public byte[] EditedTableCellContent { get; set; }
	}
}

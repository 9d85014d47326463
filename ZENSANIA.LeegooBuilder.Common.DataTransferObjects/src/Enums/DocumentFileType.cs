/*
 * File types of a document, with Unknown as the zero default.
 */
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums
{
	public enum DocumentFileType
	{
		Unknown = 0,
		Pdf = 1,
		Word = 2,
		Excel = 3,
		Image = 4
	}
}

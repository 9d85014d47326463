/*
 * Document categories spaced in steps of ten; the trailing names are aliases sharing those values.
 */
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums
{
	public enum DocumentCategory
	{
		None = 0,
		Generated = 10,
		Folder = 20,
		External = 30,
		Preview = 40,
		Merged = 50,
		// names the business layer uses
		FolderContainer = Folder, PreliminaryOffer = Preview, Word = Generated, Document = Merged
	}
}

/*
 * Origin of a document; FromSource aliases Merged, value 30.
 */
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums
{
	public enum DocumentOrigin
	{
		Unknown = 0,
		TemplateSet = 10,
		Template = 20,
		Merged = 30,
		FromSource = Merged
	}
}

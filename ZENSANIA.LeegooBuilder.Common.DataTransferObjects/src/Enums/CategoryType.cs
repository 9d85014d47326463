/*
 * Category values, where Any is -1 and so lies below None.
 */
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums
{
	[IsScriptRelevant]
	public enum CategoryType
	{
		Any = -1,
		None = 0,
		Image = 1,
		Template = 2,
	}
}

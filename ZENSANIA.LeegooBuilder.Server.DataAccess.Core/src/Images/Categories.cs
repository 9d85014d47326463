/*
 * A tree of Category objects, optionally built from a given root.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Images;

public class Categories : TreeStructure<Category>
{
	public Categories() { }

	public Categories(Category rootItemValue) : base(rootItemValue) { }
}

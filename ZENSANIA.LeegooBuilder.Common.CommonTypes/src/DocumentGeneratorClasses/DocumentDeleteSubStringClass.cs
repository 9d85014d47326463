/*
 * An internal type with no members of its own.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses
{
	class DocumentDeleteSubStringClass
	{
	}
}

/*
 * A typed collection of CategoryDictionaryEntry objects; each constructor passes the given list or
 * sequence straight to the LeegooBuilderContainer base.
 */
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;

public class CategoryDictionary : LeegooBuilderContainer<CategoryDictionaryEntry>
{
    public CategoryDictionary() { }

    public CategoryDictionary(List<CategoryDictionaryEntry> list) : base(list) { }

	public CategoryDictionary(IEnumerable<CategoryDictionaryEntry> collection) : base(collection) {	}
}

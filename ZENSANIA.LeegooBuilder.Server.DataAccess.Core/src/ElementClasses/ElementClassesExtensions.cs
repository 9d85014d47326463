/*
 * Flattens an ElementClasses tree into a new list in depth-first order without the root; a tree
 * with no children yields an empty list.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ElementClasses
{
    [IsScriptRelevant]
    public static class ElementClassesExtensions
	{
		public static IList<ElementClassItem> ToList(this ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ElementClasses.ElementClasses classes)
		{
			var list = new List<ElementClassItem>();
			if (classes.Root.RootTreeItem.HasChildren)
				list.AddRange(classes.InDepth);
			return list;
		}
	}
}

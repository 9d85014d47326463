/*
 * Evaluates applicability (Aoselect) conditions on a configuration tree item by looking at the
 * item itself, its descendants or its ancestors. Downward checks recurse through Children
 * depth-first and stop at the first hit. Upward checks follow Parent until they reach a node whose
 * Value is null or, in some methods, a node with no Aoselect. Exact-match checks compare strings
 * case-sensitively, while the parent and owner checks upper-case both sides first. The special
 * arguments "Ø" (no applicability set) and "*" (any applicability set) are understood only by
 * PartOwnerAOSelect and HasChildOfAOSelect.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration;

static class DocumentAOSelectQueryConditions
{
    /// <summary>
    /// Depth-first search of the item and all its descendants for an Aoselect equal to
    /// comparisonArgument, using case-sensitive string ==. A null argument therefore matches items
    /// whose Aoselect is null.
    /// </summary>
    private static bool SubComponentHasAOSelect(TreeStructureItem<ConfigurationItem> configTreeItem, string comparisonArgument)
    {
        if (configTreeItem.Value.Aoselect == comparisonArgument)
        {
            return true;
        }
        foreach (var t in configTreeItem.Children)
        {
            if (SubComponentHasAOSelect(t, comparisonArgument))
            {
                return true;
            }
        }
        return false;
    }

    public static bool HasAOSelect(TreeStructureItem<ConfigurationItem> configTreeItem, string comparisonArgument, bool onlyComponent)
    {
        // With onlyComponent true only the item itself is checked. Otherwise the subtree search
        // runs, which tests the item again before its descendants.
        var foundAOSelect = configTreeItem.Value.Aoselect == comparisonArgument;
        if ((!onlyComponent) && (!foundAOSelect))
        {
            foundAOSelect = SubComponentHasAOSelect(configTreeItem, comparisonArgument);
        }
        return foundAOSelect;
    }

    public static bool IsPartOfAOSelect(TreeStructureItem<ConfigurationItem> configTreeItem)
    {
        var found = false;
        // Walks from the item up through its parents, the item included, and returns true at the
        // first one with a non-empty Aoselect. The walk ends without a hit at the first node whose
        // Value is null.
        while (configTreeItem.Value != null)
        {
            if (!string.IsNullOrEmpty(configTreeItem.Value.Aoselect))
            {
                found = true;
                break;
            }
            configTreeItem = configTreeItem.Parent;
        }
        return found;
    }

    public static bool ParentHasAOSelect(TreeStructureItem<ConfigurationItem> configTreeItem, string operand, string comparisonArgument)
    {
        // The item itself is never tested: the search starts at its parent. A parent without an
        // Aoselect ends the whole search with false instead of continuing upward.
        var configurationItem = configTreeItem.Parent.Value;
        if (configurationItem == null) return false;
        if (string.IsNullOrEmpty(configurationItem.Aoselect))
        {
            return false;
        }
        var found = false;
        switch (operand)
        {
            // Comparisons are ordinal on upper-cased strings, so "b" against "A" compares "B" with
            // "A" and satisfies ">". For "=", a parent whose Aoselect is LEER or EMPTY in any
            // casing matches every argument.
            case "=":
                if (string.Compare(configurationItem.Aoselect.ToUpper(), comparisonArgument.ToUpper(), StringComparison.Ordinal) == 0 || configurationItem.Aoselect.ToUpper() == "LEER" || configurationItem.Aoselect.ToUpper() == "EMPTY")
                {
                    found = true;
                }
                break;
            case ">":
                if (string.Compare(configurationItem.Aoselect.ToUpper(), comparisonArgument.ToUpper(), StringComparison.Ordinal) > 0)
                {
                    found = true;
                }
                break;
            case "<":
                if (string.Compare(configurationItem.Aoselect.ToUpper(), comparisonArgument.ToUpper(), StringComparison.Ordinal) < 0)
                {
                    found = true;
                }

                break;
            case "<=":
                if (string.Compare(configurationItem.Aoselect.ToUpper(), comparisonArgument.ToUpper(), StringComparison.Ordinal) <= 0)
                {
                    found = true;
                }

                break;
            // Greater-or-equal is spelled "=>" here. The operand ">=", like any other unlisted
            // operand, matches nothing at this level and falls through to the next parent.
            case "=>":
                if (string.Compare(configurationItem.Aoselect.ToUpper(), comparisonArgument.ToUpper(), StringComparison.Ordinal) >= 0)
                {
                    found = true;
                }

                break;
        }

        if (!found)
        {
            // No match at this level, so the same test repeats one level up with the parent as the
            // new item.
            found = ParentHasAOSelect(configTreeItem.Parent, operand, comparisonArgument);
        }

        return found;
    }

    public static bool PartOwnerAOSelect(TreeStructureItem<ConfigurationItem> configTreeItem, bool startfromParent, string comparisonArgument)
    {
        // With startfromParent true, every recursion level tests the parent of the current node,
        // so the item itself is skipped. With false, the item is tested first.
        var configurationItem = startfromParent ? configTreeItem.Parent.Value : configTreeItem.Value;
        if (configurationItem == null) return false;
        // "Ø" matches the first ancestor-or-self without an applicability and "*" the first one
        // with any applicability. Any other argument must equal the Aoselect, ignoring case.
        if ((comparisonArgument == "Ø") && (string.IsNullOrEmpty(configurationItem.Aoselect)))
        {
            return true;
        }

        if ((comparisonArgument == "*") && (!string.IsNullOrEmpty(configurationItem.Aoselect)))
        {
            return true;
        }

        if ((!string.IsNullOrEmpty(configurationItem.Aoselect)) && (configurationItem.Aoselect.ToUpper() == comparisonArgument.ToUpper()))
        {
            return true;
        }

        // The recursion climbs until it finds a match, a node without a Parent, or a node whose
        // Value is null.
        if (configTreeItem.Parent == null) return false;
        return PartOwnerAOSelect(configTreeItem.Parent, startfromParent, comparisonArgument);
    }

    public static bool AoselectInherited(TreeStructureItem<ConfigurationItem> configTreeItem, string comparisonArgument)
    {
        // Runs the same upward search as PartOwnerAOSelect but starts at the parent, so the item's
        // own Aoselect never counts.
        return PartOwnerAOSelect(configTreeItem, true, comparisonArgument);
    }

    public static bool HasChildOfAOSelect(TreeStructureItem<ConfigurationItem> configTreeItem, string sAoSelect)
    {
        // Searches descendants only, never the item itself, depth-first. A hit returned by a
        // recursive call is checked at the top of the next iteration, which stops the loop.
        var found = false;
        foreach (var item in configTreeItem.Children)
        {
            if (found)
            {
                break;
            }

            if (sAoSelect == "Ø")
            {
                // With Ø Configuration items can be checked whether they have no effectivity set
                if (string.IsNullOrEmpty(item?.Value?.Aoselect))
                {
                    found = true;
                    break;
                }
                if (item.Children.Count > 0)
                {
                    found = HasChildOfAOSelect(item, sAoSelect);
                }
            }
            else if (sAoSelect == "*")
            {
                // With * can be determined if Configuration items had an applicability set
                if (!string.IsNullOrEmpty(item?.Value?.Aoselect))
                {
                    found = true;
                    break;
                }
                if (item?.Children.Count > 0)
                {
                    found = HasChildOfAOSelect(item, sAoSelect);
                }
            }
            else
            {
                // Other values need exact, case-sensitive equality, unlike the upper-cased
                // comparisons in the upward checks.
                if (item.Value.Aoselect == sAoSelect)
                {
                    found = true;
                    break;
                }
                if (item.Children.Count > 0)
                {
                    found = HasChildOfAOSelect(item, sAoSelect);
                }
            }
        }
        return found;
    }

}

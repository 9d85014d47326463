/*
 * Dispatches an applicability query to the matching check in DocumentAOSelectQueryConditions,
 * based on the prefix of its upper-cased query argument. It returns false when no prefix applies.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration;

static class DocumentCheckForAOSelectQueries
{
    public static bool CheckForAOSelect(TreeStructureItem<ConfigurationItem> configTreeItem, string operand, string queryArgument, string comparisonArgument)
    {
        // Prefixes are tested in order with StartsWith, so a longer name sharing a prefix, such as
        // HASAOSELECTWITHPRICEEDITION, must come before a shorter one like HASAOSELECT to be
        // reached.
        queryArgument = queryArgument.ToUpper();
        if (queryArgument.StartsWith("CONFIGURATIONITEM.AOSELECT", StringComparison.InvariantCultureIgnoreCase))
        {
            // A value is set in the application of the ConfigurationItem
            string? aoSelect = configTreeItem.Value.Aoselect;
            // If the document should be generated only with the Leer value, then the expression should not be evaluated to true if another applicability was set.
            if (!string.IsNullOrEmpty(aoSelect) && operand == "=")
            {
                if (comparisonArgument.ToUpper() == "LEER" || comparisonArgument.ToUpper() == "EMPTY")
                {
                    // If the item has any applicability, a query for LEER or EMPTY with "=" is
                    // false.
                    return false;
                }
            }
            // Only the item itself is compared, case-sensitively: Aoselect "A1" matches the
            // argument "A1" but not "a1". An item without an Aoselect skips this step and, because
            // no later prefix matches, ends in false.
            if (!string.IsNullOrEmpty(aoSelect))
                return DocumentAOSelectQueryConditions.HasAOSelect(configTreeItem, comparisonArgument, true);
        }
        if (queryArgument.StartsWith("AOSELECTINHERITED", StringComparison.InvariantCultureIgnoreCase))
        {
            return DocumentAOSelectQueryConditions.AoselectInherited(configTreeItem, comparisonArgument);
        }

        if (queryArgument.StartsWith("ISPARTOFAOSELECT", StringComparison.InvariantCultureIgnoreCase))
        {
            return DocumentAOSelectQueryConditions.IsPartOfAOSelect(configTreeItem);
        }

        if (queryArgument.StartsWith("PARENTHASAOSELECT", StringComparison.InvariantCultureIgnoreCase))
        {
            return DocumentAOSelectQueryConditions.ParentHasAOSelect(configTreeItem, operand, comparisonArgument);
        }

        if (queryArgument.StartsWith("PARTOWNERAOSELECT", StringComparison.InvariantCultureIgnoreCase))
        {
            // Passes false so the item itself is tested before its ancestors, unlike
            // AOSELECTINHERITED.
            return DocumentAOSelectQueryConditions.PartOwnerAOSelect(configTreeItem, false, comparisonArgument);
        }

        // This branch runs only with the operand "=". Any other operand falls through to the
        // HASAOSELECT test below, which also matches this prefix and runs the same subtree search.
        if (queryArgument.StartsWith("HASAOSELECTWITHPRICEEDITION", StringComparison.InvariantCultureIgnoreCase) && operand == "=")
        {
            return DocumentAOSelectQueryConditions.HasAOSelect(configTreeItem, comparisonArgument, false);
        }
        if (queryArgument.StartsWith("HASAOSELECT", StringComparison.InvariantCultureIgnoreCase))
        {
            return DocumentAOSelectQueryConditions.HasAOSelect(configTreeItem, comparisonArgument, false);
        }
        return false;
    }

}

/*
 * Answers position-number query conditions for a configuration tree item. Each public method picks
 * the item itself, its root or its predecessor, reads that item's trimmed Posno and classifies it.
 * A null item, value or Posno reads as an empty string, and every kind test fails on empty. Most
 * kinds look only at the last dot-separated part: "1.IV" is roman, "2.AB" alpha, "3.12" integer
 * and "1.A1" alphanumeric. The absolute-integer test looks at the whole Posno, so "12" passes but
 * "1.2" does not.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration;

/// <summary>
/// Query conditions on position numbers (Posno). The kind of a Posno is taken from its last
/// '.'-separated part: roman (I, V, X, ...), alpha (letters), integer (digits), alphanumeric (both);
/// an absolute integer is a Posno made of digits only, without parts. "Root" asks the top item of the
/// configuration, "Dec" the item before this one in document order.
/// </summary>
static class DocumentPosnoQueryConditions
{
    private static string Posno(TreeStructureItem<ConfigurationItem> item) => item?.Value?.Posno?.Trim() ?? string.Empty;

    /// <summary>
    /// Empty parts are dropped, so "1.2." yields "2", while "." or "" yields an empty string.
    /// </summary>
    private static string LastPart(string posno) => posno.Split('.', StringSplitOptions.RemoveEmptyEntries).LastOrDefault()?.Trim() ?? string.Empty;

    private static bool IsRoemisch(string posno)
    {
        var part = LastPart(posno).ToUpperInvariant();
        // Comparison is case-insensitive because of the upper-casing, so "iv" and "MIX" count as
        // roman.
        return part.Length > 0 && part.All(c => "IVXLCDM".Contains(c));
    }

    private static bool IsAlpha(string posno)
    {
        var part = LastPart(posno);
        // Roman letters are excluded, so "C" or "DIV" is roman and not alpha, while "AB" is alpha.
        return part.Length > 0 && part.All(char.IsLetter) && !IsRoemisch(posno);
    }

    private static bool IsInteger(string posno)
    {
        var part = LastPart(posno);
        return part.Length > 0 && part.All(char.IsDigit);
    }

    private static bool IsAlphaNum(string posno)
    {
        var part = LastPart(posno);
        // Needs at least one letter and one digit, and nothing else. "A1" passes, while "A-1", "A"
        // and "1" do not.
        return part.Any(char.IsLetter) && part.Any(char.IsDigit) && part.All(char.IsLetterOrDigit);
    }

    /// <summary>
    /// Any non-digit, including a dot, fails, so only undivided numbers such as "12" pass.
    /// </summary>
    private static bool IsAbsInteger(string posno) => posno.Length > 0 && posno.All(char.IsDigit);

    private static TreeStructureItem<ConfigurationItem> RootItem(TreeStructureItem<ConfigurationItem> item)
    {
        // Climbs while the parent still has a Value, so it stops at the highest item with data,
        // below any value-less top node. A null item gives null.
        while (item?.Parent?.Value != null)
            item = item.Parent;
        return item;
    }

    private static TreeStructureItem<ConfigurationItem> PreviousItem(TreeStructureItem<ConfigurationItem> item, DocumentConfigurationDictionariesList lists)
    {
        if (item?.Value == null)
            return null;
        // With index lists, the predecessor is the nearest lower absolute index present. For
        // example, index 5 with no entry at 4 but one at 3 returns item 3, and nothing below
        // returns null.
        if (lists != null && lists.ComponentIDAbsoluteIndexList.TryGetValue(item.Value.ComponentID, out var index))
        {
            for (var i = index - 1; i >= 0; i--)
                if (lists.AbsoluteIndexTreeStructureItemList.TryGetValue(i, out var previous))
                    return previous;
            return null;
        }
        // Without lists, or when the component is not indexed, the previous sibling by reference
        // is used. A first child, or an item not found among its siblings, gives null.
        var siblings = item.Parent?.Children;
        if (siblings == null)
            return null;
        TreeStructureItem<ConfigurationItem> last = null;
        foreach (var sibling in siblings)
        {
            if (ReferenceEquals(sibling, item))
                return last;
            last = sibling;
        }
        return null;
    }

    public static bool HasPosno(TreeStructureItem<ConfigurationItem> configTreeItem) => Posno(configTreeItem).Length > 0;

    public static bool HasRootPosno(TreeStructureItem<ConfigurationItem> configTreeItem) => Posno(RootItem(configTreeItem)).Length > 0;
    public static bool HasRootPosnoRoemisch(TreeStructureItem<ConfigurationItem> configTreeItem) => IsRoemisch(Posno(RootItem(configTreeItem)));
    public static bool HasRootPosnoAlpha(TreeStructureItem<ConfigurationItem> configTreeItem) => IsAlpha(Posno(RootItem(configTreeItem)));
    public static bool HasRootPosnoInteger(TreeStructureItem<ConfigurationItem> configTreeItem) => IsInteger(Posno(RootItem(configTreeItem)));
    public static bool HasRootPosnoAlphaNum(TreeStructureItem<ConfigurationItem> configTreeItem) => IsAlphaNum(Posno(RootItem(configTreeItem)));
    public static bool HasRootPosnoAbsInteger(TreeStructureItem<ConfigurationItem> configTreeItem) => IsAbsInteger(Posno(RootItem(configTreeItem)));

    public static bool IsPosnoRoemisch(TreeStructureItem<ConfigurationItem> configTreeItem) => IsRoemisch(Posno(configTreeItem));
    public static bool IsPosnoAlpha(TreeStructureItem<ConfigurationItem> configTreeItem) => IsAlpha(Posno(configTreeItem));
    public static bool IsPosnoInteger(TreeStructureItem<ConfigurationItem> configTreeItem) => IsInteger(Posno(configTreeItem));
    public static bool IsPosnoAlphaNum(TreeStructureItem<ConfigurationItem> configTreeItem) => IsAlphaNum(Posno(configTreeItem));
    public static bool IsPosnoAbsInteger(TreeStructureItem<ConfigurationItem> configTreeItem) => IsAbsInteger(Posno(configTreeItem));

    public static bool IsDecPosnoRoemisch(TreeStructureItem<ConfigurationItem> configTreeItem, DocumentConfigurationDictionariesList lists) => IsRoemisch(Posno(PreviousItem(configTreeItem, lists)));
    public static bool IsDecPosnoAlpha(TreeStructureItem<ConfigurationItem> configTreeItem, DocumentConfigurationDictionariesList lists) => IsAlpha(Posno(PreviousItem(configTreeItem, lists)));
    /// <summary>
    /// Passes no lists, so this check always uses sibling order.
    /// </summary>
    public static bool IsDecPosnoInteger(TreeStructureItem<ConfigurationItem> configTreeItem) => IsInteger(Posno(PreviousItem(configTreeItem, null)));
    public static bool IsDecPosnoAlphaNum(TreeStructureItem<ConfigurationItem> configTreeItem, DocumentConfigurationDictionariesList lists) => IsAlphaNum(Posno(PreviousItem(configTreeItem, lists)));
    public static bool IsDecPosnoAbsInteger(TreeStructureItem<ConfigurationItem> configTreeItem, DocumentConfigurationDictionariesList lists) => IsAbsInteger(Posno(PreviousItem(configTreeItem, lists)));
}

/*
 * Tool kinds: View through RibbonCommand are 0 to 5, the aliases reuse those numbers (RibbonPage
 * equals Category, 2), and ContextMenuItem is 6.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    public enum ToolType
    {
        Unknown = -1,
        View,
        StaticCategory,
        Category,
        RibbonPageGroup,
        RibbonCommandGroup,
        RibbonCommand,
        // The other names callers use.
        StaticView = View,
        RibbonCategory = StaticCategory,
        RibbonCustomCategory = Category,
        RibbonPage = Category,
        ContextMenuItem = 6
    }
}

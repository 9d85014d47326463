/*
 * Visibility state. The four aliases reuse values 1 to 4; for example, Visible equals ShowStatic
 * (1).
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    public enum VisibilityStatus
    {
        Hide,
        ShowStatic,
        ShowEdit,
        ShowLinkedAttribute,
        ShowInvalidAttributes,
        Visible = ShowStatic,
        VisibleByAttribute = ShowEdit,
        VisibleByLinkedAttribute = ShowLinkedAttribute,
        HideAlways = ShowInvalidAttributes
    }
}

/*
 * Pairs a field name with its display text; both start as null.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.BaseClasses;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;

public class VKFieldInfo
{
    public string FieldName { get; set; } = null!;
    public string DisplayText { get; set; } = null!;
}

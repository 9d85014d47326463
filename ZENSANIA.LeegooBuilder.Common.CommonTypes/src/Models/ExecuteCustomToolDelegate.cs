/*
 * Delegate that takes a CustomToolInfo and returns an untyped result.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    public delegate object ExecuteCustomToolDelegate(CustomToolInfo customScriptInfo);
}

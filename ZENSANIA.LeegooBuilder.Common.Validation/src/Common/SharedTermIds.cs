/*
 * Holds one public string constant whose value is identical to its own name.
 */
namespace ZENSANIA.LeegooBuilder.Common.Validation.Common
{
    public static class SharedTermIds
    {
        public const string NotAllowedDueToParentConfigurationItemIsSpecified = "NotAllowedDueToParentConfigurationItemIsSpecified";
    }
}

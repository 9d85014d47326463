using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;

/// <summary>
/// System of units
/// 
/// Metric, Imperial
/// 
/// </summary>
public static class DocumentGeneratorSystemOfUnitsEnums
{

    /// <summary>
    /// System of Unit
    /// </summary>
    [Flags, IsScriptRelevant]
    public enum SystemOfUnit
    {
        /// <summary>
        /// Metric
        /// </summary>
        Metric,

        /// <summary>
        /// Imperial
        /// </summary>
        Imperial,
        SINone
    }
}

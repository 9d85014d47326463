using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ElementHelper;

/// <summary>
/// User rights for loading elements
/// 
/// - None
/// - AllElements
/// - OwnBusifieldElements
/// - OwnDepartmentElements
/// - OwnProductGroups
/// </summary>
[IsScriptRelevant]
public enum LoadElementUserRightEnums
{
    /// <summary>
    /// None
    /// </summary>
    None = 0,

    /// <summary>
    /// All elements
    /// </summary>
    AllElements = 1,

    /// <summary>
    /// Elements of the own business field
    /// </summary>
    OwnBusifieldElements = 2,

    /// <summary>
    /// Elements of the own department
    /// </summary>
    OwnDepartmentElements = 3,

    /// <summary>
    /// Own product groups
    /// </summary>
    OwnProductGroups = 4
}

namespace ZENSANIA.LeegooBuilder.Common.Security.Definitions;

/// <summary>
/// An enum defining claim groups.
/// </summary>
public enum ClaimGroupType
{
    /// <summary>
    /// A common claim group
    /// </summary>
    Common,

    /// <summary>
    /// The main claim group
    /// </summary>
    Main,

    /// <summary>
    /// The product administration claim group
    /// </summary>
    ProductAdministration,

    /// <summary>
    /// The system administration claim group
    /// </summary>
    SystemAdministration
}

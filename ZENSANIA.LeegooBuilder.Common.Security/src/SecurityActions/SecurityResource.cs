namespace ZENSANIA.LeegooBuilder.Common.Security.SecurityActions;

/// <summary>
/// Abstract class serving as a basis for all securable entities and actions.
/// </summary>
public abstract class SecurityResource
{
    /// <summary>
    /// Initializes a new instance of the <see cref="LeegooBuilder.Common.Security.SecurityActions.SecurityResource" /> class.
    /// </summary>
    protected SecurityResource() { }
}

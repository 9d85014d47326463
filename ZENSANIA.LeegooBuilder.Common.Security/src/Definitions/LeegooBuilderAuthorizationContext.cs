using System;
using System.Collections.ObjectModel;
using System.Security.Claims;

namespace ZENSANIA.LeegooBuilder.Common.Security.Definitions;

/// <summary>
/// An instance of this class carries context about what <see cref="System.Security.Claims.Claim"/>s are required at any given point of code execution.
/// </summary>
public class LeegooBuilderAuthorizationContext
{
    /// <summary>
    /// Initializes a new instance of the <see cref="LeegooBuilderAuthorizationContext" /> class.
    /// </summary>
    /// <param name="principal">The principal that's about to be authorized.</param>
    /// <param name="resource">The resources to which the principal needs to have access.</param>
    /// <param name="action">The actions to perform on the resource.</param>
    public LeegooBuilderAuthorizationContext(ClaimsPrincipal principal, Collection<Claim> resource, Collection<Claim> action)
    {
        // Only null is rejected. Empty collections pass here but make the
        // AuthorizationContextExtensions readers throw InvalidOperationException from First().
        if (principal == null)
            throw new ArgumentNullException(nameof(principal));

        if (resource == null)
            throw new ArgumentNullException(nameof(resource));

        if (action == null)
            throw new ArgumentNullException(nameof(action));

        // The collections are stored by reference, so later changes the caller makes to them show
        // through Resource and Action.
        Principal = principal;
        Resource = resource;
        Action = action;
    }

    /// <summary>
    /// Gets the action the principal is currently trying to execute.
    /// </summary>
    /// <value>
    /// The collection of actions to check.
    /// </value>
    public Collection<Claim> Action { get; }

    /// <summary>
    /// Gets the resources to test the access rights against.
    /// </summary>
    /// <value>
    /// The collection of resources to check.
    /// </value>
    public Collection<Claim> Resource { get; }

    /// <summary>
    /// Gets the <see cref="System.Security.Claims.ClaimsPrincipal"/> for which authorization is required.
    /// </summary>
    /// <value>
    /// The principal to check.
    /// </value>
    public ClaimsPrincipal Principal { get; }
}

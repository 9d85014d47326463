using System;
using System.Linq;
using System.Linq.Expressions;

using ZENSANIA.LeegooBuilder.Common.Security.Definitions;
using ZENSANIA.LeegooBuilder.Common.Security.SecurityActions;

namespace ZENSANIA.LeegooBuilder.Common.Security.Extensions;

/// <summary>
/// The <see cref="LeegooBuilder.Common.Security.Extensions.AuthorizationContextExtensions" /> class holds methods that extend
/// the <see cref="LeegooBuilder.Common.Security.Definitions.LeegooBuilderAuthorizationContext" />
/// class, most importantly with functionality to access the context's resource and action attributes.
/// </summary>
public static class AuthorizationContextExtensions
{
    /// <summary>
    /// Gets the name of the resource of the <see cref="LeegooBuilder.Common.Security.Definitions.LeegooBuilderAuthorizationContext" />.
    /// </summary>
    /// <param name="context">The context the name of the resource is read from.</param>
    /// <returns>The name of the resource contained in <paramref name="context" />.</returns>
    public static string GetResource(this LeegooBuilderAuthorizationContext context)
    {
        // Only the first resource claim is read and later ones are ignored. First() throws
        // InvalidOperationException when Resource is empty, which the context constructor allows.
        var resource = string.Empty;

        // Any other claim type on the first resource claim yields an empty string, not an
        // exception.
        if (context.Resource.First().Type == LeegooBuilderClaimTypes.LeegooBuilderSecurityResourceAction)
        {
            resource = context.Resource.First().Value;
        }

        return resource;
    }

    /// <summary>
    /// Gets the action of the resource of the <see cref="LeegooBuilder.Common.Security.Definitions.LeegooBuilderAuthorizationContext" />.
    /// </summary>
    /// <param name="context">The context the name of the resource's action is read from.</param>
    /// <returns>The name of the resource's action contained in <paramref name="context" />.</returns>
    public static string GetAction(this LeegooBuilderAuthorizationContext context)
    {
        var action = string.Empty;

        // The type check is made on the first resource claim, and then the first action claim's
        // value is read. An empty Action collection throws InvalidOperationException here.
        if (context.Resource.First().Type == LeegooBuilderClaimTypes.LeegooBuilderSecurityResourceAction)
        {
            action = context.Action.First().Value;
        }

        return action;
    }

    /// <summary>
    /// Gets the name of the resource &amp; action string of the <see cref="LeegooBuilder.Common.Security.Definitions.LeegooBuilderAuthorizationContext" />.
    /// </summary>
    /// <param name="context">The context the name of the resource &amp; action string is read from.</param>
    /// <returns>The name of the resource &amp; action string contained in <paramref name="context" />.</returns>
    public static string GetResourceAction(this LeegooBuilderAuthorizationContext context)
    {
        var resourceAction = string.Empty;

        if (context.Resource.First().Type == LeegooBuilderClaimTypes.LeegooBuilderSecurityResourceAction)
        {
            var resource = context.Resource.First().Value;
            var action = context.Action.First().Value;
            // With resource "Res" and action "Act" this gives "Res.Act", the same form
            // LeegooBuilderClaim.Create puts into a single claim value.
            resourceAction = $"{resource}.{action}";
        }

        return resourceAction;
    }

    /// <summary>
    /// Determines whether the <see cref="LeegooBuilder.Common.Security.Definitions.LeegooBuilderAuthorizationContext" /> contains the specified resource.
    /// </summary>
    /// <typeparam name="TResource">The type of the resource.</typeparam>
    /// <param name="context">The context to check.</param>
    /// <returns><c>true</c> if the <paramref name="context" /> contains the specified resource; otherwise, <c>false</c>.</returns>
    public static bool ContainsResource<TResource>(this LeegooBuilderAuthorizationContext context) where TResource : SecurityResource
    {
        // This compares against the type's short Name without its namespace, so two resource types
        // with equal names in different namespaces both match. The comparison is ordinal and
        // case-sensitive.
        return GetResource(context) == typeof(TResource).Name;
    }

    /// <summary>
    /// Determines whether the <see cref="LeegooBuilder.Common.Security.Definitions.LeegooBuilderAuthorizationContext" /> contains the specified resource.
    /// </summary>
    /// <typeparam name="TResource">The type of the resource.</typeparam>
    /// <param name="context">The context to check.</param>
    /// <param name="propertyExpression">The property expression.</param>
    /// <returns><c>true</c> if the <paramref name="context" /> contains the specified resource; otherwise, <c>false</c>.</returns>
    public static bool ContainsResourceAction<TResource>(
        this LeegooBuilderAuthorizationContext context,
        Expression<Func<TResource>> propertyExpression) where TResource : SecurityResource
    {
        // The whole "Resource.Action" string must equal GetString's output exactly. An empty
        // result from GetResourceAction never matches a non-empty expression string.
        return GetResourceAction(context) == LeegooBuilderPrincipalPermission.GetString(propertyExpression);
    }
}

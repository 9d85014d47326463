using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Security.Claims;

using ZENSANIA.LeegooBuilder.Common.Security.Exceptions;
using ZENSANIA.LeegooBuilder.Common.Security.SecurityActions;

namespace ZENSANIA.LeegooBuilder.Common.Security.Definitions;

/// <summary>
/// This class makes use of the Microsoft.IdentityModel framework to perform runtime checks against whether the CLR identity (aka executing Windows user) has access to a given resource.
/// </summary>
public static class LeegooBuilderPrincipalPermission
{
    /// <summary>
    /// Exposed to trigger an access check and throw an exception if it fails.
    /// </summary>
    /// <typeparam name="T">Type of the <see cref="LeegooBuilder.Common.Security.SecurityActions.SecurityResource"/> to check.</typeparam>
    /// <param name="propertyExpression">
    /// Expression pointing to the nested class in <typeparamref name="T"/> that holds the value for the securable action.
    /// </param>
    /// <exception cref="LeegooBuilder.Common.Security.Exceptions.LeegooBuilderPrincipalPermissionException">The user identity lacks the requested resource action claim.</exception>
    public static void DemandAccess<T>(Expression<Func<T>> propertyExpression) where T : SecurityResource
    {
        // Both the check and the exception use ClaimsPrincipal.Current, which can be null here.
        if (CheckAccess(propertyExpression) == false)
            throw LeegooBuilderPrincipalPermissionException.Create(propertyExpression);
    }

    /// <summary>
    /// Triggers an access check and throws an exception if it fails.
    /// </summary>
    /// <param name="resource">The name of the resource to check.</param>
    /// <param name="action">The name of the action to check.</param>
    /// <exception cref="LeegooBuilder.Common.Security.Exceptions.LeegooBuilderPrincipalPermissionException">The user identity lacks the requested resource action claim.</exception>
    public static void DemandAccess(string resource, string action)
    {
        // The same principal the exception is built from is checked, but through the explicit
        // string overload, so resource and action are used without splitting.
        if (CheckAccess(ClaimsPrincipal.Current!, resource, action) == false)
            throw LeegooBuilderPrincipalPermissionException.Create(resource, action);
    }

    /// <summary>
    /// Exposed to trigger an access check and throw an exception if it fails.
    /// </summary>
    /// <typeparam name="T">Type of the <see cref="LeegooBuilder.Common.Security.SecurityActions.SecurityResource"/> to check.</typeparam>
    /// <param name="claimsIdentity">The claims identity to check.</param>
    /// <param name="propertyExpression">
    /// Expression pointing to the nested class in <typeparamref name="T"/> that holds the value for the securable action.
    /// </param>
    /// <exception cref="LeegooBuilder.Common.Security.Exceptions.LeegooBuilderPrincipalPermissionException">The user identity lacks the requested resource action claim.</exception>
    public static void DemandAccess<T>(ClaimsIdentity claimsIdentity, Expression<Func<T>> propertyExpression) where T : SecurityResource
    {
        // The new principal holds only this identity, so claims on any other identities of the
        // caller are not considered.
        DemandAccess(new ClaimsPrincipal(claimsIdentity), propertyExpression);
    }

    /// <summary>
    /// Exposed to trigger an access check and throw an exception if it fails.
    /// </summary>
    /// <typeparam name="T">Type of the <see cref="LeegooBuilder.Common.Security.SecurityActions.SecurityResource"/> to check.</typeparam>
    /// <param name="claimsPrincipal">The claims principal.</param>
    /// <param name="propertyExpression">
    /// Expression pointing to the nested class in <typeparamref name="T"/> that holds the value for the securable action.
    /// </param>
    /// <exception cref="LeegooBuilder.Common.Security.Exceptions.LeegooBuilderPrincipalPermissionException">The user identity lacks the requested resource action claim.</exception>
    public static void DemandAccess<T>(ClaimsPrincipal claimsPrincipal, Expression<Func<T>> propertyExpression) where T : SecurityResource
    {
        if (CheckAccess(claimsPrincipal, propertyExpression) == false)
            throw LeegooBuilderPrincipalPermissionException.Create(claimsPrincipal, propertyExpression);
    }

    /// <summary>
    /// Exposed to trigger an access check and throw an exception if it fails.
    /// </summary>
    /// <typeparam name="T">Type of the <see cref="LeegooBuilder.Common.Security.SecurityActions.SecurityResource"/> to check.</typeparam>
    /// <param name="propertyExpression">
    /// Expression pointing to the nested class in <typeparamref name="T"/> that holds the value for the securable action.
    /// </param>
    /// <returns>True if the current <see cref="System.Security.Principal.IPrincipal"/> has access.</returns>
    public static bool CheckAccess<T>(Expression<Func<T>> propertyExpression) where T : SecurityResource
    {
        // ClaimsPrincipal.Current is null when no ClaimsPrincipal is set on the thread, and the
        // null is passed on to the context constructor, which throws ArgumentNullException.
        return CheckAccess(ClaimsPrincipal.Current!, propertyExpression);
    }

    /// <summary>
    /// Exposed to trigger an access check and throw an exception if it fails.
    /// </summary>
    /// <typeparam name="T">Type of the <see cref="LeegooBuilder.Common.Security.SecurityActions.SecurityResource"/> to check.</typeparam>
    /// <param name="claimsIdentity">The claims identity.</param>
    /// <param name="propertyExpression">
    /// Expression pointing to the nested class in <typeparamref name="T"/> that holds the value for the securable action.
    /// </param>
    /// <returns>True if the current <see cref="System.Security.Principal.IPrincipal"/> has access.</returns>
    public static bool CheckAccess<T>(ClaimsIdentity claimsIdentity, Expression<Func<T>> propertyExpression)
        where T : SecurityResource
    {
        return CheckAccess(new ClaimsPrincipal(claimsIdentity), propertyExpression);
    }

    /// <summary>
    /// Exposed to trigger an access check and throw an exception if it fails.
    /// </summary>
    /// <typeparam name="T">Type of the <see cref="LeegooBuilder.Common.Security.SecurityActions.SecurityResource"/> to check.</typeparam>
    /// <param name="claimsPrincipal">The claims principal to check.</param>
    /// <param name="propertyExpression">
    /// Expression pointing to the nested class in <typeparamref name="T"/> that holds the value for the securable action.
    /// </param>
    /// <returns>True if the current <see cref="System.Security.Principal.IPrincipal"/> has access.</returns>
    public static bool CheckAccess<T>(this ClaimsPrincipal claimsPrincipal, Expression<Func<T>> propertyExpression)
        where T : SecurityResource
    {
        // For () => Res.Act this gives resource "Res" and action "Act". An expression GetString
        // cannot read throws before any claim is built.
        GetResourceAction(propertyExpression, out string resource, out string action);

        // Both claims carry the resource-action claim type because the
        // AuthorizationContextExtensions readers return empty strings unless the first resource
        // claim has that type. Unlike LeegooBuilderClaim.Create, resource and action are held as
        // separate values here.
        var resourceClaim = new Claim(LeegooBuilderClaimTypes.LeegooBuilderSecurityResourceAction, resource);
        var actionClaim = new Claim(LeegooBuilderClaimTypes.LeegooBuilderSecurityResourceAction, action);

        return
            LeegooBuilderAuthorizationManager.CheckAccess(
                new LeegooBuilderAuthorizationContext(claimsPrincipal,
                                                      new(new List<Claim>
                                                      {
                                                          resourceClaim
                                                      }),
                                                      new(new List<Claim>
                                                      {
                                                          actionClaim
                                                      })));
    }

    /// <summary>
    /// Exposed to trigger an access check and throw an exception if it fails.
    /// </summary>
    /// <param name="claimsPrincipal">The claims principal to check.</param>
    /// <param name="resource">The resource to check.</param>
    /// <param name="action">The action to check.</param>
    /// <returns>True if the current <see cref="System.Security.Principal.IPrincipal"/> has access.</returns>
    public static bool CheckAccess(ClaimsPrincipal claimsPrincipal, string resource, string action)
    {
        // Resource and action are used exactly as passed; no splitting or trimming takes place,
        // and null values reach the Claim constructor.
        var resourceClaim = new Claim(LeegooBuilderClaimTypes.LeegooBuilderSecurityResourceAction, resource);
        var actionClaim = new Claim(LeegooBuilderClaimTypes.LeegooBuilderSecurityResourceAction, action);

        // Each collection holds exactly one claim, which is what the First() calls in
        // AuthorizationContextExtensions read.
        return
            LeegooBuilderAuthorizationManager.CheckAccess(
                new LeegooBuilderAuthorizationContext(claimsPrincipal,
                                                      new(new List<Claim>
                                                      {
                                                          resourceClaim
                                                      }),
                                                      new(new List<Claim>
                                                      {
                                                          actionClaim
                                                      })));
    }

    /// <summary>
    /// Gets the name of the action property assigned to T.
    /// </summary>
    /// <typeparam name="T">Type of the <see cref="LeegooBuilder.Common.Security.SecurityActions.SecurityResource"/> to check.</typeparam>
    /// <param name="propertyExpression">Expression pointing to the property holding the value for the securable action.</param>
    /// <returns>The name of the action property assigned to T.</returns>
    public static string GetString<T>(Expression<Func<T>> propertyExpression) where T : SecurityResource
    {
        // The body is a UnaryExpression when the lambda's result is converted, e.g. a Convert node
        // around the member; the member access is then its operand.
        var body = propertyExpression.Body as UnaryExpression;
        var memberExpr = body != null ? body.Operand as MemberExpression : propertyExpression.Body as MemberExpression;

        // For a static member such as () => Res.Act, ToString yields "Res.Act" with the declaring
        // type's short name. Returns null when the body is neither a member access nor a
        // conversion of one.
        return memberExpr?.ToString()!;
    }

    /// <summary>
    /// Splits at every dot and uses only the first two parts: "Res.Act" gives "Res" and "Act",
    /// while "A.B.C" drops "C". With no dot, indexing s[1] throws IndexOutOfRangeException, and a
    /// null string throws NullReferenceException.
    /// </summary>
    public static void GetResourceAction<T>(Expression<Func<T>> propertyExpression, out string resource, out string action) where T : SecurityResource
    {
        string[] s = GetString(propertyExpression).Split('.');
        resource = s[0];
        action = s[1];
    }
}

using System;
using System.Linq.Expressions;
using System.Security.Claims;

using ZENSANIA.LeegooBuilder.Common.Security.SecurityActions;

namespace ZENSANIA.LeegooBuilder.Common.Security.Definitions;

/// <summary>
/// This class is used to define claims that are supported by the <see cref="LeegooBuilder.Common.Security.SecurityActions.SecurityResource" />.
/// </summary>
public class LeegooBuilderClaim
{
    /// <summary>
    /// Creates a new <see cref="System.Security.Claims.Claim"/> for an action to perform on a given resource.
    /// </summary>
    /// <typeparam name="T">
    /// The type of the resource to which access should be granted.
    /// </typeparam>
    /// <param name="propertyExpression">
    /// Expression that types a property representing a securable action on <typeparamref name="T" />.
    /// </param>
    /// <param name="issuer">
    /// Optional. The issuer of this claim.
    /// </param>
    /// <returns>
    /// A claim with a resource/action combination corresponding to <typeparamref name="T" />.
    /// </returns>
    public static Claim Create<T>(Expression<Func<T>> propertyExpression, string? issuer = null) where T : SecurityResource
    {
        // The value comes from GetString, e.g. "Res.Act" for () => Res.Act. A null or empty issuer
        // makes Claim fall back to ClaimsIdentity.DefaultIssuer.
        return new Claim(LeegooBuilderClaimTypes.LeegooBuilderSecurityResourceAction, LeegooBuilderPrincipalPermission.GetString(propertyExpression), "http://www.w3.org/2001/XMLSchema#string", issuer);
    }

    /// <summary>
    /// Creates a new <see cref="System.Security.Claims.Claim"/> for an action to perform on a given resource.
    /// </summary>
    /// <param name="resource">The name of the resource to which access should be granted.</param>
    /// <param name="action">The action to perform.</param>
    /// <param name="issuer">Optional. The issuer of this claim.</param>
    /// <returns>A claim with the corresponding resource/action combination.</returns>
    public static Claim Create(string resource, string action, string? issuer = null)
    {
        // Dots inside resource are not escaped. Resource "A.B" with action "C" gives "A.B.C",
        // which GetResourceAction would read back as resource "A" and action "B".
        string resourceAction = $"{resource}.{action}";
        return new Claim(LeegooBuilderClaimTypes.LeegooBuilderSecurityResourceAction, resourceAction, "http://www.w3.org/2001/XMLSchema#string", issuer);
    }
}

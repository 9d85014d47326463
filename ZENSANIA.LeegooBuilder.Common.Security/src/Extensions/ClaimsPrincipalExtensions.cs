using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;

namespace ZENSANIA.LeegooBuilder.Common.Security.Extensions;

/// <summary>
/// This class contains extension methods for the <see cref="System.Security.Claims.ClaimsPrincipal" /> class.
/// </summary>
public static class ClaimsPrincipalExtensions
{
    /// <summary>
    /// Returns a claim value of the first <see cref="System.Security.Claims.Claim" /> that matches the given claim type.
    /// </summary>
    /// <param name="principal">The principal.</param>
    /// <param name="claimType">The type of the claim.</param>
    /// <returns>The claim value if a claim was found; otherwise null.</returns>
    public static string? GetClaimValue(this ClaimsPrincipal principal, string claimType)
    {
        // Principal.Claims spans every identity of the principal. A type held once in each of two
        // identities therefore returns the value of the first match, and none returns null.
        return principal.Claims.FirstOrDefault(c => c.Type == claimType)?.Value;
    }

    /// <summary>
    /// Retrieves a list of all claim values of given claim type.
    /// </summary>
    /// <param name="principal">The principal.</param>
    /// <param name="claimType">The type of the claim.</param>
    /// <returns>The list of claim values of given claim type.</returns>
    public static List<string> GetClaimValues(this ClaimsPrincipal principal, string claimType)
    {
        // Collects from all identities and keeps duplicates. Never returns null; no match gives an
        // empty list.
        return principal.Claims.Where(c => c.Type == claimType).ToList().Select(c => c.Value).ToList();
    }

    /// <summary>
    /// Determines if a claim exists for the given claim type.
    /// </summary>
    /// <param name="principal">The principal.</param>
    /// <param name="claimType">The type of the claim.</param>
    /// <returns><c>true</c> if at least one claim exists that matches the given claim type; <c>false</c> otherwise.</returns>
    public static bool HasClaim(this ClaimsPrincipal principal, string claimType)
    {
        return GetClaimValues(principal, claimType).Count > 0;
    }
}

using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;

namespace ZENSANIA.LeegooBuilder.Common.Security.Extensions;

/// <summary>
/// This class contains extension methods for the <see cref="System.Security.Claims.ClaimsIdentity" /> class.
/// </summary>
public static class ClaimsIdentityExtensions
{
    /// <summary>
    /// Returns a claim value of the first <see cref="System.Security.Claims.Claim" /> that matches the given claim type.
    /// </summary>
    /// <param name="identity">The identity.</param>
    /// <param name="claimType">The type of the claim.</param>
    /// <returns>The claim value if a claim was found; otherwise null.</returns>
    public static string? GetClaimValue(this ClaimsIdentity identity, string claimType)
    {
        // FirstOrDefault returns null when no claim has the type and the first
        // matching claim when two or more do. Type comparison is ordinal and
        // case-sensitive.
        return identity.Claims.FirstOrDefault(c => c.Type == claimType)?.Value;
    }

    /// <summary>
    /// Retrieves a list of all claim values of given claim type.
    /// </summary>
    /// <param name="identity">The identity.</param>
    /// <param name="claimType">The type of the claim.</param>
    /// <returns>The list of claim values of given claim type.</returns>
    public static List<string> GetClaimValues(this ClaimsIdentity identity, string claimType)
    {
        // Never returns null; no match gives an empty list.
        return identity.Claims.Where(c => c.Type == claimType).ToList().Select(c => c.Value).ToList();
    }

    /// <summary>
    /// Determines if a claim exists for the given claim type.
    /// </summary>
    /// <param name="identity">The identity.</param>
    /// <param name="claimType">The type of the claim.</param>
    /// <returns><c>true</c> if at least one claim exists that matches the given claim type; <c>false</c> otherwise.</returns>
    public static bool HasClaim(this ClaimsIdentity identity, string claimType)
    {
        return GetClaimValues(identity, claimType).Count > 0;
    }
}

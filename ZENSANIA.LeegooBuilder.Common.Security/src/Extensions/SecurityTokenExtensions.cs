using System.Linq;
using System.Security.Claims;

using ZENSANIA.LeegooBuilder.Common.Security.SecurityTokenHandlers;

using Microsoft.IdentityModel.Tokens;
using Microsoft.IdentityModel.Tokens.Saml2;

namespace ZENSANIA.LeegooBuilder.Common.Security.Extensions;

/// <summary>
/// This class holds extension for <see cref="Microsoft.IdentityModel.Tokens.SecurityToken" />s.
/// </summary>
public static class SecurityTokenExtensions
{
    /// <summary>
    /// Extracts all claims from a given <see cref="Microsoft.IdentityModel.Tokens.SecurityToken" /> into a <see cref="System.Security.Claims.ClaimsIdentity" /> object.
    /// </summary>
    /// <param name="token">The input token.</param>
    /// <param name="tokenHandler">An instance of an <see cref="ZENSANIA.LeegooBuilder.Common.Security.SecurityTokenHandlers.InMemorySecurityTokenHandler" />.</param>
    /// <returns>A <see cref="System.Security.Claims.ClaimsIdentity" /> object containing all claims of <paramref name="token" />.</returns>
    public static ClaimsIdentity ToClaimsIdentity(this SecurityToken token, InMemorySecurityTokenHandler tokenHandler)
    {
        // A token that is not a Saml2SecurityToken is passed as null. Only the first returned
        // identity is kept and the others are dropped. First() throws InvalidOperationException
        // when the handler returns no identity.
        return tokenHandler.ValidateToken(token as Saml2SecurityToken).First();
    }

    /// <summary>
    /// Extracts all claims from a given <see cref="Microsoft.IdentityModel.Tokens.SecurityToken" /> into a <see cref="System.Security.Claims.ClaimsPrincipal" /> object.
    /// </summary>
    /// <param name="token">The input token.</param>
    /// <param name="tokenHandler">An instance of an <see cref="ZENSANIA.LeegooBuilder.Common.Security.SecurityTokenHandlers.InMemorySecurityTokenHandler" />.</param>
    /// <returns>A <see cref="System.Security.Claims.ClaimsPrincipal" /> object containing all claims of <paramref name="token" />.</returns>
    public static ClaimsPrincipal ToClaimsPrincipal(this SecurityToken token, InMemorySecurityTokenHandler tokenHandler)
    {
        // The resulting principal holds exactly the one identity produced by ToClaimsIdentity, so
        // claims on any further identities from the token are not present.
        return new ClaimsPrincipal(token.ToClaimsIdentity(tokenHandler));
    }
}

/*
 * Converts a SAML2 security token into one ClaimsIdentity: every attribute value becomes a claim,
 * and an authentication-method claim is derived from the authentication statement's context class
 * reference.
 */
using Microsoft.IdentityModel.Tokens;
using Microsoft.IdentityModel.Tokens.Saml2;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Security.Claims;

namespace ZENSANIA.LeegooBuilder.Common.Security.SecurityTokenHandlers
{
    public class InMemorySecurityTokenHandler
    {
        #region Properties

        public Type TokenType
        {
            get { return typeof(Microsoft.IdentityModel.Tokens.Saml2.Saml2SecurityToken); }
        }

        #endregion

        #region Methods

        public ReadOnlyCollection<ClaimsIdentity> ValidateToken(SecurityToken token)
        {
            // Any other token type, or null, throws ArgumentException.
            var casttoken = (token as Microsoft.IdentityModel.Tokens.Saml2.Saml2SecurityToken);
            if (!(token is Microsoft.IdentityModel.Tokens.Saml2.Saml2SecurityToken))
            {
                throw new ArgumentException("SecurityToken is not a Saml2SecurityToken");
            }

            // The identity's authentication type is fixed regardless of the token's contents.
            var claimsIdentity = new ClaimsIdentity("LeegooBuilderAuthentication");
            var claims = new List<Claim>();

            // Single requires exactly one attribute statement in the assertion; none or several
            // throw InvalidOperationException.
            var attributeStatement = (Microsoft.IdentityModel.Tokens.Saml2.Saml2AttributeStatement)casttoken.Assertion.Statements.Single(statement => statement is Microsoft.IdentityModel.Tokens.Saml2.Saml2AttributeStatement);

            if (attributeStatement != null)
            {
                // Flattens multi-valued attributes: an attribute with values a and b yields two
                // claims named after the attribute, each carrying its value type and original
                // issuer.
                claims.AddRange(attributeStatement.Attributes.SelectMany(attribute => attribute.Values, (attribute, value) => new Claim(attribute.Name, value, attribute.AttributeValueXsiType, attribute.OriginalIssuer)));

                claimsIdentity.AddClaims(claims);
            }

            // Again exactly one authentication statement is required.
            var authenticationStatement = (Microsoft.IdentityModel.Tokens.Saml2.Saml2AuthenticationStatement)casttoken.Assertion.Statements.Single(statement => statement is Microsoft.IdentityModel.Tokens.Saml2.Saml2AuthenticationStatement);

            if (authenticationStatement != null)
            {
                // Case-insensitive suffix match: a class reference ending in SecureRemotePassword
                // yields the secure remote password method URI, and any other reference yields the
                // password method.
                if (authenticationStatement.AuthenticationContext.ClassReference.ToString().ToUpper().EndsWith("SecureRemotePassword".ToUpper()))
                {
                    claimsIdentity.AddClaim(new Claim(ClaimTypes.AuthenticationMethod, "http://schemas.microsoft.com/ws/2008/06/identity/authenticationmethod/secureremotepassword"));
                }
                else
                {
                    claimsIdentity.AddClaim(new Claim(ClaimTypes.AuthenticationMethod, "http://schemas.microsoft.com/ws/2008/06/identity/authenticationmethod/password"));
                }
            }

            // Always returns a one-element collection.
            return new List<ClaimsIdentity>() { claimsIdentity }.AsReadOnly();
        }

        #endregion
    }
}

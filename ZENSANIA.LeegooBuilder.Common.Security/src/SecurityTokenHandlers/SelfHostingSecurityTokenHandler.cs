/*
 * Validates SAML 2 tokens for a self-hosted service by giving the base SAML 2 handler a custom
 * configuration. The constructor installs that configuration, which builds token resolvers from
 * three certificates and registers an issuer registry. ValidateToken then relies wholly on the
 * base handler with those settings. Issuer names come from the certificate's subject name, and
 * issuers without an X.509 token are rejected.
 */
using System.Collections.Generic;
using System.IdentityModel.Tokens;
using System.ServiceModel.Security;
using System.Security.Claims;
using System.Security.Cryptography.X509Certificates;
using System.Collections.ObjectModel;

namespace ZENSANIA.LeegooBuilder.Common.Security.SecurityTokenHandlers
{
	public class SelfHostingSecurityTokenHandler : Saml2SecurityTokenHandler
	{
		public SelfHostingSecurityTokenHandler()
		{
			// Set before any validation, since the base handler reads its resolvers and issuer
			// registry from Configuration.
			Configuration = new SelfHostingSecurityTokenHandlerConfiguration();
		}

		public override ReadOnlyCollection<ClaimsIdentity> ValidateToken(SecurityToken token)
		{
			return base.ValidateToken(token);
		}

		class SelfHostingSecurityTokenHandlerConfiguration
          : SecurityTokenHandlerConfiguration
		{
			public SelfHostingSecurityTokenHandlerConfiguration()
			{
				AudienceRestriction = new System.IdentityModel.Tokens.AudienceRestriction(System.IdentityModel.Selectors.AudienceUriMode.Never);
				// Each resulting identity keeps the incoming token in its bootstrap context.
				SaveBootstrapContext = true;

				List<SecurityToken> trustedTokens = new List<SecurityToken>();
				trustedTokens.Add(new X509SecurityToken(Certificates.Localhost));
				trustedTokens.Add(new X509SecurityToken(Certificates.Sign));
				trustedTokens.Add(new X509SecurityToken(Certificates.Encrypt));
				// Both resolvers use the same three certificates, so any of them can decrypt or
				// verify a token.
				this.ServiceTokenResolver = System.IdentityModel.Selectors.SecurityTokenResolver.CreateDefaultSecurityTokenResolver(trustedTokens.AsReadOnly(), true);
				this.IssuerTokenResolver = System.IdentityModel.Selectors.SecurityTokenResolver.CreateDefaultSecurityTokenResolver(trustedTokens.AsReadOnly(), true);
				this.CertificateValidationMode = X509CertificateValidationMode.None;
				this.CertificateValidator = System.IdentityModel.Selectors.X509CertificateValidator.None;
				this.RevocationMode = X509RevocationMode.NoCheck;
				this.IssuerNameRegistry = new TrustedIssuerNameRegistry();
			}
			
		}

		class TrustedIssuerNameRegistry : IssuerNameRegistry
		{
			public override string GetIssuerName(SecurityToken securityToken)
			{
				X509SecurityToken x509Token = securityToken as X509SecurityToken;
				if (x509Token != null)
					return x509Token.Certificate.SubjectName.Name;

				// Any token type other than X.509 ends validation with this exception.
				throw new SecurityTokenException("Untrusted issuer.");
			}
		}
	}
}

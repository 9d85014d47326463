// Stand-in for WIF's token handler types (System.IdentityModel.Tokens / .Selectors) that the security code derives from.
// SecurityToken, X509SecurityToken, SecurityTokenResolver and X509CertificateValidator come from System.ServiceModel.Primitives.
using System.Collections.ObjectModel;
using System.IdentityModel.Selectors;
using System.Security.Claims;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel.Security;

namespace System.IdentityModel.Selectors
{
    public enum AudienceUriMode
    {
        Never,
        Always,
        BearerKeyOnly
    }
}

namespace System.IdentityModel.Tokens
{
    public class AudienceRestriction
    {
        public AudienceRestriction(AudienceUriMode audienceMode)
        {
            AudienceMode = audienceMode;
        }

        public AudienceUriMode AudienceMode { get; set; }
    }

    public abstract class IssuerNameRegistry
    {
        public abstract string GetIssuerName(SecurityToken securityToken);
    }

    public class SecurityTokenHandlerConfiguration
    {
        public AudienceRestriction AudienceRestriction { get; set; }
        public bool SaveBootstrapContext { get; set; }
        public SecurityTokenResolver ServiceTokenResolver { get; set; }
        public SecurityTokenResolver IssuerTokenResolver { get; set; }
        public X509CertificateValidationMode CertificateValidationMode { get; set; }
        public X509CertificateValidator CertificateValidator { get; set; }
        public X509RevocationMode RevocationMode { get; set; }
        public IssuerNameRegistry IssuerNameRegistry { get; set; }
    }

    public class Saml2SecurityTokenHandler
    {
        public SecurityTokenHandlerConfiguration Configuration { get; set; }

        // The issuer must be known to the configured registry; the token types here carry no SAML2 assertion to read claims from.
        public virtual ReadOnlyCollection<ClaimsIdentity> ValidateToken(SecurityToken token)
        {
            ArgumentNullException.ThrowIfNull(token);
            var registry = Configuration?.IssuerNameRegistry
                ?? throw new SecurityTokenException("No issuer name registry is configured.");
            var issuer = registry.GetIssuerName(token);
            if (string.IsNullOrEmpty(issuer))
                throw new SecurityTokenException("The token's issuer is not trusted.");
            // Reached for every trusted issuer, so no identities are ever returned, whereas the
            // WIF handler validates a SAML2 token and returns its claims identities.
            throw new SecurityTokenException($"A token of type '{token.GetType().Name}' from '{issuer}' is no SAML2 token.");
        }
    }
}

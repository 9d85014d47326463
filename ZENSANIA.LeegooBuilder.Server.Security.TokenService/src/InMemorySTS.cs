/*
 * Issues SAML 2.0 tokens for two kinds of login. One is a login name with a password, checked by
 * re-encrypting the given password and comparing bytes with the stored value. The other is a
 * Windows principal whose PrimarySid is bound to a user. Both public methods load the user and
 * pass it to IssueToken, which refuses passive users, collects identity claims, one role claim per
 * group and one claim per distinct resource/action right, and wraps them in an assertion valid
 * from now for the configured lifetime. Failures come back as an Error inside the Result, and
 * exceptions are caught instead of thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;
using Microsoft.IdentityModel.Tokens;
using Microsoft.IdentityModel.Tokens.Saml2;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.Security.Definitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;

namespace ZENSANIA.LeegooBuilder.Server.Security.TokenService
{
    /// <summary>
    /// Issues SAML 2.0 tokens inside the server process, without the WCF host of <see cref="SelfHostedSTS"/>.
    /// The token carries the user's claims (user id, name, groups, resource/action rights) in one attribute
    /// statement and the way of login in one authentication statement, as InMemorySecurityTokenHandler reads them.
    /// </summary>
    public class InMemorySTS
    {
        private const string IssuerName = "LeegooBuilder";
        private const string PasswordClassReference = "urn:oasis:names:tc:SAML:2.0:ac:classes:Password";
        private const string WindowsClassReference = "urn:federation:authentication:windows";
        private const string StringValueType = "http://www.w3.org/2001/XMLSchema#string";

        /// <summary>
        /// NotOnOrAfter is the issue time plus this span; with 30 minutes, a token issued at time t
        /// is valid until just before t plus 30 minutes.
        /// </summary>
        private readonly TimeSpan _tokenLifeTime;

        public InMemorySTS(TimeSpan tokenLifeTime)
        {
            _tokenLifeTime = tokenLifeTime;
        }

        /// <summary>
        /// Checks login name and password against SYS_BENUTZER and issues a token for the user.
        /// </summary>
        public Result<SecurityToken> TryIssueToken(string realm, string username, string password, string tokenType)
        {
            try
            {
                var user = DataRepository.Repository<ILBUsersRepository>().LoadByLoginName(username);
                // An unknown user, a user without a stored password and a wrong password all give
                // the same error. A null password is checked as the empty string, so it still goes
                // through the comparison.
                if (user == null || user.Password == null || !IsPasswordCorrect(user, password ?? string.Empty))
                {
                    return new Error("InvalidCredentials", "The user name or password is incorrect.");
                }

                // No SID is passed, so this token carries no Windows account claims.
                return IssueToken(realm, user, tokenType, LeegooBuilderAuthenticationTypes.Password, PasswordClassReference, null);
            }
            catch (Exception ex)
            {
                // Repository, database and crypto exceptions all become an Error result, so
                // callers only need to inspect the Result.
                return new Error(ex);
            }
        }

        /// <summary>
        /// Issues a token for the user whose Windows login (SID) is bound to the given Windows principal.
        /// </summary>
        public Result<SecurityToken> TryIssueToken(string realm, ClaimsPrincipal principal, string tokenType)
        {
            try
            {
                // A null principal, or one without a PrimarySid claim, leaves the SID null and
                // leads to the NoWindowsIdentity error.
                var sid = principal?.FindFirst(ClaimTypes.PrimarySid)?.Value;
                if (string.IsNullOrEmpty(sid))
                {
                    return new Error("NoWindowsIdentity", "No Windows identity is available for the login.");
                }

                var user = DataRepository.Repository<ILBUsersRepository>().LoadByWindowsLogin(sid);
                if (user == null)
                {
                    return new Error("InvalidCredentials", "No user is bound to this Windows login.");
                }

                // The SID is passed on so that IssueToken adds the WindowsAccountName claim.
                return IssueToken(realm, user, tokenType, LeegooBuilderAuthenticationTypes.Windows, WindowsClassReference, sid);
            }
            catch (Exception ex)
            {
                return new Error(ex);
            }
        }

        private Result<SecurityToken> IssueToken(string realm, LBUser user, string tokenType, string authenticationType, string classReference, string windowsSid)
        {
            // Checked after the credentials on both login paths, so a passive user with a correct
            // password still gets no token; only the value 1 counts as passive.
            if (user.IsPassive == 1)
            {
                return new Error("UserIsPassive", "The user is deactivated.");
            }

            var claims = new List<Claim>
            {
                new Claim(ClaimTypes.Name, user.LoginName, StringValueType, IssuerName),
                new Claim(LeegooBuilderClaimTypes.Userid, user.UserID.ToString(), StringValueType, IssuerName),
                new Claim(LeegooBuilderClaimTypes.AuthenticationType, authenticationType, StringValueType, IssuerName)
            };
            // The role claim is added only when the user has a role, so readers of the token must
            // allow it to be missing.
            if (user.UserRole.HasValue)
            {
                claims.Add(new Claim(LeegooBuilderClaimTypes.UserRole, user.UserRole.Value.ToString(), StringValueType, IssuerName));
            }
            if (windowsSid != null)
            {
                claims.Add(new Claim(ClaimTypes.WindowsAccountName, windowsSid, StringValueType, IssuerName));
                // The domain SID is added only on a Windows login and only when one is stored.
                if (!string.IsNullOrEmpty(user.AccountDomainSID))
                {
                    claims.Add(new Claim(LeegooBuilderClaimTypes.AccountDomainSid, user.AccountDomainSID, StringValueType, IssuerName));
                }
            }

            // A null group list counts as empty, which gives a token without role or right claims.
            var groups = DataRepository.Repository<ILBUsergroupsRepository>().LoadByUserID(user.UserID) ?? new LBUsergroups();
            var rights = DataRepository.Repository<IGroupRightsRepository>();
            var resourceActions = new HashSet<string>();
            foreach (var group in groups)
            {
                // Each group adds a Role claim; a group with a null name adds one with an empty
                // value.
                claims.Add(new Claim(ClaimTypes.Role, group.Name ?? string.Empty, StringValueType, IssuerName));
                foreach (var right in rights.LoadByUserGroupID(group.GroupID) ?? new GroupRights())
                {
                    var claim = LeegooBuilderClaim.Create(right.Resource, right.Action, IssuerName);
                    // HashSet.Add returns false for a value already seen. So when groups A and B
                    // both grant the same resource/action, the claim is added only once.
                    if (resourceActions.Add(claim.Value))
                    {
                        claims.Add(claim);
                    }
                }
            }

            // One timestamp is used both as NotBefore and as the authentication instant, so the
            // two match.
            var now = DateTime.UtcNow;
            var assertion = new Saml2Assertion(new Saml2NameIdentifier(IssuerName))
            {
                Subject = new Saml2Subject(new Saml2NameIdentifier(user.LoginName)),
                Conditions = new Saml2Conditions { NotBefore = now, NotOnOrAfter = now + _tokenLifeTime }
            };
            // Without a realm, the assertion has no audience restriction.
            if (!string.IsNullOrEmpty(realm))
            {
                assertion.Conditions.AudienceRestrictions.Add(new Saml2AudienceRestriction(realm));
            }

            // All claims go into a single attribute statement, and each attribute keeps its
            // claim's value type and issuer.
            assertion.Statements.Add(new Saml2AttributeStatement(claims.Select(claim =>
                new Saml2Attribute(claim.Type, claim.Value) { AttributeValueXsiType = claim.ValueType, OriginalIssuer = claim.Issuer })));
            // new Uri throws unless the class reference is an absolute URI, which both constants
            // are.
            assertion.Statements.Add(new Saml2AuthenticationStatement(new Saml2AuthenticationContext(new Uri(classReference)), now));

            return new Saml2SecurityToken(assertion);
        }

        /// <summary>
        /// The stored password is the AES cipher text (Base64, key derived from the user id) as bytes of
        /// Encoding.Default, the form ClaimsService writes when a password is set.
        /// </summary>
        private static bool IsPasswordCorrect(LBUser user, string password)
        {
            // The password is encoded as UTF-16; it must use the same encoding as when the stored
            // value was written, or no password compares equal.
            var clearBytes = Encoding.Unicode.GetBytes(password);
            // Derivation is seeded with the user id text, so the same user always gets the same
            // key and IV, and re-encryption reproduces the stored bytes.
            var pdb = new PasswordDeriveBytes(user.UserID.ToString(), Encoding.ASCII.GetBytes("SALT_PLACEHOLDER"));
            using var alg = Aes.Create();
            // The key is taken before the IV. PasswordDeriveBytes hands out consecutive bytes, so
            // swapping these two lines changes both values and no password matches.
            alg.Key = pdb.GetBytes(32);
            alg.IV = pdb.GetBytes(16);
            using var ms = new MemoryStream();
            // Disposing the CryptoStream writes the final padded block, which is why ms is read
            // only after this block ends.
            using (var cs = new CryptoStream(ms, alg.CreateEncryptor(), CryptoStreamMode.Write))
            {
                cs.Write(clearBytes, 0, clearBytes.Length);
            }

            // Base64 output is ASCII, so Encoding.Default gives one byte per character whatever
            // default encoding is active.
            var encrypted = Encoding.Default.GetBytes(Convert.ToBase64String(ms.ToArray()));
            // True only when the lengths and every byte agree.
            return user.Password.SequenceEqual(encrypted);
        }
    }
}

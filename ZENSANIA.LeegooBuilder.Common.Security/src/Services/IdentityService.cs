/*
 * Holds the signed-in user's principal and user ID; SetCurrentUser accepts a principal only if it
 * carries a user ID claim that parses as a Guid.
 */
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.Security.Extensions;
using System;
using System.Globalization;
using System.Security.Claims;

namespace ZENSANIA.LeegooBuilder.Common.Security.Services
{
    public class IdentityService : IIdentityService
    {
        #region Properties

        public Guid? LoginUserID { get; private set; }
        public string LoginLanguage { get; set; }
        public CultureInfo LoginCulture { get; set; }
        public ClaimsPrincipal ClaimsPrincipal { get; private set; }

        #endregion

        #region Public methods

        public Result SetCurrentUser(ClaimsPrincipal principal)
        {
            if (principal == null)
            {
                // On either failure an Error is returned and the previously stored principal and
                // ID stay unchanged.
                return new Error("No principal given");
            }

            if (!Guid.TryParse(principal.GetClaimValue("http://zensania/leegoobuilder/claims/userid"), out var userId))
            {
                return new Error("User ID is invalid");
            }

            // Both are assigned together after validation, so LoginUserID always matches the
            // stored principal's user ID claim.
            ClaimsPrincipal = principal;
            LoginUserID = userId;

            return new Ok();
        }

        #endregion
    }
}

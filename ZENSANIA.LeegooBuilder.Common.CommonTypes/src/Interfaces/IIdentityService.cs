using ZENSANIA.DataTransfer.DTO.Common;
using System;
using System.Globalization;
using System.Security.Claims;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces
{
    /// <summary>
    /// Interface for each single user session and what he has access to.
    /// </summary>
    public interface IIdentityService
    {
        /// <summary>
        /// The current user ID.
        /// </summary>
        Guid? LoginUserID { get; }

        /// <summary>
        /// The claims principal
        /// </summary>
        ClaimsPrincipal ClaimsPrincipal { get; }

        /// <summary>
        /// Gets or sets the login language.
        /// </summary>
        /// <value>The login language.</value>
        string LoginLanguage { get; set; }

        /// <summary>
        /// Gets or sets the login culture.
        /// </summary>
        /// <value>The login culture.</value>
        CultureInfo LoginCulture { get; set; }

        /// <summary>
        /// Sets the current user.
        /// </summary>
        /// <param name="principal">The principal.</param>
        Result SetCurrentUser(ClaimsPrincipal principal);
    }
}

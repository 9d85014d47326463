using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.DataTransfer.DTO.License;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using Microsoft.IdentityModel.Tokens;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces
{
    /// <summary>
    /// Issues login tokens, manages license state and records logins; hosted as a secure service.
    /// </summary>
    public interface ISecurityService : ISecureHostableService
    {
        public Result<GetLicenseInfoResult> GetLicenseInfo(GetLicenseInfoParameter parameter);

        public Task<Result<GetLicenseInfoResult>> GetLicenseInfoAsync(GetLicenseInfoParameter parameter);

        /// <summary>
        /// Issues a token for the current Windows identity; failure comes back in the Result
        /// instead of an exception.
        /// </summary>
        Result<SecurityToken> IssueWindowsToken();

        Result<SecurityToken> IssuePasswordToken(string username, string password);

        /// <summary>
        /// Binding and unbinding link a builder user name to a Windows identity, which affects
        /// later Windows token requests.
        /// </summary>
        void BindLBUserToWindowsIdentity(string username);

        void UnbindLBUserFromWindowsIdentity(string username);

        bool CheckIfUserHasRightToConnectToDatabase(string username);

        void RegisterLoginInLoginTable(string username);

        bool IsFeatureLicensed(LicenseType feature);

        /// <summary>
        /// It checks if there is an installed license and if the license in question is still valid.
        /// </summary>
        /// <returns>Null if License is valid, otherwise errormessage is returned</returns>
        Error IsLicenseValid();

        /// <summary>
        /// Returns an error on failure; the null-on-success rule stated for IsLicenseValid may
        /// apply here too, so check before relying on it.
        /// </summary>
        Error ImportLicense(string license);
    }
}

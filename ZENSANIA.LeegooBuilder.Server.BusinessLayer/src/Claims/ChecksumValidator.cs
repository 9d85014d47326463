/*
 * Computes and checks checksums on objects implementing IChecksumProtected, handing the
 * calculation itself to ChecksumCalculator. A user group's checksum is refreshed by loading the
 * group, attaching its group rights, recomputing and saving, so the stored value reflects the
 * rights as loaded at that moment. Validation compares the stored checksum with a freshly computed
 * one, and also passes whenever the current principal's authentication-method claim names secure
 * remote password.
 */
using System;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Checksums;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using ZENSANIA.LeegooBuilder.Common.Security.Extensions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Claims
{
    public class ChecksumValidator
    {
        private readonly IIdentityService _identityService;

        public ChecksumValidator(IIdentityService identityService)
        {
            _identityService = identityService;
        }

        /// <summary>
        /// Leaves the identity service null; IsChecksumValid still works because IsGod uses
        /// null-conditional access, but UpdateGroupRightsChecksumById would throw.
        /// </summary>
        public ChecksumValidator()
        {
        }

        private bool IsGod => _identityService?.ClaimsPrincipal?.GetClaimValue("http://schemas.microsoft.com/ws/2008/06/identity/claims/authenticationmethod") == "http://schemas.microsoft.com/ws/2008/06/identity/authenticationmethod/secureremotepassword";

        private string CalculateChecksum(IChecksumProtected objectToValidate)
        {
            return ChecksumCalculator.Calculate(objectToValidate);
        }

        internal void UpdateChecksum(IChecksumProtected objectToValidate)
        {
            ChecksumCalculator.Update(objectToValidate);
        }

        public void UpdateGroupRightsChecksumById(Guid lbUserGroupId)
        {
            var lbUsergroupRepository = _identityService.Repository<ILBUsergroupsRepository>();
            var lbUsergroups = lbUsergroupRepository.LoadByPrimaryKey(lbUserGroupId);

            var igroupRightsRepository = _identityService.Repository<IGroupRightsRepository>();
            // Rights must be attached before UpdateChecksum runs, otherwise the checksum is
            // computed without them.
            lbUsergroups.GroupRights = igroupRightsRepository.LoadByUserGroupID(lbUsergroups.GroupID);
            UpdateChecksum(lbUsergroups);
            lbUsergroupRepository.Save(lbUsergroups);
        }

        public bool IsChecksumValid(IChecksumProtected objectToValidate)
        {
            var result = objectToValidate.Checksum == CalculateChecksum(objectToValidate);
            return result || IsGod;
        }
    }
}

/*
 * Describes an application user account: login names and credentials, password bytes and expiry,
 * last login, language, role, and profile and view selections. It also holds the department and a
 * link to the person record behind the account. Yes/no style settings are carried as nullable ints
 * with an Int suffix.
 */
using System;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Contracts;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces
{
    public interface ILBUser : ICreatorModifier
    {

        string AccountDomainSID { get; set; }

        string Checksum { get; set; }

        int? Department { get; set; }

        string ExternalCredentials { get; set; }
        
        System.Guid? InternalProposalID { get; set; }

        /// <summary>
        /// IsAutoLoginAllowedInt, IsDefaultUserInt, IsPassiveInt and IsTranslatorInt are nullable
        /// ints, so each has a null state in addition to its values.
        /// </summary>
        int? IsAutoLoginAllowedInt { get; set; }

        int? IsDefaultUserInt { get; set; }

        int? IsPassiveInt { get; set; }

        int? IsTranslatorInt { get; set; }

        string Language { get; set; }

        DateTime? LastLogin { get; set; }

        string LegacyUserID { get; set; }

        string LoginChecksum { get; set; }

        string LoginName { get; set; }

        string MailAccount { get; set; }

        System.Guid? MasterStructureID { get; set; }

        /// <summary>
        /// Password is held as a byte array rather than a string, and UserData is also bytes; this
        /// contract does not specify how either is encoded.
        /// </summary>
        byte[] Password { get; set; }

        DateTime? PasswordExpiryDate { get; set; }

        /// <summary>
        /// PersonID is the Guid key of the person, and PersonItem below holds the matching
        /// IPersonItem reference; the two are set separately.
        /// </summary>
        System.Guid? PersonID { get; set; }
        
        System.Guid? SelectedProfileID { get; set; }

        System.Guid? SystemViewHeaderID { get; set; }

        System.Guid? SystemViewWebHeaderID { get; set; }

        string Traveling { get; set; }

        byte[] UserData { get; set; }

        System.Guid UserID { get; set; }

        int? UserRoleInt { get; set; }

        string WindowsLogin { get; set; }

        // Navigation Prop

        IPersonItem PersonItem { get; set; }

        /// <summary>
        /// FullName and FullNameExtended have only getters, so they cannot be assigned through this
        /// interface.
        /// </summary>
        string FullName { get; }

        string FullNameExtended { get; }
    }
}

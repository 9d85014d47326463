/*
 * Extends the user entity with display names built from the linked person, change-notifying
 * creator and modifier references, integer mirrors of nullable flags and the role for
 * serialization, and the list of values fed to checksum protection. The name properties read
 * through PersonItem with null-conditional access, so a user without a person still yields a
 * value. The integer mirrors and the references carry ProtoMember and DataMember tags, while the
 * computed names are kept out of serialization.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
using ProtoBuf;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq.Expressions;
using System.Text;
using ZENSANIA.BasicHelpers;
using ZENSANIA.DataTransfer.Attributes;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
    public partial class LBUser: IChecksumProtected, ILBEntity, ICreatorModifier, ILBUser, INotifyPropertyChanging, INotifyPropertyChanged
    {
        [IgnoreDataMember][NotMapped, ComputedProperty("PersonItem.Name", "PersonItem.FirstName", "PersonItem.ShortName", "PersonItem.PersonID") ]
        public string BindableFullName
        {
            // Falls back step by step: the joined Name and FirstName, then ShortName, then
            // PersonID, then the literal "NN" when every step is null or whitespace.
            get {
                var identifier = ZENSANIA.BasicHelpers.Helpers.StringFormatHelper.SecureJoin(", ", PersonItem?.Name, PersonItem?.FirstName);
                if (string.IsNullOrWhiteSpace(identifier))
                    identifier = PersonItem?.ShortName;
                if (string.IsNullOrWhiteSpace(identifier))
                    identifier = PersonItem?.PersonID;
                if (string.IsNullOrWhiteSpace(identifier))
                    identifier = "NN";
                return identifier;
            }
        }
        [IgnoreDataMember]
        [NotMapped]
        IPersonItem ILBUser.PersonItem 
        {
            get => PersonItem;
            // The cast uses as, so an IPersonItem that is not a PersonItem sets the property to
            // null.
            set => PersonItem = value as PersonItem;
        }
    }

    public partial class LBUser
    {
    
        [ProtoMember(400)][DataMember]
        [NotMapped]
        public LBUser Creator
        {
            get => _creator;
            set
            {
                // Skips both notifications when the same instance is assigned again, so listeners
                // see changing and changed only around a real change.
                if (ReferenceEquals(_creator, value)) return;
                SendPropertyChanging("Creator");
                _creator = value;
                SendPropertyChanged("Creator");
            }
        }
    
        [ProtoMember(401)][DataMember]
        [NotMapped]
        public LBUser Modifier
        {
            get => _modifier;
            set
            {
                if (ReferenceEquals(_modifier, value)) return;
                SendPropertyChanging("Modifier");
                _modifier = value;
                SendPropertyChanged("Modifier");
            }
        }
    }

    public partial class LBUser
    {
    
        [IgnoreDataMember]
        [NotMapped]
        [ComputedProperty("PersonItem.Name", "PersonItem.FirstName")]
        public string FullName
        {
            get
            {
                // With Name "A" and FirstName "B" this gives "A, B"; with no first name it returns
                // Name alone, which may be null.
                if (!string.IsNullOrEmpty(PersonItem?.FirstName))
                    return $"{PersonItem?.Name}, {PersonItem?.FirstName}";
                return PersonItem?.Name;
            }
        }
    }

    public partial class LBUser
    {
    
        [ProtoMember(403)][DataMember]
        [NotMapped]
        public int? IsPassiveInt
        {
            // Null and false both read as 0, so a null flag comes back as false after a round
            // trip.
            get => IsPassive == true ? 1 : 0;
            // Any value other than 1, including null or 2, stores false.
            set => IsPassive = value == 1;
        }
    
        [ProtoMember(404)][DataMember]
        [NotMapped]
        public int? UserRoleInt
        {
            get => (int?)Role;
            // The role is cast with no range check, and null passes through unchanged.
            set => Role = (UserRole?)value; 
        }
    
        [ProtoMember(405)][DataMember]
        [NotMapped]
        public int? IsDefaultUserInt
        {
            get => IsDefaultUser == true ? 1 : 0;
            set => IsDefaultUser = value == 1;
        }
    
        [ProtoMember(406)][DataMember]
        [NotMapped]
        public int? IsTranslatorInt
        {
            get => IsTranslator == true ? 1 : 0;
            set => IsTranslator = value == 1;
        }
    
        [ProtoMember(407)][DataMember]
        [NotMapped]
        public int? IsAutoLoginAllowedInt
        {
            get => IsAutoLoginAllowed == true ? 1 : 0;
            set => IsAutoLoginAllowed = value == 1;
        }
    }

    public partial class LBUser
    {
        [IgnoreDataMember]
        [NotMapped]
        [ComputedProperty("PersonItem.FirstName", "PersonItem.Name", "LoginName")]
        public string FullNameExtended => FullName + " (" + LoginName + ")";
    }

    public partial class LBUser
    {
        /// <summary>
        /// Booleans go through ToChecksumFlag and the password bytes through PasswordAsString. Each
        /// value's position is part of the result, so reordering or inserting entries changes the
        /// array.
        /// </summary>
        public object?[] GetProtectedFields()
        {
            return new object?[]
            {
                ToChecksumFlag(IsPassive),
                PersonID,
                LoginName,
                ToChecksumFlag(IsAutoLoginAllowed),
                MasterStructureID,
                SystemViewHeaderID,
                ToChecksumFlag(IsTranslator),
                SelectedProfileID,
                ToChecksumFlag(IsDefaultUser),
                Department,
                UserID,
                PasswordAsString,
                WindowsLogin,
                AccountDomainSID,
                ExternalCredentials
            };
        }

        /// <summary>
        /// Unlike the Int mirrors, this keeps null distinct: null, false and true map to null, 0
        /// and 1.
        /// </summary>
        private static int? ToChecksumFlag(bool? value) => value == null?null:(value.Value?1:0);
        /// <summary>
        /// Decodes with Encoding.Default, so the resulting text depends on the runtime's default
        /// encoding.
        /// </summary>
        private string PasswordAsString => Password == null ? null : Encoding.Default.GetString(Password);
        [NotMapped]
        [IgnoreDataMember]
        public List<string> AdditionalChecksums { get => new List<string>(); }
    }

}

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
    using System.Diagnostics.CodeAnalysis;
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
    using ProtoBuf;
    using System;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.Runtime.Serialization;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;

    // [Serializable()]
    // [GeneratedCode("Devart Entity Developer", "")]
    // [SqlTable("SYS_BENUTZER")]
    // [ProtoContract]
    // [DataContract(IsReference=true)]
    public partial class LBUser : IChecksumProtected, ILBEntity, ICreatorModifier, ILBUser, INotifyPropertyChanging, INotifyPropertyChanged
    {
        // private System.Guid _UserID;

        [SqlColumn("SYS_BENUTZER_ID")]
        [ProtoMember(501)]
        [DataMember]
        [Required]
        [Key]
        public virtual System.Guid UserID
        {
          get {
            return this._UserID;
          }
          set {
            if (this._UserID != value)
            {
              this.SendPropertyChanging(nameof (UserID));
              this._UserID = value;
              this.SendPropertyChanged(nameof (UserID));
            }
          }
        }

        // private System.Nullable<bool> _IsPassive;

        [SqlColumn("PASSIVE")]
        [ProtoMember(502)]
        [DataMember]
        public virtual System.Nullable<bool> IsPassive
        {
          get {
            return this._IsPassive;
          }
          set {
            if (this._IsPassive != value)
            {
              this.SendPropertyChanging(nameof (IsPassive));
              this._IsPassive = value;
              this.SendPropertyChanged(nameof (IsPassive));
            }
          }
        }

        // private System.Nullable<Guid> _PersonID;

        [SqlColumn("STAMM_KONTAKT_ID")]
        [ProtoMember(503)]
        [DataMember]
        public virtual System.Nullable<System.Guid> PersonID
        {
          get {
            return this._PersonID;
          }
          set {
            if (this._PersonID != value)
            {
              this.SendPropertyChanging(nameof (PersonID));
              this._PersonID = value;
              this.SendPropertyChanged(nameof (PersonID));
            }
          }
        }

        // private string _LoginName;

        [SqlColumn("USERNAME")]
        [ProtoMember(504)]
        [DataMember]
        [StringLength(50)]
        public virtual string LoginName
        {
          get {
            return this._LoginName;
          }
          set {
            if (this._LoginName != value)
            {
              this.SendPropertyChanging(nameof (LoginName));
              this._LoginName = value;
              this.SendPropertyChanged(nameof (LoginName));
            }
          }
        }

        // private System.Nullable<bool> _IsAutoLoginAllowed;

        [SqlColumn("AUTO_LOGIN")]
        [ProtoMember(505)]
        [DataMember]
        public virtual System.Nullable<bool> IsAutoLoginAllowed
        {
          get {
            return this._IsAutoLoginAllowed;
          }
          set {
            if (this._IsAutoLoginAllowed != value)
            {
              this.SendPropertyChanging(nameof (IsAutoLoginAllowed));
              this._IsAutoLoginAllowed = value;
              this.SendPropertyChanged(nameof (IsAutoLoginAllowed));
            }
          }
        }

        // private System.Nullable<DateTime> _PasswordExpiryDate;

        [SqlColumn("KENN_DATE")]
        [ProtoMember(506)]
        [DataMember]
        public virtual System.Nullable<System.DateTime> PasswordExpiryDate
        {
          get {
            return this._PasswordExpiryDate;
          }
          set {
            System.Nullable<DateTime> passwordExpiryDate = this._PasswordExpiryDate;
            System.Nullable<DateTime> nullable = value;
            if ((passwordExpiryDate.HasValue == nullable.HasValue ? (passwordExpiryDate.HasValue ? (passwordExpiryDate.GetValueOrDefault() != nullable.GetValueOrDefault() ? 1 : 0) : 0) : 1) != 0)
            {
              this.SendPropertyChanging(nameof (PasswordExpiryDate));
              this._PasswordExpiryDate = value;
              this.SendPropertyChanged(nameof (PasswordExpiryDate));
            }
          }
        }

        // private string _Language;

        [SqlColumn("SPRACHE")]
        [ProtoMember(507)]
        [DataMember]
        [StringLength(15)]
        public virtual string Language
        {
          get {
            return this._Language;
          }
          set {
            if (this._Language != value)
            {
              this.SendPropertyChanging(nameof (Language));
              this._Language = value;
              this.SendPropertyChanged(nameof (Language));
            }
          }
        }

        // private string _Checksum;

        [SqlColumn("CHECKSUM")]
        [ProtoMember(508)]
        [DataMember]
        [StringLength(32)]
        public virtual string Checksum
        {
          get {
            return this._Checksum;
          }
          set {
            if (this._Checksum != value)
            {
              this.SendPropertyChanging(nameof (Checksum));
              this._Checksum = value;
              this.SendPropertyChanged(nameof (Checksum));
            }
          }
        }

        // private System.Nullable<Guid> _MasterStructureID;

        [SqlColumn("STAMM_BAUKASTENKP_ID")]
        [ProtoMember(509)]
        [DataMember]
        public virtual System.Nullable<System.Guid> MasterStructureID
        {
          get {
            return this._MasterStructureID;
          }
          set {
            if (this._MasterStructureID != value)
            {
              this.SendPropertyChanging(nameof (MasterStructureID));
              this._MasterStructureID = value;
              this.SendPropertyChanged(nameof (MasterStructureID));
            }
          }
        }

        // private System.Nullable<Guid> _InternalProposalID;

        [SqlColumn("KONFIG_BELEG_ID")]
        [ProtoMember(510)]
        [DataMember]
        public virtual System.Nullable<System.Guid> InternalProposalID
        {
          get {
            return this._InternalProposalID;
          }
          set {
            if (this._InternalProposalID != value)
            {
              this.SendPropertyChanging(nameof (InternalProposalID));
              this._InternalProposalID = value;
              this.SendPropertyChanged(nameof (InternalProposalID));
            }
          }
        }

        // private System.Nullable<Guid> _SystemViewHeaderID;

        [SqlColumn("SYS_CUSTOMIZEKP_ID")]
        [ProtoMember(511)]
        [DataMember]
        public virtual System.Nullable<System.Guid> SystemViewHeaderID
        {
          get {
            return this._SystemViewHeaderID;
          }
          set {
            if (this._SystemViewHeaderID != value)
            {
              this.SendPropertyChanging(nameof (SystemViewHeaderID));
              this._SystemViewHeaderID = value;
              this.SendPropertyChanged(nameof (SystemViewHeaderID));
            }
          }
        }

        // private System.Nullable<bool> _IsTranslator;

        [SqlColumn("UEBERSETZER")]
        [ProtoMember(512)]
        [DataMember]
        public virtual System.Nullable<bool> IsTranslator
        {
          get {
            return this._IsTranslator;
          }
          set {
            if (this._IsTranslator != value)
            {
              this.SendPropertyChanging(nameof (IsTranslator));
              this._IsTranslator = value;
              this.SendPropertyChanged(nameof (IsTranslator));
            }
          }
        }

        // private System.Nullable<Guid> _SelectedProfileID;

        [SqlColumn("SYS_PROFILE_ID")]
        [ProtoMember(513)]
        [DataMember]
        public virtual System.Nullable<System.Guid> SelectedProfileID
        {
          get {
            return this._SelectedProfileID;
          }
          set {
            if (this._SelectedProfileID != value)
            {
              this.SendPropertyChanging(nameof (SelectedProfileID));
              this._SelectedProfileID = value;
              this.SendPropertyChanged(nameof (SelectedProfileID));
            }
          }
        }

        // private System.Nullable<bool> _IsDefaultUser;

        [SqlColumn("DEFAULTUSER")]
        [ProtoMember(514)]
        [DataMember]
        public virtual System.Nullable<bool> IsDefaultUser
        {
          get {
            return this._IsDefaultUser;
          }
          set {
            if (this._IsDefaultUser != value)
            {
              this.SendPropertyChanging(nameof (IsDefaultUser));
              this._IsDefaultUser = value;
              this.SendPropertyChanged(nameof (IsDefaultUser));
            }
          }
        }

        // private System.Nullable<int> _Department;

        [SqlColumn("DEPARTMENT")]
        [ProtoMember(515)]
        [DataMember]
        public virtual System.Nullable<int> Department
        {
          get {
            return this._Department;
          }
          set {
            if (this._Department != value)
            {
              this.SendPropertyChanging(nameof (Department));
              this._Department = value;
              this.SendPropertyChanged(nameof (Department));
            }
          }
        }

        // private byte[] _UserData;

        [SqlColumn("FILEDATA")]
        [ProtoMember(516)]
        [DataMember]
        public virtual byte[] UserData
        {
          get {
            return this._UserData;
          }
          set {
            if (this._UserData != value)
            {
              this.SendPropertyChanging(nameof (UserData));
              this._UserData = value;
              this.SendPropertyChanged(nameof (UserData));
            }
          }
        }

        // private string _LegacyUserID;

        [SqlColumn("USERID")]
        [ProtoMember(517)]
        [DataMember]
        [StringLength(11)]
        public virtual string LegacyUserID
        {
          get {
            return this._LegacyUserID;
          }
          set {
            if (this._LegacyUserID != value)
            {
              this.SendPropertyChanging(nameof (LegacyUserID));
              this._LegacyUserID = value;
              this.SendPropertyChanged(nameof (LegacyUserID));
            }
          }
        }

        // private System.Nullable<DateTime> _CreateDate;

        [SqlColumn("REC_DATE")]
        [ProtoMember(518)]
        [DataMember]
        public virtual System.Nullable<System.DateTime> CreateDate
        {
          get {
            return this._CreateDate;
          }
          set {
            if (this._CreateDate != value)
            {
              this.SendPropertyChanging(nameof (CreateDate));
              this._CreateDate = value;
              this.SendPropertyChanged(nameof (CreateDate));
            }
          }
        }

        // private System.Nullable<DateTime> _ModifyDate;

        [SqlColumn("CHG_DATE")]
        [ProtoMember(519)]
        [DataMember]
        public virtual System.Nullable<System.DateTime> ModifyDate
        {
          get {
            return this._ModifyDate;
          }
          set {
            if (this._ModifyDate != value)
            {
              this.SendPropertyChanging(nameof (ModifyDate));
              this._ModifyDate = value;
              this.SendPropertyChanged(nameof (ModifyDate));
            }
          }
        }

        // private System.Nullable<Guid> _CreatorID;

        [SqlColumn("REC_USER")]
        [ProtoMember(520)]
        [DataMember]
        public virtual System.Nullable<System.Guid> CreatorID
        {
          get {
            return this._CreatorID;
          }
          set {
            if (this._CreatorID != value)
            {
              this.SendPropertyChanging(nameof (CreatorID));
              this._CreatorID = value;
              this.SendPropertyChanged(nameof (CreatorID));
            }
          }
        }

        // private System.Nullable<Guid> _ModifierID;

        [SqlColumn("CHG_USER")]
        [ProtoMember(521)]
        [DataMember]
        public virtual System.Nullable<System.Guid> ModifierID
        {
          get {
            return this._ModifierID;
          }
          set {
            if (this._ModifierID != value)
            {
              this.SendPropertyChanging(nameof (ModifierID));
              this._ModifierID = value;
              this.SendPropertyChanged(nameof (ModifierID));
            }
          }
        }

        // private byte[] _Password;

        [SqlColumn("KENNWORT")]
        [ProtoMember(522)]
        [DataMember]
        public virtual byte[] Password
        {
          get {
            return this._Password;
          }
          set {
            if (this._Password != value)
            {
              this.SendPropertyChanging(nameof (Password));
              this._Password = value;
              this.SendPropertyChanged(nameof (Password));
            }
          }
        }

        // private string _WindowsLogin;

        [SqlColumn("WINDOWSLOGIN")]
        [ProtoMember(523)]
        [DataMember]
        [StringLength(256)]
        public virtual string WindowsLogin
        {
          get {
            return this._WindowsLogin;
          }
          set {
            if (this._WindowsLogin != value)
            {
              this.SendPropertyChanging(nameof (WindowsLogin));
              this._WindowsLogin = value;
              this.SendPropertyChanged(nameof (WindowsLogin));
            }
          }
        }

        // private System.Nullable<DateTime> _LastLogin;

        [SqlColumn("LASTLOGIN")]
        [ProtoMember(524)]
        [DataMember]
        public virtual System.Nullable<System.DateTime> LastLogin
        {
          get {
            return this._LastLogin;
          }
          set {
            if (this._LastLogin != value)
            {
              this.SendPropertyChanging(nameof (LastLogin));
              this._LastLogin = value;
              this.SendPropertyChanged(nameof (LastLogin));
            }
          }
        }

        // private string _AccountDomainSID;

        [SqlColumn("ACCOUNTDOMAINSID")]
        [ProtoMember(525)]
        [DataMember]
        [StringLength(184)]
        public virtual string AccountDomainSID
        {
          get {
            return this._AccountDomainSID;
          }
          set {
            if (this._AccountDomainSID != value)
            {
              this.SendPropertyChanging(nameof (AccountDomainSID));
              this._AccountDomainSID = value;
              this.SendPropertyChanged(nameof (AccountDomainSID));
            }
          }
        }

        // private System.Nullable<Guid> _SystemViewWebHeaderID;

        [SqlColumn("SYS_CUSTOMIZEKP_WEB_ID")]
        [ProtoMember(526)]
        [DataMember]
        public virtual System.Nullable<System.Guid> SystemViewWebHeaderID
        {
          get {
            return this._SystemViewWebHeaderID;
          }
          set {
            if (this._SystemViewWebHeaderID != value)
            {
              this.SendPropertyChanging(nameof (SystemViewWebHeaderID));
              this._SystemViewWebHeaderID = value;
              this.SendPropertyChanged(nameof (SystemViewWebHeaderID));
            }
          }
        }

        // private string _MailAccount;

        [SqlColumn("MAILACCOUNT")]
        [ProtoMember(527)]
        [DataMember]
        public virtual string MailAccount
        {
          get {
            return this._MailAccount;
          }
          set {
            if (this._MailAccount != value)
            {
              this.SendPropertyChanging(nameof (MailAccount));
              this._MailAccount = value;
              this.SendPropertyChanged(nameof (MailAccount));
            }
          }
        }

        // private string _Traveling;

        [SqlColumn("TRAVELING")]
        [ProtoMember(528)]
        [DataMember]
        [StringLength(200)]
        public virtual string Traveling
        {
          get {
            return this._Traveling;
          }
          set {
            if (this._Traveling != value)
            {
              this.SendPropertyChanging(nameof (Traveling));
              this._Traveling = value;
              this.SendPropertyChanged(nameof (Traveling));
            }
          }
        }

        // private System.Nullable<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums.UserRole> _Role;

        [SqlColumn("VIEWONLY")]
        [ProtoMember(529)]
        [DataMember]
        public virtual System.Nullable<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums.UserRole> Role
        {
          get {
            return this._Role;
          }
          set {
            if (this._Role != value)
            {
              this.SendPropertyChanging(nameof (Role));
              this._Role = value;
              this.SendPropertyChanged(nameof (Role));
            }
          }
        }

        // private string _LoginChecksum;

        [SqlColumn("LOGIN_CHECKSUM")]
        [ProtoMember(530)]
        [DataMember]
        [StringLength(100)]
        public virtual string LoginChecksum
        {
          get {
            return this._LoginChecksum;
          }
          set {
            if (this._LoginChecksum != value)
            {
              this.SendPropertyChanging(nameof (LoginChecksum));
              this._LoginChecksum = value;
              this.SendPropertyChanged(nameof (LoginChecksum));
            }
          }
        }

        // private string _ExternalCredentials;

        [SqlColumn("EXTERNAL_CREDENTIALS")]
        [ProtoMember(531)]
        [DataMember]
        public virtual string ExternalCredentials
        {
          get {
            return this._ExternalCredentials;
          }
          set {
            if (this._ExternalCredentials != value)
            {
              this.SendPropertyChanging(nameof (ExternalCredentials));
              this._ExternalCredentials = value;
              this.SendPropertyChanged(nameof (ExternalCredentials));
            }
          }
        }

        // private IList<Proposal> _ProposalsToOwner1;

        [ProtoMember(5032)]
        [DataMember]
        public virtual IList<Proposal> ProposalsToOwner1
        {
          get {
            return this._ProposalsToOwner1;
          }
          set {
            this._ProposalsToOwner1 = value;
          }
        }

        // private IList<Proposal> _ProposalsToOwner2;

        [ProtoMember(5033)]
        [DataMember]
        public virtual IList<Proposal> ProposalsToOwner2
        {
          get {
            return this._ProposalsToOwner2;
          }
          set {
            this._ProposalsToOwner2 = value;
          }
        }

        // private IList<Proposal> _ProposalsToOwner3;

        [ProtoMember(5034)]
        [DataMember]
        public virtual IList<Proposal> ProposalsToOwner3
        {
          get {
            return this._ProposalsToOwner3;
          }
          set {
            this._ProposalsToOwner3 = value;
          }
        }

        // private IList<ConfigEntry> _ConfigEntries;

        [ProtoMember(5035)]
        [DataMember]
        public virtual IList<ConfigEntry> ConfigEntries
        {
          get {
            return this._ConfigEntries;
          }
          set {
            this._ConfigEntries = value;
          }
        }

        // private IList<Project> _Projects;

        [ProtoMember(5036)]
        [DataMember]
        public virtual IList<Project> Projects
        {
          get {
            return this._Projects;
          }
          set {
            this._Projects = value;
          }
        }

        // private IList<Element> _STAMM_BASE;

        [ProtoMember(5037)]
        [DataMember]
        public virtual IList<Element> STAMM_BASE
        {
          get {
            return this._STAMM_BASE;
          }
          set {
            this._STAMM_BASE = value;
          }
        }

        // private IList<STAMM_TEXT> _STAMM_TEXT_TRANSLATOR;

        [ProtoMember(5038)]
        [DataMember]
        public virtual IList<STAMM_TEXT> STAMM_TEXT_TRANSLATOR
        {
          get {
            return this._STAMM_TEXT_TRANSLATOR;
          }
          set {
            this._STAMM_TEXT_TRANSLATOR = value;
          }
        }

        // private IList<STAMM_TEXT> _STAMM_TEXT_CREATOR;

        [ProtoMember(5039)]
        [DataMember]
        public virtual IList<STAMM_TEXT> STAMM_TEXT_CREATOR
        {
          get {
            return this._STAMM_TEXT_CREATOR;
          }
          set {
            this._STAMM_TEXT_CREATOR = value;
          }
        }

        // private PersonItem _PersonItem;

        [ProtoMember(5040)]
        [DataMember]
        public virtual PersonItem PersonItem
        {
          get {
            return this._PersonItem;
          }
          set {
            if (object.ReferenceEquals(this._PersonItem, value))
              return;
            this.SendPropertyChanging(nameof (PersonItem));
            this._PersonItem = value;
            this.SendPropertyChanged(nameof (PersonItem));
          }
        }

        // private SystemViewHeader _SYS_CUSTOMIZEKP_SYS_CUSTOMIZEKP_ID;

        [ProtoMember(5041)]
        [DataMember]
        public virtual SystemViewHeader SYS_CUSTOMIZEKP_SYS_CUSTOMIZEKP_ID
        {
          get {
            return this._SYS_CUSTOMIZEKP_SYS_CUSTOMIZEKP_ID;
          }
          set {
            if (object.ReferenceEquals(this._SYS_CUSTOMIZEKP_SYS_CUSTOMIZEKP_ID, value))
              return;
            this.SendPropertyChanging(nameof (SYS_CUSTOMIZEKP_SYS_CUSTOMIZEKP_ID));
            this._SYS_CUSTOMIZEKP_SYS_CUSTOMIZEKP_ID = value;
            this.SendPropertyChanged(nameof (SYS_CUSTOMIZEKP_SYS_CUSTOMIZEKP_ID));
          }
        }

        // private RegionProfile _RegionProfile;

        [ProtoMember(5042)]
        [DataMember]
        public virtual RegionProfile RegionProfile
        {
          get {
            return this._RegionProfile;
          }
          set {
            if (object.ReferenceEquals(this._RegionProfile, value))
              return;
            this.SendPropertyChanging(nameof (RegionProfile));
            this._RegionProfile = value;
            this.SendPropertyChanged(nameof (RegionProfile));
          }
        }

        // private SystemViewHeader _SYS_CUSTOMIZEKP_SYS_CUSTOMIZEKP_WEB_ID;

        [ProtoMember(5043)]
        [DataMember]
        public virtual SystemViewHeader SYS_CUSTOMIZEKP_SYS_CUSTOMIZEKP_WEB_ID
        {
          get {
            return this._SYS_CUSTOMIZEKP_SYS_CUSTOMIZEKP_WEB_ID;
          }
          set {
            if (object.ReferenceEquals(this._SYS_CUSTOMIZEKP_SYS_CUSTOMIZEKP_WEB_ID, value))
              return;
            this.SendPropertyChanging(nameof (SYS_CUSTOMIZEKP_SYS_CUSTOMIZEKP_WEB_ID));
            this._SYS_CUSTOMIZEKP_SYS_CUSTOMIZEKP_WEB_ID = value;
            this.SendPropertyChanged(nameof (SYS_CUSTOMIZEKP_SYS_CUSTOMIZEKP_WEB_ID));
          }
        }

        // private IList<LBUserLogin> _LBUserLogins;

        [ProtoMember(5044)]
        [DataMember]
        public virtual IList<LBUserLogin> LBUserLogins
        {
          get {
            return this._LBUserLogins;
          }
          set {
            this._LBUserLogins = value;
          }
        }

        // private IList<LBUsergroupAssignment> _UserGroupAssignments;

        [ProtoMember(5045)]
        [DataMember]
        public virtual IList<LBUsergroupAssignment> UserGroupAssignments
        {
          get {
            return this._UserGroupAssignments;
          }
          set {
            this._UserGroupAssignments = value;
          }
        }

        // private IList<SYS_SCRIPTSTESTASSIGNMENTS> _SYS_SCRIPTSTESTASSIGNMENTS;

        [ProtoMember(5046)]
        [DataMember]
        public virtual IList<SYS_SCRIPTSTESTASSIGNMENTS> SYS_SCRIPTSTESTASSIGNMENTS
        {
          get {
            return this._SYS_SCRIPTSTESTASSIGNMENTS;
          }
          set {
            this._SYS_SCRIPTSTESTASSIGNMENTS = value;
          }
        }

        // private IList<UserSettingItem> _UserSettingItems;

        [ProtoMember(5047)]
        [DataMember]
        public virtual IList<UserSettingItem> UserSettingItems
        {
          get {
            return this._UserSettingItems;
          }
          set {
            this._UserSettingItems = value;
          }
        }

        // private IList<CustomTableRight> _CustomTableRight;

        [ProtoMember(5048)]
        [DataMember]
        public virtual IList<CustomTableRight> CustomTableRight
        {
          get {
            return this._CustomTableRight;
          }
          set {
            this._CustomTableRight = value;
          }
        }

        // private IList<ProposalUserAccess> _ProposalUserAccess;

        [ProtoMember(5049)]
        [DataMember]
        public virtual IList<ProposalUserAccess> ProposalUserAccess
        {
          get {
            return this._ProposalUserAccess;
          }
          set {
            this._ProposalUserAccess = value;
          }
        }

        // private IList<ProjectUserAccess> _ProjectUserAccess;

        [ProtoMember(5050)]
        [DataMember]
        public virtual IList<ProjectUserAccess> ProjectUserAccess
        {
          get {
            return this._ProjectUserAccess;
          }
          set {
            this._ProjectUserAccess = value;
          }
        }

        // private IList<FO_AUSWAHLLOGAT> _FO_AUSWAHLLOGAT_REC_USER;

        [ProtoMember(5051)]
        [DataMember]
        public virtual IList<FO_AUSWAHLLOGAT> FO_AUSWAHLLOGAT_REC_USER
        {
          get {
            return this._FO_AUSWAHLLOGAT_REC_USER;
          }
          set {
            this._FO_AUSWAHLLOGAT_REC_USER = value;
          }
        }

        // private IList<FO_AUSWAHLLOGAT> _FO_AUSWAHLLOGAT_CHG_USER;

        [ProtoMember(5052)]
        [DataMember]
        public virtual IList<FO_AUSWAHLLOGAT> FO_AUSWAHLLOGAT_CHG_USER
        {
          get {
            return this._FO_AUSWAHLLOGAT_CHG_USER;
          }
          set {
            this._FO_AUSWAHLLOGAT_CHG_USER = value;
          }
        }

        // private IList<FO_CONFIGURATOR> _FO_CONFIGURATOR_REC_USER;

        [ProtoMember(5053)]
        [DataMember]
        public virtual IList<FO_CONFIGURATOR> FO_CONFIGURATOR_REC_USER
        {
          get {
            return this._FO_CONFIGURATOR_REC_USER;
          }
          set {
            this._FO_CONFIGURATOR_REC_USER = value;
          }
        }

        // private IList<FO_CONFIGURATOR> _FO_CONFIGURATOR_CHG_USER;

        [ProtoMember(5054)]
        [DataMember]
        public virtual IList<FO_CONFIGURATOR> FO_CONFIGURATOR_CHG_USER
        {
          get {
            return this._FO_CONFIGURATOR_CHG_USER;
          }
          set {
            this._FO_CONFIGURATOR_CHG_USER = value;
          }
        }

        // private IList<FO_CONFIGURATOR_DATACARD> _FO_CONFIGURATOR_DATACARD_REC_USER;

        [ProtoMember(5055)]
        [DataMember]
        public virtual IList<FO_CONFIGURATOR_DATACARD> FO_CONFIGURATOR_DATACARD_REC_USER
        {
          get {
            return this._FO_CONFIGURATOR_DATACARD_REC_USER;
          }
          set {
            this._FO_CONFIGURATOR_DATACARD_REC_USER = value;
          }
        }

        // private IList<FO_CONFIGURATOR_DATACARD> _FO_CONFIGURATOR_DATACARD_CHG_USER;

        [ProtoMember(5056)]
        [DataMember]
        public virtual IList<FO_CONFIGURATOR_DATACARD> FO_CONFIGURATOR_DATACARD_CHG_USER
        {
          get {
            return this._FO_CONFIGURATOR_DATACARD_CHG_USER;
          }
          set {
            this._FO_CONFIGURATOR_DATACARD_CHG_USER = value;
          }
        }
    }
}

/*
 * Represents one user account as a serializable entity whose scalar properties map to database
 * columns and whose navigation properties hold related entities. Most scalar setters follow one
 * sequence: raise PropertyChanging, record the old value in an ObjectChangeTracker, store the new
 * value, then raise PropertyChanged, which also moves the tracker state to Modified. Four
 * foreign-key IDs are kept in step with their reference navigations outside of deserialization:
 * PersonID, SystemViewHeaderID, SelectedProfileID and SystemViewWebHeaderID. Serialization hooks
 * strip tracked entities from the recorded original values before writing, and turn tracking back
 * on once an object has been read. BeginUpdate and EndUpdate suspend tracking for nested bulk
 * edits.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System {
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
  using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
  using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
  using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
  // using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Extensions;
  using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
  // using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Interfaces;
  using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
  using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
  using global::System;
  using global::System.Collections.Generic;
  using global::System.ComponentModel;
  using global::System.ComponentModel.DataAnnotations.Schema;
  using global::System.Linq;
  using global::System.Runtime.Serialization;
  using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
  using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
  using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
  // using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Util;
    
  [IsScriptRelevantAttribute]
  [DataContract()]
  [DatabaseTableMapping("SYS_BENUTZER")]
  public class LBUser : IChecksumProtected, ILBUser, ICreatorModifier, IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields
  {
    /// <summary>
    /// The public underscore fields are the raw storage behind the properties and carry the same
    /// column mappings. Writing them directly bypasses change notification, original-value
    /// recording and the Modified state, as OnCreated does for _UserRole.
    /// </summary>
    [DatabaseFieldMapping(DbField = "SYS_BENUTZER_ID", IsPrimaryKey = true)]
    public Guid _UserID;
    /// <summary>
    /// Flags such as this one are held as nullable ints rather than bools. The *Int properties
    /// further down expose them unchanged.
    /// </summary>
    [DatabaseFieldMapping(DbField = "PASSIVE")]
    public int? _IsPassive;
    [DatabaseFieldMapping(DbField = "STAMM_KONTAKT_ID")]
    public Guid? _PersonID;
    [DatabaseFieldMapping(DbField = "USERNAME")]
    [DatabaseFieldSizeAttribute(50)]
    public string _LoginName;
    [DatabaseFieldMapping(DbField = "AUTO_LOGIN")]
    public int? _IsAutoLoginAllowed;
    [DatabaseFieldMapping(DbField = "KENN_DATE")]
    public DateTime? _PasswordExpiryDate;
    [DatabaseFieldMapping(DbField = "SPRACHE")]
    [DatabaseFieldSizeAttribute(15)]
    public string _Language;
    [DatabaseFieldMapping(DbField = "CHECKSUM")]
    [DatabaseFieldSizeAttribute(32)]
    public string _Checksum;
    [DatabaseFieldMapping(DbField = "STAMM_BAUKASTENKP_ID")]
    public Guid? _MasterStructureID;
    [DatabaseFieldMapping(DbField = "KONFIG_BELEG_ID")]
    public Guid? _InternalProposalID;
    [DatabaseFieldMapping(DbField = "SYS_CUSTOMIZEKP_ID")]
    public Guid? _SystemViewHeaderID;
    [DatabaseFieldMapping(DbField = "UEBERSETZER")]
    public int? _IsTranslator;
    [DatabaseFieldMapping(DbField = "SYS_PROFILE_ID")]
    public Guid? _SelectedProfileID;
    [DatabaseFieldMapping(DbField = "DEFAULTUSER")]
    public int? _IsDefaultUser;
    [DatabaseFieldMapping(DbField = "DEPARTMENT")]
    public int? _Department;
    [DatabaseFieldMapping(DbField = "FILEDATA")]
    [DatabaseFieldSizeAttribute(-1)]
    public byte[] _UserData;
    [DatabaseFieldMapping(DbField = "LegacyUserID")]
    [DatabaseFieldSizeAttribute(11)]
    public string _LegacyUserID;
    [DatabaseFieldMapping(DbField = "REC_DATE")]
    public DateTime? _CreateDate;
    [DatabaseFieldMapping(DbField = "CHG_DATE")]
    public DateTime? _ModifyDate;
    [DatabaseFieldMapping(DbField = "REC_USER")]
    public Guid? _Creator;
    [DatabaseFieldMapping(DbField = "CHG_USER")]
    public Guid? _Modifier;
    [DatabaseFieldMapping(DbField = "KENNWORT")]
    [DatabaseFieldSizeAttribute(-1)]
    public byte[] _Password;
    [DatabaseFieldMapping(DbField = "WINDOWSLOGIN")]
    [DatabaseFieldSizeAttribute(256)]
    public string _WindowsLogin;
    [DatabaseFieldMapping(DbField = "LASTLOGIN")]
    public DateTime? _LastLogin;
    [DatabaseFieldMapping(DbField = "ACCOUNTDOMAINSID")]
    [DatabaseFieldSizeAttribute(184)]
    public string _AccountDomainSID;
    [DatabaseFieldMapping(DbField = "SYS_CUSTOMIZEKP_WEB_ID")]
    public Guid? _SystemViewWebHeaderID;
    [DatabaseFieldMapping(DbField = "MAILACCOUNT")]
    [DatabaseFieldSizeAttribute(-1)]
    public string _MailAccount;
    [DatabaseFieldMapping(DbField = "TRAVELING")]
    [DatabaseFieldSizeAttribute(200)]
    public string _Traveling;
    [DatabaseFieldMapping(DbField = "VIEWONLY")]
    public int? _UserRole;
    [DatabaseFieldMapping(DbField = "LOGIN_CHECKSUM")]
    [DatabaseFieldSizeAttribute(100)]
    public string _LoginChecksum;
    [DatabaseFieldMapping(DbField = "EXTERNAL_CREDENTIALS")]
    [DatabaseFieldSizeAttribute(-1)]
    public string _ExternalCredentials;
    /// <summary>
    /// Unlike the fields above, _CreatorName and _ModifierName carry no column mapping attribute.
    /// Their properties are still data members and still tracked.
    /// </summary>
    public string _CreatorName;
    public string _ModifierName;

    /// <summary>
    /// Navigation storage for related entities, changed only through their properties. Those
    /// properties raise notifications, but apart from the four reference navigations paired with an
    /// ID, they do not touch the tracker.
    /// </summary>
    private ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.Proposals _ProposalsToOwner1;
    private ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.Proposals _ProposalsToOwner2;
    private ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.Proposals _ProposalsToOwner3;
    private ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.ConfigEntries _ConfigEntries;
    private ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects.Projects _Projects;
    private ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.PersonItem _Person;
    private ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.ElementDocuments _CreatedElementDocuments;
    private ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.ElementDocuments _TranslatedElementDocuments;
    private SystemViewSchema _SystemViewHeader;
    private RegionProfile _RegionProfile;
    private LBUsergroupAssignments _UserGroupAssignments;
    private UserSettings _UserSettings;
    private SystemViewSchema _SystemViewWebHeader;
    private ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements.Elements _LockedElement;
    private ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global.UserLogins _UserLogins;
    /// <summary>
    /// Created on first read of ChangeTracker, or replaced through its setter, for example when the
    /// deserializer sets the ChangeTracker member.
    /// </summary>
    private ObjectChangeTracker _changeTracker;

    /// <summary>
    /// Returns a fresh empty list on every read. Anything a caller adds to it is discarded and
    /// never reaches this object.
    /// </summary>
    public List<string> AdditionalChecksums
    {
      get
      {
        return new List<string>();
      }
    }

    /// <summary>
    /// Returns the values this entity exposes through IChecksumProtected as an array in a fixed
    /// order. The password goes in as its decoded string form. Language, the dates, Checksum and
    /// LoginChecksum are not part of the array.
    /// </summary>
    public object[] GetProtectedFields()
    {
      return new object[]
      {
        IsPassive, PersonID, LoginName, IsAutoLoginAllowed, MasterStructureID, SystemViewHeaderID, IsTranslator, SelectedProfileID, IsDefaultUser, Department, UserID,
        PasswordAsString, WindowsLogin,
        AccountDomainSID,ExternalCredentials
      };
    }

    /// <summary>
    /// Groups and Claims are neither serialized nor mapped. Their initializers run only for
    /// constructed objects; DataContractSerializer runs no constructors or initializers, so on a
    /// deserialized user these are null.
    /// </summary>
    [IgnoreDataMember]
    [NotMapped]
    public List<string> Groups { get; set; } = new List<string>();

    [IgnoreDataMember]
    [NotMapped]
    public List<string> Claims
    { get; set; } = new List<string>();

    /// <summary>
    /// AssignedUserGroupIds and AssociateIds have no initializer and no DataMember attribute. They
    /// start null and are left out of the data contract of this [DataContract] class.
    /// </summary>
    public List<Guid> AssignedUserGroupIds { get; set; }

    public List<Guid> AssociateIds { get; set; }

    /// <summary>
    /// Formats the linked person as "Name, FirstName": Name "Smith" with FirstName "Anna" gives
    /// "Smith, Anna". An empty or null first name gives just "Smith", and no linked Person gives
    /// null.
    /// </summary>
    [IgnoreDataMember]
    [NotMapped]
      public string FullName
    {
      get
      {
        if (!string.IsNullOrEmpty(Person?.FirstName))
          return Person?.Name + ", " + Person?.FirstName;
        return Person?.Name;
      }
    }


    /// <summary>
    /// Appends the login name in parentheses to FullName, e.g. "Smith, Anna (asmith)". When
    /// FullName is null the concatenation treats it as empty and yields " (asmith)".
    /// </summary>
    [IgnoreDataMember]
    [NotMapped]
      public string FullNameExtended
    {
      get
      {
        return FullName + " (" + LoginName + ")";
      }
    }
    /// <summary>
    /// True only when Traveling is exactly the string "1". Null, "0", "true" and " 1" all read as
    /// false.
    /// </summary>
    public bool IsTraveling
    {
      get
      {
        return Traveling == "1";
      }
    }

    /// <summary>
    /// Projects each assignment to its group's name and returns null when UserGroupAssignments is
    /// null. Every assignment needs LbuserGroup set, or the projection throws a
    /// NullReferenceException. Being computed, this is announced by the UserGroupAssignments setter
    /// rather than by a setter of its own.
    /// </summary>
    public List<string> UserGroupNames
    {
      get
      {
        return UserGroupAssignments?.Select(x => x.LbuserGroup.Name)?.ToList();
      }
    }


    #region ILBUser implementation


      /// <summary>
      /// Supplies GetProtectedFields with a text form of the password bytes: null stays null,
      /// otherwise the bytes are decoded with Encoding.Default. That encoding is the system ANSI
      /// code page on .NET Framework and UTF-8 on .NET Core, so the resulting string depends on the
      /// runtime.
      /// </summary>
      private string PasswordAsString
      {
        get 
        { 
          if (Password == null) return null;
          return global::System.Text.Encoding.Default.GetString(Password);
        }
      }

      /// <summary>
      /// CreatorID and ModifierID are aliases that go through Creator and Modifier. Assignments
      /// through them are tracked and raise notifications under the names "Creator" and "Modifier".
      /// </summary>
      public Guid? CreatorID
      {
        get
        {
          return Creator;
        }
        set
        {
          Creator = value;
        }
      }

      public Guid? ModifierID
      {
        get
        {
          return Modifier;
        }
        set
        {
          Modifier = value;
        }
      }

      /// <summary>
      /// Each *Int property forwards to the nullable-int property of the same stem. Change tracking
      /// and notifications apply exactly as when that property is set directly.
      /// </summary>
      public int? IsAutoLoginAllowedInt
      {
        get
        {
          return IsAutoLoginAllowed;
        }
        set
        {
          IsAutoLoginAllowed = value;
        }
      }

      public int? IsDefaultUserInt
      {
        get
        {
          return IsDefaultUser;
        }
        set
        {
          IsDefaultUser = value;
        }
      }


      public int? IsPassiveInt
      {
        get
        {
          return IsPassive;
        }
        set
        {
          IsPassive = value;
        }
      }

      public int? IsTranslatorInt
      {
        get
        {
          return IsTranslator;
        }
        set
        {
          IsTranslator = value;
        }
      }

      public int? UserRoleInt
      {
        get
        {
          return UserRole;
        }
        set
        {
          UserRole = value;
        }
      }

      /// <summary>
      /// Explicit interface view of the person: reading returns Person as IPersonItem.
      /// </summary>
      [IgnoreDataMember]
      IPersonItem ILBUser.PersonItem
      {
        get
        {
          return Person;
        }
        set
        {
          // An IPersonItem that is not a PersonItem becomes null here. That clears Person and,
          // outside deserialization, PersonID through the Person setter.
          Person = value as  PersonItem;
        }
      }

    




    #endregion ILBUser implementation

    /// <summary>
    /// Parameterless construction runs OnCreated, so every constructed user starts with UserRole 0
    /// instead of null.
    /// </summary>
    public LBUser()
    {
      OnCreated();
    }

    private void OnCreated()
    {
        
        // Writes the field directly, so no tracker is created, no original value is recorded and
        // the new object is not marked Modified.
        _UserRole = 0;
        
    }

    /// <summary>
    /// Repository passed through the constructor or the LBUsersRepository property. It has no
    /// DataMember attribute, so a user that is serialized and read back comes without it.
    /// </summary>
    private ILBUsersRepository lBUsersRepository;
    /// <summary>
    /// Chains to the parameterless constructor so the UserRole default also applies here.
    /// </summary>
    public LBUser(ILBUsersRepository lBUsersRepository) : this()
    {
      this.lBUsersRepository = lBUsersRepository;
    }


    public ILBUsersRepository LBUsersRepository
    {
      get
      {
        return lBUsersRepository;
      }
      set
      {
        lBUsersRepository = value;
      }
    }


    /// <summary>
    /// Key property: unlike the other scalars it records no original value.
    /// </summary>
    [DataMember()]
    [DatabaseFieldMapping(DbField = "SYS_BENUTZER_ID", IsPrimaryKey = true)]
    public Guid UserID
    {
      get
      {
        return _UserID;
      }
      set
      {
        if (_UserID != value)
        {
          SendPropertyChanging("UserID");
          // Once tracking is on, the key may only change while the object is still in the Added
          // state. For any other state the setter throws and the field keeps its old value.
          if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
          {
            throw new InvalidOperationException("The property 'UserID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
          }
          _UserID = value;
          SendPropertyChanged("UserID");
        }
      }
    }

    /// <summary>
    /// Template for the plain scalar properties below. Equal values return early with no events;
    /// otherwise PropertyChanging fires, RecordOriginalValue stores the old value, the field is set
    /// and SendPropertyChanged marks the tracker Modified. Example: on an Unchanged user, setting
    /// IsPassive from null to 1 records null as the original and leaves the state Modified.
    /// </summary>
    [DataMember()]
    [DatabaseFieldMapping(DbField = "PASSIVE")]
    public int? IsPassive
    {
      get
      {
        return _IsPassive;
      }
      set
      {
        if (_IsPassive != value)
        {
          SendPropertyChanging("IsPassive");
          ChangeTracker.RecordOriginalValue("IsPassive", _IsPassive);
          _IsPassive = value;
          SendPropertyChanged("IsPassive");
        }
      }
    }

    [DataMember()]
    [DatabaseFieldMapping(DbField = "STAMM_KONTAKT_ID")]
    public Guid? PersonID
    {
      get
      {
        return _PersonID;
      }
      set
      {
        if (_PersonID != value)
        {
            SendPropertyChanging("PersonID");
            ChangeTracker.RecordOriginalValue("PersonID", _PersonID);
            // During deserialization the loaded Person is left alone, so the order in which
            // PersonID and Person are read back cannot make one clear the other.
            if (!IsDeserializing)
            {
                // Releases a loaded Person whose InternalPersonID no longer matches the new key,
                // keeping ID and navigation consistent. When the Person setter assigns PersonID =
                // Person.InternalPersonID, the IDs already match, so this branch does not undo
                // that assignment.
                if (this.Person != null && this.Person.InternalPersonID != value)
            {
              this.Person = null;
            }
            }

            _PersonID = value;            
            SendPropertyChanged("PersonID");
            
          
        }
      }
    }

    /// <summary>
    /// Changing the login name also changes the text of FullNameExtended, but only "LoginName" is
    /// announced.
    /// </summary>
    [DataMember()]
    [DatabaseFieldMapping(DbField = "USERNAME")]
    [DatabaseFieldSizeAttribute(50)]
    public string LoginName
    {
      get
      {
        return _LoginName;
      }
      set
      {
        if (_LoginName != value)
        {
          SendPropertyChanging("LoginName");
          ChangeTracker.RecordOriginalValue("LoginName", _LoginName);
          _LoginName = value;
          SendPropertyChanged("LoginName");
        }
      }
    }

    [DataMember()]
    [DatabaseFieldMapping(DbField = "AUTO_LOGIN")]
    public int? IsAutoLoginAllowed
    {
      get
      {
        return _IsAutoLoginAllowed;
      }
      set
      {
        if (_IsAutoLoginAllowed != value)
        {
          SendPropertyChanging("IsAutoLoginAllowed");
          ChangeTracker.RecordOriginalValue("IsAutoLoginAllowed", _IsAutoLoginAllowed);
          _IsAutoLoginAllowed = value;
          SendPropertyChanged("IsAutoLoginAllowed");
        }
      }
    }

    [DataMember()]
    [DatabaseFieldMapping(DbField = "KENN_DATE")]
    public DateTime? PasswordExpiryDate
    {
      get
      {
        return _PasswordExpiryDate;
      }
      set
      {
        if (_PasswordExpiryDate != value)
        {
          SendPropertyChanging("PasswordExpiryDate");
          ChangeTracker.RecordOriginalValue("PasswordExpiryDate", _PasswordExpiryDate);
          _PasswordExpiryDate = value;
          SendPropertyChanged("PasswordExpiryDate");
        }
      }
    }

    [DataMember()]
    [DatabaseFieldMapping(DbField = "SPRACHE")]
    [DatabaseFieldSizeAttribute(15)]
    public string Language
    {
      get
      {
        return _Language;
      }
      set
      {
        if (_Language != value)
        {
          SendPropertyChanging("Language");
          ChangeTracker.RecordOriginalValue("Language", _Language);
          _Language = value;
          SendPropertyChanged("Language");
        }
      }
    }

    /// <summary>
    /// Stored like any other tracked string; nothing in this class recomputes it when the values
    /// returned by GetProtectedFields change.
    /// </summary>
    [DataMember()]
    [DatabaseFieldMapping(DbField = "CHECKSUM")]
    [DatabaseFieldSizeAttribute(32)]
    public string Checksum
    {
      get
      {
        return _Checksum;
      }
      set
      {
        if (_Checksum != value)
        {
          SendPropertyChanging("Checksum");
          ChangeTracker.RecordOriginalValue("Checksum", _Checksum);
          _Checksum = value;
          SendPropertyChanged("Checksum");
        }
      }
    }

    [DataMember()]
    [DatabaseFieldMapping(DbField = "STAMM_BAUKASTENKP_ID")]
    public Guid? MasterStructureID
    {
      get
      {
        return _MasterStructureID;
      }
      set
      {
        if (_MasterStructureID != value)
        {
          SendPropertyChanging("MasterStructureID");
          ChangeTracker.RecordOriginalValue("MasterStructureID", _MasterStructureID);
          _MasterStructureID = value;
          SendPropertyChanged("MasterStructureID");
        }
      }
    }

    [DataMember()]
    [DatabaseFieldMapping(DbField = "KONFIG_BELEG_ID")]
    public Guid? InternalProposalID
    {
      get
      {
        return _InternalProposalID;
      }
      set
      {
        if (_InternalProposalID != value)
        {
          SendPropertyChanging("InternalProposalID");
          ChangeTracker.RecordOriginalValue("InternalProposalID", _InternalProposalID);
          _InternalProposalID = value;
          SendPropertyChanged("InternalProposalID");
        }
      }
    }

    /// <summary>
    /// Same pairing as PersonID: outside deserialization, a loaded SystemViewHeader whose
    /// SystemViewHeaderID differs from the new value is released.
    /// </summary>
    [DataMember()]
    [DatabaseFieldMapping(DbField = "SYS_CUSTOMIZEKP_ID")]
    public Guid? SystemViewHeaderID
    {
      get
      {
        return _SystemViewHeaderID;
      }
      set
      {
        if (_SystemViewHeaderID != value)
        {
            SendPropertyChanging("SystemViewHeaderID");
            ChangeTracker.RecordOriginalValue("SystemViewHeaderID", _SystemViewHeaderID);
            if (!IsDeserializing)
            {
                if (this.SystemViewHeader != null && this.SystemViewHeader.SystemViewHeaderID != value)
                {
                    this.SystemViewHeader = null;
                }
            }

            _SystemViewHeaderID = value;
            
            SendPropertyChanged("SystemViewHeaderID");
            
          
        }
      }
    }

    [DataMember()]
    [DatabaseFieldMapping(DbField = "UEBERSETZER")]
    public int? IsTranslator
    {
      get
      {
        return _IsTranslator;
      }
      set
      {
        if (_IsTranslator != value)
        {
          SendPropertyChanging("IsTranslator");
          ChangeTracker.RecordOriginalValue("IsTranslator", _IsTranslator);
          _IsTranslator = value;
          SendPropertyChanged("IsTranslator");
        }
      }
    }

    /// <summary>
    /// Paired with RegionProfile in the same way, comparing against RegionProfile.ProfileID.
    /// </summary>
    [DataMember()]
    [DatabaseFieldMapping(DbField = "SYS_PROFILE_ID")]
    public Guid? SelectedProfileID
    {
      get
      {
        return _SelectedProfileID;
      }
      set
      {
        if (_SelectedProfileID != value)
        {
            SendPropertyChanging("SelectedProfileID");
            ChangeTracker.RecordOriginalValue("SelectedProfileID", _SelectedProfileID);
            if (!IsDeserializing)
            {
                if (this.RegionProfile != null && this.RegionProfile.ProfileID != value)
                {
                    this.RegionProfile = null;
                }
            }

            _SelectedProfileID = value;
            
            SendPropertyChanged("SelectedProfileID");
            
          
        }
      }
    }

    [DataMember()]
    [DatabaseFieldMapping(DbField = "DEFAULTUSER")]
    public int? IsDefaultUser
    {
      get
      {
        return _IsDefaultUser;
      }
      set
      {
        if (_IsDefaultUser != value)
        {
          SendPropertyChanging("IsDefaultUser");
          ChangeTracker.RecordOriginalValue("IsDefaultUser", _IsDefaultUser);
          _IsDefaultUser = value;
          SendPropertyChanged("IsDefaultUser");
        }
      }
    }

    [DataMember()]
    [DatabaseFieldMapping(DbField = "DEPARTMENT")]
    public int? Department
    {
      get
      {
        return _Department;
      }
      set
      {
        if (_Department != value)
        {
          SendPropertyChanging("Department");
          ChangeTracker.RecordOriginalValue("Department", _Department);
          _Department = value;
          SendPropertyChanged("Department");
        }
      }
    }

    [DataMember()]
    [DatabaseFieldMapping(DbField = "FILEDATA")]
    [DatabaseFieldSizeAttribute(-1)]
    public byte[] UserData
    {
      get
      {
        return _UserData;
      }
      set
      {
        // Byte arrays compare by reference here. Assigning a new array with identical bytes still
        // counts as a change, while editing the current array in place raises nothing and is not
        // tracked.
        if (_UserData != value)
        {
          SendPropertyChanging("UserData");
          ChangeTracker.RecordOriginalValue("UserData", _UserData);
          _UserData = value;
          SendPropertyChanged("UserData");
        }
      }
    }

    [DataMember()]
    [DatabaseFieldMapping(DbField = "USERID")]
    [DatabaseFieldSizeAttribute(11)]
    public string LegacyUserID
    {
      get
      {
        return _LegacyUserID;
      }
      set
      {
        if (_LegacyUserID != value)
        {
          SendPropertyChanging("LegacyUserID");
          ChangeTracker.RecordOriginalValue("LegacyUserID", _LegacyUserID);
          _LegacyUserID = value;
          SendPropertyChanged("LegacyUserID");
        }
      }
    }

    /// <summary>
    /// Creation and modification stamps are plain tracked values; nothing in this class fills them
    /// in.
    /// </summary>
    [DataMember()]
    [DatabaseFieldMapping(DbField = "REC_DATE")]
    public DateTime? CreateDate
    {
      get
      {
        return _CreateDate;
      }
      set
      {
        if (_CreateDate != value)
        {
          SendPropertyChanging("CreateDate");
          ChangeTracker.RecordOriginalValue("CreateDate", _CreateDate);
          _CreateDate = value;
          SendPropertyChanged("CreateDate");
        }
      }
    }

    [DataMember()]
    [DatabaseFieldMapping(DbField = "CHG_DATE")]
    public DateTime? ModifyDate
    {
      get
      {
        return _ModifyDate;
      }
      set
      {
        if (_ModifyDate != value)
        {
          SendPropertyChanging("ModifyDate");
          ChangeTracker.RecordOriginalValue("ModifyDate", _ModifyDate);
          _ModifyDate = value;
          SendPropertyChanged("ModifyDate");
        }
      }
    }

    [DataMember()]
    [DatabaseFieldMapping(DbField = "REC_USER")]
    public Guid? Creator
    {
      get
      {
        return _Creator;
      }
      set
      {
        if (_Creator != value)
        {
          SendPropertyChanging("Creator");
          ChangeTracker.RecordOriginalValue("Creator", _Creator);
          _Creator = value;
          SendPropertyChanged("Creator");
        }
      }
    }

    [DataMember()]
    [DatabaseFieldMapping(DbField = "CHG_USER")]
    public Guid? Modifier
    {
      get
      {
        return _Modifier;
      }
      set
      {
        if (_Modifier != value)
        {
          SendPropertyChanging("Modifier");
          ChangeTracker.RecordOriginalValue("Modifier", _Modifier);
          _Modifier = value;
          SendPropertyChanged("Modifier");
        }
      }
    }

    /// <summary>
    /// Same reference comparison as UserData. GetProtectedFields reads this value through
    /// PasswordAsString.
    /// </summary>
    [DataMember()]
    [DatabaseFieldMapping(DbField = "KENNWORT")]
    [DatabaseFieldSizeAttribute(-1)]
    public byte[] Password
    {
      get
      {
        return _Password;
      }
      set
      {
        if (_Password != value)
        {
          SendPropertyChanging("Password");
          ChangeTracker.RecordOriginalValue("Password", _Password);
          _Password = value;
          SendPropertyChanged("Password");
        }
      }
    }

    [DataMember()]
    [DatabaseFieldMapping(DbField = "WINDOWSLOGIN")]
    [DatabaseFieldSizeAttribute(256)]
    public string WindowsLogin
    {
      get
      {
        return _WindowsLogin;
      }
      set
      {
        if (_WindowsLogin != value)
        {
          SendPropertyChanging("WindowsLogin");
          ChangeTracker.RecordOriginalValue("WindowsLogin", _WindowsLogin);
          _WindowsLogin = value;
          SendPropertyChanged("WindowsLogin");
        }
      }
    }

    [DataMember()]
    [DatabaseFieldMapping(DbField = "LASTLOGIN")]
    public DateTime? LastLogin
    {
      get
      {
        return _LastLogin;
      }
      set
      {
        if (_LastLogin != value)
        {
          SendPropertyChanging("LastLogin");
          ChangeTracker.RecordOriginalValue("LastLogin", _LastLogin);
          _LastLogin = value;
          SendPropertyChanged("LastLogin");
        }
      }
    }

    [DataMember()]
    [DatabaseFieldMapping(DbField = "ACCOUNTDOMAINSID")]
    [DatabaseFieldSizeAttribute(184)]
    public string AccountDomainSID
    {
      get
      {
        return _AccountDomainSID;
      }
      set
      {
        if (_AccountDomainSID != value)
        {
          SendPropertyChanging("AccountDomainSID");
          ChangeTracker.RecordOriginalValue("AccountDomainSID", _AccountDomainSID);
          _AccountDomainSID = value;
          SendPropertyChanged("AccountDomainSID");
        }
      }
    }

    /// <summary>
    /// Paired with SystemViewWebHeader, whose ID comes from the SystemViewHeaderID property of the
    /// shared SystemViewSchema type.
    /// </summary>
    [DataMember()]
    [DatabaseFieldMapping(DbField = "SYS_CUSTOMIZEKP_WEB_ID")]
    public Guid? SystemViewWebHeaderID
    {
      get
      {
        return _SystemViewWebHeaderID;
      }
      set
      {
        if (_SystemViewWebHeaderID != value)
        {
            SendPropertyChanging("SystemViewWebHeaderID");
            ChangeTracker.RecordOriginalValue("SystemViewWebHeaderID", _SystemViewWebHeaderID);
            if (!IsDeserializing)
            {
                if (this.SystemViewWebHeader != null && this.SystemViewWebHeader.SystemViewHeaderID != value)
                {
                    this.SystemViewWebHeader = null;
                }
            }

            _SystemViewWebHeaderID = value;
            
            SendPropertyChanged("SystemViewWebHeaderID");
            
          
        }
      }
    }

    [DataMember()]
    [DatabaseFieldMapping(DbField = "MAILACCOUNT")]
    [DatabaseFieldSizeAttribute(-1)]
    public string MailAccount
    {
      get
      {
        return _MailAccount;
      }
      set
      {
        if (_MailAccount != value)
        {
          SendPropertyChanging("MailAccount");
          ChangeTracker.RecordOriginalValue("MailAccount", _MailAccount);
          _MailAccount = value;
          SendPropertyChanged("MailAccount");
        }
      }
    }

    /// <summary>
    /// Read by IsTraveling, which treats only "1" as true.
    /// </summary>
    [DataMember()]
    [DatabaseFieldMapping(DbField = "TRAVELING")]
    [DatabaseFieldSizeAttribute(200)]
    public string Traveling
    {
      get
      {
        return _Traveling;
      }
      set
      {
        if (_Traveling != value)
        {
          SendPropertyChanging("Traveling");
          ChangeTracker.RecordOriginalValue("Traveling", _Traveling);
          _Traveling = value;
          SendPropertyChanged("Traveling");
        }
      }
    }

    /// <summary>
    /// Starts at 0 for constructed users because OnCreated sets the field.
    /// </summary>
    [DataMember()]
    [DatabaseFieldMapping(DbField = "VIEWONLY")]
    public int? UserRole
    {
      get
      {
        return _UserRole;
      }
      set
      {
        if (_UserRole != value)
        {
          SendPropertyChanging("UserRole");
          ChangeTracker.RecordOriginalValue("UserRole", _UserRole);
          _UserRole = value;
          SendPropertyChanged("UserRole");
        }
      }
    }

    [DataMember()]
    [DatabaseFieldMapping(DbField = "LOGIN_CHECKSUM")]
    [DatabaseFieldSizeAttribute(100)]
    public string LoginChecksum
    {
      get
      {
        return _LoginChecksum;
      }
      set
      {
        if (_LoginChecksum != value)
        {
          SendPropertyChanging("LoginChecksum");
          ChangeTracker.RecordOriginalValue("LoginChecksum", _LoginChecksum);
          _LoginChecksum = value;
          SendPropertyChanged("LoginChecksum");
        }
      }
    }

    [DataMember()]
    [DatabaseFieldMapping(DbField = "EXTERNAL_CREDENTIALS")]
    [DatabaseFieldSizeAttribute(-1)]
    public string ExternalCredentials
    {
      get
      {
        return _ExternalCredentials;
      }
      set
      {
        if (_ExternalCredentials != value)
        {
          SendPropertyChanging("ExternalCredentials");
          ChangeTracker.RecordOriginalValue("ExternalCredentials", _ExternalCredentials);
          _ExternalCredentials = value;
          SendPropertyChanged("ExternalCredentials");
        }
      }
    }

    /// <summary>
    /// Has a data member but no column mapping attribute. Changes are still tracked and mark the
    /// object Modified.
    /// </summary>
    [DataMember()]
    public string CreatorName
    {
      get
      {
        return _CreatorName;
      }
      set
      {
        if (_CreatorName != value)
        {
          SendPropertyChanging("CreatorName");
          ChangeTracker.RecordOriginalValue("CreatorName", _CreatorName);
          _CreatorName = value;
          SendPropertyChanged("CreatorName");
        }
      }
    }

    [DataMember()]
    public string ModifierName
    {
      get
      {
        return _ModifierName;
      }
      set
      {
        if (_ModifierName != value)
        {
          SendPropertyChanging("ModifierName");
          ChangeTracker.RecordOriginalValue("ModifierName", _ModifierName);
          _ModifierName = value;
          SendPropertyChanged("ModifierName");
        }
      }
    }






        /// <summary>
        /// Collection navigations like this one compare with != and raise PropertyChanging and
        /// PropertyChanged. They record no original value and, through
        /// SendNavigationPropertyChanged, leave the tracker state as it is.
        /// </summary>
        public virtual ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.Proposals ProposalsToOwner1
    {
      get
      {
        return _ProposalsToOwner1;
      }
      set
      {
        if (_ProposalsToOwner1 != value)
        {
          SendPropertyChanging("ProposalsToOwner1");
          _ProposalsToOwner1 = value;
          SendNavigationPropertyChanged("ProposalsToOwner1");
        }
      }
    }

    public virtual ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.Proposals ProposalsToOwner2
    {
      get
      {
        return _ProposalsToOwner2;
      }
      set
      {
        if (_ProposalsToOwner2 != value)
        {
          SendPropertyChanging("ProposalsToOwner2");
          _ProposalsToOwner2 = value;
          SendNavigationPropertyChanged("ProposalsToOwner2");
        }
      }
    }

    public virtual ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.Proposals ProposalsToOwner3
    {
      get
      {
        return _ProposalsToOwner3;
      }
      set
      {
        if (_ProposalsToOwner3 != value)
        {
          SendPropertyChanging("ProposalsToOwner3");
          _ProposalsToOwner3 = value;
          SendNavigationPropertyChanged("ProposalsToOwner3");
        }
      }
    }

    public virtual ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.ConfigEntries ConfigEntries
    {
      get
      {
        return _ConfigEntries;
      }
      set
      {
        if (_ConfigEntries != value)
        {
          SendPropertyChanging("ConfigEntries");
          _ConfigEntries = value;
          SendNavigationPropertyChanged("ConfigEntries");
        }
      }
    }

    public virtual ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects.Projects Projects
    {
      get
      {
        return _Projects;
      }
      set
      {
        if (_Projects != value)
        {
          SendPropertyChanging("Projects");
          _Projects = value;
          SendNavigationPropertyChanged("Projects");
        }
      }
    }

    /// <summary>
    /// Reference navigation paired with PersonID, compared by reference identity rather than by
    /// value.
    /// </summary>
    [DataMember()]
    public virtual ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.PersonItem Person
    {
      get
      {
        return _Person;
      }
      set
      {
        if (!ReferenceEquals(_Person, value))
        {
          SendPropertyChanging("Person");
          ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.PersonItem previousValue = this._Person;

          _Person = value;
          // Outside deserialization, the foreign key follows the new Person, with null clearing
          // it. Only then is the tracker consulted for this navigation.
          if (!IsDeserializing)
          {
            if (Person == null)
              PersonID = null;
            else
              PersonID = _Person.InternalPersonID;

            if (ChangeTracker.ChangeTrackingEnabled)
            {
              // If the recorded original is the new Person, the edit reverts an earlier one and
              // the entry is removed; otherwise the previous reference is recorded. Example:
              // original A, setting B records A through RecordOriginalValue; if A was stored,
              // setting A again finds it and removes the entry.
              if (ChangeTracker.OriginalValues.ContainsKey("Person") && ChangeTracker.OriginalValues["Person"] == Person)
              {
                ChangeTracker.OriginalValues.Remove("Person");
              }
              else
              {
                ChangeTracker.RecordOriginalValue("Person", previousValue);
              }
              // A newly attached Person that is not yet tracking is switched on, so its own edits
              // are tracked along with this user.
              if (Person != null && !Person.ChangeTracker.ChangeTrackingEnabled)
                  Person.StartTracking();
            }
          }
          // Only PropertyChanged is raised here. The Modified state comes from the PersonID
          // setter, and only when the key actually changes; a new Person with the same ID leaves
          // the state as it was.
          SendNavigationPropertyChanged("Person");
        }
      }
    }

    public virtual ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.ElementDocuments CreatedElementDocuments
    {
      get
      {
        return _CreatedElementDocuments;
      }
      set
      {
        if (_CreatedElementDocuments != value)
        {
          SendPropertyChanging("CreatedElementDocuments");
          _CreatedElementDocuments = value;
          SendNavigationPropertyChanged("CreatedElementDocuments");
        }
      }
    }

    public virtual ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.ElementDocuments TranslatedElementDocuments
    {
      get
      {
        return _TranslatedElementDocuments;
      }
      set
      {
        if (_TranslatedElementDocuments != value)
        {
          SendPropertyChanging("TranslatedElementDocuments");
          _TranslatedElementDocuments = value;
          SendNavigationPropertyChanged("TranslatedElementDocuments");
        }
      }
    }

    /// <summary>
    /// Same pattern as Person, stored under "SystemViewHeader" in the original values and
    /// synchronising SystemViewHeaderID.
    /// </summary>
    public virtual SystemViewSchema SystemViewHeader
    {
      get
      {
        return _SystemViewHeader;
      }
      set
      {
        if (!ReferenceEquals(_SystemViewHeader, value))
        {
          SendPropertyChanging("SystemViewHeader");
          SystemViewSchema previousValue = this._SystemViewHeader;

          _SystemViewHeader = value;
          if (!IsDeserializing)
          {
            if (SystemViewHeader == null)
              SystemViewHeaderID = null;
            else
              SystemViewHeaderID = _SystemViewHeader.SystemViewHeaderID;

            if (ChangeTracker.ChangeTrackingEnabled)
            {
              if (ChangeTracker.OriginalValues.ContainsKey("SystemViewHeader") && ChangeTracker.OriginalValues["SystemViewHeader"] == SystemViewHeader)
              {
                ChangeTracker.OriginalValues.Remove("SystemViewHeader");
              }
              else
              {
                ChangeTracker.RecordOriginalValue("SystemViewHeader", previousValue);
              }
              if (SystemViewHeader != null && !SystemViewHeader.ChangeTracker.ChangeTrackingEnabled)
                  SystemViewHeader.StartTracking();
            }
          }
          SendNavigationPropertyChanged("SystemViewHeader");
        }
      }
    }

    /// <summary>
    /// Same pattern as Person, synchronising SelectedProfileID from ProfileID.
    /// </summary>
    public virtual RegionProfile RegionProfile
    {
      get
      {
        return _RegionProfile;
      }
      set
      {
        if (!ReferenceEquals(_RegionProfile, value))
        {
          SendPropertyChanging("RegionProfile");
          RegionProfile previousValue = this._RegionProfile;

          _RegionProfile = value;
          if (!IsDeserializing)
          {
            if (RegionProfile == null)
              SelectedProfileID = null;
            else
              SelectedProfileID = _RegionProfile.ProfileID;

            if (ChangeTracker.ChangeTrackingEnabled)
            {
              if (ChangeTracker.OriginalValues.ContainsKey("RegionProfile") && ChangeTracker.OriginalValues["RegionProfile"] == RegionProfile)
              {
                ChangeTracker.OriginalValues.Remove("RegionProfile");
              }
              else
              {
                ChangeTracker.RecordOriginalValue("RegionProfile", previousValue);
              }
              if (RegionProfile != null && !RegionProfile.ChangeTracker.ChangeTrackingEnabled)
                  RegionProfile.StartTracking(); 
            }
          }
          SendNavigationPropertyChanged("RegionProfile");
        }
      }
    }




    /// <summary>
    /// Also announces UserGroupNames, since that property is computed from the assignments and has
    /// no storage of its own.
    /// </summary>
    [DataMember()]
    public virtual LBUsergroupAssignments UserGroupAssignments
    {
      get
      {
        return _UserGroupAssignments;
      }
      set
      {
        if (_UserGroupAssignments != value)
        {
          SendPropertyChanging("UserGroupAssignments");
          SendPropertyChanging("UserGroupNames");
          _UserGroupAssignments = value;
          SendNavigationPropertyChanged("UserGroupAssignments");
          SendNavigationPropertyChanged("UserGroupNames");
        }
      }
    }


    public virtual UserSettings UserSettings
    {
      get
      {
        return _UserSettings;
      }
      set
      {
        if (_UserSettings != value)
        {
          SendPropertyChanging("UserSettings");
          _UserSettings = value;
          SendNavigationPropertyChanged("UserSettings");
        }
      }
    }

    /// <summary>
    /// Same pattern as Person, writing the schema's SystemViewHeaderID into SystemViewWebHeaderID.
    /// </summary>
    public virtual SystemViewSchema SystemViewWebHeader
    {
      get
      {
        return _SystemViewWebHeader;
      }
      set
      {
        if (!ReferenceEquals(_SystemViewWebHeader, value))
        {
          SendPropertyChanging("SystemViewWebHeader");
          SystemViewSchema previousValue = this._SystemViewWebHeader;

          _SystemViewWebHeader = value;
          if (!IsDeserializing)
          {
            if (SystemViewWebHeader == null)
              SystemViewWebHeaderID = null;
            else
              SystemViewWebHeaderID = _SystemViewWebHeader.SystemViewHeaderID;

            if (ChangeTracker.ChangeTrackingEnabled)
            {
              if (ChangeTracker.OriginalValues.ContainsKey("SystemViewWebHeader") && ChangeTracker.OriginalValues["SystemViewWebHeader"] == SystemViewWebHeader)
              {
                ChangeTracker.OriginalValues.Remove("SystemViewWebHeader");
              }
              else
              {
                ChangeTracker.RecordOriginalValue("SystemViewWebHeader", previousValue);
              }
              if (SystemViewWebHeader != null && !SystemViewWebHeader.ChangeTracker.ChangeTrackingEnabled)
                  SystemViewWebHeader.StartTracking(); 
            }
          }
          SendNavigationPropertyChanged("SystemViewWebHeader");
        }
      }
    }




    public virtual ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements.Elements LockedElement
    {
      get
      {
        return _LockedElement;
      }
      set
      {
        if (_LockedElement != value)
        {
          SendPropertyChanging("LockedElement");
          _LockedElement = value;
          SendNavigationPropertyChanged("LockedElement");
        }
      }
    }

    public virtual ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global.UserLogins UserLogins
    {
      get
      {
        return _UserLogins;
      }
      set
      {
        if (_UserLogins != value)
        {
          SendPropertyChanging("UserLogins");
          _UserLogins = value;
          SendNavigationPropertyChanged("UserLogins");
        }
      }
    }


    #region INotifyPropertyChanged Members


    public event PropertyChangedEventHandler PropertyChanged;
    /// <summary>
    /// Unchanged or Modified objects become Modified, while Added and Deleted keep their state, so
    /// a pending insert or delete is not turned into an update. This happens whether or not
    /// ChangeTrackingEnabled is set, and reading ChangeTracker creates a tracker if none exists.
    /// </summary>
    protected virtual void SendPropertyChanged(String propertyName)
    {
      if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
      {
        ChangeTracker.State = ObjectState.Modified;
      }
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }
    /// <summary>
    /// Used by navigation properties: notifies listeners without touching the tracker state.
    /// </summary>
    protected virtual void SendNavigationPropertyChanged(String propertyName)
    {
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }
    #endregion

    #region INotifyPropertyChanging Members
    public event PropertyChangingEventHandler PropertyChanging;
    /// <summary>
    /// Setters call this before assigning, so listeners can still read the value that is about to
    /// be replaced.
    /// </summary>
    protected virtual void SendPropertyChanging(String propertyName)
    {
      if ((PropertyChanging != null))
      {
        PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
      }
    }
    #endregion


    /// <summary>
    /// Order 1000 places the tracker after the other data members in DataContract serialization. On
    /// reading back, it is set after the scalar members and replaces any tracker their setters
    /// created lazily.
    /// </summary>
    [DataMember(Order = 1000)]
    public  ObjectChangeTracker ChangeTracker
    {
      get
      {
        if (_changeTracker == null)
        {
            _changeTracker = new ObjectChangeTracker(this);
            // The subscription is made together with creation, so a lazily created tracker is
            // wired up exactly like an assigned one.
            _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
        }
        return _changeTracker;
      }
      set
      {
        // Moving the subscription with the tracker keeps a replaced tracker from calling back into
        // this object.
        if (_changeTracker != null)
        {
          _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
        }
        _changeTracker = value;
        if (_changeTracker != null)
        {
          _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
        }
      }
    }



    void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
    {
    }
    /// <summary>
    /// Before serialization, removes original values that are themselves tracked entities, such as
    /// a previous Person, so only scalar originals are written. The removal acts on the live
    /// tracker, so this object also loses those entries. Returns at once when no tracker exists,
    /// which avoids creating one.
    /// </summary>
    [OnSerializing]
    public void OnSerializingMethod(StreamingContext context)
    {
      if (this._changeTracker == null)
        return;
      // Keys are collected first and removed afterwards, because removing entries from
      // OriginalValues while enumerating it would throw.
      var itemsToRemove = new List<string>();
      foreach (var orgProp in ChangeTracker.OriginalValues)
      {
        if (orgProp.Value is IObjectWithChangeTracker)
          itemsToRemove.Add(orgProp.Key);
      }
      itemsToRemove.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
    }
    protected bool IsDeserializing { get; private set; }

    [OnDeserializing]
    public void OnDeserializingMethod(StreamingContext context)
    {
      // Set before members are read, so the ID and navigation setters skip their mutual
      // synchronisation while values arrive.
      IsDeserializing = true;
    }

    [OnDeserialized]
    public void OnDeserializedMethod(StreamingContext context)
    {
      // Points the deserialized tracker back at this object, ends the deserializing phase and
      // enables tracking. Every object read back therefore starts with tracking on.
      _changeTracker.Owner = this;
      IsDeserializing = false;
      ChangeTracker.ChangeTrackingEnabled = true;
    }
    /// <summary>
    /// Nesting depth of BeginUpdate calls, and the tracking flag captured by the outermost call.
    /// </summary>
    int lockUpdate = 0;
    bool oldChangeTrackingEnabled = false;
    /// <summary>
    /// Only the outermost call saves the current tracking flag and stops tracking; nested calls
    /// just count. Example: Begin, Begin, End, End moves the counter 0→1→2→1→0, and only the last
    /// EndUpdate restores the saved flag.
    /// </summary>
    public virtual void BeginUpdate()
    {
      if (lockUpdate++ == 0)
      {
        oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
        this.StopTracking();
      }
    }
    /// <summary>
    /// Must be paired with BeginUpdate. It restores the flag saved by the outermost call, so
    /// tracking that was off before the first BeginUpdate stays off.
    /// </summary>
    public virtual void EndUpdate()
    {
      if (--lockUpdate == 0)
      {
        this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
      }
    }

    /// <summary>
    /// True while at least one BeginUpdate has not yet been matched by EndUpdate.
    /// </summary>
    public bool IsLockUpdate
    {
      get
      {
        return lockUpdate != 0;
      }
    }
  }
}

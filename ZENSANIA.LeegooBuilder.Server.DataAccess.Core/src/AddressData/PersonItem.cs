/*
 * Holds one contact-person record whose fields map column by column onto the STAMM_KONTAKT table,
 * with an optional company link and an optional collection of login accounts. Each mapped setter
 * follows one path: it ignores equal values, raises PropertyChanging, records the old value in the
 * shared ObjectChangeTracker, stores the new value, then raises PropertyChanged, which also moves
 * the tracker to Modified. Navigation and computed properties only notify. Hooks on IsActive,
 * Name, ShortName, FirstName and Lbuser keep login-account state and display strings in step, and
 * are skipped while IsDeserializing is set.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Data;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData
{
	[IsScriptRelevant]
	[DataContract]
	[DatabaseTableMapping("STAMM_KONTAKT")]
	public partial class PersonItem : IPersonItem, ICreatorModifier, IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields
	{

        #region Fields
        /// <summary>
        /// Backing fields are public and carry the same column mappings as their properties, so
        /// writing a field directly bypasses notification, original-value recording and the
        /// Modified state change that the properties perform. This one is the primary key, whose
        /// property setter refuses changes once the object is tracked and not in the Added state.
        /// </summary>
        [DatabaseFieldMapping(DbField = "STAMM_KONTAKT_ID", IsPrimaryKey = true)]
        public Guid _InternalPersonID;
		/// <summary>
		/// Foreign key to the company row; the InternalCompanyID and Company setters keep this and
		/// the Company navigation in step.
		/// </summary>
		[DatabaseFieldMapping(DbField = "STAMM_FIRMA_ID")]
		public Guid? _InternalCompanyID;
		/// <summary>
		/// DatabaseFieldSize gives the column length, 20 here; the property setter itself does not
		/// enforce it.
		/// </summary>
		[DatabaseFieldMapping(DbField = "PERSONID")]
		[DatabaseFieldSize(20)]
		public string _PersonID;
		/// <summary>
		/// Nullable status code: IsLBUserEnabled accepts only the value 1 as active, while
		/// OnIsActiveChanging treats null and 0 alike as inactive.
		/// </summary>
		[DatabaseFieldMapping(DbField = "STATUS")]
		public int? _IsActive;
		[DatabaseFieldMapping(DbField = "TYPE")]
		public int? _Type;
		[DatabaseFieldMapping(DbField = "GESCHLECHT")]
		public int? _Gender;
		[DatabaseFieldMapping(DbField = "NAME")]
		[DatabaseFieldSize(80)]
		public string _Name;
		[DatabaseFieldMapping(DbField = "NAMESC")]
		[DatabaseFieldSize(12)]
		public string _ShortName;
		[DatabaseFieldMapping(DbField = "VORNAME")]
		[DatabaseFieldSize(80)]
		public string _FirstName;
		[DatabaseFieldMapping(DbField = "TITEL")]
		[DatabaseFieldSize(60)]
		public string _Title;
		[DatabaseFieldMapping(DbField = "ABT")]
		[DatabaseFieldSize(80)]
		public string _Department;
		[DatabaseFieldMapping(DbField = "STELLUNG")]
		public int? _Position;
		[DatabaseFieldMapping(DbField = "PositionString")]
		public string _PositionString;
		[DatabaseFieldMapping(DbField = "PositionStringU")]
		public string _PositionStringU;
		[DatabaseFieldMapping(DbField = "TEL")]
		[DatabaseFieldSize(60)]
		public string _Telephone;
		[DatabaseFieldMapping(DbField = "TELMOBIL")]
		[DatabaseFieldSize(60)]
		public string _MobileNumber;
		[DatabaseFieldMapping(DbField = "FAX")]
		[DatabaseFieldSize(60)]
		public string _Fax;
		[DatabaseFieldMapping(DbField = "EMAIL")]
		[DatabaseFieldSize(100)]
		public string _Email;
		[DatabaseFieldMapping(DbField = "TELPRIV")]
		[DatabaseFieldSize(60)]
		public string _HomeTelephone;
		[DatabaseFieldMapping(DbField = "NOTIZ")]
		[DatabaseFieldSize(2000)]
		public string _Note;
		[DatabaseFieldMapping(DbField = "ASSISTENT")]
		[DatabaseFieldSize(40)]
		public string _Assistant;
		[DatabaseFieldMapping(DbField = "F1")]
		[DatabaseFieldSize(50)]
		public string _UserField1;
		[DatabaseFieldMapping(DbField = "F2")]
		[DatabaseFieldSize(50)]
		public string _UserField2;
		[DatabaseFieldMapping(DbField = "F3")]
		[DatabaseFieldSize(50)]
		public string _UserField3;
		[DatabaseFieldMapping(DbField = "F4")]
		[DatabaseFieldSize(50)]
		public string _UserField4;
		[DatabaseFieldMapping(DbField = "F5")]
		[DatabaseFieldSize(50)]
		public string _UserField5;
		[DatabaseFieldMapping(DbField = "F6")]
		[DatabaseFieldSize(50)]
		public string _UserField6;
		[DatabaseFieldMapping(DbField = "F7")]
		[DatabaseFieldSize(50)]
		public string _UserField7;
		[DatabaseFieldMapping(DbField = "F8")]
		[DatabaseFieldSize(50)]
		public string _UserField8;
		[DatabaseFieldMapping(DbField = "F9")]
		[DatabaseFieldSize(50)]
		public string _UserField9;
		[DatabaseFieldMapping(DbField = "F10")]
		[DatabaseFieldSize(50)]
		public string _UserField10;
		[DatabaseFieldMapping(DbField = "BUSIFIELD")]
		public int? _BusinessField;
		/// <summary>
		/// The fields with a U suffix have no hooks in this class; their setters only follow the
		/// standard tracked pattern.
		/// </summary>
		[DatabaseFieldMapping(DbField = "EMAIL_U")]
		[DatabaseFieldSize(100)]
		public string _EmailU;
		[DatabaseFieldMapping(DbField = "TELPRIV_U")]
		[DatabaseFieldSize(60)]
		public string _HomeTelephoneU;
		[DatabaseFieldMapping(DbField = "FAX_U")]
		[DatabaseFieldSize(60)]
		public string _FaxU;
		[DatabaseFieldMapping(DbField = "TELMOBIL_U")]
		[DatabaseFieldSize(60)]
		public string _MobileNumberU;
		[DatabaseFieldMapping(DbField = "TEL_U")]
		[DatabaseFieldSize(60)]
		public string _TelephoneU;
		[DatabaseFieldMapping(DbField = "STELLUNG_U")]
		public int? _PositionU;
		[DatabaseFieldMapping(DbField = "ABT_U")]
		[DatabaseFieldSize(80)]
		public string _DepartmentU;
		[DatabaseFieldMapping(DbField = "TITEL_U")]
		[DatabaseFieldSize(60)]
		public string _TitleU;
		[DatabaseFieldMapping(DbField = "VORNAME_U")]
		[DatabaseFieldSize(80)]
		public string _FirstNameU;
		[DatabaseFieldMapping(DbField = "NAME_U")]
		[DatabaseFieldSize(80)]
		public string _NameU;
		/// <summary>
		/// Audit columns; Creator and Modifier are also reachable as CreatorID and ModifierID
		/// through ICreatorModifier.
		/// </summary>
		[DatabaseFieldMapping(DbField = "REC_DATE")]
		public DateTime? _CreateDate;
		[DatabaseFieldMapping(DbField = "CHG_DATE")]
		public DateTime? _ModifyDate;
		[DatabaseFieldMapping(DbField = "REC_USER")]
		public Guid? _Creator;
		[DatabaseFieldMapping(DbField = "CHG_USER")]
		public Guid? _Modifier;
		[DatabaseFieldMapping(DbField = "EXTERNALID")]
		[DatabaseFieldSize(50)]
		public string _ExternalId;
		/// <summary>
		/// CreatorName and ModifierName have no column mapping and travel only through their
		/// DataMember properties.
		/// </summary>
		public string _CreatorName;
		public string _ModifierName;
        /// <summary>
        /// Has no mapping and no DataMember property, so it is not serialized and is false on every
        /// new or deserialized instance until set.
        /// </summary>
        bool _isAvailableAsLBUser;
		/// <summary>
		/// Navigation references whose setters notify without recording original values or marking
		/// the object Modified.
		/// </summary>
		Proposals.Proposals _ProposalsToPerson1;
		Proposals.Proposals _ProposalsToPerson10;
		Proposals.Proposals _ProposalsToPerson11;
		Proposals.Proposals _ProposalsToPerson2;
		Proposals.Proposals _ProposalsToPerson3;
		Proposals.Proposals _ProposalsToPerson4;
		Proposals.Proposals _CompaniesToRepresentativePerson;
		Companies _Companies;
		CompanyItem _Company;
		/// <summary>
		/// Login-account collection; null means the person has no login, which is exactly what
		/// IsLBUser reports.
		/// </summary>
		LBUsers _Lbuser;
        #endregion

        /// <summary>
        /// String concatenation treats a null part as empty, so FirstName null with Name "Miller"
        /// gives " Miller" with a leading space.
        /// </summary>
        public string Displayname => FirstName + " " + Name;

        /// <summary>
        /// Name first, comma-separated: Name "Miller" with FirstName "Eva" gives "Miller, Eva"; an
        /// empty or null FirstName gives just "Miller".
        /// </summary>
        public string FullName => string.IsNullOrEmpty(FirstName) ? Name : Name + ", " + FirstName;
        /// <summary>
        /// Appends the login name of the account chosen by LBUser, for example "Miller, Eva
        /// (emiller)"; with no accounts it equals FullName.
        /// </summary>
        public string FullName2 => FullName + (LBUser == null ? "" : " (" + LBUser.LoginName + ")");


        /// <summary>
        /// The setter raises only IsLBUserEnabled, not its own name, and wraps that event in
        /// BeginUpdate/EndUpdate so change tracking is suspended while listeners run; it has no
        /// IsDeserializing check.
        /// </summary>
        public bool IsAvailableAsLBUser
        { get => _isAvailableAsLBUser;
            set 
            {
                _isAvailableAsLBUser = value;
                BeginUpdate();
                SendPropertyChanged("IsLBUserEnabled");
                EndUpdate();            
            }
        
        }
        /// <summary>
        /// Reads true whenever an account collection exists. Writing true creates a collection
        /// holding one account only when IsLBUserEnabled holds; writing false leaves existing
        /// accounts untouched. In every case listeners are told to re-read IsLBUserEnabled.
        /// </summary>
        public bool IsLBUser
        {
            get => Lbuser != null;
            set
            {
                // A false value, or a person not eligible, falls straight through to the final
                // notification.
                if (value == true && IsLBUserEnabled)
                {
                    if (Lbuser == null)
                    {
                        // Create using normal property
                        Lbuser = new LBUsers();

                        // Assigning Lbuser above already ran OnLbuserChanged, which subscribed to
                        // CollectionChanged, so this Add raises LBUser and FullName2. The account
                        // starts active (IsPassive 0) with auto-login off and uses the derived
                        // LoginName. Afterwards IsLBUserEnabled reads false because Lbuser is no
                        // longer null, which the closing notification reports.
                        Lbuser.Add(new LBUser() { PersonID = InternalPersonID, IsPassive = 0, IsAutoLoginAllowed = 0, LoginName = LoginName });
                    }
                    SendPropertyChanged("IsLBUser");
                }
                SendIsLBUserEnabledPropertyChanged();
            }
        }

        /// <summary>
        /// All five conditions must hold: the availability flag is set, no account exists yet,
        /// IsActive is exactly 1 (null fails), LoginName is non-empty and Name is not blank.
        /// Example: flag set, IsActive 1, Name "Miller", ShortName "EM", no accounts gives true;
        /// creating an account then flips it to false.
        /// </summary>
        public bool IsLBUserEnabled
        {
            get
            {
                bool ret = true;
                ret = ret && IsAvailableAsLBUser && Lbuser == null && IsActive == 1
                                  && !string.IsNullOrEmpty(LoginName) && !string.IsNullOrWhiteSpace(Name);
                return ret;
            }
        }

        /// <summary>
        /// Chooses one account out of possibly several: the first in LoginName order, or null when
        /// the collection is null or empty.
        /// </summary>
        public LBUser LBUser { get => Lbuser?.OrderBy(x => x.LoginName).FirstOrDefault();  }

        /// <summary>
        /// Exposes the stored gender code under a second name with no conversion.
        /// </summary>
        public int? Salutation => Gender;

        /// <summary>
        /// Used as the login name of a new account and as one IsLBUserEnabled condition; a
        /// non-empty ShortName is taken as is, otherwise the value is built from the name fields
        /// and passed to Truncate(20).
        /// </summary>
        string LoginName => string.IsNullOrEmpty(ShortName) ? (Name ?? "" + FirstName).Truncate(20) : ShortName;

        /// <summary>
        /// Shared by the property hooks. It returns early during deserialization, when DataMember
        /// setters run one by one on partly restored data, and otherwise raises the event inside
        /// BeginUpdate/EndUpdate so handlers run with tracking suspended.
        /// </summary>
        void SendIsLBUserEnabledPropertyChanged()
        {
            if (IsDeserializing) return;
            BeginUpdate();
            SendPropertyChanged("IsLBUserEnabled");
            EndUpdate();
        }


        #region implement ICreatorModifier

        /// <summary>
        /// Routes through Creator and Modifier so the interface members get the same recording and
        /// notifications.
        /// </summary>
        public Guid? CreatorID { get => Creator; set => Creator = value; }
        public Guid? ModifierID { get => Modifier; set => Modifier = value; }
        #endregion

		public PersonItem()
		{
		}

		/// <summary>
		/// Keeps the repository for later use through PersonsRepository; the parameterless
		/// constructor leaves it null.
		/// </summary>
		public PersonItem(IPersonsRepository personsRepository) : this()
		{
			this.personsRepository = personsRepository;
		}

        #region Properties
        [DataMember]
		[DatabaseFieldMapping(DbField = "STAMM_KONTAKT_ID", IsPrimaryKey = true)]
		public Guid InternalPersonID
		{
			get { return _InternalPersonID; }
			// Unlike the other mapped setters, this one does not record an original value. With
			// tracking off, or while the state is Added, a new record can freely receive its key.
			set 
			{ 
				if (_InternalPersonID != value)
				{
					SendPropertyChanging("InternalPersonID");
					// Any tracked state other than Added blocks the change; the PropertyChanging
					// event above has already been raised when this throws.
					if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
					{
						throw new InvalidOperationException("The property 'PersonID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
					}
					_InternalPersonID = value;
					SendPropertyChanged("InternalPersonID");
				}
			}
		}

		[DataMember]
		[DatabaseFieldMapping(DbField = "STAMM_FIRMA_ID")]
		public Guid? InternalCompanyID
		{
			get { return _InternalCompanyID; }
			set 
			{ 
				if (_InternalCompanyID != value)
				{
					SendPropertyChanging("InternalCompanyID");
					ChangeTracker.RecordOriginalValue("InternalCompanyID", _InternalCompanyID);
					// Outside deserialization a Company pointing at a different id is dropped so
					// the navigation never contradicts the key. When the Company setter drives
					// this call, _Company already holds the new company, its id matches, and it is
					// kept.
					if (!IsDeserializing)
					{
						if (Company != null && Company.InternalCompanyID != value)
							Company = null;
					}
					_InternalCompanyID = value;
					SendPropertyChanged("InternalCompanyID");
				}
			}
		}

		[DataMember]
		[DatabaseFieldMapping(DbField = "PERSONID")]
		[DatabaseFieldSize(20)]
		public string PersonID
		{
			get { return _PersonID; }
			set 
			{ 
				// Standard pattern of the mapped setters: an equal value raises nothing and
				// records nothing; otherwise the old value goes to RecordOriginalValue before the
				// field is overwritten, and SendPropertyChanged marks the object Modified.
				if (_PersonID != value)
				{
					SendPropertyChanging("PersonID");
					ChangeTracker.RecordOriginalValue("PersonID", _PersonID);
					_PersonID = value;
					SendPropertyChanged("PersonID");
				}
			}
		}

		[DataMember]
		[DatabaseFieldMapping(DbField = "STATUS")]
		public int? IsActive
		{
			get { return _IsActive; }
			set 
			{
				if (_IsActive != value)
				{
					// Runs before the field changes and receives the incoming value, so account
					// flags are updated ahead of the IsActive notifications.
					OnIsActiveChanging(value);
					SendPropertyChanging("IsActive");
					ChangeTracker.RecordOriginalValue("IsActive", _IsActive);
					_IsActive = value;
					SendPropertyChanged("IsActive");
					OnIsActiveChanged();
				}
			}
		}
		/// <summary>
		/// Mirrors the status onto every login account: null or 0 makes each account passive
		/// (IsPassive 1); any other value, such as 1 or 2, makes each active (IsPassive 0). Skipped
		/// during deserialization so restored accounts keep their stored flags.
		/// </summary>
		void OnIsActiveChanging(int? value)
		{
            if (IsDeserializing) return;
            if (Lbuser != null)
			{
                int? pass = (value == null || value == 0) ?  1 : 0;
                Lbuser.ForEach(x => x.IsPassive = pass);
            } 
		}

        /// <summary>
        /// Runs after the new value is stored, because IsLBUserEnabled depends on IsActive being
        /// exactly 1.
        /// </summary>
        void OnIsActiveChanged()
        {
            SendIsLBUserEnabledPropertyChanged();
        }

		[DataMember]
		[DatabaseFieldMapping(DbField = "TYPE")]
		public int? Type
		{
			get { return _Type; }
			set 
			{ 
				if (_Type != value)
				{
					SendPropertyChanging("Type");
					ChangeTracker.RecordOriginalValue("Type", _Type);
					_Type = value;
					SendPropertyChanged("Type");
				}
			}
		}

		[DataMember]
		[DatabaseFieldMapping(DbField = "GESCHLECHT")]
		public int? Gender
		{
			get { return _Gender; }
			set 
			{ 
				if (_Gender != value)
				{
					SendPropertyChanging("Gender");
					ChangeTracker.RecordOriginalValue("Gender", _Gender);
					_Gender = value;
					SendPropertyChanged("Gender");
				}
			}
		}

		[DataMember]
		[DatabaseFieldMapping(DbField = "NAME")]
		[DatabaseFieldSize(80)]
		public string Name
		{
			get { return _Name; }
			set 
			{ 
				if (_Name != value)
				{
					SendPropertyChanging("Name");
					ChangeTracker.RecordOriginalValue("Name", _Name);
					_Name = value;
					SendPropertyChanged("Name");
					OnNameChanged();
				}
			}
		}

        /// <summary>
        /// Name feeds IsLBUserEnabled, LoginName and all three display strings; the display strings
        /// are computed, so they use the notification-only path and leave the tracker state alone.
        /// </summary>
        void OnNameChanged()
        {
            SendIsLBUserEnabledPropertyChanged();
            SendNavigationPropertyChanged("Displayname");
            SendNavigationPropertyChanged("FullName");
            SendNavigationPropertyChanged("FullName2");
        }
		[DataMember]
		[DatabaseFieldMapping(DbField = "NAMESC")]
		[DatabaseFieldSize(12)]
		public string ShortName
		{
			get { return _ShortName; }
			set 
			{ 
				if (_ShortName != value)
				{
					SendPropertyChanging("ShortName");
					ChangeTracker.RecordOriginalValue("ShortName", _ShortName);
					_ShortName = value;
					SendPropertyChanged("ShortName");
					OnShortNameChanged();
				}
			}
		}

        /// <summary>
        /// ShortName only affects LoginName, so only IsLBUserEnabled needs re-announcing.
        /// </summary>
        void OnShortNameChanged()
        {
            SendIsLBUserEnabledPropertyChanged();
        }
        [DataMember]
		[DatabaseFieldMapping(DbField = "VORNAME")]
		[DatabaseFieldSize(80)]
		public string FirstName
		{
			get { return _FirstName; }
			set 
			{ 
				if (_FirstName != value)
				{
					SendPropertyChanging("FirstName");
					ChangeTracker.RecordOriginalValue("FirstName", _FirstName);
					_FirstName = value;
					SendPropertyChanged("FirstName");
					OnFirstNameChanged();
				}
			}
		}
        /// <summary>
        /// Same notifications as OnNameChanged, since FirstName also feeds the display strings and
        /// the derived login name.
        /// </summary>
        void OnFirstNameChanged()
        {
            SendIsLBUserEnabledPropertyChanged();
            SendNavigationPropertyChanged("Displayname");
            SendNavigationPropertyChanged("FullName");
            SendNavigationPropertyChanged("FullName2");
        }
        [DataMember]
		[DatabaseFieldMapping(DbField = "TITEL")]
		[DatabaseFieldSize(60)]
		public string Title
		{
			get { return _Title; }
			set 
			{ 
				if (_Title != value)
				{
					SendPropertyChanging("Title");
					ChangeTracker.RecordOriginalValue("Title", _Title);
					_Title = value;
					SendPropertyChanged("Title");
				}
			}
		}

		[DataMember]
		[DatabaseFieldMapping(DbField = "ABT")]
		[DatabaseFieldSize(80)]
		public string Department
		{
			get { return _Department; }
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

		[DataMember]
		[DatabaseFieldMapping(DbField = "STELLUNG")]
		public int? Position
		{
			get { return _Position; }
			set 
			{ 
				if (_Position != value)
				{
					SendPropertyChanging("Position");
					ChangeTracker.RecordOriginalValue("Position", _Position);
					_Position = value;
					SendPropertyChanged("Position");
				}
			}
		}
		[DataMember]
		[DatabaseFieldMapping(DbField = "PositionString")]
		public string PositionString
		{
			get { return _PositionString; }
			set 
			{ 
				if (_PositionString != value)
				{
					SendPropertyChanging("PositionString");
					ChangeTracker.RecordOriginalValue("PositionString", _PositionString);
					_PositionString = value;
					SendPropertyChanged("PositionString");
				}
			}
		}
		[DataMember]
		[DatabaseFieldMapping(DbField = "PositionStringU")]
		public string PositionStringU
		{
			get { return _PositionStringU; }
			set 
			{ 
				if (_PositionStringU != value)
				{
					SendPropertyChanging("PositionStringU");
					ChangeTracker.RecordOriginalValue("PositionStringU", _PositionStringU);
					_PositionStringU = value;
					SendPropertyChanged("PositionStringU");
				}
			}
		}

		[DataMember]
		[DatabaseFieldMapping(DbField = "TEL")]
		[DatabaseFieldSize(60)]
		public string Telephone
		{
			get { return _Telephone; }
			set 
			{ 
				if (_Telephone != value)
				{
					SendPropertyChanging("Telephone");
					ChangeTracker.RecordOriginalValue("Telephone", _Telephone);
					_Telephone = value;
					SendPropertyChanged("Telephone");
				}
			}
		}

		[DataMember]
		[DatabaseFieldMapping(DbField = "TELMOBIL")]
		[DatabaseFieldSize(60)]
		public string MobileNumber
		{
			get { return _MobileNumber; }
			set 
			{ 
				if (_MobileNumber != value)
				{
					SendPropertyChanging("MobileNumber");
					ChangeTracker.RecordOriginalValue("MobileNumber", _MobileNumber);
					_MobileNumber = value;
					SendPropertyChanged("MobileNumber");
				}
			}
		}

		[DataMember]
		[DatabaseFieldMapping(DbField = "FAX")]
		[DatabaseFieldSize(60)]
		public string Fax
		{
			get { return _Fax; }
			set 
			{ 
				if (_Fax != value)
				{
					SendPropertyChanging("Fax");
					ChangeTracker.RecordOriginalValue("Fax", _Fax);
					_Fax = value;
					SendPropertyChanged("Fax");
				}
			}
		}

		[DataMember]
		[DatabaseFieldMapping(DbField = "EMAIL")]
		[DatabaseFieldSize(100)]
		public string Email
		{
			get { return _Email; }
			set 
			{ 
				if (_Email != value)
				{
					SendPropertyChanging("Email");
					ChangeTracker.RecordOriginalValue("Email", _Email);
					_Email = value;
					SendPropertyChanged("Email");
				}
			}
		}

		[DataMember]
		[DatabaseFieldMapping(DbField = "TELPRIV")]
		[DatabaseFieldSize(60)]
		public string HomeTelephone
		{
			get { return _HomeTelephone; }
			set 
			{ 
				if (_HomeTelephone != value)
				{
					SendPropertyChanging("HomeTelephone");
					ChangeTracker.RecordOriginalValue("HomeTelephone", _HomeTelephone);
					_HomeTelephone = value;
					SendPropertyChanged("HomeTelephone");
				}
			}
		}

		[DataMember]
		[DatabaseFieldMapping(DbField = "NOTIZ")]
		[DatabaseFieldSize(2000)]
		public string Note
		{
			get { return _Note; }
			set 
			{ 
				if (_Note != value)
				{
					SendPropertyChanging("Note");
					ChangeTracker.RecordOriginalValue("Note", _Note);
					_Note = value;
					SendPropertyChanged("Note");
				}
			}
		}

		[DataMember]
		[DatabaseFieldMapping(DbField = "ASSISTENT")]
		[DatabaseFieldSize(40)]
		public string Assistant
		{
			get { return _Assistant; }
			set 
			{ 
				if (_Assistant != value)
				{
					SendPropertyChanging("Assistant");
					ChangeTracker.RecordOriginalValue("Assistant", _Assistant);
					_Assistant = value;
					SendPropertyChanged("Assistant");
				}
			}
		}

		[DataMember]
		[DatabaseFieldMapping(DbField = "F1")]
		[DatabaseFieldSize(50)]
		public string UserField1
		{
			get { return _UserField1; }
			set 
			{ 
				if (_UserField1 != value)
				{
					SendPropertyChanging("UserField1");
					ChangeTracker.RecordOriginalValue("UserField1", _UserField1);
					_UserField1 = value;
					SendPropertyChanged("UserField1");
				}
			}
		}

		[DataMember]
		[DatabaseFieldMapping(DbField = "F2")]
		[DatabaseFieldSize(50)]
		public string UserField2
		{
			get { return _UserField2; }
			set 
			{ 
				if (_UserField2 != value)
				{
					SendPropertyChanging("UserField2");
					ChangeTracker.RecordOriginalValue("UserField2", _UserField2);
					_UserField2 = value;
					SendPropertyChanged("UserField2");
				}
			}
		}

		[DataMember]
		[DatabaseFieldMapping(DbField = "F3")]
		[DatabaseFieldSize(50)]
		public string UserField3
		{
			get { return _UserField3; }
			set 
			{ 
				if (_UserField3 != value)
				{
					SendPropertyChanging("UserField3");
					ChangeTracker.RecordOriginalValue("UserField3", _UserField3);
					_UserField3 = value;
					SendPropertyChanged("UserField3");
				}
			}
		}

		[DataMember]
		[DatabaseFieldMapping(DbField = "F4")]
		[DatabaseFieldSize(50)]
		public string UserField4
		{
			get { return _UserField4; }
			set 
			{ 
				if (_UserField4 != value)
				{
					SendPropertyChanging("UserField4");
					ChangeTracker.RecordOriginalValue("UserField4", _UserField4);
					_UserField4 = value;
					SendPropertyChanged("UserField4");
				}
			}
		}

		[DataMember]
		[DatabaseFieldMapping(DbField = "F5")]
		[DatabaseFieldSize(50)]
		public string UserField5
		{
			get { return _UserField5; }
			set 
			{ 
				if (_UserField5 != value)
				{
					SendPropertyChanging("UserField5");
					ChangeTracker.RecordOriginalValue("UserField5", _UserField5);
					_UserField5 = value;
					SendPropertyChanged("UserField5");
				}
			}
		}

		[DataMember]
		[DatabaseFieldMapping(DbField = "F6")]
		[DatabaseFieldSize(50)]
		public string UserField6
		{
			get { return _UserField6; }
			set 
			{ 
				if (_UserField6 != value)
				{
					SendPropertyChanging("UserField6");
					ChangeTracker.RecordOriginalValue("UserField6", _UserField6);
					_UserField6 = value;
					SendPropertyChanged("UserField6");
				}
			}
		}

		[DataMember]
		[DatabaseFieldMapping(DbField = "F7")]
		[DatabaseFieldSize(50)]
		public string UserField7
		{
			get { return _UserField7; }
			set 
			{ 
				if (_UserField7 != value)
				{
					SendPropertyChanging("UserField7");
					ChangeTracker.RecordOriginalValue("UserField7", _UserField7);
					_UserField7 = value;
					SendPropertyChanged("UserField7");
				}
			}
		}

		[DataMember]
		[DatabaseFieldMapping(DbField = "F8")]
		[DatabaseFieldSize(50)]
		public string UserField8
		{
			get { return _UserField8; }
			set 
			{ 
				if (_UserField8 != value)
				{
					SendPropertyChanging("UserField8");
					ChangeTracker.RecordOriginalValue("UserField8", _UserField8);
					_UserField8 = value;
					SendPropertyChanged("UserField8");
				}
			}
		}

		[DataMember]
		[DatabaseFieldMapping(DbField = "F9")]
		[DatabaseFieldSize(50)]
		public string UserField9
		{
			get { return _UserField9; }
			set 
			{ 
				if (_UserField9 != value)
				{
					SendPropertyChanging("UserField9");
					ChangeTracker.RecordOriginalValue("UserField9", _UserField9);
					_UserField9 = value;
					SendPropertyChanged("UserField9");
				}
			}
		}

		[DataMember]
		[DatabaseFieldMapping(DbField = "F10")]
		[DatabaseFieldSize(50)]
		public string UserField10
		{
			get { return _UserField10; }
			set 
			{ 
				if (_UserField10 != value)
				{
					SendPropertyChanging("UserField10");
					ChangeTracker.RecordOriginalValue("UserField10", _UserField10);
					_UserField10 = value;
					SendPropertyChanged("UserField10");
				}
			}
		}

		[DataMember]
		[DatabaseFieldMapping(DbField = "BUSIFIELD")]
		public int? BusinessField
		{
			get { return _BusinessField; }
			set 
			{ 
				if (_BusinessField != value)
				{
					SendPropertyChanging("BusinessField");
					ChangeTracker.RecordOriginalValue("BusinessField", _BusinessField);
					_BusinessField = value;
					SendPropertyChanged("BusinessField");
				}
			}
		}

		[DataMember]
		[DatabaseFieldMapping(DbField = "EMAIL_U")]
		[DatabaseFieldSize(100)]
		public string EmailU
		{
			get { return _EmailU; }
			set 
			{ 
				if (_EmailU != value)
				{
					SendPropertyChanging("EmailU");
					ChangeTracker.RecordOriginalValue("EmailU", _EmailU);
					_EmailU = value;
					SendPropertyChanged("EmailU");
				}
			}
		}

		[DataMember]
		[DatabaseFieldMapping(DbField = "TELPRIV_U")]
		[DatabaseFieldSize(60)]
		public string HomeTelephoneU
		{
			get { return _HomeTelephoneU; }
			set 
			{ 
				if (_HomeTelephoneU != value)
				{
					SendPropertyChanging("HomeTelephoneU");
					ChangeTracker.RecordOriginalValue("HomeTelephoneU", _HomeTelephoneU);
					_HomeTelephoneU = value;
					SendPropertyChanged("HomeTelephoneU");
				}
			}
		}

		[DataMember]
		[DatabaseFieldMapping(DbField = "FAX_U")]
		[DatabaseFieldSize(60)]
		public string FaxU
		{
			get { return _FaxU; }
			set 
			{ 
				if (_FaxU != value)
				{
					SendPropertyChanging("FaxU");
					ChangeTracker.RecordOriginalValue("FaxU", _FaxU);
					_FaxU = value;
					SendPropertyChanged("FaxU");
				}
			}
		}

		[DataMember]
		[DatabaseFieldMapping(DbField = "TELMOBIL_U")]
		[DatabaseFieldSize(60)]
		public string MobileNumberU
		{
			get { return _MobileNumberU; }
			set 
			{ 
				if (_MobileNumberU != value)
				{
					SendPropertyChanging("MobileNumberU");
					ChangeTracker.RecordOriginalValue("MobileNumberU", _MobileNumberU);
					_MobileNumberU = value;
					SendPropertyChanged("MobileNumberU");
				}
			}
		}

		[DataMember]
		[DatabaseFieldMapping(DbField = "TEL_U")]
		[DatabaseFieldSize(60)]
		public string TelephoneU
		{
			get { return _TelephoneU; }
			set 
			{ 
				if (_TelephoneU != value)
				{
					SendPropertyChanging("TelephoneU");
					ChangeTracker.RecordOriginalValue("TelephoneU", _TelephoneU);
					_TelephoneU = value;
					SendPropertyChanged("TelephoneU");
				}
			}
		}

		[DataMember]
		[DatabaseFieldMapping(DbField = "STELLUNG_U")]
		public int? PositionU
		{
			get { return _PositionU; }
			set 
			{ 
				if (_PositionU != value)
				{
					SendPropertyChanging("PositionU");
					ChangeTracker.RecordOriginalValue("PositionU", _PositionU);
					_PositionU = value;
					SendPropertyChanged("PositionU");
				}
			}
		}

		[DataMember]
		[DatabaseFieldMapping(DbField = "ABT_U")]
		[DatabaseFieldSize(80)]
		public string DepartmentU
		{
			get { return _DepartmentU; }
			set 
			{ 
				if (_DepartmentU != value)
				{
					SendPropertyChanging("DepartmentU");
					ChangeTracker.RecordOriginalValue("DepartmentU", _DepartmentU);
					_DepartmentU = value;
					SendPropertyChanged("DepartmentU");
				}
			}
		}

		[DataMember]
		[DatabaseFieldMapping(DbField = "TITEL_U")]
		[DatabaseFieldSize(60)]
		public string TitleU
		{
			get { return _TitleU; }
			set 
			{ 
				if (_TitleU != value)
				{
					SendPropertyChanging("TitleU");
					ChangeTracker.RecordOriginalValue("TitleU", _TitleU);
					_TitleU = value;
					SendPropertyChanged("TitleU");
				}
			}
		}

		[DataMember]
		[DatabaseFieldMapping(DbField = "VORNAME_U")]
		[DatabaseFieldSize(80)]
		public string FirstNameU
		{
			get { return _FirstNameU; }
			set 
			{ 
				if (_FirstNameU != value)
				{
					SendPropertyChanging("FirstNameU");
					ChangeTracker.RecordOriginalValue("FirstNameU", _FirstNameU);
					_FirstNameU = value;
					SendPropertyChanged("FirstNameU");
				}
			}
		}

		[DataMember]
		[DatabaseFieldMapping(DbField = "NAME_U")]
		[DatabaseFieldSize(80)]
		public string NameU
		{
			get { return _NameU; }
			set 
			{ 
				if (_NameU != value)
				{
					SendPropertyChanging("NameU");
					ChangeTracker.RecordOriginalValue("NameU", _NameU);
					_NameU = value;
					SendPropertyChanged("NameU");
				}
			}
		}

		[DataMember]
		[DatabaseFieldMapping(DbField = "REC_DATE")]
		public DateTime? CreateDate
		{
			get { return _CreateDate; }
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

		[DataMember]
		[DatabaseFieldMapping(DbField = "CHG_DATE")]
		public DateTime? ModifyDate
		{
			get { return _ModifyDate; }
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

		[DataMember]
		[DatabaseFieldMapping(DbField = "REC_USER")]
		public Guid? Creator
		{
			get { return _Creator; }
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

		[DataMember]
		[DatabaseFieldMapping(DbField = "CHG_USER")]
		public Guid? Modifier
		{
			get { return _Modifier; }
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

		[DataMember]
		[DatabaseFieldMapping(DbField = "EXTERNALID")]
		[DatabaseFieldSize(50)]
		public string ExternalId
		{
			get { return _ExternalId; }
			set 
			{ 
				if (_ExternalId != value)
				{
					SendPropertyChanging("ExternalId");
					ChangeTracker.RecordOriginalValue("ExternalId", _ExternalId);
					_ExternalId = value;
					SendPropertyChanged("ExternalId");
				}
			}
		}

		/// <summary>
		/// Has no column mapping but is still recorded in the tracker and marks the object Modified
		/// when set, like the mapped properties.
		/// </summary>
		[DataMember]
		public string CreatorName
		{
			get { return _CreatorName; }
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

		[DataMember]
		public string ModifierName
		{
			get { return _ModifierName; }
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
		/// Navigation setters skip RecordOriginalValue and use SendNavigationPropertyChanged, so
		/// assigning them never changes the tracker state.
		/// </summary>
		public virtual Proposals.Proposals ProposalsToPerson1
		{
			get { return _ProposalsToPerson1; }
			set
			{
				if (_ProposalsToPerson1 != value)
				{
					SendPropertyChanging("ProposalsToPerson1");
					_ProposalsToPerson1 = value;
					SendNavigationPropertyChanged("ProposalsToPerson1");
				}
			}
		}

		public virtual Proposals.Proposals ProposalsToPerson10
		{
			get { return _ProposalsToPerson10; }
			set
			{
				if (_ProposalsToPerson10 != value)
				{
					SendPropertyChanging("ProposalsToPerson10");
					_ProposalsToPerson10 = value;
					SendNavigationPropertyChanged("ProposalsToPerson10");
				}
			}
		}

		public virtual Proposals.Proposals ProposalsToPerson11
		{
			get { return _ProposalsToPerson11; }
			set
			{
				if (_ProposalsToPerson11 != value)
				{
					SendPropertyChanging("ProposalsToPerson11");
					_ProposalsToPerson11 = value;
					SendNavigationPropertyChanged("ProposalsToPerson11");
				}
			}
		}

		public virtual Proposals.Proposals ProposalsToPerson2
		{
			get { return _ProposalsToPerson2; }
			set
			{
				if (_ProposalsToPerson2 != value)
				{
					SendPropertyChanging("ProposalsToPerson2");
					_ProposalsToPerson2 = value;
					SendNavigationPropertyChanged("ProposalsToPerson2");
				}
			}
		}

		public virtual Proposals.Proposals ProposalsToPerson3
		{
			get { return _ProposalsToPerson3; }
			set
			{
				if (_ProposalsToPerson3 != value)
				{
					SendPropertyChanging("ProposalsToPerson3");
					_ProposalsToPerson3 = value;
					SendNavigationPropertyChanged("ProposalsToPerson3");
				}
			}
		}

		public virtual Proposals.Proposals ProposalsToPerson4
		{
			get { return _ProposalsToPerson4; }
			set
			{
				if (_ProposalsToPerson4 != value)
				{
					SendPropertyChanging("ProposalsToPerson4");
					_ProposalsToPerson4 = value;
					SendNavigationPropertyChanged("ProposalsToPerson4");
				}
			}
		}

		public virtual Proposals.Proposals CompaniesToRepresentativePerson
		{
			get { return _CompaniesToRepresentativePerson; }
			set
			{
				if (_CompaniesToRepresentativePerson != value)
				{
					SendPropertyChanging("CompaniesToRepresentativePerson");
					_CompaniesToRepresentativePerson = value;
					SendNavigationPropertyChanged("CompaniesToRepresentativePerson");
				}
			}
		}

		/// <summary>
		/// Like the other navigations, a plain notifying reference with no key or tracker
		/// bookkeeping.
		/// </summary>
		public virtual Companies Companies
		{
			get { return _Companies; }
			set
			{
				if (_Companies != value)
				{
					SendPropertyChanging("Companies");
					_Companies = value;
					SendNavigationPropertyChanged("Companies");
				}
			}
		}

        /// <summary>
        /// Setting the company also rewrites InternalCompanyID (to null when cleared), and that key
        /// setter records the key change and marks the object Modified.
        /// </summary>
        [DataMember]
        public virtual CompanyItem Company { 
			get => _Company; 
			set
			{ 
				if (_Company != value)
				{
					SendPropertyChanging("Company");
					// The previous company is kept because _Company is overwritten before the
					// tracker bookkeeping needs it.
					var oldValue = _Company;
					_Company = value;
					if (!IsDeserializing)
					{
						if (Company != null)
						{
							InternalCompanyID = _Company.InternalCompanyID;
						}
						else
						{
							InternalCompanyID = null;
						}
						if (ChangeTracker.ChangeTrackingEnabled)
						{
							// If the recorded original is the new company, the entry is removed
							// instead of recording a reversal; otherwise the previous company is
							// recorded. Example: A to B records A; switching back from B to A
							// finds A recorded and removes the entry.
							if (ChangeTracker.OriginalValues.ContainsKey("Company") && ChangeTracker.OriginalValues["Company"] == (object)Company)
								ChangeTracker.OriginalValues.Remove("Company");
							else
								ChangeTracker.RecordOriginalValue("Company", oldValue);
							// A newly attached company whose own tracking is off gets
							// StartTracking, so its later edits are captured as well.
							if (Company != null && !Company.ChangeTracker.ChangeTrackingEnabled)
								Company.StartTracking();
						}
					}
					// Raised last, after key and tracker are updated, so listeners see the
					// navigation and InternalCompanyID agreeing.
					SendNavigationPropertyChanged("Company");
				}
			}
		}

        /// <summary>
        /// Not change-tracked and not recorded as an original value; every assignment of a
        /// different collection runs OnLbuserChanged.
        /// </summary>
        [DataMember]
        public virtual LBUsers Lbuser {
            get => _Lbuser;
            set
            {
                if (_Lbuser != value)
                {
                    SendPropertyChanging("Lbuser");
                    _Lbuser = value;
                    SendNavigationPropertyChanged("Lbuser");
                    OnLbuserChanged();
                }
            }
        }
        void OnLbuserChanged()
        {
            if (Lbuser != null)
            {
                // Each non-null collection assigned gets a handler, so adding or removing accounts
                // refreshes LBUser and FullName2.
                Lbuser.CollectionChanged += (sender, e) =>
                {
                    SendNavigationPropertyChanged("LBUser");
                    SendNavigationPropertyChanged("FullName2");
                };
                
            }
            // Raised unconditionally so that clearing the collection to null also refreshes the
            // two dependent properties.
            SendNavigationPropertyChanged("LBUser");
            SendNavigationPropertyChanged("FullName2");
        
        }

        #endregion

        #region Extensibility Method Definitions

        #endregion

        /// <summary>
        /// Excluded from serialization, so after a round trip the repository is null until set
        /// again through PersonsRepository.
        /// </summary>
        [NonSerialized]
		IPersonsRepository personsRepository;
		public IPersonsRepository PersonsRepository
		{
			get { return personsRepository; }
			set { personsRepository = value; }
		}

		/// <summary>
		/// Explicit accessors over a private event, which the Send helpers invoke directly.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged
		{
			add { _propertyChanged += value; }
			remove { _propertyChanged -= value; }
		}
		private event PropertyChangedEventHandler _propertyChanged;
		protected virtual void SendPropertyChanged(String propertyName)
		{
			// Any scalar change moves the object to Modified, except that Added and Deleted are
			// left as they are, so a property edit cannot turn a new or removed object into a
			// plain modification.
			if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
				ChangeTracker.State = ObjectState.Modified;
			if (_propertyChanged != null)
			{
				_propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Notification only; computed and navigation properties use it so raising them does not
		/// alter the tracker state.
		/// </summary>
		protected virtual void SendNavigationPropertyChanged(String propertyName)
		{
			if (_propertyChanged != null)
			{
				_propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		public event PropertyChangingEventHandler PropertyChanging
		{
			add { _propertyChanging += value; }
			remove { _propertyChanging -= value; }
		}
		private event PropertyChangingEventHandler _propertyChanging;
		protected virtual void SendPropertyChanging(string propertyName)
		{
			if ((this._propertyChanging != null))
			{
				this._propertyChanging(this, new PropertyChangingEventArgs(propertyName));
			}
		}

		#region Change Tracking
		/// <summary>
		/// Created on first access, so setters on a fresh object always find a tracker; Order 1000
		/// places it after the data members when serialized.
		/// </summary>
		[DataMember(Order = 1000)]
		public ObjectChangeTracker ChangeTracker
		{
			get
			{
				if (_changeTracker == null)
				{
					_changeTracker = new ObjectChangeTracker(this);
					// The tracker is subscribed once at creation; the setter below moves the
					// subscription so only the current tracker is hooked.
					_changeTracker.ObjectStateChanging += HandleObjectStateChanging;
				}
				return _changeTracker;
			}
			set
			{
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
		private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
		{
		}

		/// <summary>
		/// Drops original-value entries that are themselves change-tracked entities, such as a
		/// previous Company, so the serialized tracker carries only the other originals. Keys are
		/// gathered first so OriginalValues is not changed while it is being enumerated.
		/// </summary>
		[OnSerializing]
		public void OnSerializingMethod(StreamingContext context)
		{
			if (_changeTracker != null)
			{
				List<string> removed = new List<string>();
				foreach (var kv in ChangeTracker.OriginalValues)
				{
					if (kv.Value is IObjectWithChangeTracker)
						removed.Add(kv.Key);
				}
				removed.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
			}
		}

		/// <summary>
		/// True between the OnDeserializing and OnDeserialized callbacks; setters and hooks check
		/// it to skip side effects while members are being restored.
		/// </summary>
		protected bool IsDeserializing { get; private set; }

		[OnDeserializing]
		public void OnDeserializingMethod(StreamingContext context)
		{
			IsDeserializing = true;
		}

		/// <summary>
		/// Rebinds the deserialized tracker to this instance, clears IsDeserializing so later
		/// setters run their hooks, then switches tracking on so edits after loading are recorded.
		/// </summary>
		[OnDeserialized]
		public void OnDeserializedMethod(StreamingContext context)
		{
			_changeTracker.Owner = this;
			IsDeserializing = false;
			ChangeTracker.ChangeTrackingEnabled = true;
		}

		private ObjectChangeTracker _changeTracker = null;

		#endregion
		#region Locking
		/// <summary>
		/// Nesting depth of BeginUpdate calls; only the outermost pair saves and restores the
		/// tracking flag. Example: two BeginUpdate calls raise it to 2; the first EndUpdate leaves
		/// 1 and changes nothing, the second reaches 0 and restores the saved flag.
		/// </summary>
		int lockUpdate = 0;
		public virtual void BeginUpdate()
		{
			// The post-increment compares the value before incrementing, so only the step from 0
			// to 1 saves the flag and stops tracking.
			if (lockUpdate++ == 0)
			{
				oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
				this.StopTracking();
			}
		}
		/// <summary>
		/// Tracking flag saved by the outermost BeginUpdate and restored by the matching EndUpdate.
		/// </summary>
		bool oldChangeTrackingEnabled;
		public virtual void EndUpdate()
		{
			// The pre-decrement compares the value after decrementing, so only the call that
			// returns the depth to 0 restores tracking.
			if (--lockUpdate == 0)
			{
				this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
			}
		}
		/// <summary>
		/// True while any BeginUpdate call is still unmatched by an EndUpdate.
		/// </summary>
		public bool IsLockUpdate { get { return (lockUpdate != 0); } }
		#endregion
	}
}

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
	using System;
	using System.CodeDom.Compiler;
	using System.ComponentModel;
	using System.ComponentModel.DataAnnotations;
	using System.ComponentModel.DataAnnotations.Schema;
	using System.Runtime.Serialization;
	using System.Collections.Generic;
	using ZENSANIA.DataTransfer.Attributes;
	using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
	using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
	using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
	using ZENSANIA.BasicHelpers.Helpers;

	/// <summary>
	/// Stammdaten - Kontaktpersonen(DMTable)
	/// </summary>
	[SqlTable("STAMM_KONTAKT")]
    [DataContract(IsReference = true)]
	[ProtoBuf.ProtoContract]	
	[Serializable]
	[GeneratedCode("Devart Entity Developer", "")]
	public class PersonItem : ICreatorModifier, ILBEntity, IPersonItem, INotifyPropertyChanging, INotifyPropertyChanged
	{
		[NotMapped]
        [IgnoreDataMember]
		[ComputedProperty(nameof(Name), nameof(FirstName))]
		public string FullName => StringFormatHelper.SecureJoin(", ", Name, FirstName) is var full && !string.IsNullOrWhiteSpace(full) ? full : (!string.IsNullOrWhiteSpace(ShortName) ? ShortName : (!string.IsNullOrWhiteSpace(PersonID) ? PersonID : "NN"));


		#region Constructors

		public PersonItem()
		{
			_KONFIG_BELEG_STAMM_KONTAKT_ID1 = new List<Proposal>();
			_KONFIG_BELEG_STAMM_KONTAKT_ID10 = new List<Proposal>();
			_KONFIG_BELEG_STAMM_KONTAKT_ID11 = new List<Proposal>();
			_KONFIG_BELEG_STAMM_KONTAKT_ID2 = new List<Proposal>();
			_KONFIG_BELEG_STAMM_KONTAKT_ID3 = new List<Proposal>();
			_KONFIG_BELEG_STAMM_KONTAKT_ID4 = new List<Proposal>();
			_KONFIG_BELEG_VERTRETER_KID = new List<Proposal>();
			_RepresentativeInCompanies = new List<CompanyItem>();

			_LBUser = new List<LBUser>();
		}

		#endregion

		#region InternalPersonID

		[SqlColumn("STAMM_KONTAKT_ID")]
		[ProtoBuf.ProtoMember(501)]
		[DataMember]
		[Key]
		[Required]
		public virtual Guid InternalPersonID
		{
			get
			{
				return _InternalPersonID;
			}
			set
			{
				if (_InternalPersonID != value)
				{
					SendPropertyChanging("InternalPersonID");
					_InternalPersonID = value;
					SendPropertyChanged("InternalPersonID");
				}
			}
		}

		#endregion

		#region InternalCompanyID

		[SqlColumn("STAMM_FIRMA_ID")]
		[ProtoBuf.ProtoMember(502)]
		[DataMember]
		public virtual Guid? InternalCompanyID
		{
			get
			{
				return _InternalCompanyID;
			}
			set
			{
				if (_InternalCompanyID != value)
				{
					SendPropertyChanging("InternalCompanyID");
					_InternalCompanyID = value;
					SendPropertyChanged("InternalCompanyID");
				}
			}
		}

		#endregion

		#region PersonID

		[SqlColumn("PERSONID")]
		[ProtoBuf.ProtoMember(503)]
		[DataMember]
		[Required]
		[StringLength(20)]
		public virtual string PersonID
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
					_PersonID = value;
					SendPropertyChanged("PersonID");
				}
			}
		}

		#endregion

		#region IsActive

		[SqlColumn("STATUS")]
		[ProtoBuf.ProtoMember(504)]
		[DataMember]
		public virtual int? IsActive
		{
			get
			{
				return _IsActive;
			}
			set
			{
				if (_IsActive != value)
				{
					SendPropertyChanging("IsActive");
					_IsActive = value;
					SendPropertyChanged("IsActive");
				}
			}
		}

		#endregion

		#region IsActiveB

		[NotMapped]
        [IgnoreDataMember]
		public bool IsActiveB
		{
			get
			{
				return IsActive == 1;
			}
			set
			{
				IsActive = value ? 1 : 0;
			}
		}

		#endregion

		#region Type

		[SqlColumn("TYPE")]
		[ProtoBuf.ProtoMember(505)]
		[DataMember]
		public virtual int? Type
		{
			get
			{
				return _Type;
			}
			set
			{
				if (_Type != value)
				{
					SendPropertyChanging("Type");
					_Type = value;
					SendPropertyChanged("Type");
				}
			}
		}

		#endregion

		#region Gender

		[SqlColumn("GESCHLECHT")]
		[ProtoBuf.ProtoMember(506)]
		[DataMember]
		public virtual int? Gender
		{
			get
			{
				return _Gender;
			}
			set
			{
				if (_Gender != value)
				{
					SendPropertyChanging("Gender");
					_Gender = value;
					SendPropertyChanged("Gender");
				}
			}
		}

		#endregion

		#region Name

		[SqlColumn("NAME")]
		[ProtoBuf.ProtoMember(507)]
		[DataMember]
		[StringLength(80)]
		public virtual string Name
		{
			get
			{
				return _Name;
			}
			set
			{
				if (_Name != value)
				{
					SendPropertyChanging("Name");
					_Name = value;
					SendPropertyChanged("Name");
				}
			}
		}

		#endregion

		#region ShortName

		[SqlColumn("NAMESC")]
		[ProtoBuf.ProtoMember(508)]
		[DataMember]
		[StringLength(12)]
		public virtual string ShortName
		{
			get
			{
				return _ShortName;
			}
			set
			{
				if (_ShortName != value)
				{
					SendPropertyChanging("ShortName");
					_ShortName = value;
					SendPropertyChanged("ShortName");
				}
			}
		}

		#endregion

		#region FirstName

		[SqlColumn("VORNAME")]
		[ProtoBuf.ProtoMember(509)]
		[DataMember]
		[StringLength(80)]
		public virtual string FirstName
		{
			get
			{
				return _FirstName;
			}
			set
			{
				if (_FirstName != value)
				{
					SendPropertyChanging("FirstName");
					_FirstName = value;
					SendPropertyChanged("FirstName");
				}
			}
		}

		#endregion

		#region Title

		[SqlColumn("TITEL")]
		[ProtoBuf.ProtoMember(510)]
		[DataMember]
		[StringLength(60)]
		public virtual string Title
		{
			get
			{
				return _Title;
			}
			set
			{
				if (_Title != value)
				{
					SendPropertyChanging("Title");
					_Title = value;
					SendPropertyChanged("Title");
				}
			}
		}

		#endregion

		#region Department

		[SqlColumn("ABT")]
		[ProtoBuf.ProtoMember(511)]
		[DataMember]
		[StringLength(80)]
		public virtual string Department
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
					_Department = value;
					SendPropertyChanged("Department");
				}
			}
		}

		#endregion

		#region Position

		[SqlColumn("STELLUNG")]
		[ProtoBuf.ProtoMember(512)]
		[DataMember]
		public virtual int? Position
		{
			get
			{
				return _Position;
			}
			set
			{
				if (_Position != value)
				{
					SendPropertyChanging("Position");
					_Position = value;
					SendPropertyChanged("Position");
				}
			}
		}

		#endregion

		#region Telephone

		[SqlColumn("TEL")]
		[ProtoBuf.ProtoMember(513)]
		[DataMember]
		[StringLength(60)]
		public virtual string Telephone
		{
			get
			{
				return _Telephone;
			}
			set
			{
				if (_Telephone != value)
				{
					SendPropertyChanging("Telephone");
					_Telephone = value;
					SendPropertyChanged("Telephone");
				}
			}
		}

		#endregion

		#region MobileNumber

		[SqlColumn("TELMOBIL")]
		[ProtoBuf.ProtoMember(514)]
		[DataMember]
		[StringLength(60)]
		public virtual string MobileNumber
		{
			get
			{
				return _MobileNumber;
			}
			set
			{
				if (_MobileNumber != value)
				{
					SendPropertyChanging("MobileNumber");
					_MobileNumber = value;
					SendPropertyChanged("MobileNumber");
				}
			}
		}

		#endregion

		#region Fax

		[SqlColumn("FAX")]
		[ProtoBuf.ProtoMember(515)]
		[DataMember]
		[StringLength(60)]
		public virtual string Fax
		{
			get
			{
				return _Fax;
			}
			set
			{
				if (_Fax != value)
				{
					SendPropertyChanging("Fax");
					_Fax = value;
					SendPropertyChanged("Fax");
				}
			}
		}

		#endregion

		#region Email

		[SqlColumn("EMAIL")]
		[ProtoBuf.ProtoMember(516)]
		[DataMember]
		[RegularExpression("^([a-zA-Z0-9_\\-\\.]+)@((\\[[0-9]{1,3}\\.[0-9]{1,3}\\.[0-9]{1,3}\\.)|(([a-zA-Z0-9\\-]+\\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\\]?)$")]
		[StringLength(100)]
		public virtual string Email
		{
			get
			{
				return _Email;
			}
			set
			{
				if (_Email != value)
				{
					SendPropertyChanging("Email");
					_Email = value;
					SendPropertyChanged("Email");
				}
			}
		}

		#endregion

		#region HomeTelephone

		[SqlColumn("TELPRIV")]
		[ProtoBuf.ProtoMember(517)]
		[DataMember]
		[StringLength(60)]
		public virtual string HomeTelephone
		{
			get
			{
				return _HomeTelephone;
			}
			set
			{
				if (_HomeTelephone != value)
				{
					SendPropertyChanging("HomeTelephone");
					_HomeTelephone = value;
					SendPropertyChanged("HomeTelephone");
				}
			}
		}

		#endregion

		#region Note

		[SqlColumn("NOTIZ")]
		[ProtoBuf.ProtoMember(518)]
		[DataMember]
		[StringLength(2000)]
		public virtual string Note
		{
			get
			{
				return _Note;
			}
			set
			{
				if (_Note != value)
				{
					SendPropertyChanging("Note");
					_Note = value;
					SendPropertyChanged("Note");
				}
			}
		}

		#endregion

		#region Assistant

		[SqlColumn("ASSISTENT")]
		[ProtoBuf.ProtoMember(519)]
		[DataMember]
		[StringLength(40)]
		public virtual string Assistant
		{
			get
			{
				return _Assistant;
			}
			set
			{
				if (_Assistant != value)
				{
					SendPropertyChanging("Assistant");
					_Assistant = value;
					SendPropertyChanged("Assistant");
				}
			}
		}

		#endregion

		#region UserField1

		[SqlColumn("F1")]
		[ProtoBuf.ProtoMember(520)]
		[DataMember]
		[StringLength(50)]
		public virtual string UserField1
		{
			get
			{
				return _UserField1;
			}
			set
			{
				if (_UserField1 != value)
				{
					SendPropertyChanging("UserField1");
					_UserField1 = value;
					SendPropertyChanged("UserField1");
				}
			}
		}

		#endregion

		#region UserField2

		[SqlColumn("F2")]
		[ProtoBuf.ProtoMember(521)]
		[DataMember]
		[StringLength(50)]
		public virtual string UserField2
		{
			get
			{
				return _UserField2;
			}
			set
			{
				if (_UserField2 != value)
				{
					SendPropertyChanging("UserField2");
					_UserField2 = value;
					SendPropertyChanged("UserField2");
				}
			}
		}

		#endregion

		#region UserField3

		[SqlColumn("F3")]
		[ProtoBuf.ProtoMember(522)]
		[DataMember]
		[StringLength(50)]
		public virtual string UserField3
		{
			get
			{
				return _UserField3;
			}
			set
			{
				if (_UserField3 != value)
				{
					SendPropertyChanging("UserField3");
					_UserField3 = value;
					SendPropertyChanged("UserField3");
				}
			}
		}

		#endregion

		#region UserField4

		[SqlColumn("F4")]
		[ProtoBuf.ProtoMember(523)]
		[DataMember]
		[StringLength(50)]
		public virtual string UserField4
		{
			get
			{
				return _UserField4;
			}
			set
			{
				if (_UserField4 != value)
				{
					SendPropertyChanging("UserField4");
					_UserField4 = value;
					SendPropertyChanged("UserField4");
				}
			}
		}

		#endregion

		#region UserField5

		[SqlColumn("F5")]
		[ProtoBuf.ProtoMember(524)]
		[DataMember]
		[StringLength(50)]
		public virtual string UserField5
		{
			get
			{
				return _UserField5;
			}
			set
			{
				if (_UserField5 != value)
				{
					SendPropertyChanging("UserField5");
					_UserField5 = value;
					SendPropertyChanged("UserField5");
				}
			}
		}

		#endregion

		#region UserField6

		[SqlColumn("F6")]
		[ProtoBuf.ProtoMember(525)]
		[DataMember]
		[StringLength(50)]
		public virtual string UserField6
		{
			get
			{
				return _UserField6;
			}
			set
			{
				if (_UserField6 != value)
				{
					SendPropertyChanging("UserField6");
					_UserField6 = value;
					SendPropertyChanged("UserField6");
				}
			}
		}

		#endregion

		#region UserField7

		[SqlColumn("F7")]
		[ProtoBuf.ProtoMember(526)]
		[DataMember]
		[StringLength(50)]
		public virtual string UserField7
		{
			get
			{
				return _UserField7;
			}
			set
			{
				if (_UserField7 != value)
				{
					SendPropertyChanging("UserField7");
					_UserField7 = value;
					SendPropertyChanged("UserField7");
				}
			}
		}

		#endregion

		#region UserField8

		[SqlColumn("F8")]
		[ProtoBuf.ProtoMember(527)]
		[DataMember]
		[StringLength(50)]
		public virtual string UserField8
		{
			get
			{
				return _UserField8;
			}
			set
			{
				if (_UserField8 != value)
				{
					SendPropertyChanging("UserField8");
					_UserField8 = value;
					SendPropertyChanged("UserField8");
				}
			}
		}

		#endregion

		#region UserField9

		[SqlColumn("F9")]
		[ProtoBuf.ProtoMember(528)]
		[DataMember]
		[StringLength(50)]
		public virtual string UserField9
		{
			get
			{
				return _UserField9;
			}
			set
			{
				if (_UserField9 != value)
				{
					SendPropertyChanging("UserField9");
					_UserField9 = value;
					SendPropertyChanged("UserField9");
				}
			}
		}

		#endregion

		#region UserField10

		[SqlColumn("F10")]
		[ProtoBuf.ProtoMember(529)]
		[DataMember]
		[StringLength(50)]
		public virtual string UserField10
		{
			get
			{
				return _UserField10;
			}
			set
			{
				if (_UserField10 != value)
				{
					SendPropertyChanging("UserField10");
					_UserField10 = value;
					SendPropertyChanged("UserField10");
				}
			}
		}

		#endregion

		#region BusinessField

		[SqlColumn("BUSIFIELD")]
		[ProtoBuf.ProtoMember(530)]
		[DataMember]
		public virtual int? BusinessField
		{
			get
			{
				return _BusinessField;
			}
			set
			{
				if (_BusinessField != value)
				{
					SendPropertyChanging("BusinessField");
					_BusinessField = value;
					SendPropertyChanged("BusinessField");
				}
			}
		}

		#endregion

		#region EmailU

		[SqlColumn("EMAIL_U")]
		[ProtoBuf.ProtoMember(531)]
		[DataMember]
		[RegularExpression("^([a-zA-Z0-9_\\-\\.]+)@((\\[[0-9]{1,3}\\.[0-9]{1,3}\\.[0-9]{1,3}\\.)|(([a-zA-Z0-9\\-]+\\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\\]?)$")]
		[StringLength(100)]
		public virtual string EmailU
		{
			get
			{
				return _EmailU;
			}
			set
			{
				if (_EmailU != value)
				{
					SendPropertyChanging("EmailU");
					_EmailU = value;
					SendPropertyChanged("EmailU");
				}
			}
		}

		#endregion

		#region HomeTelephoneU

		[SqlColumn("TELPRIV_U")]
		[ProtoBuf.ProtoMember(532)]
		[DataMember]
		[StringLength(60)]
		public virtual string HomeTelephoneU
		{
			get
			{
				return _HomeTelephoneU;
			}
			set
			{
				if (_HomeTelephoneU != value)
				{
					SendPropertyChanging("HomeTelephoneU");
					_HomeTelephoneU = value;
					SendPropertyChanged("HomeTelephoneU");
				}
			}
		}

		#endregion

		#region FaxU

		[SqlColumn("FAX_U")]
		[ProtoBuf.ProtoMember(533)]
		[DataMember]
		[StringLength(60)]
		public virtual string FaxU
		{
			get
			{
				return _FaxU;
			}
			set
			{
				if (_FaxU != value)
				{
					SendPropertyChanging("FaxU");
					_FaxU = value;
					SendPropertyChanged("FaxU");
				}
			}
		}

		#endregion

		#region MobileNumberU

		[SqlColumn("TELMOBIL_U")]
		[ProtoBuf.ProtoMember(534)]
		[DataMember]
		[StringLength(60)]
		public virtual string MobileNumberU
		{
			get
			{
				return _MobileNumberU;
			}
			set
			{
				if (_MobileNumberU != value)
				{
					SendPropertyChanging("MobileNumberU");
					_MobileNumberU = value;
					SendPropertyChanged("MobileNumberU");
				}
			}
		}

		#endregion

		#region TelephoneU

		[SqlColumn("TEL_U")]
		[ProtoBuf.ProtoMember(535)]
		[DataMember]
		[StringLength(60)]
		public virtual string TelephoneU
		{
			get
			{
				return _TelephoneU;
			}
			set
			{
				if (_TelephoneU != value)
				{
					SendPropertyChanging("TelephoneU");
					_TelephoneU = value;
					SendPropertyChanged("TelephoneU");
				}
			}
		}

		#endregion

		#region PositionU

		[SqlColumn("STELLUNG_U")]
		[ProtoBuf.ProtoMember(536)]
		[DataMember]
		public virtual int? PositionU
		{
			get
			{
				return _PositionU;
			}
			set
			{
				if (_PositionU != value)
				{
					SendPropertyChanging("PositionU");
					_PositionU = value;
					SendPropertyChanged("PositionU");
				}
			}
		}

		#endregion

		#region DepartmentU

		[SqlColumn("ABT_U")]
		[ProtoBuf.ProtoMember(537)]
		[DataMember]
		[StringLength(80)]
		public virtual string DepartmentU
		{
			get
			{
				return _DepartmentU;
			}
			set
			{
				if (_DepartmentU != value)
				{
					SendPropertyChanging("DepartmentU");
					_DepartmentU = value;
					SendPropertyChanged("DepartmentU");
				}
			}
		}

		#endregion

		#region TitleU

		[SqlColumn("TITEL_U")]
		[ProtoBuf.ProtoMember(538)]
		[DataMember]
		[StringLength(60)]
		public virtual string TitleU
		{
			get
			{
				return _TitleU;
			}
			set
			{
				if (_TitleU != value)
				{
					SendPropertyChanging("TitleU");
					_TitleU = value;
					SendPropertyChanged("TitleU");
				}
			}
		}

		#endregion

		#region FirstNameU

		[SqlColumn("VORNAME_U")]
		[ProtoBuf.ProtoMember(539)]
		[DataMember]
		[StringLength(80)]
		public virtual string FirstNameU
		{
			get
			{
				return _FirstNameU;
			}
			set
			{
				if (_FirstNameU != value)
				{
					SendPropertyChanging("FirstNameU");
					_FirstNameU = value;
					SendPropertyChanged("FirstNameU");
				}
			}
		}

		#endregion

		#region NameU

		[SqlColumn("NAME_U")]
		[ProtoBuf.ProtoMember(540)]
		[DataMember]
		[StringLength(80)]
		public virtual string NameU
		{
			get
			{
				return _NameU;
			}
			set
			{
				if (_NameU != value)
				{
					SendPropertyChanging("NameU");
					_NameU = value;
					SendPropertyChanged("NameU");
				}
			}
		}

		#endregion

		#region ExternalID

		[SqlColumn("EXTERNALID")]
		[ProtoBuf.ProtoMember(541)]
		[DataMember]
		[StringLength(50)]
		public virtual string ExternalID
		{
			get
			{
				return _ExternalID;
			}
			set
			{
				if (_ExternalID != value)
				{
					SendPropertyChanging("ExternalID");
					_ExternalID = value;
					SendPropertyChanged("ExternalID");
				}
			}
		}

		#endregion

		#region CreateDate

		[SqlColumn("REC_DATE")]
		[ProtoBuf.ProtoMember(542)]
		[DataMember]
		public virtual DateTime? CreateDate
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
					_CreateDate = value;
					SendPropertyChanged("CreateDate");
				}
			}
		}

		#endregion

		#region ModifyDate

		[SqlColumn("CHG_DATE")]
		[ProtoBuf.ProtoMember(543)]
		[DataMember]
		public virtual DateTime? ModifyDate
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
					_ModifyDate = value;
					SendPropertyChanged("ModifyDate");
				}
			}
		}

		#endregion

		#region CreatorID

		[SqlColumn("REC_USER")]
		[ProtoBuf.ProtoMember(544)]
		[DataMember]
		public virtual Guid? CreatorID
		{
			get
			{
				return _CreatorID;
			}
			set
			{
				if (_CreatorID != value)
				{
					SendPropertyChanging("CreatorID");
					_CreatorID = value;
					SendPropertyChanged("CreatorID");
				}
			}
		}

		#endregion

		#region ModifierID

		[SqlColumn("CHG_USER")]
		[ProtoBuf.ProtoMember(545)]
		[DataMember]
		public virtual Guid? ModifierID
		{
			get
			{
				return _ModifierID;
			}
			set
			{
				if (_ModifierID != value)
				{
					SendPropertyChanging("ModifierID");
					_ModifierID = value;
					SendPropertyChanged("ModifierID");
				}
			}
		}

		#endregion

		#region PositionString

		[SqlColumn("PositionString")]
		[ProtoBuf.ProtoMember(546)]
		[DataMember]
		public string PositionString
		{
			get
			{
				return _PositionString;
			}
			set
			{
				if (_PositionString != value)
				{
					SendPropertyChanging("PositionString");
					_PositionString = value;
					SendPropertyChanged("PositionString");
				}
			}
		}

		#endregion

		#region PositionStringU

		[SqlColumn("PositionStringU")]
		[ProtoBuf.ProtoMember(547)]
		[DataMember]
		public string PositionStringU
		{
			get
			{
				return _PositionStringU;
			}
			set
			{
				if (_PositionStringU != value)
				{
					SendPropertyChanging("PositionStringU");
					_PositionStringU = value;
					SendPropertyChanged("PositionStringU");
				}
			}
		}

		#endregion

		#region KONFIG_BELEG_STAMM_KONTAKT_ID1

		[ProtoBuf.ProtoMember(5046)]
		[DataMember]
		public virtual IList<Proposal> KONFIG_BELEG_STAMM_KONTAKT_ID1
		{
			get
			{
				return _KONFIG_BELEG_STAMM_KONTAKT_ID1;
			}
			set
			{
				_KONFIG_BELEG_STAMM_KONTAKT_ID1 = value;
			}
		}

		#endregion

		#region KONFIG_BELEG_STAMM_KONTAKT_ID10

		[ProtoBuf.ProtoMember(5047)]
		[DataMember]
		public virtual IList<Proposal> KONFIG_BELEG_STAMM_KONTAKT_ID10
		{
			get
			{
				return _KONFIG_BELEG_STAMM_KONTAKT_ID10;
			}
			set
			{
				_KONFIG_BELEG_STAMM_KONTAKT_ID10 = value;
			}
		}

		#endregion

		#region KONFIG_BELEG_STAMM_KONTAKT_ID11

		[ProtoBuf.ProtoMember(5048)]
		[DataMember]
		public virtual IList<Proposal> KONFIG_BELEG_STAMM_KONTAKT_ID11
		{
			get
			{
				return _KONFIG_BELEG_STAMM_KONTAKT_ID11;
			}
			set
			{
				_KONFIG_BELEG_STAMM_KONTAKT_ID11 = value;
			}
		}

		#endregion

		#region KONFIG_BELEG_STAMM_KONTAKT_ID2

		[ProtoBuf.ProtoMember(5049)]
		[DataMember]
		public virtual IList<Proposal> KONFIG_BELEG_STAMM_KONTAKT_ID2
		{
			get
			{
				return _KONFIG_BELEG_STAMM_KONTAKT_ID2;
			}
			set
			{
				_KONFIG_BELEG_STAMM_KONTAKT_ID2 = value;
			}
		}

		#endregion

		#region KONFIG_BELEG_STAMM_KONTAKT_ID3

		[ProtoBuf.ProtoMember(5050)]
		[DataMember]
		public virtual IList<Proposal> KONFIG_BELEG_STAMM_KONTAKT_ID3
		{
			get
			{
				return _KONFIG_BELEG_STAMM_KONTAKT_ID3;
			}
			set
			{
				_KONFIG_BELEG_STAMM_KONTAKT_ID3 = value;
			}
		}

		#endregion

		#region KONFIG_BELEG_STAMM_KONTAKT_ID4

		[ProtoBuf.ProtoMember(5051)]
		[DataMember]
		public virtual IList<Proposal> KONFIG_BELEG_STAMM_KONTAKT_ID4
		{
			get
			{
				return _KONFIG_BELEG_STAMM_KONTAKT_ID4;
			}
			set
			{
				_KONFIG_BELEG_STAMM_KONTAKT_ID4 = value;
			}
		}

		#endregion

		#region KONFIG_BELEG_VERTRETER_KID

		[ProtoBuf.ProtoMember(5052)]
		[DataMember]
		public virtual IList<Proposal> KONFIG_BELEG_VERTRETER_KID
		{
			get
			{
				return _KONFIG_BELEG_VERTRETER_KID;
			}
			set
			{
				_KONFIG_BELEG_VERTRETER_KID = value;
			}
		}

		#endregion

		#region RepresentativeInCompanies

		[ProtoBuf.ProtoMember(5053)]
		[DataMember]
		public virtual IList<CompanyItem> RepresentativeInCompanies
		{
			get
			{
				return _RepresentativeInCompanies;
			}
			set
			{
				_RepresentativeInCompanies = value;
			}
		}

		#endregion
		#region Company

		[ProtoBuf.ProtoMember(5054)]
		[DataMember]
		public virtual CompanyItem Company
		{
			get
			{
				return _Company;
			}
			set
			{
				if (_Company != value)
				{
					SendPropertyChanging("Company");
					_Company = value;
					SendPropertyChanged("Company");
				}
			}
		}

		#endregion

		#region LBUser

		[ProtoBuf.ProtoMember(5055)]
		[DataMember]
		public virtual IList<LBUser> LBUser
		{
			get
			{
				return _LBUser;
			}
			set
			{
				_LBUser = value;
			}
		}

		#endregion

		#region Creator

		[ProtoBuf.ProtoMember(5056)]
		[DataMember]
		public virtual LBUser Creator
		{
			get
			{
				return _Creator;
			}
			set
			{
				if(_Creator != value)
				{
					SendPropertyChanging("Creator");
					_Creator = value;
					SendPropertyChanged("Creator");
				}
			}
		}

		#endregion

		#region Modifier

		[ProtoBuf.ProtoMember(5057)]
		[DataMember]
		public virtual LBUser Modifier
		{
			get
			{
				return _Modifier;
			}
			set
			{
				if(_Modifier != value)
				{
					SendPropertyChanging("Modifier");
					_Modifier = value;
					SendPropertyChanged("Modifier");
				}
			}
		}

		#endregion
		#region Members
		Guid _InternalPersonID;
		Guid? _InternalCompanyID = default(Guid?);
		string _PersonID;
		int? _IsActive = default(int?);
		int? _Type = default(int?);
		int? _Gender = default(int?);
		string _Name;
		string _ShortName;
		string _FirstName;
		string _Title;
		string _Department;
		int? _Position = default(int?);
		string _Telephone;
		string _MobileNumber;
		string _Fax;
		string _Email;
		string _HomeTelephone;
		string _Note;
		string _Assistant;
		string _UserField1;
		string _UserField2;
		string _UserField3;
		string _UserField4;
		string _UserField5;
		string _UserField6;
		string _UserField7;
		string _UserField8;
		string _UserField9;
		string _UserField10;
		int? _BusinessField = default(int?);
		string _EmailU;
		string _HomeTelephoneU;
		string _FaxU;
		string _MobileNumberU;
		string _TelephoneU;
		int? _PositionU = default(int?);
		string _DepartmentU;
		string _TitleU;
		string _FirstNameU;
		string _NameU;
		string _ExternalID;
		DateTime? _CreateDate = default(DateTime?);
		DateTime? _ModifyDate = default(DateTime?);
		Guid? _CreatorID = default(Guid?);
		Guid? _ModifierID = default(Guid?);
		string _PositionString;
		string _PositionStringU;
		IList<Proposal> _KONFIG_BELEG_STAMM_KONTAKT_ID1;
		IList<Proposal> _KONFIG_BELEG_STAMM_KONTAKT_ID10;
		IList<Proposal> _KONFIG_BELEG_STAMM_KONTAKT_ID11;
		IList<Proposal> _KONFIG_BELEG_STAMM_KONTAKT_ID2;
		IList<Proposal> _KONFIG_BELEG_STAMM_KONTAKT_ID3;
		IList<Proposal> _KONFIG_BELEG_STAMM_KONTAKT_ID4;
		IList<Proposal> _KONFIG_BELEG_VERTRETER_KID;
		IList<CompanyItem> _RepresentativeInCompanies;
		CompanyItem _Company;
		IList<LBUser> _LBUser;
		LBUser _Creator;
		LBUser _Modifier;
		#endregion

		#region INotifyPropertyChanged Members

		public virtual event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
		public virtual event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		protected virtual void SendPropertyChanging()
		{
			if (PropertyChanging != null)
			{
				PropertyChanging(this, emptyChangingEventArgs);
			}
		}

		protected virtual void SendPropertyChanging(string propertyName)
		{
			if (PropertyChanging != null)
			{
				PropertyChanging(this, new System.ComponentModel.PropertyChangingEventArgs(propertyName));
			}
		}

		protected virtual void SendPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}

		private static System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs(String.Empty);


		#endregion
	}
}

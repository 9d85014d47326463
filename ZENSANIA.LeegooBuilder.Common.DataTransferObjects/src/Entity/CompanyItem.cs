using ZENSANIA.DataTransfer.DTO.DynamicCollection;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
    [DataContract(IsReference = true)]
    [SqlTable("STAMM_FIRMA")]
    [Serializable()]
    [GeneratedCode("Devart Entity Developer", "")]
    [ProtoBuf.ProtoContract]
    public class CompanyItem : 
        	ICompanyItem, ILBEntity, ICreatorModifier, ISupportsCustomValues, INotifyPropertyChanging, INotifyPropertyChanged
    {
        #region Member Declarations

        private Dictionary<string, SerializableObject> _customDefinitionsRepository;
        private ZENSANIA.LeegooBuilder.Common.DataTransferObjects.BaseClasses.CustomValue<CompanyItem> _customValue;
        private System.Guid _InternalCompanyID;
        private string _CompanyID;
        private System.Nullable<int> _BusinessField;
        private System.Nullable<int> _CompanyType;
        private string _MatchCode;
        private string _VATIdentificationNumber;
        private string _CompanyTitle;
        private string _Name1;
        private string _Name2;
        private string _Name3;
        private string _Street1;
        private string _Street2;
        private string _PostOfficeBox;
        private System.Nullable<int> _Country;
        private string _State;
        private string _ZipCode;
        private string _ZipCodeForPostOfficeBox;
        private string _Town;
        private string _Telephone1;
        private string _Telephone2;
        private string _Fax;
        private string _Note;
        private System.Nullable<int> _SalesRegion;
        private System.Nullable<System.Guid> _RepresentativeCompanyID;
        private System.Nullable<System.Guid> _RepresentativePersonID;
        private System.Nullable<int> _IsPassive;
        private string _Email;
        private string _WebSite;
        private string _UserField1;
        private string _UserField2;
        private string _UserField3;
        private string _UserField4;
        private string _UserField5;
        private string _UserField6;
        private string _UserField7;
        private string _UserField8;
        private string _UserField9;
        private string _UserField10;
        private string _TargetCurrency;
        private string _Language;
        private System.Nullable<int> _CustomerPriceGroup;
        private System.Nullable<int> _IsInterestedParty;
        private System.Nullable<int> _TermOfPayment;
        private System.Nullable<int> _TermOfDelivery;
        private System.Nullable<int> _TypeOfShipment;
        private string _GroupCharacteristics;
        private System.Nullable<int> _InstallationCountry;
        private string _StreetNumber;
        private System.Nullable<int> _Region;
        private System.Nullable<int> _PostOfficeBoxDescription;
        private string _UserField1U;
        private string _UserField2U;
        private string _UserField3U;
        private string _UserField4U;
        private string _UserField5U;
        private string _UserField6U;
        private string _UserField7U;
        private string _UserField8U;
        private string _UserField9U;
        private string _UserField10U;
        private string _CompanyTitleU;
        private string _TownU;
        private string _Street1U;
        private string _Street2U;
        private string _Name1U;
        private string _Name2U;
        private string _Name3U;
        private string _PostOfficeBoxTownU;
        private string _PostOfficeBoxTown;
        private System.Nullable<int> _IncoCountry;
        private System.Nullable<int> _IncoTerms;
        private System.Nullable<int> _IncoLocation;
        private System.Nullable<int> _IncoToLocation;
        private System.Nullable<int> _ShowIncoTerms;
        private System.Nullable<System.Guid> _ParentCompanyID;
        private string _ExternalID;
        private System.Nullable<System.DateTime> _CreateDate;
        private System.Nullable<System.DateTime> _ModifyDate;
        private System.Nullable<System.Guid> _CreatorID;
        private System.Nullable<System.Guid> _ModifierID;
        private System.Nullable<System.Guid> _ProfileID;
        private IList<Proposal> _ProposalsToCompany1;
        private IList<Proposal> _ProposalsToCompany2;
        private IList<Proposal> _ProposalsToCompany3;
        private IList<Proposal> _ProposalsToCompany4;
        private IList<Proposal> _ProposalsToRepresentativeCompany;
        private IList<Project> _Projects1;
        private IList<Project> _Projects2;
        private IList<Element> _Elements;
        private IList<STAMM_DGTEMPLATEKPMATRIX> _TemplateSetMatrix;
        private IList<CompanyItem> _RepresentativeInCompanies;
        private CompanyItem _RepresentativeCompany;
        private PersonItem _RepresentativePerson;
        private IList<CompanyItem> _Children;
        private CompanyItem _Parent;
        private IList<CompanyCustomValues> _CompanyCustomDefinitionValueItems;
        private IList<PersonItem> _Persons;
        private RegionProfile _Profile;
        private LBUser _Creator;
        private LBUser _Modifier;

        #endregion
        #region Custom Constructor
			
        /// <summary>
        /// Creates a new instance of the CompanyItem class.
        /// </summary>
        public CompanyItem()
            : base()
        {
            _ProposalsToCompany1 = new List<Proposal>();
            _ProposalsToCompany2 = new List<Proposal>();
            _ProposalsToCompany3 = new List<Proposal>();
            _ProposalsToCompany4 = new List<Proposal>();
            _ProposalsToRepresentativeCompany = new List<Proposal>();
            _Projects1 = new List<Project>();
            _Projects2 = new List<Project>();
            _Elements = new List<Element>();
            _TemplateSetMatrix = new List<STAMM_DGTEMPLATEKPMATRIX>();
            _RepresentativeInCompanies = new List<CompanyItem>();
            _Children = new List<CompanyItem>();
            _CompanyCustomDefinitionValueItems = new List<CompanyCustomValues>();
            _Persons = new List<PersonItem>();
        }

        #endregion
		#region NotMapped Property Declarations

        [NotMapped]
        [IgnoreDataMember]
		[ZENSANIA.DataTransfer.Attributes.ComputedProperty(nameof(Name1), nameof(Name2))]
		public string Displayname
        { 
			get 
    		{
       			if ( string.IsNullOrWhiteSpace(Name1) && string.IsNullOrWhiteSpace(Name2) )
		        {
			        return CompanyID;
		        }
		        else
		        {
			        return Name1 + " " + Name2; 
		        }
        	}
		}

        [NotMapped]
        [IgnoreDataMember]
        public string FullStreet
        {
            get
            {
                var basicStreet = string.IsNullOrEmpty(this.Street1) ? this.Street2 :
                    string.IsNullOrEmpty(this.Street2) ? this.Street1 :
                    $"{this.Street1} {this.Street2}";

                return !string.IsNullOrEmpty(this.StreetNumber) ? $"{basicStreet} {this.StreetNumber}" : basicStreet;
            }
        }

        [NotMapped]
        [ProtoBuf.ProtoMember(100)]
        [DataMember]
        public bool HasPersons { get; set; }

    	[NotMapped]
		[IgnoreDataMember]
    	public bool IsInterestedPartyB 
    	{
        	get { return IsInterestedParty.GetValueOrDefault() == 1;}
        	set { IsInterestedParty = value ? 1 : 0; }
    	}
    	[NotMapped]
		[IgnoreDataMember]
    	public bool IsPassiveB 
    	{
        	get { return IsPassive.GetValueOrDefault() == 1;}
        	set { IsPassive = value ? 1 : 0; }
    	}
		IList<ICompanyItem> ICompanyItem.Children
        {
            get { return Children?.Cast<ICompanyItem>().ToList(); }
            set { Children = value as IList<CompanyItem> ?? value?.Cast<CompanyItem>().ToList(); }
        }
		
		[NotMapped]
        [IgnoreDataMember]
		ILBUser ICompanyItem.Creator
		{
			get 
			{
				return Creator;
			}
			set
			{
				Creator = value as LBUser;
			}
		}
		
		[NotMapped]
        [IgnoreDataMember]
		ILBUser ICompanyItem.Modifier
		{
			get 
			{
				return Modifier;
			}
			set
			{
				Modifier = value as LBUser;
			}
		}
			
		IList<IElement> ICompanyItem.Elements
        {
            get { return Elements?.Cast<IElement>().ToList(); }
            set { Elements = value as IList<Element> ?? value?.Cast<Element>().ToList(); }
        }

        [NotMapped]
        [IgnoreDataMember]
        bool ICompanyItem.IsInterestedParty
        {
            get { return IsInterestedParty.GetValueOrDefault() == 1;}
    	    set { IsInterestedParty = value ? 1 : 0; }
        }
        
        [NotMapped]
        [IgnoreDataMember]
        bool ICompanyItem.IsPassive
        {
            get { return IsPassive.GetValueOrDefault() == 1;}
    	    set { IsPassive = value ? 1 : 0; }
        }

        [NotMapped]
        [IgnoreDataMember]
		ICompanyItem ICompanyItem.Parent
        {
            get { return Parent;}
            set { Parent = value as CompanyItem; }
        }
        
        
		IList<IPersonItem> ICompanyItem.Persons
        {
            get { return Persons?.Cast<IPersonItem>().ToList(); }
            set { Persons = value as IList<PersonItem> ?? value?.Cast<PersonItem>().ToList(); }
        }

		IList<IProposal> ICompanyItem.ProposalsToCompany1
        {
            get { return ProposalsToCompany1?.Cast<IProposal>().ToList(); }
            set { ProposalsToCompany1 = value as IList<Proposal> ?? value?.Cast<Proposal>().ToList(); }
        }
        
		IList<IProposal> ICompanyItem.ProposalsToCompany2
        {
            get { return ProposalsToCompany2?.Cast<IProposal>().ToList(); }
            set { ProposalsToCompany2 = value as IList<Proposal> ?? value?.Cast<Proposal>().ToList(); }
        }
        
		IList<IProposal> ICompanyItem.ProposalsToCompany3
        {
            get { return ProposalsToCompany3?.Cast<IProposal>().ToList(); }
            set { ProposalsToCompany3 = value as IList<Proposal> ?? value?.Cast<Proposal>().ToList(); }
        }
        
		IList<IProposal> ICompanyItem.ProposalsToCompany4
        {
            get { return ProposalsToCompany4?.Cast<IProposal>().ToList(); }
            set { ProposalsToCompany4 = value as IList<Proposal> ?? value?.Cast<Proposal>().ToList(); }
        }
        
		IList<IProposal> ICompanyItem.ProposalsToRepresentativeCompany
        {
            get { return ProposalsToRepresentativeCompany?.Cast<IProposal>().ToList(); }
            set { ProposalsToRepresentativeCompany = value as IList<Proposal> ?? value?.Cast<Proposal>().ToList(); }
        }

        [NotMapped]
        [IgnoreDataMember]
		ICompanyItem ICompanyItem.RepresentativeCompany
        {
            get { return RepresentativeCompany;}
            set { RepresentativeCompany = value as CompanyItem; }
        }
        
        [NotMapped]
        [IgnoreDataMember]
		IPersonItem ICompanyItem.RepresentativePerson
        {
            get { return RepresentativePerson;}
            set { RepresentativePerson = value as PersonItem; }
        }
        
		#region Custom Values

        [NotMapped]
        [IgnoreDataMember]
		public string CustomDefinitionIdPropertyName => "CompanyCustomDefinitionID";
		
        [NotMapped]
        [IgnoreDataMember]
		public Dictionary<string, SerializableObject> CustomDefinitionsPropertyNameAndValueDictionary => 
			_customDefinitionsRepository ?? (_customDefinitionsRepository = new Dictionary<string, SerializableObject>());

        [NotMapped]
        [IgnoreDataMember]
        public ZENSANIA.LeegooBuilder.Common.DataTransferObjects.BaseClasses.CustomValue<CompanyItem> CustomValue =>
	        _customValue ?? (_customValue = new ZENSANIA.LeegooBuilder.Common.DataTransferObjects.BaseClasses.CustomValue<CompanyItem>(this));

        #endregion


        [NotMapped]
        [ProtoBuf.ProtoMember(410)]
        [DataMember]
        public string ProfileString { get; set; }

        [NotMapped]
        [ProtoBuf.ProtoMember(420)]
        [DataMember]
        public List<PersonItem> PersonsOfCompany { get; set; }
    	
		#endregion
		#region Column Properties
		
		/// <summary>
		/// Physical name of this column: STAMM_FIRMA_ID.
		/// </summary>
        [SqlColumn("STAMM_FIRMA_ID")]
		[ProtoBuf.ProtoMember(501)]
		[Key]
		[Required()]
		[DataMember]
		public virtual System.Guid InternalCompanyID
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

        /// <summary>
        /// Physical name of this column: FIRMAID.
        /// </summary>
        [SqlColumn("FIRMAID")]
        [ProtoBuf.ProtoMember(502)]
        [StringLength(20)]
        [Required()]
        [DataMember]
        public virtual string CompanyID
        {
            get
            {
                return _CompanyID;
            }
            set
            {
                if (_CompanyID != value)
                {
                    SendPropertyChanging("CompanyID");
                    _CompanyID = value;
                    SendPropertyChanged("CompanyID");
                }
            }
        }

        /// <summary>
        /// Physical name of this column: BUSIFIELD.
        /// </summary>
        [SqlColumn("BUSIFIELD")]
        [ProtoBuf.ProtoMember(503)]
        [DataMember]
        public virtual System.Nullable<int> BusinessField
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

        /// <summary>
        /// Physical name of this column: FIRMAART.
        /// </summary>
        [SqlColumn("FIRMAART")]
        [ProtoBuf.ProtoMember(504)]
        [DataMember]
        public virtual System.Nullable<int> CompanyType
        {
            get
            {
                return _CompanyType;
            }
            set
            {
                if (_CompanyType != value)
                {
                    SendPropertyChanging("CompanyType");
                    _CompanyType = value;
                    SendPropertyChanged("CompanyType");
                }
            }
        }

        /// <summary>
        /// Physical name of this column: MATCHCODE.
        /// </summary>
        [SqlColumn("MATCHCODE")]
        [ProtoBuf.ProtoMember(505)]
        [StringLength(40)]
        [DataMember]
        public virtual string MatchCode
        {
            get
            {
                return _MatchCode;
            }
            set
            {
                if (_MatchCode != value)
                {
                    SendPropertyChanging("MatchCode");
                    _MatchCode = value;
                    SendPropertyChanged("MatchCode");
                }
            }
        }

        /// <summary>
        /// Physical name of this column: EGUMSTID.
        /// </summary>
        [SqlColumn("EGUMSTID")]
        [ProtoBuf.ProtoMember(506)]
        [StringLength(20)]
        [DataMember]
        public virtual string VATIdentificationNumber
        {
            get
            {
                return _VATIdentificationNumber;
            }
            set
            {
                if (_VATIdentificationNumber != value)
                {
                    SendPropertyChanging("VATIdentificationNumber");
                    _VATIdentificationNumber = value;
                    SendPropertyChanged("VATIdentificationNumber");
                }
            }
        }

        /// <summary>
        /// Physical name of this column: FIRMATITEL.
        /// </summary>
        [SqlColumn("FIRMATITEL")]
        [ProtoBuf.ProtoMember(507)]
        [StringLength(160)]
        [DataMember]
        public virtual string CompanyTitle
        {
            get
            {
                return _CompanyTitle;
            }
            set
            {
                if (_CompanyTitle != value)
                {
                    SendPropertyChanging("CompanyTitle");
                    _CompanyTitle = value;
                    SendPropertyChanged("CompanyTitle");
                }
            }
        }

        /// <summary>
        /// Physical name of this column: NAME1.
        /// </summary>
        [SqlColumn("NAME1")]
        [ProtoBuf.ProtoMember(508)]
        [StringLength(160)]
        [DataMember]
        public virtual string Name1
        {
            get
            {
                return _Name1;
            }
            set
            {
                if (_Name1 != value)
                {
                    SendPropertyChanging("Name1");
                    _Name1 = value;
                    SendPropertyChanged("Name1");
                }
            }
        }

        /// <summary>
        /// Physical name of this column: NAME2.
        /// </summary>
        [SqlColumn("NAME2")]
        [ProtoBuf.ProtoMember(509)]
        [StringLength(160)]
        [DataMember]
        public virtual string Name2
        {
            get
            {
                return _Name2;
            }
            set
            {
                if (_Name2 != value)
                {
                    SendPropertyChanging("Name2");
                    _Name2 = value;
                    SendPropertyChanged("Name2");
                }
            }
        }

        /// <summary>
        /// Physical name of this column: NAME3.
        /// </summary>
        [SqlColumn("NAME3")]
        [ProtoBuf.ProtoMember(510)]
        [StringLength(160)]
        [DataMember]
        public virtual string Name3
        {
            get
            {
                return _Name3;
            }
            set
            {
                if (_Name3 != value)
                {
                    SendPropertyChanging("Name3");
                    _Name3 = value;
                    SendPropertyChanged("Name3");
                }
            }
        }

        /// <summary>
        /// Physical name of this column: STRASSE1.
        /// </summary>
        [SqlColumn("STRASSE1")]
        [ProtoBuf.ProtoMember(511)]
        [StringLength(160)]
        [DataMember]
        public virtual string Street1
        {
            get
            {
                return _Street1;
            }
            set
            {
                if (_Street1 != value)
                {
                    SendPropertyChanging("Street1");
                    _Street1 = value;
                    SendPropertyChanged("Street1");
                }
            }
        }

        /// <summary>
        /// Physical name of this column: STRASSE2.
        /// </summary>
        [SqlColumn("STRASSE2")]
        [ProtoBuf.ProtoMember(512)]
        [StringLength(160)]
        [DataMember]
        public virtual string Street2
        {
            get
            {
                return _Street2;
            }
            set
            {
                if (_Street2 != value)
                {
                    SendPropertyChanging("Street2");
                    _Street2 = value;
                    SendPropertyChanged("Street2");
                }
            }
        }

        /// <summary>
        /// Physical name of this column: POSTFACH.
        /// </summary>
        [SqlColumn("POSTFACH")]
        [ProtoBuf.ProtoMember(513)]
        [StringLength(30)]
        [DataMember]
        public virtual string PostOfficeBox
        {
            get
            {
                return _PostOfficeBox;
            }
            set
            {
                if (_PostOfficeBox != value)
                {
                    SendPropertyChanging("PostOfficeBox");
                    _PostOfficeBox = value;
                    SendPropertyChanged("PostOfficeBox");
                }
            }
        }

        /// <summary>
        /// Physical name of this column: LAND.
        /// </summary>
        [SqlColumn("LAND")]
        [ProtoBuf.ProtoMember(514)]
        [DataMember]
        public virtual System.Nullable<int> Country
        {
            get
            {
                return _Country;
            }
            set
            {
                if (_Country != value)
                {
                    SendPropertyChanging("Country");
                    _Country = value;
                    SendPropertyChanged("Country");
                }
            }
        }

        /// <summary>
        /// Physical name of this column: BUNDESLAND.
        /// </summary>
        [SqlColumn("BUNDESLAND")]
        [ProtoBuf.ProtoMember(515)]
        [StringLength(20)]
        [DataMember]
        public virtual string State
        {
            get
            {
                return _State;
            }
            set
            {
                if (_State != value)
                {
                    SendPropertyChanging("State");
                    _State = value;
                    SendPropertyChanged("State");
                }
            }
        }

        /// <summary>
        /// Physical name of this column: PLZ.
        /// </summary>
        [SqlColumn("PLZ")]
        [ProtoBuf.ProtoMember(516)]
        [StringLength(10)]
        [DataMember]
        public virtual string ZipCode
        {
            get
            {
                return _ZipCode;
            }
            set
            {
                if (_ZipCode != value)
                {
                    SendPropertyChanging("ZipCode");
                    _ZipCode = value;
                    SendPropertyChanged("ZipCode");
                }
            }
        }

        /// <summary>
        /// Physical name of this column: PFPLZ.
        /// </summary>
        [SqlColumn("PFPLZ")]
        [ProtoBuf.ProtoMember(517)]
        [StringLength(10)]
        [DataMember]
        public virtual string ZipCodeForPostOfficeBox
        {
            get
            {
                return _ZipCodeForPostOfficeBox;
            }
            set
            {
                if (_ZipCodeForPostOfficeBox != value)
                {
                    SendPropertyChanging("ZipCodeForPostOfficeBox");
                    _ZipCodeForPostOfficeBox = value;
                    SendPropertyChanged("ZipCodeForPostOfficeBox");
                }
            }
        }

        /// <summary>
        /// Physical name of this column: ORT.
        /// </summary>
        [SqlColumn("ORT")]
        [ProtoBuf.ProtoMember(518)]
        [StringLength(100)]
        [DataMember]
        public virtual string Town
        {
            get
            {
                return _Town;
            }
            set
            {
                if (_Town != value)
                {
                    SendPropertyChanging("Town");
                    _Town = value;
                    SendPropertyChanged("Town");
                }
            }
        }

        /// <summary>
        /// Physical name of this column: TEL1.
        /// </summary>
        [SqlColumn("TEL1")]
        [ProtoBuf.ProtoMember(519)]
        [StringLength(30)]
        [DataMember]
        public virtual string Telephone1
        {
            get
            {
                return _Telephone1;
            }
            set
            {
                if (_Telephone1 != value)
                {
                    SendPropertyChanging("Telephone1");
                    _Telephone1 = value;
                    SendPropertyChanged("Telephone1");
                }
            }
        }

        /// <summary>
        /// Physical name of this column: TEL2.
        /// </summary>
        [SqlColumn("TEL2")]
        [ProtoBuf.ProtoMember(520)]
        [StringLength(30)]
        [DataMember]
        public virtual string Telephone2
        {
            get
            {
                return _Telephone2;
            }
            set
            {
                if (_Telephone2 != value)
                {
                    SendPropertyChanging("Telephone2");
                    _Telephone2 = value;
                    SendPropertyChanged("Telephone2");
                }
            }
        }

        /// <summary>
        /// Physical name of this column: FAX.
        /// </summary>
        [SqlColumn("FAX")]
        [ProtoBuf.ProtoMember(521)]
        [StringLength(30)]
        [DataMember]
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

        /// <summary>
        /// Physical name of this column: NOTIZ.
        /// </summary>
        [SqlColumn("NOTIZ")]
        [ProtoBuf.ProtoMember(522)]
        [StringLength(2000)]
        [DataMember]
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

        /// <summary>
        /// Physical name of this column: VERTRBER.
        /// </summary>
        [SqlColumn("VERTRBER")]
        [ProtoBuf.ProtoMember(523)]
        [DataMember]
        public virtual System.Nullable<int> SalesRegion
        {
            get
            {
                return _SalesRegion;
            }
            set
            {
                if (_SalesRegion != value)
                {
                    SendPropertyChanging("SalesRegion");
                    _SalesRegion = value;
                    SendPropertyChanged("SalesRegion");
                }
            }
        }

        /// <summary>
        /// Physical name of this column: VERTRETER_FID.
        /// </summary>
        [SqlColumn("VERTRETER_FID")]
        [ProtoBuf.ProtoMember(524)]
        [DataMember]
        public virtual System.Nullable<System.Guid> RepresentativeCompanyID
        {
            get
            {
                return _RepresentativeCompanyID;
            }
            set
            {
                if (_RepresentativeCompanyID != value)
                {
                    SendPropertyChanging("RepresentativeCompanyID");
                    _RepresentativeCompanyID = value;
                    SendPropertyChanged("RepresentativeCompanyID");
                }
            }
        }

        /// <summary>
        /// Physical name of this column: VERTRETER_KID.
        /// </summary>
        [SqlColumn("VERTRETER_KID")]
        [ProtoBuf.ProtoMember(525)]
        [DataMember]
        public virtual System.Nullable<System.Guid> RepresentativePersonID
        {
            get
            {
                return _RepresentativePersonID;
            }
            set
            {
                if (_RepresentativePersonID != value)
                {
                    SendPropertyChanging("RepresentativePersonID");
                    _RepresentativePersonID = value;
                    SendPropertyChanged("RepresentativePersonID");
                }
            }
        }

        /// <summary>
        /// Physical name of this column: STATUS.
        /// </summary>
        [SqlColumn("STATUS")]
        [ProtoBuf.ProtoMember(526)]
        [DataMember]
        public virtual System.Nullable<int> IsPassive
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
                    _IsPassive = value;
                    SendPropertyChanged("IsPassive");
                }
            }
        }

        /// <summary>
        /// Physical name of this column: EMAIL.
        /// </summary>
        [SqlColumn("EMAIL")]
        [ProtoBuf.ProtoMember(527)]
        [StringLength(150)]
		[RegularExpression(@"^([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$")]
        [DataMember]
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

        /// <summary>
        /// Physical name of this column: WEBSITE.
        /// </summary>
        [SqlColumn("WEBSITE")]
        [ProtoBuf.ProtoMember(528)]
        [StringLength(150)]
        [DataMember]
        public virtual string WebSite
        {
            get
            {
                return _WebSite;
            }
            set
            {
                if (_WebSite != value)
                {
                    SendPropertyChanging("WebSite");
                    _WebSite = value;
                    SendPropertyChanged("WebSite");
                }
            }
        }

        /// <summary>
        /// Physical name of this column: F1.
        /// </summary>
        [SqlColumn("F1")]
        [ProtoBuf.ProtoMember(529)]
        [StringLength(150)]
        [DataMember]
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

        /// <summary>
        /// Physical name of this column: F2.
        /// </summary>
        [SqlColumn("F2")]
        [ProtoBuf.ProtoMember(530)]
        [StringLength(150)]
        [DataMember]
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

        /// <summary>
        /// Physical name of this column: F3.
        /// </summary>
        [SqlColumn("F3")]
        [ProtoBuf.ProtoMember(531)]
        [StringLength(150)]
        [DataMember]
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

        /// <summary>
        /// Physical name of this column: F4.
        /// </summary>
        [SqlColumn("F4")]
        [ProtoBuf.ProtoMember(532)]
        [StringLength(150)]
        [DataMember]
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

        /// <summary>
        /// Physical name of this column: F5.
        /// </summary>
        [SqlColumn("F5")]
        [ProtoBuf.ProtoMember(533)]
        [StringLength(150)]
        [DataMember]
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

        /// <summary>
        /// Physical name of this column: F6.
        /// </summary>
        [SqlColumn("F6")]
        [ProtoBuf.ProtoMember(534)]
        [StringLength(150)]
        [DataMember]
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

        /// <summary>
        /// Physical name of this column: F7.
        /// </summary>
        [SqlColumn("F7")]
        [ProtoBuf.ProtoMember(535)]
        [StringLength(150)]
        [DataMember]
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

        /// <summary>
        /// Physical name of this column: F8.
        /// </summary>
        [SqlColumn("F8")]
        [ProtoBuf.ProtoMember(536)]
        [StringLength(150)]
        [DataMember]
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

        /// <summary>
        /// Physical name of this column: F9.
        /// </summary>
        [SqlColumn("F9")]
        [ProtoBuf.ProtoMember(537)]
        [StringLength(150)]
        [DataMember]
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

        /// <summary>
        /// Physical name of this column: F10.
        /// </summary>
        [SqlColumn("F10")]
        [ProtoBuf.ProtoMember(538)]
        [StringLength(150)]
        [DataMember]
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

        /// <summary>
        /// Physical name of this column: CURZIEL.
        /// </summary>
        [SqlColumn("CURZIEL")]
        [ProtoBuf.ProtoMember(539)]
        [StringLength(5)]
        [DataMember]
        public virtual string TargetCurrency
        {
            get
            {
                return _TargetCurrency;
            }
            set
            {
                if (_TargetCurrency != value)
                {
                    SendPropertyChanging("TargetCurrency");
                    _TargetCurrency = value;
                    SendPropertyChanged("TargetCurrency");
                }
            }
        }

        /// <summary>
        /// Physical name of this column: SPRACHE.
        /// </summary>
        [SqlColumn("SPRACHE")]
        [ProtoBuf.ProtoMember(540)]
        [StringLength(15)]
        [DataMember]
        public virtual string Language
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
                    _Language = value;
                    SendPropertyChanged("Language");
                }
            }
        }

        /// <summary>
        /// Physical name of this column: KUNDPRGRP.
        /// </summary>
        [SqlColumn("KUNDPRGRP")]
        [ProtoBuf.ProtoMember(541)]
        [DataMember]
        public virtual System.Nullable<int> CustomerPriceGroup
        {
            get
            {
                return _CustomerPriceGroup;
            }
            set
            {
                if (_CustomerPriceGroup != value)
                {
                    SendPropertyChanging("CustomerPriceGroup");
                    _CustomerPriceGroup = value;
                    SendPropertyChanged("CustomerPriceGroup");
                }
            }
        }

        /// <summary>
        /// Physical name of this column: INTERESSENTP.
        /// </summary>
        [SqlColumn("INTERESSENTP")]
        [ProtoBuf.ProtoMember(542)]
        [DataMember]
        public virtual System.Nullable<int> IsInterestedParty
        {
            get
            {
                return _IsInterestedParty;
            }
            set
            {
                if (_IsInterestedParty != value)
                {
                    SendPropertyChanging("IsInterestedParty");
                    _IsInterestedParty = value;
                    SendPropertyChanged("IsInterestedParty");
                }
            }
        }

        /// <summary>
        /// Physical name of this column: TCOND1.
        /// </summary>
        [SqlColumn("TCOND1")]
        [ProtoBuf.ProtoMember(543)]
        [DataMember]
        public virtual System.Nullable<int> TermOfPayment
        {
            get
            {
                return _TermOfPayment;
            }
            set
            {
                if (_TermOfPayment != value)
                {
                    SendPropertyChanging("TermOfPayment");
                    _TermOfPayment = value;
                    SendPropertyChanged("TermOfPayment");
                }
            }
        }

        /// <summary>
        /// Physical name of this column: TCOND2.
        /// </summary>
        [SqlColumn("TCOND2")]
        [ProtoBuf.ProtoMember(544)]
        [DataMember]
        public virtual System.Nullable<int> TermOfDelivery
        {
            get
            {
                return _TermOfDelivery;
            }
            set
            {
                if (_TermOfDelivery != value)
                {
                    SendPropertyChanging("TermOfDelivery");
                    _TermOfDelivery = value;
                    SendPropertyChanged("TermOfDelivery");
                }
            }
        }

        /// <summary>
        /// Physical name of this column: TCOND3.
        /// </summary>
        [SqlColumn("TCOND3")]
        [ProtoBuf.ProtoMember(545)]
        [DataMember]
        public virtual System.Nullable<int> TypeOfShipment
        {
            get
            {
                return _TypeOfShipment;
            }
            set
            {
                if (_TypeOfShipment != value)
                {
                    SendPropertyChanging("TypeOfShipment");
                    _TypeOfShipment = value;
                    SendPropertyChanged("TypeOfShipment");
                }
            }
        }

        /// <summary>
        /// Physical name of this column: BOOLS.
        /// </summary>
        [SqlColumn("BOOLS")]
        [ProtoBuf.ProtoMember(546)]
        [StringLength(20)]
        [DataMember]
        public virtual string GroupCharacteristics
        {
            get
            {
                return _GroupCharacteristics;
            }
            set
            {
                if (_GroupCharacteristics != value)
                {
                    SendPropertyChanging("GroupCharacteristics");
                    _GroupCharacteristics = value;
                    SendPropertyChanged("GroupCharacteristics");
                }
            }
        }

        /// <summary>
        /// Physical name of this column: INSTALLCTRY.
        /// </summary>
        [SqlColumn("INSTALLCTRY")]
        [ProtoBuf.ProtoMember(547)]
        [DataMember]
        public virtual System.Nullable<int> InstallationCountry
        {
            get
            {
                return _InstallationCountry;
            }
            set
            {
                if (_InstallationCountry != value)
                {
                    SendPropertyChanging("InstallationCountry");
                    _InstallationCountry = value;
                    SendPropertyChanged("InstallationCountry");
                }
            }
        }

        /// <summary>
        /// Physical name of this column: STRASSENNR.
        /// </summary>
        [SqlColumn("STRASSENNR")]
        [ProtoBuf.ProtoMember(548)]
        [StringLength(10)]
        [DataMember]
        public virtual string StreetNumber
        {
            get
            {
                return _StreetNumber;
            }
            set
            {
                if (_StreetNumber != value)
                {
                    SendPropertyChanging("StreetNumber");
                    _StreetNumber = value;
                    SendPropertyChanged("StreetNumber");
                }
            }
        }

        /// <summary>
        /// Physical name of this column: REGION.
        /// </summary>
        [SqlColumn("REGION")]
        [ProtoBuf.ProtoMember(549)]
        [DataMember]
        public virtual System.Nullable<int> Region
        {
            get
            {
                return _Region;
            }
            set
            {
                if (_Region != value)
                {
                    SendPropertyChanging("Region");
                    _Region = value;
                    SendPropertyChanged("Region");
                }
            }
        }

        /// <summary>
        /// Physical name of this column: POBOXTXT.
        /// </summary>
        [SqlColumn("POBOXTXT")]
        [ProtoBuf.ProtoMember(550)]
        [DataMember]
        public virtual System.Nullable<int> PostOfficeBoxDescription
        {
            get
            {
                return _PostOfficeBoxDescription;
            }
            set
            {
                if (_PostOfficeBoxDescription != value)
                {
                    SendPropertyChanging("PostOfficeBoxDescription");
                    _PostOfficeBoxDescription = value;
                    SendPropertyChanged("PostOfficeBoxDescription");
                }
            }
        }

        /// <summary>
        /// Physical name of this column: F1_U.
        /// </summary>
        [SqlColumn("F1_U")]
        [ProtoBuf.ProtoMember(551)]
        [StringLength(150)]
        [DataMember]
        public virtual string UserField1U
        {
            get
            {
                return _UserField1U;
            }
            set
            {
                if (_UserField1U != value)
                {
                    SendPropertyChanging("UserField1U");
                    _UserField1U = value;
                    SendPropertyChanged("UserField1U");
                }
            }
        }

        /// <summary>
        /// Physical name of this column: F2_U.
        /// </summary>
        [SqlColumn("F2_U")]
        [ProtoBuf.ProtoMember(552)]
        [StringLength(150)]
        [DataMember]
        public virtual string UserField2U
        {
            get
            {
                return _UserField2U;
            }
            set
            {
                if (_UserField2U != value)
                {
                    SendPropertyChanging("UserField2U");
                    _UserField2U = value;
                    SendPropertyChanged("UserField2U");
                }
            }
        }

        /// <summary>
        /// Physical name of this column: F3_U.
        /// </summary>
        [SqlColumn("F3_U")]
        [ProtoBuf.ProtoMember(553)]
        [StringLength(150)]
        [DataMember]
        public virtual string UserField3U
        {
            get
            {
                return _UserField3U;
            }
            set
            {
                if (_UserField3U != value)
                {
                    SendPropertyChanging("UserField3U");
                    _UserField3U = value;
                    SendPropertyChanged("UserField3U");
                }
            }
        }

        /// <summary>
        /// Physical name of this column: F4_U.
        /// </summary>
        [SqlColumn("F4_U")]
        [ProtoBuf.ProtoMember(554)]
        [StringLength(150)]
        [DataMember]
        public virtual string UserField4U
        {
            get
            {
                return _UserField4U;
            }
            set
            {
                if (_UserField4U != value)
                {
                    SendPropertyChanging("UserField4U");
                    _UserField4U = value;
                    SendPropertyChanged("UserField4U");
                }
            }
        }

        /// <summary>
        /// Physical name of this column: F5_U.
        /// </summary>
        [SqlColumn("F5_U")]
        [ProtoBuf.ProtoMember(555)]
        [StringLength(150)]
        [DataMember]
        public virtual string UserField5U
        {
            get
            {
                return _UserField5U;
            }
            set
            {
                if (_UserField5U != value)
                {
                    SendPropertyChanging("UserField5U");
                    _UserField5U = value;
                    SendPropertyChanged("UserField5U");
                }
            }
        }

        /// <summary>
        /// Physical name of this column: F6_U.
        /// </summary>
        [SqlColumn("F6_U")]
        [ProtoBuf.ProtoMember(556)]
        [StringLength(150)]
        [DataMember]
        public virtual string UserField6U
        {
            get
            {
                return _UserField6U;
            }
            set
            {
                if (_UserField6U != value)
                {
                    SendPropertyChanging("UserField6U");
                    _UserField6U = value;
                    SendPropertyChanged("UserField6U");
                }
            }
        }

        /// <summary>
        /// Physical name of this column: F7_U.
        /// </summary>
        [SqlColumn("F7_U")]
        [ProtoBuf.ProtoMember(557)]
        [StringLength(150)]
        [DataMember]
        public virtual string UserField7U
        {
            get
            {
                return _UserField7U;
            }
            set
            {
                if (_UserField7U != value)
                {
                    SendPropertyChanging("UserField7U");
                    _UserField7U = value;
                    SendPropertyChanged("UserField7U");
                }
            }
        }

        /// <summary>
        /// Physical name of this column: F8_U.
        /// </summary>
        [SqlColumn("F8_U")]
        [ProtoBuf.ProtoMember(558)]
        [StringLength(150)]
        [DataMember]
        public virtual string UserField8U
        {
            get
            {
                return _UserField8U;
            }
            set
            {
                if (_UserField8U != value)
                {
                    SendPropertyChanging("UserField8U");
                    _UserField8U = value;
                    SendPropertyChanged("UserField8U");
                }
            }
        }

        /// <summary>
        /// Physical name of this column: F9_U.
        /// </summary>
        [SqlColumn("F9_U")]
        [ProtoBuf.ProtoMember(559)]
        [StringLength(150)]
        [DataMember]
        public virtual string UserField9U
        {
            get
            {
                return _UserField9U;
            }
            set
            {
                if (_UserField9U != value)
                {
                    SendPropertyChanging("UserField9U");
                    _UserField9U = value;
                    SendPropertyChanged("UserField9U");
                }
            }
        }

        /// <summary>
        /// Physical name of this column: F10_U.
        /// </summary>
        [SqlColumn("F10_U")]
        [ProtoBuf.ProtoMember(560)]
        [StringLength(150)]
        [DataMember]
        public virtual string UserField10U
        {
            get
            {
                return _UserField10U;
            }
            set
            {
                if (_UserField10U != value)
                {
                    SendPropertyChanging("UserField10U");
                    _UserField10U = value;
                    SendPropertyChanged("UserField10U");
                }
            }
        }

        /// <summary>
        /// Physical name of this column: FIRMATITEL_U.
        /// </summary>
        [SqlColumn("FIRMATITEL_U")]
        [ProtoBuf.ProtoMember(561)]
        [StringLength(160)]
        [DataMember]
        public virtual string CompanyTitleU
        {
            get
            {
                return _CompanyTitleU;
            }
            set
            {
                if (_CompanyTitleU != value)
                {
                    SendPropertyChanging("CompanyTitleU");
                    _CompanyTitleU = value;
                    SendPropertyChanged("CompanyTitleU");
                }
            }
        }

        /// <summary>
        /// Physical name of this column: ORT_U.
        /// </summary>
        [SqlColumn("ORT_U")]
        [ProtoBuf.ProtoMember(562)]
        [StringLength(100)]
        [DataMember]
        public virtual string TownU
        {
            get
            {
                return _TownU;
            }
            set
            {
                if (_TownU != value)
                {
                    SendPropertyChanging("TownU");
                    _TownU = value;
                    SendPropertyChanged("TownU");
                }
            }
        }

        /// <summary>
        /// Physical name of this column: STRASSE1_U.
        /// </summary>
        [SqlColumn("STRASSE1_U")]
        [ProtoBuf.ProtoMember(563)]
        [StringLength(160)]
        [DataMember]
        public virtual string Street1U
        {
            get
            {
                return _Street1U;
            }
            set
            {
                if (_Street1U != value)
                {
                    SendPropertyChanging("Street1U");
                    _Street1U = value;
                    SendPropertyChanged("Street1U");
                }
            }
        }

        /// <summary>
        /// Physical name of this column: STRASSE2_U.
        /// </summary>
        [SqlColumn("STRASSE2_U")]
        [ProtoBuf.ProtoMember(564)]
        [StringLength(160)]
        [DataMember]
        public virtual string Street2U
        {
            get
            {
                return _Street2U;
            }
            set
            {
                if (_Street2U != value)
                {
                    SendPropertyChanging("Street2U");
                    _Street2U = value;
                    SendPropertyChanged("Street2U");
                }
            }
        }

        /// <summary>
        /// Physical name of this column: NAME1_U.
        /// </summary>
        [SqlColumn("NAME1_U")]
        [ProtoBuf.ProtoMember(565)]
        [StringLength(160)]
        [DataMember]
        public virtual string Name1U
        {
            get
            {
                return _Name1U;
            }
            set
            {
                if (_Name1U != value)
                {
                    SendPropertyChanging("Name1U");
                    _Name1U = value;
                    SendPropertyChanged("Name1U");
                }
            }
        }

        /// <summary>
        /// Physical name of this column: NAME2_U.
        /// </summary>
        [SqlColumn("NAME2_U")]
        [ProtoBuf.ProtoMember(566)]
        [StringLength(160)]
        [DataMember]
        public virtual string Name2U
        {
            get
            {
                return _Name2U;
            }
            set
            {
                if (_Name2U != value)
                {
                    SendPropertyChanging("Name2U");
                    _Name2U = value;
                    SendPropertyChanged("Name2U");
                }
            }
        }

        /// <summary>
        /// Physical name of this column: NAME3_U.
        /// </summary>
        [SqlColumn("NAME3_U")]
        [ProtoBuf.ProtoMember(567)]
        [StringLength(160)]
        [DataMember]
        public virtual string Name3U
        {
            get
            {
                return _Name3U;
            }
            set
            {
                if (_Name3U != value)
                {
                    SendPropertyChanging("Name3U");
                    _Name3U = value;
                    SendPropertyChanged("Name3U");
                }
            }
        }

        /// <summary>
        /// Physical name of this column: POSTORT_U.
        /// </summary>
        [SqlColumn("POSTORT_U")]
        [ProtoBuf.ProtoMember(568)]
        [StringLength(100)]
        [DataMember]
        public virtual string PostOfficeBoxTownU
        {
            get
            {
                return _PostOfficeBoxTownU;
            }
            set
            {
                if (_PostOfficeBoxTownU != value)
                {
                    SendPropertyChanging("PostOfficeBoxTownU");
                    _PostOfficeBoxTownU = value;
                    SendPropertyChanged("PostOfficeBoxTownU");
                }
            }
        }

        /// <summary>
        /// Physical name of this column: POSTORT.
        /// </summary>
        [SqlColumn("POSTORT")]
        [ProtoBuf.ProtoMember(569)]
        [StringLength(100)]
        [DataMember]
        public virtual string PostOfficeBoxTown
        {
            get
            {
                return _PostOfficeBoxTown;
            }
            set
            {
                if (_PostOfficeBoxTown != value)
                {
                    SendPropertyChanging("PostOfficeBoxTown");
                    _PostOfficeBoxTown = value;
                    SendPropertyChanged("PostOfficeBoxTown");
                }
            }
        }

        /// <summary>
        /// Physical name of this column: INCOCTRY.
        /// </summary>
        [SqlColumn("INCOCTRY")]
        [ProtoBuf.ProtoMember(570)]
        [DataMember]
        public virtual System.Nullable<int> IncoCountry
        {
            get
            {
                return _IncoCountry;
            }
            set
            {
                if (_IncoCountry != value)
                {
                    SendPropertyChanging("IncoCountry");
                    _IncoCountry = value;
                    SendPropertyChanged("IncoCountry");
                }
            }
        }

        /// <summary>
        /// Physical name of this column: INCOTERMS.
        /// </summary>
        [SqlColumn("INCOTERMS")]
        [ProtoBuf.ProtoMember(571)]
        [DataMember]
        public virtual System.Nullable<int> IncoTerms
        {
            get
            {
                return _IncoTerms;
            }
            set
            {
                if (_IncoTerms != value)
                {
                    SendPropertyChanging("IncoTerms");
                    _IncoTerms = value;
                    SendPropertyChanged("IncoTerms");
                }
            }
        }

        /// <summary>
        /// Physical name of this column: INCOTLOC.
        /// </summary>
        [SqlColumn("INCOTLOC")]
        [ProtoBuf.ProtoMember(572)]
        [DataMember]
        public virtual System.Nullable<int> IncoLocation
        {
            get
            {
                return _IncoLocation;
            }
            set
            {
                if (_IncoLocation != value)
                {
                    SendPropertyChanging("IncoLocation");
                    _IncoLocation = value;
                    SendPropertyChanged("IncoLocation");
                }
            }
        }

        /// <summary>
        /// Physical name of this column: INCOTOLOC.
        /// </summary>
        [SqlColumn("INCOTOLOC")]
        [ProtoBuf.ProtoMember(573)]
        [DataMember]
        public virtual System.Nullable<int> IncoToLocation
        {
            get
            {
                return _IncoToLocation;
            }
            set
            {
                if (_IncoToLocation != value)
                {
                    SendPropertyChanging("IncoToLocation");
                    _IncoToLocation = value;
                    SendPropertyChanged("IncoToLocation");
                }
            }
        }

        /// <summary>
        /// Physical name of this column: SHOWINCOTERMS.
        /// </summary>
        [SqlColumn("SHOWINCOTERMS")]
        [ProtoBuf.ProtoMember(574)]
        [DataMember]
        public virtual System.Nullable<int> ShowIncoTerms
        {
            get
            {
                return _ShowIncoTerms;
            }
            set
            {
                if (_ShowIncoTerms != value)
                {
                    SendPropertyChanging("ShowIncoTerms");
                    _ShowIncoTerms = value;
                    SendPropertyChanged("ShowIncoTerms");
                }
            }
        }

        /// <summary>
        /// Physical name of this column: PAREN.
        /// </summary>
        [SqlColumn("PAREN")]
        [ProtoBuf.ProtoMember(575)]
        [DataMember]
        public virtual System.Nullable<System.Guid> ParentCompanyID
        {
            get
            {
                return _ParentCompanyID;
            }
            set
            {
                if (_ParentCompanyID != value)
                {
                    SendPropertyChanging("ParentCompanyID");
                    _ParentCompanyID = value;
                    SendPropertyChanged("ParentCompanyID");
                }
            }
        }

        /// <summary>
        /// Physical name of this column: EXTERNALID.
        /// </summary>
        [SqlColumn("EXTERNALID")]
        [ProtoBuf.ProtoMember(576)]
        [StringLength(50)]
        [DataMember]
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

        /// <summary>
        /// Physical name of this column: REC_DATE.
        /// </summary>
        [SqlColumn("REC_DATE")]
        [ProtoBuf.ProtoMember(577)]
        [DataMember]
        public virtual System.Nullable<System.DateTime> CreateDate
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

        /// <summary>
        /// Physical name of this column: CHG_DATE.
        /// </summary>
        [SqlColumn("CHG_DATE")]
        [ProtoBuf.ProtoMember(578)]
        [DataMember]
        public virtual System.Nullable<System.DateTime> ModifyDate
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

        /// <summary>
        /// Physical name of this column: REC_USER.
        /// </summary>
        [SqlColumn("REC_USER")]
        [ProtoBuf.ProtoMember(579)]
        [DataMember]
        public virtual System.Nullable<System.Guid> CreatorID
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

        /// <summary>
        /// Physical name of this column: CHG_USER.
        /// </summary>
        [SqlColumn("CHG_USER")]
        [ProtoBuf.ProtoMember(580)]
        [DataMember]
        public virtual System.Nullable<System.Guid> ModifierID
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

        /// <summary>
        /// Physical name of this column: SYS_PROFILE_ID.
        /// </summary>
        [SqlColumn("SYS_PROFILE_ID")]
        [ProtoBuf.ProtoMember(581)]
        [DataMember]
        public virtual System.Nullable<System.Guid> ProfileID
        {
            get
            {
                return _ProfileID;
            }
            set
            {
                if (_ProfileID != value)
                {
                    SendPropertyChanging("ProfileID");
                    _ProfileID = value;
                    SendPropertyChanged("ProfileID");
                }
            }
        }
    	
		#endregion
		#region Association Properties

		[ProtoBuf.ProtoMember(5082)]
		[DataMember]
		public virtual IList<Proposal> ProposalsToCompany1
		{
			get
			{
				return _ProposalsToCompany1;
			}
			set
			{
				_ProposalsToCompany1 = value;
			}
		}

		[ProtoBuf.ProtoMember(5083)]
		[DataMember]
		public virtual IList<Proposal> ProposalsToCompany2
		{
			get
			{
				return _ProposalsToCompany2;
			}
			set
			{
				_ProposalsToCompany2 = value;
			}
		}

		[ProtoBuf.ProtoMember(5084)]
		[DataMember]
		public virtual IList<Proposal> ProposalsToCompany3
		{
			get
			{
				return _ProposalsToCompany3;
			}
			set
			{
				_ProposalsToCompany3 = value;
			}
		}

		[ProtoBuf.ProtoMember(5085)]
		[DataMember]
		public virtual IList<Proposal> ProposalsToCompany4
		{
			get
			{
				return _ProposalsToCompany4;
			}
			set
			{
				_ProposalsToCompany4 = value;
			}
		}

		[ProtoBuf.ProtoMember(5086)]
		[DataMember]
		public virtual IList<Proposal> ProposalsToRepresentativeCompany
		{
			get
			{
				return _ProposalsToRepresentativeCompany;
			}
			set
			{
				_ProposalsToRepresentativeCompany = value;
			}
		}

		[ProtoBuf.ProtoMember(5087)]
		[DataMember]
		public virtual IList<Project> Projects1
		{
			get
			{
				return _Projects1;
			}
			set
			{
				_Projects1 = value;
			}
		}

		[ProtoBuf.ProtoMember(5088)]
		[DataMember]
		public virtual IList<Project> Projects2
		{
			get
			{
				return _Projects2;
			}
			set
			{
				_Projects2 = value;
			}
		}

		[ProtoBuf.ProtoMember(5089)]
		[DataMember]
		public virtual IList<Element> Elements
		{
			get
			{
				return _Elements;
			}
			set
			{
				_Elements = value;
			}
		}

		[ProtoBuf.ProtoMember(5090)]
		[DataMember]
		public virtual IList<STAMM_DGTEMPLATEKPMATRIX> TemplateSetMatrix
		{
			get
			{
				return _TemplateSetMatrix;
			}
			set
			{
				_TemplateSetMatrix = value;
			}
		}

		[ProtoBuf.ProtoMember(5091)]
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

		[ProtoBuf.ProtoMember(5092)]
		[DataMember]
		public virtual CompanyItem RepresentativeCompany
		{
			get
			{
				return _RepresentativeCompany;
			}
			set
			{
				if (_RepresentativeCompany != value)
				{
					SendPropertyChanging("RepresentativeCompany");
					_RepresentativeCompany = value;
					SendPropertyChanged("RepresentativeCompany");
				}
			}
		}

		[ProtoBuf.ProtoMember(5093)]
		[DataMember]
		public virtual PersonItem RepresentativePerson
		{
			get
			{
				return _RepresentativePerson;
			}
			set
			{
				if (_RepresentativePerson != value)
				{
					SendPropertyChanging("RepresentativePerson");
					_RepresentativePerson = value;
					SendPropertyChanged("RepresentativePerson");
				}
			}
		}

		[ProtoBuf.ProtoMember(5094)]
		[DataMember]
		public virtual IList<CompanyItem> Children
		{
			get
			{
				return _Children;
			}
			set
			{
				_Children = value;
			}
		}

		[ProtoBuf.ProtoMember(5095)]
		[DataMember]
		public virtual CompanyItem Parent
		{
			get
			{
				return _Parent;
			}
			set
			{
				if (_Parent != value)
				{
					SendPropertyChanging("Parent");
					_Parent = value;
					SendPropertyChanged("Parent");
				}
			}
		}

		[ProtoBuf.ProtoMember(5096)]
		[DataMember]
		public virtual IList<CompanyCustomValues> CompanyCustomDefinitionValueItems
		{
			get
			{
				return _CompanyCustomDefinitionValueItems;
			}
			set
			{
				_CompanyCustomDefinitionValueItems = value;
			}
		}

		[ProtoBuf.ProtoMember(5097)]
		[DataMember]
		public virtual IList<PersonItem> Persons
		{
			get
			{
				return _Persons;
			}
			set
			{
				_Persons = value;
			}
		}

		[ProtoBuf.ProtoMember(5098)]
		[DataMember]
		public virtual RegionProfile Profile
		{
			get
			{
				return _Profile;
			}
			set
			{
				if (_Profile != value)
				{
					SendPropertyChanging("Profile");
					_Profile = value;
					SendPropertyChanged("Profile");
				}
			}
		}

		[ProtoBuf.ProtoMember(5099)]
		[DataMember]
		public virtual LBUser Creator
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
					_Creator = value;
					SendPropertyChanged("Creator");
				}
			}
		}

		[ProtoBuf.ProtoMember(5100)]
		[DataMember]
		public virtual LBUser Modifier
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
					_Modifier = value;
					SendPropertyChanged("Modifier");
				}
			}
		}

    	#endregion
		#region Events & Methods

        #region INotifyPropertyChanging Members

        /// <summary>
        /// Occurs before a class property value changes.
        /// </summary>
        public virtual event PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// Raises the <see cref="PropertyChanging" /> event.
        /// </summary>
        protected virtual void SendPropertyChanging()
    	{
            PropertyChangingEventHandler handler = PropertyChanging;
    		if ((handler != null))
    		{
    			handler(this, emptyChangingEventArgs);
    		}
    	}

        /// <summary>
        /// Raises the <see cref="PropertyChanging" /> event.
        /// </summary>
        protected virtual void SendPropertyChanging(string propertyName)
    	{
            PropertyChangingEventHandler handler = PropertyChanging;
    		if ((handler != null))
    		{
    			handler(this, new PropertyChangingEventArgs(propertyName));
    		}
    	}

    	#endregion
    	#region INotifyPropertyChanged Members

        /// <summary>
        /// Occurs when a class property value changes.
        /// </summary>
        public virtual event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the <see cref="PropertyChanged" /> event.
        /// </summary>
        protected virtual void SendPropertyChanged(string propertyName)
    	{
            PropertyChangedEventHandler handler = PropertyChanged;
    		if ((handler != null))
    		{
    			handler(this, new PropertyChangedEventArgs(propertyName));
    		}
    	}

    	#endregion
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		#endregion
	}
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using System.Collections;
using ZENSANIA.DataTransfer.Attributes;
using ZENSANIA.DataTransfer.DTO.DynamicCollection;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.BaseClasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using ProtoBuf;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
    [DataContract(IsReference = true)]
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCode("Devart Entity Developer", "")]
    [SqlTable("KONFIG_BELEG")]
    [ProtoContract]
    public partial class Proposal : ICreatorModifier, ILBEntity, IProposal, ISupportsIsFavorite,
        ISupportsCustomValues, INotifyPropertyChanging, INotifyPropertyChanged
    {
        #region Implementation of IProposal
        [IgnoreDataMember, NotMapped]
        ILBUser IProposal.Creator
        {
            get => Creator;
            set => Creator = value as LBUser;
        }

        [IgnoreDataMember, NotMapped]
        ILBUser IProposal.Modifier
        {
            get => Modifier;
            set => Modifier = value as LBUser;
        }

        [IgnoreDataMember, NotMapped]
        ICompanyItem IProposal.Company1
        {
            get => Company1;
            set => Company1 = value as CompanyItem;
        }

        [IgnoreDataMember, NotMapped]
        ICompanyItem IProposal.Company2
        {
            get => Company2;
            set => Company2 = value as CompanyItem;
        }

        [IgnoreDataMember, NotMapped]
        ICompanyItem IProposal.Company3
        {
            get => Company3;
            set => Company3 = value as CompanyItem;
        }

        [IgnoreDataMember, NotMapped]
        ICompanyItem IProposal.Company4
        {
            get => Company4;
            set => Company4 = value as CompanyItem;
        }

        [IgnoreDataMember, NotMapped]
        ICompanyItem IProposal.RepresentativeCompany
        {
            get => RepresentativeCompany;
            set => RepresentativeCompany = value as CompanyItem;
        }

        [IgnoreDataMember, NotMapped]
        IRegionProfile IProposal.Profile
        {
            get => Profile;
            set => Profile = value as RegionProfile;
        }

        [IgnoreDataMember, NotMapped]
        IList<IFavoriteProposal> IProposal.FavoriteProposal
        {
            get => FavoriteProposal as IList<IFavoriteProposal> ?? FavoriteProposal?.Cast<IFavoriteProposal>().ToList();
            set => FavoriteProposal = value as IList<FavoriteProposal>;
        }

        ILBUser IProposal.Owner1
        {
            get => Owner1;
            set => Owner1 = value as LBUser;
        }

        ILBUser IProposal.Owner2
        {
            get => Owner2;
            set => Owner2 = value as LBUser;
        }

        ILBUser IProposal.Owner3
        {
            get => Owner3;
            set => Owner3 = value as LBUser;
        }

        IPersonItem IProposal.Person1
        {
            get => Person1;
            set => Person1 = value as PersonItem;
        }

        IPersonItem IProposal.PersonSignature1
        {
            get => PersonSignature1;
            set => PersonSignature1 = value as PersonItem;
        }

        IPersonItem IProposal.PersonSignature2
        {
            get => PersonSignature2;
            set => PersonSignature2 = value as PersonItem;
        }

        IPersonItem IProposal.Person2
        {
            get => Person2;
            set => Person2 = value as PersonItem;
        }

        IPersonItem IProposal.Person3
        {
            get => Person3;
            set => Person3 = value as PersonItem;
        }

        IPersonItem IProposal.Person4
        {
            get => Person4;
            set => Person4 = value as PersonItem;
        }

        IPersonItem IProposal.RepresentativePerson
        {
            get => RepresentativePerson;
            set => RepresentativePerson = value as PersonItem;
        }

        IProject IProposal.Project
        {
            get => Project;
            set => Project = value as Project;
        }

        [NotMapped, IgnoreDataMember]
        public string CustomDefinitionIdPropertyName => "ProposalCustomDefinitionID";

        [NotMapped, IgnoreDataMember]
        public Dictionary<string, SerializableObject> CustomDefinitionsPropertyNameAndValueDictionary =>
            _customDefinitionsRepository ??= new Dictionary<string, SerializableObject>();

        [NotMapped, IgnoreDataMember]
        public CustomValue<Proposal> CustomValue => _customValue ??= new CustomValue<Proposal>(this);
        #endregion
        #region Variables
        private bool _isFavorite;


        CustomValue<Proposal> _customValue;
        Dictionary<string, SerializableObject> _customDefinitionsRepository;
        #endregion
        #region Properties

        #region Virtual

        [ProtoMember(420), DataMember, NotMapped]
        public bool IsFavorite
        {
            get => _isFavorite;
            set
            {
                if (_isFavorite != value)
                {
                    SendPropertyChanging(nameof(IsFavorite));
                    _isFavorite = value;
                    SendPropertyChanged(nameof(IsFavorite));
                }
            }
        }


        [IgnoreDataMember, NotMapped]
        public Guid? ProjectID => InternalProjectID;

        [IgnoreDataMember, NotMapped]
        public bool ReadOnly => StatusFixed.GetValueOrDefault() == ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums.StatusFixed.Released || IsTechnicalReleased.GetValueOrDefault();

        [IgnoreDataMember, NotMapped, ComputedProperty(nameof(StatusFixed))]
        public bool IsReleased => StatusFixed.GetValueOrDefault() == ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums.StatusFixed.Released;

        [DataMember, NotMapped, ProtoMember(800)]
        public int? CustomSortOrder { get; set; }

        [DataMember, NotMapped, ProtoMember(801)]
        public RegionProfile RegionProfile { get; set; }

        [DataMember, NotMapped, ProtoMember(802)]
        public string RegionString { get; set; }

        [DataMember, NotMapped, ProtoMember(803)]
        public LBUser LockUser { get; set; }

        [IgnoreDataMember, NotMapped]
        public bool IsProposalViewOnlyByUser => false;


        [Obsolete]
        [IgnoreDataMember]
        [NotMapped]
        public virtual bool? IsLockedByTravelMode
        {
            get => TravelModeLockState switch
            {
                ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums.TravelModeLockState.CheckedOutForTravelingByOtherUser => true,
                null => null,
                _ => false
            };
            set
            {
                if (IsLockedByTravelMode != value)
                {
                    SendPropertyChanging(nameof(TravelModeLockState));
                    TravelModeLockState = value switch
                    {
                        true => ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums.TravelModeLockState.CheckedOutForTravelingByOtherUser,
                        false => ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums.TravelModeLockState.NotInTravelMode,
                        null => null,
                    };
                    SendPropertyChanged(nameof(TravelModeLockState));
                }
            }
        }

        [IgnoreDataMember, NotMapped]
        public bool HasDisableRevisionTracking
        {
            get => Switches.HasFlag(ProposalSwitch.DisableRevisionTracking);
            set
            {
                SendPropertyChanging(nameof(HasDisableRevisionTracking));
                Switches = value ? Switches | ProposalSwitch.DisableRevisionTracking : Switches & ~ProposalSwitch.DisableRevisionTracking;
                SendPropertyChanged(nameof(HasDisableRevisionTracking));
            }
        }

        #endregion

        #endregion

        public override string ToString() => $"{ProposalID} {Title}";

        #region Constructor
        /// <summary>
        /// Erzeugt ein <see cref="Proposal"/> Objekt
        /// </summary>
        public Proposal()
        {
            _Compressed = false;
            _Switches = ProposalSwitch.None;
            _Configuration = new List<ConfigurationItem>();
            _CustomDefinitions = new List<ProposalCustomValues>();
            _GlobalAttributes = new List<GlobalAttribute>();
            _LocalAttributes = new List<LocalAttribute>();
            _FavoriteProposal = new List<FavoriteProposal>();
            _ProposalText = new List<ProposalText>();
            _ProposalDocuments = new List<ProposalDocument>();
            _ProposalUserAccess = new List<ProposalUserAccess>();
        }
        #endregion
        #region Properties

        #region Columns

        [SqlColumn("KONFIG_BELEG_ID")]
        [DataMember]
        [ProtoMember(501)]
        [Required, Key]
        public virtual System.Guid InternalProposalID
        {
            get => _InternalProposalID;
            set
            {
                if (_InternalProposalID != value)
                {
                    SendPropertyChanging("InternalProposalID");
                    _InternalProposalID = value;
                    SendPropertyChanged("InternalProposalID");
                }
            }
        }
        private System.Guid _InternalProposalID;

        [SqlColumn("LFDNR")]
        [DataMember]
        [ProtoMember(502)]
        [StringLength(10)]
        public virtual string Lfdnr
        {
            get => _Lfdnr;
            set
            {
                if (_Lfdnr != value)
                {
                    SendPropertyChanging("Lfdnr");
                    _Lfdnr = value;
                    SendPropertyChanged("Lfdnr");
                }
            }
        }
        private string _Lfdnr;

        [SqlColumn("BELEGID")]
        [DataMember]
        [ProtoMember(503)]
        [StringLength(20)]
        public virtual string ProposalID
        {
            get => _ProposalID;
            set
            {
                if (_ProposalID != value)
                {
                    SendPropertyChanging("ProposalID");
                    _ProposalID = value;
                    SendPropertyChanged("ProposalID");
                }
            }
        }
        private string _ProposalID;

        [SqlColumn("KONFIG_PROJEKT_ID")]
        [DataMember]
        [ProtoMember(504)]
        public virtual System.Guid? InternalProjectID
        {
            get => _InternalProjectID;
            set
            {
                if (_InternalProjectID != value)
                {
                    SendPropertyChanging("InternalProjectID");
                    _InternalProjectID = value;
                    SendPropertyChanged("InternalProjectID");
                }
            }
        }
        private System.Guid? _InternalProjectID;

        [SqlColumn("BELEGART")]
        [DataMember]
        [ProtoMember(505)]
        public virtual int? ProposalType
        {
            get => _ProposalType;
            set
            {
                if (_ProposalType != value)
                {
                    SendPropertyChanging("ProposalType");
                    _ProposalType = value;
                    SendPropertyChanged("ProposalType");
                }
            }
        }
        private int? _ProposalType;

        [SqlColumn("BELEGIDURS")]
        [DataMember]
        [ProtoMember(506)]
        [StringLength(20)]
        public virtual string ProposalIDOrigin
        {
            get => _ProposalIDOrigin;
            set
            {
                if (_ProposalIDOrigin != value)
                {
                    SendPropertyChanging("ProposalIDOrigin");
                    _ProposalIDOrigin = value;
                    SendPropertyChanged("ProposalIDOrigin");
                }
            }
        }
        private string _ProposalIDOrigin;

        [SqlColumn("AUFTRPROGPRZ")]
        [DataMember]
        [ProtoMember(507)]
        public virtual double? OrderVolumePercent
        {
            get => _OrderVolumePercent;
            set
            {
                if (_OrderVolumePercent != value)
                {
                    SendPropertyChanging("OrderVolumePercent");
                    _OrderVolumePercent = value;
                    SendPropertyChanged("OrderVolumePercent");
                }
            }
        }
        private double? _OrderVolumePercent;

        [SqlColumn("AUFTRPROGVOL")]
        [DataMember]
        [ProtoMember(508)]
        public virtual double? OrderVolume
        {
            get => _OrderVolume; set
            {
                if (_OrderVolume != value)
                {
                    SendPropertyChanging("OrderVolume");
                    _OrderVolume = value;
                    SendPropertyChanged("OrderVolume");
                }
            }
        }
        private double? _OrderVolume;

        [SqlColumn("AUFTRPROGWAR")]
        [DataMember]
        [ProtoMember(509)]
        public virtual double? OrderProbability
        {
            get => _OrderProbability;
            set
            {
                if (_OrderProbability != value)
                {
                    SendPropertyChanging("OrderProbability");
                    _OrderProbability = value;
                    SendPropertyChanged("OrderProbability");
                }
            }
        }
        private double? _OrderProbability;

        [SqlColumn("AUFTTRPROGCUR")]
        [DataMember]
        [ProtoMember(510)]
        [StringLength(5)]
        public virtual string OrderVolumeCurrency
        {
            get => _OrderVolumeCurrency;
            set
            {
                if (_OrderVolumeCurrency != value)
                {
                    SendPropertyChanging("OrderVolumeCurrency");
                    _OrderVolumeCurrency = value;
                    SendPropertyChanged("OrderVolumeCurrency");
                }
            }
        }
        private string _OrderVolumeCurrency;

        [SqlColumn("FCARDATU")]
        [DataMember]
        [ProtoMember(511)]
        public virtual System.DateTime? OrderDateForecast
        {
            get => _OrderDateForecast;
            set
            {
                if (_OrderDateForecast != value)
                {
                    SendPropertyChanging("OrderDateForecast");
                    _OrderDateForecast = value;
                    SendPropertyChanged("OrderDateForecast");
                }
            }
        }
        private System.DateTime? _OrderDateForecast;

        [SqlColumn("STATUSFIXED")]
        [DataMember]
        [ProtoMember(512)]
        public virtual StatusFixed? StatusFixed
        {
            get => _StatusFixed;
            set
            {
                if (_StatusFixed != value)
                {
                    SendPropertyChanging("StatusFixed");
                    _StatusFixed = value;
                    SendPropertyChanged("StatusFixed");
                }
            }
        }
        private StatusFixed? _StatusFixed;

        [SqlColumn("STATUSBA")]
        [DataMember]
        [ProtoMember(513)]
        public virtual int? StatusBA
        {
            get => _StatusBA;
            set
            {
                if (_StatusBA != value)
                {
                    SendPropertyChanging("StatusBA");
                    _StatusBA = value;
                    SendPropertyChanged("StatusBA");
                }
            }
        }
        private int? _StatusBA;

        [SqlColumn("STATUSGK")]
        [DataMember]
        [ProtoMember(514)]
        public virtual int? StatusGK
        {
            get => _StatusGK;
            set
            {
                if (_StatusGK != value)
                {
                    SendPropertyChanging("StatusGK");
                    _StatusGK = value;
                    SendPropertyChanged("StatusGK");
                }
            }
        }
        private int? _StatusGK;

        [SqlColumn("STATUSLK")]
        [DataMember]
        [ProtoMember(515)]
        public virtual System.Guid? StatusLK
        {
            get => _StatusLK;
            set
            {
                if (_StatusLK != value)
                {
                    SendPropertyChanging("StatusLK");
                    _StatusLK = value;
                    SendPropertyChanged("StatusLK");
                }
            }
        }
        private System.Guid? _StatusLK;

        [SqlColumn("VALIDKENN")]
        [DataMember]
        [ProtoMember(516)]
        [StringLength(12)]
        public virtual string Validity
        {
            get => _Validity;
            set
            {
                if (_Validity != value)
                {
                    SendPropertyChanging("Validity");
                    _Validity = value;
                    SendPropertyChanged("Validity");
                }
            }
        }
        private string _Validity;

        [SqlColumn("BEARBEITER")]
        [DataMember]
        [ProtoMember(517)]
        public virtual System.Guid? Owner1ID
        {
            get => _Owner1ID;
            set
            {
                if (_Owner1ID != value)
                {
                    SendPropertyChanging("Owner1ID");
                    _Owner1ID = value;
                    SendPropertyChanged("Owner1ID");
                }
            }
        }
        private System.Guid? _Owner1ID;

        [SqlColumn("STAMM_FIRMA_ID1")]
        [DataMember]
        [ProtoMember(518)]
        public virtual System.Guid? Company1ID
        {
            get => _Company1ID;
            set
            {
                if (_Company1ID != value)
                {
                    SendPropertyChanging("Company1ID");
                    _Company1ID = value;
                    SendPropertyChanged("Company1ID");
                }
            }
        }
        private System.Guid? _Company1ID;

        [SqlColumn("STAMM_KONTAKT_ID1")]
        [DataMember]
        [ProtoMember(519)]
        public virtual System.Guid? Person1ID
        {
            get => _Person1ID;
            set
            {
                if (_Person1ID != value)
                {
                    SendPropertyChanging("Person1ID");
                    _Person1ID = value;
                    SendPropertyChanged("Person1ID");
                }
            }
        }
        private System.Guid? _Person1ID;

        [SqlColumn("STAMM_FIRMA_ID2")]
        [DataMember]
        [ProtoMember(520)]
        public virtual System.Guid? Company2ID
        {
            get => _Company2ID;
            set
            {
                if (_Company2ID != value)
                {
                    SendPropertyChanging("Company2ID");
                    _Company2ID = value;
                    SendPropertyChanged("Company2ID");
                }
            }
        }
        private System.Guid? _Company2ID;

        [SqlColumn("STAMM_KONTAKT_ID2")]
        [DataMember]
        [ProtoMember(521)]
        public virtual System.Guid? Person2ID
        {
            get => _Person2ID;
            set
            {
                if (_Person2ID != value)
                {
                    SendPropertyChanging("Person2ID");
                    _Person2ID = value;
                    SendPropertyChanged("Person2ID");
                }
            }
        }
        private System.Guid? _Person2ID;

        [SqlColumn("STAMM_FIRMA_ID3")]
        [DataMember]
        [ProtoMember(522)]
        public virtual System.Guid? Company3ID
        {
            get => _Company3ID;
            set
            {
                if (_Company3ID != value)
                {
                    SendPropertyChanging("Company3ID");
                    _Company3ID = value;
                    SendPropertyChanged("Company3ID");
                }
            }
        }
        private System.Guid? _Company3ID;

        [SqlColumn("STAMM_KONTAKT_ID3")]
        [DataMember]
        [ProtoMember(523)]
        public virtual System.Guid? Person3ID
        {
            get => _Person3ID;
            set
            {
                if (_Person3ID != value)
                {
                    SendPropertyChanging("Person3ID");
                    _Person3ID = value;
                    SendPropertyChanged("Person3ID");
                }
            }
        }
        private System.Guid? _Person3ID;

        [SqlColumn("ROLLE3")]
        [DataMember]
        [ProtoMember(524)]
        public virtual int? Role3
        {
            get => _Role3;
            set
            {
                if (_Role3 != value)
                {
                    SendPropertyChanging("Role3");
                    _Role3 = value;
                    SendPropertyChanged("Role3");
                }
            }
        }
        private int? _Role3;

        [SqlColumn("STAMM_FIRMA_ID4")]
        [DataMember]
        [ProtoMember(525)]
        public virtual System.Guid? Company4ID
        {
            get => _Company4ID;
            set
            {
                if (_Company4ID != value)
                {
                    SendPropertyChanging("Company4ID");
                    _Company4ID = value;
                    SendPropertyChanged("Company4ID");
                }
            }
        }
        private System.Guid? _Company4ID;

        [SqlColumn("STAMM_KONTAKT_ID4")]
        [DataMember]
        [ProtoMember(526)]
        public virtual System.Guid? Person4ID
        {
            get => _Person4ID;
            set
            {
                if (_Person4ID != value)
                {
                    SendPropertyChanging("Person4ID");
                    _Person4ID = value;
                    SendPropertyChanged("Person4ID");
                }
            }
        }
        private System.Guid? _Person4ID;

        [SqlColumn("ROLLE4")]
        [DataMember]
        [ProtoMember(527)]
        public virtual int? Role4
        {
            get => _Role4;
            set
            {
                if (_Role4 != value)
                {
                    SendPropertyChanging("Role4");
                    _Role4 = value;
                    SendPropertyChanged("Role4");
                }
            }
        }
        private int? _Role4;

        [SqlColumn("ERSTDATUM")]
        [DataMember]
        [ProtoMember(528)]
        public virtual System.DateTime? CreationDate
        {
            get => _CreationDate;
            set
            {
                if (_CreationDate != value)
                {
                    SendPropertyChanging("CreationDate");
                    _CreationDate = value;
                    SendPropertyChanged("CreationDate");
                }
            }
        }
        private System.DateTime? _CreationDate;

        [SqlColumn("ANFRDATUM")]
        [DataMember]
        [ProtoMember(529)]
        public virtual System.DateTime? InquiryDate
        {
            get => _InquiryDate;
            set
            {
                if (_InquiryDate != value)
                {
                    SendPropertyChanging("InquiryDate");
                    _InquiryDate = value;
                    SendPropertyChanged("InquiryDate");
                }
            }
        }
        private System.DateTime? _InquiryDate;

        [SqlColumn("WVDATUM")]
        [DataMember]
        [ProtoMember(530)]
        public virtual System.DateTime? ResubmissionDate
        {
            get => _ResubmissionDate;
            set
            {
                if (_ResubmissionDate != value)
                {
                    SendPropertyChanging("ResubmissionDate");
                    _ResubmissionDate = value;
                    SendPropertyChanged("ResubmissionDate");
                }
            }
        }
        private System.DateTime? _ResubmissionDate;

        [SqlColumn("BFDATUM")]
        [DataMember]
        [ProtoMember(531)]
        public virtual System.DateTime? CommitmentDate
        {
            get => _CommitmentDate;
            set
            {
                if (_CommitmentDate != value)
                {
                    SendPropertyChanging("CommitmentDate");
                    _CommitmentDate = value;
                    SendPropertyChanged("CommitmentDate");
                }
            }
        }
        private System.DateTime? _CommitmentDate;

        [SqlColumn("LIEFDATU")]
        [DataMember]
        [ProtoMember(532)]
        [StringLength(100)]
        public virtual string CustomerDeliveryDateInfo
        {
            get => _CustomerDeliveryDateInfo;
            set
            {
                if (_CustomerDeliveryDateInfo != value)
                {
                    SendPropertyChanging("CustomerDeliveryDateInfo");
                    _CustomerDeliveryDateInfo = value;
                    SendPropertyChanged("CustomerDeliveryDateInfo");
                }
            }
        }
        private string _CustomerDeliveryDateInfo;

        [SqlColumn("REFDATUM")]
        [DataMember]
        [ProtoMember(533)]
        public virtual System.DateTime? ReferenceDate
        {
            get => _ReferenceDate;
            set
            {
                if (_ReferenceDate != value)
                {
                    SendPropertyChanging("ReferenceDate");
                    _ReferenceDate = value;
                    SendPropertyChanged("ReferenceDate");
                }
            }
        }
        private System.DateTime? _ReferenceDate;

        [SqlColumn("FREIGDATUM")]
        [DataMember]
        [ProtoMember(534)]
        public virtual System.DateTime? ReleaseDate
        {
            get => _ReleaseDate;
            set
            {
                if (_ReleaseDate != value)
                {
                    SendPropertyChanging("ReleaseDate");
                    _ReleaseDate = value;
                    SendPropertyChanged("ReleaseDate");
                }
            }
        }
        private System.DateTime? _ReleaseDate;

        [SqlColumn("CURBASIS")]
        [DataMember]
        [ProtoMember(535)]
        [StringLength(5)]
        public virtual string BasicCurrency
        {
            get => _BasicCurrency;
            set
            {
                if (_BasicCurrency != value)
                {
                    SendPropertyChanging("BasicCurrency");
                    _BasicCurrency = value;
                    SendPropertyChanged("BasicCurrency");
                }
            }
        }
        private string _BasicCurrency;

        [SqlColumn("CURZIEL")]
        [DataMember]
        [ProtoMember(536)]
        [StringLength(5)]
        public virtual string TargetCurrency
        {
            get => _TargetCurrency;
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
        private string _TargetCurrency;

        [SqlColumn("KURS")]
        [DataMember]
        [ProtoMember(537)]
        public virtual double? ExchangeRate
        {
            get => _ExchangeRate;
            set
            {
                if (_ExchangeRate != value)
                {
                    SendPropertyChanging("ExchangeRate");
                    _ExchangeRate = value;
                    SendPropertyChanged("ExchangeRate");
                }
            }
        }
        private double? _ExchangeRate;

        [SqlColumn("NOTIZ")]
        [DataMember]
        [ProtoMember(538)]
        [StringLength(255)]
        public virtual string Title
        {
            get => _Title;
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
        private string _Title;

        [SqlColumn("PRODCODE")]
        [DataMember]
        [ProtoMember(539)]
        [StringLength(200)]
        public virtual string ProductCode
        {
            get => _ProductCode;
            set
            {
                if (_ProductCode != value)
                {
                    SendPropertyChanging("ProductCode");
                    _ProductCode = value;
                    SendPropertyChanged("ProductCode");
                }
            }
        }
        private string _ProductCode;

        [SqlColumn("VARICODE")]
        [DataMember]
        [ProtoMember(540)]
        [StringLength(200)]
        public virtual string VariantCode
        {
            get => _VariantCode;
            set
            {
                if (_VariantCode != value)
                {
                    SendPropertyChanging("VariantCode");
                    _VariantCode = value;
                    SendPropertyChanged("VariantCode");
                }
            }
        }
        private string _VariantCode;

        [SqlColumn("BUSIFIELD")]
        [DataMember]
        [ProtoMember(541)]
        public virtual int? BusinessField
        {
            get => _BusinessField;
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
        private int? _BusinessField;

        [SqlColumn("BOOLS")]
        [DataMember]
        [ProtoMember(542)]
        [StringLength(20)]
        public virtual string ProposalBoolString
        {
            get => _ProposalBoolString;
            set
            {
                if (_ProposalBoolString != value)
                {
                    SendPropertyChanging("ProposalBoolString");
                    _ProposalBoolString = value;
                    SendPropertyChanged("ProposalBoolString");
                }
            }
        }
        private string _ProposalBoolString;

        [SqlColumn("ORDERNO")]
        [DataMember]
        [ProtoMember(543)]
        [StringLength(200)]
        public virtual string OrderNumber
        {
            get => _OrderNumber;
            set
            {
                if (_OrderNumber != value)
                {
                    SendPropertyChanging("OrderNumber");
                    _OrderNumber = value;
                    SendPropertyChanged("OrderNumber");
                }
            }
        }
        private string _OrderNumber;

        [SqlColumn("SPRACHE")]
        [DataMember]
        [ProtoMember(544)]
        [StringLength(15)]
        public virtual string Language1
        {
            get => _Language1;
            set
            {
                if (_Language1 != value)
                {
                    SendPropertyChanging("Language1");
                    _Language1 = value;
                    SendPropertyChanged("Language1");
                }
            }
        }
        private string _Language1;

        [SqlColumn("COMMISNO")]
        [DataMember]
        [ProtoMember(545)]
        [StringLength(40)]
        public virtual string CommissionNumber
        {
            get => _CommissionNumber;
            set
            {
                if (_CommissionNumber != value)
                {
                    SendPropertyChanging("CommissionNumber");
                    _CommissionNumber = value;
                    SendPropertyChanged("CommissionNumber");
                }
            }
        }
        private string _CommissionNumber;

        [SqlColumn("BEARBEITER2")]
        [DataMember]
        [ProtoMember(546)]
        public virtual System.Guid? Owner2ID
        {
            get => _Owner2ID;
            set
            {
                if (_Owner2ID != value)
                {
                    SendPropertyChanging("Owner2ID");
                    _Owner2ID = value;
                    SendPropertyChanged("Owner2ID");
                }
            }
        }
        private System.Guid? _Owner2ID;

        [SqlColumn("BEARBEITER3")]
        [DataMember]
        [ProtoMember(547)]
        public virtual System.Guid? Owner3ID
        {
            get => _Owner3ID;
            set
            {
                if (_Owner3ID != value)
                {
                    SendPropertyChanging("Owner3ID");
                    _Owner3ID = value;
                    SendPropertyChanged("Owner3ID");
                }
            }
        }
        private System.Guid? _Owner3ID;

        [SqlColumn("ORDERDATU")]
        [DataMember]
        [ProtoMember(548)]
        public virtual System.DateTime? OrderDate
        {
            get => _OrderDate;
            set
            {
                if (_OrderDate != value)
                {
                    SendPropertyChanging("OrderDate");
                    _OrderDate = value;
                    SendPropertyChanged("OrderDate");
                }
            }
        }
        private System.DateTime? _OrderDate;

        [SqlColumn("LIEFDATUKU")]
        [DataMember]
        [ProtoMember(549)]
        public virtual System.DateTime? CustomerDeliveryDate
        {
            get => _CustomerDeliveryDate;
            set
            {
                if (_CustomerDeliveryDate != value)
                {
                    SendPropertyChanging("CustomerDeliveryDate");
                    _CustomerDeliveryDate = value;
                    SendPropertyChanged("CustomerDeliveryDate");
                }
            }
        }
        private System.DateTime? _CustomerDeliveryDate;

        [SqlColumn("BELHN")]
        [DataMember]
        [ProtoMember(550)]
        [StringLength(10)]
        public virtual string ProposalIDMainNumber
        {
            get => _ProposalIDMainNumber;
            set
            {
                if (_ProposalIDMainNumber != value)
                {
                    SendPropertyChanging("ProposalIDMainNumber");
                    _ProposalIDMainNumber = value;
                    SendPropertyChanged("ProposalIDMainNumber");
                }
            }
        }
        private string _ProposalIDMainNumber;

        [SqlColumn("BELNN")]
        [DataMember]
        [ProtoMember(551)]
        [StringLength(4)]
        public virtual string ProposalIDIndexNumber
        {
            get => _ProposalIDIndexNumber;
            set
            {
                if (_ProposalIDIndexNumber != value)
                {
                    SendPropertyChanging("ProposalIDIndexNumber");
                    _ProposalIDIndexNumber = value;
                    SendPropertyChanged("ProposalIDIndexNumber");
                }
            }
        }
        private string _ProposalIDIndexNumber;

        [SqlColumn("STAMM_KONTAKT_ID11")]
        [DataMember]
        [ProtoMember(552)]
        public virtual System.Guid? PersonSignature2ID
        {
            get => _PersonSignature2ID;
            set
            {
                if (_PersonSignature2ID != value)
                {
                    SendPropertyChanging("PersonSignature2ID");
                    _PersonSignature2ID = value;
                    SendPropertyChanged("PersonSignature2ID");
                }
            }
        }
        private System.Guid? _PersonSignature2ID;

        [SqlColumn("PRODUCT")]
        [DataMember]
        [ProtoMember(553)]
        public virtual int? Product
        {
            get => _Product;
            set
            {
                if (_Product != value)
                {
                    SendPropertyChanging("Product");
                    _Product = value;
                    SendPropertyChanged("Product");
                }
            }
        }
        private int? _Product;

        [SqlColumn("PROBABILITY")]
        [DataMember]
        [ProtoMember(554)]
        public virtual int? Probability
        {
            get => _Probability;
            set
            {
                if (_Probability != value)
                {
                    SendPropertyChanging("Probability");
                    _Probability = value;
                    SendPropertyChanged("Probability");
                }
            }
        }
        private int? _Probability;

        [SqlColumn("ORDERAWARD")]
        [DataMember]
        [ProtoMember(555)]
        public virtual int? OrderAward
        {
            get => _OrderAward;
            set
            {
                if (_OrderAward != value)
                {
                    SendPropertyChanging("OrderAward");
                    _OrderAward = value;
                    SendPropertyChanged("OrderAward");
                }
            }
        }
        private int? _OrderAward;

        [SqlColumn("STAMM_KONTAKT_ID10")]
        [DataMember]
        [ProtoMember(556)]
        public virtual System.Guid? PersonSignature1ID
        {
            get => _PersonSignature1ID;
            set
            {
                if (_PersonSignature1ID != value)
                {
                    SendPropertyChanging("PersonSignature1ID");
                    _PersonSignature1ID = value;
                    SendPropertyChanged("PersonSignature1ID");
                }
            }
        }
        private System.Guid? _PersonSignature1ID;

        [SqlColumn("INSTALLCTRY")]
        [DataMember]
        [ProtoMember(557)]
        public virtual int? InstallationCountry
        {
            get => _InstallationCountry;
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
        private int? _InstallationCountry;

        [SqlColumn("TECHNIKFREIGABE")]
        [DataMember]
        [ProtoMember(558)]
        public virtual bool? IsTechnicalReleased
        {
            get => _IsTechnicalReleased;
            set
            {
                if (_IsTechnicalReleased != value)
                {
                    SendPropertyChanging("IsTechnicalReleased");
                    _IsTechnicalReleased = value;
                    SendPropertyChanged("IsTechnicalReleased");
                }
            }
        }
        private bool? _IsTechnicalReleased;

        [SqlColumn("SPRACHE2")]
        [DataMember]
        [ProtoMember(559)]
        [StringLength(15)]
        public virtual string Language2
        {
            get => _Language2;
            set
            {
                if (_Language2 != value)
                {
                    SendPropertyChanging("Language2");
                    _Language2 = value;
                    SendPropertyChanged("Language2");
                }
            }
        }
        private string _Language2;

        [SqlColumn("ARCHIVE")]
        [DataMember]
        [ProtoMember(560)]
        public virtual ArchiveStatus? ArchiveStatus
        {
            get => _ArchiveStatus;
            set
            {
                if (_ArchiveStatus != value)
                {
                    SendPropertyChanging("ArchiveStatus");
                    _ArchiveStatus = value;
                    SendPropertyChanged("ArchiveStatus");
                }
            }
        }
        private ArchiveStatus? _ArchiveStatus;

        [SqlColumn("CONCURRENT")]
        [DataMember]
        [ProtoMember(561)]
        public virtual bool? HasConcurrentEngineering
        {
            get => _HasConcurrentEngineering;
            set
            {
                if (_HasConcurrentEngineering != value)
                {
                    SendPropertyChanging("HasConcurrentEngineering");
                    _HasConcurrentEngineering = value;
                    SendPropertyChanged("HasConcurrentEngineering");
                }
            }
        }
        private bool? _HasConcurrentEngineering;

        [SqlColumn("TMLOCKID")]
        [DataMember]
        [ProtoMember(562)]
        public virtual System.Guid? TravelModeLockID
        {
            get => _TravelModeLockID;
            set
            {
                if (_TravelModeLockID != value)
                {
                    SendPropertyChanging("TravelModeLockID");
                    _TravelModeLockID = value;
                    SendPropertyChanged("TravelModeLockID");
                }
            }
        }
        private System.Guid? _TravelModeLockID;

        [SqlColumn("TMLOCKED")]
        [DataMember]
        [ProtoMember(563)]
        public virtual TravelModeLockState? TravelModeLockState
        {
            get => _TravelModeLockState;
            set
            {
                if (_TravelModeLockState != value)
                {
                    SendPropertyChanging("TravelModeLockState");
                    _TravelModeLockState = value;
                    SendPropertyChanged("TravelModeLockState");
                }
            }
        }
        private TravelModeLockState? _TravelModeLockState;

        [SqlColumn("VERTRETER_KID")]
        [DataMember]
        [ProtoMember(564)]
        public virtual System.Guid? RepresentativePersonID
        {
            get => _RepresentativePersonID;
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
        private System.Guid? _RepresentativePersonID;

        [SqlColumn("VERTRETER_FID")]
        [DataMember]
        [ProtoMember(565)]
        public virtual System.Guid? RepresentativeCompanyID
        {
            get => _RepresentativeCompanyID;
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
        private System.Guid? _RepresentativeCompanyID;

        [SqlColumn("COPYPROCESSUSERID")]
        [DataMember]
        [ProtoMember(566)]
        public virtual System.Guid? CopyProcessUserID
        {
            get => _CopyProcessUserID;
            set
            {
                if (_CopyProcessUserID != value)
                {
                    SendPropertyChanging("CopyProcessUserID");
                    _CopyProcessUserID = value;
                    SendPropertyChanged("CopyProcessUserID");
                }
            }
        }
        private System.Guid? _CopyProcessUserID;

        [SqlColumn("COPYPROCESSDATE")]
        [DataMember]
        [ProtoMember(567)]
        public virtual System.DateTime? CopyProcessDate
        {
            get => _CopyProcessDate;
            set
            {
                if (_CopyProcessDate != value)
                {
                    SendPropertyChanging("CopyProcessDate");
                    _CopyProcessDate = value;
                    SendPropertyChanged("CopyProcessDate");
                }
            }
        }
        private System.DateTime? _CopyProcessDate;

        [SqlColumn("COPYPROCESSKIND")]
        [DataMember]
        [ProtoMember(568)]
        public virtual CopyProcessKind? CopyProcessKind
        {
            get => _CopyProcessKind;
            set
            {
                if (_CopyProcessKind != value)
                {
                    SendPropertyChanging("CopyProcessKind");
                    _CopyProcessKind = value;
                    SendPropertyChanged("CopyProcessKind");
                }
            }
        }
        private CopyProcessKind? _CopyProcessKind;

        [SqlColumn("FILEDATA")]
        [DataMember]
        [ProtoMember(569)]
        public virtual byte[] FileData
        {
            get => _FileData;
            set
            {
                if (_FileData != value)
                {
                    SendPropertyChanging("FileData");
                    _FileData = value;
                    SendPropertyChanged("FileData");
                }
            }
        }
        private byte[] _FileData;

        [SqlColumn("COPYPROCESSENTITY")]
        [DataMember]
        [ProtoMember(570)]
        public virtual System.Guid? CopyProcessEntity
        {
            get => _CopyProcessEntity;
            set
            {
                if (_CopyProcessEntity != value)
                {
                    SendPropertyChanging("CopyProcessEntity");
                    _CopyProcessEntity = value;
                    SendPropertyChanged("CopyProcessEntity");
                }
            }
        }
        private System.Guid? _CopyProcessEntity;

        [SqlColumn("AODISCOUNT")]
        [DataMember]
        [ProtoMember(571)]
        public virtual bool? HasPricingRequirementInheritance
        {
            get => _HasPricingRequirementInheritance;
            set
            {
                if (_HasPricingRequirementInheritance != value)
                {
                    SendPropertyChanging("HasPricingRequirementInheritance");
                    _HasPricingRequirementInheritance = value;
                    SendPropertyChanged("HasPricingRequirementInheritance");
                }
            }
        }
        private bool? _HasPricingRequirementInheritance;

        [SqlColumn("REC_DATE")]
        [DataMember]
        [ProtoMember(572)]
        public virtual System.DateTime? CreateDate
        {
            get => _CreateDate;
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
        private System.DateTime? _CreateDate;

        [SqlColumn("CHG_DATE")]
        [DataMember]
        [ProtoMember(573)]
        public virtual System.DateTime? ModifyDate
        {
            get => _ModifyDate;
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
        private System.DateTime? _ModifyDate;

        [SqlColumn("REC_USER")]
        [DataMember]
        [ProtoMember(574)]
        public virtual System.Guid? CreatorID
        {
            get => _CreatorID;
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
        private System.Guid? _CreatorID;

        [SqlColumn("CHG_USER")]
        [DataMember]
        [ProtoMember(575)]
        public virtual System.Guid? ModifierID
        {
            get => _ModifierID;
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
        private System.Guid? _ModifierID;

        [SqlColumn("INCOCTRY")]
        [DataMember]
        [ProtoMember(576)]
        public virtual int? IncoCountry
        {
            get => _IncoCountry;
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
        private int? _IncoCountry;

        [SqlColumn("INCOTERMS")]
        [DataMember]
        [ProtoMember(577)]
        public virtual int? IncoTerms
        {
            get => _IncoTerms;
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
        private int? _IncoTerms;

        [SqlColumn("INCOTOLOC")]
        [DataMember]
        [ProtoMember(578)]
        public virtual int? IncoToLocation
        {
            get => _IncoToLocation;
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
        private int? _IncoToLocation;

        [SqlColumn("INCOTERMSBASE")]
        [DataMember]
        [ProtoMember(579)]
        public virtual int? BasicIncoTerms
        {
            get => _BasicIncoTerms;
            set
            {
                if (_BasicIncoTerms != value)
                {
                    SendPropertyChanging("BasicIncoTerms");
                    _BasicIncoTerms = value;
                    SendPropertyChanged("BasicIncoTerms");
                }
            }
        }
        private int? _BasicIncoTerms;

        [SqlColumn("INCOTOLOCBASE")]
        [DataMember]
        [ProtoMember(580)]
        public virtual int? BasicIncoToLocation
        {
            get => _BasicIncoToLocation;
            set
            {
                if (_BasicIncoToLocation != value)
                {
                    SendPropertyChanging("BasicIncoToLocation");
                    _BasicIncoToLocation = value;
                    SendPropertyChanged("BasicIncoToLocation");
                }
            }
        }
        private int? _BasicIncoToLocation;

        [SqlColumn("SHOWINCOTERMS")]
        [DataMember]
        [ProtoMember(581)]
        public virtual bool? ShowIncoTerms
        {
            get => _ShowIncoTerms;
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
        private bool? _ShowIncoTerms;

        [SqlColumn("COMPONENTCOUNT")]
        [DataMember]
        [ProtoMember(582)]
        public virtual int? ComponentCount
        {
            get => _ComponentCount;
            set
            {
                if (_ComponentCount != value)
                {
                    SendPropertyChanging("ComponentCount");
                    _ComponentCount = value;
                    SendPropertyChanged("ComponentCount");
                }
            }
        }
        private int? _ComponentCount;

        [SqlColumn("BELTN")]
        [DataMember]
        [ProtoMember(583)]
        public virtual int? ProposalIDTrackNumber
        {
            get => _ProposalIDTrackNumber;
            set
            {
                if (_ProposalIDTrackNumber != value)
                {
                    SendPropertyChanging("ProposalIDTrackNumber");
                    _ProposalIDTrackNumber = value;
                    SendPropertyChanged("ProposalIDTrackNumber");
                }
            }
        }
        private int? _ProposalIDTrackNumber;

        [SqlColumn("COMPRESSED")]
        [DataMember]
        [ProtoMember(584)]
        public virtual bool? Compressed
        {
            get => _Compressed;

            set
            {
                if (_Compressed != value)
                {
                    SendPropertyChanging("Compressed");
                    _Compressed = value;
                    SendPropertyChanged("Compressed");
                }
            }
        }
        private bool? _Compressed;

        [SqlColumn("EXTERNALID")]
        [DataMember]
        [ProtoMember(585)]
        [StringLength(50)]
        public virtual string ExternalId
        {
            get => _ExternalId;

            set
            {
                if (_ExternalId != value)
                {
                    SendPropertyChanging("ExternalId");
                    _ExternalId = value;
                    SendPropertyChanged("ExternalId");
                }
            }
        }
        private string _ExternalId;

        [SqlColumn("VALUESOURCES")]
        [DataMember]
        [ProtoMember(586)]
        [StringLength(30)]
        public virtual string ValueSources
        {
            get => _ValueSources;

            set
            {
                if (_ValueSources != value)
                {
                    SendPropertyChanging("ValueSources");
                    _ValueSources = value;
                    SendPropertyChanged("ValueSources");
                }
            }
        }
        private string _ValueSources;

        [SqlColumn("SYS_PROFILE_ID")]
        [DataMember]
        [ProtoMember(587)]
        public virtual Guid? ProfileID
        {
            get => _ProfileID;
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
        private Guid? _ProfileID;

        [SqlColumn("SWITCHES")]
        [DataMember]
        [ProtoMember(588)]
        [Required]
        public ProposalSwitch Switches
        {
            get => _Switches;
            set
            {
                if (_Switches != value)
                {
                    SendPropertyChanging("Switches");
                    _Switches = value;
                    SendPropertyChanged("Switches");
                }
            }
        }
        private ProposalSwitch _Switches;
        #endregion

        #region Relationships

        [DataMember]
        [ProtoMember(5089)]
        public virtual IList<ConfigurationItem> Configuration
        {
            get => _Configuration;
            set => _Configuration = value;
        }
        private IList<ConfigurationItem> _Configuration;

        [DataMember]
        [ProtoMember(5090)]
        public virtual LBUser Owner1
        {
            get => _Owner1;

            set
            {
                if (_Owner1 != value)
                {
                    SendPropertyChanging("Owner1");
                    _Owner1 = value;
                    SendPropertyChanged("Owner1");
                }
            }
        }
        private LBUser _Owner1;

        [DataMember]
        [ProtoMember(5091)]
        public virtual LBUser Owner2
        {
            get => _Owner2;

            set
            {
                if (_Owner2 != value)
                {
                    SendPropertyChanging("Owner2");
                    _Owner2 = value;
                    SendPropertyChanged("Owner2");
                }
            }
        }
        private LBUser _Owner2;

        [DataMember]
        [ProtoMember(5092)]
        public virtual Project Project
        {
            get => _Project;

            set
            {
                if (_Project != value)
                {
                    SendPropertyChanging("Project");
                    _Project = value;
                    SendPropertyChanged("Project");
                }
            }
        }
        private Project _Project;

        [DataMember]
        [ProtoMember(5093)]
        public virtual CompanyItem Company1
        {
            get => _Company1;

            set
            {
                if (_Company1 != value)
                {
                    SendPropertyChanging("Company1");
                    _Company1 = value;
                    SendPropertyChanged("Company1");
                }
            }
        }
        private CompanyItem _Company1;

        [DataMember]
        [ProtoMember(5094)]
        public virtual CompanyItem Company2
        {
            get => _Company2;

            set
            {
                if (_Company2 != value)
                {
                    SendPropertyChanging("Company2");
                    _Company2 = value;
                    SendPropertyChanged("Company2");
                }
            }
        }
        private CompanyItem _Company2;

        [DataMember]
        [ProtoMember(5095)]
        public virtual CompanyItem Company3
        {
            get => _Company3;

            set
            {
                if (_Company3 != value)
                {
                    SendPropertyChanging("Company3");
                    _Company3 = value;
                    SendPropertyChanged("Company3");
                }
            }
        }
        private CompanyItem _Company3;

        [DataMember]
        [ProtoMember(5096)]
        public virtual CompanyItem Company4
        {
            get => _Company4;

            set
            {
                if (_Company4 != value)
                {
                    SendPropertyChanging("Company4");
                    _Company4 = value;
                    SendPropertyChanged("Company4");
                }
            }
        }
        private CompanyItem _Company4;

        [DataMember]
        [ProtoMember(5097)]
        public virtual CompanyItem RepresentativeCompany
        {
            get => _RepresentativeCompany;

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
        private CompanyItem _RepresentativeCompany;

        [DataMember]
        [ProtoMember(5098)]
        public virtual PersonItem Person1
        {
            get => _Person1;

            set
            {
                if (_Person1 != value)
                {
                    SendPropertyChanging("Person1");
                    _Person1 = value;
                    SendPropertyChanged("Person1");
                }
            }
        }
        private PersonItem _Person1;

        [DataMember]
        [ProtoMember(5099)]
        public virtual PersonItem PersonSignature1
        {
            get => _PersonSignature1;

            set
            {
                if (_PersonSignature1 != value)
                {
                    SendPropertyChanging("PersonSignature1");
                    _PersonSignature1 = value;
                    SendPropertyChanged("PersonSignature1");
                }
            }
        }
        private PersonItem _PersonSignature1;

        [DataMember]
        [ProtoMember(5100)]
        public virtual PersonItem PersonSignature2
        {
            get => _PersonSignature2;

            set
            {
                if (_PersonSignature2 != value)
                {
                    SendPropertyChanging("PersonSignature2");
                    _PersonSignature2 = value;
                    SendPropertyChanged("PersonSignature2");
                }
            }
        }
        private PersonItem _PersonSignature2;

        [DataMember]
        [ProtoMember(5101)]
        public virtual PersonItem Person2
        {
            get => _Person2;

            set
            {
                if (_Person2 != value)
                {
                    SendPropertyChanging("Person2");
                    _Person2 = value;
                    SendPropertyChanged("Person2");
                }
            }
        }
        private PersonItem _Person2;

        [DataMember]
        [ProtoMember(5102)]
        public virtual PersonItem Person3
        {
            get => _Person3;

            set
            {
                if (_Person3 != value)
                {
                    SendPropertyChanging("Person3");
                    _Person3 = value;
                    SendPropertyChanged("Person3");
                }
            }
        }
        private PersonItem _Person3;

        [DataMember]
        [ProtoMember(5103)]
        public virtual PersonItem Person4
        {
            get => _Person4;

            set
            {
                if (_Person4 != value)
                {
                    SendPropertyChanging("Person4");
                    _Person4 = value;
                    SendPropertyChanged("Person4");
                }
            }
        }
        private PersonItem _Person4;

        [DataMember]
        [ProtoMember(5104)]
        public virtual PersonItem RepresentativePerson
        {
            get => _RepresentativePerson;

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
        private PersonItem _RepresentativePerson;

        [DataMember]
        [ProtoMember(5105)]
        public virtual LBUser Owner3
        {
            get => _Owner3;

            set
            {
                if (_Owner3 != value)
                {
                    SendPropertyChanging("Owner3");
                    _Owner3 = value;
                    SendPropertyChanged("Owner3");
                }
            }
        }
        private LBUser _Owner3;

        [DataMember]
        [ProtoMember(5106)]
        public virtual IList<ProposalCustomValues> CustomDefinitions
        {
            get => _CustomDefinitions;
            set => _CustomDefinitions = value;
        }
        private IList<ProposalCustomValues> _CustomDefinitions;

        [DataMember]
        [ProtoMember(5107)]
        public virtual IList<GlobalAttribute> GlobalAttributes
        {
            get => _GlobalAttributes;
            set => _GlobalAttributes = value;
        }
        private IList<GlobalAttribute> _GlobalAttributes;

        [DataMember]
        [ProtoMember(5108)]
        public virtual IList<LocalAttribute> LocalAttributes
        {
            get => _LocalAttributes;
            set => _LocalAttributes = value;
        }
        private IList<LocalAttribute> _LocalAttributes;

        [DataMember]
        [ProtoMember(5109)]
        public virtual IList<FavoriteProposal> FavoriteProposal
        {
            get => _FavoriteProposal;
            set => _FavoriteProposal = value;
        }
        private IList<FavoriteProposal> _FavoriteProposal;

        [DataMember]
        [ProtoMember(5110)]
        public virtual IList<ProposalText> ProposalText
        {
            get => _ProposalText;
            set => _ProposalText = value;
        }
        private IList<ProposalText> _ProposalText;

        [DataMember]
        [ProtoMember(5111)]
        public virtual IList<ProposalDocument> ProposalDocuments
        {
            get => _ProposalDocuments;
            set => _ProposalDocuments = value;
        }
        private IList<ProposalDocument> _ProposalDocuments;

        [DataMember]
        [ProtoMember(5112)]
        public virtual ProposalData LongTitle
        {
            get => _LongTitle;

            set
            {
                if (_LongTitle != value)
                {
                    SendPropertyChanging("LongTitle");
                    _LongTitle = value;
                    SendPropertyChanged("LongTitle");
                }
            }
        }
        private ProposalData _LongTitle;

        [DataMember]
        [ProtoMember(5113)]
        public virtual RegionProfile Profile
        {
            get => _Profile;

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
        private RegionProfile _Profile;

        [DataMember]
        [ProtoMember(5114)]
        public virtual IList<ProposalUserAccess> ProposalUserAccess
        {
            get => _ProposalUserAccess;
            set => _ProposalUserAccess = value;
        }
        private IList<ProposalUserAccess> _ProposalUserAccess;

        [DataMember]
        [ProtoMember(5115)]
        public virtual LBUser Creator
        {
            get => _Creator;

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
        private LBUser _Creator;

        [DataMember]
        [ProtoMember(5116)]
        public virtual LBUser Modifier
        {
            get => _Modifier;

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
        private LBUser _Modifier;
        #endregion

        #endregion

        #region INotifyPropertyChanging Members

        public event PropertyChangingEventHandler PropertyChanging;

        protected virtual void SendPropertyChanging()
        {
            if (PropertyChanging != null)
                PropertyChanging(this, emptyChangingEventArgs);
        }
        protected virtual void SendPropertyChanging(String propertyName)
        {
            if (PropertyChanging != null)
                PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
        }
        #endregion

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void SendPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

    }
}

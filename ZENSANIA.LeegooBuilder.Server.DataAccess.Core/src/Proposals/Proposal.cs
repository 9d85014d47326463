/*
 * Holds one proposal row of the KONFIG_BELEG table as a serializable object. Each column is stored
 * in a public field and exposed through a property that carries the same column mapping. Each
 * mapped setter follows one sequence. It ignores a value equal to the current one. Otherwise it
 * raises PropertyChanging, hands the old value to the ObjectChangeTracker, stores the new value
 * and calls SendPropertyChanged, which marks the tracker Modified unless the record is Added or
 * Deleted and then raises PropertyChanged. The tracker is created on first use, re-linked to the
 * instance after deserialization, and its tracking flag is switched off and restored by nested
 * BeginUpdate and EndUpdate calls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals
{
	/// <summary>
	/// The Proposal record (table KONFIG_BELEG) with change tracking; columns are mapped by the DatabaseFieldMapping attributes.
	/// </summary>
	[DataContract]
	[DatabaseTableMapping("KONFIG_BELEG")]
	public partial class Proposal : ICompressedFileData, IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields
	{
		/// <summary>
		/// Plain property over a public field with no column mapping. It bypasses the change
		/// tracker and both events, so setting it never marks the record Modified. It is still a
		/// DataMember and travels with the serialized object. It is not tied to the Creator Guid,
		/// and changing one leaves the other as it was.
		/// </summary>
		public string _CreatorName;
		[DataMember]
		public string CreatorName { get => _CreatorName; set => _CreatorName = value; }

		/// <summary>
		/// Like CreatorName, this is serialized but neither mapped to a column nor tracked, and it
		/// is independent of the Modifier Guid.
		/// </summary>
		public string _ModifierName;
		[DataMember]
		public string ModifierName { get => _ModifierName; set => _ModifierName = value; }

		/// <summary>
		/// Every column appears twice, on the public backing field and on the property, with the
		/// same DbField name. Code that writes a field directly, for example _InternalProposalID =
		/// x, skips both events, the original-value record and the state change that the property
		/// setter performs. This is the only member marked IsPrimaryKey, and as a non-nullable Guid
		/// it holds Guid.Empty until assigned.
		/// </summary>
		[DatabaseFieldMapping(DbField = "KONFIG_BELEG_ID", IsPrimaryKey = true)]
		public Guid _InternalProposalID;
		[DatabaseFieldMapping(DbField = "KONFIG_BELEG_ID", IsPrimaryKey = true)]
		[DataMember]
		public Guid InternalProposalID
		{
			get => _InternalProposalID;
			set
			{
				// The guard turns an assignment of the current value into a no-op: no events, no
				// original value recorded and no state change. Guid equality compares values, so a
				// Guid parsed again from the same text counts as unchanged.
				if (_InternalProposalID != value)
				{
					// PropertyChanging fires before anything is written, so handlers still read
					// the old value through the getter.
					SendPropertyChanging(nameof(InternalProposalID));
					// The old value has to be passed before the assignment on the next line,
					// because afterwards only the new value is left in the field. Every setter
					// keeps this order: Changing, record, assign, Changed.
					ChangeTracker.RecordOriginalValue(nameof(InternalProposalID), _InternalProposalID);
					_InternalProposalID = value;
					// Calling SendPropertyChanged last lets it update the tracker state before
					// subscribers run, so a PropertyChanged handler already sees the record marked
					// Modified unless it is Added or Deleted.
					SendPropertyChanged(nameof(InternalProposalID));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "LFDNR")]
		public string _LFDNR;
		[DatabaseFieldMapping(DbField = "LFDNR")]
		[DataMember]
		public string LFDNR
		{
			get => _LFDNR;
			set
			{
				if (_LFDNR != value)
				{
					SendPropertyChanging(nameof(LFDNR));
					ChangeTracker.RecordOriginalValue(nameof(LFDNR), _LFDNR);
					_LFDNR = value;
					SendPropertyChanged(nameof(LFDNR));
				}
			}
		}

		/// <summary>
		/// Text identifier in column BELEGID, separate from the Guid key InternalProposalID;
		/// changing either one leaves the other untouched.
		/// </summary>
		[DatabaseFieldMapping(DbField = "BELEGID")]
		public string _ProposalID;
		[DatabaseFieldMapping(DbField = "BELEGID")]
		[DataMember]
		public string ProposalID
		{
			get => _ProposalID;
			set
			{
				if (_ProposalID != value)
				{
					SendPropertyChanging(nameof(ProposalID));
					ChangeTracker.RecordOriginalValue(nameof(ProposalID), _ProposalID);
					_ProposalID = value;
					SendPropertyChanged(nameof(ProposalID));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "KONFIG_PROJEKT_ID")]
		public Guid? _ProjectID;
		[DatabaseFieldMapping(DbField = "KONFIG_PROJEKT_ID")]
		[DataMember]
		public Guid? ProjectID
		{
			get => _ProjectID;
			set
			{
				// Nullable comparison is lifted: null to null is no change, while null to a value
				// or a value to null is a change. Example: ProjectID is null and is set to null,
				// so nothing happens. It is then set to some Guid g, so PropertyChanging fires,
				// null is recorded as the original, g is stored and PropertyChanged fires. Setting
				// g a second time is ignored.
				if (_ProjectID != value)
				{
					SendPropertyChanging(nameof(ProjectID));
					ChangeTracker.RecordOriginalValue(nameof(ProjectID), _ProjectID);
					_ProjectID = value;
					SendPropertyChanged(nameof(ProjectID));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "BELEGART")]
		public int? _ProposalType;
		[DatabaseFieldMapping(DbField = "BELEGART")]
		[DataMember]
		public int? ProposalType
		{
			get => _ProposalType;
			set
			{
				if (_ProposalType != value)
				{
					SendPropertyChanging(nameof(ProposalType));
					ChangeTracker.RecordOriginalValue(nameof(ProposalType), _ProposalType);
					_ProposalType = value;
					SendPropertyChanged(nameof(ProposalType));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "BELEGIDURS")]
		public string _ProposalIDOrigin;
		[DatabaseFieldMapping(DbField = "BELEGIDURS")]
		[DataMember]
		public string ProposalIDOrigin
		{
			get => _ProposalIDOrigin;
			set
			{
				if (_ProposalIDOrigin != value)
				{
					SendPropertyChanging(nameof(ProposalIDOrigin));
					ChangeTracker.RecordOriginalValue(nameof(ProposalIDOrigin), _ProposalIDOrigin);
					_ProposalIDOrigin = value;
					SendPropertyChanged(nameof(ProposalIDOrigin));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "AUFTRPROGPRZ")]
		public double? _OrderVolumePercent;
		[DatabaseFieldMapping(DbField = "AUFTRPROGPRZ")]
		[DataMember]
		public double? OrderVolumePercent
		{
			get => _OrderVolumePercent;
			set
			{
				// For double? the comparison is exact. Assigning 0.1 + 0.2 over a stored 0.3
				// differs in the last bit, so it counts as a change, raises both events and
				// records 0.3 as the original.
				if (_OrderVolumePercent != value)
				{
					SendPropertyChanging(nameof(OrderVolumePercent));
					ChangeTracker.RecordOriginalValue(nameof(OrderVolumePercent), _OrderVolumePercent);
					_OrderVolumePercent = value;
					SendPropertyChanged(nameof(OrderVolumePercent));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "AUFTRPROGVOL")]
		public double? _OrderVolume;
		[DatabaseFieldMapping(DbField = "AUFTRPROGVOL")]
		[DataMember]
		public double? OrderVolume
		{
			get => _OrderVolume;
			set
			{
				if (_OrderVolume != value)
				{
					SendPropertyChanging(nameof(OrderVolume));
					ChangeTracker.RecordOriginalValue(nameof(OrderVolume), _OrderVolume);
					_OrderVolume = value;
					SendPropertyChanged(nameof(OrderVolume));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "AUFTRPROGWAR")]
		public double? _OrderProbability;
		[DatabaseFieldMapping(DbField = "AUFTRPROGWAR")]
		[DataMember]
		public double? OrderProbability
		{
			get => _OrderProbability;
			set
			{
				if (_OrderProbability != value)
				{
					SendPropertyChanging(nameof(OrderProbability));
					ChangeTracker.RecordOriginalValue(nameof(OrderProbability), _OrderProbability);
					_OrderProbability = value;
					SendPropertyChanged(nameof(OrderProbability));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "AUFTTRPROGCUR")]
		public string _OrderVolumeCurrency;
		[DatabaseFieldMapping(DbField = "AUFTTRPROGCUR")]
		[DataMember]
		public string OrderVolumeCurrency
		{
			get => _OrderVolumeCurrency;
			set
			{
				// String != is an ordinal, case-sensitive comparison, so replacing "EUR" with
				// "eur" counts as a change. Null and "" are also treated as different values.
				if (_OrderVolumeCurrency != value)
				{
					SendPropertyChanging(nameof(OrderVolumeCurrency));
					ChangeTracker.RecordOriginalValue(nameof(OrderVolumeCurrency), _OrderVolumeCurrency);
					_OrderVolumeCurrency = value;
					SendPropertyChanged(nameof(OrderVolumeCurrency));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "FCARDATU")]
		public DateTime? _OrderDateForecast;
		[DatabaseFieldMapping(DbField = "FCARDATU")]
		[DataMember]
		public DateTime? OrderDateForecast
		{
			get => _OrderDateForecast;
			set
			{
				// DateTime equality compares ticks only and ignores Kind. Assigning a value with
				// the same tick count but DateTimeKind.Utc over a stored Local value is therefore
				// ignored, and the stored Kind stays as it was.
				if (_OrderDateForecast != value)
				{
					SendPropertyChanging(nameof(OrderDateForecast));
					ChangeTracker.RecordOriginalValue(nameof(OrderDateForecast), _OrderDateForecast);
					_OrderDateForecast = value;
					SendPropertyChanged(nameof(OrderDateForecast));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "STATUSFIXED")]
		public int? _StatusFixed;
		[DatabaseFieldMapping(DbField = "STATUSFIXED")]
		[DataMember]
		public int? StatusFixed
		{
			get => _StatusFixed;
			set
			{
				if (_StatusFixed != value)
				{
					SendPropertyChanging(nameof(StatusFixed));
					ChangeTracker.RecordOriginalValue(nameof(StatusFixed), _StatusFixed);
					_StatusFixed = value;
					SendPropertyChanged(nameof(StatusFixed));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "STATUSBA")]
		public int? _StatusBA;
		[DatabaseFieldMapping(DbField = "STATUSBA")]
		[DataMember]
		public int? StatusBA
		{
			get => _StatusBA;
			set
			{
				if (_StatusBA != value)
				{
					SendPropertyChanging(nameof(StatusBA));
					ChangeTracker.RecordOriginalValue(nameof(StatusBA), _StatusBA);
					_StatusBA = value;
					SendPropertyChanged(nameof(StatusBA));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "STATUSGK")]
		public int? _StatusGK;
		[DatabaseFieldMapping(DbField = "STATUSGK")]
		[DataMember]
		public int? StatusGK
		{
			get => _StatusGK;
			set
			{
				if (_StatusGK != value)
				{
					SendPropertyChanging(nameof(StatusGK));
					ChangeTracker.RecordOriginalValue(nameof(StatusGK), _StatusGK);
					_StatusGK = value;
					SendPropertyChanged(nameof(StatusGK));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "STATUSLK")]
		public Guid? _StatusLK;
		[DatabaseFieldMapping(DbField = "STATUSLK")]
		[DataMember]
		public Guid? StatusLK
		{
			get => _StatusLK;
			set
			{
				if (_StatusLK != value)
				{
					SendPropertyChanging(nameof(StatusLK));
					ChangeTracker.RecordOriginalValue(nameof(StatusLK), _StatusLK);
					_StatusLK = value;
					SendPropertyChanged(nameof(StatusLK));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "VALIDKENN")]
		public string _Validity;
		[DatabaseFieldMapping(DbField = "VALIDKENN")]
		[DataMember]
		public string Validity
		{
			get => _Validity;
			set
			{
				if (_Validity != value)
				{
					SendPropertyChanging(nameof(Validity));
					ChangeTracker.RecordOriginalValue(nameof(Validity), _Validity);
					_Validity = value;
					SendPropertyChanged(nameof(Validity));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "BEARBEITER")]
		public Guid? _Owner1ID;
		[DatabaseFieldMapping(DbField = "BEARBEITER")]
		[DataMember]
		public Guid? Owner1ID
		{
			get => _Owner1ID;
			set
			{
				if (_Owner1ID != value)
				{
					SendPropertyChanging(nameof(Owner1ID));
					ChangeTracker.RecordOriginalValue(nameof(Owner1ID), _Owner1ID);
					_Owner1ID = value;
					SendPropertyChanged(nameof(Owner1ID));
				}
			}
		}

		/// <summary>
		/// Company and person slots 1 to 4 are independent columns, and the setters do not check
		/// that a person belongs to the company in the same slot. Only slots 3 and 4 have a Role
		/// column in this class.
		/// </summary>
		[DatabaseFieldMapping(DbField = "STAMM_FIRMA_ID1")]
		public Guid? _Company1ID;
		[DatabaseFieldMapping(DbField = "STAMM_FIRMA_ID1")]
		[DataMember]
		public Guid? Company1ID
		{
			get => _Company1ID;
			set
			{
				if (_Company1ID != value)
				{
					SendPropertyChanging(nameof(Company1ID));
					ChangeTracker.RecordOriginalValue(nameof(Company1ID), _Company1ID);
					_Company1ID = value;
					SendPropertyChanged(nameof(Company1ID));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "STAMM_KONTAKT_ID1")]
		public Guid? _Person1ID;
		[DatabaseFieldMapping(DbField = "STAMM_KONTAKT_ID1")]
		[DataMember]
		public Guid? Person1ID
		{
			get => _Person1ID;
			set
			{
				if (_Person1ID != value)
				{
					SendPropertyChanging(nameof(Person1ID));
					ChangeTracker.RecordOriginalValue(nameof(Person1ID), _Person1ID);
					_Person1ID = value;
					SendPropertyChanged(nameof(Person1ID));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "STAMM_FIRMA_ID2")]
		public Guid? _Company2ID;
		[DatabaseFieldMapping(DbField = "STAMM_FIRMA_ID2")]
		[DataMember]
		public Guid? Company2ID
		{
			get => _Company2ID;
			set
			{
				if (_Company2ID != value)
				{
					SendPropertyChanging(nameof(Company2ID));
					ChangeTracker.RecordOriginalValue(nameof(Company2ID), _Company2ID);
					_Company2ID = value;
					SendPropertyChanged(nameof(Company2ID));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "STAMM_KONTAKT_ID2")]
		public Guid? _Person2ID;
		[DatabaseFieldMapping(DbField = "STAMM_KONTAKT_ID2")]
		[DataMember]
		public Guid? Person2ID
		{
			get => _Person2ID;
			set
			{
				if (_Person2ID != value)
				{
					SendPropertyChanging(nameof(Person2ID));
					ChangeTracker.RecordOriginalValue(nameof(Person2ID), _Person2ID);
					_Person2ID = value;
					SendPropertyChanged(nameof(Person2ID));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "STAMM_FIRMA_ID3")]
		public Guid? _Company3ID;
		[DatabaseFieldMapping(DbField = "STAMM_FIRMA_ID3")]
		[DataMember]
		public Guid? Company3ID
		{
			get => _Company3ID;
			set
			{
				if (_Company3ID != value)
				{
					SendPropertyChanging(nameof(Company3ID));
					ChangeTracker.RecordOriginalValue(nameof(Company3ID), _Company3ID);
					_Company3ID = value;
					SendPropertyChanged(nameof(Company3ID));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "STAMM_KONTAKT_ID3")]
		public Guid? _Person3ID;
		[DatabaseFieldMapping(DbField = "STAMM_KONTAKT_ID3")]
		[DataMember]
		public Guid? Person3ID
		{
			get => _Person3ID;
			set
			{
				if (_Person3ID != value)
				{
					SendPropertyChanging(nameof(Person3ID));
					ChangeTracker.RecordOriginalValue(nameof(Person3ID), _Person3ID);
					_Person3ID = value;
					SendPropertyChanged(nameof(Person3ID));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "ROLLE3")]
		public int? _Role3;
		[DatabaseFieldMapping(DbField = "ROLLE3")]
		[DataMember]
		public int? Role3
		{
			get => _Role3;
			set
			{
				if (_Role3 != value)
				{
					SendPropertyChanging(nameof(Role3));
					ChangeTracker.RecordOriginalValue(nameof(Role3), _Role3);
					_Role3 = value;
					SendPropertyChanged(nameof(Role3));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "STAMM_FIRMA_ID4")]
		public Guid? _Company4ID;
		[DatabaseFieldMapping(DbField = "STAMM_FIRMA_ID4")]
		[DataMember]
		public Guid? Company4ID
		{
			get => _Company4ID;
			set
			{
				if (_Company4ID != value)
				{
					SendPropertyChanging(nameof(Company4ID));
					ChangeTracker.RecordOriginalValue(nameof(Company4ID), _Company4ID);
					_Company4ID = value;
					SendPropertyChanged(nameof(Company4ID));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "STAMM_KONTAKT_ID4")]
		public Guid? _Person4ID;
		[DatabaseFieldMapping(DbField = "STAMM_KONTAKT_ID4")]
		[DataMember]
		public Guid? Person4ID
		{
			get => _Person4ID;
			set
			{
				if (_Person4ID != value)
				{
					SendPropertyChanging(nameof(Person4ID));
					ChangeTracker.RecordOriginalValue(nameof(Person4ID), _Person4ID);
					_Person4ID = value;
					SendPropertyChanged(nameof(Person4ID));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "ROLLE4")]
		public int? _Role4;
		[DatabaseFieldMapping(DbField = "ROLLE4")]
		[DataMember]
		public int? Role4
		{
			get => _Role4;
			set
			{
				if (_Role4 != value)
				{
					SendPropertyChanging(nameof(Role4));
					ChangeTracker.RecordOriginalValue(nameof(Role4), _Role4);
					_Role4 = value;
					SendPropertyChanged(nameof(Role4));
				}
			}
		}

		/// <summary>
		/// ERSTDATUM is a different column from REC_DATE behind CreateDate further down. The two
		/// are set independently, and neither setter updates the other.
		/// </summary>
		[DatabaseFieldMapping(DbField = "ERSTDATUM")]
		public DateTime? _CreationDate;
		[DatabaseFieldMapping(DbField = "ERSTDATUM")]
		[DataMember]
		public DateTime? CreationDate
		{
			get => _CreationDate;
			set
			{
				if (_CreationDate != value)
				{
					SendPropertyChanging(nameof(CreationDate));
					ChangeTracker.RecordOriginalValue(nameof(CreationDate), _CreationDate);
					_CreationDate = value;
					SendPropertyChanged(nameof(CreationDate));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "ANFRDATUM")]
		public DateTime? _InquiryDate;
		[DatabaseFieldMapping(DbField = "ANFRDATUM")]
		[DataMember]
		public DateTime? InquiryDate
		{
			get => _InquiryDate;
			set
			{
				if (_InquiryDate != value)
				{
					SendPropertyChanging(nameof(InquiryDate));
					ChangeTracker.RecordOriginalValue(nameof(InquiryDate), _InquiryDate);
					_InquiryDate = value;
					SendPropertyChanged(nameof(InquiryDate));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "WVDATUM")]
		public DateTime? _ResubmissionDate;
		[DatabaseFieldMapping(DbField = "WVDATUM")]
		[DataMember]
		public DateTime? ResubmissionDate
		{
			get => _ResubmissionDate;
			set
			{
				if (_ResubmissionDate != value)
				{
					SendPropertyChanging(nameof(ResubmissionDate));
					ChangeTracker.RecordOriginalValue(nameof(ResubmissionDate), _ResubmissionDate);
					_ResubmissionDate = value;
					SendPropertyChanged(nameof(ResubmissionDate));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "BFDATUM")]
		public DateTime? _CommitmentDate;
		[DatabaseFieldMapping(DbField = "BFDATUM")]
		[DataMember]
		public DateTime? CommitmentDate
		{
			get => _CommitmentDate;
			set
			{
				if (_CommitmentDate != value)
				{
					SendPropertyChanging(nameof(CommitmentDate));
					ChangeTracker.RecordOriginalValue(nameof(CommitmentDate), _CommitmentDate);
					_CommitmentDate = value;
					SendPropertyChanged(nameof(CommitmentDate));
				}
			}
		}

		/// <summary>
		/// Free text in LIEFDATU, held as a string, alongside the DateTime? CustomerDeliveryDate in
		/// LIEFDATUKU; the two are not synchronized here.
		/// </summary>
		[DatabaseFieldMapping(DbField = "LIEFDATU")]
		public string _CustomerDeliveryDateInfo;
		[DatabaseFieldMapping(DbField = "LIEFDATU")]
		[DataMember]
		public string CustomerDeliveryDateInfo
		{
			get => _CustomerDeliveryDateInfo;
			set
			{
				if (_CustomerDeliveryDateInfo != value)
				{
					SendPropertyChanging(nameof(CustomerDeliveryDateInfo));
					ChangeTracker.RecordOriginalValue(nameof(CustomerDeliveryDateInfo), _CustomerDeliveryDateInfo);
					_CustomerDeliveryDateInfo = value;
					SendPropertyChanged(nameof(CustomerDeliveryDateInfo));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "REFDATUM")]
		public DateTime? _ReferenceDate;
		[DatabaseFieldMapping(DbField = "REFDATUM")]
		[DataMember]
		public DateTime? ReferenceDate
		{
			get => _ReferenceDate;
			set
			{
				if (_ReferenceDate != value)
				{
					SendPropertyChanging(nameof(ReferenceDate));
					ChangeTracker.RecordOriginalValue(nameof(ReferenceDate), _ReferenceDate);
					_ReferenceDate = value;
					SendPropertyChanged(nameof(ReferenceDate));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "FREIGDATUM")]
		public DateTime? _ReleaseDate;
		[DatabaseFieldMapping(DbField = "FREIGDATUM")]
		[DataMember]
		public DateTime? ReleaseDate
		{
			get => _ReleaseDate;
			set
			{
				if (_ReleaseDate != value)
				{
					SendPropertyChanging(nameof(ReleaseDate));
					ChangeTracker.RecordOriginalValue(nameof(ReleaseDate), _ReleaseDate);
					_ReleaseDate = value;
					SendPropertyChanged(nameof(ReleaseDate));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "CURBASIS")]
		public string _BasicCurrency;
		[DatabaseFieldMapping(DbField = "CURBASIS")]
		[DataMember]
		public string BasicCurrency
		{
			get => _BasicCurrency;
			set
			{
				// BasicCurrency raises only the ordinary notifications on change; unlike
				// TargetCurrency, its setter makes no extra call.
				if (_BasicCurrency != value)
				{
					SendPropertyChanging(nameof(BasicCurrency));
					ChangeTracker.RecordOriginalValue(nameof(BasicCurrency), _BasicCurrency);
					_BasicCurrency = value;
					SendPropertyChanged(nameof(BasicCurrency));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "CURZIEL")]
		public string _TargetCurrency;
		[DatabaseFieldMapping(DbField = "CURZIEL")]
		[DataMember]
		public string TargetCurrency
		{
			get => _TargetCurrency;
			set
			{
				if (_TargetCurrency != value)
				{
					SendPropertyChanging(nameof(TargetCurrency));
					ChangeTracker.RecordOriginalValue(nameof(TargetCurrency), _TargetCurrency);
					_TargetCurrency = value;
					SendPropertyChanged(nameof(TargetCurrency));
					// Runs only when TargetCurrency really changed, and only after
					// PropertyChanged. Whatever SendTargetCurrencyChanged does therefore sees the
					// new value stored and the tracker state already updated.
					SendTargetCurrencyChanged();
				}
			}
		}

		[DatabaseFieldMapping(DbField = "KURS")]
		public double? _ExchangeRate;
		[DatabaseFieldMapping(DbField = "KURS")]
		[DataMember]
		public double? ExchangeRate
		{
			get => _ExchangeRate;
			set
			{
				// ExchangeRate is stored exactly as given; this setter does not read or touch
				// either currency field.
				if (_ExchangeRate != value)
				{
					SendPropertyChanging(nameof(ExchangeRate));
					ChangeTracker.RecordOriginalValue(nameof(ExchangeRate), _ExchangeRate);
					_ExchangeRate = value;
					SendPropertyChanged(nameof(ExchangeRate));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "NOTIZ")]
		public string _Title;
		[DatabaseFieldMapping(DbField = "NOTIZ")]
		[DataMember]
		public string Title
		{
			get => _Title;
			set
			{
				if (_Title != value)
				{
					SendPropertyChanging(nameof(Title));
					ChangeTracker.RecordOriginalValue(nameof(Title), _Title);
					_Title = value;
					SendPropertyChanged(nameof(Title));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "PRODCODE")]
		public string _ProductCode;
		[DatabaseFieldMapping(DbField = "PRODCODE")]
		[DataMember]
		public string ProductCode
		{
			get => _ProductCode;
			set
			{
				if (_ProductCode != value)
				{
					SendPropertyChanging(nameof(ProductCode));
					ChangeTracker.RecordOriginalValue(nameof(ProductCode), _ProductCode);
					_ProductCode = value;
					SendPropertyChanged(nameof(ProductCode));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "VARICODE")]
		public string _VariantCode;
		[DatabaseFieldMapping(DbField = "VARICODE")]
		[DataMember]
		public string VariantCode
		{
			get => _VariantCode;
			set
			{
				if (_VariantCode != value)
				{
					SendPropertyChanging(nameof(VariantCode));
					ChangeTracker.RecordOriginalValue(nameof(VariantCode), _VariantCode);
					_VariantCode = value;
					SendPropertyChanged(nameof(VariantCode));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "BUSIFIELD")]
		public int? _BusinessField;
		[DatabaseFieldMapping(DbField = "BUSIFIELD")]
		[DataMember]
		public int? BusinessField
		{
			get => _BusinessField;
			set
			{
				if (_BusinessField != value)
				{
					SendPropertyChanging(nameof(BusinessField));
					ChangeTracker.RecordOriginalValue(nameof(BusinessField), _BusinessField);
					_BusinessField = value;
					SendPropertyChanged(nameof(BusinessField));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "BOOLS")]
		public string _ProposalBoolString;
		[DatabaseFieldMapping(DbField = "BOOLS")]
		[DataMember]
		public string ProposalBoolString
		{
			get => _ProposalBoolString;
			set
			{
				if (_ProposalBoolString != value)
				{
					SendPropertyChanging(nameof(ProposalBoolString));
					ChangeTracker.RecordOriginalValue(nameof(ProposalBoolString), _ProposalBoolString);
					_ProposalBoolString = value;
					SendPropertyChanged(nameof(ProposalBoolString));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "ORDERNO")]
		public string _OrderNumber;
		[DatabaseFieldMapping(DbField = "ORDERNO")]
		[DataMember]
		public string OrderNumber
		{
			get => _OrderNumber;
			set
			{
				if (_OrderNumber != value)
				{
					SendPropertyChanging(nameof(OrderNumber));
					ChangeTracker.RecordOriginalValue(nameof(OrderNumber), _OrderNumber);
					_OrderNumber = value;
					SendPropertyChanged(nameof(OrderNumber));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "SPRACHE")]
		public string _Language1;
		[DatabaseFieldMapping(DbField = "SPRACHE")]
		[DataMember]
		public string Language1
		{
			get => _Language1;
			set
			{
				if (_Language1 != value)
				{
					SendPropertyChanging(nameof(Language1));
					ChangeTracker.RecordOriginalValue(nameof(Language1), _Language1);
					_Language1 = value;
					SendPropertyChanged(nameof(Language1));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "COMMISNO")]
		public string _CommissionNumber;
		[DatabaseFieldMapping(DbField = "COMMISNO")]
		[DataMember]
		public string CommissionNumber
		{
			get => _CommissionNumber;
			set
			{
				if (_CommissionNumber != value)
				{
					SendPropertyChanging(nameof(CommissionNumber));
					ChangeTracker.RecordOriginalValue(nameof(CommissionNumber), _CommissionNumber);
					_CommissionNumber = value;
					SendPropertyChanged(nameof(CommissionNumber));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "BEARBEITER2")]
		public Guid? _Owner2ID;
		[DatabaseFieldMapping(DbField = "BEARBEITER2")]
		[DataMember]
		public Guid? Owner2ID
		{
			get => _Owner2ID;
			set
			{
				if (_Owner2ID != value)
				{
					SendPropertyChanging(nameof(Owner2ID));
					ChangeTracker.RecordOriginalValue(nameof(Owner2ID), _Owner2ID);
					_Owner2ID = value;
					SendPropertyChanged(nameof(Owner2ID));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "BEARBEITER3")]
		public Guid? _Owner3ID;
		[DatabaseFieldMapping(DbField = "BEARBEITER3")]
		[DataMember]
		public Guid? Owner3ID
		{
			get => _Owner3ID;
			set
			{
				if (_Owner3ID != value)
				{
					SendPropertyChanging(nameof(Owner3ID));
					ChangeTracker.RecordOriginalValue(nameof(Owner3ID), _Owner3ID);
					_Owner3ID = value;
					SendPropertyChanged(nameof(Owner3ID));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "ORDERDATU")]
		public DateTime? _OrderDate;
		[DatabaseFieldMapping(DbField = "ORDERDATU")]
		[DataMember]
		public DateTime? OrderDate
		{
			get => _OrderDate;
			set
			{
				if (_OrderDate != value)
				{
					SendPropertyChanging(nameof(OrderDate));
					ChangeTracker.RecordOriginalValue(nameof(OrderDate), _OrderDate);
					_OrderDate = value;
					SendPropertyChanged(nameof(OrderDate));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "LIEFDATUKU")]
		public DateTime? _CustomerDeliveryDate;
		[DatabaseFieldMapping(DbField = "LIEFDATUKU")]
		[DataMember]
		public DateTime? CustomerDeliveryDate
		{
			get => _CustomerDeliveryDate;
			set
			{
				if (_CustomerDeliveryDate != value)
				{
					SendPropertyChanging(nameof(CustomerDeliveryDate));
					ChangeTracker.RecordOriginalValue(nameof(CustomerDeliveryDate), _CustomerDeliveryDate);
					_CustomerDeliveryDate = value;
					SendPropertyChanged(nameof(CustomerDeliveryDate));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "BELHN")]
		public string _ProposalIDMainNumber;
		[DatabaseFieldMapping(DbField = "BELHN")]
		[DataMember]
		public string ProposalIDMainNumber
		{
			get => _ProposalIDMainNumber;
			set
			{
				if (_ProposalIDMainNumber != value)
				{
					SendPropertyChanging(nameof(ProposalIDMainNumber));
					ChangeTracker.RecordOriginalValue(nameof(ProposalIDMainNumber), _ProposalIDMainNumber);
					_ProposalIDMainNumber = value;
					SendPropertyChanged(nameof(ProposalIDMainNumber));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "BELNN")]
		public string _ProposalIDIndexNumber;
		[DatabaseFieldMapping(DbField = "BELNN")]
		[DataMember]
		public string ProposalIDIndexNumber
		{
			get => _ProposalIDIndexNumber;
			set
			{
				if (_ProposalIDIndexNumber != value)
				{
					SendPropertyChanging(nameof(ProposalIDIndexNumber));
					ChangeTracker.RecordOriginalValue(nameof(ProposalIDIndexNumber), _ProposalIDIndexNumber);
					_ProposalIDIndexNumber = value;
					SendPropertyChanged(nameof(ProposalIDIndexNumber));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "STAMM_KONTAKT_ID11")]
		public Guid? _PersonSignature2ID;
		[DatabaseFieldMapping(DbField = "STAMM_KONTAKT_ID11")]
		[DataMember]
		public Guid? PersonSignature2ID
		{
			get => _PersonSignature2ID;
			set
			{
				if (_PersonSignature2ID != value)
				{
					SendPropertyChanging(nameof(PersonSignature2ID));
					ChangeTracker.RecordOriginalValue(nameof(PersonSignature2ID), _PersonSignature2ID);
					_PersonSignature2ID = value;
					SendPropertyChanged(nameof(PersonSignature2ID));
				}
			}
		}

		/// <summary>
		/// PRODUCT is an int? column separate from the PRODCODE string in ProductCode and from
		/// VariantCode; setting one does not change the others.
		/// </summary>
		[DatabaseFieldMapping(DbField = "PRODUCT")]
		public int? _Product;
		[DatabaseFieldMapping(DbField = "PRODUCT")]
		[DataMember]
		public int? Product
		{
			get => _Product;
			set
			{
				if (_Product != value)
				{
					SendPropertyChanging(nameof(Product));
					ChangeTracker.RecordOriginalValue(nameof(Product), _Product);
					_Product = value;
					SendPropertyChanged(nameof(Product));
				}
			}
		}

		/// <summary>
		/// PROBABILITY is an int? column distinct from the double? OrderProbability in
		/// AUFTRPROGWAR, and the setters keep them apart.
		/// </summary>
		[DatabaseFieldMapping(DbField = "PROBABILITY")]
		public int? _Probability;
		[DatabaseFieldMapping(DbField = "PROBABILITY")]
		[DataMember]
		public int? Probability
		{
			get => _Probability;
			set
			{
				if (_Probability != value)
				{
					SendPropertyChanging(nameof(Probability));
					ChangeTracker.RecordOriginalValue(nameof(Probability), _Probability);
					_Probability = value;
					SendPropertyChanged(nameof(Probability));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "ORDERAWARD")]
		public int? _OrderAward;
		[DatabaseFieldMapping(DbField = "ORDERAWARD")]
		[DataMember]
		public int? OrderAward
		{
			get => _OrderAward;
			set
			{
				if (_OrderAward != value)
				{
					SendPropertyChanging(nameof(OrderAward));
					ChangeTracker.RecordOriginalValue(nameof(OrderAward), _OrderAward);
					_OrderAward = value;
					SendPropertyChanged(nameof(OrderAward));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "STAMM_KONTAKT_ID10")]
		public Guid? _PersonSignature1ID;
		[DatabaseFieldMapping(DbField = "STAMM_KONTAKT_ID10")]
		[DataMember]
		public Guid? PersonSignature1ID
		{
			get => _PersonSignature1ID;
			set
			{
				if (_PersonSignature1ID != value)
				{
					SendPropertyChanging(nameof(PersonSignature1ID));
					ChangeTracker.RecordOriginalValue(nameof(PersonSignature1ID), _PersonSignature1ID);
					_PersonSignature1ID = value;
					SendPropertyChanged(nameof(PersonSignature1ID));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "INSTALLCTRY")]
		public int? _InstallationCountry;
		[DatabaseFieldMapping(DbField = "INSTALLCTRY")]
		[DataMember]
		public int? InstallationCountry
		{
			get => _InstallationCountry;
			set
			{
				if (_InstallationCountry != value)
				{
					SendPropertyChanging(nameof(InstallationCountry));
					ChangeTracker.RecordOriginalValue(nameof(InstallationCountry), _InstallationCountry);
					_InstallationCountry = value;
					SendPropertyChanged(nameof(InstallationCountry));
				}
			}
		}

		/// <summary>
		/// Like HasConcurrentEngineering, IsLockedByTravelMode and Compressed, this is an int?
		/// rather than a bool. Null, 0 and any other number are distinct stored values, and each
		/// switch between them is tracked.
		/// </summary>
		[DatabaseFieldMapping(DbField = "TECHNIKFREIGABE")]
		public int? _IsTechnicalReleased;
		[DatabaseFieldMapping(DbField = "TECHNIKFREIGABE")]
		[DataMember]
		public int? IsTechnicalReleased
		{
			get => _IsTechnicalReleased;
			set
			{
				if (_IsTechnicalReleased != value)
				{
					SendPropertyChanging(nameof(IsTechnicalReleased));
					ChangeTracker.RecordOriginalValue(nameof(IsTechnicalReleased), _IsTechnicalReleased);
					_IsTechnicalReleased = value;
					SendPropertyChanged(nameof(IsTechnicalReleased));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "SPRACHE2")]
		public string _Language2;
		[DatabaseFieldMapping(DbField = "SPRACHE2")]
		[DataMember]
		public string Language2
		{
			get => _Language2;
			set
			{
				if (_Language2 != value)
				{
					SendPropertyChanging(nameof(Language2));
					ChangeTracker.RecordOriginalValue(nameof(Language2), _Language2);
					_Language2 = value;
					SendPropertyChanged(nameof(Language2));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "ARCHIVE")]
		public int? _ArchiveStatus;
		[DatabaseFieldMapping(DbField = "ARCHIVE")]
		[DataMember]
		public int? ArchiveStatus
		{
			get => _ArchiveStatus;
			set
			{
				if (_ArchiveStatus != value)
				{
					SendPropertyChanging(nameof(ArchiveStatus));
					ChangeTracker.RecordOriginalValue(nameof(ArchiveStatus), _ArchiveStatus);
					_ArchiveStatus = value;
					SendPropertyChanged(nameof(ArchiveStatus));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "CONCURRENT")]
		public int? _HasConcurrentEngineering;
		[DatabaseFieldMapping(DbField = "CONCURRENT")]
		[DataMember]
		public int? HasConcurrentEngineering
		{
			get => _HasConcurrentEngineering;
			set
			{
				if (_HasConcurrentEngineering != value)
				{
					SendPropertyChanging(nameof(HasConcurrentEngineering));
					ChangeTracker.RecordOriginalValue(nameof(HasConcurrentEngineering), _HasConcurrentEngineering);
					_HasConcurrentEngineering = value;
					SendPropertyChanged(nameof(HasConcurrentEngineering));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "TMLOCKID")]
		public Guid? _TravelModeLockID;
		[DatabaseFieldMapping(DbField = "TMLOCKID")]
		[DataMember]
		public Guid? TravelModeLockID
		{
			get => _TravelModeLockID;
			set
			{
				// TravelModeLockID and IsLockedByTravelMode are set independently; clearing one
				// does not clear the other in this class.
				if (_TravelModeLockID != value)
				{
					SendPropertyChanging(nameof(TravelModeLockID));
					ChangeTracker.RecordOriginalValue(nameof(TravelModeLockID), _TravelModeLockID);
					_TravelModeLockID = value;
					SendPropertyChanged(nameof(TravelModeLockID));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "TMLOCKED")]
		public int? _IsLockedByTravelMode;
		[DatabaseFieldMapping(DbField = "TMLOCKED")]
		[DataMember]
		public int? IsLockedByTravelMode
		{
			get => _IsLockedByTravelMode;
			set
			{
				if (_IsLockedByTravelMode != value)
				{
					SendPropertyChanging(nameof(IsLockedByTravelMode));
					ChangeTracker.RecordOriginalValue(nameof(IsLockedByTravelMode), _IsLockedByTravelMode);
					_IsLockedByTravelMode = value;
					SendPropertyChanged(nameof(IsLockedByTravelMode));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "VERTRETER_KID")]
		public Guid? _RepresentativePersonID;
		[DatabaseFieldMapping(DbField = "VERTRETER_KID")]
		[DataMember]
		public Guid? RepresentativePersonID
		{
			get => _RepresentativePersonID;
			set
			{
				if (_RepresentativePersonID != value)
				{
					SendPropertyChanging(nameof(RepresentativePersonID));
					ChangeTracker.RecordOriginalValue(nameof(RepresentativePersonID), _RepresentativePersonID);
					_RepresentativePersonID = value;
					SendPropertyChanged(nameof(RepresentativePersonID));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "VERTRETER_FID")]
		public Guid? _RepresentativeCompanyID;
		[DatabaseFieldMapping(DbField = "VERTRETER_FID")]
		[DataMember]
		public Guid? RepresentativeCompanyID
		{
			get => _RepresentativeCompanyID;
			set
			{
				if (_RepresentativeCompanyID != value)
				{
					SendPropertyChanging(nameof(RepresentativeCompanyID));
					ChangeTracker.RecordOriginalValue(nameof(RepresentativeCompanyID), _RepresentativeCompanyID);
					_RepresentativeCompanyID = value;
					SendPropertyChanged(nameof(RepresentativeCompanyID));
				}
			}
		}

		/// <summary>
		/// The four CopyProcess columns for user, date, kind and entity have separate setters, and
		/// none of them fills in the others.
		/// </summary>
		[DatabaseFieldMapping(DbField = "COPYPROCESSUSERID")]
		public Guid? _CopyProcessUserID;
		[DatabaseFieldMapping(DbField = "COPYPROCESSUSERID")]
		[DataMember]
		public Guid? CopyProcessUserID
		{
			get => _CopyProcessUserID;
			set
			{
				if (_CopyProcessUserID != value)
				{
					SendPropertyChanging(nameof(CopyProcessUserID));
					ChangeTracker.RecordOriginalValue(nameof(CopyProcessUserID), _CopyProcessUserID);
					_CopyProcessUserID = value;
					SendPropertyChanged(nameof(CopyProcessUserID));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "COPYPROCESSDATE")]
		public DateTime? _CopyProcessDate;
		[DatabaseFieldMapping(DbField = "COPYPROCESSDATE")]
		[DataMember]
		public DateTime? CopyProcessDate
		{
			get => _CopyProcessDate;
			set
			{
				if (_CopyProcessDate != value)
				{
					SendPropertyChanging(nameof(CopyProcessDate));
					ChangeTracker.RecordOriginalValue(nameof(CopyProcessDate), _CopyProcessDate);
					_CopyProcessDate = value;
					SendPropertyChanged(nameof(CopyProcessDate));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "COPYPROCESSKIND")]
		public int? _CopyProcessKind;
		[DatabaseFieldMapping(DbField = "COPYPROCESSKIND")]
		[DataMember]
		public int? CopyProcessKind
		{
			get => _CopyProcessKind;
			set
			{
				if (_CopyProcessKind != value)
				{
					SendPropertyChanging(nameof(CopyProcessKind));
					ChangeTracker.RecordOriginalValue(nameof(CopyProcessKind), _CopyProcessKind);
					_CopyProcessKind = value;
					SendPropertyChanged(nameof(CopyProcessKind));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "FILEDATA")]
		public byte[] _FileData;
		[DatabaseFieldMapping(DbField = "FILEDATA")]
		[DataMember]
		public byte[] FileData
		{
			get => _FileData;
			set
			{
				// Static object.Equals on two arrays falls back to reference equality. Assigning a
				// new array with identical bytes counts as a change. Editing bytes inside the
				// current array never passes through this setter, so it raises no event and leaves
				// the tracker state untouched.
				if (!Equals(_FileData, value))
				{
					SendPropertyChanging(nameof(FileData));
					ChangeTracker.RecordOriginalValue(nameof(FileData), _FileData);
					_FileData = value;
					SendPropertyChanged(nameof(FileData));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "COPYPROCESSENTITY")]
		public Guid? _CopyProcessEntity;
		[DatabaseFieldMapping(DbField = "COPYPROCESSENTITY")]
		[DataMember]
		public Guid? CopyProcessEntity
		{
			get => _CopyProcessEntity;
			set
			{
				if (_CopyProcessEntity != value)
				{
					SendPropertyChanging(nameof(CopyProcessEntity));
					ChangeTracker.RecordOriginalValue(nameof(CopyProcessEntity), _CopyProcessEntity);
					_CopyProcessEntity = value;
					SendPropertyChanged(nameof(CopyProcessEntity));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "AODISCOUNT")]
		public int? _HasPricingRequirementInheritance;
		[DatabaseFieldMapping(DbField = "AODISCOUNT")]
		[DataMember]
		public int? HasPricingRequirementInheritance
		{
			get => _HasPricingRequirementInheritance;
			set
			{
				if (_HasPricingRequirementInheritance != value)
				{
					SendPropertyChanging(nameof(HasPricingRequirementInheritance));
					ChangeTracker.RecordOriginalValue(nameof(HasPricingRequirementInheritance), _HasPricingRequirementInheritance);
					_HasPricingRequirementInheritance = value;
					SendPropertyChanged(nameof(HasPricingRequirementInheritance));
				}
			}
		}

		/// <summary>
		/// REC_DATE, CHG_DATE, REC_USER and CHG_USER go through the same tracked setters as the
		/// business columns. Stamping them marks the record Modified and fires events like any
		/// other edit.
		/// </summary>
		[DatabaseFieldMapping(DbField = "REC_DATE")]
		public DateTime? _CreateDate;
		[DatabaseFieldMapping(DbField = "REC_DATE")]
		[DataMember]
		public DateTime? CreateDate
		{
			get => _CreateDate;
			set
			{
				if (_CreateDate != value)
				{
					SendPropertyChanging(nameof(CreateDate));
					ChangeTracker.RecordOriginalValue(nameof(CreateDate), _CreateDate);
					_CreateDate = value;
					SendPropertyChanged(nameof(CreateDate));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "CHG_DATE")]
		public DateTime? _ModifyDate;
		[DatabaseFieldMapping(DbField = "CHG_DATE")]
		[DataMember]
		public DateTime? ModifyDate
		{
			get => _ModifyDate;
			set
			{
				if (_ModifyDate != value)
				{
					SendPropertyChanging(nameof(ModifyDate));
					ChangeTracker.RecordOriginalValue(nameof(ModifyDate), _ModifyDate);
					_ModifyDate = value;
					SendPropertyChanged(nameof(ModifyDate));
				}
			}
		}

		/// <summary>
		/// Guid of the creating user. The display text sits in the untracked CreatorName, which
		/// this setter leaves alone.
		/// </summary>
		[DatabaseFieldMapping(DbField = "REC_USER")]
		public Guid? _Creator;
		[DatabaseFieldMapping(DbField = "REC_USER")]
		[DataMember]
		public Guid? Creator
		{
			get => _Creator;
			set
			{
				if (_Creator != value)
				{
					SendPropertyChanging(nameof(Creator));
					ChangeTracker.RecordOriginalValue(nameof(Creator), _Creator);
					_Creator = value;
					SendPropertyChanged(nameof(Creator));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "CHG_USER")]
		public Guid? _Modifier;
		[DatabaseFieldMapping(DbField = "CHG_USER")]
		[DataMember]
		public Guid? Modifier
		{
			get => _Modifier;
			set
			{
				if (_Modifier != value)
				{
					SendPropertyChanging(nameof(Modifier));
					ChangeTracker.RecordOriginalValue(nameof(Modifier), _Modifier);
					_Modifier = value;
					SendPropertyChanged(nameof(Modifier));
				}
			}
		}

		/// <summary>
		/// IncoTerms and IncoToLocation have Basic counterparts in separate columns. Each of the
		/// five inco members is tracked on its own, and none is derived from another here.
		/// </summary>
		[DatabaseFieldMapping(DbField = "INCOCTRY")]
		public int? _IncoCountry;
		[DatabaseFieldMapping(DbField = "INCOCTRY")]
		[DataMember]
		public int? IncoCountry
		{
			get => _IncoCountry;
			set
			{
				if (_IncoCountry != value)
				{
					SendPropertyChanging(nameof(IncoCountry));
					ChangeTracker.RecordOriginalValue(nameof(IncoCountry), _IncoCountry);
					_IncoCountry = value;
					SendPropertyChanged(nameof(IncoCountry));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "INCOTERMS")]
		public int? _IncoTerms;
		[DatabaseFieldMapping(DbField = "INCOTERMS")]
		[DataMember]
		public int? IncoTerms
		{
			get => _IncoTerms;
			set
			{
				if (_IncoTerms != value)
				{
					SendPropertyChanging(nameof(IncoTerms));
					ChangeTracker.RecordOriginalValue(nameof(IncoTerms), _IncoTerms);
					_IncoTerms = value;
					SendPropertyChanged(nameof(IncoTerms));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "INCOTOLOC")]
		public int? _IncoToLocation;
		[DatabaseFieldMapping(DbField = "INCOTOLOC")]
		[DataMember]
		public int? IncoToLocation
		{
			get => _IncoToLocation;
			set
			{
				if (_IncoToLocation != value)
				{
					SendPropertyChanging(nameof(IncoToLocation));
					ChangeTracker.RecordOriginalValue(nameof(IncoToLocation), _IncoToLocation);
					_IncoToLocation = value;
					SendPropertyChanged(nameof(IncoToLocation));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "INCOTERMSBASE")]
		public int? _BasicIncoTerms;
		[DatabaseFieldMapping(DbField = "INCOTERMSBASE")]
		[DataMember]
		public int? BasicIncoTerms
		{
			get => _BasicIncoTerms;
			set
			{
				if (_BasicIncoTerms != value)
				{
					SendPropertyChanging(nameof(BasicIncoTerms));
					ChangeTracker.RecordOriginalValue(nameof(BasicIncoTerms), _BasicIncoTerms);
					_BasicIncoTerms = value;
					SendPropertyChanged(nameof(BasicIncoTerms));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "INCOTOLOCBASE")]
		public int? _BasicIncoToLocation;
		[DatabaseFieldMapping(DbField = "INCOTOLOCBASE")]
		[DataMember]
		public int? BasicIncoToLocation
		{
			get => _BasicIncoToLocation;
			set
			{
				if (_BasicIncoToLocation != value)
				{
					SendPropertyChanging(nameof(BasicIncoToLocation));
					ChangeTracker.RecordOriginalValue(nameof(BasicIncoToLocation), _BasicIncoToLocation);
					_BasicIncoToLocation = value;
					SendPropertyChanged(nameof(BasicIncoToLocation));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "SHOWINCOTERMS")]
		public int? _ShowIncoTerms;
		[DatabaseFieldMapping(DbField = "SHOWINCOTERMS")]
		[DataMember]
		public int? ShowIncoTerms
		{
			get => _ShowIncoTerms;
			set
			{
				if (_ShowIncoTerms != value)
				{
					SendPropertyChanging(nameof(ShowIncoTerms));
					ChangeTracker.RecordOriginalValue(nameof(ShowIncoTerms), _ShowIncoTerms);
					_ShowIncoTerms = value;
					SendPropertyChanged(nameof(ShowIncoTerms));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "COMPONENTCOUNT")]
		public int? _ComponentCount;
		[DatabaseFieldMapping(DbField = "COMPONENTCOUNT")]
		[DataMember]
		public int? ComponentCount
		{
			get => _ComponentCount;
			set
			{
				if (_ComponentCount != value)
				{
					SendPropertyChanging(nameof(ComponentCount));
					ChangeTracker.RecordOriginalValue(nameof(ComponentCount), _ComponentCount);
					_ComponentCount = value;
					SendPropertyChanged(nameof(ComponentCount));
				}
			}
		}

		/// <summary>
		/// Unlike the string BELHN and BELNN parts, this one is an int?. The class does not build
		/// ProposalID from these three members or update them from it.
		/// </summary>
		[DatabaseFieldMapping(DbField = "BELTN")]
		public int? _ProposalIDTrackNumber;
		[DatabaseFieldMapping(DbField = "BELTN")]
		[DataMember]
		public int? ProposalIDTrackNumber
		{
			get => _ProposalIDTrackNumber;
			set
			{
				if (_ProposalIDTrackNumber != value)
				{
					SendPropertyChanging(nameof(ProposalIDTrackNumber));
					ChangeTracker.RecordOriginalValue(nameof(ProposalIDTrackNumber), _ProposalIDTrackNumber);
					_ProposalIDTrackNumber = value;
					SendPropertyChanged(nameof(ProposalIDTrackNumber));
				}
			}
		}

		/// <summary>
		/// Stored independently of FileData. Setting FileData does not change Compressed, so the
		/// two agree only when the caller sets both.
		/// </summary>
		[DatabaseFieldMapping(DbField = "COMPRESSED")]
		public int? _Compressed;
		[DatabaseFieldMapping(DbField = "COMPRESSED")]
		[DataMember]
		public int? Compressed
		{
			get => _Compressed;
			set
			{
				if (_Compressed != value)
				{
					SendPropertyChanging(nameof(Compressed));
					ChangeTracker.RecordOriginalValue(nameof(Compressed), _Compressed);
					_Compressed = value;
					SendPropertyChanged(nameof(Compressed));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "EXTERNALID")]
		public string _ExternalId;
		[DatabaseFieldMapping(DbField = "EXTERNALID")]
		[DataMember]
		public string ExternalId
		{
			get => _ExternalId;
			set
			{
				if (_ExternalId != value)
				{
					SendPropertyChanging(nameof(ExternalId));
					ChangeTracker.RecordOriginalValue(nameof(ExternalId), _ExternalId);
					_ExternalId = value;
					SendPropertyChanged(nameof(ExternalId));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "VALUESOURCES")]
		public string _ValueSources;
		[DatabaseFieldMapping(DbField = "VALUESOURCES")]
		[DataMember]
		public string ValueSources
		{
			get => _ValueSources;
			set
			{
				if (_ValueSources != value)
				{
					SendPropertyChanging(nameof(ValueSources));
					ChangeTracker.RecordOriginalValue(nameof(ValueSources), _ValueSources);
					_ValueSources = value;
					SendPropertyChanged(nameof(ValueSources));
				}
			}
		}

		/// <summary>
		/// The backing field is spelled _profileID, unlike the other underscore fields, but it
		/// carries the same mapping as ProfileID.
		/// </summary>
		[DatabaseFieldMapping(DbField = "SYS_PROFILE_ID")]
		public Guid? _profileID;
		[DatabaseFieldMapping(DbField = "SYS_PROFILE_ID")]
		[DataMember]
		public Guid? ProfileID
		{
			get => _profileID;
			set
			{
				if (_profileID != value)
				{
					SendPropertyChanging(nameof(ProfileID));
					ChangeTracker.RecordOriginalValue(nameof(ProfileID), _profileID);
					_profileID = value;
					SendPropertyChanged(nameof(ProfileID));
				}
			}
		}

		/// <summary>
		/// Apart from the key, this is the only mapped column held in a non-nullable value. A new
		/// instance starts at 0, and assigning 0 to it raises nothing.
		/// </summary>
		[DatabaseFieldMapping(DbField = "SWITCHES")]
		public int _SwitchesInt;
		[DatabaseFieldMapping(DbField = "SWITCHES")]
		[DataMember]
		public int SwitchesInt
		{
			get => _SwitchesInt;
			set
			{
				if (_SwitchesInt != value)
				{
					SendPropertyChanging(nameof(SwitchesInt));
					ChangeTracker.RecordOriginalValue(nameof(SwitchesInt), _SwitchesInt);
					_SwitchesInt = value;
					SendPropertyChanged(nameof(SwitchesInt));
				}
			}
		}

		/// <summary>
		/// Raised by SendPropertyChanging before a tracked property changes. Assigning an equal
		/// value or writing a public field directly never raises it or PropertyChanged.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Virtual, so a derived type can add work. An override that skips this base call stops
		/// PropertyChanging for every tracked property.
		/// </summary>
		protected virtual void SendPropertyChanging(string propertyName)
		{
			PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));
		}

		protected virtual void SendPropertyChanged(string propertyName)
		{
			// Added and Deleted are left as they are, so a record in either state keeps it after
			// edits. Example: a record in any other state becomes Modified on its first real
			// change. A record in Added stays Added however many properties are set. This method
			// itself does not read ChangeTrackingEnabled.
			if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
				ChangeTracker.State = ObjectState.Modified;
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Null until ChangeTracker is first read. This field is not a DataMember; the tracker is
		/// serialized through the ChangeTracker property.
		/// </summary>
		private ObjectChangeTracker _changeTracker;

		/// <summary>
		/// Order 1000 puts the tracker after the members with no explicit Order, which a
		/// DataContractSerializer writes and reads first. While those earlier members are read,
		/// their setters can create a fresh tracker through the getter. The tracker read from the
		/// stream then replaces it through the setter.
		/// </summary>
		[DataMember(Order = 1000)]
		public ObjectChangeTracker ChangeTracker
		{
			// ??= creates the tracker with this instance as owner on first access. The setters can
			// therefore use ChangeTracker without a null check, even during deserialization, when
			// no constructor has run.
			get => _changeTracker ??= new ObjectChangeTracker(this);
			// After replacement this instance no longer refers to the old tracker. The new one is
			// used as given, and only OnDeserializedMethod resets its Owner.
			set => _changeTracker = value;
		}

		/// <summary>
		/// Runs after the serializer has filled all members, including the tracker read from the
		/// stream.
		/// </summary>
		[OnDeserialized]
		public void OnDeserializedMethod(StreamingContext context)
		{
			// Points the deserialized tracker back at this instance.
			ChangeTracker.Owner = this;
			// Tracking is switched on unconditionally, whatever value the flag had in the
			// serialized data.
			ChangeTracker.ChangeTrackingEnabled = true;
		}

		/// <summary>
		/// Nesting depth of BeginUpdate calls; 0 means no update block is open.
		/// </summary>
		private int _lockUpdate;
		/// <summary>
		/// The flag value seen at the outermost BeginUpdate, restored when the depth returns to 0.
		/// </summary>
		private bool _oldChangeTrackingEnabled;

		/// <summary>
		/// Stops the change tracking until the matching EndUpdate; calls nest.
		/// </summary>
		public virtual void BeginUpdate()
		{
			// Post-increment means the test sees the depth before this call is counted, so only
			// the outermost call saves and clears the flag. Example: Begin at depth 0 saves true,
			// disables tracking and leaves depth 1; a nested Begin only raises the depth to 2.
			if (_lockUpdate++ == 0)
			{
				_oldChangeTrackingEnabled = ChangeTracker.ChangeTrackingEnabled;
				ChangeTracker.ChangeTrackingEnabled = false;
			}
		}

		/// <summary>
		/// Closes one BeginUpdate level. Each BeginUpdate needs exactly one EndUpdate, otherwise
		/// the flag stays as BeginUpdate left it.
		/// </summary>
		public virtual void EndUpdate()
		{
			// The depth > 0 check short-circuits the decrement, so a surplus EndUpdate leaves the
			// counter at 0 instead of going negative. Continuing the example: the first End lowers
			// 2 to 1 and does nothing else. The second End lowers 1 to 0 and restores the saved
			// flag. That flag is false again if tracking was already off before the outer Begin.
			if (_lockUpdate > 0 && --_lockUpdate == 0)
				ChangeTracker.ChangeTrackingEnabled = _oldChangeTrackingEnabled;
		}

		/// <summary>
		/// True from the first BeginUpdate until the matching last EndUpdate.
		/// </summary>
		public bool IsLockUpdate => _lockUpdate != 0;
	}
}

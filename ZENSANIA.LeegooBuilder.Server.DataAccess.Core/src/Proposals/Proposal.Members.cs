using System.ComponentModel;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.DataTransfer.DTO.DynamicCollection;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals
{
	/// <summary>
	/// The objects a proposal refers to; the repository fills them from the id columns.
	/// </summary>
	public partial class Proposal
	{
		public string FileDataPropertyName => nameof(FileData);

		public Configuration.Configuration Configuration { get; set; }

		public Project Project { get; set; }

		public System.LBUser Owner1 { get; set; }

		public System.LBUser Owner2 { get; set; }

		public System.LBUser Owner3 { get; set; }

		public CompanyItem Company1 { get; set; }

		public CompanyItem Company2 { get; set; }

		public CompanyItem Company3 { get; set; }

		public CompanyItem Company4 { get; set; }

		public CompanyItem RepresentativeCompany { get; set; }

		public PersonItem Person1 { get; set; }

		public PersonItem Person2 { get; set; }

		public PersonItem Person3 { get; set; }

		public PersonItem Person4 { get; set; }

		public PersonItem RepresentativePerson { get; set; }

		public PersonItem PersonSignature1 { get; set; }

		public PersonItem PersonSignature2 { get; set; }

		public ProposalCustomDefinitionValues ProposalCustomDefinitionValues { get; set; }

		public ProposalCustomDefinitionValues CustomDefinitionValues => ProposalCustomDefinitionValues;

		/// <summary>
		/// The custom definition values by their property name, built anew on each read.
		/// </summary>
		public Dictionary<string, SerializableObject> CustomDefinitionsPropertyNameAndValueDictionary
		{
			get
			{
				var result = new Dictionary<string, SerializableObject>();
				if (ProposalCustomDefinitionValues != null)
					foreach (var item in ProposalCustomDefinitionValues)
						if (!string.IsNullOrEmpty(item?.CustomPropertyName))
							result[item.CustomPropertyName] = new SerializableObject(item.ValueInfo.Value);
				return result;
			}
		}

		public ProposalDocuments ProposalDocuments { get; set; }

		public System.RegionProfile Profile { get; set; }

		public PersonItem PersonOwner1 => Owner1?.Person;

		public PersonItem PersonOwner2 => Owner2?.Person;

		public PersonItem PersonOwner3 => Owner3?.Person;

		/// <summary>
		/// Set by whoever loads the companies, persons and owners, so they are loaded once.
		/// </summary>
		public bool CompaniesPersonsAndOwnersAlreadyLoaded { get; set; }

		/// <summary>
		/// An alias for ProjectID (column KONFIG_PROJEKT_ID), so it shares its change tracking.
		/// </summary>
		public Guid? InternalProjectID
		{
			get => ProjectID;
			set => ProjectID = value;
		}

		/// <summary>
		/// The TMLOCKED column as the lock state enum.
		/// </summary>
		public ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums.TravelModeLockState? TravelModeLockState
		{
			get => (ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums.TravelModeLockState?)IsLockedByTravelMode;
			set => IsLockedByTravelMode = (int?)value;
		}

		/// <summary>
		/// A bit of the SWITCHES column.
		/// </summary>
		public bool HasDisableRevisionTracking
		{
			get => ((ProposalSwitch)SwitchesInt).HasFlag(ProposalSwitch.DisableRevisionTracking);
			set => SwitchesInt = value ? SwitchesInt | (int)ProposalSwitch.DisableRevisionTracking : SwitchesInt & ~(int)ProposalSwitch.DisableRevisionTracking;
		}

		public bool ProposalHasConcurrentEngineering => HasConcurrentEngineering == 1;

		public bool ProposalStatusFixed => StatusFixed == (int)ProposalStatusFixedEnum.Released;

		public bool ProposalIsTechnicalReleased => IsTechnicalReleased == 1;

		/// <summary>
		/// Released or technically released: such a proposal is read-only.
		/// </summary>
		public bool StatusFixedReadOnly => ProposalStatusFixed || ProposalIsTechnicalReleased;

		/// <summary>
		/// An appendix carries an index number beside its main number.
		/// </summary>
		public bool IsAppendix => !string.IsNullOrEmpty(ProposalIDIndexNumber);

		/// <summary>
		/// StatusLK holds the user who locks the proposal.
		/// </summary>
		public bool IsLockedByUser => StatusLK.HasValue;

		/// <summary>
		/// Why the current user may only view the proposal; set when it is loaded for the user.
		/// </summary>
		public ProposalViewOnlyByUserType ViewOnlyByUserType { get; set; }

		public bool IsProposalViewOnlyByUser => ViewOnlyByUserType != ProposalViewOnlyByUserType.None;

		public bool ProposalViewOnly => IsProposalViewOnlyByUser;

		public event ProposalTargetCurrencyChangedEventHandler OnTargetCurrencyChangedEvent;

		public event EventHandler OnCalculatedEvent;

		public event EventHandler<TreeStructureItem<ConfigurationItem>> OnConfiguredEvent;

		public event EventHandler OnExecuteCalculationEvent;

		/// <summary>
		/// Asks the handler for the exchange rate of the new target currency and takes it over.
		/// </summary>
		protected virtual void SendTargetCurrencyChanged()
		{
			if (OnTargetCurrencyChangedEvent == null)
				return;
			OnTargetCurrencyChangedEvent(TargetCurrency, out double? newExchangeRate);
			ExchangeRate = newExchangeRate;
		}

		public void FireOnCalculatedEvent()
		{
			OnCalculatedEvent?.Invoke(this, EventArgs.Empty);
		}

		public void FireOnConfiguredEvent(TreeStructureItem<ConfigurationItem> configurationTreeItem)
		{
			OnConfiguredEvent?.Invoke(this, configurationTreeItem);
		}

		/// <summary>
		/// Asks whoever calculates the proposal (the subscriber) to run the calculation.
		/// </summary>
		public void ExecuteCalculation()
		{
			OnExecuteCalculationEvent?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Tells the listeners of calculated values; unlike a field's change it leaves the change state alone.
		/// </summary>
		public void RaisePropertyChangedEvent(params string[] propertyNames)
		{
			foreach (var propertyName in propertyNames)
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		public object Clone()
		{
			return Clone(false);
		}

		/// <summary>
		/// A copy with its own change tracker and no event subscribers, the other referenced objects stay shared.
		/// The deep copy is a new proposal (copy and appendix modes insert it under a new key): it is Added and holds
		/// none of the source's configuration tree, whose items keep the source's keys; its own configuration is
		/// copied in the database and loaded after its first save.
		/// </summary>
		public object Clone(bool deep)
		{
			var copy = (Proposal)MemberwiseClone();
			copy.PropertyChanging = null;
			copy.PropertyChanged = null;
			copy.OnTargetCurrencyChangedEvent = null;
			copy.OnCalculatedEvent = null;
			copy.OnConfiguredEvent = null;
			copy.OnExecuteCalculationEvent = null;
			copy._changeTracker = _changeTracker?.Clone();
			if (copy._changeTracker != null)
				copy._changeTracker.Owner = copy;
			if (deep)
			{
				copy.Configuration = null;
				copy.MarkAsAdded();
			}
			return copy;
		}

		/// <summary>
		/// The names of the properties callers compare changed property names with.
		/// </summary>
		public static class PropertyNames
		{
			public const string Company1ID = nameof(Proposal.Company1ID);
			public const string Company2ID = nameof(Proposal.Company2ID);
			public const string Company3ID = nameof(Proposal.Company3ID);
			public const string Company4ID = nameof(Proposal.Company4ID);
			public const string RepresentativeCompanyID = nameof(Proposal.RepresentativeCompanyID);
			public const string Person1ID = nameof(Proposal.Person1ID);
			public const string Person2ID = nameof(Proposal.Person2ID);
			public const string Person3ID = nameof(Proposal.Person3ID);
			public const string Person4ID = nameof(Proposal.Person4ID);
			public const string PersonSignature1ID = nameof(Proposal.PersonSignature1ID);
			public const string PersonSignature2ID = nameof(Proposal.PersonSignature2ID);
			public const string StatusFixed = nameof(Proposal.StatusFixed);
		}

		public override string ToString()
		{
			return $"{ProposalID} {Title}";
		}
	}
}

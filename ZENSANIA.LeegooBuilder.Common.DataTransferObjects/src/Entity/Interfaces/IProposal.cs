namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using ZENSANIA.DataTransfer.DTO.DynamicCollection;
	using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.BaseClasses;
	using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
	using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;

	/// <summary>
	/// Proposal contract shared by client and server; several members below are read and written
	/// only on the client.
	/// </summary>
	public interface IProposal : ICreatorModifier
	{
		/// <summary>
		/// Uses the ProjectId
		/// </summary>
		/// <returns></returns>
		string ToString();

		#region ISupportsCustomValues implementation

		string CustomDefinitionIdPropertyName { get; }

		Dictionary<string, SerializableObject> CustomDefinitionsPropertyNameAndValueDictionary { get; }

		CustomValue<Proposal> CustomValue { get; }

		#endregion

		/// <summary>
		/// if this flag is set then this proposal was made for sale force
		/// </summary>
		bool IsFavorite { get; set; }

		#region ICreatorModifier implementation

		ILBUser Creator { get; set; }

		ILBUser Modifier { get; set; }

		#endregion

		#region Property

		Guid InternalProposalID { get; set; }

		String Lfdnr { get; set; }

		String ProposalID { get; set; }

		Guid? InternalProjectID { get; set; }

		Int32? ProposalType { get; set; }

		String ProposalIDOrigin { get; set; }

		Double? OrderVolumePercent { get; set; }

		Double? OrderVolume { get; set; }

		Double? OrderProbability { get; set; }

		string OrderVolumeCurrency { get; set; }

		DateTime? OrderDateForecast { get; set; }

		/// <summary>
		/// StatusFixed holds the status prior to the current one, not the current status itself.
		/// </summary>
		StatusFixed? StatusFixed { get; set; }

		Int32? StatusBA { get; set; }

		Int32? StatusGK { get; set; }

		Guid? StatusLK { get; set; }

		String Validity { get; set; }

		Guid? Owner1ID { get; set; }

		Guid? Company1ID { get; set; }

		Guid? Person1ID { get; set; }

		Guid? Company2ID { get; set; }

		Guid? Person2ID { get; set; }

		Guid? Company3ID { get; set; }

		Guid? Person3ID { get; set; }

		Int32? Role3 { get; set; }

		Guid? Company4ID { get; set; }

		Guid? Person4ID { get; set; }

		Int32? Role4 { get; set; }

		DateTime? CreationDate { get; set; }

		DateTime? InquiryDate { get; set; }

		DateTime? ResubmissionDate { get; set; }

		DateTime? CommitmentDate { get; set; }

		string CustomerDeliveryDateInfo { get; set; }

		DateTime? ReferenceDate { get; set; }

		DateTime? ReleaseDate { get; set; }

		String BasicCurrency { get; set; }

		String TargetCurrency { get; set; }

		Double? ExchangeRate { get; set; }

		String Title { get; set; }

		String ProductCode { get; set; }

		String VariantCode { get; set; }

		Int32? BusinessField { get; set; }

		String ProposalBoolString { get; set; }

		String OrderNumber { get; set; }

		String Language1 { get; set; }

		String CommissionNumber { get; set; }

		Guid? Owner2ID { get; set; }

		Guid? Owner3ID { get; set; }

		DateTime? OrderDate { get; set; }

		DateTime? CustomerDeliveryDate { get; set; }

		String ProposalIDMainNumber { get; set; }

		String ProposalIDIndexNumber { get; set; }

		Guid? PersonSignature2ID { get; set; }

		Int32? Product { get; set; }

		Int32? Probability { get; set; }

		Int32? OrderAward { get; set; }

		Guid? PersonSignature1ID { get; set; }

		#region Only used on Client

		Int32? InstallationCountry { get; set; }

		Boolean? IsTechnicalReleased { get; set; }

		String Language2 { get; set; }

		/// <summary>
		/// Archivierungsstatus für Angebote <b>nur auf dem Client benutzt</b>
		/// </summary>
		ArchiveStatus? ArchiveStatus { get; set; }

		/// <summary>
		/// Flag, das anzeigt, ob ein Angebot parallel in mehreren Sprachen bearbeitet wird der gleichen Dokumentversion (Concurrentengineering)
		/// </summary>
		Boolean? HasConcurrentEngineering { get; set; }

		/// <summary>
		/// Verweis auf den Benutzer, der das Angebot zu einer Dienstreise <b>in Bearbeitung</b> genommen hat.
		/// </summary>
		Guid? TravelModeLockID { get; set; }

		/// <summary>
		/// Kodiert Dienstreisestatus des Angebots (<b>nur von Client verwendet</b>)
		/// </summary>
		TravelModeLockState? TravelModeLockState { get; set; }
		#endregion

		/// <summary>
		/// Vertreter des Unternehmens, der Ansprechpartner des 
		/// Angebotsbearbeiter/Kunden ist
		/// </summary>
		Guid? RepresentativePersonID { get; set; }

		/// <summary>
		/// Unternehmen, wird aus Vertreter Person1ID gezogen (CP_PROP)
		/// </summary>
		Guid? RepresentativeCompanyID { get; set; }

		/// <summary>
		/// User who performed the copy (only used on the Client)
		/// </summary>
		Guid? CopyProcessUserID { get; set; }

		/// <summary>
		/// Value for the creation date when copying (only used on the Client)
		/// </summary>
		DateTime? CopyProcessDate { get; set; }

		/// <summary>
		/// only used on the Client
		/// </summary>
		CopyProcessKind? CopyProcessKind { get; set; }

		/// <summary>
		/// store proposal image &amp; checksum (stored as binary)
		/// </summary>
		byte[] FileData { get; set; }

		/// <summary>
		/// stores associated process-entity:ConfigurationItemID or ProposalDocumentId for 
		/// CopyProcess: 
		///   ConfigurationItems -> ConfigurationItems.ID
		///   Documents          -> ProposalDocuments.ID
		/// only used on the Client
		/// </summary>
		Guid? CopyProcessEntity { get; set; }

		Boolean? HasPricingRequirementInheritance { get; set; }

		/// <summary>
		/// country of first delivery
		/// </summary>
		Int32? IncoCountry { get; set; }

		/// <summary>
		/// Delivery condition (DDP, FOB)
		/// </summary>
		Int32? IncoTerms { get; set; }

		/// <summary>
		/// Inco destination
		/// </summary>
		Int32? IncoToLocation { get; set; }

		int? BasicIncoTerms { get; set; }
		
		int? BasicIncoToLocation { get; set; }

		/// <summary>
		/// is in view ProposalInfo Inco-Data used or not
		/// </summary>
		Boolean? ShowIncoTerms { get; set; }

		/// <summary>
		/// last componentcount (POSITION > 1) by proposal update or -1 if proposal isn't calculated yet
		/// </summary>
		int? ComponentCount { get; set; }

		/// <summary>
		/// only used on the client
		/// </summary>
		Int32? ProposalIDTrackNumber { get; set; }

		Boolean? Compressed { get; set; }

		String ExternalId { get; set; }

		string ValueSources { get; set; }

		/// <summary>
		/// defines a <see cref="RegionProfile"/>Id
		/// </summary>
		Guid? ProfileID { get; set; }
		#endregion

		#region References
		ILBUser Owner1 { get; set; }

		ILBUser Owner2 { get; set; }

		IProject Project { get; set; }

		ICompanyItem Company1 { get; set; }

		ICompanyItem Company2 { get; set; }

		ICompanyItem Company3 { get; set; }

		ICompanyItem Company4 { get; set; }

		ICompanyItem RepresentativeCompany { get; set; }

		IPersonItem Person1 { get; set; }

		IPersonItem PersonSignature1 { get; set; }

		IPersonItem PersonSignature2 { get; set; }

		IPersonItem Person2 { get; set; }

		IPersonItem Person3 { get; set; }

		IPersonItem Person4 { get; set; }

		IPersonItem RepresentativePerson { get; set; }

		ILBUser Owner3 { get; set; }

		IList<ProposalCustomValues> CustomDefinitions { get; set; }

		IList<IFavoriteProposal> FavoriteProposal { get; set; }
		IList<ProposalText> ProposalText { get; set; }


		ProposalData LongTitle { get; set; }
		#endregion

		#region Events
		event PropertyChangingEventHandler PropertyChanging;

		event PropertyChangedEventHandler PropertyChanged;
		#endregion

		IRegionProfile Profile { get; set; }

		/// <summary>
		/// Get-only, so it is computed from other state and cannot be set by callers.
		/// </summary>
		bool IsProposalViewOnlyByUser { get; }

		/// <summary>
		/// Bit flags; HasDisableRevisionTracking below reads and writes the DisableRevisionTracking
		/// bit of this value.
		/// </summary>
		ProposalSwitch Switches { get; set; }

		/// <summary>
		/// Sorgt dafür dass die ChangeHistory-Funktionalität abgeschaltet ist.
		/// <para>mapped auf Switch <see cref="Enums.ProposalSwitch.DisableRevisionTracking"/></para>
		/// </summary>
		bool HasDisableRevisionTracking { get; set; }
	}
}

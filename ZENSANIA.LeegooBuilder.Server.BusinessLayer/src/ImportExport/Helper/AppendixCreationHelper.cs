/*
 * Rewrites the keys of copied proposal data so that it can be stored again as an appendix of a
 * proposal. Each helper asks the core-utils repository for one fresh GUID per row or entity and
 * hands them out in list order as new primary keys. Foreign keys are redirected to the new
 * proposal ID or looked up in the old-to-new maps on AppendixCreationInfo. Those maps are filled
 * by some helpers and read by others, so ConfigurationItem must run before every helper that reads
 * ConfigurationItemIDs, ComponentText before ComponentTextData, and ProposalDocument before
 * ProposalDocumentData.
 */
using ZENSANIA.BasicHelpers.Common;
using ZENSANIA.BasicHelpers.Extensions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ImportExport.Model;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ImportExport.Helper;

/// <summary>
/// Stateless helpers; all state shared between calls is held in the AppendixCreationInfo passed in,
/// so the same instance must be used for every helper while one appendix is built.
/// </summary>
public static class AppendixCreationHelper
{

	/// <summary>
	/// Gives each calculation-data row a fresh primary key and points KONFIG_BASE_ID at the copied
	/// configuration item, so ConfigurationItem must already have filled ConfigurationItemIDs.
	/// </summary>
	public static void CalculationData(DataTable table, AppendixCreationInfo appendixInfo)
	{
		// A null or empty table returns early, so no GUIDs are requested.
		if (table == null || table.Rows.Count < 1)
			return;

		using IEnumerator<Guid> iterator = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuids(table.Rows.Count).GetEnumerator();

		foreach (DataRow row in table.Rows)
		{
			// The result of MoveNext is not checked, so the repository is expected to return at
			// least one GUID per row; with 3 rows, GetNewGuids(3) yields g1, g2, g3 and the rows
			// receive them in table order.
			iterator.MoveNext();

			// Primärschlüssel-Werte setzen.
			row["KONFIG_CALCULATIONDATA_ID"] = iterator.Current;
			// The cast requires a non-null Guid in KONFIG_BASE_ID, because a DBNull value cannot
			// be cast to Guid, and the old ID must already be a key in ConfigurationItemIDs.
			row["KONFIG_BASE_ID"] = appendixInfo.ConfigurationItemIDs[(Guid)row["KONFIG_BASE_ID"]];
		}
	}

	/// <summary>
	/// Same scheme as CalculationData, applied to material-data rows: a new KONFIG_MATERIALDATA_ID
	/// from the GUID batch and a KONFIG_BASE_ID remapped through ConfigurationItemIDs.
	/// </summary>
	public static void MaterialData(DataTable table, AppendixCreationInfo appendixInfo)
	{
		if (table == null || table.Rows.Count < 1)
			return;

		using IEnumerator<Guid> iterator = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuids(table.Rows.Count).GetEnumerator();

		foreach (DataRow row in table.Rows)
		{
			iterator.MoveNext();

			// Primärschlüssel-Werte setzen.
			row["KONFIG_MATERIALDATA_ID"] = iterator.Current;
			row["KONFIG_BASE_ID"] = appendixInfo.ConfigurationItemIDs[(Guid)row["KONFIG_BASE_ID"]];
		}
	}

	/// <summary>
	/// Handles a generic complement table whose key and link column names come from the
	/// SYS_COMPLEMENTTABLES row rather than being fixed. Unlike the other table helpers there is no
	/// null or empty check, so dataTable must not be null.
	/// </summary>
	public static void ComplementTable(DataTable dataTable, AppendixCreationInfo appendixInfo, SYS_COMPLEMENTTABLES complementTable)
	{
		using IEnumerator<Guid> iterator = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuids(dataTable.Rows.Count).GetEnumerator();

		// Every row gets a new key, whatever the related table is; only the link column depends on
		// the switch below.
		foreach (DataRow row in dataTable.Rows)
		{
			iterator.MoveNext();

			// Neuen Schlüsselwert bestimmen.
			Guid keyValue = iterator.Current;

			// Primärschlüssel-Feld entsprechend neuem Schlüsselwert setzen.
			row[complementTable.COMPLEMENTTABLEKEYFIELDNAME] = keyValue;

			// The link column is rewritten only when the complement table links by the related
			// table's own primary key; any other related table or link field keeps its copied link
			// value.
			switch (complementTable.RELATEDTABLENAME)
			{
				case "KONFIG_BELEG":
					// A link to the proposal table is replaced by the new proposal ID, without
					// reading the old value.
					if (complementTable.RELATEDTABLELINKFIELDNAME == "KONFIG_BELEG_ID")
						row[complementTable.COMPLEMENTTABLELINKFIELDNAME] = appendixInfo.NewProposalID;
					break;
				case "KONFIG_BASE":
					if (complementTable.RELATEDTABLELINKFIELDNAME == "KONFIG_BASE_ID")
					{
						// A link to the configuration-item table is translated through
						// ConfigurationItemIDs, so the old value must be a non-null Guid already
						// present in that map.
						Guid oldReferencingValue = (Guid)row[complementTable.COMPLEMENTTABLELINKFIELDNAME];
						Guid newReferencingValue = appendixInfo.ConfigurationItemIDs[oldReferencingValue];
						row[complementTable.COMPLEMENTTABLELINKFIELDNAME] = newReferencingValue;
					}
					break;
				default:
					break;
			}
		}
	}

	/// <summary>
	/// Gives dictionary entries new description keys and, when a component is set, redirects them
	/// to the copied component.
	/// </summary>
	public static void ComponentDictionaryEntry(List<ComponentDictionaryEntry> listOfComponentDictionaryEntry, AppendixCreationInfo appendixInfo)
	{
		if (!listOfComponentDictionaryEntry.HasItems())
			return;

		using IEnumerator<Guid> iterator = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuids(listOfComponentDictionaryEntry.Count).GetEnumerator();

		foreach (ComponentDictionaryEntry entity in listOfComponentDictionaryEntry)
		{
			iterator.MoveNext();

			// Entries without a component are allowed and keep a null ComponentID; only set values
			// are looked up in the map.
			if (entity.ComponentID != null)
				entity.ComponentID = appendixInfo.ConfigurationItemIDs[entity.ComponentID.Value];

			entity.ComponentDescriptionID = iterator.Current;
		}
	}

	/// <summary>
	/// Only assigns a fresh key to each component document; no reference to another copied row is
	/// changed.
	/// </summary>
	public static void ComponentDocument(List<ComponentDocument> listOfComponentDocument, AppendixCreationInfo appendixInfo)
	{
		if (!listOfComponentDocument.HasItems())
			return;

		using IEnumerator<Guid> iterator = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuids(listOfComponentDocument.Count).GetEnumerator();

		foreach (ComponentDocument entity in listOfComponentDocument)
		{
			iterator.MoveNext();

			// Primärschlüssel-Wert setzen.
			entity.ComponentTextID = iterator.Current;
		}
	}

	/// <summary>
	/// Copies component texts and records old-to-new text IDs so that ComponentTextData can follow
	/// later. The ComponentID lookup is done without a null check here.
	/// </summary>
	public static void ComponentText(List<ComponentText> listOfComponentText, AppendixCreationInfo appendixInfo)
	{
		if (!listOfComponentText.HasItems())
			return;

		using IEnumerator<Guid> iterator = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuids(listOfComponentText.Count).GetEnumerator();

		foreach (ComponentText entity in listOfComponentText)
		{
			iterator.MoveNext();

			// Neuen Primärschlüssel-Wert bestimmen.
			Guid newValue = iterator.Current;

			// ID der Komponente aktualisieren.
			entity.ComponentID = appendixInfo.ConfigurationItemIDs[entity.ComponentID];

			// Zuordnung von alter und neuer ID für spätere Bearbeitung zuordnen.
			appendixInfo.ComponentTextIDs.Add(entity.ComponentTextID, newValue);

			// Primärschlüssel-Wert setzen.
			entity.ComponentTextID = newValue;
		}
	}

	/// <summary>
	/// Asks for no new keys; it only re-points each data row to its copied text through
	/// ComponentTextIDs, so ComponentText must have run first for the same texts.
	/// </summary>
	public static void ComponentTextData(List<ComponentTextData> listOfComponentDocumentData, AppendixCreationInfo appendixInfo)
	{
		if (!listOfComponentDocumentData.HasItems())
			return;

		foreach (ComponentTextData entity in listOfComponentDocumentData)
			entity.ComponentTextID = appendixInfo.ComponentTextIDs[entity.ComponentTextID];
	}

	/// <summary>
	/// New primary key per var field, plus an optional remap of the component reference when it is
	/// set.
	/// </summary>
	public static void ComponentVarField(List<ComponentVarField> listOfComponentVarField, AppendixCreationInfo appendixInfo)
	{
		if (!listOfComponentVarField.HasItems())
			return;

		using IEnumerator<Guid> iterator = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuids(listOfComponentVarField.Count).GetEnumerator();

		foreach (ComponentVarField entity in listOfComponentVarField)
		{
			iterator.MoveNext();

			// Neuen Primärschlüssel-Wert bestimmen.
			Guid newValue = iterator.Current;

			// Fremdschlüsselverweis anpassen.
			if (entity.ComponentID != null)
				entity.ComponentID = appendixInfo.ConfigurationItemIDs[entity.ComponentID.Value];

			// Neuen Primärschlüssel-Wert zuordnen.
			entity.ComponentVarfieldID = newValue;
		}
	}

	/// <summary>
	/// Same pattern as ComponentVarField: a new EntryID for each entry and a remapped ComponentID
	/// only when one is present.
	/// </summary>
	public static void ConfigEntry(List<ConfigEntry> listOfConfigEntry, AppendixCreationInfo appendixInfo)
	{
		if (!listOfConfigEntry.HasItems())
			return;

		using IEnumerator<Guid> iterator = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuids(listOfConfigEntry.Count).GetEnumerator();

		foreach (ConfigEntry entity in listOfConfigEntry)
		{
			iterator.MoveNext();

			// Neuen Primärschlüssel-Wert bestimmen.
			Guid newValue = iterator.Current;

			// Fremdschlüsselverweis anpassen.
			if (entity.ComponentID != null)
				entity.ComponentID = appendixInfo.ConfigurationItemIDs[entity.ComponentID.Value];

			// Neuen Primärschlüssel-Wert zuordnen.
			entity.EntryID = newValue;
		}
	}

	/// <summary>
	/// Same pattern again for material-data items: a new ComponentMaterialDataID and an optional
	/// ComponentID remap.
	/// </summary>
	public static void ConfigMaterialDataItem(List<ConfigMaterialDataItem> listOfConfigMaterialDataItem, AppendixCreationInfo appendixInfo)
	{
		if (!listOfConfigMaterialDataItem.HasItems())
			return;

		using IEnumerator<Guid> iterator = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuids(listOfConfigMaterialDataItem.Count).GetEnumerator();

		foreach (ConfigMaterialDataItem entity in listOfConfigMaterialDataItem)
		{
			iterator.MoveNext();

			// Neuen Primärschlüssel-Wert bestimmen.
			Guid newValue = iterator.Current;

			// Fremdschlüsselverweis anpassen.
			if (entity.ComponentID != null)
				entity.ComponentID = appendixInfo.ConfigurationItemIDs[entity.ComponentID.Value];

			// Neuen Primärschlüssel-Wert zuordnen.
			entity.ComponentMaterialDataID = newValue;
		}
	}

	/// <summary>
	/// New key per custom value item; ComponentID is remapped unconditionally, so every item needs
	/// a component already present in ConfigurationItemIDs.
	/// </summary>
	public static void ComponentCustomDefinitionValueItem(List<ComponentCustomDefinitionValueItem> listOfComponentCustomDefinitionValueItem, AppendixCreationInfo appendixInfo)
	{
		if (!listOfComponentCustomDefinitionValueItem.HasItems())
			return;

		using IEnumerator<Guid> iterator = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuids(listOfComponentCustomDefinitionValueItem.Count).GetEnumerator();

		foreach (ComponentCustomDefinitionValueItem entity in listOfComponentCustomDefinitionValueItem)
		{
			iterator.MoveNext();

			// Neuen Primärschlüssel-Wert bestimmen.
			Guid newValue = iterator.Current;

			// Fremdschlüsselverweis anpassen.
			entity.ComponentID = appendixInfo.ConfigurationItemIDs[entity.ComponentID];

			// Neuen Primärschlüssel-Wert zuordnen.
			entity.ComponentCustomValuesItemID = newValue;
		}
	}

	/// <summary>
	/// Builds the ConfigurationItemIDs map that most other helpers rely on, and moves each copied
	/// item to the new proposal.
	/// </summary>
	public static void ConfigurationItem(List<ConfigurationItem> listOfConfigurationItem, AppendixCreationInfo appendixInfo)
	{
		if (!listOfConfigurationItem.HasItems())
			return;

		using IEnumerator<Guid> iterator = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuids(listOfConfigurationItem.Count).GetEnumerator();

		foreach (ConfigurationItem entity in listOfConfigurationItem)
		{
			iterator.MoveNext();

			// Neuen Primärschlüssel-Wert bestimmen.
			Guid newValue = iterator.Current;

			// Fremdschlüsselverweise anpassen.
			entity.ReferenceID = entity.ComponentID;
			// ReferenceID keeps the old component ID, so the copy stays linked to the item it came
			// from.
			entity.InternalProposalID = appendixInfo.NewProposalID;

			// Zuordnung von alter und neuer Komponenten-ID für spätere Bearbeitung zuordnen.
			appendixInfo.ConfigurationItemIDs.Add(entity.ComponentID, newValue);

			// The map only holds items already handled in this loop, so a parent must come before
			// its children in the list; a parent that comes later is not yet in the map when its
			// child is remapped.
			if (entity.ParentID != null)
				entity.ParentID = appendixInfo.ConfigurationItemIDs[entity.ParentID.Value];

			// Neuen Primärschlüssel-Wert zuordnen.
			entity.ComponentID = newValue;
		}
	}

	/// <summary>
	/// Each favourite gets a new internal key and is attached to the new proposal.
	/// </summary>
	public static void FavoriteProposal(List<FavoriteProposal> listOfFavoriteProposal, AppendixCreationInfo appendixInfo)
	{
		if (!listOfFavoriteProposal.HasItems())
			return;

		using IEnumerator<Guid> iterator = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuids(listOfFavoriteProposal.Count).GetEnumerator();

		foreach (FavoriteProposal entity in listOfFavoriteProposal)
		{
			iterator.MoveNext();

			// Neuen Primärschlüssel-Wert bestimmen.
			Guid newValue = iterator.Current;

			// Fremdschlüsselverweis anpassen.
			entity.InternalFavoriteProposalID = newValue;
			entity.InternalProposalID = appendixInfo.NewProposalID;
		}
	}

	/// <summary>
	/// New GlobalConfigurationAttributeID, an optional ComponentID remap, and reassignment to the
	/// new proposal.
	/// </summary>
	public static void GlobalAttribute(List<GlobalAttribute> listOfGlobalAttribute, AppendixCreationInfo appendixInfo)
	{
		if (!listOfGlobalAttribute.HasItems())
			return;

		using IEnumerator<Guid> iterator = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuids(listOfGlobalAttribute.Count).GetEnumerator();

		foreach (GlobalAttribute entity in listOfGlobalAttribute)
		{
			iterator.MoveNext();

			// Neuen Primärschlüssel-Wert bestimmen.
			Guid newValue = iterator.Current;

			// Primärschlüssel-Wert setzen.
			entity.GlobalConfigurationAttributeID = newValue;

			// Fremdschlüsselverweise anpassen.
			if (entity.ComponentID != null)
				entity.ComponentID = appendixInfo.ConfigurationItemIDs[entity.ComponentID.Value];

			entity.InternalProposalID = appendixInfo.NewProposalID;
		}
	}

	/// <summary>
	/// Same as GlobalAttribute for local attributes: new key, optional component remap, new
	/// proposal ID.
	/// </summary>
	public static void LocalAttribute(List<LocalAttribute> listOfLocalAttribute, AppendixCreationInfo appendixInfo)
	{
		if (!listOfLocalAttribute.HasItems())
			return;

		using IEnumerator<Guid> iterator = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuids(listOfLocalAttribute.Count).GetEnumerator();

		foreach (LocalAttribute entity in listOfLocalAttribute)
		{
			iterator.MoveNext();

			// Neuen Primärschlüssel-Wert bestimmen.
			Guid newValue = iterator.Current;

			// Primärschlüssel-Wert aktualisieren.
			entity.LocalConfigurationAttributeID = newValue;

			// Fremdschlüsselverweise anpassen.
			if (entity.ComponentID != null)
				entity.ComponentID = appendixInfo.ConfigurationItemIDs[entity.ComponentID.Value];

			entity.InternalProposalID = appendixInfo.NewProposalID;
		}
	}

	/// <summary>
	/// Passt die Proposal-Zeile anhand des Anhangstypen an.
	/// </summary>
	/// <param name="proposal">Proposal-Zeile, die zuerst geprüft und dann upgedated wird.</param>
	/// <param name="appendixInfo">Informationsobjekt für die Generierung eines Anhangs.</param>
	public static void Proposal(Proposal proposal, AppendixCreationInfo appendixInfo, Server.Entities.Entity entity, Business.Contracts.Services.IProgramEventService eventService)
	{
		// This must run before ProposalID is overwritten below, because it matches on the copied
		// proposal's current ProposalID; First fails if entity.Proposal holds no match.
		Guid internalProposalID = entity.Proposal.Where(x => x.ProposalID == proposal.ProposalID).Select(x => x.InternalProposalID).First();

		// The event service generates the new ID in Appendix mode from the project and the source
		// proposal's internal ID, and also returns the main and index numbers stored next.
		// InternalProjectID must have a value, because .Value on an empty nullable throws.
		proposal.ProposalID = eventService.GenerateNewProposalId(Common.CommonTypes.Constants.NewProposalCreationMode.Appendix, proposal.InternalProjectID.Value, internalProposalID, out var proposalIDMainNumber, out var proposalIDIndexNumber, out _);
		proposal.ProposalIDMainNumber = proposalIDMainNumber;
		proposal.ProposalIDIndexNumber = proposalIDIndexNumber;
		proposal.ExternalId = null; // ExternalID nicht mit kopieren
		// The internal key is not generated here; it takes the NewProposalID already held in
		// appendixInfo, which the other helpers also use.
		proposal.InternalProposalID = appendixInfo.NewProposalID;
	}

    /// <summary>
    /// New ProposalCustomValueID per entry and reassignment to the new proposal.
    /// </summary>
    public static void ProposalCustomValues(List<ProposalCustomValues> valuesList, AppendixCreationInfo appendixInfo)
	{
        if (!valuesList.HasItems())
            return;

        using IEnumerator<Guid> iterator = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuids(valuesList.Count).GetEnumerator();

		foreach (ProposalCustomValues entity in valuesList)
		{
			iterator.MoveNext();

			// Neuen Primärschlüssel-Wert bestimmen.
			Guid newValue = iterator.Current;

			// Primärschlüssel-Wert setzen.
			entity.ProposalCustomValueID = newValue;

			// Fremdschlüsselverweise anpassen.
			entity.InternalProposalID = appendixInfo.NewProposalID;
		}
	}

	/// <summary>
	/// Proposal data gets no new key of its own; only its proposal reference changes.
	/// </summary>
	public static void ProposalData(List<ProposalData> listOfProposalData, AppendixCreationInfo appendixInfo)
	{
		if (!listOfProposalData.HasItems())
			return;

		foreach (ProposalData entity in listOfProposalData)
		{
			// Fremdschlüsselverweise anpassen.
			entity.InternalProposalID = appendixInfo.NewProposalID;
		}
	}

	/// <summary>
	/// Gives proposal documents new keys and records the old-to-new pairs, so ProposalDocumentData
	/// can follow later. Parents are remapped in a second pass, because a parent may come after its
	/// child in the list; a single pass like ConfigurationItem's would not find it yet. Every
	/// ParentID must refer to a document in this same list.
	/// </summary>
	public static void ProposalDocument(List<ProposalDocument> listOfProposalDocument, AppendixCreationInfo appendixInfo)
	{
		if (!listOfProposalDocument.HasItems())
			return;

		using IEnumerator<Guid> iterator = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuids(listOfProposalDocument.Count).GetEnumerator();

		foreach (ProposalDocument entity in listOfProposalDocument)
		{
			iterator.MoveNext();

			// Neuen Primärschlüssel-Wert bestimmen.
			Guid newValue = iterator.Current;

			// Fremdschlüsselverweise aktualisieren.
			entity.ProposalID = appendixInfo.NewProposalID;

			// Zuordnung von alter und neuer ID für spätere Bearbeitung zuordnen.
			appendixInfo.ProposalDocumentItemIDs.Add(entity.ProposalDocumentID, newValue);

			// Neuen Primärschlüssel-Wert zuordnen.
			entity.ProposalDocumentID = newValue;
		}

		// Ermittlung alter Beziehungen auf themetechnischer Hierarchie.
		foreach (ProposalDocument proposalDocument in listOfProposalDocument.Where(x => x.ParentID != null))
		{
			// Fremdschlüsselverweise anpassen.
			proposalDocument.ParentID = appendixInfo.ProposalDocumentItemIDs[proposalDocument.ParentID.Value];
		}
	}

	/// <summary>
	/// Only remaps data rows to their copied documents through ProposalDocumentItemIDs, so
	/// ProposalDocument must have run first.
	/// </summary>
	public static void ProposalDocumentData(List<ProposalDocumentData> listOfProposalDocumentData, AppendixCreationInfo appendixInfo)
	{
		if (!listOfProposalDocumentData.HasItems())
			return;

		foreach (ProposalDocumentData entity in listOfProposalDocumentData)
		{
			// Fremdschlüsselverweise anpassen.
			entity.ProposalDocumentID = appendixInfo.ProposalDocumentItemIDs[entity.ProposalDocumentID];
		}
	}

	/// <summary>
	/// Same two-pass scheme as ProposalDocument: first new keys, the proposal link and the
	/// ProposalTextIDs map, then ParentID remapping once every text in the list has its new ID.
	/// </summary>
	public static void ProposalText(List<ProposalText> listOfProposalText, AppendixCreationInfo appendixInfo)
	{
		if (!listOfProposalText.HasItems())
			return;

		using IEnumerator<Guid> iterator = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuids(listOfProposalText.Count).GetEnumerator();

		foreach (ProposalText entity in listOfProposalText)
		{
			iterator.MoveNext();

			// Neuen Primärschlüssel-Wert bestimmen.
			Guid newValue = iterator.Current;

			// Fremdschlüsselverweis anpassen.
			entity.InternalProposalID = appendixInfo.NewProposalID;

			// Zuordnung von alter und neuer ID für spätere Bearbeitung zuordnen.
			appendixInfo.ProposalTextIDs.Add(entity.ProposalTextID, newValue);

			// Neuen Primärschlüssel-Wert zuordnen.
			entity.ProposalTextID = newValue;
		}

		// Ermittlung alter Beziehungen auf themetechnischer Hierarchie.
		foreach (ProposalText proposalText in listOfProposalText.Where(x => x.ParentID != null))
		{
			// Fremdschlüsselverweise anpassen.
			proposalText.ParentID = appendixInfo.ProposalTextIDs[proposalText.ParentID.Value];
		}
	}
}

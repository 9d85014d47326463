using System.Collections.Generic;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using System;

namespace ZENSANIA.LeegooBuilder.Business.Contracts.Services
{
    /// <summary>
    /// Contract for the configuration and proposal audit log. Create and delete methods report
    /// through CoreErrorInfo, while adding a comment reports only a bool.
    /// DeleteProtocolEntriesForConfigurationItem includes sub-items unless withoutSubItems is true.
    /// </summary>
    public interface IConfigurationProtocolService
    {
        /// <summary>
        /// Erzeugt einen Protokolleintrag. Aufgerufen wird diese Methode vom ConfigurationService wenn ein Konfigurationsdurchlauf beendet ist.
        /// </summary>
        /// <param name="configuration"></param>
        /// <returns></returns>
        CoreErrorInfo CreateProtocolForConfiguration(Configuration configuration);

        /// <summary>
        /// Erzeugt einen Protokolleintrag. Aufgerufen wird diese Methode vom ConfigurationService wenn ein Konfigurationsdurchlauf 
        /// nach einem Löschvorgang oder der Generierung einer neuen Appendix wiederholt wird.
        /// </summary>
        /// <param name="configurationItem"></param>
        /// <returns></returns>
        CoreErrorInfo CreateProtocolForDeletedConfigurationItem(ConfigurationItem configurationItem);

        /// <summary>
        /// Erzeugt einen Protokoll-Eintrag für das Anlegen eines Angebots.
        /// </summary>
        /// <param name="proposal"></param>
        /// <returns></returns>
        CoreErrorInfo CreateProtocolForProposal(Proposal proposal);

        /// <summary>
        /// Erzeugt einen Protokolleintrag. Aufgerufen wird diese Methode vom ConfigurationService wenn ein Aufruf zum Prüfen der aktuellen Konfiguration
        /// erfolgt.
        /// </summary>
        /// <param name="configurationItem"></param>
        /// <returns></returns>
        CoreErrorInfo CreateProtocolForGlobalAttributes(ConfigurationItem configurationItem);

        /// <summary>
        /// Erzeugt einen Protokolleintrag. Aufgerufen wird diese Methode vom DocumentService wenn ein Dokument erstmalig für eine Komponente bzw. für ein Angebot
        /// angelegt wurde.
        /// </summary>
        /// <param name="componentDocument"></param>
        /// <param name="proposal"></param>
        /// <param name="isDeleted"></param>
        /// <returns></returns>
        CoreErrorInfo CreateProtocolForComponentDocument(ComponentDocument componentDocument, Proposal proposal, bool isDeleted);

        /// <summary>
        /// Liefert die Konfigurationsprotokoll-Definition
        /// </summary>
        /// <returns></returns>
        IEnumerable<ConfigurationProtocolDefinitionInfo> GetConfigurationProtocolDefinitionInfos();

        /// <summary>
        /// Speichert eine geänderte Konfigurationsprotokoll-Definition
        /// </summary>
        /// <param name="configurationProtocolDefinitionInfos"></param>
        /// <returns></returns>
        CoreErrorInfo SaveConfigurationProtocolDefinitionInfos(IEnumerable<ConfigurationProtocolDefinitionInfo> configurationProtocolDefinitionInfos);

        /// <summary>
        /// Liest das Konfigurationsprotokoll aus der Datenbank.
        /// </summary>
        /// <param name="internalProposalID"></param>
        /// <returns></returns>
        IEnumerable<ConfigurationProtocolInfo> LoadProtocol(Guid internalProposalID);

        /// <summary>
        /// Löscht ausgewählte Protokolleinträge.
        /// </summary>
        /// <param name="internalProposalID">Die interne ID des BVA.</param>
        /// <param name="runningInTravelMode">Flag, ob Travel-Mode an oder aus ist.</param>
        /// <param name="protocolInfos">Liste der ausgewählten Protokolleinträge.</param>
        CoreErrorInfo DeleteProtocolEntries(System.Guid internalProposalID, bool runningInTravelMode, IEnumerable<ConfigurationProtocolInfo> protocolInfos);

        /// <summary>
        /// Löscht die einem Angebot zugeordneten Protokolleinträge.
        /// </summary>
        /// <param name="proposal"></param>
        /// <returns></returns>
        CoreErrorInfo DeleteProtocolForProposal(Proposal proposal);

        /// <summary>
        /// Löscht die Protokolleinträge, die für eine ConfigurationItem-Komponente eingetragen wurden.
        /// </summary>
        /// <param name="configurationItem"></param>
        /// <param name="withoutSubItems"></param>
        /// <returns></returns>
        CoreErrorInfo DeleteProtocolEntriesForConfigurationItem(ConfigurationItem configurationItem, bool withoutSubItems = false);

        /// <summary>
        /// Speichert einen neuen Protokolleintrag für eine vorhandenes Protokoll
        /// </summary>
        /// <param name="protocolCommentSettings"></param>
        /// <returns></returns>
        bool AddConfigurationProtocolComment(ProtocolCommentSettings protocolCommentSettings);
    }
}

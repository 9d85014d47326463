using System;
using System.Collections.Generic;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationEditorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;

namespace ZENSANIA.LeegooBuilder.Business.Contracts.Services
{
    /// <summary>
    /// Serverseitige Methoden für die Suchfunktion im Konfig-Editor
    /// </summary>
    public interface IConfigurationNavigatorService
    {
        /// <summary>
        /// Sucht ein globales Attribut einer Komponente anhand des übergebenen Attributnamens.
        /// </summary>
        /// <param name="configurationItem"></param>
        /// <param name="attributeName"></param>
        /// <returns></returns>
        IConfigurationAttribute FindGlobalAttributeByName(ConfigurationItem configurationItem, string attributeName);

        /// <summary>
        /// Sucht ein lokales Attribut einer Komponente anhand des übergebenen Attributnamens.
        /// </summary>
        /// <param name="configurationItem"></param>
        /// <param name="attributeName"></param>
        /// <returns></returns>
        LocalAttributeInfo FindLocalAttributeByName(ConfigurationItem configurationItem, string attributeName);

        /// <summary>
        /// Setzt den Wert in das passende Attributobjekt an der entsprechenden Komponente
        /// </summary>
        /// <param name="componentID"></param>
        /// <param name="localAttributeInfo"></param>
        /// <returns></returns>
        CoreErrorInfo SetLocalAttribute(Guid componentID, LocalAttributeInfo localAttributeInfo);

        /// <summary>
        /// Es werden alle Attribute jeder Komponente und ihrer Unterkomponenten nach den übergebenen Attributnamen gefiltert zurückgegeben.
        /// Ist der Rückgabewert ein leeres Dictionary, so wurden keine passenden Komponenten gefunden, enthält es den geforderten Schlüssel
        /// aber eine leere Liste, so konnten keine Werte für eine passende Konfigurationskomponente ermittelt werden.
        /// </summary>
        /// <param name="internalProposalId"></param>
        /// <param name="localAttributeNames">Die Namen der gewünschten Attribute, z.B. Menge, Methode</param>
        /// <returns></returns>
        Dictionary<Guid, IList<LocalAttributeInfo>> GetLocalAttributesForAllConfigurationItems(Guid internalProposalId, params string[] localAttributeNames);

        /// <summary>
        /// Es werden alle Attribute einer Komponente und ihrer Unterkomponenten nach den übergebenen Attributnamen gefiltert zurückgegeben.
        /// Ist der Rückgabewert ein leeres Dictionary, so wurden keine passenden Komponenten gefunden, enthält es den geforderten Schlüssel
        /// aber eine leere Liste, so konnten keine Werte für eine passende Konfigurationskomponente ermittelt werden.
        /// </summary>
        /// <param name="configurationItem"></param>
        /// <param name="localAttributeNames"></param>
        /// <returns></returns>
        IEnumerable<LocalAttributeInfo> GetLocalAttributesForConfigurationItem(ConfigurationItem configurationItem, params string[] localAttributeNames);

        /// <summary>
        /// Es werden für den Konfigurationsbaum unterhalb der übergebenen Konfiguration alle Attribute nach der Hierarchie-Ebene der übergebenen Konfiguration
        /// gefiltert zurückgegeben.
        /// </summary>
        /// <param name="configurationItem"></param>
        /// <param name="localAttributeNames"></param>
        /// <returns></returns>
        Dictionary<Guid, IList<LocalAttributeInfo>> GetLocalAttributesForConfigurationItemBranch(ConfigurationItem configurationItem, params string[] localAttributeNames);
    }
}

using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using System;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic.Contracts
{
    /// <summary>
    /// Runs the configurator logic across all structure items of a bill of materials, one executer
    /// per item.
    /// </summary>
    public interface IStructureItemLogicExecuter
    {
        /// <summary>
        /// Ein LogicExecuter je Structureitem der Stückliste erzeugen.
        /// </summary>
        void CreateLogicStructureItems();

        /// <summary>
        /// Wertet die Logik für alle in der Methode CreateLogicAttributes erzeugten Objekte
        /// gemäß der Decisiontable aus.
        /// Ausgangswert der Karte: SQL-Abfrage der zu beeinflussenden Werte aus der Tabelle Configurationitemattributes.
        /// Ergebnis der Abarbeitung findet sich im TreeConfiguration.
        /// </summary>
        /// <returns></returns>
        Result<Configuration> Run();

        /// <summary>
        /// Standardlogikausführer für ausgewählte Attribute einer Konfiguration.
        /// </summary>
        Dictionary<Guid, LogicStructureItem> DictionaryLogicStructureItems { get; }

        /// <summary>
        /// Enthält die Liste der Meldungen aus allen StructureItems
        /// </summary>
        TreeStructure<LogicTraceInfo> TreeLogicTrace { get; set; }

        /// <summary>
        /// Löscht alle gecachten Abfragen.
        /// </summary>
        /// <returns></returns>
        Result ClearQueryCache();

        /// <summary>
        /// berechnet die Strukturebene und des einzelne Structureitem
        /// </summary>
        /// <param name="masterStructureItemID"></param>
        /// <returns></returns>
        int? EvaluateSingleStructureItem(Guid masterStructureItemID);

        /// <summary>
        /// ersetzen Header daten für Datenübergabe aus anderen Proposals
        /// </summary>
        void SubstituteProposalHeaderData();

        /// <summary>
        /// Setzt dem ConfiguratorLogicService
        /// </summary>
        /// <param name="getOwnerLogicService"></param>
        /// <returns></returns>
        Result Init(Func<IConfiguratorLogicService> getOwnerLogicService);
    }
}

using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Threading.Tasks;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using ZENSANIA.LeegooBuilder.Server.Entities;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic.Contracts
{
    /// <summary>
    /// Evaluates logic attributes for one proposal and its project, including defaults, resets and
    /// script-triggered runs.
    /// </summary>
    public interface IAttributeLogicExecuter
    {
        /// <summary>
        /// Liefert die Attribute der Logik.
        /// </summary>
        LogicAttributes LogicAttributes { get; }

        /// <summary>
        /// Liefert das aktuelle Angebot für die logische Berechnung der Stückliste.
        /// </summary>
        Proposal CurrentProposal { get; }

        /// <summary>
        /// Liefert das Projekt des Angebots für die logische Berechnung der Stückliste.
        /// </summary>
        Project ProjectOfCurrentProposal { get; }

        /// <summary>
        /// Enthält die Liste der Meldungen.
        /// </summary>
        TreeStructure<LogicTraceInfo> TreeLogicTrace { get; set; }

        /// <summary>
        /// Liefert die Anzahl der Attribute, bei denen die bisher eingestellten Werte nicht mehr erlaubt sind.
        /// </summary>
        int InvalidAttributeCount { get; }

        /// <summary>
        /// Liefert true wenn die Configuratorlogic abgeschaltet ist.
        /// </summary>
        bool IsLogicSuspended { get; }

        /// <summary>
        /// Startet die Werteinstellung/Wertebereiche mittels der Logiktabelle je LogicAttribute LogicAttributes.
        /// </summary>
        /// <param name="resetProcessed">true, alle AttributeLogic-Objekte auf ungelesen setzen.</param>
        Result Run(bool resetProcessed);
        /// <summary>
        /// Führt die Pseudo-Logik nur für das angegebene AttributeLogic-Objekt aus.
        /// </summary>
        /// <param name="attributeName"></param>
        /// <returns></returns>
        Result RunForSingleAttribute(string attributeName);

        /// <summary>
        /// Ermittelt den Default für einzelne oder alle Attribute der Konfiguration und weist den ermittelte Default den LogicWerte ohne Wertvorgabe zu.
        /// Enthält der Pseudowert bereits einen (fixen oder selbst gesetzten) Wert wird der Wert aufgehoben,
        /// der Default neu bestimmt und der neue Defaultwert dem Pseudowert zugewiesen.
        /// </summary>
        /// <param name="attributeName">Attributname für das die Default - Berechnung erfolgen soll. 
        /// Wenn nichts angegeben wird, erfolgt die Berechnung für alle Attribute.</param>
        Result SetDefaultsForAttributes(string attributeName = null);

        /// <summary>
        /// Ermittelt den Default für einzelne oder alle Attribute der Konfiguration und weist den ermittelte Default den leeren LogicWerte zu.
        /// Dabei vorhandene Attribut werden im Pproposal-Wert mit NULL überschrieben
        /// </summary>
        /// <param name="attributeName">Attributname für das die Default - Berechnung erfolgen soll. 
        /// Wenn nichts angegeben wird, erfolgt die Berechnung für alle Attribute.</param>
        /// <param name="ignoreFixedAttributes">True - wenn der Wert keinen Fix-Attributen entsprechen</param>
        /// <param name="snapShotAttributeValues">true, the AttributeValue will be post-written to the calculation for potential resetting. 
        /// calculation requires Configuratorconfiguration.CalculationProposal and .CalculationWorkVersion be set.</param>
        Result ResetAttributeValues(string attributeName, bool ignoreFixedAttributes, bool snapShotAttributeValues = true);
        
        /// <summary>
        /// Logic für logical Attribute ausführen, welche in Bezug zum üblergebene Attribut sind
        /// </summary>
        /// <param name="attributeName">Attributname</param>
        /// <returns>Result</returns>
        Result RunForAttributeSetByScript(string attributeName);
        
        /// <summary>
        /// Logik ausführen, um nachfolgende Aktualisierungen der Konfiguration zu unterdrücken. Steuert meine reentrant active-Logik.
        /// Alles was im Reaktions-Skycript passiert wird registriert.
        /// Ein Skript muss immer vollständig ausgefüllt sein (es kann nicht jeder Löschvorgang unterdrückt weden)
        /// </summary>
        /// <returns></returns>
        Result BeginUpdateLogic();

        /// <summary>
        /// Führt den ersten Teil der Auswerteprozedur ZUR ABARBEITUNG DURCH
        /// </summary>
        /// <returns></returns>
        Result EndUpdateLogic();


        /// <summary>
        /// Setzt die Unterdrückung gemäß BeginUpdateLogic wieder aus.
        /// </summary>
        /// <returns></returns>
        Result ResetLogicSuspension();

        /// <summary>
        /// Builds the attribute set for one language; a null version lets the implementation choose
        /// which one.
        /// </summary>
        Result CreateLogicAttributes(string language, string version = null);

        /// <summary>
        /// Relies on the attributes created by CreateLogicAttributes.
        /// </summary>
        Result BuildDependencies();

        /// <summary>
        /// Löscht alle gecachten Abfragen aus der Datenbank
        /// </summary>
        /// <returns></returns>
        Result ClearQueryCache();

        /// <summary>
        /// Wartet bis die Logik nicht mehr im Ausführens-Status ist.
        /// </summary>
        /// <returns></returns>
        Task<Result> WaitForLogicFinished();

        bool IsValidFieldSyntax(string field);

        /// <summary>
        /// Supplies the owning logic service; needed before running.
        /// </summary>
        Result Init(Func<IConfiguratorLogicService> getOwnerLogicService);
        
        /// <summary>
        /// Returns false when the attribute has no text values by language.
        /// </summary>
        bool TryGetTextAttributeValuesByLanguage(LogicAttribute logicAttribute, out Dictionary<string, string> textAttributeValuesByLanguage);
        
        /// <summary>
        /// Keeps the current value so it can be restored later, as used by ResetAttributeValues.
        /// </summary>
        Result SnapshotLogicAttributeValue(LogicAttribute logicAttribute);

    }
}

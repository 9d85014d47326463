using System;
using System.Collections.Generic;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationDataColumns;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.Security.Definitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;

namespace ZENSANIA.LeegooBuilder.Business.Contracts.Services
{
    /// <summary>
    /// Contract for the calculation-data views of configuration components. Both
    /// SetCalculationDataValue overloads require the previous value for the price-rule protocol.
    /// They return any modified value through resultValue and report errors through errorInfo
    /// instead of throwing.
    /// </summary>
    public interface IConfigurationCalculationDataService
    {
        /// <summary>
        /// Lädt die Calculation-Views
        /// </summary>
        /// <param name="webIdentity"></param>
        /// <param name="functionModule"></param>
        /// <returns></returns>
        ConfigurationCalculationData LoadViews(LbWebIdentity webIdentity = null, string functionModule = null);

        /// <summary>
        /// Lädt die Calculation-Views
        /// </summary>
        /// <param name="parameter"></param>
        ///<returns></returns>
        Result<ConfigurationCalculationData> LoadViews(LoadViewColumnsParameter parameter);

        /// <summary>
        /// Setzt für die übergebene Komponente den Wert für den CalculationData-View in die Datenbank.
        /// </summary>
        /// <param name="componentId"></param>
        /// <param name="configurationCalculationDataColumn"></param>
        /// <param name="value">Die Calculation-Daten der Komponente, die gesetzt werden.</param>
        /// <param name="oldValue">Der bisherige Wert muss übergeben werden, damit im Preisregelprotokoll der bisherige Wert geloggt werden kann.</param>
        /// <param name="valueSource">Die Quelle, von welcher der neue Wert stammt</param>
        /// <param name="calculationDataColumnView"></param>
        /// <param name="resultValue">Enthält den geänderten Wert für den Fall, dass dieser von der Geschäftslogik geändert wurde, wie z.B. in der
        /// Methode SetCalculationDataUpperSwitchingDevice, in der für Öffnerkontakt invertiert die unteren Werte in den Daten aktualisiert werden.
        /// </param>
        /// <param name="errorInfo"></param>
        /// <returns></returns>
        ConditionalCalculationDataChanges SetCalculationDataValue(
            Guid componentId, ConfigurationCalculationDataColumnBase configurationCalculationDataColumn, string value, string oldValue, PropertyValueSource valueSource,
            ConfigurationCalculationDataColumnView calculationDataColumnView, out object resultValue, out CoreErrorInfo errorInfo);


        /// <summary>
        /// Setzt das Flag CalculationDataChanged im DataObject auf true und updatet das Feld LastUpdate für die übergebene Komponente.
        /// </summary>
        /// <param name="configurationItem"></param>
        /// <param name="configurationCalculationDataColumn"></param>
        /// <param name="value">Der Wert, der für die Komponente in die Datenbank geschrieben wird.</param>
        /// <param name="oldValue">Der zuletzt von der Komponente verwendete Wert (in der Regel der alte Wert aus dem Datenobjekt).
        /// Dieser Wert wird z.B. für das Preisregelprotokoll benötigt.</param>
        /// <param name="valueSource">Die Quelle, von welcher der neue Wert stammt</param>
        /// <param name="calculationDataColumnView"></param>
        /// <param name="resultValue">Enthält den geänderten Wert für den Fall, dass dieser von der Geschäftslogik geändert wurde, wie z.B. in der
        /// Methode SetCalculationDataUpperSwitchingDevice, in der für Öffnerkontakt invertiert die unteren Werte in den Daten aktualisiert werden.
        /// </param>
        /// <param name="errorInfo"></param>
        /// <returns></returns>
        ConditionalCalculationDataChanges SetCalculationDataValue(
            ConfigurationItem configurationItem, ConfigurationCalculationDataColumnBase configurationCalculationDataColumn, string value, string oldValue, PropertyValueSource valueSource,
            ConfigurationCalculationDataColumnView calculationDataColumnView, out object resultValue, out CoreErrorInfo errorInfo);

        /// <summary>
        /// Sucht und ersetzt Werte ausschließlich in der CalculationDatenansicht
        /// </summary>
        /// <param name="componentIds"></param>
        /// <param name="configurationCalculationDataColumn"></param>
        /// <param name="calculationDataColumnView"></param>
        /// <param name="searchValue"></param>
        /// <param name="replaceValue"></param>
        void ReplaceCalculationValues(
            System.Collections.Generic.IEnumerable<Guid> componentIds, ConfigurationCalculationDataColumnBase configurationCalculationDataColumn,
            ConfigurationCalculationDataColumnView calculationDataColumnView, object searchValue, object replaceValue);


        /// <summary>
        /// Liest die Spaltenüberschriften für eine ConfigurationCalculationDataColumnView aus der Datenbank
        /// </summary>
        /// <param name="calculationDataColumnViewName"></param>
        /// <param name="internalProposalId"></param>
        /// <returns></returns>
        Dictionary<Guid, string> GetCalculationViewHeaders(string calculationDataColumnViewName, Guid internalProposalId);

        /// <summary>
        /// Erzeugt das Ereignis OnCalculationViewInitialized
        /// </summary>
        /// <param name="calculationGridDataSource"></param>
        void FireOnCalculationViewInitialized(CalculationGridDataSource calculationGridDataSource);


        /// <summary>
        /// Returns the range values for a regular calculation-data field given only its name.
        /// </summary>
        CalculationDataRegularFieldRangeValues GetCalculationDataRegularFieldRangeValues(
            string fieldName);

        /// <summary>
        /// Sets a single specialized field for one component by field name.
        /// UnspecializeAllCalculationData below resets all adjusted data of that component to the
        /// standard.
        /// </summary>
        CoreErrorInfo SetSpecializedCalculationDataFieldValue(Guid componentID, string fieldName, object value);

        /// <summary>
        /// Es werden alle angepassten Daten für eine KonfigKompo auf den Standard zurückgesetzt.
        /// </summary>
        /// <param name="componentID"></param>
        CoreErrorInfo UnspecializeAllCalculationData(Guid componentID);
        
        /// <summary>
        /// Wird reagiert auf einen bestimmten Kalkulations-Filterkriterium eines Stammartikels.
        /// </summary>
        ConditionalPropertyDataChanges ProcessStammCalculationDataItemFilterCriterion(
            Guid componentId, string propertyBreadCrumb);
    }
}

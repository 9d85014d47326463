using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ProposalHelper
{
    /// <summary>
    ///  Konfiguration für die notwendigen Abfrageparameter fürs Filtern der Angebote
    /// </summary>
    [DataContract]
    public class ProposalFilterLoadSettings
    {
        [DataMember]
        public FilterProposal FilterProposal { get; set; }

        /// <summary>
        /// bereits geladene ProjektInfos, ansonsten wird das im Server nochmal ermittelt
        /// </summary>
        [DataMember]
        public IEnumerable<ProjectInfo> LoadedProjectInfos { get; set; }

        /// <summary>
        /// Gesetzt aus dem übergebenen ControlItem
        /// </summary>
        [DataMember]
        public bool MustShowFavoritesAlways { get; set; }

        /// <summary>
        /// Bestimmt ob eine Prüfung auf die max Zeilen Anzahl Überschritten wird
        /// </summary>
        [DataMember]
        public bool MustCheckMaxRowNumber { get; set; }

        /// <summary>
        /// The setter is private so the values are only set together with the filter through
        /// BuildProposalFilter.
        /// </summary>
        [DataMember]
        public FilterControlItemValues ProposalFilterValues { get; private set; }

        /// <summary>
        /// Wenn es die Gefahr gibt die Caches zu ungewollt zu überschreiben kann der Prozess gesetzt werden
        /// </summary>
        [DataMember]
        public bool SkipFillingCache { get; set; }

        /// <summary>
        /// Für Anwendung notwenige Filter werden gebildet und im Objekt gesetzt
        /// </summary>
        /// <param name="proposalFilterValues"></param>
        /// <param name="loginUserId"></param>
        /// <param name="internalProjectID"></param>
        public void BuildProposalFilter(FilterControlItemValues proposalFilterValues, Guid loginUserId, Guid? internalProjectID)
        {
            bool mustShowFavoritesAlways;
            // A null result for empty input is replaced by an empty filter so the project id can
            // always be set on it.
            FilterProposal =
                                   ProposalFilterHelper.BuildProposalFilter(proposalFilterValues,
                                                                            loginUserId,
                                                                            out mustShowFavoritesAlways) ??
                                   new FilterProposal();
            // The project id is set after building, so it is kept even when no filter values were
            // given.
            FilterProposal.InternalProjectID = internalProjectID;
            MustShowFavoritesAlways = mustShowFavoritesAlways;

            // Stored non-null so serialized settings and later readers always have a value list.
            ProposalFilterValues = proposalFilterValues ?? new FilterControlItemValues();
        }
    }
}

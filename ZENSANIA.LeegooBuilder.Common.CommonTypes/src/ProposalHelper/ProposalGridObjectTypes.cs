using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.BasicHelpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ProposalHelper
{
    /// <summary>
    /// Kontext-Wissen für alle Property und Wertlistenrecherchen im ProposalGrid
    /// </summary>
    public class ProposalGridPropertyAndValueListSettings
    {

        /// <summary>
        /// Kundenspezifische Owner
        /// </summary>
        public CustomDefinitionInfos CustomDefinitionInfos { get; set; }

        /// <summary>
        /// bereits geladene SystemViews für die Transaktion.
        /// </summary>
        public SystemViews SystemViewColumnTemplateItemList { get; set; }

        /// <summary>
        /// Cache für schnelleren Zugriff und Codierung weniger master vorgänge.
        /// </summary>
        public Dictionary<string, SystemViewColumnTemplateItem> DictionarySystemProposalViewColumnTemplates { get; set; }

        /// <summary>
        /// Systemcodes
        /// </summary>
        public SysCodes SysCodes { get; set; }
        /// <summary>
        /// Loginname der Culutureinfos
        /// </summary>
        public string LoginCultureInfoName { get; set; }

        /// <summary>
        /// bereits geladene ProjektInfos
        /// </summary>
        public IEnumerable<ProjectInfo> LoadedProjectInfos { get; set; }

    }

    /// <summary>
    /// Verlauf der Zustandsänderungen für ein Angebot als Ganzes adressiert auf ComponentID
    /// </summary>
    [DataContract]
    public class ProposalRevisionHistory : Dictionary<Guid, ProposalRevision>
    {

    }

    /// <summary>
    /// Modifikationen zu einer Revisionsnummer. Dabei kann jede Component betrachtet werden
    /// </summary>
    [DataContract]
    public class ProposalRevision : Dictionary<Guid, ProposalRevision.ComponentChange>
    {
        /// <summary>
        /// Komponentenänderung
        /// </summary>
        [Flags]
        [ZENSANIA.LeegooBuilder.Common.DataTransferObjects.IsScriptRelevant]
        public enum ComponentChange
        {
            /// <summary>
            /// Flag values are powers of two so a component can be both added and changed in
            /// quantity, e.g. 3 means Added | Quantity.
            /// </summary>
            Added = 1,
            Quantity = 2,
            Modified = Quantity,
            Add = Added,
            New = Added,
            Created = Added,
            NewComponent = Added,
            ModifiedComponent = Modified,
        }

        /// <summary>
        /// Defaults to an empty string so readers never meet a null author.
        /// </summary>
        public string AuthorName { get; set; } = "";
    }

    /// <summary>
    /// Die letzte Änderung aller Komponenten
    /// </summary>
    [DataContract]
    public class ComponentRevision
    {
        /// <summary>
        /// Holds the combined flags of the latest change; deletion is tracked separately in
        /// IsDeleted since the enum has no deleted flag.
        /// </summary>
        public ProposalRevision.ComponentChange Change { get; set; }

        public bool IsDeleted { get; set; }

        public string AuthorName { get; set; } = "";
    }
}

/*
 * Plain serializable summary of an element: its internal Guid key plus string identifiers and
 * classification fields such as catalogue, group and department, with no change tracking or logic.
 */
using System;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;


namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements
{
    [IsScriptRelevant]
    [DataContract]
    public class ElementInfo
    {
        [DataMember]
        public Guid InternalElementID { get; set; }

        [DataMember]
        public string ElementID { get; set; }

        [DataMember]
        public string CatalogueID { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string BusinessField { get; set; }

        [DataMember]
        public string ElementGroup { get; set; }

        [DataMember]
        public string Department { get; set; }
    }
}

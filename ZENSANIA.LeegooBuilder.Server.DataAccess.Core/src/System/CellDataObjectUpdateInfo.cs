using System;
using System.Runtime.Serialization;

using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
    /// <summary>
    /// Sent by the client to request an update to the database.
    /// The server might refuse/not perform such request and instead send 
    /// a new CellDataObject to the client with an appropriately changed CellDataObjectFlag
    /// </summary>
    [DataContract]
    public class CellDataObjectUpdateInfo
    {
        /// <summary>
        /// With FieldCategory and Fieldname, picks the field of one component that should take
        /// Value.
        /// </summary>
        [DataMember]
        public Guid ComponentID { get; set; }

        [DataMember]
        public FieldCategory FieldCategory { get; set; }
 
        [DataMember]
        public string Fieldname { get; set; }

        [DataMember]
        public Object Value { get; set; }
    }
}

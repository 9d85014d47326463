/*
 * Serializable save settings that hold optional new and old root internal element IDs for a
 * construction kit header; either ID may be null.
 */
using System;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit
{
    [global::System.Runtime.Serialization.DataContract]
    public class SaveConstructionKitHeaderSettings
    {
        [global::System.Runtime.Serialization.DataMember]
        public Guid? NewRootInternalElementID { get; set; }
        [global::System.Runtime.Serialization.DataMember]
        public Guid? OldRootInternalElementID { get; set; }
    }
}

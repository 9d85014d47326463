/*
 * A serializable data contract that carries only a name for a cross-reference construction kit
 * header.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements
{
    using global::System;
    using global::System.ComponentModel;
    using global::System.Data;
    using global::System.Diagnostics;
    using global::System.Linq;
    using global::System.Runtime.Serialization;

    [DataContract]
    public class CrossReferenceConstructionKitHeader
    {
        [DataMember]
        public string Name { get; set; }
    }
}

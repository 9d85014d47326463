/*
 * Data-contract record naming a view by module and reference name, with an optional reference
 * number and an Undefined flag; all four properties are serialized.
 */
#region Using Directives

using System.Runtime.Serialization;

#endregion

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
    [DataContract]
    public class ViewItem
    {
        [DataMember]
        public string? ModuleName { get; set; }

        [DataMember]
        public string? ReferenceName { get; set; }

        [DataMember]
        public int? ReferenceNumber { get; set; }

        [DataMember]
        public bool Undefined { get; set; }
    }
}

/*
 * Data contract that carries a ListOfConstructionKitHeader and a ListOfConfigurations together,
 * both marked as serialized members.
 */
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;

[DataContract]
public class CrossReferenceInfo
{
    [DataMember]
    public ListOfConstructionKitHeader ListOfConstructionKitHeader { get; set; }

    [DataMember]
    public ListOfConfigurations ListOfConfigurations { get; set; }
}

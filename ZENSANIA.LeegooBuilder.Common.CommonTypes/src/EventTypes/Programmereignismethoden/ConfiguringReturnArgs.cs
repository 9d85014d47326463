using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

/// <summary>
/// Returned by the configuring hook; AbortConfiguring is a DataMember, so data contract
/// serialization carries it.
/// </summary>
[DataContract]
public class ConfiguringReturnArgs
{
    [DataMember]
    public bool AbortConfiguring { get; set; }
}

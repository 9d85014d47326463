using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

/// <summary>
/// Returned by the configuring hook; AbortConfiguring has no DataMember, so data contract
/// serialization leaves it out.
/// </summary>
[DataContract]
public class ConfiguringReturnArgs
{
    public bool AbortConfiguring { get; set; }
}

/*
 * Records which process on which machine created the instance, together with a lock-related flag,
 * as serializable data.
 */
using System.Diagnostics;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;

/// <summary>
/// Identifies the calling process and machine; the parameterless constructor leaves these empty for
/// deserialization.
/// </summary>
[DataContract]
[Serializable]
public class ClientDetails
{
    /// <summary>
    /// The Order values fix the member order in the data contract.
    /// </summary>
    [DataMember(Order = 10)]
    public int ProcessId { get; private set; }

    [DataMember(Order = 20)]
    public string HostName { get; private set; }

    [DataMember(Order = 30)]
    public bool IgnoreLockForSameUserOnDifferentHost { get; private set; }

    public ClientDetails(bool ignoreLockForSameUserOnDifferentHost)
    {
        IgnoreLockForSameUserOnDifferentHost = ignoreLockForSameUserOnDifferentHost;
        // Both values are read once at construction, so a deserialized copy still names the
        // process and machine that created it.
        ProcessId = Process.GetCurrentProcess().Id;
        HostName = Environment.MachineName;
    }

    public ClientDetails()
    {
    }
}

/*
 * Data contract whose only serialized member is FileData, a raw byte array payload.
 */
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;

[DataContract]
public class ConfigurationsWithElementExportInfo
{
    [DataMember]
    public byte[] FileData { get; set; }
}

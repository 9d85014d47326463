/*
 * Serializable data contract holding an optional data group, a flag for showing short text and a
 * property data mapping, written in member order 10, 20, 30.
 */
using System.Runtime.Serialization;

using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.SysCodesClasses;
[DataContract]
public class SysCodeInfo
{
    [DataMember(Order = 10)]
    public string? DataGroup { get; set; }

    [DataMember(Order = 20)]
    public bool DisplayShortText { get; set; }

    [DataMember(Order = 30)]
    public PropertyDataMapping DataMapping { get; set; }
}

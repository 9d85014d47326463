/*
 * Pairs a text element type code item with a width; DataMember Order puts the item before the
 * width when serialized.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;

using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using System.Runtime.Serialization;

[DataContract]
public class TextElementTypeWidth
{

    [DataMember(Order = 10)]
    public SysCodeItem TextElementTypeItem { get; set; }

    [DataMember(Order = 20)]
    public int Width { get; set; }
    
}

using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;

/// <summary>
/// Mapping revision for a property.
/// 
/// - Code
/// - ShortText
/// - Text
/// </summary>
[DataContract]
public enum PropertyDataMapping
{
    /// <summary>
    /// Code
    /// </summary>
    [DataMember(Order = 10)]
    Code = 10,

    /// <summary>
    /// Short text
    /// </summary>
    [DataMember(Order = 20)]
    ShortText = 20,

    /// <summary>
    /// Text
    /// </summary>
    [DataMember(Order = 30)]
    Text = 30,
    Int = Code,
    Numeric = Code,
    String = ShortText,
    [DataMember(Order = 40)]
    Custom = 40
}

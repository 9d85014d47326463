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
    [EnumMember]
    Code = 10,

    /// <summary>
    /// Short text
    /// </summary>
    [EnumMember]
    ShortText = 20,

    /// <summary>
    /// Text
    /// </summary>
    [EnumMember]
    Text = 30,
    Int = Code,
    Numeric = Code,
    String = ShortText,
    [EnumMember]
    Custom = 40
}

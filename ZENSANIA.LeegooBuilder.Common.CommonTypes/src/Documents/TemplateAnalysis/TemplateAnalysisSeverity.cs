using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.TemplateAnalysis;

/// <summary>
/// Template analysis severity
/// 
/// - Error
/// - Warning
/// - Info
/// </summary>
[DataContract]
public enum TemplateAnalysisSeverity
{
    /// <summary>
    /// Error
    /// </summary>
    [EnumMember]
    Error = 0,

    /// <summary>
    /// Warning
    /// </summary>
    [EnumMember]
    Warning = 1,

    /// <summary>
    /// Info
    /// </summary>
    [EnumMember]
    Info = 2
}

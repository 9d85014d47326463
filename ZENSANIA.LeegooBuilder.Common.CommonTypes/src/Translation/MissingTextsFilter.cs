using System;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Translation; 

/// <summary>
/// The explicit values 10, 20 and 30 leave gaps, so new values can be added between the existing
/// ones.
/// </summary>
[Serializable,DataContract]
public enum MissingTextsFilter
{
    [EnumMember]
    Ignore = 10,
    [EnumMember]
    Include = 20,
    [EnumMember]
    OnlyMissing = 30,
    // names TextTranslationService uses for the same filters; the default Ignore restricts nothing
    OnlyTranslated = Include,
    All = Ignore,
    OnlyWithoutTranslation = OnlyMissing
}

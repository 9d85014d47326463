/*
 * Chooses whether a target document is skipped or copied from source or template; the last two
 * members alias those copy values.
 */
using System;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Translation;

[Serializable, DataContract]
public enum TargetDocumentMode
{
    [EnumMember]
    Skip = 0,
    [EnumMember]
    CopyFromSource = 1,
    [EnumMember]
    CopyFromTemplate = 2,
    // names TextTranslationService uses for the same modes
    UseSourceTextOrEmpty = CopyFromSource,
    UseStyleTemplate = CopyFromTemplate
}

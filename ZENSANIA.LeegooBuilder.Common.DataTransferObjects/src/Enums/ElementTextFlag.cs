/*
 * Bit flags for element texts, marked for data-contract serialization and carrying
 * IsScriptRelevant. Besides the zero None value, ExportedForTranslation is the one defined bit.
 */
using System;
using System.Runtime.Serialization;
// using ZENSANIA.LeegooBuilder.Common.CodeGeneratorAttributes;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums
{
    [DataContract]
    [IsScriptRelevant]
    [Flags]
    public enum ElementTextFlag
    {
        None                       = 0b0000,
        ExportedForTranslation     = 0b0001,
    }
}

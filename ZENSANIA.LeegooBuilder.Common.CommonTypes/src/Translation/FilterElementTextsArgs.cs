/*
 * Wraps one text filter for a filter request; required makes callers set Filter when constructing
 * it.
 */
using System;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Translation
{
    [Serializable]
    [DataContract]
    public class FilterElementTextsArgs
    {
        [DataMember(Order = 10)]
        public required TextTranslationFilter Filter { get; set; }
    }
}

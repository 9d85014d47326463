/*
 * Holds the preview items parsed from an import archive; the list starts empty rather than null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Translation
{
    [Serializable]
    [DataContract]
    public class ParseImportArchiveResult
    {
        [DataMember(Order = 10)]
        public List<ImportPreviewItem> Items { get; set; } = new();
    }
}

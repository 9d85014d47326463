/*
 * Reports an import outcome as counts of imported, created and updated texts, plus messages in a
 * list that starts empty, so callers can append without a null check.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Translation
{
    [Serializable]
    [DataContract]
    public class ImportElementTextsResult
    {
        [DataMember(Order = 20)]
        public int CreatedCount { get; set; }

        [DataMember(Order = 10)]
        public int ImportedCount { get; set; }

        [DataMember(Order = 30)]
        public int UpdatedCount { get; set; }

        [DataMember(Order = 40)]
        public List<string> Messages { get; set; } = new();
    }
}

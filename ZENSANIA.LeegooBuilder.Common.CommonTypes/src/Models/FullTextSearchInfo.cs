/*
 * Plain result record for a full-text search hit: its kind, name, row and matching source line,
 * plus an optional reference id and extra information.
 */
using System;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    public class FullTextSearchInfo
    {
        public FullTextSearchType Type { get; set; }
        public string Name { get; set; }
        public int Row { get; set; }
        public string SourceCodeTextLine { get; set; }
        public Guid? ReferenceId { get; set; }

        public string Information { get; set; }
    }
}

/*
 * Describes one record whose stored checksum differs from the calculated one; FieldName defaults
 * to "CHECKSUM", the same value TryCreateUpdateInfo sets.
 */
using System;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Checksums
{
    public class ChecksumUpdateInfo
    {
        public string EntityType { get; set; }
        public string TableName { get; set; }
        public string FieldName { get; set; } = "CHECKSUM";
        public Guid RecordId { get; set; }
        public string DisplayName { get; set; }
        public string CurrentChecksum { get; set; }
        public string CalculatedChecksum { get; set; }
    }
}

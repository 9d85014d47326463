/*
 * Computes and checks an MD5 checksum over an object's protected field values and its additional
 * checksums. Calculate writes each value's text on its own line, writing "null" for null fields,
 * and then hashes the joined text. Update stores the result in Checksum, and NeedsUpdate compares
 * it ordinally with the stored one. TryCreateUpdateInfo wraps a mismatch in a ChecksumUpdateInfo
 * for the given record.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Checksums
{
    public static class ChecksumCalculator
    {
        public static string Calculate(IChecksumProtected objectToValidate)
        {
            if (objectToValidate == null)
            {
                throw new ArgumentNullException(nameof(objectToValidate));
            }

            var builder = new StringBuilder();
            var values = objectToValidate.GetProtectedFields();
            for (var i = 0; i < values.Length; i++)
            {
                // Each value ends with a line break, so order matters: fields ["A","B"] hash
                // differently from ["AB"] or ["B","A"].
                builder.AppendLine(values[i]?.ToString() ?? "null");
            }

            // Additional checksums follow the fields, one per line; a null list adds nothing.
            if (objectToValidate.AdditionalChecksums != null)
            {
                for (var i = 0; i < objectToValidate.AdditionalChecksums.Count; i++)
                {
                    builder.AppendLine(objectToValidate.AdditionalChecksums[i].ToString());
                }
            }

            var checksumSource = builder.ToString();
            return GenerateMd5Hash(checksumSource);
        }

        public static void Update(IChecksumProtected objectToValidate)
        {
            objectToValidate.Checksum = Calculate(objectToValidate);
        }

        public static bool NeedsUpdate(IChecksumProtected objectToValidate)
        {
            return !string.Equals(objectToValidate.Checksum, Calculate(objectToValidate), StringComparison.Ordinal);
        }

        public static bool TryCreateUpdateInfo(IChecksumProtected objectToValidate, string entityType, string tableName, Guid recordId, string displayName, out ChecksumUpdateInfo updateInfo)
        {
            var calculatedChecksum = Calculate(objectToValidate);
            // A match gives false and a null updateInfo, so callers only get an object when the
            // stored checksum differs.
            if (string.Equals(objectToValidate.Checksum, calculatedChecksum, StringComparison.Ordinal))
            {
                updateInfo = null;
                return false;
            }

            updateInfo = new ChecksumUpdateInfo
            {
                EntityType = entityType,
                TableName = tableName,
                FieldName = "CHECKSUM",
                RecordId = recordId,
                DisplayName = displayName,
                CurrentChecksum = objectToValidate.Checksum,
                CalculatedChecksum = calculatedChecksum
            };
            return true;
        }

        private static string GenerateMd5Hash(string textToHash)
        {
            // Empty text occurs only when there are no fields and no additional checksums, and the
            // checksum is then an empty string rather than a hash.
            if (string.IsNullOrEmpty(textToHash))
            {
                return string.Empty;
            }

            using (var md5 = MD5.Create())
            {
                var textBytes = Encoding.Default.GetBytes(textToHash);
                var hashBytes = md5.ComputeHash(textBytes);

                // The 16 hash bytes become 32 uppercase hex digits with the dashes removed, so
                // bytes 0x0A,0xFF give "0AFF".
                return BitConverter.ToString(hashBytes).Replace("-", string.Empty).ToUpper();
            }
        }
    }
}

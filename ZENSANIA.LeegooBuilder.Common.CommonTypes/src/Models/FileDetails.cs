/*
 * Carries a file name and its bytes as a data contract. Size reports the byte count of FileData,
 * is computed on each read and is not serialized.
 */
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    [DataContract]
    public class FileDetails
    {
        [DataMember]
        public string FileName { get; set; }

        [DataMember]
        public byte[] FileData { get; set; }

        public long Size
        {
            // Requires FileData to be set; it reads the array length directly.
            get { return FileData.Length; }
        }

    }

    public class FileDetailList : System.Collections.Generic.List<FileDetails>
    {
    }
}

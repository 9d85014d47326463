/*
 * Carries a file's name, extension, content type, raw bytes, creation time and creator as a data
 * contract.
 */
using System;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.WebApi
{
    [DataContract]
    public class FileDto
    {
        /// <summary>
        /// Each constructed instance gets a fresh Guid that is never serialized, so a sender and a
        /// receiver never share the same Id.
        /// </summary>
        [IgnoreDataMember]
        public Guid Id { get; }

        [DataMember]
        public string FileName { get; set; }

        [DataMember]
        public string Extension { get; set; }

        [DataMember]
        public string ContentType { get; set; }

        [DataMember]
        public byte[] Bytes { get; set; }

        [DataMember]
        public DateTime CreationTime { get; set; }

        [DataMember]
        public string Creator { get; set; }

        public FileDto()
        {
            Id = Guid.NewGuid();
        }
    }
}

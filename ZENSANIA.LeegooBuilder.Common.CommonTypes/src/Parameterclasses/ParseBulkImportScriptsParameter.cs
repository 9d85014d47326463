/*
 * Carries an exported scripts archive as bytes, together with a user id.
 */
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    [DataContract]
    public class ParseBulkImportScriptsParameter
    {
        [DataMember]
        public byte[] ExportedScriptsArchive { get; set; }

        [DataMember]
        public Guid UserId { get; set; }
    }
}

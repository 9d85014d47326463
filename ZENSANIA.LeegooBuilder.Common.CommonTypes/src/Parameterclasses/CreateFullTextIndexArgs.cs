/*
 * Names a full-text index target by a nullable built-in table value and a table name, with binary
 * and extension column names. The DataMember Order values 10 to 40 fix the serialized member
 * sequence.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    [Serializable]
    [DataContract]
    public class CreateFullTextIndexArgs
    {
        [DataMember(Order = 10)]
        public BuiltInFullTextTable? BuiltInTable { get; set; }

        [DataMember(Order = 20)]
        public string TableName { get; set; }

        [DataMember(Order = 30)]
        public string BinaryColumn { get; set; }

        [DataMember(Order = 40)]
        public string ExtensionColumn { get; set; }
    }
}

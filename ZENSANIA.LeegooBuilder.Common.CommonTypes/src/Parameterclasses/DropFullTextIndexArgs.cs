/*
 * Names the full-text index to drop by a nullable built-in table value and a table name,
 * serialized in Order 10 then 20.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    [Serializable]
    [DataContract]
    public class DropFullTextIndexArgs
    {
        [DataMember(Order = 10)]
        public BuiltInFullTextTable? BuiltInTable { get; set; }

        [DataMember(Order = 20)]
        public string TableName { get; set; }
    }
}

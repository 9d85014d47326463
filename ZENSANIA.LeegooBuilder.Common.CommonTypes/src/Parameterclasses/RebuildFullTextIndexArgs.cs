/*
 * Holds an optional built-in full-text table and a table name; the Order values fix the sequence
 * of members in serialisation.
 */
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;

[Serializable]
[DataContract]
public class RebuildFullTextIndexArgs
{
    [DataMember(Order = 10)]
    public BuiltInFullTextTable? BuiltInTable { get; set; }

    [DataMember(Order = 20)]
    public string TableName { get; set; }
}
